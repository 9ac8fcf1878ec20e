using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps where the airplane passed its last checkpoint (the CheckpointTriggers under it), to put it back there.
/// </summary>
public class CheckpointController : MonoBehaviour
{
	public System.Action OnEnterCheckpoint;

	private Airplane _airplane;
	private AirplaneSnapshot _start;
	private AirplaneSnapshot _snapshot;
	private CheckpointTrigger _last;
	private List<CheckpointTrigger> _left;

	public void Init(Airplane airplane)
	{
		_airplane = airplane;
		_start = new AirplaneSnapshot(airplane);
		_left = new List<CheckpointTrigger>(GetComponentsInChildren<CheckpointTrigger>(true));
	}

	private void Update()
	{
		if (_airplane == null)
			return;
		foreach (CheckpointTrigger trigger in _left.ToArray())
			if (trigger.Contains(_airplane.Position))
			{
				_left.Remove(trigger);
				_last = trigger;
				_snapshot = new AirplaneSnapshot(_airplane);
				if (OnEnterCheckpoint != null)
					OnEnterCheckpoint();
			}
	}

	public bool HasCheckpoint()
	{
		return _last != null;
	}

	/// <summary>
	/// Puts the airplane back at the last checkpoint passed and returns it; null when none was.
	/// </summary>
	public CheckpointTrigger RestoreLastCheckPoint()
	{
		if (HasCheckpoint())
			_airplane.RestoreSnapshot(_snapshot);
		return _last;
	}

	/// <summary>
	/// As RestoreLastCheckPoint, or back where Init found the airplane when no checkpoint was passed.
	/// </summary>
	public CheckpointTrigger AutoRestore()
	{
		if (!HasCheckpoint())
			_airplane.RestoreSnapshot(_start);
		return RestoreLastCheckPoint();
	}
}
