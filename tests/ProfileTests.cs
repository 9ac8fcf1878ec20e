/*
 * Checks the user profile that Game.Boot leaves in App.User: level and rank rules, rewards, store
 * and billing purchases, and saving. Persistence tests call App.SaveGame and then Game.Boot(true),
 * which builds the profile again from the save in PlayerPrefs.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	[Fact]
	public void EarningXpLevelsUpOnceWithTheNewLevelsRewards()
	{
		Game.Boot();
		User.Profile user = App.User;
		int levelUps = 0;
		user.EventLevelUP += level => levelUps++;

		// 300 XP moves the user from level 1 to 3, yet EventLevelUP fires only once. The coins and
		// tickets asserted below are those of the level reached.
		user.XP += 300;

		Assert.Equal(3, user.Level);
		Assert.Equal(1, levelUps);
		Assert.True(user.LeveledUp);
		Assert.Equal(200, user.SoftCurrency);
		Assert.Equal(2, user.LotteryTickets);
		Assert.Equal("Captain", user.Rank);
		Assert.Equal(0.2f, user.XpProgress(), 3);
	}

	[Fact]
	public void LevelRulesFollowTheUserLevels()
	{
		Game.Boot();
		User.Profile user = App.User;

		// Level 2 starts at 100 XP, and a progress of 0.5 at 175 puts the next threshold at 250.
		// XP past the top level gives progress 1.
		Assert.Equal(1, user.LevelFromXP(99));
		Assert.Equal(2, user.LevelFromXP(100));
		Assert.Equal(5, user.LevelFromXP(5000));
		Assert.Equal(0.5f, user.ProgressForXP(175));
		Assert.Equal(1f, user.ProgressForXP(5000));
		Assert.Equal(0, user.LevelXP(0));
		Assert.Equal(1000, user.LevelXP(9));
		Assert.Equal("RankAce", user.RankForXP(5000));
		// With no level-up yet, both badge properties return the same object.
		Assert.Same(user.BigBadge, user.PreviousBigBadge);
	}

	[Fact]
	public void WhatWasSavedComesBackWhenTheGameStartsAgain()
	{
		Game.Boot();
		User.Profile user = App.User;
		AirplaneData beaver = user.Inventory.GetItemsData<AirplaneData>().ElementAt(1);
		user.XP = 300;
		user.SoftCurrency = 1234;
		user.LotteryTickets = 7;
		user.CurrentLotteryPrize = 3;
		user.TotalLoons = 4;
		user.TotalFlightTime = 3725.5f;
		user.ControlTypeArcade = false;
		user.Buyer = true;
		// Stars 1 and 3 are won, which is why TotalStars reports 2 after reloading.
		user.Regions[0][1].Win(true, false, true);
		user.Regions[1].Unlock();
		user.Regions.Selected = user.Regions[1];
		user.Regions.SelectedLevel = user.Regions[1][2];
		user.UnlockAirplane("Beaver");
		user.SelectedAirplane = beaver;
		user.SetUnlockedPowerup(User.Profile.PowerupType.WATER, true);
		DateTime lotteryDate = user.LotteryRewardDate;
		App.SaveGame();

		// Boots again from the save; restoring XP this way does not mark a fresh level-up.
		Game.Boot(true);
		user = App.User;

		Assert.Equal(300, user.XP);
		Assert.Equal(3, user.Level);
		Assert.False(user.LeveledUp);
		Assert.Equal(1234, user.SoftCurrency);
		Assert.Equal(7, user.LotteryTickets);
		Assert.Equal(3, user.CurrentLotteryPrize);
		Assert.Equal(4, user.TotalLoons);
		Assert.Equal(3725.5f, user.TotalFlightTime);
		Assert.False(user.ControlTypeArcade);
		Assert.True(user.Buyer);
		// The "s" format compares only to the second, and Kind checks that the date comes back as
		// UTC.
		Assert.Equal(lotteryDate.ToString("s"), user.LotteryRewardDate.ToString("s"));
		Assert.Equal(DateTimeKind.Utc, user.LotteryRewardDate.Kind);
		Assert.Equal(new[] { true, false, true }, new[] { user.Regions[0][1].Star1IsCompleted, user.Regions[0][1].Star2IsCompleted, user.Regions[0][1].Star3IsCompleted });
		Assert.Equal(2, user.TotalStars());
		Assert.True(user.Regions[1].IsUnlocked);
		Assert.False(user.Regions[2].IsUnlocked);
		Assert.Same(user.Regions[1], user.Regions.Selected);
		Assert.Same(user.Regions[1][2], user.Regions.SelectedLevel);
		Assert.Equal("Beaver", user.SelectedAirplane.Name);
		Assert.True(user.Inventory.Contains(user.SelectedAirplane));
		Assert.True(user.HasUnlockedPowerup(User.Profile.PowerupType.WATER));
		Assert.False(user.HasUnlockedPowerup(User.Profile.PowerupType.SMOKE));
	}

	[Fact]
	public void AnOldSaveGetsTheRegionRepairOnce()
	{
		Game.Boot();
		App.User.Regions[0][1].Win(true, true, false);
		App.SaveGame();
		JsonObject save = JsonNode.Parse(PlayerPrefs.GetString("SaveGame")).AsObject();
		// Without CompatibilityVersion the save is treated as old, so the next boot applies the
		// region repair.
		save.Remove("CompatibilityVersion");
		PlayerPrefs.SetString("SaveGame", save.ToJsonString());
		PlayerPrefs.Save();

		Game.Boot(true);

		LevelData repaired = App.User.Regions[1][1];
		Assert.True(repaired.IsCompleted);
		Assert.Equal(2, repaired.NumberOfStars);
		Assert.False(repaired.Star3IsCompleted);
		Assert.Equal(200 + 100 + 200, App.User.SoftCurrency);
		App.SaveGame();
		Game.Boot(true);
		// Saving and booting once more must not pay the repair again, so coins stay at 500.
		Assert.Equal(500, App.User.SoftCurrency);
	}

	[Fact]
	public void UnlockingAllRegionsAndAirplanes()
	{
		Game.Boot();
		User.Profile user = App.User;
		AirplaneData[] airplanes = user.Inventory.GetItemsData<AirplaneData>().ToArray();

		// Unlocking by name adds only the matching airplane, here the third in the list.
		user.UnlockAirplane("Jet");
		Assert.True(user.Inventory.Contains(airplanes[2]));
		Assert.False(user.Inventory.Contains(airplanes[1]));

		user.UnlockAllAirplanes();
		Assert.All(airplanes, x => Assert.Equal(1, user.Inventory[x].Amount));

		user.UnlockAllRegions();
		Assert.All(user.Regions, x => Assert.True(x.IsUnlocked));
		// Once every region is unlocked, Top is the last one.
		Assert.Same(user.Regions[2], user.Regions.Top);
	}

	[Fact]
	public void LotteryDateIsSetOnceAndTicketPacksAreBought()
	{
		Game.Boot();
		User.Profile user = App.User;
		// On a fresh boot the reward date is set about one day ahead, in UTC.
		Assert.InRange(user.LotteryRewardDate, DateTime.UtcNow.AddHours(23.9), DateTime.UtcNow.AddDays(1));

		LotteryTicketsStoreItem pack = Scenes.Data<LotteryTicketsStoreItem>("_softCurrencyCost", 200, "_amount", 5);
		user.SoftCurrency = 500;
		// Two packs of 5 tickets at 200 each give 10 tickets and leave 500 - 400 = 100 coins.
		// Another pack costs 200, more than the 100 left, so the purchase fails and nothing
		// changes.
		Assert.True(App.Store.Buy(pack, 2));
		Assert.Equal(10, user.LotteryTickets);
		Assert.Equal(100, user.SoftCurrency);

		Assert.False(App.Store.Buy(pack, 1));
		Assert.Equal(10, user.LotteryTickets);
		Assert.Equal(100, user.SoftCurrency);
	}

	[Fact]
	public void StarsAreWonOnceAndRewardsFollowThem()
	{
		Game.Boot();
		MissionData mission = App.User.Regions[0].Levels[1];
		// Winning stars 1 and 2 in separate calls takes 150 of the 400 off the remaining reward.
		// ApplyRewardForStar(1) returns 100 and adds it to the coins.
		Assert.Equal(100 + 50 + 100 + 150, mission.RemaningReward);

		mission.Win(true, false, false);
		mission.Win(false, true, false);

		Assert.Equal(2, mission.NumberOfStars);
		Assert.True(mission.xpAwarded);
		Assert.Equal(100 + 150, mission.RemaningReward);
		Assert.Equal(100, mission.ApplyRewardForStar(1));
		Assert.Equal(100, App.User.SoftCurrency);
		Assert.Equal(2, App.User.Regions[0].CollectedStars());
	}

	[Fact]
	public void AnInAppPurchaseIsBoughtOnlyWhenBillingPays()
	{
		Game.Boot();
		AirplaneData jet = App.User.Inventory.GetItemsData<AirplaneData>().ElementAt(2);

		// With no billing entry the product has no info and the purchase fails without adding the
		// jet.
		Assert.Null(App.Store.ProductInfo(jet.StoreItem));
		Assert.False(App.Store.Buy(jet.StoreItem, 1));
		Assert.False(App.User.Inventory.Contains(jet));

		Billing.SetForTest(jet.StoreItem.IapId, new StoreProductInfo("USD", "1.99"), true);
		try
		{
			Assert.True(App.Store.Buy(jet.StoreItem, 1));
			Assert.True(App.User.Inventory.Contains(jet));
			Assert.True(App.User.Buyer);
		}
		finally
		{
			// Clears the test entry in finally so later tests see no billing for this item.
			Billing.SetForTest(jet.StoreItem.IapId, null, false);
		}
	}
}
