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
}
