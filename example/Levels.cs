using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The level scenes App.PlayLevel loads: a mission scene for each mission of the game's data
	/// ("Mission" + region + number) and a free-flight scene for each region but training ("FreeFlight" + region).
	/// </summary>
	static void RegisterLevels()
	{
		for (int region = 0; region <= 3; ++region)
		{
			int r = region;
			if (r > 0)
				Engine.AddScene("FreeFlight" + r, () => FreeFlightLevel(r));
			for (int number = r > 0 ? 1 : 0; number <= 3; ++number)
			{
				int n = number;
				Engine.AddScene("Mission" + r + n, () => Level(MissionWorld(r, n).GetComponent<CheckpointController>()));
			}
		}
	}

	/// <summary>
	/// A region's free-flight world with a marker on the radar for each spot, the map's bounds and
	/// the checkpoints a crash restores from.
	/// </summary>
	static void FreeFlightLevel(int region)
	{
		foreach (MissionSpot spot in Get<System.Collections.Generic.List<MissionSpot>>(FreeFlightWorld(region), "_spots"))
			spot.gameObject.AddComponent<VisibleOnRadar>();
		Set(new GameObject("Bounds").AddComponent<MapBounds>(), "_size", new Vector2(6000, 6000));
		Level(new GameObject("Checkpoints").AddComponent<CheckpointController>());
	}

	/// <summary>
	/// The level's screens and the LevelController that plays the world built before it, with its
	/// sounds.
	/// </summary>
	static LevelController Level(CheckpointController checkpoints)
	{
		ScreenController screens = LevelScreens();
		return Make<LevelController>("Level", level =>
		{
			level.gameObject.AddComponent<AudioSource>();
			Set(level, "_homeScreen", screens.GetScreen<HomeScreen>(), "_hudScreen", screens.GetScreen<HudScreen>(), "_pauseScreen", screens.GetScreen<PauseScreen>(),
				"_missionCompleteScreen", screens.GetScreen<MissionCompleteScreen>(), "_missionFailScreen", screens.GetScreen<MissionFailScreen>(),
				"_levelUpPopup", LevelUpPopup(screens), "_warningOutOfBounds", screens.GetComponentsInChildren<WarningOutOfBounds>(true)[0],
				"_warningMaxAltitude", screens.GetComponentsInChildren<WarningMaxAltitude>(true)[0], "_radio", screens.GetComponentsInChildren<RadioMsgController>(true)[0],
				"_checkpointController", checkpoints, "_freeFlightMissionScreen", screens.GetScreen<FreeFlightMissionScreen>(), "_strongWindAudio", Child<AudioSource>(level, "StrongWind"));
			foreach (string clip in new[] { "_radioAudio", "_checkpointAudio", "_collectStarAudio", "_collectBalloonAudio" })
				Set(level, clip, Set(new AudioClipInfo(), "_clip", new AudioClip()));
		});
	}
}
