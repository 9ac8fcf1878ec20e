// Stand-in for the Unity engine (UnityEngine): the host side, which runs frames, scenes and input.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyCode> keys = new List<KeyCode>();
		internal static int frame;
		static List<string> sceneNames = new List<string>();
		static List<Action> sceneBuilds = new List<Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool clicked, inGui;
		static float clickX, clickY;

		public static void AddScene(string name, Action build)
		{
			sceneNames.Add(name);
			sceneBuilds.Add(build);
		}

		public static void PressKey(KeyCode key)
		{
			keys.Add(key);
		}

		public static void Click(float x, float y)
		{
			clicked = true;
			clickX = x;
			clickY = y;
		}

		public static bool ClickedIn(float x, float y, float width, float height)
		{
			return inGui && clicked && clickX >= x && clickX < x + width && clickY >= y && clickY < y + height;
		}

		public static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour m in Behaviours())
				if (!m.destroyed)
					Call(m, message, value);
		}

		public static void Run(float seconds)
		{
			for (int i = Math.Max(1, Mathf.CeilToInt(seconds * 30 - 0.001f)); i > 0; i--)
				Step(1 / 30f);
		}

		public static void Step(float seconds)
		{
			frame++;
			try
			{
				if (Application.pending != null)
					Load();
				Time.dt = seconds * Time.scale;
				Time.now += Time.dt;
				foreach (MonoBehaviour m in Behaviours())
				{
					if (!m.Active || !m.enabled)
						continue;
					if (!m.started)
					{
						m.started = true;
						Call(m, "Start");
					}
					if (m.Active && m.enabled)
						Call(m, "Update");
				}
				foreach (Invocation i in invokes.ToArray())
				{
					if (!i.owner.Active)
						invokes.Remove(i);
					else if (i.at <= Time.now && invokes.Remove(i))
						Call(i.owner, i.method);
				}
				foreach (Coroutine c in routines.ToArray())
				{
					if (!c.done && !c.owner.Active)
						c.Stop();
					else if (!c.done && frame > c.frame && Time.now >= c.wakeAt)
						c.Next();
				}
				// OnGUI runs once per step here, whereas Unity calls it more than once a frame,
				// for layout and repaint events.
				inGui = true;
				foreach (MonoBehaviour m in Behaviours())
					if (m.Active && m.enabled)
						Call(m, "OnGUI");
			}
			finally
			{
				inGui = false;
				clicked = false;
				keys.Clear();
			}
		}

		static void Load()
		{
			string name = Application.pending;
			Application.pending = null;
			int level = sceneNames.IndexOf(name);
			if (level < 0)
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && !g.Root.keep)
					g.Kill(true);
			Application.levelName = name;
			Application.level = level;
			sceneBuilds[level]();
			foreach (MonoBehaviour m in Behaviours())
				if (!m.destroyed)
					Call(m, "OnLevelWasLoaded", level);
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				g.Kill(true);
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			keys.Clear();
			sceneNames.Clear();
			sceneBuilds.Clear();
			clicked = false;
			frame = 0;
			Application.pending = null;
			Application.levelName = null;
			Application.level = -1;
			Time.dt = 0;
			Time.now = 0;
			Time.scale = 1;
			PlayerPrefs.values = null;
			Input.acceleration = Vector3.zero;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				foreach (Component c in g.components)
					if (c is MonoBehaviour)
						all.Add((MonoBehaviour)c);
			return all;
		}

		// Calls a message method of any access, taking no argument or the one given; absent ones are skipped.
		internal static void Call(object target, string name, object arg = null)
		{
			string key = target.GetType().AssemblyQualifiedName + ":" + name;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (method == null && m.Name == name && m.GetParameters().Length < 2)
							method = m;
				methods[key] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				// Rethrows the script's own exception, so it ends the whole Step, unlike Unity,
				// which logs an exception from a message and carries on with the frame.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
