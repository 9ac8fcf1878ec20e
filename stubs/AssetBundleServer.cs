// Stand-in for the asset-bundle server: nothing is downloaded; a requested bundle becomes ready a
// second of game time later.
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleServer
{
	private static Dictionary<string, float> _readyAt = new Dictionary<string, float>();

	public static void Request(string bundle)
	{
		if (!_readyAt.ContainsKey(bundle))
			_readyAt[bundle] = Time.time + 1;
	}

	public static bool IsReady(string bundle)
	{
		float readyAt;
		return _readyAt.TryGetValue(bundle, out readyAt) && Time.time >= readyAt;
	}
}
