using UnityEngine;

/// <summary>
/// An object dropped from the airplane.
/// </summary>
public class DropObject : MonoBehaviour
{
}
