/*
 * A radio line with a localization key, a display duration and a radar-alert flag. It is set up in
 * the editor or through Init.
 */
using UnityEngine;

public class RadioMsg : ScriptableObject
{
	[SerializeField] private string _message;
	[SerializeField] private float _duration;
	[SerializeField] private bool _radarAlert;

	/// <summary>
	/// Localizes on every read, so the stored value is a key.
	/// </summary>
	public string Message { get { return Localization.Get(_message); } }
	public float Duration { get { return _duration; } }
	public bool RadarAlert { get { return _radarAlert; } }

	public void Init(string message, float duration, bool a, bool radarAlert, bool c, bool d)
	{
		_message = message;
		_duration = duration;
		_radarAlert = radarAlert;
	}
}
