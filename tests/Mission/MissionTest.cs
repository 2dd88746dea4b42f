using System.Linq;
using UnityEngine;

/// <summary>
/// Tests that play a mission scene, loaded from the map as the battle button loads it.
/// </summary>
public abstract class MissionTest : MapTest
{
	protected const string Base = "All/Base/";

	protected static void StartMission(string missionName)
	{
		BootMap();
		Loading.LoadMission(Singleton<MissionsHelper>.Instance.MissionDatas.First(m => m.MissionName == missionName));
		Engine.RunFor(0.2f);
	}

	protected static MissionFinalPopup FinalPopup
	{
		get { return MainSingleton.NUI.windowManager.activeWindows.OfType<MissionFinalPopup>().SingleOrDefault(); }
	}

	/// <summary>
	/// A tap that the popup's running animations take, then the tap that acts.
	/// </summary>
	protected static void TapTwice(Component root, string path)
	{
		Tap(root, path);
		Tap(root, path);
		Engine.RunFor(0.2f);
	}
}
