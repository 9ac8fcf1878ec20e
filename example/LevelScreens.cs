using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The level's screens (hidden until the level shows them) under a UIRoot: overview, HUD, pause,
	/// mission complete, mission fail, the popup and the free-flight window; the two warnings
	/// (hidden) and the radio.
	/// </summary>
	public static ScreenController LevelScreens()
	{
		return Make<ScreenController>("LevelScreens", screens =>
		{
			screens.gameObject.AddComponent<UIRoot>();
			HudScreen hud = Fill(Child<HudScreen>(screens, "Hud"));
			foreach (string mark in new[] { "_tooCloseMark", "_tooFarMark" })
				Get<GameObject>(hud, mark).transform.parent = Get<UILabel>(hud, "_targetDistanceLabel").transform;
			Hide(hud, "_wingAngle", "_tooCloseMark", "_tooFarMark", "_targetFocus", "_radarAlert", "_breakAlert", "_landingGearAlert", "_dropButton", "_flyAgainButton",
				"_engineFailLabel", "_gliderWind", "_passengerLabel", "_cashLabel", "_xpLabel", "_noticeLabel", "_countdownLabel");
			Fill(Child<HomeScreen>(screens, "Home"));
			Fill(Child<PauseScreen>(screens, "Pause"));
			Fill(Child<MissionFailScreen>(screens, "MissionFail"));
			Fill(Child<InfoPopupScreen>(screens, "InfoPopup"));
			Child<FreeFlightMissionScreen>(screens, "FreeFlightMission");
			foreach (UIScreen screen in screens.GetComponentsInChildren<UIScreen>(true))
				screen.gameObject.SetActive(false);
			MissionCompleteScreen(screens);
			Fill(Child<WarningOutOfBounds>(screens, "WarningOutOfBounds")).gameObject.SetActive(false);
			Fill(Child<WarningMaxAltitude>(screens, "WarningMaxAltitude")).gameObject.SetActive(false);
			Child<RadioMsgController>(screens, "Radio");
		});
	}

	/// <summary>
	/// Hides the widgets or groups of the given fields.
	/// </summary>
	static void Hide(Component component, params string[] fields)
	{
		foreach (string field in fields)
		{
			object value = Get<object>(component, field);
			(value is GameObject ? (GameObject)value : ((Component)value).gameObject).SetActive(false);
		}
	}
}
