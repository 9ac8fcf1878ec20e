using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial tips: a tip shows after its delay while tips are enabled; a hidden tip is done
/// for good (kept in PlayerPrefs) until Reset.
/// </summary>
public static class TipSystemManager
{
	private static Dictionary<string, float> _showAt = new Dictionary<string, float>();
	private static Dictionary<string, float> _hideAt = new Dictionary<string, float>();

	public static bool Enabled { get; set; }

	public static bool IsTipDone(string tip)
	{
		return PlayerPrefs.GetInt("TipDone" + tip) == 1;
	}

	public static bool IsTipShowing(string tip)
	{
		float showAt, hideAt;
		return _showAt.TryGetValue(tip, out showAt) && Time.time >= showAt && !(_hideAt.TryGetValue(tip, out hideAt) && Time.time >= hideAt);
	}

	public static void ShowTip(string tip, float delay)
	{
		if (Enabled)
		{
			_showAt[tip] = Time.time + delay;
			_hideAt.Remove(tip);
		}
	}

	public static void Hide(string tip)
	{
		Hide(tip, 0);
	}

	public static void Hide(string tip, float delay)
	{
		_hideAt[tip] = Time.time + delay;
		PlayerPrefs.SetInt("TipDone" + tip, 1);
	}

	public static void Reset(string tip)
	{
		PlayerPrefs.SetInt("TipDone" + tip, 0);
	}
}
