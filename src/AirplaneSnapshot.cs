using UnityEngine;

/// <summary>
/// An airplane's place, speed and flight state at one moment, to put it back there.
/// </summary>
[System.Serializable]
public class AirplaneSnapshot
{
	[SerializeField] private Vector3 _position;
	[SerializeField] private Quaternion _rotation;
	[SerializeField] private float _speed;
	[SerializeField] private Airplane.State _state;

	public AirplaneSnapshot()
	{
	}

	public AirplaneSnapshot(Airplane airplane)
	{
		_position = airplane.transform.position;
		_rotation = airplane.transform.rotation;
		_speed = airplane.Aircraft.GetAirspeedKnots();
		_state = airplane.GetCurrentState();
	}

	public Vector3 Position { get { return _position; } }
	public Quaternion Rotation { get { return _rotation; } }
	public float Speed { get { return _speed; } }
	public Airplane.State State { get { return _state; } }
}
