// Stand-in for the Unity engine (UnityEngine): no rendering; keeps objects, components, messages, time and coroutines as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// A destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal virtual void Kill(bool notify)
		{
			destroyed = true;
		}

		/// <summary>
		/// Takes effect at once, unlike Unity, which destroys the object after the current frame's
		/// updates; here it compares equal to null right after the call.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o)
				o.Kill(true);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject;
			if (o is Component)
				g = ((Component)o).gameObject;
			if (g != null)
				g.Root.keep = true;
		}

		// Copies the object and its components (not its children) at the given place.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The cast throws for a Component, unlike Unity, which copies its object and returns
			// the copied component; the copy is always active, and each behaviour gets Awake as
			// soon as it is added, whereas Unity keeps the source's active state and calls Awake
			// once all components exist.
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component k = (Component)c.MemberwiseClone();
					k.go = copy;
					copy.components.Add(k);
					if (k is MonoBehaviour)
					{
						((MonoBehaviour)k).awoken = ((MonoBehaviour)k).started = false;
						((MonoBehaviour)k).Activated(true);
					}
				}
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T)
							found.Add(c as T);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;
		Transform tr;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			tr = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		internal GameObject Root { get { return tr.parent == null ? this : tr.parent.gameObject.Root; } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			Changed(was);
		}

		internal void Changed(bool was)
		{
			if (was != activeInHierarchy)
				Activate(!was);
		}

		void Activate(bool on)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					((MonoBehaviour)c).Activated(on);
			foreach (Transform t in tr.children.ToArray())
				if (t.gameObject.active)
					t.gameObject.Activate(on);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy)
				(c as MonoBehaviour).Activated(true);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return c as T;
			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		/// <summary>
		/// A method that no component has is skipped silently, unlike Unity, whose default options
		/// log an error for a message with no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Engine.Call(c, methodName, value);
		}

		internal void Collect<T>(List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T)
					found.Add(c as T);
			foreach (Transform t in tr.children)
				t.gameObject.Collect(found, includeInactive);
		}

		internal override void Kill(bool notify)
		{
			if (destroyed)
				return;
			destroyed = true;
			foreach (Transform t in tr.children.ToArray())
				t.gameObject.Kill(notify);
			foreach (Component c in components.ToArray())
				c.Kill(notify);
			if (tr.parent != null)
				tr.parent.children.Remove(tr);
			Engine.objects.Remove(this);
		}
	}

	public partial class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() where T : Component
		{
			return go.GetComponent<T>();
		}

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.activeInHierarchy ? t.GetComponent<T>() : null;
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			go.Collect(found, includeInactive);
			return found.ToArray();
		}

		internal override void Kill(bool notify)
		{
			destroyed = true;
			go.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (!destroyed && gameObject.activeInHierarchy)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal bool Active { get { return !destroyed && gameObject.activeInHierarchy; } }

		// Called when the object becomes active or inactive in the hierarchy.
		internal void Activated(bool on)
		{
			if (on && !awoken)
			{
				awoken = true;
				Engine.Call(this, "Awake");
			}
			if (enabled && !destroyed && on == gameObject.activeInHierarchy)
				Engine.Call(this, on ? "OnEnable" : "OnDisable");
			if (!on)
			{
				StopAllCoroutines();
				CancelInvoke();
			}
		}

		internal override void Kill(bool notify)
		{
			if (destroyed)
				return;
			bool wasOn = enabled && gameObject.activeInHierarchy;
			base.Kill(notify);
			if (notify && awoken)
			{
				if (wasOn)
					Engine.Call(this, "OnDisable");
				Engine.Call(this, "OnDestroy");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			Engine.routines.Add(c);
			c.Next();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.routines.ToArray())
				if (c.owner == this)
					c.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Invocation { owner = this, method = methodName, at = Time.now + time });
		}

		public void CancelInvoke()
		{
			for (int i = Engine.invokes.Count - 1; i >= 0; i--)
				if (Engine.invokes[i].owner == this)
					Engine.invokes.RemoveAt(i);
		}
	}

	public partial class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform up;

		Transform()
		{
			rotation = Quaternion.identity;
			localScale = Vector3.one;
		}

		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 localScale { get; set; }

		// Keeps localPosition; there are no world transforms.
		public Transform parent
		{
			get { return up; }
			set
			{
				bool was = gameObject.activeInHierarchy;
				if (up != null)
					up.children.Remove(this);
				up = value;
				if (up != null)
					up.children.Add(this);
				gameObject.Changed(was);
			}
		}

		/// <summary>
		/// Adds up the parents' local positions, ignoring rotation and scale, unlike Unity; setting
		/// parent likewise keeps localPosition where Unity keeps the world position.
		/// </summary>
		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T o = (T)Activator.CreateInstance(typeof(T), true);
			// Only Awake is sent, unlike Unity, which also sends OnEnable to a new
			// ScriptableObject.
			Engine.Call(o, "Awake");
			return o;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
		}
	}
}
