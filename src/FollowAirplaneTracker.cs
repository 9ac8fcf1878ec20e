/*
 * Classifies the distance between the airplane and its target against a band with soft margins on
 * each side.
 */
using UnityEngine;

/// <summary>
/// How far the airplane is from the target it follows.
/// </summary>
public class FollowAirplaneTracker
{
	public enum State
	{
		InRange,
		TooClose,
		TooFar,
		Fail
	}

	private Transform _airplane;
	private Transform _target;
	private float _minDistance;
	private float _maxDistance;
	private float _toleranceNear;
	private float _toleranceFar;

	public FollowAirplaneTracker(Transform airplane, Transform target, float minDistance, float maxDistance, float toleranceNear, float toleranceFar)
	{
		_airplane = airplane;
		_target = target;
		_minDistance = minDistance;
		_maxDistance = maxDistance;
		_toleranceNear = toleranceNear;
		_toleranceFar = toleranceFar;
	}

	/// <summary>
	/// The state, and the distance in meters.
	/// </summary>
	public State Calculate(out float distance)
	{
		distance = Vector3.Distance(_airplane.position, _target.position);
		// With min 50, max 300, near 30 and far 200: under 20 or over 500 fails, 20 to just under
		// 50 is too close, over 300 up to 500 is too far, and 50 to 300 is in range.
		if (distance < _minDistance - _toleranceNear || distance > _maxDistance + _toleranceFar)
			return State.Fail;
		if (distance < _minDistance)
			return State.TooClose;
		return distance > _maxDistance ? State.TooFar : State.InRange;
	}

	public Vector3 GetTargetPosition()
	{
		return _target.position;
	}
}
