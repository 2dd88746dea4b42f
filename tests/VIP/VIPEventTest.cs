using System.Linq;
using UnityEngine;

/// <summary>
/// Spending event tests, on the map's home screen.
/// </summary>
public abstract class VIPEventTest : MapTest
{
	protected static HomeScreen Home
	{
		get { return MainSingleton.NUI.GetComponentInChildren<HomeScreen>(true); }
	}

	protected static T Window<T>() where T : NUIWindow
	{
		return MainSingleton.NUI.windowManager.activeWindows.OfType<T>().SingleOrDefault();
	}

	/// <summary>
	/// The map with the veteran event's mission passed.
	/// </summary>
	protected static void BootVeteran()
	{
		Boot();
		MainSingleton.LevelProgression.AddLevelToList("r1_story_rifle_1");
		BuildMap();
	}

	protected static void ReopenHome()
	{
		MapFlowScript.GoToView(MapFlowScript.TypeView.Map);
		MapFlowScript.GoToView(MapFlowScript.TypeView.Store);
		Engine.RunFrame(1f / 30f);
	}

	protected static void Spend(int amount)
	{
		MainSingleton.PlayerData.AddHardCurrency(amount, PlayerData.HCSource.Cheats);
		MainSingleton.PlayerData.ReduceHardCurrency(amount);
		Engine.RunFrame(1f / 30f);
	}
}
