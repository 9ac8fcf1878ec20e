// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI on a fixed 1280x720 screen; nothing
// is drawn, and a button is pressed by the host's Engine.Click inside it.
using System.IO;

namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public sealed class GUIStyle
	{
	}

	public class GUI
	{
		public static Color color { get; set; }

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return Engine.ClickedIn(position.x, position.y, position.width, position.height);
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static ScreenOrientation orientation { get; set; }
	}

	public enum ScreenOrientation
	{
		AutoRotation,
		LandscapeLeft
	}

	// Reads a local file at once.
	public sealed class WWW
	{
		private bool _found;

		public WWW(string url)
		{
			_found = File.Exists(url);
		}

		public bool isDone { get { return true; } }
		public Texture2D texture { get { return _found ? new Texture2D(1, 1) : null; } }
	}
}
