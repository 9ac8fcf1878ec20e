using UnityEngine;

/// <summary>
/// Rain that falls around the airplane, or around the camera.
/// </summary>
public class Rain : MonoBehaviour
{
	public void InitAirplaneRain(Airplane airplane)
	{
		Follow(airplane.transform);
	}

	public void InitCameraRain()
	{
		Follow(Camera.main.transform);
	}

	private void Follow(Transform target)
	{
		transform.parent = target;
		transform.localPosition = Vector3.zero;
	}
}
