using UnityEngine;

/// <summary>
/// The device's quality settings: whether the terrain's detail objects are streamed in, and how far
/// each camera layer is drawn.
/// </summary>
[System.Serializable]
public class QualityService
{
	[SerializeField] private bool _terrainDetail;
	[SerializeField] private float[] _terrainDetailLayerDistances;

	public bool TerrainDetail { get { return _terrainDetail; } }
	public float[] TerrainDetailLayerDistances { get { return _terrainDetailLayerDistances; } }
}
