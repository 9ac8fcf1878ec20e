using UnityEngine;

public class AirplaneData : ItemData
{
	[SerializeField] private string _name;
	[SerializeField] private Texture _thumbnail2D;
	[SerializeField] private StoreItem _storeItem;
	[SerializeField] private bool _onDevice;

	public string Name { get { return _name; } }
	public Texture Thumbnail2D { get { return _thumbnail2D; } }
	public StoreItem StoreItem { get { return _storeItem; } }

	/// <summary>
	/// The airplane's assets are on the device, shipped or downloaded.
	/// </summary>
	public bool IsReady { get { return _onDevice || AssetBundleServer.IsReady(UniqueId); } }

	public void Request()
	{
		AssetBundleServer.Request(UniqueId);
	}
}
