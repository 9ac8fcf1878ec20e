/*
 * Tests of the mission complete screen and the level-up popup. Each builds the screen under a new
 * UI Root, sets the user's XP, calls Show or opens the popup, and runs the engine for set times to
 * check stars, sounds, reward count-ups, the XP bar, level-up timing and the continue flow,
 * including the video requests recorded by AMenu.mInstance.
 */
using UnityEngine;
using Xunit;

public class MissionCompleteTests
{
	[Fact]
	public void MissionCompleteShowsStarsCountsUpRewardsAndXpThenTheLevelUp()
	{
		Game.Menu();
		MissionCompleteScreen screen = null;
		// screen is assigned inside the callback, so it is set once Make returns.
		Scenes.Make<UIRoot>("UI Root", root => screen = Scenes.MissionCompleteScreen(root));
		App.User.XP = 90;
		// XP goes from 90 to 130, and Show is given the previous 90 and the gain of 40.
		App.User.XP += 40;
		int continued = 0;
		screen.EventContinue += () => continued++;

		// The assertions below tie 1300 to _reward and 650 to _videoRewardLabel; two stars are
		// earned and the third is not.
		screen.Show(true, true, false, 1300, 650, 90, 40);

		Assert.True(screen.IsActive());
		Assert.True(screen.GetComponent<AudioSource>().isPlaying);
		Assert.True(Game.Shows(screen, "_star2"));
		Assert.False(Game.Shows(screen, "_star3"));
		Assert.True(Scenes.Get<UIWidget>(screen, "_star2").audio.isPlaying);
		Assert.False(Scenes.Get<UIWidget>(screen, "_star3").audio.isPlaying);
		Assert.False(Game.Shows(screen, "_reward"));
		Assert.True(Game.Shows(screen, "_videoReward"));
		Assert.Equal("Cadet [FFCC00]Level 1[-]", Game.Text(screen, "_rankLabel"));

		// Steps at 30 frames a second, at most 150 frames (5 s), until the rank label leaves Level
		// 1.
		for (int frame = 0; frame < 150 && Game.Text(screen, "_rankLabel").Contains("Level 1"); ++frame)
			Engine.Step(1 / 30f);
		Assert.Equal("Pilot [FFCC00]Level 2[-]", Game.Text(screen, "_rankLabel"));
		Assert.True(Game.Shows(screen, "_badgeHighlight"));
		Assert.Contains(screen.GetComponentsInChildren<XpGainedLabel>(false), x => Game.Text(x, "_label") == "+4 XP");

		// After 4 s both rewards have counted up to their totals and the level-up popup holds back
		// the continue button.
		Engine.Run(4);
		Assert.Equal("1,300", Game.Text(Scenes.Get<AnimatedNumericalText>(screen, "_reward"), "_label"));
		Assert.Equal("650", Game.Text(Scenes.Get<AnimatedNumericalText>(screen, "_videoRewardLabel"), "_label"));
		Assert.False(Game.Shows(screen, "_badgeHighlight"));
		// Bar value after the level-up, compared to 2 decimal places.
		Assert.Equal(0.2f, Scenes.Get<UIProgressBar>(screen, "_xpBar").value, 2);
		Assert.True(Game.Shows(screen, "_levelUpPopup"));
		Assert.False(App.User.LeveledUp);
		Assert.False(Game.Shows(screen, "_continueButton"));

		// Escape closes the popup; the continue button appears, but continuing still needs its own
		// press.
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(0.5f);
		Assert.False(Game.Shows(screen, "_levelUpPopup"));
		Assert.True(Game.Shows(screen, "_continueButton"));
		Assert.Equal(0, continued);

		// This click makes two video requests; the next Escape continues exactly once.
		Engine.Click(750, 600);
		Engine.Step(0.1f);
		Assert.Equal(new[] { "showVideo(15, 0)", "showVideo(10, 1300)" }, AMenu.mInstance.Requests);
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(0.1f);
		Assert.Equal(1, continued);
	}

