/*
 * A two-button popup. Setup shows the title and message as given, and the button labels as
 * localization keys. Each button hides the popup before raising its event, so a handler can show
 * it again.
 */
using UnityEngine;

public class InfoPopupScreen : UIScreen
{
	public const string PopupButtonNo = "PopupButtonNo";
	public const string PopupButtonYes = "PopupButtonYes";

	[SerializeField] private UILabel _titleLabel;
	[SerializeField] private UILabel _messageLabel;
	[SerializeField] private UILabel _button1Label;
	[SerializeField] private UILabel _button2Label;

	public System.Action EventCancelPressed;
	public System.Action EventButtonPressed;

	public void Setup(string title, string message, string button1, string button2)
	{
		_titleLabel.text = title;
		_messageLabel.text = message;
		// The button arguments are keys, such as the PopupButtonYes and PopupButtonNo constants
		// above, and not display text.
		_button1Label.text = Localization.Get(button1);
		_button2Label.text = Localization.Get(button2);
	}

	public void Button1()
	{
		Hide();
		if (EventCancelPressed != null)
			EventCancelPressed();
	}

	public void Button2()
	{
		Hide();
		if (EventButtonPressed != null)
			EventButtonPressed();
	}
}
