/*
 * Lays out one region in the mission list: its mission buttons, the region lock message, and the
 * free-flight lock with total flight time. Selecting a mission stores the region and level on the
 * user. During the first-region tutorial it launches mission 1-1 directly; otherwise it opens and
 * fills the briefing screen and shows an interstitial. FreeFlightSelected raises
 * EventFreeFlightSelected only when the tutorial is done and the region and star count allow it.
 */
using UnityEngine;
using System;

public class MissionButtonsListItem : MonoBehaviour
{
	public System.Action<MissionData> EventFreeFlightSelected;

	[SerializeField] private UILabel _title;
	[SerializeField] private MissionButton[] _buttons;
	[SerializeField] private GameObject _lockedGroup;
	[SerializeField] private GameObject _unlockFeedback;
	[SerializeField] private UILabel _starsNeededlabel;
	[SerializeField] private UILabel _freeFlightStarsNeededLabel;
	[SerializeField] private UILabel _freeFlightFlightTimeLabel;
	[SerializeField] private GameObject _freeFlightLockedGroup;
	
	RegionData _region;
	
	public void Setup(RegionData region)
	{
		_region = region;
		_title.text = region.Title;

		int i = 0;
		foreach (var level in region.Levels)
		{
			// The free-flight mission has its own entry, so it takes no button, and levels beyond
			// the number of buttons are not shown.
			if (level != region.FreeFlight.Mission)
			{
				if (i < _buttons.Length)
				{
					_buttons[i].SetInfo(level);
					_buttons[i].EventMissionSelected += MissionSelected;
					++i;
				}
			}
		}
		
		if(_lockedGroup != null)
		{
			_lockedGroup.SetActive(!region.IsUnlocked);
			// A region gated by another level names that level's region; otherwise the number of
			// stars needed is shown.
			if(region.LevelRequiredToUnlock != null)
			{
				_starsNeededlabel.text = string.Format(Localization.Get("MissionSelectLevelLockRequirement"),
				                                       region.LevelRequiredToUnlock.Region.Title);
			}
			else
			{
				_starsNeededlabel.text = string.Format(Localization.Get("MissionSelectStarsLockRequirement"), 
				                                       region.StarsNeeded.ToString());
			}
		}
		
		if(_freeFlightLockedGroup != null)
		{
			TimeSpan time = TimeSpan.FromSeconds(App.User.TotalFlightTime);
			// Whole hours can exceed 24: 90,060 seconds shows 25 hours and 1 minute.
			_freeFlightFlightTimeLabel.text = string.Format(Localization.Get("MissionSelectFreeFlightTotalTime"), (int)time.TotalHours, time.Minutes);
			_freeFlightLockedGroup.SetActive(App.User.TotalStars() < _region.FreeFlight.StarsNeeded && region.IsUnlocked);
			_freeFlightStarsNeededLabel.text = _region.FreeFlight.StarsNeeded.ToString();
		}
	}

	public void MissionSelected(MissionData missionData)
	{
		if (!missionData.Region.IsUnlocked)
		{
			return;
		}
		
		App.User.Regions.Selected = missionData.Region;
		App.User.Regions.SelectedLevel = missionData;
		if (App.User.Regions.Top.Number == 1 && !TipSystemManager.IsTipDone("LandMission"))
		{			
			// Region number times 10 plus level number, e.g. region 1, level 1 gives 11. For any
			// other result nothing happens beyond the selection stored above.
			if ((App.User.Regions.Selected.Number * 10) + App.User.Regions.SelectedLevel.Number == 11)
			{
				TipSystemManager.Hide("LandMission");
				MusicContainer.StopMusic();
				App.User.SelectedAirplane = missionData.MissionAirplanes[0];
				App.PlayLevel(App.User.Regions.SelectedLevel);
			}
		}
		else
		{
			MissionBriefingController mission = GetComponentInParent<ScreenController>().GetScreen<MissionBriefingController>();
			mission.Show();
			mission.Setup(missionData);

			TipSystemManager.Hide("StartMission");
			TipSystemManager.Hide("FirstSpecialMission");
			AMenu.mInstance.showInterstitial(7, 0);
		}
	}

	public void FreeFlightSelected()
	{
		if (App.User.Regions.Selected.Number == 1 && !TipSystemManager.IsTipDone("LandMission"))
		{
			return;
		}
		
		if (!_region.IsUnlocked || App.User.TotalStars() < _region.FreeFlight.StarsNeeded)
		{
			return;
		}

		if (EventFreeFlightSelected != null)
		{
			EventFreeFlightSelected(_region.FreeFlight.Mission);
		}
	}

	public void ShowUnlockFeedback()
	{
		_unlockFeedback.SetActive(true);
	}

	public void HideUnlockFeedback()
	{
		_unlockFeedback.SetActive(false);
	}
}
