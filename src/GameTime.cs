using UnityEngine;

/// <summary>
/// The game's own clock: it stands still while the game is paused.
/// </summary>
public static class GameTime
{
	private static bool _paused;

	public static float DeltaTime { get { return _paused ? 0.0f : Time.deltaTime; } }

	public static void Pause()
	{
		_paused = true;
	}

	public static void Resume()
	{
		_paused = false;
	}
}
