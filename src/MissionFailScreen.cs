/*
 * The mission-failed screen shows a cause and a retry price, and shows the retry button only when
 * retry is allowed. Retry charges soft currency, while restart and continue only raise events.
 */
using UnityEngine;

public class MissionFailScreen : UIScreen
{
	[SerializeField] private UILabel _causeLabel;
	[SerializeField] private UILabel _priceLabel;
	[SerializeField] private GameObject _retryButton;
	private int _retryPrice;

	public System.Action EventRetryMission;
	public System.Action EventRestartMission;
	public System.Action EventContinue;

	public void Show(int retryPrice, bool canRetry, string cause)
	{
		base.Show();
		_retryPrice = retryPrice;
		_causeLabel.text = cause;
		_priceLabel.text = retryPrice.ToString();
		_retryButton.SetActive(canRetry);
	}

	public void Retry()
	{
		// With too little currency nothing happens, and no event is raised. The price is deducted
		// before the event.
		if (App.User.SoftCurrency < _retryPrice)
			return;
		App.User.SoftCurrency -= _retryPrice;
		if (EventRetryMission != null)
			EventRetryMission();
	}

	public void Restart()
	{
		if (EventRestartMission != null)
			EventRestartMission();
	}

	public void Continue()
	{
		if (EventContinue != null)
			EventContinue();
	}
}
