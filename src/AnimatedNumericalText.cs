/*
 * Shows an integer on a label with group separators, either at once or counted up over a duration
 * by a coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A label that counts up to the values it is given.
/// </summary>
public class AnimatedNumericalText : MonoBehaviour
{
	[SerializeField] private UILabel _label;

	private int _value;

	public void SetNonAnimatedValue(int value)
	{
		StopAllCoroutines();
		Show(value);
	}

	public void SetValue(int value, float duration)
	{
		StopAllCoroutines();
		// Counting starts from the last value shown, so a new target given mid-count continues
		// from where the old count stopped.
		StartCoroutine(Count(_value, value, duration));
	}

	IEnumerator Count(int from, int to, float duration)
	{
		for (float time = 0; time < duration; time += Time.deltaTime)
		{
			// The count is linear and truncated: from 100 to 200 over 1 s it shows 125 at 0.25 s,
			// and a duration of 0 or less shows the target at once.
			Show(from + (int)((to - from) * time / duration));
			yield return null;
		}
		Show(to);
	}

	void Show(int value)
	{
		_value = value;
		_label.text = string.Format("{0:N0}", value);
	}
}
