/*
 * Marks an object as a collectable star and has no behaviour of its own.
 */
using UnityEngine;

public class CollectableStar : MonoBehaviour
{
}
