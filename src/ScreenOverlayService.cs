using System.Collections;
using UnityEngine;

/// <summary>
/// The black overlay over every screen, faded in and out around the level's overview.
/// </summary>
public class ScreenOverlayService : MonoBehaviour
{
	[SerializeField] private UIWidget _overlay;
	[SerializeField] private float _duration = 0.5f;

	public Coroutine FadeToBlack()
	{
		return StartCoroutine(Fade(1.0f));
	}

	public Coroutine FadeFromBlack()
	{
		return StartCoroutine(Fade(0.0f));
	}

	private IEnumerator Fade(float alpha)
	{
		Color color = _overlay.color;
		float from = color.a;
		for (float time = 0.0f; time < _duration; time += Time.deltaTime)
		{
			color.a = Mathf.Lerp(from, alpha, time / _duration);
			_overlay.color = color;
			yield return null;
		}
		color.a = alpha;
		_overlay.color = color;
	}
}
