/*
 * Exposes a turbulence intensity set in the Inspector, read-only from code.
 */
using UnityEngine;

public class TurbulenceInfo : MonoBehaviour
{
	[SerializeField] private float _intensity;

	public float Intensity { get { return _intensity; } }
}
