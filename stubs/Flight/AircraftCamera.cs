// Stand-in for the flight model (the camera that follows the airplane): Reset puts it back behind
// the airplane.
using UnityEngine;

public class AircraftCamera : MonoBehaviour
{
	public void Reset()
	{
		transform.localPosition = new Vector3(0.0f, 3.0f, -10.0f);
	}
}
