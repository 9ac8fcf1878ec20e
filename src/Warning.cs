using UnityEngine;

/// <summary>
/// A warning with the seconds left before failing.
/// </summary>
public class Warning : MonoBehaviour
{
	[SerializeField] private UILabel _countDownLabel;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetCountDownValue(int seconds)
	{
		_countDownLabel.text = seconds.ToString();
	}
}
