using UnityEngine;

/// <summary>
/// A screen of the UI: shown, it is active.
/// </summary>
public class UIScreen : MonoBehaviour
{
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}
}
