/*
 * Drives one scripted session and prints it: the scenes are registered, Boot is loaded, the
 * profile is printed, the first mission is chosen, briefed and flown, and the second mission is
 * opened in free flight. Each action is a direct call or message on a menu or HUD object, followed
 * by an Engine.Run call before the screens are read again. Fly places the airplane by hand at each
 * stage, and Print walks a screen's active nodes to list what they show.
 */
using System;
using System.Collections.Generic;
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
		// Only the airplane entries that the inventory contains are listed by name.
		Console.WriteLine("Airplanes owned: " + string.Join(", ", user.Inventory.GetItemsData<AirplaneData>().Where(x => user.Inventory.Contains(x)).Select(x => x.Name)));
		Console.WriteLine("Next lottery: " + user.LotteryRewardDate.ToString("u"));

		ScreenController menu = GameObject.FindObjectOfType<ScreenController>();
		// Passing false leaves out inactive buttons, so the indexes count only the buttons on
		// show.
		MissionButton[] missions = menu.GetComponentsInChildren<MissionButton>(false);
		Print(menu.GetScreen<ModeSelectScreen>());

		Console.WriteLine("> select " + missions[0].MissionData.Name);
		MissionBriefingController briefing = menu.GetScreen<MissionBriefingController>();
		missions[0].gameObject.SendMessage("OnClick");
		Engine.Run(0.5f);
		// The briefing is optional: when it is missing or not active, FlyMission runs straight
		// after the click.
		if (briefing && briefing.IsActive())
		{
			Print(briefing);
			Console.WriteLine("> accept and fly the first airplane");
			briefing.Accpet();
			menu.GetComponentsInChildren<MissionBriefingAirplaneCard>(false)[0].OnButtonPress();
			Engine.Run(0.5f);
		}
		FlyMission();

		// The menu and its buttons are looked up again after the flight instead of reusing the
		// earlier references.
		menu = GameObject.FindObjectOfType<ScreenController>();
		missions = menu.GetComponentsInChildren<MissionButton>(false);
		Console.WriteLine("> select " + missions[1].MissionData.Name);
		missions[1].gameObject.SendMessage("OnClick");
		Engine.Run(0.5f);
		Print(menu.GetScreen<MissionBriefingController>());

		Console.WriteLine("> accept");
		menu.GetScreen<MissionBriefingController>().Accpet();
		Print(menu.GetScreen<AirplaneSelectScreen>());

		Console.WriteLine("> free flight");
		// The free-flight choice is made on the first list item before the first airplane card is
		// pressed.
		menu.GetComponentsInChildren<MissionButtonsListItem>(false)[0].FreeFlightSelected();
		menu.GetComponentsInChildren<MissionBriefingAirplaneCard>(false)[0].OnButtonPress();
		Engine.Run(0.5f);
		FreeFlight();
	}

	/// <summary>
	/// The overview, then the mission: take off, collect the star, pass the checkpoint and land.
	/// </summary>
	static void FlyMission()
	{
		ScreenController screens = GameObject.FindObjectOfType<ScreenController>();
		HudScreen hud = Overview(screens);
		Airplane airplane = GameObject.FindObjectOfType<Airplane>();
		Console.WriteLine("> throttle up and take off");
		hud.SetThrottle(1.0f);
		// The target points match the mission built in MissionWorld: the take-off objective at (0,
		// 50, 600), the star at (0, 80, 1000), the checkpoint at (0, 100, 1500) and the landing at
		// (0, 0, 3000).
		Fly(airplane, Airplane.State.Takeoff, new Vector3(0, 50, 600), 80);
		Print(hud);
		Console.WriteLine("> through the star and the checkpoint");
		Fly(airplane, Airplane.State.Flying, new Vector3(0, 80, 1000), 120);
		Fly(airplane, Airplane.State.Flying, new Vector3(0, 100, 1500), 120);
		Print(hud);
		Console.WriteLine("> land");
		Fly(airplane, Airplane.State.Landing, new Vector3(0, 20, 2800), 60);
		Fly(airplane, Airplane.State.Landed, new Vector3(0, 0, 3000), 0);
		// A longer run after touchdown leaves time before the completion screen is read.
		Engine.Run(10.0f);
		Print(screens.GetScreen<MissionCompleteScreen>());
		Console.WriteLine("> continue");
		screens.GetScreen<MissionCompleteScreen>().Continue();
		Engine.Run(0.5f);
	}

	/// <summary>
	/// The overview, then free flight: land at a spot with objectives, take one, fly it to its
	/// destination, collect a balloon and exit.
	/// </summary>
	static void FreeFlight()
	{
		ScreenController screens = GameObject.FindObjectOfType<ScreenController>();
		HudScreen hud = Overview(screens);
		Airplane airplane = GameObject.FindObjectOfType<Airplane>();
		// First throws when no spot both has objectives and lies more than 500 m from the
		// airplane.
		MissionSpot spot = GameObject.FindObjectsOfType<MissionSpot>().First(x => x.GetObjectives().Count > 0 && Vector3.Distance(x.transform.position, airplane.Position) > 500);
		Console.WriteLine("> fly to " + spot.name + " and land");
		hud.SetThrottle(1.0f);
		Fly(airplane, Airplane.State.Takeoff, airplane.Position + new Vector3(0, 50, 0), 80);
		Fly(airplane, Airplane.State.Flying, spot.transform.position + new Vector3(0, 200, 0), 120);
		Fly(airplane, Airplane.State.Landed, spot.transform.position, 0);
		FreeFlightMissionScreen window = screens.GetScreen<FreeFlightMissionScreen>();
		Print(window);
		Console.WriteLine("> take the first objective");
		// Raises the screen's selection event with the first listed objective; the controller's
		// active objective then gives the destination.
		window.Select(0);
		Engine.Run(1.0f);
		Print(hud);
		MissionSpot destination = GameObject.FindObjectOfType<FreeFlightController>().GetObjective().MissionSpot;
		Console.WriteLine("> fly to " + destination.name + " and land");
		Fly(airplane, Airplane.State.Takeoff, spot.transform.position + new Vector3(0, 50, 0), 80);
		Fly(airplane, Airplane.State.Flying, destination.transform.position + new Vector3(0, 200, 0), 120);
		Fly(airplane, Airplane.State.Landed, destination.transform.position, 0);
		// The popup is closed only when it was found.
		LevelUpPopup levelUp = GameObject.FindObjectOfType<LevelUpPopup>();
		if (levelUp != null)
		{
			Console.WriteLine("> level " + App.User.Level + ": close the level-up popup");
			levelUp.Close();
			Engine.Run(1.0f);
		}
		Print(hud);
		GameObject balloon = Scenes.Get<List<GameObject>>(GameObject.FindObjectOfType<BalloonManager>(), "_balloons")[0];
		Console.WriteLine("> fly through a balloon");
		// Flying to the balloon's exact position puts the distance at 0, within BalloonManager's
		// reach, which deactivates the balloon and increments TotalLoons.
		Fly(airplane, Airplane.State.Flying, balloon.transform.position, 120);
		Print(hud);
		Console.WriteLine("> pause and exit");
		hud.TogglePause();
		Print(screens.GetScreen<PauseScreen>());
		screens.GetScreen<PauseScreen>().Exit();
		Engine.Run(0.5f);
		Console.WriteLine("Coins " + App.User.SoftCurrency + ", XP " + App.User.XP + ", balloons " + App.User.TotalLoons + ", flight time " + App.User.TotalFlightTime + " s");
	}

	/// <summary>
	/// The level's overview, then its HUD once the flight starts.
	/// </summary>
	static HudScreen Overview(ScreenController screens)
	{
		Print(screens.GetScreen<HomeScreen>());
		Engine.Run(3.5f);
		Print(screens.GetScreen<HudScreen>());
		return screens.GetScreen<HudScreen>();
	}

	/// <summary>
	/// The host's part of the flight model: the airplane is there, at that speed, in that state.
	/// </summary>
	public static void Fly(Airplane airplane, Airplane.State state, Vector3 position, float knots)
	{
		// State, speed and position are all set before the one-second run, so that run starts from
		// them.
		airplane.SetState(state);
		airplane.Aircraft.AirspeedKnots = knots;
		airplane.transform.position = position;
		Engine.Run(1.0f);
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
			// Walks up to, but not including, the screen's transform, so paths are relative to the
			// screen; the screen's own node, which GetComponentsInChildren also returns, gets its
			// bare name.
			for (Transform t = node.parent; t != screen.transform && t != null; t = t.parent)
				path = t.name + "/" + path;
			UIWidget widget = node.GetComponent<UIWidget>();
			// A label prints its text; any other widget prints green unless its colour is exactly
			// white or black; a node without a widget prints only when its name starts with an
			// underscore.
			if (widget is UILabel)
				Console.WriteLine(path + ": " + ((UILabel)widget).text);
			else if (widget != null)
				Console.WriteLine(path + ": " + (widget.color == Color.white ? "white" : widget.color == Color.black ? "black" : "green"));
			else if (node.name.StartsWith("_"))
				Console.WriteLine(path + ": shown");
		}
	}
}
