using UnityEngine;

/// <summary>
/// What the store sells: an in-app purchase when IapId is set, else bought with soft currency.
/// </summary>
public class StoreItem : ScriptableObject
{
	[SerializeField] private string _iapId;
	[SerializeField] private int _softCurrencyCost;
	[SerializeField] private ItemData _item;

	public string IapId { get { return _iapId; } }

	/// <summary>
	/// Less the discount while the item is on offer.
	/// </summary>
	public int SoftCurrencyCost
	{
		get
		{
			Offer offer = App.Offers.OffersList.Find(x => x.Item == _item);
			return offer ? Mathf.RoundToInt(_softCurrencyCost * (1.0f - offer.SoftCurrencyDiscount)) : _softCurrencyCost;
		}
	}

	public virtual bool Apply(int quantity)
	{
		App.User.Inventory.Add(_item, quantity);
		return true;
	}
}
