/*
 * Runs Program.Main twice and checks the printed screens. The first run starts from empty
 * PlayerPrefs. The second reuses the save left by the first, so coins grow from 700 to 1200.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartPlaysASessionAndPrintsTheScreensAndRunsAgainOnItsSave()
	{
		Engine.Reset();
		// Clearing the prefs makes the first run begin with a new profile: level 1, Cadet, 0 XP.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();

		string output = Game.Output(Program.Main);

		Assert.Contains("Level 1, Cadet, XP 0", output);
		Assert.Contains("Airplanes owned: Cub", output);
		Assert.Contains("Region3/_lockedGroup/_starsNeededlabel: Complete Mountains to unlock", output);
		Assert.Contains("_locationLabel: Coast", output);
		Assert.Contains("_reward/_label: 400", output);
		Assert.Contains("_titleLabel: Coast Delivery", output);
		Assert.Contains("Airplane2/_buySoftButton/_priceSoftLabel: 1125", output);
		Assert.DoesNotContain("_videoRewardLabel", output);
		Assert.Contains("_noticeLabel: Mission completed! +200 coins +20 XP", output);
		Assert.Contains("[Analytics] ExitFreeFlight", output);
		Assert.Contains("Coins 700, XP 75", output);

		// Only the engine is reset; PlayerPrefs keep the first run's save for the second run.
		Engine.Reset();
		output = Game.Output(Program.Main);
		Assert.Contains("> accept and fly the first airplane", output);
		Assert.Contains("_reward/_label: 100", output);
		Assert.Contains("> level 2: close the level-up popup", output);
		Assert.Contains("Coins 1200, XP 110", output);
	}
}
