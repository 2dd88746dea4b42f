/*
 * Drives the win/lose checker and the mission timer through the global messenger and statistics,
 * and reads what a recording listener received. Each step sets shared state such as player health
 * or the bullet camera flag, sends messages, and runs one or more frames before it asserts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionOutcomeTests : GameTest
{
	const float Frame = 1f / 30f;

	/// <summary>
	/// Subscribes itself to each message it is given and appends what its handlers receive, in
	/// arrival order: the condition type for ConditionMet, and the message value itself for the two
	/// blocking messages.
	/// </summary>
	class Listener
	{
		public readonly List<object> Received = new List<object>();

		public Listener(params GameMessenger.Messages[] messages)
		{
			foreach (GameMessenger.Messages message in messages)
			{
				GameMessenger.Subscribe(message, this);
			}
		}

		void OnConditionMet(ResultConditionType type) { Received.Add(type); }
		void OnBlockingFinished() { Received.Add(GameMessenger.Messages.BlockingFinished); }
		void OnBlockingFailed() { Received.Add(GameMessenger.Messages.BlockingFailed); }
	}

	[Fact]
	public void TheResultIsReportedOnceAndAgainOnlyAfterItStoppedHolding()
	{
		Boot();
		GameObject level = new GameObject("Level");
		level.AddComponent<WinLoseConditionChecker>();
		Listener listener = new Listener(GameMessenger.Messages.ConditionMet);
		GameStatistic.SetValue(GameStatistic.PLAYER_HEALTH, 100);

		// Zero health alone reports nothing; the failure appears exactly once only after
		// PlayerFallen is also sent and two frames have run.
		GameStatistic.SetValue(GameStatistic.PLAYER_HEALTH, 0);
		Engine.RunFrame(Frame);
		Assert.Empty(listener.Received);
		GameMessenger.Send(GameMessenger.Messages.PlayerFallen);
		Engine.RunFrame(Frame);
		Engine.RunFrame(Frame);
		Assert.Equal(new object[] { ResultConditionType.MissionFailedPlayerDead }, listener.Received);

		// After a revive the player drops to zero health again, yet no second report comes until
		// the next PlayerFallen.
		GameStatistic.SetValue(GameStatistic.PLAYER_HEALTH, 100);
		GameMessenger.Send(GameMessenger.Messages.PlayerFinishedRevive);
		Engine.RunFrame(Frame);
		GameStatistic.SetValue(GameStatistic.PLAYER_HEALTH, 0);
		Engine.RunFrame(Frame);
		Assert.Single(listener.Received);
		GameMessenger.Send(GameMessenger.Messages.PlayerFallen);
		Engine.RunFrame(Frame);
		Assert.Equal(2, listener.Received.Count);

		// Completing the last blocking while the player is fallen gives no win; the win comes
		// third, with IsLevelWin set, once the player is revived with 60 health.
		GameMessenger.Send(GameMessenger.Messages.LastBlockingComplete);
		Engine.RunFrame(Frame);
		Assert.False(WinLoseConditionChecker.IsLevelWin);
		GameStatistic.SetValue(GameStatistic.PLAYER_HEALTH, 60);
		GameMessenger.Send(GameMessenger.Messages.PlayerFinishedRevive);
		Engine.RunFrame(Frame);
		Engine.RunFrame(Frame);
		Assert.Equal(ResultConditionType.MissionWin, listener.Received[2]);
		Assert.True(WinLoseConditionChecker.IsLevelWin);

		// A failed blocking reports MissionFailed as the fourth entry and finishes the level; the
		// final count of four shows no earlier result was repeated.
		GameMessenger.Send(GameMessenger.Messages.CurrentBlockingStarted);
		GameMessenger.Send(GameMessenger.Messages.BlockingFailed);
		Engine.RunFrame(Frame);
		Engine.RunFrame(Frame);
		Assert.Equal(ResultConditionType.MissionFailed, listener.Received[3]);
		Assert.True(WinLoseConditionChecker.IsLevelFinished);
		Assert.Equal(4, listener.Received.Count);
	}

	[Fact]
	public void TheMissionTimerCountsDownOnTheHudHoldsForTheKillCameraAndFailsOnce()
	{
		// Builds the HUD > TimerPanel > Label hierarchy, with the UILabel on the leaf that the
		// test reads throughout.
		GameObject hud = new GameObject("HUD");
		GameObject panel = new GameObject("TimerPanel");
		panel.transform.parent = hud.transform;
		new GameObject("Label").transform.parent = panel.transform;
		panel.transform.Find("Label").gameObject.AddComponent<UILabel>();
		panel.AddComponent<HUDTimerPanel>();
		hud.AddComponent<HUD_Controller>();
		MissionTimer timer = new GameObject("Timer").AddComponent<MissionTimer>();
		Listener listener = new Listener(GameMessenger.Messages.BlockingFinished, GameMessenger.Messages.BlockingFailed);
		UILabel label = panel.GetComponentInChildren<UILabel>();

		// The label stays empty for the first second of a 2 s timer, until CurrentBlockingStarted
		// is sent.
		timer.Init(2f);
		Engine.RunFor(1f);
		Assert.Equal("", label.text);
		GameMessenger.Send(GameMessenger.Messages.CurrentBlockingStarted);
		Engine.RunFor(0.5f);
		Assert.Equal("0:02", label.text);
		// While the bullet camera is in action, 3 s pass with no message. Once it is released, the
		// label shows 0:01, and the next second sends BlockingFinished and then BlockingFailed,
		// leaving 0:00.
		CameraRoot.BulletCameraInAction = true;
		Engine.RunFor(3f);
		Assert.Empty(listener.Received);
		CameraRoot.BulletCameraInAction = false;
		Engine.RunFor(1f);
		Assert.Equal("0:01", label.text);
		Engine.RunFor(1f);

		Assert.Equal(new object[] { GameMessenger.Messages.BlockingFinished, GameMessenger.Messages.BlockingFailed }, listener.Received);
		Assert.Equal("0:00", label.text);
	}
}
