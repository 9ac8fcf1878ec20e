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

	/// <summary>
	/// The menu after a boot; what is changed before, the menu shows.
	/// </summary>
	public static ScreenController Menu(System.Action beforeMenu = null)
	{
		Boot();
		if (beforeMenu != null)
			beforeMenu();
		Engine.Step(0.1f);
		return Object.FindObjectOfType<ScreenController>();
	}

	/// <summary>
	/// The mission buttons of all regions in order, three a region.
	/// </summary>
	public static MissionButton[] Missions(ScreenController menu)
	{
		return menu.GetComponentsInChildren<MissionButton>(true);
	}

	public static string Text(Component component, string label)
	{
		return Scenes.Get<UILabel>(component, label).text;
	}

	public static bool Shows(Component component, string field)
	{
		object value = Scenes.Get<object>(component, field);
		return (value is GameObject ? (GameObject)value : ((Component)value).gameObject).activeInHierarchy;
	}

	/// <summary>
	/// What the action writes to the console.
	/// </summary>
	public static string Output(System.Action action)
	{
		System.IO.StringWriter output = new System.IO.StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			System.Console.SetOut(console);
		}
		return output.ToString();
	}
}
