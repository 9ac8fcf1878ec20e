using UnityEngine;

/// <summary>
/// An airplane's powerup; an airplane without one shows no powerup button.
/// </summary>
public class PowerupData : ScriptableObject
{
}
