using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, from the boot scene of example/Scenes.cs.
/// </summary>
public static class Game
{
	/// <summary>
	/// A fresh save unless keepSave, which starts the game again on what was saved.
	/// </summary>
	public static void Boot(bool keepSave = false)
	{
		Engine.Reset();
		if (!keepSave)
			PlayerPrefs.DeleteAll();
		Scenes.Register();
		Application.LoadLevel("Boot");
		Engine.Step(0.1f);
	}
}
