/*
 * Reuses an inactive copy of the same original before making a new one; Destroy only deactivates,
 * so the copy stays pooled for a later Instantiate.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Objects out of use, kept for new copies of their prefab; each scene has its own pool.
/// </summary>
public class SceneGameObjectPool : MonoBehaviour
{
	private static SceneGameObjectPool _pool;
	private Dictionary<GameObject, Object> _prefabs = new Dictionary<GameObject, Object>();

	public static SceneGameObjectPool Pool { get { return _pool ? _pool : (_pool = new GameObject("Pool").AddComponent<SceneGameObjectPool>()); } }

	public new Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		// Linear search: the first inactive copy of this original wins, so the cost grows with
		// every copy made.
		foreach (KeyValuePair<GameObject, Object> pooled in _prefabs)
			if (pooled.Value == original && !pooled.Key.activeSelf)
			{
				pooled.Key.transform.position = position;
				pooled.Key.transform.rotation = rotation;
				pooled.Key.SetActive(true);
				return pooled.Key;
			}
		// The original must be a GameObject for this cast.
		GameObject copy = (GameObject)Object.Instantiate(original, position, rotation);
		_prefabs[copy] = original;
		return copy;
	}

	public void Destroy(GameObject instance)
	{
		instance.SetActive(false);
	}
}
