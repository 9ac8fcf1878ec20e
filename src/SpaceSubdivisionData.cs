/*
 * Stores the grid's regions in one row-major list, and finds the regions within a square range of
 * cells around a position. Each element records a prefab and its placement. Instance holds
 * whatever object callers create from it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid of square regions over the ground (columns along x, rows along z), each with its objects.
/// </summary>
public class SpaceSubdivisionData : ScriptableObject
{
	[System.Serializable]
	public class SubdivisionElement
	{
		[SerializeField] private GameObject _object;
		[SerializeField] private Vector3 _position;
		[SerializeField] private Quaternion _rotation;

		public GameObject Object { get { return _object; } }
		public Vector3 Position { get { return _position; } }
		public Quaternion Rotation { get { return _rotation; } }
		public GameObject Instance { get; set; }
	}

	[System.Serializable]
	public class SubdivisionRegion
	{
		[SerializeField] private List<SubdivisionElement> _elements;

		public List<SubdivisionElement> Elements { get { return _elements; } }
	}

	[SerializeField] private Vector3 _origin;
	[SerializeField] private float _cellSize;
	[SerializeField] private int _columns;
	[SerializeField] private List<SubdivisionRegion> _regions;

	public void FindRegions(Vector3 position, int range, List<SubdivisionRegion> found)
	{
		// Floors after subtracting the origin, so positions before the origin give negative cells.
		int column = Mathf.FloorToInt((position.x - _origin.x) / _cellSize);
		// E.g. with an origin of 0 and a cell size of 100, the position (250, y, 130) is in column
		// 2 and row 1.
		int row = Mathf.FloorToInt((position.z - _origin.z) / _cellSize);
		// The caller's list is cleared and refilled, so the same list can be reused each call.
		found.Clear();
		// Region i is in column i % columns and row i / columns. With 4 columns, column 2, row 1
		// and range 1, it collects columns 1–3 of rows 0–2.
		for (int i = 0; i < _regions.Count; i++)
			if (Mathf.Abs(i % _columns - column) <= range && Mathf.Abs(i / _columns - row) <= range)
				found.Add(_regions[i]);
	}
}
