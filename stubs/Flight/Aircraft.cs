// Stand-in for the flight model (the airplane's instruments and cameras): it keeps the airspeed and
// the climb rate the host sets, reads the heading from the airplane's rotation, and switches its
// camera, which it makes, on and off.
using UnityEngine;

public class Aircraft : MonoBehaviour
{
	private AircraftCamera _aircraftCamera;

	public AircraftCamera AircraftCamera { get { return _aircraftCamera; } }
	public float AirspeedKnots { get; set; }
	public float RateOfClimbFPM { get; set; }

	private void Awake()
	{
		GameObject camera = new GameObject("AircraftCamera");
		camera.transform.parent = transform;
		camera.AddComponent<Camera>();
		_aircraftCamera = camera.AddComponent<AircraftCamera>();
		camera.SetActive(false);
	}

	public float GetAirspeedKnots()
	{
		return AirspeedKnots;
	}

	public float GetRateOfClimbFPM()
	{
		return RateOfClimbFPM;
	}

	public float GetHeadingDegrees()
	{
		return transform.eulerAngles.y;
	}

	/// <summary>
	/// Switches to the player's camera.
	/// </summary>
	public void ChangeCamera()
	{
		_aircraftCamera.gameObject.SetActive(true);
	}

	public void DisableAllCameras()
	{
		_aircraftCamera.gameObject.SetActive(false);
	}
}
