using UnityEngine;

/// <summary>
/// A level of a region, with the player's progress on it.
/// </summary>
public class LevelData : ScriptableObject
{
	[SerializeField] private string _uniqueId;
	[SerializeField] private int _number;
	[SerializeField] private string _sceneName;
	[SerializeField] private RegionData _region;
	[SerializeField] private bool _onDevice;

	private bool _isUnlocked;
	private bool _isCompleted;
	private bool[] _stars = new bool[3];
	private bool _xpAwarded;

	public string UniqueId { get { return _uniqueId; } }
	public int Number { get { return _number; } }
	public string SceneName { get { return _sceneName; } }
	public RegionData Region { get { return _region; } }

	/// <summary>
	/// The level's assets are on the device, shipped or downloaded.
	/// </summary>
	public bool IsReady { get { return _onDevice || AssetBundleServer.IsReady(_uniqueId); } }

	public void Request()
	{
		AssetBundleServer.Request(_uniqueId);
	}

	public bool IsCompleted { get { return _isCompleted; } }
	public bool Star1IsCompleted { get { return _stars[0]; } }
	public bool Star2IsCompleted { get { return _stars[1]; } }
	public bool Star3IsCompleted { get { return _stars[2]; } }
	public bool xpAwarded { get { return _xpAwarded; } }

	public int NumberOfStars
	{
		get
		{
			int stars = 0;
			foreach (bool star in _stars)
			{
				if (star)
					stars++;
			}
			return stars;
		}
	}

	/// <summary>
	/// Stars already won stay won; the one-time XP bonus counts as awarded from now on.
	/// </summary>
	public void Win(bool star1, bool star2, bool star3)
	{
		_isCompleted = true;
		_stars[0] |= star1;
		_stars[1] |= star2;
		_stars[2] |= star3;
		_xpAwarded = true;
	}

	public void Unlock()
	{
		_isUnlocked = true;
	}

	public Framework.SaveValue Save()
	{
		return new Framework.SaveObject
		{
			{ "Unlocked", _isUnlocked },
			{ "Completed", _isCompleted },
			{ "Star1", _stars[0] },
			{ "Star2", _stars[1] },
			{ "Star3", _stars[2] },
			{ "XpAwarded", _xpAwarded }
		};
	}

	public void Load(Framework.SaveObject obj)
	{
		_isUnlocked = (bool)obj["Unlocked"];
		_isCompleted = (bool)obj["Completed"];
		_stars[0] = (bool)obj["Star1"];
		_stars[1] = (bool)obj["Star2"];
		_stars[2] = (bool)obj["Star3"];
		_xpAwarded = (bool)obj["XpAwarded"];
	}
}
