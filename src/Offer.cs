using UnityEngine;

/// <summary>
/// An item on offer at a discount of its soft-currency price.
/// </summary>
public class Offer : ScriptableObject
{
	[SerializeField] private ItemData _item;
	[SerializeField] private float _softCurrencyDiscount;

	public ItemData Item { get { return _item; } }

	/// <summary>
	/// A fraction: 0.25 is 25% off.
	/// </summary>
	public float SoftCurrencyDiscount { get { return _softCurrencyDiscount; } }
}
