using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays one session as the host and prints what the screens show.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("Boot");
		Engine.Run(0.5f);

		User.Profile user = App.User;
		Console.WriteLine("== Profile");
		Console.WriteLine("Level " + user.Level + ", " + user.Rank + ", XP " + user.XP + " (" + Mathf.RoundToInt(user.XpProgress() * 100) + "% to the next level)");
		Console.WriteLine("Coins " + user.SoftCurrency + ", lottery tickets " + user.LotteryTickets + ", stars " + user.TotalStars());
		Console.WriteLine("Airplanes owned: " + string.Join(", ", user.Inventory.GetItemsData<AirplaneData>().Where(x => user.Inventory.Contains(x)).Select(x => x.Name)));
		Console.WriteLine("Next lottery: " + user.LotteryRewardDate.ToString("u"));

		ScreenController menu = GameObject.FindObjectOfType<ScreenController>();
		MissionButton[] missions = menu.GetComponentsInChildren<MissionButton>(false);
		Print(menu.GetScreen<ModeSelectScreen>());

		Console.WriteLine("> select " + missions[0].MissionData.Name);
		missions[0].gameObject.SendMessage("OnClick");
		Engine.Run(0.5f);

		Console.WriteLine("> select " + missions[1].MissionData.Name);
		missions[1].gameObject.SendMessage("OnClick");
		Engine.Run(0.5f);
		Print(menu.GetScreen<MissionBriefingController>());

		Console.WriteLine("> accept");
		menu.GetScreen<MissionBriefingController>().Accpet();
		Print(menu.GetScreen<AirplaneSelectScreen>());
	}

	/// <summary>
	/// What shows of the screen's widgets and groups, by their place under the screen: a label's
	/// text, another widget's colour, or that a group shows.
	/// </summary>
	static void Print(UIScreen screen)
	{
		Console.WriteLine("== " + screen.name);
		foreach (Transform node in screen.GetComponentsInChildren<Transform>(false))
		{
			string path = node.name;
			for (Transform t = node.parent; t != screen.transform && t != null; t = t.parent)
				path = t.name + "/" + path;
			UIWidget widget = node.GetComponent<UIWidget>();
			if (widget is UILabel)
				Console.WriteLine(path + ": " + ((UILabel)widget).text);
			else if (widget != null)
				Console.WriteLine(path + ": " + (widget.color == Color.white ? "white" : widget.color == Color.black ? "black" : "green"));
			else if (node.name.StartsWith("_"))
				Console.WriteLine(path + ": shown");
		}
	}
}
