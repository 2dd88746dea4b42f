/*
 * Covers the missions screen on the map: the region label and its navigation, which mission icons
 * region R1 has, and the info panel for the selected mission. It also covers the fallback to the
 * story once every ladder is passed, the energy block, icon rebuilding after an icon is destroyed,
 * the start button's path through the storyline into the mission scene, and the preload button on
 * a locked region.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionsScreenTests : MapTest
{
	/// <summary>
	/// Path prefix of the info panel shown for an unlocked region.
	/// </summary>
	const string Unlocked = "Right/InfoPanel/Unlocked/";

	/// <summary>
	/// Finds a mission icon under its joint in the current region's map view; GameObject.Find gives
	/// null when that joint has no icon.
	/// </summary>
	static GameObject Icon(string joint)
	{
		return GameObject.Find("Map/MapView/" + RegionsHelper.GetCurrentRegion() + "/Type2/" + joint + "/MapIcon");
	}

	[Fact]
	public void TheScreenShowsTheRegionItsIconsAndTheSelectedMission()
	{
		BootMap();
		MissionsScreen screen = OpenMissions();
		Assert.Equal("R1 NORMANDY", Text(screen, "Up/RegionLabel"));
		Assert.Equal(new[] { "BACK", "PREV", "NEXT" }, new[] { Text(screen, "BackButton/Label"), Text(screen, "Up/PrevButton/Label"), Text(screen, "Up/NextButton/Label") });
		Assert.NotNull(Icon("Story"));
		Assert.NotNull(Icon("LadderRifle"));
		Assert.NotNull(Icon("Heroic"));
		// The flamer ladder and grind joints carry no icon at the start.
		Assert.Null(Icon("LadderFlamer"));
		Assert.Null(Icon("Grind"));

		UICamera.Tap(Icon("LadderRifle"));
		Assert.Equal("SHARPSHOOTER I", Text(screen, Unlocked + "MissionInfo/MissionTitleLabel"));
		UICamera.Tap(Icon("Story"));
		Assert.Equal("BEACHHEAD", Text(screen, Unlocked + "MissionInfo/MissionTitleLabel"));
		Assert.Equal("Objective: TAKE THE BEACH", Text(screen, Unlocked + "MissionInfoLabel"));
		Assert.Equal("1/2", Text(screen, Unlocked + "ProgressLabel"));
		Assert.Equal("300", Text(screen, Unlocked + "Rewards/SC"));
		Assert.Equal("1", Text(screen, Unlocked + "Rewards/HC"));
		// The GC reward row is hidden for this mission rather than shown with zero.
		Assert.False(screen.transform.Find(Unlocked + "Rewards/GC").gameObject.activeSelf);
		Assert.Equal("2", Text(screen, Unlocked + "StartButton/EnergyBlock/EnergyLabel"));
		// The story mission has no recommended power, so the label is disabled.
		Assert.False(Find<UILabel>(screen, Unlocked + "Powers/RecommendedLabel").enabled);

		UICamera.Tap(Icon("LadderRifle"));
		Assert.Equal("SHARPSHOOTER I", Text(screen, Unlocked + "MissionInfo/MissionTitleLabel"));
		Assert.Equal("RECOMMENDED POWER: 150", Text(screen, Unlocked + "Powers/RecommendedLabel"));
		// The weapon power of 100 against a recommended 150 is prefixed with the hard colour as an
		// NGUI colour tag.
		Assert.Equal("WEAPON POWER: " + UIUtil.ToNGUIString(MissionData.HARD_COLOR) + "100", Text(screen, Unlocked + "Powers/WeaponLabel"));

		// Next shows R2 as locked with its unlock rule, while the player's current region stays 1.
		Tap(screen, "Up/NextButton");
		Assert.Equal("R2 ARDENNES", Text(screen, "Up/RegionLabel"));
		Assert.True(screen.transform.Find("Right/InfoPanel/Locked").gameObject.activeSelf);
		Assert.Equal("COMPLETE ALL 5 STARS IN R1 NORMANDY", Text(screen, "Right/InfoPanel/Locked/RegionLockedInfoLabel"));
		Assert.Equal(1, Player.CurrentRegion);
	}

	[Fact]
	public void WithEveryLadderPassedAndGrindLockedTheScreenFallsBackToTheStory()
	{
		BootMap();
		MissionsScreen screen = OpenMissions();
		UICamera.Tap(Icon("LadderRifle"));
		// The rifle ladder is selected, then both rifle ladders and the flamer ladder are passed;
		// Refresh then has no ladder left to show and falls back to the story mission.
		foreach (string mission in new[] { "r1_ladder_rifle_1", "r1_ladder_rifle_2", "r1_ladder_flamer_1" })
		{
			MainSingleton.LevelProgression.AddLevelToList(mission);
		}

		screen.Refresh();

		Assert.Equal("BEACHHEAD", Text(screen, Unlocked + "MissionInfo/MissionTitleLabel"));
	}

	[Fact]
	public void WithEnergyOffTheStartButtonHidesItsEnergyBlock()
	{
		BootMap();
		PlayerHelper.Config.TurnOnEnergy = false;
		MissionsScreen screen = OpenMissions();
		UICamera.Tap(Icon("Story"));

		Assert.False(screen.transform.Find(Unlocked + "StartButton/EnergyBlock").gameObject.activeSelf);
	}

	[Fact]
	public void MapIconsDoNotPileUpWhenOneWasDestroyed()
	{
		BootMap();
		MissionsScreen screen = OpenMissions();
		// After an icon is destroyed at once and the screen is refreshed, each other joint must
		// still hold a single child instead of a second icon.
		Object.DestroyImmediate(Icon("Heroic"));

		screen.Refresh();
		Engine.RunFrame(1f / 30f);

		Assert.Equal(1, GameObject.Find("Map/MapView/R1/Type2/Story").transform.childCount);
		Assert.Equal(1, GameObject.Find("Map/MapView/R1/Type2/LadderRifle").transform.childCount);
	}

	[Fact]
	public void TheBattleButtonBriefsTellsTheStoryLoadsTheMissionAndSpendsItsEnergy()
	{
		BootMap();
		MissionsScreen screen = OpenMissions();
		UICamera.Tap(Icon("Story"));
		Engine.RunFrame(1f / 30f);

		// The start button equips the mission's rifle, switches to the brief view, lowers energy
		// to 8 and opens the storyline popup.
		Tap(screen, Unlocked + "StartButton");

		Assert.Equal("rifle_m1", Player.CurrentWeapon.Id);
		Assert.True(MapFlowScript.IsView(MapFlowScript.TypeView.Brief));
		Assert.Equal(8, Player.EnergySum);
		StorylinePopup story = (StorylinePopup)MainSingleton.NUI.windowManager.activeWindows.Single();
		Assert.Equal("SERGEANT", Text(story, "Speaker"));
		Assert.Equal("CONTINUE", Text(story, "ContinueButton/Label"));
		Assert.True(Storyline.active);
		// Each continue shows the next storyline page; the second page keeps its NGUI colour tags
		// in the text.
		Tap(story, "ContinueButton");
		Engine.RunFrame(1f / 30f);
		Assert.Equal("WE LAND AT DAWN. [ffcc00]KEEP YOUR HEAD DOWN.[-]", Text(story, "Text"));
		Assert.True(story.IsOpen);
		// The last continue ends the storyline and loads the mission scene, which is also recorded
		// as the last played mission.
		Tap(story, "ContinueButton");
		Engine.RunFrame(1f / 30f);

		Assert.False(Storyline.active);
		Assert.Equal("r1_story_rifle_1", Loading.LoadedMission.MissionName);
		Assert.Equal("r1_story_rifle_1", GameStatisticAnalytics.LastPlayedMission.MissionName);
		Assert.Equal("R1_Beach", Application.loadedLevelName);
		Assert.True(Loading.Exists);
	}

	[Fact]
	public void ThePreloadButtonLoadsTheRegionsPacksAndRefreshesTheScreen()
	{
		BootMap();
		MissionsScreen screen = OpenMissions();
		Tap(screen, "Up/NextButton");
		Assert.Equal(1, screen.SelectedRegion);
		// With R2 selected, the player's region is set to 0, so the refresh after preload shows R1
		// again with a different selected objective.
		Player.CurrentRegion = 0;

		// The preload handler is called directly; the captured console shows the proceed click
		// sound.
		Assert.Contains("Sound: " + SoundManager.SOUND_PROCEED_BUTTON_CLICK, Console(() => Find<UIMainButton>(screen, "Right/InfoPanel/Locked/PreloadButton").onClick()));

		Assert.Equal("R1 NORMANDY", Text(screen, "Up/RegionLabel"));
		Assert.Equal("Objective: HIT EVERY TARGET", Text(screen, Unlocked + "MissionInfoLabel"));
	}
}
