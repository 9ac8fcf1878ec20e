/*
 * A place where the airplane can land, holding the free-flight objectives offered there. Each
 * frame it checks whether the airplane is landed within the radius, and raises the landed or left
 * event only when that changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionSpot : MonoBehaviour
{
	public enum SpotPlaceType { Ground, Water }
	public enum MissionType { None, Coin, Objectives }

	public System.Action<MissionSpot> LandedSpotEvent;
	public System.Action<MissionSpot> LeaveSpotEvent;

	[SerializeField] private SpotPlaceType _spotType;
	[SerializeField] private Transform _airplaneSpawnPoint;
	[SerializeField] private float _radius = 100;
	private MissionType _currentType;
	/// <summary>
	/// Null until SetMission or ClearMission runs; from then on it is always a fresh list.
	/// </summary>
	private List<FreeFlightObjective> _objectives;
	private Airplane _airplane;
	private bool _landed;

	public SpotPlaceType SpotType { get { return _spotType; } }
	public MissionType CurrentType { get { return _currentType; } }
	public Transform AirplaneSpawnPoint { get { return _airplaneSpawnPoint; } }

	public void SetMission(MissionType type, params FreeFlightObjective[] objectives)
	{
		_currentType = type;
		_objectives = new List<FreeFlightObjective>(objectives);
	}

	public void ClearMission()
	{
		// Passes no objectives, so the list becomes empty rather than null.
		SetMission(MissionType.None);
	}

	public List<FreeFlightObjective> GetObjectives()
	{
		return _objectives;
	}

	public List<FreeFlightObjective> RestoreObjectives(List<SavedObjective> saved, FreeFlightController controller)
	{
		// The current list is replaced first, so restored objectives are never added to old ones.
		// The type becomes Objectives.
		SetMission(MissionType.Objectives);
		foreach (SavedObjective objective in saved)
			_objectives.Add(new FreeFlightObjective(controller.GetMissionSpot(objective._to), objective._reward, objective._passengers, objective._time));
		return _objectives;
	}

	void Update()
	{
		// The airplane is looked up once and then cached, and looked up again if the cached one is
		// destroyed.
		_airplane = _airplane ? _airplane : FindObjectOfType<Airplane>();
		// Uses full 3D distance, and counts only while the airplane reports the Landed state.
		bool landed = _airplane && _airplane.GetCurrentState() == Airplane.State.Landed && Vector3.Distance(_airplane.Position, transform.position) <= _radius;
		if (landed == _landed)
			return;
		_landed = landed;
		System.Action<MissionSpot> landedOrLeft = landed ? LandedSpotEvent : LeaveSpotEvent;
		if (landedOrLeft != null)
			landedOrLeft(this);
	}
}
