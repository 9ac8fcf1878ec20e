using UnityEngine;

/// <summary>
/// The map's area (its size in x and z around its position): tells when the target leaves it and comes back.
/// </summary>
public class MapBounds : MonoBehaviour
{
	public System.Action EventOutOfBounds;
	public System.Action EventBackToBounds;

	[SerializeField] private Vector2 _size;
	private Transform _target;
	private bool _outside;

	public void SetTarget(Transform target)
	{
		_target = target;
	}

	private void Update()
	{
		if (_target == null)
			return;
		Vector3 offset = _target.position - transform.position;
		bool outside = Mathf.Abs(offset.x) > _size.x / 2.0f || Mathf.Abs(offset.z) > _size.y / 2.0f;
		if (outside == _outside)
			return;
		_outside = outside;
		System.Action changed = outside ? EventOutOfBounds : EventBackToBounds;
		if (changed != null)
			changed();
	}
}
