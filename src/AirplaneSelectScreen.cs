using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A card for each airplane of the selected mission, the first one recommended.
/// </summary>
public class AirplaneSelectScreen : UIScreen
{
	[SerializeField] private MissionBriefingAirplaneCard[] _cards;

	void Awake()
	{
		foreach (MissionBriefingAirplaneCard card in _cards)
			card.EventAirplaneSelected += AirplaneSelected;
	}

	public override void Show()
	{
		base.Show();
		Setup();
	}

	void Setup()
	{
		List<AirplaneData> airplanes = ((MissionData)App.User.Regions.SelectedLevel).MissionAirplanes;
		for (int i = 0; i < _cards.Length; ++i)
		{
			_cards[i].gameObject.SetActive(i < airplanes.Count);
			if (i < airplanes.Count)
				_cards[i].Setup(airplanes[i], airplanes[0]);
		}
	}

	/// <summary>
	/// An owned airplane flies the mission; another one is bought, and its card shows the result.
	/// </summary>
	void AirplaneSelected(AirplaneData airplane)
	{
		if (App.User.Inventory.Contains(airplane))
		{
			App.User.SelectedAirplane = airplane;
			App.PlayLevel(App.User.Regions.SelectedLevel);
		}
		else
		{
			App.Store.Buy(airplane.StoreItem, 1);
			Setup();
		}
	}
}
