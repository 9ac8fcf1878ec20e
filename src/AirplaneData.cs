using UnityEngine;

public class AirplaneData : ItemData
{
	[SerializeField] private string _name;
	[SerializeField] private StoreItem _storeItem;

	public string Name { get { return _name; } }
	public StoreItem StoreItem { get { return _storeItem; } }
}
