/*
 * Runs free flight: it gives each mission spot a coin or objectives mission, tracks the one active
 * objective, and times the flight for coin rewards. Spots report landings through LandedSpotEvent,
 * which completes the active objective when that spot is its destination, while Update counts down
 * the objective's time limit. Other code learns of starts, progress, completion and time-outs
 * through the event fields. Init must hand over the airplane before flight time is counted or
 * ResetGlider is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreeFlightController : MonoBehaviour
{
	public System.Action<FreeFlightObjective> EventObjectiveCompleted;
	public System.Action<FreeFlightObjective> EventObjectiveStarted;
	public System.Action<FreeFlightObjective> EventObjectiveTimeOut;
	public System.Action<int, int> EventObjectiveProgress;
	public System.Action<int> EventObjectiveProgressPrepare;
	public System.Action<List<MissionSpot>> EventSpotsLoaded;

	[SerializeField] private List<MissionSpot> _spots;
	[SerializeField] private Transform _overviewCameraPosition;
	[SerializeField] private AirplaneStart _airplaneStart;
	[SerializeField] private float _coinsPerMinute = 50;
	[SerializeField] private int _objectiveReward = 200;
	[SerializeField] private int _passengers = 4;
	[SerializeField] private float _timeLimit = 120;
	private Airplane _airplane;
	private FreeFlightObjective _objective;
	private float _flightTime;

	public Transform OverviewCameraPosition { get { return _overviewCameraPosition; } }
	public AirplaneStart AirplaneStart { get { return _airplaneStart; } }
	public MissionSpot RandomMissionSpot { get { return _spots[Random.Range(0, _spots.Count)]; } }

	void Start()
	{
		for (int i = 0; i < _spots.Count; i++)
		{
			MissionSpot spot = _spots[i];
			spot.LandedSpotEvent += LandedSpot;
			// Spots that already have a type keep it, but they still report landings.
			if (spot.CurrentType != MissionSpot.MissionType.None)
				continue;
			// Unset spots alternate: even indexes get coins, and odd indexes get two objectives to
			// other spots, one with the time limit and no passengers, the other with passengers
			// and no limit.
			if (i % 2 == 0)
				spot.SetMission(MissionSpot.MissionType.Coin);
			else
				spot.SetMission(MissionSpot.MissionType.Objectives, new FreeFlightObjective(OtherSpot(i), _objectiveReward, 0, _timeLimit), new FreeFlightObjective(OtherSpot(i), _objectiveReward, _passengers, 0));
		}
		if (EventSpotsLoaded != null)
			EventSpotsLoaded(_spots);
	}

	MissionSpot OtherSpot(int index)
	{
		// The offset runs from 1 to Count - 1, so the result is never the spot itself: with 5
		// spots, index 3 and offset 4 give 2.
		return _spots[(index + Random.Range(1, _spots.Count)) % _spots.Count];
	}

	public MissionSpot GetMissionSpot(string from)
	{
		return _spots.Find(spot => spot.name == from);
	}

	public void Init(Airplane airplane)
	{
		_airplane = airplane;
	}

	public void StartObjective(FreeFlightObjective objective)
	{
		_objective = objective;
		objective.RemaningTime = objective.TimeLimit;
		if (EventObjectiveStarted != null)
			EventObjectiveStarted(objective);
	}

	public bool IsObjectiveActive()
	{
		return _objective != null;
	}

	public FreeFlightObjective GetObjective()
	{
		return _objective;
	}

	void LandedSpot(MissionSpot spot)
	{
		FreeFlightObjective objective = _objective;
		if (objective == null || objective.MissionSpot != spot)
			return;
		// The objective is cleared before the events are raised, so handlers see no active
		// objective.
		_objective = null;
		if (objective.IsProgressMission && EventObjectiveProgressPrepare != null)
			EventObjectiveProgressPrepare(objective.ProgressPartial);
		// Progress moves one step at a time with an event for each step: from 0 of 4 the calls are
		// (1, 4) through (4, 4).
		while (objective.ProgressPartial < objective.ProgressTotal)
		{
			objective.ProgressPartial++;
			if (EventObjectiveProgress != null)
				EventObjectiveProgress(objective.ProgressPartial, objective.ProgressTotal);
		}
		if (EventObjectiveCompleted != null)
			EventObjectiveCompleted(objective);
	}

	/// <summary>
	/// Coins for the time flown since the last takeoff.
	/// </summary>
	public int GetRewardFlightTime()
	{
		// The coin count is truncated: 90 s at 50 coins a minute gives 75.
		int coins = (int)(_flightTime / 60 * _coinsPerMinute);
		_flightTime = 0;
		return coins;
	}

	public void ResetGlider()
	{
		_airplane.RestoreSnapshot(_airplaneStart.AirplaneSnapshot);
	}

	void Update()
	{
		float time = GameTime.DeltaTime;
		FreeFlightObjective objective = _objective;
		// A limit of 0 never times out, and the countdown runs even while the airplane is paused
		// or missing.
		if (objective != null && objective.TimeLimit > 0)
		{
			objective.RemaningTime -= time;
			if (objective.RemaningTime <= 0)
			{
				_objective = null;
				if (EventObjectiveTimeOut != null)
					EventObjectiveTimeOut(objective);
			}
		}
		if (_airplane == null || _airplane.Paused)
			return;
		Airplane.State state = _airplane.GetCurrentState();
		// Take-off resets the counter, so rewards cover the time since the last take-off; time
		// spent landed or crashed is not counted.
		if (state == Airplane.State.Takeoff)
			_flightTime = 0;
		else if (state != Airplane.State.Landed && state != Airplane.State.Crashed)
		{
			_flightTime += time;
			App.User.TotalFlightTime += time;
		}
	}
}
