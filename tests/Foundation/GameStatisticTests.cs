/*
 * Checks that statistics accumulate, read as defaults when unset, and that Reset clears all but
 * the tutorial keys.
 */
using Xunit;

public class GameStatisticTests : GameTest
{
	[Fact]
	public void ValuesAddUpAndResetKeepsTutorialKeys()
	{
		GameStatistic.Reset();
		// AddValue accumulates, 2 + 3 = 5; an unset key reads as 0 through GetValueInt but null
		// through GetValue.
		GameStatistic.AddValue(GameStatistic.ENEMY_KILL, 2);
		GameStatistic.AddValue(GameStatistic.ENEMY_KILL, 3);
		GameStatistic.SetValue(GameStatistic.MISSION_NAME, "r1_m1");
		GameStatistic.SetValue(GameStatistic.TUTORIAL_SHOP_COMPLETE, true);

		Assert.Equal(5, GameStatistic.GetValueInt(GameStatistic.ENEMY_KILL));
		Assert.Equal("r1_m1", GameStatistic.GetValueString(GameStatistic.MISSION_NAME));
		Assert.Equal(0, GameStatistic.GetValueInt(GameStatistic.KILLED_TANKS));
		Assert.Null(GameStatistic.GetValue(GameStatistic.KILLED_TANKS));

		// After Reset, cleared keys read as null or an empty string, while the tutorial flag stays
		// true.
		GameStatistic.Reset();

		Assert.Null(GameStatistic.GetValue(GameStatistic.ENEMY_KILL));
		Assert.Equal(string.Empty, GameStatistic.GetValueString(GameStatistic.MISSION_NAME));
		Assert.True(GameStatistic.GetValueBool(GameStatistic.TUTORIAL_SHOP_COMPLETE));
	}
}
