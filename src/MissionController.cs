/*
 * Each frame it advances a mission through its ordered objectives, counting down the mission and
 * objective timers. It also collects stars within reach, tracks race position from how many
 * opponents finished, and watches the wing-walk roll. Init must supply the airplane, and
 * StartMission must set the index to -1 before Update does anything. The next Update then begins
 * the first objective. Events report each change, and most fire only when a state first changes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a mission: its objectives in order, its timers, its stars, the race and the wing walk.
/// </summary>
public class MissionController : MonoBehaviour
{
	public System.Action EventMissionCompleted;
	public System.Action<MissionObjective, MissionObjective> EventObjectiveCompleted;
	public System.Action<MissionObjective> EventObjectiveStarted;
	public System.Action<MissionObjective> EventObjectiveTimeOut;
	public System.Action EventMissionTimeOut;
	public System.Action<CollectableStar> EventStarCollected;
	public System.Action<int> EventObjectiveFailRace;
	public System.Action<int> EventChangedRacePosition;
	public System.Action EventObjectiveFailWing;

	[SerializeField] private List<MissionObjective> _objectives;
	[SerializeField] private List<FollowTrackAI> _opponents = new List<FollowTrackAI>();
	[SerializeField] private float _starReach = 50.0f;
	[SerializeField] private float _missionTime;
	[SerializeField] private float _maxAllowedAltitude;
	[SerializeField] private float _maxWingAngle;
	[SerializeField] private float _radarViewScale = 1.0f;
	[SerializeField] private bool _loudWindSound;
	[SerializeField] private CrosswindInfo _crosswind;
	[SerializeField] private TurbulenceInfo _turbulence;
	[SerializeField] private AirplaneStart _airplaneStart;
	[SerializeField] private Transform _overviewCameraPosition;
	[SerializeField] private Transform _airplaneSpawnPoint;
	[SerializeField] private Transform _endCutseneCameraPosition;
	[SerializeField] private Transform _endCutseneStartPosition;
	[SerializeField] private Transform _endCutseneEndPosition;

	private Airplane _airplane;
	private CollectableStar[] _stars;
	/// <summary>
	/// -1 means "begin the first objective on the next Update". Until StartMission sets it, the
	/// default 0 leaves _objective null, so Update returns early.
	/// </summary>
	private int _index;
	/// <summary>
	/// Null before the first Begin and after the last objective completes, which stops Update's
	/// per-frame work.
	/// </summary>
	private MissionObjective _objective;
	/// <summary>
	/// 1 plus the number of opponents that have finished. It is compared each frame so the position
	/// event fires only on a change.
	/// </summary>
	private int _racePosition = 1;
	private bool _fellOff;
	/// <summary>
	/// Keeps the race-failed event to one firing while the last objective keeps passing its check.
	/// </summary>
	private bool _lostRace;

	public List<MissionObjective> Objectives { get { return _objectives; } }
	public float MaxAllowedAltitude { get { return _maxAllowedAltitude; } }
	public CrosswindInfo Crosswind { get { return _crosswind; } }
	public TurbulenceInfo Turbulence { get { return _turbulence; } }
	public bool IsRace { get { return _opponents.Count > 0; } }
	public bool IsWingWalking { get { return _maxWingAngle > 0.0f; } }
	public float RadarViewScale { get { return _radarViewScale; } }
	public bool IsTimedMission { get { return _missionTime > 0.0f; } }
	public float RemaningTime { get; set; }
	public float MaxWingAngle { get { return _maxWingAngle; } }
	public bool LoudWindSound { get { return _loudWindSound; } }
	public AirplaneStart AirplaneStart { get { return _airplaneStart; } }
	public Transform OverviewCameraPosition { get { return _overviewCameraPosition; } }
	public Transform AirplaneSpawnPoint { get { return _airplaneSpawnPoint; } }
	public Transform EndCutseneCameraPosition { get { return _endCutseneCameraPosition; } }
	public Transform EndCutseneStartPosition { get { return _endCutseneStartPosition; } }
	public Transform EndCutseneEndPosition { get { return _endCutseneEndPosition; } }

	public void Init(Airplane airplane)
	{
		_airplane = airplane;
		_stars = GetComponentsInChildren<CollectableStar>(true);
	}

	public void StartMission()
	{
		RemaningTime = _missionTime;
		_index = -1;
	}

	public MissionObjective GetFirstObjective()
	{
		return _objectives[0];
	}

	public MissionObjective GetLastObjective()
	{
		return _objectives[_objectives.Count - 1];
	}

	private void Begin(int index)
	{
		_index = index;
		_objective = _objectives[index];
		_objective.Begin(_airplane);
		if (EventObjectiveStarted != null)
			EventObjectiveStarted(_objective);
	}

	private void Update()
	{
		if (_index < 0)
			Begin(0);
		if (_objective == null)
			return;
		MissionObjective objective = _objective;
		// A timer of zero or less is never counted down, so an untimed mission never times out.
		// When the time reaches exactly 0, the event fires once, because the next frame skips the
		// block.
		if (RemaningTime > 0.0f)
		{
			RemaningTime = Mathf.Max(0.0f, RemaningTime - GameTime.DeltaTime);
			if (RemaningTime == 0.0f && EventMissionTimeOut != null)
				EventMissionTimeOut();
		}
		if (objective.RemaningTime > 0.0f)
		{
			objective.RemaningTime = Mathf.Max(0.0f, objective.RemaningTime - GameTime.DeltaTime);
			if (objective.RemaningTime == 0.0f && EventObjectiveTimeOut != null)
				EventObjectiveTimeOut(objective);
		}

		foreach (CollectableStar star in _stars)
			if (star.gameObject.activeSelf && Vector3.Distance(star.transform.position, _airplane.Position) <= _starReach)
			{
				star.gameObject.SetActive(false);
				if (EventStarCollected != null)
					EventStarCollected(star);
			}

		// E.g. two finished opponents give position 3.
		int position = 1;
		foreach (FollowTrackAI opponent in _opponents)
			if (opponent.Finished)
				position++;
		if (position != _racePosition)
		{
			_racePosition = position;
			if (EventChangedRacePosition != null)
				EventChangedRacePosition(position);
		}

		float roll = _airplane.transform.eulerAngles.z;
		// eulerAngles.z lies in 0–360, so values above 180 are shifted to negative: 350 becomes
		// -10, with magnitude 10. With a 30 degree limit, that is still on the wing.
		bool fellOff = IsWingWalking && Mathf.Abs(roll > 180.0f ? roll - 360.0f : roll) > _maxWingAngle;
		// Fires only on the frame the airplane first crosses the limit, not on every frame past
		// it.
		if (fellOff && !_fellOff && EventObjectiveFailWing != null)
			EventObjectiveFailWing();
		_fellOff = fellOff;

		if (!objective.Check(_airplane))
		{
			// A failing check clears the race flag, so passing the last check again later reports
			// the race loss again.
			_lostRace = false;
			return;
		}
		MissionObjective next = objective == GetLastObjective() ? null : _objectives[_index + 1];
		// On the last objective, finishing behind an opponent does not complete the mission. It
		// reports the position and keeps returning here.
		if (next == null && _racePosition > 1)
		{
			if (!_lostRace && EventObjectiveFailRace != null)
				EventObjectiveFailRace(_racePosition);
			_lostRace = true;
			return;
		}
		// Cleared before raising the event, so a handler sees no current objective until the next
		// one begins.
		_objective = null;
		if (EventObjectiveCompleted != null)
			EventObjectiveCompleted(objective, next);
		if (next != null)
			Begin(_index + 1);
		else if (EventMissionCompleted != null)
			EventMissionCompleted();
	}
}
