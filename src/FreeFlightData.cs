/*
 * Serialized free-flight settings: the mission, the stars needed, a mission XP reward and two
 * balloon rewards.
 */
using UnityEngine;

[System.Serializable]
public class FreeFlightData
{
	[SerializeField] private MissionData _mission;
	[SerializeField] private int _starsNeeded;
	[SerializeField] private int _missionXpReward;
	[SerializeField] private int _balloonReward;
	[SerializeField] private int _balloonXpReward;

	public MissionData Mission { get { return _mission; } }
	public int StarsNeeded { get { return _starsNeeded; } }
	public int MissionXpReward { get { return _missionXpReward; } }
	public int BalloonReward { get { return _balloonReward; } }
	public int BalloonXpReward { get { return _balloonXpReward; } }
}
