/*
 * Switches an ad button's icon between a video look and a survey look, based on the first
 * incentivized video the ads system offers. One constructor drives a single sprite by changing its
 * sprite name, and the other toggles two separate sprites on and off. UpdateIconAndCheckForSurvey
 * does this once and then does nothing until HandleVideoAdFinished clears the flag, so it can be
 * called repeatedly. When the chosen video's type is BRIBEVELPickFu, it also counts an impression
 * in PlayerPrefs and logs an analytics event with the stored counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerIconVideoOrSurvey
{
	private enum Mode
	{
		MODE_SINGLE_ICON,
		MODE_TWO_ICONS,
	}

	/// <summary>
	/// True once an icon has been set for the current video; reset after a video finishes so the
	/// next call picks again.
	/// </summary>
	private bool _hasSetupIcon;
	private string _iconNameVideo;
	private string _iconNameSurvey;
	private Mode _mode;
	private UISprite _spriteIcon;
	private UISprite _spriteIconSurvey;
	private UISprite _spriteIconVideoAd;

	public ManagerIconVideoOrSurvey(UISprite spriteIconSurvey, UISprite spriteIconVideoAd)
	{
		_spriteIconSurvey = spriteIconSurvey;
		_spriteIconVideoAd = spriteIconVideoAd;
		_mode = Mode.MODE_TWO_ICONS;
	}

	public ManagerIconVideoOrSurvey(UISprite spriteIcon, string iconNameVideo = "IcoVideoAd", string iconNameSurvey = "IcoSurvey")
	{
		_iconNameSurvey = iconNameSurvey;
		_iconNameVideo = iconNameVideo;
		_spriteIcon = spriteIcon;
		_mode = Mode.MODE_SINGLE_ICON;
	}

	public void HandleVideoAdFinished()
	{
		_hasSetupIcon = false;
	}

	public void UpdateIconAndCheckForSurvey()
	{
		if(!_hasSetupIcon)
		{
			Ads.Video incentivizedVideo = App.Ads.GetFirstIncentivizedVideoToShow();
			if(incentivizedVideo)
			{
				_hasSetupIcon = true;
				if(incentivizedVideo.GetType().Name == "BRIBEVELPickFu")
				{
					if(_mode == Mode.MODE_SINGLE_ICON)
					{
						_spriteIcon.spriteName = _iconNameSurvey;
						_spriteIcon.MakePixelPerfect();
					}
					else if(_mode == Mode.MODE_TWO_ICONS)
					{
						NGUITools.SetActive(_spriteIconSurvey.gameObject, true);
						NGUITools.SetActive(_spriteIconVideoAd.gameObject, false);
					}
					
					// Missing keys read as 0, so the first impression stores 1; the new count is
					// saved before it is reported.
					int newPreviousImpressionsInt = PlayerPrefs.GetInt("keyBRIBEVELPickFuImpressions")+1;
					PlayerPrefs.SetInt("keyBRIBEVELPickFuImpressions", newPreviousImpressionsInt);
					PlayerPrefs.Save();
					
					Dictionary<string, string> eventData = new Dictionary<string, string>();
					eventData.Add("previousCancels", PlayerPrefs.GetInt("keyBRIBEVELPickFuCancels").ToString());
					eventData.Add("previousImpressions", newPreviousImpressionsInt.ToString());
					eventData.Add("previousSubmissions", PlayerPrefs.GetInt("keyBRIBEVELPickFuSubmissions").ToString());
					eventData.Add("previousTaps", PlayerPrefs.GetInt("keyBRIBEVELPickFuTaps").ToString());
					Analytics.LogEvent("TFGPF_Impression", eventData);
				}
				else
				{
					if(_mode == Mode.MODE_SINGLE_ICON)
					{
						_spriteIcon.spriteName = _iconNameVideo;
						_spriteIcon.MakePixelPerfect();
					}
					else if(_mode == Mode.MODE_TWO_ICONS)
					{
						NGUITools.SetActive(_spriteIconSurvey.gameObject, false);
						NGUITools.SetActive(_spriteIconVideoAd.gameObject, true);
					}
				}
			}
		}
	}
}
