/*
 * Editor data for one mission: its text, image, location, airplanes and rewards. It adds reward
 * sums that depend on which stars the level has already completed.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionData : LevelData
{
	[SerializeField] private string _name;
	[SerializeField] private string _summary;
	[SerializeField] private Texture _image;
	[SerializeField] private string _location;
	[SerializeField] private int _fixedReward;
	[SerializeField] private int _star1Reward;
	[SerializeField] private int _star2Reward;
	[SerializeField] private int _star3Reward;
	[SerializeField] private int _xpReward;
	[SerializeField] private int _fixedXpReward;
	[SerializeField] private List<AirplaneData> _missionAirplanes;

	public string Name { get { return _name; } }
	public string Summary { get { return _summary; } }
	public Texture Image { get { return _image; } }
	public string Location { get { return _location; } }
	public int FixedReward { get { return _fixedReward; } }
	public int Star1Reward { get { return _star1Reward; } }
	public int Star2Reward { get { return _star2Reward; } }
	public int Star3Reward { get { return _star3Reward; } }
	public int XpReward { get { return _xpReward; } }
	public int FixedXpReward { get { return _fixedXpReward; } }
	public List<AirplaneData> MissionAirplanes { get { return _missionAirplanes; } }

	/// <summary>
	/// The fixed reward and the rewards of the stars not won yet.
	/// </summary>
	public int RemaningReward
	{
		get
		{
			// E.g. with a fixed reward of 100, stars worth 50, 75 and 100, and star 1 done: 100 +
			// 0 + 75 + 100 = 275.
			return _fixedReward + (Star1IsCompleted ? 0 : _star1Reward) + (Star2IsCompleted ? 0 : _star2Reward) + (Star3IsCompleted ? 0 : _star3Reward);
		}
	}

	/// <summary>
	/// Pays the star's reward into the balance and returns it.
	/// </summary>
	public int ApplyRewardForStar(int starIndex)
	{
		// Index 0 pays star 1 and index 1 pays star 2; any other index pays star 3. The star is
		// not marked completed here.
		int reward = starIndex == 0 ? _star1Reward : starIndex == 1 ? _star2Reward : _star3Reward;
		App.User.SoftCurrency += reward;
		return reward;
	}
}
