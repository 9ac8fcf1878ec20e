/*
 * Tests of the level screens: that the radio plays queued messages in order, each for its own
 * duration, and that Clear drops what is still queued; also that the fail screen refuses a retry
 * the balance cannot cover.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelScreenTests
{
	static RadioMsg Msg(string message, float duration)
	{
		RadioMsg msg = ScriptableObject.CreateInstance<RadioMsg>();
		msg.Init(message, duration, false, false, false, false);
		return msg;
	}

	[Fact]
	public void RadioPlaysQueuedMessagesInOrderEachForItsDurationAndClearDropsTheRest()
	{
		Engine.Reset();
		GameTime.Resume();
		RadioMsgController radio = Scenes.LevelScreens().GetComponentsInChildren<RadioMsgController>(true)[0];
		List<string> played = new List<string>();
		// The event passes the displayed text, which for the first message is a resolved string
		// rather than its key.
		radio.DisplayMessageEvent += msg => played.Add(msg.Message);
		radio.EnqueueMsg(Msg("FreeFlightRadioMessage1_1", 2));
		radio.EnqueueMsg(Msg("Second", 1));
		radio.EnqueueMsg(Msg("Third", 1));

		// The first message lasts 2 s: at 1.9 s only it has played, and by 2.1 s the second has
		// started.
		Engine.Run(1.9f);
		Assert.Equal(new[] { "Welcome to free flight!" }, played);
		Engine.Run(0.2f);
		Assert.Equal("Second", played[1]);
		// Clear drops the queued third message, so 3 s more adds nothing to the list.
		radio.Clear();
		Engine.Run(3);
		Assert.Equal(2, played.Count);
	}

	[Fact]
	public void FailScreenRetryRefusesAShortBalance()
	{
		Game.Menu();
		MissionFailScreen fail = Scenes.LevelScreens().GetScreen<MissionFailScreen>();
		int retries = 0;
		fail.EventRetryMission += () => retries++;
		// The price passed here is 10 and the retry button shows.
		fail.Show(10, true, "You crashed");
		Assert.True(Game.Shows(fail, "_retryButton"));
		// A balance of 9 is one short of 10, so Retry raises no event and charges nothing.
		App.User.SoftCurrency = 9;

		fail.Retry();
		Assert.Equal(0, retries);
		Assert.Equal(9, App.User.SoftCurrency);
	}
}
