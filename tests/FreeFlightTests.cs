/*
 * Plays free-flight levels end to end on the stub engine: each test starts a level with
 * Level.Play, doing its setup in the lambda, moves the airplane with Level.Fly or its transform,
 * advances frames with Engine.Step or Engine.Run, then checks HUD labels, currency, XP, popups or
 * the loaded scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FreeFlightTests
{
	/// <summary>
	/// First flies 200 units above the spot, then sets the airplane down on it in the Landed state
	/// at height 0.
	/// </summary>
	static void LandAt(MissionSpot spot)
	{
		Level.Fly(Airplane.State.Flying, spot.transform.position.x, 200, spot.transform.position.z);
		Level.Fly(Airplane.State.Landed, spot.transform.position.x, 0, spot.transform.position.z, 0);
	}

	/// <summary>
	/// Reads balloon i from the BalloonManager's private _balloons list, flies to it and runs 2
	/// seconds, which Engine.Run splits into 60 steps of 1/30 s.
	/// </summary>
	static void TakeBalloon(int i)
	{
		Vector3 balloon = Scenes.Get<System.Collections.Generic.List<GameObject>>(Object.FindObjectOfType<BalloonManager>(), "_balloons")[i].transform.position;
		Level.Fly(Airplane.State.Flying, balloon.x, balloon.y, balloon.z);
		Engine.Run(2.0f);
	}

	[Fact]
	public void AnObjectiveTakenAtASpotPaysAtItsDestinationAndALevelUpPausesUntilThePopupCloses()
	{
		// From 90 XP the delivery must reach 110, which is expected to show the LevelUpPopup and
		// pause the airplane.
		Level.Play(1, 0, () => App.User.XP = 90);
		HudScreen hud = Level.Screen<HudScreen>();
		MissionSpot spot = Object.FindObjectsOfType<MissionSpot>().First(x => x.GetObjectives().Count > 0 && Vector3.Distance(x.transform.position, Level.Airplane.Position) > 500);
		LandAt(spot);
		Assert.True(Level.Screen<FreeFlightMissionScreen>().IsActive());
		FreeFlightObjective objective = spot.GetObjectives()[1];
		Level.Screen<FreeFlightMissionScreen>().Select(1);
		Assert.Equal("0/4", Game.Text(hud, "_passengerLabel"));
		Engine.Step(0.1f);
		Assert.Equal("1", Game.Text(hud, "_radarObjectivesLabel"));
		LandAt(objective.MissionSpot);
		Assert.InRange(App.User.SoftCurrency, 200 + 100, 310);
		Assert.Equal(110, App.User.XP);
		Assert.True(Object.FindObjectOfType<LevelUpPopup>() != null && Level.Airplane.Paused);
		Object.FindObjectOfType<LevelUpPopup>().Close();
		Engine.Run(1.0f);
		Assert.False(Level.Airplane.Paused);
		Assert.False(Game.Shows(hud, "_noticeLabel"));

		LandAt(spot);
		Level.Screen<FreeFlightMissionScreen>().Select(0);
		// 121 seconds give ceil(3630 - 0.001) = 3630 steps of 1/30 s, after which four radar
		// objectives show and none is active.
		Engine.Run(121.0f);
		Assert.Equal("4", Game.Text(hud, "_radarObjectivesLabel"));
		Assert.False(Object.FindObjectOfType<FreeFlightController>().IsObjectiveActive());
	}

	[Fact]
	public void AGliderStartsInFlightRidesAirCurrentsAndCanFlyAgainAfterLanding()
	{
		Level.Play(1, 0, () => App.User.SelectedAirplane = App.User.Inventory.GetItemsData<AirplaneData>().Last());
		HudScreen hud = Level.Screen<HudScreen>();
		Assert.False(Game.Shows(hud, "_throttle"));
		Assert.Equal(400, Level.Airplane.GetRelativeAltitude());
		Vector3 thermal = Object.FindObjectOfType<PushUpAirTrigger>().transform.position;
		Level.Fly(Airplane.State.Flying, thermal.x, 100, thermal.z);
		Assert.True(Game.Shows(hud, "_gliderWind"));
		LandAt(Object.FindObjectOfType<MissionSpot>());
		Assert.True(Game.Shows(hud, "_flyAgainButton"));
		hud.GliderFlyAgain();
		Assert.Equal(400, Level.Airplane.GetRelativeAltitude());
	}

	[Fact]
	public void ABalloonPaysAtLeastAHundredCoinsAndAtMostTenXp()
	{
		// Rewards are set to 20 coins and 50 XP, yet one balloon must pay 100 coins and 10 XP, the
		// floor and cap the test name states.
		Level.Play(1, 0, () => Scenes.Set(App.User.Regions[0].FreeFlight, "_balloonReward", 20, "_balloonXpReward", 50));
		TakeBalloon(0);
		Assert.Equal(100, App.User.SoftCurrency);
		Assert.Equal(10, App.User.XP);
	}

	[Fact]
	public void CoinsCrossingThePriceOfAnUnownedAirplaneOfferTheSpecialMission()
	{
		// 750 coins plus the first balloon must bring up the offer popup; 1450 later sets up a
		// second crossing whose Button2 leads to Menu.
		Level.Play(1, 0, () => App.User.SoftCurrency = 750);
		InfoPopupScreen popup = Level.Screen<InfoPopupScreen>();
		TakeBalloon(0);
		Assert.True(popup.IsActive() && Level.Airplane.Paused);
		popup.Button1();
		Assert.False(Level.Airplane.Paused);
		TakeBalloon(1);
		Assert.False(popup.IsActive());
		App.User.SoftCurrency = 1450;
		TakeBalloon(2);
		popup.Button2();
		// Application.LoadLevel applies on the next Engine.Step, so one step must pass before the
		// loaded scene reads Menu.
		Engine.Step(0.1f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TerrainObjectsAroundTheAirplaneStreamInAndOutAtMostTenAFrame()
	{
		Level.Play(1, 0);
		Level.Fly(Airplane.State.Flying, -1000, 100, -1000);
		System.Func<int> trees = () => Object.FindObjectsOfType<Transform>().Count(x => x.name == "Tree(Clone)");
		Assert.Equal(12, trees());
		// Moving the transform directly, not through Level.Fly, lets each single step show the
		// streaming: 12 trees become 22, then 27.
		Level.Airplane.transform.position = new Vector3(0, 100, 0);
		Engine.Step(0.03f);
		Assert.Equal(22, trees());
		Engine.Step(0.03f);
		Assert.Equal(27, trees());
		Level.Fly(Airplane.State.Flying, 1000, 100, 1000);
		Assert.Equal(12, trees());
	}

	[Fact]
	public void SavedObjectivesStartTheFlightAtTheirSpotWithTheirList()
	{
		SavedObjective saved = new SavedObjective { _from = "Bay", _to = "Farm", _reward = 300 };
		Level.Play(1, 0, () => App.SavedObjectives = new System.Collections.Generic.List<SavedObjective> { saved });
		Assert.Equal(Object.FindObjectsOfType<MissionSpot>().First(x => x.name == "Bay").AirplaneSpawnPoint.position, Level.Airplane.Position);
		Assert.Equal("Farm  300", Level.Screen<FreeFlightMissionScreen>().GetComponentsInChildren<UILabel>(false)[0].text);
		Assert.Null(App.SavedObjectives);
	}
}
