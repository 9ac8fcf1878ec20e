/*
 * Counts the objects the airplane drops while it is inside the objective's zone, and completes
 * once enough have been dropped there.
 */
using UnityEngine;

/// <summary>
/// Drop objects inside the zone (the objective's radius): done when all are in.
/// </summary>
public class DropMissionObjective : MissionObjective
{
	[SerializeField] private int _numberOfObjects = 3;
	[SerializeField] private float _dropsInterval = 0.5f;
	private bool _inside;
	private int _drops;

	public int NumberOfObjects { get { return _numberOfObjects; } }
	public float DropsInterval { get { return _dropsInterval; } }
	public override bool IsProgressMission { get { return true; } }

	public override float GetProgress()
	{
		// Two of three drops give about 0.67.
		return (float)_drops / _numberOfObjects;
	}

	public override void Begin(Airplane airplane)
	{
		base.Begin(airplane);
		airplane.EventObjectDropped += ObjectDropped;
	}

	public override bool Check(Airplane airplane)
	{
		// EnterDropZone and ExitDropZone are called only when base.Check's answer changes, not on
		// every check.
		if (base.Check(airplane) != _inside)
		{
			_inside = !_inside;
			if (_inside)
				airplane.EnterDropZone();
			else
				airplane.ExitDropZone();
		}
		// Completion depends only on the drop count, whatever the airplane's position is now.
		return _drops >= _numberOfObjects;
	}

	private void ObjectDropped(DropObject dropObject)
	{
		// Drops made outside the zone are not counted.
		if (_inside)
			_drops++;
	}
}
