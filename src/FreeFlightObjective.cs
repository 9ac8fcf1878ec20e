/*
 * Describes one free-flight job: a destination MissionSpot, a cash reward, a passenger count and a
 * time limit. A passenger count above zero makes it a progress (passenger) job; zero makes it a
 * cargo job. The count also sets the size of the HUD progress total. RadioMessages picks the
 * matching radio text.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreeFlightObjective
{
	private MissionSpot _missionSpot;
	private int _reward;
	private int _progressTotal;
	private float _timeLimit;

	public FreeFlightObjective(MissionSpot missionSpot, int reward, int passengers, float timeLimit)
	{
		_missionSpot = missionSpot;
		_reward = reward;
		_progressTotal = passengers;
		_timeLimit = timeLimit;
	}

	public MissionSpot MissionSpot { get { return _missionSpot; } }
	/// <summary>
	/// Passenger jobs are told apart from cargo jobs only by this count being positive.
	/// </summary>
	public bool IsProgressMission { get { return _progressTotal > 0; } }
	public int ProgressPartial { get; set; }
	public int ProgressTotal { get { return _progressTotal; } }
	public float TimeLimit { get { return _timeLimit; } }
	/// <summary>
	/// Not set by the constructor: the time limit stays separate, and callers fill this in and
	/// count it down.
	/// </summary>
	public float RemaningTime { get; set; }

	public int GetReward()
	{
		return _reward;
	}

	/// <summary>
	/// Yields exactly one message, created fresh on each enumeration. It shows for 10 seconds with
	/// the radar alert on.
	/// </summary>
	public IEnumerable<RadioMsg> RadioMessages()
	{
		RadioMsg message = ScriptableObject.CreateInstance<RadioMsg>();
		message.Init(IsProgressMission ? "FreeFlightObjectivePassengers" : "FreeFlightObjectiveCargo", 10, false, true, false, false);
		yield return message;
	}
}
