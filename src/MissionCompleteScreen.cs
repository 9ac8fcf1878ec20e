/*
 * Runs the mission-complete sequence: a victory sound, the earned stars with staggered sounds, and
 * the coin and video rewards counting up after two seconds. An XP bar fills over about a second
 * and pops gained-XP labels along it. Rank, badge and bar progress are recomputed from the XP
 * value at each step, and the badge is highlighted when the level changes mid-fill. When the fill
 * ends, a level-up popup opens if the user leveled up; the continue button appears after the popup
 * closes, or at once if there is none. While the continue button is visible, OnGUI may also draw a
 * button that requests a video with the stored reward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionCompleteScreen : UIScreen
{
	[SerializeField] private AnimatedNumericalText _reward;
	[SerializeField] private UIWidget _star1;
	[SerializeField] private UIWidget _star2;
	[SerializeField] private UIWidget _star3;
	[SerializeField] private GameObject _videoReward;
	[SerializeField] private AnimatedNumericalText _videoRewardLabel;
	[SerializeField] private UITexture _smallBadge;
	[SerializeField] private GameObject _badgeHighlight;
	[SerializeField] private UILabel _rankLabel;
	[SerializeField] private UIProgressBar _xpBar;
	[SerializeField] private GameObject _xpGainedLabel;
	[SerializeField] private GameObject _blockingPanel;
	[SerializeField] private LevelUpPopup _levelUpPopup;
	[SerializeField] private GameObject _continueButton;
	[SerializeField] private GameObject _xpBackgroundBar;
	[SerializeField] private List<XpGainedLabel> _xpGainedLabels;
	private int _xpLabelIndex;
	private int _currentLevel;
	private float _xpBarWidth;
	private Transform _rootTransform;
	
	//Audio
	[SerializeField] private AudioClip _victorySound;
	private AudioSource _audio;

	public System.Action EventContinue;

	/// <summary>
	/// Starts loading the button image from streaming assets once for the class; OnGUI waits for
	/// isDone before using it.
	/// </summary>
	public static WWW Btn2xRewardWww = new WWW(Application.streamingAssetsPath + "/2xReward.png");
	public static Texture2D Btn2xRewardTexture;
	private int extReward;

	void Start()
	{
		_rootTransform = NGUITools.FindInParents<UIRoot>(transform).transform;
		_xpBarWidth = _xpBackgroundBar.GetComponent<UIWidget>().localSize.x;
	}

	public void Show(bool star1, bool star2, bool star3, int reward, int videoReward, int previousXP, int xpReward)
	{
		extReward = reward;
		base.Show();
		_audio = GetComponent<AudioSource>();
		//Play victory sound
		_audio.Play();
		
		// Number of true flags, from 0 to 3; with 0 no case runs and the star widgets keep their
		// previous state.
		switch((star1?1:0) + (star2?1:0) + (star3?1:0))
		{
		case 1:
			_star1.gameObject.SetActive(true);
			_star1.audio.PlayDelayed(0.2f);
			_star2.gameObject.SetActive(false);
			_star3.gameObject.SetActive(false);
			break;
		case 2:
			_star1.gameObject.SetActive(true);
			_star1.audio.PlayDelayed(0.2f);
			_star2.gameObject.SetActive(true);
			_star2.audio.PlayDelayed(0.3f);
			_star3.gameObject.SetActive(false);
			break;
		case 3:
			_star1.gameObject.SetActive(true);
			_star1.audio.PlayDelayed(0.2f);
			_star2.gameObject.SetActive(true);
			_star2.audio.PlayDelayed(0.3f);
			_star3.gameObject.SetActive(true);
			_star3.audio.PlayDelayed(0.4f);
			break;
		}
		
		_reward.SetNonAnimatedValue(0);
		_reward.gameObject.SetActive(false);
		StartCoroutine(Animate(reward));
		
		if(videoReward > 0)
		{
			_videoReward.SetActive(true);
			_videoRewardLabel.SetNonAnimatedValue(0);
			_videoRewardLabel.gameObject.SetActive(false);
			StartCoroutine(AnimateVideoReward(videoReward));
		}
		else
		{
			_videoReward.SetActive(false);
		}
		
		_blockingPanel.SetActive(false);
		_continueButton.SetActive(false);
		
		// Zero forces SetupXPValues to write the rank and badge for the starting XP without
		// turning on the highlight.
		_currentLevel = 0;
		SetupXPValues(previousXP);
		
		StartCoroutine(StartXPAnimation(previousXP, xpReward));
	}
	
	public void DisableBadgeHighlight()
	{
		_badgeHighlight.SetActive(false);
	}
	
	float SetupXPValues(float xp)
	{
		int level = App.User.LevelFromXP((int)xp);
		if(level != _currentLevel)
		{	
			_rankLabel.text = Localization.Get(App.User.RankForXP((int)xp)) + " [FFCC00]" + Localization.Get("LevelUpPopUpLevelLabel") + " " + App.User.LevelFromXP((int)xp) + "[-]";
			_smallBadge.mainTexture = App.User.SmallBadgeForXP((int)xp);
			
			//Highliht only if it is not the first level
			if(_currentLevel != 0)
			{
				_badgeHighlight.SetActive(true);
			}
			
			_currentLevel = level;
		}
		
		//XP Progress
		float progress = App.User.ProgressForXP(xp);
		_xpBar.value = progress;
		
		return progress;
	}
	
	IEnumerator StartXPAnimation(int previousXP, int xpReward)
	{
		yield return new WaitForSeconds(1);

		_xpLabelIndex = 0;

		float t = 1.0f/60;
		// Sixty steps of 1/60 s each: a reward of 120 XP moves 2 XP per step.
		float increment = xpReward * (t);
		StartCoroutine(UpdateXpProgress(increment, t, previousXP, previousXP+xpReward));
	}

	private XpGainedLabel GetLabel()
	{
		int count = _xpGainedLabels.Count;
		if(count == 0)
		{
			return null;
		}
		// Labels are reused round-robin; with 3 labels the index runs 0, 1, 2, 0.
		return _xpGainedLabels[_xpLabelIndex++%count];
	}

	private void ShowXpLabel(float xpGiven, float percentage)
	{
		XpGainedLabel gainedLabel = GetLabel();
		if(gainedLabel != null)
		{
			// Converts the bar's world x into UI root units, then moves along the bar by the
			// progress fraction, plus 10.
			float xpBarX = _xpBackgroundBar.transform.position.x / _rootTransform.localScale.x;
			float dynamicVariation = _xpBarWidth * percentage;
			float offsetX = xpBarX + dynamicVariation + 10;

			gainedLabel.Show(Mathf.RoundToInt(xpGiven), offsetX);
		}
	}
	
	IEnumerator UpdateXpProgress(float increment, float timeInterval, float currentXp, float finalXP)
	{
		float xpGiven = 0;
		
		float value = 0;
		// Aims for about ten labels per fill: 120 XP gives a threshold of 12, so a label appears
		// every sixth step.
		float valueToShow = Mathf.Ceil((finalXP-currentXp)/10);
		
		// Stops when the value is within 0.1 of the target or past it; float steps can leave a
		// small remainder either way.
		while(finalXP - currentXp > 0.1f)
		{
			currentXp += increment;
			value = SetupXPValues(currentXp);
			
			xpGiven += increment;
			if(xpGiven >= valueToShow)
			{
				ShowXpLabel(xpGiven, value);
				xpGiven = 0;
			}
			
			yield return new WaitForSeconds(timeInterval);
		}
		
		// Shows whatever was gained since the last label; a reward of 0 skips the loop and no
		// label appears.
		if(Mathf.RoundToInt(xpGiven) > 0)
		{
			ShowXpLabel(xpGiven, value);
		}
		
		OnXPAnimationEnd();
	}
	
	void OnXPAnimationEnd()
	{
		if(App.User.LeveledUp)
		{
			// Subscribes before Show so the close event is caught, and LeveledUp is cleared
			// afterwards so the next end of an XP animation does not open it again.
			_levelUpPopup.EventPopUpClosed += LevelUpPopupClosed;
			_levelUpPopup.Show();
			App.User.LeveledUp = false;
		}
		else
		{
			_continueButton.SetActive(true);
		}
	}
	
	void LevelUpPopupClosed()
	{
		_levelUpPopup.EventPopUpClosed -= LevelUpPopupClosed;
		_continueButton.SetActive(true);
	}
	 
	IEnumerator Animate(int reward)
	{
		yield return new WaitForSeconds(2);

		_reward.gameObject.SetActive(true);
		_reward.SetValue(reward, 1);
	}

	IEnumerator AnimateVideoReward(int reward)
	{
		yield return new WaitForSeconds(2);
		
		_videoRewardLabel.gameObject.SetActive(true);
		_videoRewardLabel.SetValue(reward, 1);
	}
	
	public void Continue()
	{
		if (EventContinue != null)
		{
			EventContinue();
		}
	}
	
	void Awake()
	{
		// Adds a key binding for Escape on this object; OnClick below then closes an open level-up
		// popup or continues.
		UIKeyBinding keyBindings = gameObject.AddComponent<UIKeyBinding>();
		if (keyBindings != null)
		{
			keyBindings.keyCode = KeyCode.Escape;
		}
	}

	void OnClick()
	{
		if (_levelUpPopup.gameObject.activeInHierarchy)
		{
			_levelUpPopup.Close();
		}
		else
		{
			Continue();
		}
	}

	public void OnGUI()
	{
		if (!AMenu.ads_ctr && _continueButton.activeInHierarchy && Btn2xRewardWww.isDone)
		{
			if (Btn2xRewardTexture == null) Btn2xRewardTexture = Btn2xRewardWww.texture;
			GUI.color = Color.white;
			// The button sits 55% across and 78% down the screen; it is 21.6% of screen width wide
			// and 12% of screen width tall.
			float x_Btn = 0.55f * Screen.width;
			float y_Btn = 0.78f * Screen.height;
			float largura_icone_Btn = 0.12f * Screen.width;
			
			if (GUI.Button (new Rect (x_Btn, y_Btn, largura_icone_Btn * 1.8f, largura_icone_Btn), Btn2xRewardTexture,
			                AMenu.Bg3DMsy))
			{
				AMenu.mInstance.showVideo (10, extReward);
			}
		}
	}
	
}
