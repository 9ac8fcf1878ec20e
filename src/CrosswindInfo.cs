/*
 * Read-only crosswind settings: a transform that gives the direction, and an intensity.
 */
using UnityEngine;

public class CrosswindInfo : MonoBehaviour
{
	[SerializeField] private Transform _direction;
	[SerializeField] private float _intensity;

	public Transform Direction { get { return _direction; } }
	public float Intensity { get { return _intensity; } }
}
