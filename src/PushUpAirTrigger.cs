/*
 * A vertical column that pushes the airplane upward every frame while the airplane is inside it.
 * It raises enter and exit events only on changes.
 */
using UnityEngine;

public class PushUpAirTrigger : MonoBehaviour
{
	public System.Action EventEnterAirCurrent;
	public System.Action EventExitAirCurrent;

	[SerializeField] private float _radius = 60;
	[SerializeField] private float _height = 600;
	[SerializeField] private float _push = 15000;
	private Airplane _airplane;
	private bool _inside;

	void Update()
	{
		_airplane = _airplane ? _airplane : FindObjectOfType<Airplane>();
		if (!_airplane)
			return;
		Vector3 offset = _airplane.Position - transform.position;
		// Only the top is bounded: an offset.y of -50 still counts as inside if the horizontal
		// distance is within the radius.
		bool inside = offset.y <= _height && new Vector3(offset.x, 0, offset.z).magnitude <= _radius;
		if (inside)
			_airplane.rigidbody.AddForce(Vector3.up * _push, ForceMode.Force);
		if (inside == _inside)
			return;
		_inside = inside;
		System.Action enterOrExit = inside ? EventEnterAirCurrent : EventExitAirCurrent;
		if (enterOrExit != null)
			enterOrExit();
	}
}
