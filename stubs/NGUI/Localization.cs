// Stand-in for NGUI's Localization: English only, read from Resources/Localization.csv
// (KEY,English text); a missing key comes back as itself.
using System;
using System.Collections.Generic;
using System.IO;

public static class Localization
{
	private static Dictionary<string, string> _texts;

	public static string Get(string key)
	{
		if (_texts == null)
		{
			_texts = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv")))
			{
				int comma = line.IndexOf(',');
				if (comma > 0)
					_texts[line.Substring(0, comma)] = line.Substring(comma + 1);
			}
		}
		string text;
		return _texts.TryGetValue(key, out text) ? text : key;
	}
}
