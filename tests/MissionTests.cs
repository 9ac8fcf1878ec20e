/*
 * Mission tests run through the Level helpers. Each test starts a mission by region and number
 * with Level.Play, sometimes setting the user's state first, then places the airplane with
 * Level.Fly in a given state at x, y, z, with an optional further value, and runs engine time. It
 * then checks the fail cause, the screens, the balance, XP, stars and ad requests. Many failures
 * are driven by time, so the Engine.Run durations set the thresholds being checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	[Fact]
	public void AReplayPaysOnlyTheUnearnedStarTheFixedXpAndAWaitingVideosBonus()
	{
		Level.Play(1, 1);
		Level.FlyMission(false);
		// A first flight without the bonus pays 300.
		Assert.Equal(300, App.User.SoftCurrency);
		App.User.VideoRewardAvailable = true;
		App.PlayLevel(App.LastPlayedLevel.Level);
		// Runs 4 s after the replay starts, before flying the mission again.
		Engine.Run(4.0f);
		Level.FlyMission(true);
		// The replay adds only the star not yet earned (200) and the waiting video bonus (100):
		// 300 + 200 + 100 = 600.
		Assert.Equal(300 + 200 + 100, App.User.SoftCurrency);
		Engine.Run(10.0f);
		Assert.Equal("100", Game.Text(Scenes.Get<AnimatedNumericalText>(Level.Screen<MissionCompleteScreen>(), "_videoRewardLabel"), "_label"));
		Assert.Equal(60, App.User.XP);
		// The fixed XP is paid and the video reward is used up.
		Assert.False(App.User.VideoRewardAvailable);
	}

	[Fact]
	public void StarsThatUnlockARegionSendContinueToIt()
	{
		Level.Play(1, 1);
		Level.FlyMission(true);
		// Winning the second mission of region 0 brings enough stars to unlock region 1, and
		// Continue then selects that region.
		App.PlayLevel(App.User.Regions[0][2]);
		Engine.Run(4.0f);
		Level.FlyMission(true);
		Assert.True(App.User.Regions[1].IsUnlocked);
		Level.Screen<MissionCompleteScreen>().Continue();
		Engine.Step(0.1f);
		Assert.Equal(App.User.Regions[1], App.User.Regions.Selected);
	}

	[Fact]
	public void ACrashShowsTheFailScreenTwoSecondsLaterWithoutRetryBeforeACheckpoint()
	{
		Level.Play(1, 1);
		Level.Fly(Airplane.State.Crashed, 0, 0, 100, 0);
		// The fail screen is not active at the moment of the crash.
		Assert.False(Level.Screen<MissionFailScreen>().IsActive());
		Assert.Equal("You crashed", Level.FailCause());
		// No checkpoint has been reached, so retry is not offered.
		Assert.False(Game.Shows(Level.Screen<MissionFailScreen>(), "_retryButton"));
	}

	[Fact]
	public void OutOfBoundsCountsDownTwentySecondsUnlessTheAirplaneComesBack()
	{
		Level.Play(1, 1);
		WarningOutOfBounds warning = Object.FindObjectOfType<ScreenController>().GetComponentsInChildren<WarningOutOfBounds>(true)[0];
		// x = 3000 is out of bounds and the countdown starts at 20.
		Level.Fly(Airplane.State.Flying, 3000, 100, 0);
		Assert.True(warning.gameObject.activeSelf);
		Assert.Equal("20", Game.Text(warning, "_countDownLabel"));
		// Coming back inside hides the warning.
		Level.Fly(Airplane.State.Flying, 0, 100, 0);
		Assert.False(warning.gameObject.activeSelf);
		Level.Fly(Airplane.State.Flying, 3000, 100, 0);
		// Leaving again and running 17 s ends in the out-of-area failure.
		Engine.Run(17.0f);
		Assert.Equal("You left the area", Level.FailCause());
	}

	[Fact]
	public void TheAltitudeLimitForTenSecondsAndTheObjectiveAndMissionTimeLimitsFail()
	{
		Level.Play(1, 3);
		// At 400 the altitude limit is exceeded, and 7 s more ends the mission.
		Level.Fly(Airplane.State.Flying, 0, 400, 0);
		Engine.Run(7.0f);
		Assert.Equal("You flew too high", Level.FailCause());
		Level.Play(1, 3);
		// Mission 3 shows a target time starting with 0:5, and 58 s later it fails for time.
		Assert.StartsWith("0:5", Game.Text(Level.Screen<HudScreen>(), "_targetTimeLabel"));
		Assert.True(Game.Shows(Level.Screen<HudScreen>(), "_targetTimeLabel"));
		Engine.Run(58.0f);
		Assert.Equal("You ran out of time", Level.FailCause());
		Level.Play(1, 2);
		Level.Fly(Airplane.State.Takeoff, 0, 50, 600, 80);
		// Mission 2, after takeoff, fails for time after 178 s.
		Engine.Run(178.0f);
		Assert.Equal("You ran out of time", Level.FailCause());
	}

	[Theory]
	[InlineData(3, 1, "The wing walker fell")]
	[InlineData(2, 2, "You lost your target")]
	public void AFallenWingWalkerAndALostTargetFail(int region, int number, string cause)
	{
		Level.Play(region, number);
		Level.Fly(Airplane.State.Takeoff, 0, 50, 600, 80);
		// A 45 degree roll is what sets off both failures.
		Level.Airplane.transform.rotation = Quaternion.Euler(0, 0, 45);
		Engine.Run(110.0f);
		Assert.Equal(cause, Level.FailCause());
	}

	[Fact]
	public void ALostRaceFailsWithThePlaceAgainAfterARetry()
	{
		Level.Play(2, 3, () => App.User.SoftCurrency = 100);
		Level.Fly(Airplane.State.Takeoff, 0, 50, 600, 80);
		// z = 1500 is the checkpoint that Retry returns to.
		Level.Fly(Airplane.State.Flying, 0, 100, 1500);
		Engine.Run(110.0f);
		Level.Fly(Airplane.State.Landed, 0, 0, 3000, 0);
		// Landing after the others finishes 3rd, which fails the race.
		Assert.Equal("You finished 3rd", Level.FailCause());
		Level.Screen<MissionFailScreen>().Retry();
		Assert.Equal(new Vector3(0, 100, 1500), Level.Airplane.Position);
		Level.Fly(Airplane.State.Flying, 0, 100, 2000);
		Level.Fly(Airplane.State.Landed, 0, 0, 3000, 0);
		Assert.Equal("You finished 3rd", Level.FailCause());
		Level.Screen<MissionFailScreen>().Restart();
		Engine.Run(3.0f);
		HudScreen hud = Level.Screen<HudScreen>();
		Assert.Equal("3", Game.Text(hud, "_countdownLabel"));
		// Pausing for 2 s holds the countdown, so it is still running until the following 8 s have
		// passed.
		hud.TogglePause();
		Engine.Run(2.0f);
		Level.Screen<PauseScreen>().Resume();
		Engine.Run(8.0f);
		Assert.False(Game.Shows(hud, "_countdownLabel"));
	}

	[Fact]
	public void RetryPutsTheAirplaneAtTheCheckpointWithItsTimeForThePriceAndCostsTheThirdStar()
	{
		Level.Play(1, 2, () => App.User.SoftCurrency = 100);
		MissionController mission = Object.FindObjectOfType<MissionController>();
		Level.Fly(Airplane.State.Takeoff, 0, 50, 600, 80);
		Level.Fly(Airplane.State.Flying, 0, 100, 1500);
		// Remaining time at the checkpoint, compared after Retry.
		float atCheckpoint = mission.RemaningTime;
		Level.Fly(Airplane.State.Crashed, 0, 0, 2000, 0);
		Level.FailCause();
		Level.Screen<MissionFailScreen>().Retry();
		// Retry costs 10, so 100 drops to 90, and restores the checkpoint position with more time
		// than was left on reaching it.
		Assert.Equal(90, App.User.SoftCurrency);
		Assert.Equal(new Vector3(0, 100, 1500), Level.Airplane.Position);
		Assert.True(mission.RemaningTime > atCheckpoint);
		Assert.True(Level.Screen<HudScreen>().IsActive());
		Level.Fly(Airplane.State.Landed, 0, 0, 3000, 0);
		Engine.Run(3.0f);
		// A mission finished after a retry earns the first star but not the third.
		Assert.False(App.User.Regions[0][2].Star3IsCompleted);
		Assert.True(App.User.Regions[0][2].Star1IsCompleted);
	}

	[Theory]
	[InlineData(1, 1)]
	[InlineData(1, 0)]
	public void AnAirplaneNotYetDownloadedSendsTheMissionOrFreeFlightBackToTheMenu(int region, int number)
	{
		// Selects the first airplane that is not ready, so play returns to the menu for both a
		// mission and free flight (number 0).
		Level.Play(region, number, () => App.User.SelectedAirplane = App.User.Inventory.GetItemsData<AirplaneData>().First(x => !x.IsReady));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void RestartReloadsTheLevelAndExitSavesAndGoesToTheMenu()
	{
		LevelController level = Level.Play(1, 1);
		Level.Fly(Airplane.State.Crashed, 0, 0, 100, 0);
		Level.FailCause();
		Level.Screen<MissionFailScreen>().Restart();
		Engine.Run(4.0f);
		// Restart loads a new LevelController in the same scene.
		Assert.NotSame(level, Object.FindObjectOfType<LevelController>());
		Assert.Equal("Mission11", Application.loadedLevelName);
		Level.Screen<HudScreen>().TogglePause();
		Level.Screen<PauseScreen>().Exit();
		Engine.Step(0.1f);
		Assert.Equal("Menu", Application.loadedLevelName);
		// Exit saves the game, so the stored save is no longer empty.
		Assert.NotEqual("", PlayerPrefs.GetString("SaveGame", ""));
	}

	[Fact]
	public void PauseStopsPlayAndSoundUntilResumedAndTheAppComingBackPausesUnlessAFailShows()
	{
		Level.Play(1, 1);
		HudScreen hud = Level.Screen<HudScreen>();
		PauseScreen pause = Level.Screen<PauseScreen>();
		hud.TogglePause();
		Assert.True(pause.IsActive() && !hud.IsActive() && Level.Airplane.Paused);
		// Pausing also mutes all audio.
		Assert.Equal(0, AudioListener.volume);
		pause.Simulation();
		Assert.NotNull(Level.Airplane.GetComponent<SimulationAirplaneController>());
		Input.acceleration = new Vector3(0.2f, 0.3f, -1.0f);
		// Calibrate takes the current tilt as neutral: at x 0.2 the aileron reads 0, and at x 0.4
		// it reads 0.4 - 0.2 = 0.2.
		pause.Calibrate();
		pause.Resume();
		Engine.Step(0.1f);
		Assert.Equal(0, Level.Airplane.Aileron);
		Input.acceleration = new Vector3(0.4f, 0.3f, -1.0f);
		Engine.Run(0.5f);
		Assert.Equal(0.2f, Level.Airplane.Aileron, 3);
		Assert.True(!pause.IsActive() && hud.IsActive() && !Level.Airplane.Paused);
		Assert.Equal(1, AudioListener.volume);
		// The app coming back opens the pause screen, but not while a fail screen is showing.
		Engine.Broadcast("OnApplicationPause", false);
		Assert.True(pause.IsActive());
		pause.Resume();
		Level.Fly(Airplane.State.Crashed, 0, 0, 100, 0);
		Level.FailCause();
		Engine.Broadcast("OnApplicationPause", false);
		Assert.False(pause.IsActive());
	}

	[Fact]
	public void HudControlsDriveTheAirplane()
	{
		Level.Play(2, 1);
		HudScreen hud = Level.Screen<HudScreen>();
		Airplane airplane = Level.Airplane;
		hud.SetThrottle(1);
		Assert.Equal(1, airplane.Throttle);
		Assert.False(airplane.BrakesEnabled);
		hud.ToggleEngines();
		hud.ToggleLandingGear();
		hud.PowerUp();
		// Toggling the engines and the gear turns both off, while the power-up turns on.
		Assert.False(airplane.EnginesOn || airplane.LandingGearEnabled);
		Assert.True(airplane.PowerupOn);
		hud.ToggleTimeScale();
		// Double speed makes a video request.
		Assert.Equal(2, Time.timeScale);
		Assert.Contains("showVideo(11, 0)", AMenu.mInstance.Requests);
		hud.ToggleTimeScale();
		Assert.Equal(1, Time.timeScale);
		Level.Fly(Airplane.State.Landing, 0, 50, 600, 60);
		// The brake alert shows while landing until the brakes are toggled.
		Assert.True(Game.Shows(hud, "_breakAlert"));
		hud.ToggleBrakes();
		Assert.False(Game.Shows(hud, "_breakAlert"));
		Level.Fly(Airplane.State.Flying, 500, 50, 1800);
		// The drop button shows at this position, and three drop objects exist 3 s after a drop.
		Assert.True(Game.Shows(hud, "_dropButton"));
		hud.Drop();
		Engine.Run(3.0f);
		Assert.Equal(3, Object.FindObjectsOfType<DropObject>().Length);
	}

	[Fact]
	public void TheHudShowsFlightInfoAndWarnsOfTheGearLowAndSlowOrHighAndSlow()
	{
		Level.Play(1, 2);
		HudScreen hud = Level.Screen<HudScreen>();
		Level.Airplane.Aircraft.RateOfClimbFPM = -500;
		Level.Fly(Airplane.State.Flying, 0, 100, 300, 50);
		// The label shows speed in knots, altitude and climb rate in fpm.
		Assert.Equal("50 kt  100  -500 fpm", Game.Text(hud, "_hudInfoLabel"));
		Assert.StartsWith("2:5", Game.Text(hud, "_targetTimeLabel"));
		Assert.False(Game.Shows(hud, "_landingGearAlert"));
		hud.ToggleLandingGear();
		Engine.Step(0.1f);
		// With the gear toggled low and slow the alert shows; at 400 it clears, and toggling again
		// at 400 shows it again.
		Assert.True(Game.Shows(hud, "_landingGearAlert"));
		Level.Fly(Airplane.State.Flying, 0, 400, 300, 50);
		Assert.False(Game.Shows(hud, "_landingGearAlert"));
		hud.ToggleLandingGear();
		Engine.Step(0.1f);
		Assert.True(Game.Shows(hud, "_landingGearAlert"));
	}

	[Fact]
	public void TheWeatherMissionShakesByAltitudePushesNearItsMarkerUntilPausedAndCompletes()
	{
		Level.Play(3, 2);
		Airplane airplane = Level.Airplane;
		Level.Fly(Airplane.State.Flying, 0, 1500, 0);
		// At 1500 the model is shaken and the airplane is pushed in negative x, between -21 and
		// -1.
		Assert.NotEqual(Vector3.zero, airplane.Model.transform.localPosition);
		Assert.InRange(airplane.rigidbody.velocity.x, -21.0f, -1.0f);
		Level.Fly(Airplane.State.Flying, 0, 100, 0);
		Engine.Run(2.0f);
		// Back at 100, the model is steady again after 2 s.
		Assert.Equal(Vector3.zero, airplane.Model.transform.localPosition);
		Level.Screen<HudScreen>().TogglePause();
		airplane.rigidbody.velocity = Vector3.zero;
		Engine.Run(1.0f);
		// While paused, and while out of bounds, the velocity stays at zero, so there is no push.
		Assert.Equal(Vector3.zero, airplane.rigidbody.velocity);
		Level.Screen<PauseScreen>().Resume();
		Level.Fly(Airplane.State.Flying, 3500, 100, 0);
		Assert.True(Object.FindObjectOfType<WarningOutOfBounds>() != null);
		airplane.rigidbody.velocity = Vector3.zero;
		Engine.Run(1.0f);
		Assert.Equal(Vector3.zero, airplane.rigidbody.velocity);
		Level.Fly(Airplane.State.Flying, 0, 100, 0);
		// Back near the marker the push returns.
		Assert.NotEqual(Vector3.zero, airplane.rigidbody.velocity);
		Level.Fly(Airplane.State.Flying, 0, 50, 600);
		Level.Fly(Airplane.State.Landed, 0, 0, 3000, 0);
		Engine.Run(3.0f);
		Assert.True(Level.Screen<MissionCompleteScreen>().IsActive());
		// The landing completes the mission with 900 in soft currency.
		Assert.Equal(900, App.User.SoftCurrency);
	}

	[Fact]
	public void TheTakeOffTutorialLocksTheControlsUntilItsTipsUnlockThem()
	{
		Level.Play(0, 0);
		Airplane airplane = Level.Airplane;
		Assert.True(TipSystemManager.IsTipShowing("HoldDevice"));
		// The tutorial opens with the HoldDevice tip showing and the HUD, elevator and steering
		// all off.
		Assert.False(Level.Screen<HudScreen>().IsActive() || airplane.ElevatorEnabled || airplane.SteerEnabled);
		Engine.Run(4.0f);
		Assert.True(TipSystemManager.IsTipShowing("Accelerate"));
		Level.Screen<HudScreen>().SetThrottle(1);
		Level.Fly(Airplane.State.Takeoff, 0, 10, 100, 80);
		Assert.False(TipSystemManager.IsTipShowing("Accelerate"));
		// Takeoff clears the Accelerate tip and enables the elevator, but not steering.
		Assert.True(airplane.ElevatorEnabled && !airplane.SteerEnabled);
		Input.acceleration = new Vector3(0.2f, 0.3f, -1.0f);
		Engine.Step(0.1f);
		// A tilt of y 0.3 gives elevator 0.3, while the aileron stays 0 because steering is still
		// off.
		Assert.Equal(new[] { 0.3f, 0.0f }, new[] { airplane.Elevator, airplane.Aileron });
		Level.Fly(Airplane.State.Flying, 0, 50, 300);
		Assert.True(airplane.SteerEnabled);
	}

	[Fact]
	public void LevelTipsShowOnTheirLevelsAndTheSpeedOfSoundIsAnAchievement()
	{
		Level.Play(1, 1);
		// Flying at 700 shows the SlowDown tip and completes the speed-of-sound achievement.
		Level.Fly(Airplane.State.Flying, 0, 300, 1500, 700);
		Assert.True(TipSystemManager.IsTipShowing("SlowDown"));
		Assert.Equal(100, App.Achievements.Progress[Social.AchievementManager.AchievementType.SpeedOfSound]);
		Level.Play(0, 1);
		// Missions 0-1 and 0-3 each show their own tip at this position.
		Level.Fly(Airplane.State.Flying, 0, 300, 2000);
		Assert.True(TipSystemManager.IsTipShowing("Objectives"));
		Level.Play(0, 3);
		Level.Fly(Airplane.State.Flying, 0, 300, 2000);
		Assert.True(TipSystemManager.IsTipShowing("LandingGear"));
	}
}
