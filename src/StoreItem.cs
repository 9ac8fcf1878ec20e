using UnityEngine;

/// <summary>
/// What the store sells: an in-app purchase when IapId is set, else bought with soft currency.
/// </summary>
public class StoreItem : ScriptableObject
{
	[SerializeField] private string _iapId;
	[SerializeField] private int _softCurrencyCost;
	[SerializeField] private ItemData _item;

	public string IapId { get { return _iapId; } }
	public int SoftCurrencyCost { get { return _softCurrencyCost; } }

	public virtual bool Apply(int quantity)
	{
		App.User.Inventory.Add(_item, quantity);
		return true;
	}
}
