/*
 * Carries no data or behaviour; it marks objects by being attached.
 */
using UnityEngine;

public class VisibleOnRadar : MonoBehaviour
{
}
