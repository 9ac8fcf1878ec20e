// Stand-in for the analytics service: each event is one log line with its values.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Analytics
{
	public static void LogEvent(string name, Dictionary<string, string> data)
	{
		Debug.Log("[Analytics] " + name + " " + string.Join(", ", data.Select(x => x.Key + "=" + x.Value)));
	}
}
