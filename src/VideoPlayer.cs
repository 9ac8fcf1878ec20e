using UnityEngine;

/// <summary>
/// Plays rewarded videos where the UI offers them: its icon shows the first video's network, and a
/// watched video leaves a video reward waiting for the next mission.
/// </summary>
public class VideoPlayer : MonoBehaviour
{
	[SerializeField] private UISprite _icon;

	private ManagerIconVideoOrSurvey _iconManager;

	public bool canShow()
	{
		return App.Ads.GetFirstIncentivizedVideoToShow();
	}

	private void OnEnable()
	{
		if (_iconManager == null)
			_iconManager = new ManagerIconVideoOrSurvey(_icon);
		_iconManager.UpdateIconAndCheckForSurvey();
	}

	private void OnClick()
	{
		Ads.Video video = App.Ads.GetFirstIncentivizedVideoToShow();
		if (video)
			video.Show(VideoWatched);
	}

	private void VideoWatched()
	{
		App.User.VideoRewardAvailable = true;
		App.SaveGame();
		_iconManager.HandleVideoAdFinished();
	}
}
