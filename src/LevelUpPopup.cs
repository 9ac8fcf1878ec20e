/*
 * Fills a level-up popup from the current user's badge, rank, level and rewards, shows it with a
 * sound and keeps the badge hidden until the pop-in ends. AnimationEnded handles the end of the
 * popup's alpha tween both when opening and when closing, and isClosing tells the two apart. On
 * opening it schedules the flare, ring and badge with Invoke and turns all particles off at 3
 * seconds. On closing it deactivates the popup and raises EventPopUpClosed. BadgeAnimationEnded
 * and Glow1AnimationEnded chain the badge sound and the two glow tweens in turn.
 */
using UnityEngine;

public class LevelUpPopup : MonoBehaviour {

	[SerializeField]
	private GameObject _badge;
	[SerializeField]
	private UILabel _rankLabel;
	[SerializeField]
	private UILabel _levelLabel;
	[SerializeField]
	private TweenScale _glow1Tween;
	[SerializeField]
	private UILabel _lotteryRewardLabel;
	[SerializeField]
	private TweenScale _glow2Tween;
	[SerializeField]
	private UILabel _goldRewardLabel;
	[SerializeField]
	private GameObject _particleFlare;
	[SerializeField]
	private GameObject _particleRing;
	[SerializeField]
	private GameObject _badgeParticles;
	[SerializeField]
	private AudioClip _levelUpSound;
	[SerializeField]
	private AudioClip _badgeSound;
	private AudioSource _audio;

	public System.Action EventPopUpClosed;

	/// <summary>
	/// Set by Close and cleared by Show, so AnimationEnded knows whether the tween that just ended
	/// was the fade-out.
	/// </summary>
	private bool isClosing;

	public void Show()
	{
		_audio = GetComponent<AudioSource>();
		_badge.GetComponent<UITexture>().mainTexture = App.User.BigBadge;
		_rankLabel.text = App.User.Rank;
		_levelLabel.text = Localization.Get("LevelUpPopUpLevelLabel") + " [FFCC00]" + App.User.Level + "[-]";
		_lotteryRewardLabel.text = "+ " + App.User.LotteryTicketsReward;
		_goldRewardLabel.text = "+ " + App.User.GoldReward;
		isClosing = false;
		
		gameObject.SetActive(true);
		_audio.PlayOneShot(_levelUpSound);
		
		//Hide badge before animation ends
		_badge.SetActive(false);
	}

	public void Close()
	{
		isClosing = true;
		// Reversing the alpha tween fades the popup out, and its end returns through
		// AnimationEnded with isClosing set.
		gameObject.GetComponent<TweenAlpha>().PlayReverse();
		AMenu.mInstance.showVideo(15, 0);
	}

	public void AnimationEnded()
	{
		if (isClosing)
		{
			gameObject.SetActive(false);
			
			if (EventPopUpClosed != null)
			{
				EventPopUpClosed();
			}
		}
		else
		{
			//Pop In
			Invoke("ShowParticleFlare", 0.5f);
			Invoke("ShowParticleRing", 1f);
			Invoke("ShowBadge", 1f);

			Invoke("DisableParticles", 3f);
		}
	}

	private void DisableParticles()
	{
		_particleRing.SetActive(false);
		_particleFlare.SetActive(false);
		_badgeParticles.SetActive(false);
	}

	private void ShowParticleFlare()
	{
		_particleFlare.SetActive(true);
	}

	private void ShowParticleRing()
	{
		_particleRing.SetActive(true);
	}

	private void ShowBadge()
	{
		_badge.SetActive(true);
		_badgeParticles.SetActive(true);
	}

	public void BadgeAnimationEnded()
	{
		_audio.PlayOneShot(_badgeSound);
		_glow1Tween.ResetToBeginning();
		_glow1Tween.PlayForward();
	}

	public void Glow1AnimationEnded()
	{
		_glow2Tween.ResetToBeginning();
		_glow2Tween.PlayForward();
	}
}
