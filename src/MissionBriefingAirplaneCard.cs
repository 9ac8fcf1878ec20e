/*
 * Shows one airplane on the mission briefing and picks its action button: fly if the user owns at
 * least one, otherwise an in-app purchase price or a soft-currency price. For planes the user
 * doesn't own, it also shows a discount badge when an offer's item id matches the plane's id.
 * OnButtonPress hands the stored airplane to EventAirplaneSelected.
 */
using System;
using UnityEngine;

public class MissionBriefingAirplaneCard : MonoBehaviour {

	[SerializeField]
	private UILabel _titleLabel;
	[SerializeField]
	private UITexture _texture;
	[SerializeField]
	private GameObject _recomendedGroup;
	[SerializeField]
	private GameObject _flyButton;
	[SerializeField]
	private GameObject _buySoftButton;
	[SerializeField]
	private GameObject _buyIapButton;
	[SerializeField]
	private UILabel _priceSoftLabel;
	[SerializeField]
	private UILabel _priceIapLabel;
	[SerializeField]
	private GameObject _offer;
	[SerializeField]
	private UILabel _offerPercentage;

	public System.Action<AirplaneData> EventAirplaneSelected;

	private AirplaneData _airplane;

	public void Setup(AirplaneData airplane, AirplaneData recomendedAirplane)
	{
		_airplane = airplane;
		var recomended = airplane == recomendedAirplane;
		_titleLabel.text = airplane.Name;
		_recomendedGroup.SetActive(recomended);
		_texture.mainTexture = airplane.Thumbnail2D;

		if(App.User.Inventory[airplane].Amount > 0)
		{
			_offer.SetActive(false);
			_flyButton.SetActive(true);
			_buySoftButton.SetActive(false);
			_buyIapButton.SetActive(false);
		}
		else
		{
			if(airplane.StoreItem.IapId != null)
			{
				_flyButton.SetActive(false);
				_buySoftButton.SetActive(false);
				_buyIapButton.SetActive(true);
				var info = App.Store.ProductInfo(airplane.StoreItem);
				// When the store returns no product info, the button shows the localized get-it
				// text instead of a currency code and price.
				_priceIapLabel.text = info == null ?  Localization.Get("PopupButtonGetIt"): (info.CurrencyCode + " " + info.Price);
			}
			else
			{
				_flyButton.SetActive(false);
				_buySoftButton.SetActive(true);
				_buyIapButton.SetActive(false);
				_priceSoftLabel.text = airplane.StoreItem.SoftCurrencyCost.ToString();
			}

			var offer = App.Offers.OffersList.Find(x => x.Item.UniqueId == _airplane.UniqueId);
			if(offer)
			{
				_offer.SetActive(true);
				// The discount fraction is scaled and then truncated, so 0.255 becomes 25%.
				_offerPercentage.text = ((int)(offer.SoftCurrencyDiscount * 100)).ToString () + "%";
			}
			else
			{
				_offer.SetActive(false);
			}
		}
	}

	public void OnButtonPress()
	{
		if (EventAirplaneSelected != null)
		{
			EventAirplaneSelected(_airplane);
		}
	}
}
