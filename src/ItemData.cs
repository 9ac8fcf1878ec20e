using UnityEngine;

/// <summary>
/// Anything the inventory holds.
/// </summary>
public class ItemData : ScriptableObject
{
	[SerializeField] private string _uniqueId;

	public string UniqueId { get { return _uniqueId; } }
}
