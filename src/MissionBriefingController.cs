/*
 * Fills the mission briefing screen from a MissionData: texts, star objectives, remaining rewards,
 * XP and whether the video rewards tab shows. If the mission's assets are not ready, the play
 * button stays hidden and the screen subscribes to the download status. The status turns the
 * button on once that same mission reports ready. Hide and OnDownloadFinished both unsubscribe.
 */
using UnityEngine;

public class MissionBriefingController : UIScreen 
{
	[SerializeField] private UILabel _titleLabel;
	[SerializeField] private UILabel _descriptionLabel;
	[SerializeField] private UILabel _star1DescriptionLabel;
	[SerializeField] private UILabel _star2DescriptionLabel;
	[SerializeField] private UILabel _star3DescriptionLabel;
	[SerializeField] private UILabel _reward1Label;
	[SerializeField] private UILabel _reward2Label;
	[SerializeField] private UILabel _reward3Label;
	[SerializeField] private UISprite _star1Check;
	[SerializeField] private UISprite _star2Check;
	[SerializeField] private UISprite _star3Check;
	[SerializeField] private UITexture _texture;
	[SerializeField] private GameObject _videoRewardsTab;
	[SerializeField] private UILabel _xpReward;
	[SerializeField] private MissionDownloadStatus _downloadStatus;
	[SerializeField] private GameObject _playButton;

	private MissionData _selectedMission;
	
	public void Setup(MissionData mission)
	{
		_selectedMission = mission;
		if(mission.IsReady)
		{
			// A ready mission needs no download tracking, so the status is given no mission.
			_downloadStatus.SelectedMission = null;
			_playButton.SetActive(true);
		}
		else
		{
			_playButton.SetActive(false);
			_downloadStatus.EventMissionIsReady += OnDownloadFinished;
			_downloadStatus.SelectedMission = mission;
		}
		
		_titleLabel.text = mission.Name;
		_descriptionLabel.text = mission.Summary;
		_star1DescriptionLabel.text = Localization.Get("MissionSelectObjectiveStar1");
		_star2DescriptionLabel.text = Localization.Get("MissionSelectObjectiveStar2");
		_star3DescriptionLabel.text = Localization.Get("MissionSelectObjectiveStar3");
		
		bool isStar1Incomplete = !mission.Star1IsCompleted;
		bool isStar2Incomplete = !mission.Star2IsCompleted;
		bool isStar3Incomplete = !mission.Star3IsCompleted;
		
		// Rewards already earned show as 0, and star 1 also carries the fixed reward: with a fixed
		// reward of 500, a completed star 1 shows 500 and an incomplete one worth 1000 shows
		// 1,500.
		_reward1Label.text = string.Format("{0:N0}", (isStar1Incomplete ? mission.Star1Reward : 0) + mission.FixedReward);
		_reward2Label.text = string.Format("{0:N0}", (isStar2Incomplete ? mission.Star2Reward : 0));
		_reward3Label.text = string.Format("{0:N0}", (isStar3Incomplete ? mission.Star3Reward : 0));
	
		_star1Check.gameObject.SetActive(mission.Star1IsCompleted);
		_star2Check.gameObject.SetActive(mission.Star2IsCompleted);
		_star3Check.gameObject.SetActive(mission.Star3IsCompleted);
		_texture.mainTexture = mission.Image;
		
		VideoPlayer videoPlayer = _videoRewardsTab.GetComponent<VideoPlayer>();
		// The tab shows if the video player can show and the app rater preference is non-zero, or
		// if the user already has a video reward available.
		bool showVideoRewardsTab = ((videoPlayer.canShow() && PlayerPrefs.GetInt("AppRaterAskedForRating") != 0) || App.User.VideoRewardAvailable);
		_videoRewardsTab.SetActive(showVideoRewardsTab);

		bool isXpIncomplete = !mission.xpAwarded;
		// Mission XP counts only until it has been awarded, while fixed XP always counts: 200 + 50
		// shows +250 XP, and afterwards +50 XP. With nothing to give, the label is hidden.
		int xpRewardToBeShown = (isXpIncomplete) ? mission.XpReward + mission.FixedXpReward : mission.FixedXpReward;

		if(xpRewardToBeShown > 0) {
			_xpReward.gameObject.SetActive(true);
			_xpReward.text = "+" + xpRewardToBeShown + " XP";
		} else {
			_xpReward.gameObject.SetActive(false);
		}

	}
	
	public override void Hide ()
	{
		//Avoid making Accept button available after hiding (cancelling)
		_downloadStatus.EventMissionIsReady -= OnDownloadFinished;
		base.Hide ();
	}
	
	private void OnDownloadFinished(MissionData mission)
	{
		// Events for other missions leave the subscription in place, so the selected one can still
		// arrive.
		if(mission == _selectedMission)
		{
			_playButton.SetActive(true);
			_downloadStatus.EventMissionIsReady -= OnDownloadFinished;
		}
		else
		{
			Debug.Log("[AssetsDownload] Downloaded mission is not the currently selected one");
		}
	}

	public void Accpet()
	{
		App.GotoAirplaneSelect();
	}
}
