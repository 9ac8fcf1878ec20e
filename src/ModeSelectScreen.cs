/*
 * Sets up one item for each user region on enable, and an item's free-flight choice becomes the
 * selected level before airplane select.
 */
using UnityEngine;

/// <summary>
/// The menu's mission select: an item for each region.
/// </summary>
public class ModeSelectScreen : UIScreen
{
	[SerializeField] private MissionButtonsListItem[] _items;

	void Awake()
	{
		foreach (MissionButtonsListItem item in _items)
			item.EventFreeFlightSelected += FreeFlightSelected;
	}

	void OnEnable()
	{
		int i = 0;
		foreach (RegionData region in App.User.Regions)
		{
			// Regions beyond the item count get no item.
			if (i < _items.Length)
				_items[i++].Setup(region);
		}
	}

	void FreeFlightSelected(MissionData mission)
	{
		App.User.Regions.SelectedLevel = mission;
		App.GotoAirplaneSelect();
	}
}
