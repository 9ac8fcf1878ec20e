// Stand-in for the Unity engine (UnityEngine): cameras render nothing; a body keeps its velocity and
// takes impulses; random numbers and the listener's volume.
namespace UnityEngine
{
	/// <summary>
	/// Camera.main here ignores tags and enabled state, unlike Unity, which returns an enabled
	/// camera tagged MainCamera.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		// The first active camera.
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		public bool layerCullSpherical { get; set; }
		public float[] layerCullDistances { get; set; }
	}

	public enum ForceMode
	{
		Force,
		Impulse
	}

	public sealed class Rigidbody : Component
	{
		Rigidbody()
		{
			mass = 1;
		}

		public Vector3 velocity { get; set; }
		public float mass { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force * ((mode == ForceMode.Impulse ? 1 : Time.deltaTime) / mass);
		}
	}

	public partial class Component
	{
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public partial class Transform
	{
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
	}

	public static class AudioListener
	{
		/// <summary>
		/// Starts at 0 here, unlike Unity, where it starts at 1.
		/// </summary>
		public static float volume { get; set; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = random.NextDouble() * 2 * System.Math.PI, radius = System.Math.Sqrt(random.NextDouble());
				return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
			}
		}
	}
}
