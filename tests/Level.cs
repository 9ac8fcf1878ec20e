using UnityEngine;

/// <summary>
/// Plays a level scene as the menu does, to the end of its overview, and flies its airplane as the
/// host does.
/// </summary>
public static class Level
{
	/// <summary>
	/// Region 1 mission 1 is Level.Play(1, 1); the training region is region 0.
	/// </summary>
	public static LevelController Play(int region, int number, System.Action beforePlay = null)
	{
		Game.Menu();
		LevelData level = App.User.Regions[(region + 3) % 4][number];
		App.User.SelectedAirplane = ((MissionData)level).MissionAirplanes.Find(x => x.IsReady);
		if (beforePlay != null)
			beforePlay();
		App.PlayLevel(level);
		Engine.Run(4.0f);
		return Object.FindObjectOfType<LevelController>();
	}

	public static T Screen<T>() where T : UIScreen
	{
		return Object.FindObjectOfType<ScreenController>().GetScreen<T>();
	}

	public static Airplane Airplane { get { return Object.FindObjectOfType<Airplane>(); } }

	public static void Fly(Airplane.State state, float x, float y, float z, float knots = 120)
	{
		Program.Fly(Airplane, state, new Vector3(x, y, z), knots);
	}

	/// <summary>
	/// Region 1 mission 1 from the take-off to the landing, through the star when asked.
	/// </summary>
	public static void FlyMission(bool star)
	{
		Fly(global::Airplane.State.Takeoff, 0, 50, 600, 80);
		Fly(global::Airplane.State.Flying, 0, star ? 80 : 300, 1000);
		Fly(global::Airplane.State.Flying, 0, 100, 1500);
		Fly(global::Airplane.State.Landed, 0, 0, 3000, 0);
		Engine.Run(3.0f);
	}

	public static string FailCause()
	{
		Engine.Run(2.5f);
		return Screen<MissionFailScreen>().IsActive() ? Game.Text(Screen<MissionFailScreen>(), "_causeLabel") : null;
	}
}
