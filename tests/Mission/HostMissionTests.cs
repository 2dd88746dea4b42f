using UnityEngine;
using Xunit;

public class HostMissionTests : MapTest
{
	[Fact]
	public void ThroughTheHostAMissionIsPlayedToItsResultAndBackToTheMapWithTheReward()
	{
		MapFlowScript.SetViewToGoOnStart(MapFlowScript.TypeView.Store);
		string output = Console(() =>
		{
			Program.Boot(new string[0]);
			foreach (string line in new[] { "frames 20", "click NUI/HomeScreen/BattleButton", "click Map/MapView/R1/Type2/Story/MapIcon",
				"click NUI/MissionsScreen/Right/InfoPanel/Unlocked/StartButton", "click NUI/StorylinePopup/ContinueButton",
				"click NUI/StorylinePopup/ContinueButton", "frames 5", "send ConditionMet MissionWin", "frames 80",
				"click NUI/MissionFinalPopup/All/Base/ContinueButtonWin", "click NUI/MissionFinalPopup/All/Base/ContinueButtonWin", "frames 20" })
			{
				Program.Execute(line);
			}
		});
		Assert.DoesNotContain("Nothing to click", output);
		Assert.Contains("Sound: MissionComplete", output);
		Assert.Equal(Loading.MAP_SCENE, Application.loadedLevelName);
		Assert.Equal(800, Player.SoftCurrency);
		Assert.Equal(8, Player.EnergySum);
	}
}
