using UnityEngine;

/// <summary>
/// An in-flight start: where and how the airplane begins.
/// </summary>
public class AirplaneStart : MonoBehaviour
{
	[SerializeField] private AirplaneSnapshot _airplaneSnapshot;

	public AirplaneSnapshot AirplaneSnapshot { get { return _airplaneSnapshot; } }
}
