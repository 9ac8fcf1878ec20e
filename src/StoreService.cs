/// <summary>
/// Sells store items: for soft currency from the player's balance, or as in-app purchases through billing.
/// </summary>
public class StoreService
{
	/// <summary>
	/// Refuses a soft-currency item the balance can't pay and an in-app purchase billing doesn't complete;
	/// a completed purchase is saved.
	/// </summary>
	public bool Buy(StoreItem item, int quantity)
	{
		if (item.IapId != null)
		{
			if (!Billing.Purchase(item.IapId))
				return false;
			App.User.Buyer = true;
		}
		else
		{
			int cost = item.SoftCurrencyCost * quantity;
			if (App.User.SoftCurrency < cost)
				return false;
			App.User.SoftCurrency -= cost;
		}
		bool applied = item.Apply(quantity);
		App.SaveGame();
		return applied;
	}

	/// <summary>
	/// Null while billing has no product info for the item.
	/// </summary>
	public StoreProductInfo ProductInfo(StoreItem item)
	{
		return Billing.ProductInfo(item.IapId);
	}
}