	[Fact]
	public void WithoutLevelUpContinueShowsAtOnceAndNoVideoTab()
	{
		Game.Menu();
		MissionCompleteScreen screen = null;
		Scenes.Make<UIRoot>("UI Root", root => screen = Scenes.MissionCompleteScreen(root));
		App.User.XP = 10;

		// One star, no video reward and no level-up: the second star and the video reward stay
		// hidden, and continue shows as soon as the count-up ends.
		screen.Show(true, false, false, 100, 0, 0, 10);
		Assert.False(Game.Shows(screen, "_star2"));
		Assert.False(Game.Shows(screen, "_videoReward"));
		Engine.Run(4);

		Assert.True(Game.Shows(screen, "_continueButton"));
		Assert.False(Game.Shows(screen, "_levelUpPopup"));
		// 10 XP fills the bar to 0.1.
		Assert.Equal(0.1f, Scenes.Get<UIProgressBar>(screen, "_xpBar").value, 2);

		// A very large previous XP with a gain of 20 still ends with continue showing.
		App.User.XP = 100020;
		App.User.LeveledUp = false;
		screen.Show(true, false, false, 100, 0, 100000, 20);
		Engine.Run(4);
		Assert.True(Game.Shows(screen, "_continueButton"));
	}

	[Fact]
	public void LevelUpPopupRevealsTheBadgeAndClosesWithAFade()
	{
		Game.Menu();
		LevelUpPopup popup = null;
		Scenes.Make<UIRoot>("UI Root", root => popup = Scenes.LevelUpPopup(root));
		// 300 XP gives the Captain rank at level 3 with its lottery and gold rewards.
		App.User.XP = 300;
		int closed = 0;
		popup.EventPopUpClosed += () => closed++;
		AudioSource audio = popup.GetComponent<AudioSource>();

		popup.Show();
		Assert.Equal("Captain", Game.Text(popup, "_rankLabel"));
		Assert.Equal("Level [FFCC00]3[-]", Game.Text(popup, "_levelLabel"));
		Assert.Equal("+ 2", Game.Text(popup, "_lotteryRewardLabel"));
		Assert.Equal("+ 200", Game.Text(popup, "_goldRewardLabel"));
		Assert.True(audio.isPlaying);
		Assert.False(Game.Shows(popup, "_badge"));

		// Timeline: the flare shows by 0.9 s, the ring, badge and particles by 1.5 s, the sound
		// starts again by 2.0 s, the first glow at 2.0 s and the second by 2.5 s, and the badge
		// particles are gone by 3.5 s.
		Engine.Run(0.9f);
		Assert.True(Game.Shows(popup, "_particleFlare"));
		Assert.False(Game.Shows(popup, "_particleRing"));
		Engine.Run(0.6f);
		Assert.True(Game.Shows(popup, "_particleRing"));
		Assert.True(Game.Shows(popup, "_badge"));
		Assert.True(Game.Shows(popup, "_badgeParticles"));
		audio.Stop();
		Engine.Run(0.5f);
		Assert.True(audio.isPlaying);
		Assert.True(Scenes.Get<TweenScale>(popup, "_glow1Tween").enabled);
		Assert.False(Scenes.Get<TweenScale>(popup, "_glow2Tween").enabled);
		Engine.Run(0.5f);
		Assert.True(Scenes.Get<TweenScale>(popup, "_glow2Tween").enabled);
		Engine.Run(1f);
		Assert.False(Game.Shows(popup, "_badgeParticles"));

		// Close keeps the popup active while it fades and deactivates it after 0.4 s, raising
		// EventPopUpClosed once and making one video request.
		popup.Close();
		Assert.True(popup.gameObject.activeSelf);
		Engine.Run(0.4f);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(1, closed);
		Assert.Equal(new[] { "showVideo(15, 0)" }, AMenu.mInstance.Requests);
	}
}
