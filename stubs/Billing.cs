// Stand-in for the billing service (in-app purchases): there is no store to reach, so it answers
// unpaid, with no product info and no purchase, unless a test's own call sets them.
using System.Collections.Generic;

public static class Billing
{
	private static Dictionary<string, StoreProductInfo> _products = new Dictionary<string, StoreProductInfo>();
	private static bool _paid;

	public static void SetForTest(string iapId, StoreProductInfo info, bool paid)
	{
		_products[iapId] = info;
		_paid = paid;
	}

	public static StoreProductInfo ProductInfo(string iapId)
	{
		StoreProductInfo info;
		_products.TryGetValue(iapId, out info);
		return info;
	}

	public static bool Purchase(string iapId)
	{
		return _paid;
	}
}
