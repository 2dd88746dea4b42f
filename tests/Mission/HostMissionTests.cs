/*
 * Plays a heroic mission from start to finish through the host's command lines: boot, clicks by
 * scene path, runs of frames and a sent win condition, with the console captured. The test passes
 * if no click misses its target, no system exception is printed, and the map comes back with THE
 * BUNKER selected.
 */
using UnityEngine;
using Xunit;

public class HostMissionTests : MapTest
{
	[Fact]
	public void ThroughTheHostAHeroicMissionIsWonAndTheMapComesBackOnTheNextOnesTrack()
	{
		MapFlowScript.SetViewToGoOnStart(MapFlowScript.TypeView.Store);
		string output = Console(() =>
		{
			Program.Boot(new string[0]);
			// The final popup's continue is clicked twice, because its running animations take the
			// first click.
			foreach (string line in new[] { "frames 20", "click NUI/HomeScreen/BattleButton", "click Map/MapView/R1/Type2/Heroic/MapIcon", "frames 2",
				"click NUI/HeroicPopup/RightPanel/StartButton", "frames 2", "click NUI/HeroicRecommendationsPopup/ButtonBattle", "frames 2",
				"click NUI/StorylinePopup/ContinueButton", "click NUI/StorylinePopup/ContinueButton", "frames 5", "send ConditionMet MissionWin", "frames 80",
				"click NUI/MissionFinalPopup/All/Base/ContinueButtonWin", "click NUI/MissionFinalPopup/All/Base/ContinueButtonWin", "frames 40" })
			{
				Program.Execute(line);
			}
		});
		Assert.DoesNotContain("Nothing to click", output);
		Assert.DoesNotContain("Exception: System", output);
		Assert.Equal(Loading.MAP_SCENE, Application.loadedLevelName);
		Assert.False(Loading.Exists);
		Assert.Equal("THE BUNKER", Find<UILabel>(MainSingleton.NUI.screen, "Right/InfoPanel/Unlocked/MissionInfo/MissionTitleLabel").text);
	}
}
