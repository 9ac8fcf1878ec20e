using UnityEngine;

/// <summary>
/// Plays rewarded videos where the UI offers them.
/// </summary>
public class VideoPlayer : MonoBehaviour
{
	public bool canShow()
	{
		return App.Ads.GetFirstIncentivizedVideoToShow();
	}
}
