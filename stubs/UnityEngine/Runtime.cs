// Stand-in for the Unity engine (UnityEngine): time, levels, prefs, logging, keys and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static float dt, scale = 1;
		internal static double now;

		public static float deltaTime { get { return dt; } }
		public static float time { get { return (float)now; } }
		public static float timeScale { get { return scale; } set { scale = value; } }
	}

	public static class Application
	{
		internal static string pending, levelName;
		internal static int level = -1;

		// Takes effect at the next Engine.Step.
		public static void LoadLevel(string name)
		{
			pending = name;
		}

		public static string loadedLevelName { get { return levelName; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(AppContext.BaseDirectory, "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		// Read from the file on first use: one line per entry, "type<tab>key<tab>value", key and value escaped.
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null)
					return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] f = line.Split('\t');
						string v = Uri.UnescapeDataString(f[2]);
						values[Uri.UnescapeDataString(f[1])] = f[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key)
		{
			return Get(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static string GetString(string key)
		{
			return Get(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void DeleteAll()
		{
			values = new Dictionary<string, object>();
		}

		/// <summary>
		/// The file is written only here, unlike Unity, which also saves PlayerPrefs when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> e in Values)
			{
				string type = e.Value is int ? "i" : "s";
				lines.Add(type + "\t" + Uri.EscapeDataString(e.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(e.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Input
	{
		// The device's tilt, as the host sets it; level at first.
		public static Vector3 acceleration { get; set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// Resumed by Engine.Step once a frame has passed and Time.now reaches wakeAt.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal bool done;
		internal int frame;
		internal double wakeAt;
		IEnumerator routine;
		Coroutine parent;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Next()
		{
			if (!routine.MoveNext())
			{
				Stop();
				if (parent != null && !parent.done)
					parent.Next();
				return;
			}
			WaitForSeconds w = routine.Current as WaitForSeconds;
			Coroutine c = routine.Current as Coroutine;
			frame = Engine.frame;
			wakeAt = w != null ? Time.now + w.seconds : 0;
			// Waiting for another coroutine: it resumes this one when it ends.
			if (c != null && !c.done)
			{
				c.parent = this;
				wakeAt = double.MaxValue;
			}
		}

		internal void Stop()
		{
			done = true;
			Engine.routines.Remove(this);
			if (parent != null)
				parent.wakeAt = 0;
		}
	}

	sealed class Invocation
	{
		internal MonoBehaviour owner;
		internal string method;
		internal double at;
	}
}
