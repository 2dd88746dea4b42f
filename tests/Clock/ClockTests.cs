/*
 * Advances TimeManager and GameplayTimeManager with Engine frames of fixed length. It checks pause
 * and forced pause, ramped and immediate slow motion, and real-time deltas against scaled ones. It
 * also checks gameplay time while the settings popup is open and the messages the time manager's
 * GameObject takes. Several values, such as Time.timeScale after a resume or an immediate slow
 * motion, are checked only after a RunFrame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ClockTests : GameTest
{
	/// <summary>
	/// One frame at 30 frames per second, about 0.033 s.
	/// </summary>
	const float Frame = 1f / 30f;

	[Fact]
	public void PausingStopsGameTimeAndAForcedPauseWins()
	{
		TimeManager.Pause();
		Engine.RunFrame(Frame);
		Assert.True(TimeManager.IsPaused());
		Assert.Equal(0f, Time.timeScale);
		float frozen = Time.time;
		Engine.RunFrame(Frame);
		Assert.Equal(frozen, Time.time);

		TimeManager.Resume();
		Engine.RunFrame(Frame);
		Assert.Equal(1f, Time.timeScale);
		// A forced pause drives Time.timeScale to 0 without entering the paused state: IsPaused
		// stays false and TimeManager.TimeScale keeps 1.
		TimeManager.Instance.ForcedPause = true;
		Engine.RunFrame(Frame);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(TimeManager.IsPaused());
		Assert.Equal(1f, TimeManager.TimeScale);
	}

	[Fact]
	public void SlowMotionRampsInRealTimeOrStartsAtOnce()
	{
		Engine.RunFrame(Frame);
		// Slow motion to 0.25 over 0.5 s of real time; a straight ramp from 1 would give 1 - 0.75
		// × 0.5 = 0.625 after 0.25 s, inside the asserted 0.6 to 0.65, and the scale is 0.25 once
		// the ramp has ended.
		TimeManager.RunSlomoEffect(0.25f, 0.5f);
		Engine.RunFor(0.25f, 0.05f);
		Assert.InRange(Time.timeScale, 0.6f, 0.65f);
		Engine.RunFor(0.5f, 0.05f);
		Assert.Equal(0.25f, Time.timeScale);

		// The immediate form sets TimeManager.TimeScale at once; Time.timeScale shows it after the
		// next frame.
		TimeManager.RunSlomoEffectImmediately(1f);
		Assert.Equal(1f, TimeManager.TimeScale);
		Engine.RunFrame(Frame);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RealTimersIgnoreSlowMotionAndTheUpdateEventFiresEachFrame()
	{
		int updates = 0;
		TimeManager.Instance.OnUpdate += () => updates++;
		// At half speed two 0.04 s frames give Time.deltaTime 0.02, while DeltaTimeScaled and
		// RealtimeDelta stay at 0.04 and Realtime totals 0.08; the UI delta is real (0.04) for
		// true and scaled (0.02) for false.
		TimeManager.RunSlomoEffectImmediately(0.5f);
		Engine.RunFrame(0.04f);
		Engine.RunFrame(0.04f);
		Assert.Equal(0.02f, Time.deltaTime, 4);
		Assert.Equal(0.04f, TimeManager.DeltaTimeScaled, 4);
		Assert.Equal(0.04f, TimeManager.RealtimeDelta, 4);
		Assert.Equal(0.08f, TimeManager.Realtime, 4);
		Assert.Equal(0.04f, TimeManager.GetUIAnimationDeltaTime(true), 4);
		Assert.Equal(0.02f, TimeManager.GetUIAnimationDeltaTime(false), 4);
		// A 0.2 s frame gives a real UI delta of only 0.05, so that delta is capped there; the
		// three frames fired OnUpdate three times.
		Engine.RunFrame(0.2f);
		Assert.Equal(0.05f, TimeManager.GetUIAnimationDeltaTime(true), 4);
		Assert.Equal(3, updates);
	}

	[Fact]
	public void GameplayTimeCountsWhileTheLevelRunsAndThePauseButtonOpensTheSettings()
	{
		Boot();
		GameObject level = new GameObject("Level");
		level.AddComponent<LevelRoot>();
		level.AddComponent<GameplayTimeManager>();
		Engine.RunFor(1f);
		// One second of play counts as 0.9 to 1.01 s of gameplay time.
		Assert.InRange(GameplayTimeManager.GameplayTime, 0.9f, 1.01f);

		// Escape opens the settings popup and pauses the game and the audio; gameplay time then
		// stays frozen for the next second.
		Input.PressKey(KeyCode.Escape);
		Engine.RunFrame(Frame);
		Assert.IsType<SettingsPopup>(MainSingleton.NUI.windowManager.activeWindows[0]);
		Assert.True(GameplayTimeManager.IsGamePaused);
		Assert.True(AudioListener.pause);
		float paused = GameplayTimeManager.GameplayTime;
		Engine.RunFor(1f);
		Assert.Equal(paused, GameplayTimeManager.GameplayTime);

		UICamera.Tap(GameObject.Find("NUI/SettingsPopup/CloseButton"));
		Assert.False(GameplayTimeManager.IsGamePaused);
		Assert.False(AudioListener.pause);
		Engine.RunFrame(Frame);
		Assert.Equal(1f, Time.timeScale);

		// Pausing the application closes the open windows, and resuming brings the settings popup
		// back.
		Engine.SendApplicationPause(true);
		Assert.Empty(MainSingleton.NUI.windowManager.activeWindows);
		Engine.SendApplicationPause(false);
		Assert.IsType<SettingsPopup>(MainSingleton.NUI.windowManager.activeWindows[0]);
	}

	[Fact]
	public void TapjoyPointsGrantGoldAndTheExitPromptPausesUntilCancelled()
	{
		Boot();
		GameObject level = new GameObject("Level");
		level.AddComponent<GameplayTimeManager>();
		Engine.RunFrame(Frame);

		// A points message of "25" leaves the gold at 10 until the next frame, which adds the 25
		// for 35.
		TimeManager.Instance.gameObject.SendMessage("onTapjoyPointsReceived", "25");
		Assert.Equal(10, Player.HardCurrency);
		Engine.RunFrame(Frame);
		Assert.Equal(35, Player.HardCurrency);

		// The exit prompt pauses the game until it is answered; answering false unpauses it.
		TimeManager.Instance.gameObject.SendMessage("ExitPrompt");
		Assert.True(AndroidUtils.Instance.IsExitPromptShown);
		Assert.True(GameplayTimeManager.IsGamePaused);
		AndroidUtils.Instance.AnswerExitPrompt(false);
		Assert.False(GameplayTimeManager.IsGamePaused);
	}
}
