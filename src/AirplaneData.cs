/*
 * Holds the catalog data for one airplane as serialized fields exposed read-only, and ties its
 * downloadable assets to AssetBundleServer through the inherited UniqueId. IsReady is true without
 * asking the server when the airplane ships on the device; otherwise Request asks the server for
 * the bundle, and IsReady reports once it is there.
 */
using UnityEngine;

public class AirplaneData : ItemData
{
	[SerializeField] private string _name;
	[SerializeField] private Texture _thumbnail2D;
	[SerializeField] private StoreItem _storeItem;
	/// <summary>
	/// Has no property of its own and is read only through IsReady.
	/// </summary>
	[SerializeField] private bool _onDevice;
	[SerializeField] private bool _isGlider;
	[SerializeField] private bool _isAmphibius;
	[SerializeField] private bool _isWater;
	[SerializeField] private bool _fixedLandingGear;
	[SerializeField] private PowerupData _powerupData;
	[SerializeField] private int _passengersCapacity;
	[SerializeField] private float _cruiseSpeedEnd;

	public string Name { get { return _name; } }
	public Texture Thumbnail2D { get { return _thumbnail2D; } }
	public StoreItem StoreItem { get { return _storeItem; } }
	public bool IsGlider { get { return _isGlider; } }
	public bool IsAmphibius { get { return _isAmphibius; } }
	public bool IsWater { get { return _isWater; } }
	public bool FixedLandingGear { get { return _fixedLandingGear; } }
	public PowerupData PowerupData { get { return _powerupData; } }
	public int PassengersCapacity { get { return _passengersCapacity; } }
	/// <summary>
	/// Knots: the top of the cruise speed range.
	/// </summary>
	public float CruiseSpeedEnd { get { return _cruiseSpeedEnd; } }

	/// <summary>
	/// The airplane's assets are on the device, shipped or downloaded.
	/// </summary>
	public bool IsReady { get { return _onDevice || AssetBundleServer.IsReady(UniqueId); } }

	public void Request()
	{
		AssetBundleServer.Request(UniqueId);
	}
}
