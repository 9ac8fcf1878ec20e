/*
 * Tests whether a point lies in a sphere around the trigger, with the boundary counting as inside.
 */
using UnityEngine;

public class CheckpointTrigger : MonoBehaviour
{
	[SerializeField] private float _radius = 100.0f;

	public bool Contains(Vector3 position)
	{
		return Vector3.Distance(position, transform.position) <= _radius;
	}
}
