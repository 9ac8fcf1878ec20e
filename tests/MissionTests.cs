using UnityEngine;
using Xunit;

public class MissionTests
{
	[Fact]
	public void AMissionPlayedToTheEndPaysItsRewardsAndContinuesToTheMenu()
	{
		Level.Play(1, 1);
		Assert.True(Level.Screen<HudScreen>().IsActive());
		Assert.False(Level.Screen<HomeScreen>().IsActive());
		Assert.Equal("TakeOff", Game.Text(Level.Screen<HudScreen>(), "_objectiveLabel"));

		Level.FlyMission(true);
		MissionCompleteScreen complete = Level.Screen<MissionCompleteScreen>();
		Assert.True(complete.IsActive());
		Assert.Equal(3, App.User.Regions[0][1].NumberOfStars);
		Assert.Equal(400, App.User.SoftCurrency);
		Assert.Equal(50, App.User.XP);
		complete.Continue();
		Engine.Step(0.1f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void AReplayPaysOnlyTheUnearnedStarTheFixedXpAndAWaitingVideosBonus()
	{
		Level.Play(1, 1);
		Level.FlyMission(false);
		Assert.Equal(300, App.User.SoftCurrency);
		App.User.VideoRewardAvailable = true;
		App.PlayLevel(App.LastPlayedLevel.Level);
		Engine.Run(4.0f);
		Level.FlyMission(true);
		Assert.Equal(300 + 200 + 100, App.User.SoftCurrency);
		Assert.Equal(60, App.User.XP);
		Assert.False(App.User.VideoRewardAvailable);
	}

	[Fact]
	public void StarsThatUnlockARegionSendContinueToIt()
	{
		Level.Play(1, 1);
		Level.FlyMission(true);
		App.PlayLevel(App.User.Regions[0][2]);
		Engine.Run(4.0f);
		Level.FlyMission(true);
		Assert.True(App.User.Regions[1].IsUnlocked);
		Level.Screen<MissionCompleteScreen>().Continue();
		Engine.Step(0.1f);
		Assert.Equal(App.User.Regions[1], App.User.Regions.Selected);
	}
}
