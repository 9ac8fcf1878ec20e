/*
 * Editor data for a region: its title, number, lock state, star requirement and missions. Unlock
 * changes the lock state in memory.
 */
using System.Collections.Generic;
using UnityEngine;

public class RegionData : ScriptableObject
{
	[SerializeField] private string _title;
	[SerializeField] private int _number;
	[SerializeField] private bool _isUnlocked;
	[SerializeField] private int _starsNeeded;
	[SerializeField] private LevelData _levelRequiredToUnlock;
	[SerializeField] private List<MissionData> _levels;
	[SerializeField] private FreeFlightData _freeFlight;

	public string Title { get { return _title; } }
	public int Number { get { return _number; } }
	public bool IsUnlocked { get { return _isUnlocked; } }
	public int StarsNeeded { get { return _starsNeeded; } }
	public LevelData LevelRequiredToUnlock { get { return _levelRequiredToUnlock; } }
	public List<MissionData> Levels { get { return _levels; } }
	public FreeFlightData FreeFlight { get { return _freeFlight; } }

	public LevelData this[int index] { get { return _levels[index]; } }

	public void Unlock()
	{
		_isUnlocked = true;
	}

	/// <summary>
	/// Sums NumberOfStars over all levels in the list, e.g. stars of 3, 2 and 0 give 5.
	/// </summary>
	public int CollectedStars()
	{
		int stars = 0;
		foreach (LevelData level in _levels)
			stars += level.NumberOfStars;
		return stars;
	}
}
