// Stand-in for the NGUI UI library: tweens only keep time; a tween plays forward when its object is
// enabled and calls onFinished when it reaches its end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public System.Action onFinished;

	private float _factor;
	private bool _forward;
	private bool _playing;

	void OnEnable()
	{
		_forward = true;
		_playing = true;
	}

	void Update()
	{
		if (!_playing)
			return;
		_factor = Mathf.Clamp01(_factor + (_forward ? Time.deltaTime : -Time.deltaTime) / duration);
		if (_factor == (_forward ? 1f : 0f))
		{
			_playing = false;
			if (onFinished != null)
				onFinished();
		}
	}

	public void ResetToBeginning()
	{
		_factor = 0;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	void Play(bool forward)
	{
		enabled = true;
		_forward = forward;
		_playing = true;
	}
}

public class TweenScale : UITweener
{
}

public class TweenAlpha : UITweener
{
}
