using UnityEngine;

namespace Framework
{
	/// <summary>
	/// A behaviour that lives once across scenes; its instance is reachable once Awake ran.
	/// </summary>
	public class Manager<T> : MonoBehaviour where T : Manager<T>
	{
		private static T _instance;

		public static T Instance { get { return _instance; } }

		protected virtual void Awake()
		{
			_instance = (T)this;
			DontDestroyOnLoad(gameObject);
		}
	}
}
