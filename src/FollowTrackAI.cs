/*
 * Moves its object toward each waypoint in turn at a fixed speed per game second.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flies along its waypoints at its speed and stops at the last.
/// </summary>
public class FollowTrackAI : MonoBehaviour
{
	[SerializeField] private List<Transform> _waypoints;
	[SerializeField] private float _speed;
	private int _next;
	private bool _paused;

	public bool Finished { get { return _next == _waypoints.Count; } }

	private void Update()
	{
		if (_paused || Finished)
			return;
		Vector3 way = _waypoints[_next].position - transform.position;
		float step = _speed * GameTime.DeltaTime;
		// When a step would reach or pass the waypoint, the object snaps there and advances to the
		// next; at speed 25 and a 0.02 s frame it moves 0.5 m. An empty list counts as finished at
		// once.
		if (step < way.magnitude)
			transform.position += way * (step / way.magnitude);
		else
			transform.position = _waypoints[_next++].position;
	}

	public void Pause()
	{
		_paused = true;
	}

	public void Resume()
	{
		_paused = false;
	}
}
