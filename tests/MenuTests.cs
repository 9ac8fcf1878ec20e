/*
 * Tests of the menu: region and mission lists with stars, rewards and locks, the rule that the
 * first mission plays at once, the mission briefing with its rewards, video tab and download gate,
 * the airplane cards with buying and offers, unlocking free flight, and the icon that switches
 * between video and survey. Most tests start from Game.Menu, whose optional callback sets the
 * user's progress before the assertions read it. VideoReady and Played are helpers for setting and
 * reading ad and play state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static void Click(MissionButton button)
	{
		// SendMessage calls the button's OnClick handler the way a UI click would.
		button.gameObject.SendMessage("OnClick");
	}

	/// <summary>
	/// Video network 0 is the survey, 1 another network.
	/// </summary>
	static void VideoReady(int network, bool ready)
	{
		// Reaches the private _videos list of App.Ads and the entry's private _ready flag by name
		// through Scenes.Get and Scenes.Set.
		Scenes.Set(Scenes.Get<List<Ads.Video>>(App.Ads, "_videos")[network], "_ready", ready);
	}

	static LevelData Played()
	{
		// Returns null when no level has been played, so asserts can compare with it without a
		// null check first.
		return App.LastPlayedLevel == null ? null : App.LastPlayedLevel.Level;
	}

	[Fact]
	public void MissionSelectShowsEachRegionsMissionsAndLocks()
	{
		ScreenController menu = Game.Menu(() =>
		{
			App.User.Regions[0][1].Win(true, true, false);
			App.User.Regions.SelectedLevel = App.User.Regions[0][2];
			// 90000 s is 25 h and 60 s is 1 m, which gives the "Total flight time 25h 1m" label
			// checked below.
			App.User.TotalFlightTime = 90000 + 60;
		});
		MissionButtonsListItem[] items = menu.GetComponentsInChildren<MissionButtonsListItem>(true);
		MissionButton[] missions = Game.Missions(menu);

		Assert.Equal("Coast", Game.Text(items[0], "_title"));
		// The first two stars show white and the third black, matching the Win(true, true, false)
		// above, so missions[0] is the button of Regions[0][1].
		Assert.Equal(new[] { Color.white, Color.white, Color.black }, new[] { "_star1", "_star2", "_star3" }.Select(x => Scenes.Get<UISprite>(missions[0], x).color));
		Assert.Equal("Coast Takeoff", Game.Text(missions[0], "_title"));
		Assert.Equal("+250", Game.Text(missions[0], "_reward"));
		// Rewards are formatted with a thousands separator.
		Assert.Equal("+1,200", Game.Text(missions[6], "_reward"));
		Assert.Equal(Color.white, Scenes.Get<UIWidget>(missions[0], "_buttonBG").color);
		Assert.NotEqual(Color.white, Scenes.Get<UIWidget>(missions[1], "_buttonBG").color);

		Assert.False(Game.Shows(items[0], "_lockedGroup"));
		// Region 1 shows the number of stars it still needs, while region 2 asks for the region
		// before it to be completed first.
		Assert.Equal("6 stars needed", Game.Text(items[1], "_starsNeededlabel"));
		Assert.Equal("Complete Mountains to unlock", Game.Text(items[2], "_starsNeededlabel"));
		// Region 0 is open but its free flight is still locked, showing the total flight time and
		// the stars it needs.
		Assert.True(Game.Shows(items[0], "_freeFlightLockedGroup"));
		Assert.Equal("Total flight time 25h 1m", Game.Text(items[0], "_freeFlightFlightTimeLabel"));
		Assert.Equal("3", Game.Text(items[0], "_freeFlightStarsNeededLabel"));
		Assert.False(Game.Shows(items[1], "_freeFlightLockedGroup"));
	}

	[Fact]
	public void TheFirstMissionPlaysAtOnceUntilTheLandMissionTipIsDone()
	{
		ScreenController menu = Game.Menu();
		MissionButton[] missions = Game.Missions(menu);
		MissionBriefingController briefing = menu.GetScreen<MissionBriefingController>();

		// Until the first mission has been played, clicking other missions neither opens the
		// briefing nor plays anything.
		Click(missions[3]);
		Click(missions[1]);
		Assert.False(briefing.IsActive());
		Assert.NotSame(missions[1].MissionData, Played());

		// The first mission skips the briefing: it plays with its first airplane, marks the
		// LandMission tip done, starts no music and makes no ad request.
		Click(missions[0]);
		Assert.Same(missions[0].MissionData, App.LastPlayedLevel.Level);
		Assert.Same(missions[0].MissionData.MissionAirplanes[0], App.User.SelectedAirplane);
		Assert.True(TipSystemManager.IsTipDone("LandMission"));
		Assert.False(Object.FindObjectOfType<MusicContainer>().audio.isPlaying);
		Assert.Empty(AMenu.mInstance.Requests);

		// After that, a mission click opens the briefing, marks two tips done and makes exactly
		// one interstitial request.
		Click(missions[1]);
		Assert.True(briefing.IsActive());
		Assert.Equal("Coast Delivery", Game.Text(briefing, "_titleLabel"));
		Assert.True(TipSystemManager.IsTipDone("StartMission"));
		Assert.True(TipSystemManager.IsTipDone("FirstSpecialMission"));
		Assert.Equal(new List<string> { "showInterstitial(7, 0)" }, AMenu.mInstance.Requests);
	}

	[Fact]
	public void TheBriefingShowsRewardsStarsXpAndTheVideoTab()
	{
		ScreenController menu = Game.Menu();
		MissionBriefingController briefing = menu.GetScreen<MissionBriefingController>();
		MissionData mission = App.User.Regions[0].Levels[2];
		briefing.Show();
		briefing.Setup(mission);
		// An unplayed mission shows the full reward and 50 XP, with no star checked and no video
		// tab.
		Assert.Equal("150", Game.Text(briefing, "_reward1Label"));
		Assert.Equal("+50 XP", Game.Text(briefing, "_xpReward"));
		Assert.False(Game.Shows(briefing, "_star1Check"));
		Assert.False(Game.Shows(briefing, "_videoRewardsTab"));

		// After the first star is won, the reward is split into 100 and 100, XP drops to 10, and
		// the video tab shows because a video reward is available.
		mission.Win(true, false, false);
		App.User.VideoRewardAvailable = true;
		briefing.Setup(mission);
		Assert.Equal("100", Game.Text(briefing, "_reward1Label"));
		Assert.Equal("100", Game.Text(briefing, "_reward2Label"));
		Assert.True(Game.Shows(briefing, "_star1Check"));
		Assert.False(Game.Shows(briefing, "_star2Check"));
		Assert.Equal("+10 XP", Game.Text(briefing, "_xpReward"));
		Assert.True(Game.Shows(briefing, "_videoRewardsTab"));

		App.User.VideoRewardAvailable = false;
		// With no reward pending, a ready video on network 1 shows the tab only after the
		// AppRaterAskedForRating preference is set.
		VideoReady(1, true);
		briefing.Setup(mission);
		Assert.False(Game.Shows(briefing, "_videoRewardsTab"));
		PlayerPrefs.SetInt("AppRaterAskedForRating", 1);
		briefing.Setup(mission);
		Assert.True(Game.Shows(briefing, "_videoRewardsTab"));
		VideoPlayer tab = Scenes.Get<GameObject>(briefing, "_videoRewardsTab").GetComponent<VideoPlayer>();
		Assert.Equal("IcoVideoAd", Scenes.Get<UISprite>(tab, "_icon").spriteName);
		// A click while the video is not ready leaves the reward unavailable; once the video is
		// ready, a click makes it available.
		VideoReady(1, false);
		tab.gameObject.SendMessage("OnClick");
		Assert.False(App.User.VideoRewardAvailable);
		VideoReady(1, true);
		tab.gameObject.SendMessage("OnClick");
		Assert.True(App.User.VideoRewardAvailable);

		// Accepting closes the briefing and opens airplane selection.
		briefing.Accpet();
		Assert.False(briefing.IsActive());
		Assert.True(menu.GetScreen<AirplaneSelectScreen>().IsActive());
	}

	[Fact]
	public void PlayShowsOnlyOnceTheBriefedMissionIsDownloaded()
	{
		ScreenController menu = Game.Menu();
		MissionBriefingController briefing = menu.GetScreen<MissionBriefingController>();
		MissionDownloadStatus status = Scenes.Get<MissionDownloadStatus>(briefing, "_downloadStatus");
		briefing.Show();
		briefing.Setup(App.User.Regions[1].Levels[1]);
		// Setting up a second mission straight after the first leaves Play hidden until the
		// download finishes.
		briefing.Setup(App.User.Regions[1].Levels[2]);
		Assert.False(Game.Shows(briefing, "_playButton"));

		Engine.Step(1.5f);
		Assert.True(Game.Shows(briefing, "_playButton"));

		// Switching mission and hiding the briefing stops the wait: Play stays hidden and no
		// handler remains on the status's ready event.
		briefing.Setup(App.User.Regions[2].Levels[1]);
		briefing.Hide();
		briefing.Show();
		Engine.Step(1.5f);
		Assert.False(Game.Shows(briefing, "_playButton"));
		Assert.Null(status.EventMissionIsReady);
	}

	[Fact]
	public void AirplaneCardsShowOwnershipPricesAndOffers()
	{
		ScreenController menu = Game.Menu(() =>
		{
			App.User.Regions.SelectedLevel = App.User.Regions[2][1];
			App.User.SoftCurrency = 2000;
		});
		AirplaneSelectScreen screen = menu.GetScreen<AirplaneSelectScreen>();
		screen.Show();
		// false returns active cards only, so hidden cards are not counted.
		MissionBriefingAirplaneCard[] cards = screen.GetComponentsInChildren<MissionBriefingAirplaneCard>(false);

		Assert.Equal(2, cards.Length);
		Assert.Equal("Jet", Game.Text(cards[0], "_titleLabel"));
		Assert.True(Game.Shows(cards[0], "_recomendedGroup"));
		Assert.False(Game.Shows(cards[1], "_recomendedGroup"));
		Assert.True(Game.Shows(cards[0], "_buyIapButton"));
		Assert.Equal("Get it", Game.Text(cards[0], "_priceIapLabel"));
		// The second card costs 1125 soft currency under a 25% offer.
		Assert.Equal("1125", Game.Text(cards[1], "_priceSoftLabel"));
		Assert.Equal("25%", Game.Text(cards[1], "_offerPercentage"));

		// Pressing the in-app purchase card buys nothing here.
		cards[0].OnButtonPress();
		Assert.False(App.User.Inventory.Contains(App.User.Regions[2].Levels[1].MissionAirplanes[0]));
		// Buying costs 2000 - 1125 = 875 and turns the button into Fly with the offer hidden.
		cards[1].OnButtonPress();
		Assert.Equal(875, App.User.SoftCurrency);
		Assert.True(Game.Shows(cards[1], "_flyButton"));
		Assert.False(Game.Shows(cards[1], "_offer"));

		// Pressing Fly on the owned airplane selects it, records the mission as the last played
		// level and selects its region.
		cards[1].OnButtonPress();
		Assert.Equal("Beaver", App.User.SelectedAirplane.Name);
		Assert.Same(App.User.Regions[2][1], App.LastPlayedLevel.Level);
		Assert.Same(App.User.Regions[2], App.User.Regions.Selected);

		// After a reboot the balance and the bought airplane are still there.
		Game.Boot(true);
		Assert.Equal(875, App.User.SoftCurrency);
		Assert.True(App.User.Inventory.Contains(App.User.Inventory.GetItemsData<AirplaneData>().ElementAt(1)));
	}

	[Fact]
	public void ProductInfoShowsTheIapPriceOnTheCard()
	{
		ScreenController menu = Game.Menu(() => App.User.Regions.SelectedLevel = App.User.Regions[2][1]);
		AirplaneSelectScreen screen = menu.GetScreen<AirplaneSelectScreen>();
		// The product info is set only while Show runs and cleared in finally, so later tests
		// never see it.
		Billing.SetForTest("com.flight.jet", new StoreProductInfo("USD", "1.99"), false);
		try
		{
			screen.Show();
		}
		finally
		{
			Billing.SetForTest("com.flight.jet", null, false);
		}
		MissionBriefingAirplaneCard[] cards = screen.GetComponentsInChildren<MissionBriefingAirplaneCard>(false);
		// The label joins the currency code and the price with a space.
		Assert.Equal("USD 1.99", Game.Text(cards[0], "_priceIapLabel"));
	}

	[Fact]
	public void FreeFlightOpensOnlyForAnUnlockedRegionWithTheStars()
	{
		ScreenController menu = Game.Menu();
		MissionButtonsListItem[] items = menu.GetComponentsInChildren<MissionButtonsListItem>(true);
		AirplaneSelectScreen airplaneSelect = menu.GetScreen<AirplaneSelectScreen>();
		App.User.Regions[0][1].Win(true, true, true);
		// Region 0 with three stars still opens nothing while the LandMission tip is not yet
		// hidden.
		items[0].FreeFlightSelected();
		Assert.False(airplaneSelect.IsActive());

		TipSystemManager.Hide("LandMission");
		// Region 1 stays shut both while locked and after Unlock without the stars.
		items[1].FreeFlightSelected();
		Assert.False(airplaneSelect.IsActive());
		App.User.Regions[1].Unlock();
		items[1].FreeFlightSelected();
		Assert.False(airplaneSelect.IsActive());

		items[0].FreeFlightSelected();
		// Only region 0 opens airplane selection, with its free-flight mission as the selected
		// level, and pressing a card plays that mission.
		Assert.True(airplaneSelect.IsActive());
		Assert.Same(App.User.Regions[0].FreeFlight.Mission, App.User.Regions.SelectedLevel);
		airplaneSelect.GetComponentsInChildren<MissionBriefingAirplaneCard>(false)[0].OnButtonPress();
		Assert.Same(App.User.Regions[0].FreeFlight.Mission, Played());
	}

	[Fact]
	public void TheVideoIconShowsTheSurveyOnceForTheSurveyNetwork()
	{
		Game.Boot();
		UISprite icon = Scenes.Make<UISprite>("Icon", x => { });
		UISprite survey = Scenes.Make<UISprite>("Survey", x => { });
		UISprite video = Scenes.Make<UISprite>("Video", x => { });
		ManagerIconVideoOrSurvey single = new ManagerIconVideoOrSurvey(icon);
		// One manager drives a single sprite, the other switches between a survey sprite and a
		// video sprite.
		ManagerIconVideoOrSurvey two = new ManagerIconVideoOrSurvey(survey, video);
		VideoReady(0, true);

		// Game.Output collects the log written during the first update so the impression line can
		// be checked.
		string log = Game.Output(single.UpdateIconAndCheckForSurvey);
		two.UpdateIconAndCheckForSurvey();

		Assert.Equal("IcoSurvey", icon.spriteName);
		Assert.True(survey.gameObject.activeSelf);
		Assert.False(video.gameObject.activeSelf);
		// Two updates while the survey network is ready store two impressions.
		Assert.Equal(2, PlayerPrefs.GetInt("keyBRIBEVELPickFuImpressions"));
		Assert.Contains("TFGPF_Impression previousCancels=0, previousImpressions=1, previousSubmissions=0, previousTaps=0", log);

		VideoReady(0, false);
		VideoReady(1, true);
		// With only network 1 ready, the icon stays on the survey until HandleVideoAdFinished
		// runs, and only then does it show the video icon; no impression is added.
		single.UpdateIconAndCheckForSurvey();
		Assert.Equal("IcoSurvey", icon.spriteName);
		single.HandleVideoAdFinished();
		single.UpdateIconAndCheckForSurvey();
		Assert.Equal("IcoVideoAd", icon.spriteName);
		Assert.Equal(2, PlayerPrefs.GetInt("keyBRIBEVELPickFuImpressions"));
	}
}
