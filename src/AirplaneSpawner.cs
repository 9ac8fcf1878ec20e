using UnityEngine;

/// <summary>
/// Puts the player's airplane in the level.
/// </summary>
public class AirplaneSpawner : MonoBehaviour
{
	public Airplane SpawnAirplane(AirplaneData data, Transform spawnPoint)
	{
		GameObject airplane = new GameObject(data.Name);
		airplane.transform.position = spawnPoint.position;
		airplane.transform.rotation = spawnPoint.rotation;
		return airplane.AddComponent<Airplane>();
	}

	/// <summary>
	/// Replaces the airplane's controller with a new T.
	/// </summary>
	public T SetControlType<T>(Airplane airplane) where T : AirplaneController
	{
		Object.Destroy(airplane.GetComponent<AirplaneController>());
		T controller = airplane.gameObject.AddComponent<T>();
		controller.Init(airplane);
		return controller;
	}
}
