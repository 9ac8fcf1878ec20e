/*
 * Scatters its PushUpAirTrigger children at random within the extents, or switches them all off.
 * Inactive children are included, so currents can be placed again after being deactivated.
 */
using UnityEngine;

public class PushUpAirCurrents : MonoBehaviour
{
	[SerializeField] private Vector3 _extents;

	public void PlaceCurrentsRandom()
	{
		foreach (PushUpAirTrigger current in GetComponentsInChildren<PushUpAirTrigger>(true))
		{
			// Only x and z are randomized, within ±extents around this object, so every current
			// stays at this object's height.
			current.transform.position = transform.position + new Vector3(Random.Range(-_extents.x, _extents.x), 0, Random.Range(-_extents.z, _extents.z));
			current.gameObject.SetActive(true);
		}
	}

	public void DeactivateAllCurrents()
	{
		foreach (PushUpAirTrigger current in GetComponentsInChildren<PushUpAirTrigger>(true))
			current.gameObject.SetActive(false);
	}
}
