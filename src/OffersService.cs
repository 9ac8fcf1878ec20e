/*
 * Wraps a list of offers; the constructor keeps the list as given.
 */
using System.Collections.Generic;

public class OffersService
{
	private List<Offer> _offersList;

	public OffersService(List<Offer> offersList)
	{
		_offersList = offersList;
	}

	public List<Offer> OffersList { get { return _offersList; } }
}
