/*
 * Checks campaign progression through wins recorded by a helper that updates the statistics before
 * the win. It covers story wins that complete classes and unlock regions, ladder wins that hide
 * the ladder, and grind wins that are counted but never mark a mission passed. Heroic events are
 * checked for schedule, buffs and progress, along with mission rewards with the suit bonus,
 * analytics counters across restarts, and tutorial step order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ProgressionTests : GameTest
{
	/// <summary>
	/// List.Find returns null if no mission has that name.
	/// </summary>
	static MissionData Mission(string name)
	{
		return Singleton<MissionsHelper>.Instance.MissionDatas.Find(m => m.MissionName == name);
	}

	/// <summary>
	/// The statistics must be replaced before UpdateAfterWin runs. The helper returns whether this
	/// was the first win.
	/// </summary>
	static bool Win(MissionData mission)
	{
		bool firstTime;
		MainSingleton.LevelProgression.ReplaceLastProgressionStatistics(mission);
		MainSingleton.LevelProgression.UpdateAfterWin(mission, out firstTime);
		return firstTime;
	}

	[Fact]
	public void WinningStoryLadderAndGrindMissionsMovesTheCampaignOn()
	{
		Boot();
		LevelProgression progression = MainSingleton.LevelProgression;
		Assert.False(progression.IsRegionLocked(0));
		Assert.True(progression.IsRegionLocked(1));
		Assert.True(progression.ShowLadder(WeaponType.RIFLE));
		Assert.False(progression.ShowLadder(WeaponType.FLAMETHROWER));

		Assert.True(Win(Mission("r1_story_rifle_1")));
		Assert.False(Win(Mission("r1_story_rifle_1")));
		Assert.True(progression.LastProgressionStatistics.Victory);
		// After two rifle story wins the rifle story class is complete, and the first unplayed
		// machine gun story is r1_story_mg_1.
		Win(Mission("r1_story_rifle_2"));
		Assert.Equal(2, progression.GetClassProgress(0, MissionClass.STORY, WeaponType.RIFLE));
		Assert.True(progression.IsClassCompleted(MissionClass.STORY, WeaponType.RIFLE));
		Assert.Equal("r1_story_mg_1", progression.GetFirstNotPassedLevel("R1", MissionClass.STORY, WeaponType.MACHINE_GUN).MissionName);
		// The machine gun story win unlocks region 1, giving region 0 a progress of 3.
		Win(Mission("r1_story_mg_1"));
		Assert.False(progression.IsRegionLocked(1));
		Assert.Equal(3, progression.GetRegionProgress(0));

		// Two rifle ladder wins hide the rifle ladder, and marking the machine gun story completed
		// shows the flamethrower ladder.
		Win(Mission("r1_ladder_rifle_1"));
		Win(Mission("r1_ladder_rifle_2"));
		Assert.False(progression.ShowLadder(WeaponType.RIFLE));
		Player.SetMissionCompleted("r1_story_mg_1", true);
		Assert.True(progression.ShowLadder(WeaponType.FLAMETHROWER));

		// Two grind wins count as 2 in the region's grind progress, and the pool maps this grind
		// mission to r1_story_rifle_1, yet it stays unpassed.
		Win(Mission("r1_grind_rifle_1"));
		Win(Mission("r1_grind_rifle_1"));
		LevelProgression.GrindProgress grind = progression.GrindProgressForRegion(0);
		Assert.Equal(2, grind.WinAmount);
		Assert.Equal("r1_story_rifle_1", grind.missionPools.Single(p => p.x == "r1_grind_rifle_1").y);
		Assert.False(progression.IsMissionPassed("r1_grind_rifle_1"));
		StorageManagerCached.Flush();

		Restart();
		Assert.True(MainSingleton.LevelProgression.IsMissionPassed("r1_story_mg_1"));
		// 5 passed levels are 3 story plus 2 ladder wins; grind wins are not counted.
		Assert.Equal(5, MainSingleton.LevelProgression.PassedLevelsCount);
		Assert.Equal(2, MainSingleton.LevelProgression.GrindProgressForRegion(0).WinAmount);
		Assert.Equal(0, GameStatisticAnalytics.LastRegionNumberInProgress);
	}

	[Fact]
	public void HeroicEventsRunOnScheduleWithProgressCountdownAndBuffs()
	{
		Boot();
		LevelProgression progression = MainSingleton.LevelProgression;
		HeroicEventData last = null;
		// Region 1's update yields elite_r2, whose reset ticks equal its stop time.
		Assert.True(progression.HeroicUpdated(1, ref last));
		Assert.Equal("elite_r2", last.HeroicEventID);
		Assert.Equal(last.Stop.Ticks, progression.GetHeroicEventProgressInfo("elite_r2").ticksToReset);

		last = null;
		// The first update for region 0 reports a change and the second reports none.
		Assert.True(progression.HeroicUpdated(0, ref last));
		Assert.False(progression.HeroicUpdated(0, ref last));
		Assert.Equal("daily_r1", progression.GetCurrentHeroicEvent().HeroicEventID);
		Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d$"), progression.GetHeroicEventCounterText());

		MissionData heroic = progression.GetCurrentHeroicMission();
		Assert.Equal("r1_story_rifle_1", heroic.MissionName);
		Assert.Equal(MissionClass.HEROIC_DAILY, heroic.Class);
		// The heroic mission pays 3 hard and 300 soft currency.
		Assert.Equal(3, heroic.RewardHC);
		Assert.Equal(300, heroic.RewardSC());
		Assert.Equal(new[] { "buff_ranger", "buff_kar" }, Player.GetMissingBuffs(heroic).Select(b => b.BuffID));
		// The ranger helmet covers buff_ranger, leaving only buff_kar missing.
		Item<SuitShopItem>("suit_ranger_helmet").Give();
		Assert.Equal(new[] { "buff_kar" }, Player.GetMissingBuffs(heroic).Select(b => b.BuffID));
		// With the helmet's 110 health, the heroic suit bonuses bring health to 115 and damage
		// bonus to 10.
		Player.AddHeroicSuitBonuses(heroic);
		Assert.Equal(10, Player.GetSuitBonus(SuitAttributeType.DAMAGE_BONUS));
		Assert.Equal(115f, Player.MaxHealth);

		// A heroic win advances the event's progress to 1 and its next mission, but does not pass
		// the underlying story mission.
		Win(heroic);
		Assert.Equal(1, progression.GetCurrentHeroicEventProgress());
		Assert.Equal("r1_story_mg_1", progression.GetCurrentHeroicMission().MissionName);
		Assert.False(progression.IsMissionPassed("r1_story_rifle_1"));
		Assert.Equal(0, GameStatisticAnalytics.LastRegionNumberInProgressForLadder);
	}

	[Fact]
	public void MissionRewardsAreAddedWithTheSuitBonus()
	{
		Boot();
		Item<SuitShopItem>("suit_ranger").Give();
		LevelEarnedRewards rewards = new LevelEarnedRewards();

		// The first-time machine gun story win adds 540 soft, which is 1.2 times the 450 shown in
		// its text, plus 1 gem.
		rewards.AddForMission(Mission("r1_story_mg_1"), true);
		Assert.Equal(500 + 540, Player.SoftCurrency);
		Assert.Equal(1, Player.GemsCurrency);
		// A repeat win of the rifle story adds 60 soft.
		rewards.AddForMission(Mission("r1_story_rifle_1"), false);
		Assert.Equal(1040 + 60, Player.SoftCurrency);
		// The region 2 story win adds 2 hard currency.
		rewards.AddForMission(Mission("r2_story_rifle_1"), true);
		Assert.Equal(10 + 2, Player.HardCurrency);
		Assert.Contains("SC Reward: 450", rewards.GetText(Mission("r1_story_mg_1"), true));
	}

	[Fact]
	public void LastingCountersAreKeptInTheSave()
	{
		Boot();
		// Completed counts add up: 1 + 2 = 3.
		GameStatisticAnalytics.AddMissionCompletedCount("r1_story_rifle_1", 1);
		GameStatisticAnalytics.AddMissionCompletedCount("r1_story_rifle_1", 2);
		GameStatisticAnalytics.AddMissionStartedCount("r1_story_rifle_1", 4);
		GameStatisticAnalytics.LastPlayedMission = Mission("r1_story_mg_1");
		GameStatisticAnalytics.LastRegionNumberInProgress = 1;
		GameStatisticAnalytics.IncreaseSessionNumber();
		GameStatisticAnalytics.IncreaseSessionNumber();

		Restart();
		Assert.Equal(3, GameStatisticAnalytics.GetMissionCompletedCount("r1_story_rifle_1"));
		Assert.Equal(4, GameStatisticAnalytics.GetMissionStartedCount("r1_story_rifle_1"));
		Assert.Equal("r1_story_mg_1", GameStatisticAnalytics.LastPlayedMission.MissionName);
		Assert.Equal(1, GameStatisticAnalytics.LastRegionNumberInProgress);
		Assert.Equal(1, GameStatisticAnalytics.SessionNumber);
	}

	[Fact]
	public void TutorialStepsFollowTheirOrder()
	{
		Boot();
		// Step order is TANK_IS_DESTROYED, then VICTORY, then TAPS_CONTINUE.
		Assert.Equal("TANK_IS_DESTROYED", TutorialSteps.GetPreviousStep("VICTORY"));
		Assert.Equal("TAPS_CONTINUE", TutorialSteps.GetNexStep("VICTORY"));
		Assert.False(TutorialSteps.IsStepCompleted(TutorialSteps.TutorialStarted));
		// Setting the current step to VICTORY marks it and earlier steps such as TAPS_STAND_UP as
		// completed, but not later ones.
		GameStatisticAnalytics.TutorialStepName = "VICTORY";
		Assert.True(TutorialSteps.IsStepCompleted("TAPS_STAND_UP"));
		Assert.True(TutorialSteps.IsStepCompleted("VICTORY"));
		Assert.False(TutorialSteps.IsStepCompleted("TAPS_CONTINUE"));
		Assert.True(TutorialSteps.IsPreviousStepCompleted("TAPS_CONTINUE"));
		Assert.False(TutorialRoot.IsMainCompleted());
	}
}
