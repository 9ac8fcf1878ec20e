using UnityEngine;

/// <summary>
/// Passes the player's input on to the airplane, unless paused: the device's tilt, less the calibration,
/// steers its elevator and ailerons.
/// </summary>
public class AirplaneController : MonoBehaviour
{
	private Airplane _airplane;
	private Vector3 _calibration;
	private bool _paused;

	public void Init(Airplane airplane)
	{
		_airplane = airplane;
	}

	public void SetThrottle(float value)
	{
		if (!_paused)
			_airplane.Throttle = value;
	}

	public void SetRudder(float value)
	{
		if (!_paused)
			_airplane.Rudder = value;
	}

	public void StartEngines()
	{
		if (!_paused)
			_airplane.EnginesOn = true;
	}

	public void StopEngines()
	{
		if (!_paused)
			_airplane.EnginesOn = false;
	}

	public void ActivateWheelsBrake()
	{
		if (!_paused)
			_airplane.BrakesEnabled = true;
	}

	public void ReleaseWheelsBrake()
	{
		if (!_paused)
			_airplane.BrakesEnabled = false;
	}

	public void TogglePowerUp()
	{
		if (!_paused)
			_airplane.PowerupOn = !_airplane.PowerupOn;
	}

	public void OpenLandingGear()
	{
		if (!_paused)
			_airplane.LandingGearEnabled = true;
	}

	public void CloseLandingGear()
	{
		if (!_paused)
			_airplane.LandingGearEnabled = false;
	}

	/// <summary>
	/// The device's current tilt becomes level.
	/// </summary>
	public void Calibrate()
	{
		_calibration = Input.acceleration;
	}

	private void Update()
	{
		if (_paused)
			return;
		Vector3 tilt = Input.acceleration - _calibration;
		_airplane.Elevator = _airplane.ElevatorEnabled ? tilt.y : 0.0f;
		_airplane.Aileron = _airplane.AileronEnabled ? tilt.x : 0.0f;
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
