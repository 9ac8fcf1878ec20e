/*
 * A component that holds a grid subdivision asset set in the editor and exposes it.
 */
using UnityEngine;

public class SpacePartition : MonoBehaviour
{
	[SerializeField] private SpaceSubdivisionData _subdivisionData;

	public SpaceSubdivisionData SubdivisionData { get { return _subdivisionData; } }
}
