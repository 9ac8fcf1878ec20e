/// <summary>
/// Holds a product's currency code and price as strings, fixed once constructed.
/// </summary>
public class StoreProductInfo
{
	private string _currencyCode;
	private string _price;

	public StoreProductInfo(string currencyCode, string price)
	{
		_currencyCode = currencyCode;
		_price = price;
	}

	public string CurrencyCode { get { return _currencyCode; } }
	public string Price { get { return _price; } }
}
