/*
 * An objective that is met once the target's track AI has passed its last waypoint; the distance
 * band is only stored and exposed.
 */
using UnityEngine;

/// <summary>
/// Follow the target at a distance until it ends its track.
/// </summary>
public class FollowTargetMissionObjective : MissionObjective
{
	[SerializeField] private Transform _target;
	[SerializeField] private float _minDistance;
	[SerializeField] private float _maxDistance;
	[SerializeField] private float _toleranceNear;
	[SerializeField] private float _toleranceFar;

	public Transform Target { get { return _target; } }
	public float MinDistance { get { return _minDistance; } }
	public float MaxDistance { get { return _maxDistance; } }
	public float ToleranceNear { get { return _toleranceNear; } }
	public float ToleranceFar { get { return _toleranceFar; } }

	public override bool Check(Airplane airplane)
	{
		// The airplane is not consulted, and the target must carry a FollowTrackAI, which is
		// looked up on every check.
		return _target.GetComponent<FollowTrackAI>().Finished;
	}
}
