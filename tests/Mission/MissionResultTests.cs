/*
 * Plays the end of r1_story_rifle_1 in three ways: a win with bonuses, a defeat by falling, and a
 * failed objective. Each test checks the final popup's text and the currency, offers and video
 * rewards the outcome sets. It also checks what continue or restart then does, including whether
 * the result survives a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionResultTests : MissionTest
{
	[Fact]
	public void AWonMissionShowsVictoryWithItsBonusesAndPaysAndSavesThem()
	{
		StartMission("r1_story_rifle_1");
		Assert.Equal("R1_Beach", Application.loadedLevelName);
		// Statistics are set before the last blocking completes, so the popup counts 3 headshots
		// and one multikill among the bonuses.
		GameStatistic.SetValue("hp_player", 100);
		GameStatistic.SetValue("killed_human_enemies_headshots", 3);
		GameStatistic.SetValue("multi_kill", 1);
		GameStatistic.SetValue("killed_human_enemies", 7);
		GameMessenger.Send(GameMessenger.Messages.LastBlockingComplete);
		Engine.RunFor(2.5f);

		MissionFinalPopup popup = FinalPopup;
		Assert.Equal("VICTORY", Text(popup, Base + "WingsOfWin/Title"));
		Assert.Equal(new[] { "300", "1" }, new[] { Text(popup, Base + "Rewards/Objectives/Reward1"), Text(popup, Base + "Rewards/Objectives/Reward2") });
		Assert.Equal("HEADSHOT", Text(popup, Base + "Rewards/Bonus1/Name"));
		Assert.Equal("X3", Text(popup, Base + "Rewards/Bonus1/Amount"));
		Assert.Equal("20", Text(popup, Base + "Rewards/Bonus1/Reward"));
		Assert.Equal("MULTIKILL", Text(popup, Base + "Rewards/Bonus2/Name"));
		// The total is 330 soft against 300 for objectives; on the starting 500 the balance
		// becomes 830, and hard currency becomes 11.
		Assert.Equal("330", Text(popup, Base + "Rewards/Total/Reward1"));
		Assert.False(popup.transform.Find(Base + "RestartButton").gameObject.activeSelf);
		Assert.Equal(830, Player.SoftCurrency);
		Assert.Equal(11, Player.HardCurrency);
		Assert.Equal("offer_kar", Player.LastOfferId);

		TapTwice(popup, Base + "ContinueButtonWin");
		Assert.Equal(Loading.MAP_SCENE, Application.loadedLevelName);
		Assert.Equal("grenades_3", Player.GetCVAMissionRewardId());
		int grenades = Player.GrenadesAmount;
		CVAPopup offer = MainSingleton.NUI.windowManager.activeWindows.OfType<CVAPopup>().Single();
		Assert.Equal("WATCH NOW", Text(offer, "All/Button1/Label1"));
		// With no video available, watching gives nothing and the grenade count stays the same.
		Assert.Contains("Ads: no video to show", Console(() => Tap(offer, "All/Button1")));
		Assert.Equal(grenades, Player.GrenadesAmount);
		// A restart reloads from the save folder, so the pass, the balance and the kills must have
		// been saved.
		Restart();
		Assert.True(MainSingleton.LevelProgression.IsMissionPassed("r1_story_rifle_1"));
		Assert.Equal(830, Player.SoftCurrency);
		Assert.Equal(7, Player.NumKilledEnemies);
		Assert.Equal(1, GameStatisticAnalytics.GetMissionCompletedCount(GameAnalytics.KontagentMissionID("R1", "STORY", "r1_story_rifle_1", GameStatisticAnalytics.LastPlayedHeroicMission)));
	}

	[Fact]
	public void ALostMissionShowsDefeatPaysTheLoseRewardAndRestartsForEnergy()
	{
		StartMission("r1_story_rifle_1");
		LevelRoot.CurrentBlocking = new TestBlocking();
		LevelRoot.Instance.CurrentBlockingIndex = 1;
		// The fall happens with a test blocking at index 1, which the recorded death location
		// reflects.
		GameMessenger.Send(GameMessenger.Messages.PlayerFallen);
		Engine.RunFor(3.5f);

		MissionFinalPopup popup = FinalPopup;
		Assert.Equal("DEFEAT", Text(popup, Base + "WingsOfLoose/Title"));
		Assert.Equal("50", Text(popup, Base + "Rewards/Objectives/Reward1"));
		// A lose reward of 50 on the starting 500 gives 550.
		Assert.Equal(550, Player.SoftCurrency);
		Assert.Equal("[Bunker, 2]", GameStatistic.GetValueString("dead_location"));
		Assert.Equal("2", Text(popup, Base + "RestartButton/Label3"));

		// Restart spends the 2 energy on its label, leaving 8, closes the popup and starts
		// gameplay again in the same level.
		TapTwice(popup, Base + "RestartButton");
		Assert.Equal(8, Player.EnergySum);
		Assert.Null(FinalPopup);
		Assert.True(LevelRoot.Exists);
		Assert.True(LevelRoot.IsGameplayStarted);
	}

	[Fact]
	public void AFailedObjectiveOffersAWeaponAndStoresTheMissionVideoRewardOnContinue()
	{
		StartMission("r1_story_rifle_1");
		GameStatistic.SetValue("hp_player", 100);
		// A failed objective ends in defeat too, but it offers the flamer, and continuing stores
		// soft currency as the video reward.
		GameMessenger.Send(GameMessenger.Messages.BlockingFailed);
		Engine.RunFor(2.5f);
		Assert.Equal("DEFEAT", Text(FinalPopup, Base + "WingsOfLoose/Title"));
		Assert.Equal("offer_flamer", Player.LastOfferId);

		TapTwice(FinalPopup, Base + "ContinueButtonLose");
		Assert.Equal("soft", Player.GetCVAMissionRewardId());
		Assert.Equal(Loading.MAP_SCENE, Application.loadedLevelName);
	}
}
