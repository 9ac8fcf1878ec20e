using UnityEngine;

/// <summary>
/// "+N XP" shown for a moment where the XP bar fills.
/// </summary>
public class XpGainedLabel : MonoBehaviour
{
	[SerializeField] private UILabel _label;
	[SerializeField] private float _showTime = 0.5f;

	public void Show(int xp, float x)
	{
		_label.text = "+" + xp + " XP";
		transform.localPosition = new Vector3(x, transform.localPosition.y, 0);
		gameObject.SetActive(true);
		CancelInvoke();
		Invoke("Hide", _showTime);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
