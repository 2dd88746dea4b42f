/*
 * Follows the map scene from its build to its use. A booted game builds the scene, reports loading
 * progress, sends the level-root-ready message once, creates its screens and opens the chosen
 * start view; views are then switched and the scene is destroyed and rebuilt. A second test
 * captures console output to see sign-in and ad placements on start, on resuming from pause and
 * after a won mission.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapFlowTests : MapTest
{
	/// <summary>
	/// Counts deliveries of Init_LevelRootReady; its handler has no caller here and is reached only
	/// through the subscription.
	/// </summary>
	class ReadyListener
	{
		public int Count;

		void OnInit_LevelRootReady()
		{
			Count++;
		}
	}

	[Fact]
	public void TheMapBootsItsViewsAndSwitchesBetweenThem()
	{
		// The start view is set before boot and build, so the scene opens on the store view with
		// the home screen showing.
		MapFlowScript.SetViewToGoOnStart(MapFlowScript.TypeView.Store);
		Boot();
		ReadyListener ready = new ReadyListener();
		GameMessenger.Subscribe(GameMessenger.Messages.Init_LevelRootReady, ready);
		Program.BuildScene(Loading.MAP_SCENE);
		GameObject map = GameObject.Find("Map");
		Assert.NotNull(map.GetComponent<MapComponents>());
		// Right after the build, progress is at most one half; half a second of frames brings it
		// to 1.
		Assert.InRange(Loading.GetInitializationProgressDelegate(), 0f, 0.5f);
		Engine.RunFor(0.5f);

		Assert.Equal(1f, Loading.GetInitializationProgressDelegate());
		Assert.Equal(1, ready.Count);
		Assert.NotNull(map.transform.Find("BriefView").GetComponent<BriefView>());
		// Every screen the map uses must already be created, not only the one on display.
		foreach (System.Type screen in new[] { typeof(MissionsScreen), typeof(ShopScreen), typeof(HomeScreen), typeof(UpgradeScreen), typeof(HeroicPopup) })
		{
			Assert.True(MainSingleton.NUI.elementManager.ElementCreated(screen));
		}
		Assert.IsType<HomeScreen>(MainSingleton.NUI.windowManager.activeWindows.Single());
		Assert.True(MapFlowScript.IsView(MapFlowScript.TypeView.Store));

		MapFlowScript.GoToView(MapFlowScript.TypeView.Map);
		Assert.IsType<MissionsScreen>(MainSingleton.NUI.windowManager.activeWindows.Single());
		MapFlowScript.GoToView(MapFlowScript.TypeView.Brief);
		Assert.Empty(MainSingleton.NUI.windowManager.activeWindows);
		Assert.True(MapFlowScript.IsView(MapFlowScript.TypeView.Brief));
		// Going to the rifles with an item opens the shop on the rifles group with that item
		// selected; one more frame fills the grid with three plates.
		MapFlowScript.GoToView(MapFlowScript.TypeView.RiflesFromMap, Item<WeaponShopItem>("rifle_kar98"));
		ShopScreen shop = (ShopScreen)MainSingleton.NUI.windowManager.activeWindows.Single();
		Assert.Equal("rifles", ShopScreen.lastGroupName);
		Assert.Equal("KAR 98", Text(shop, "SelectedLabel"));
		Engine.RunFrame(1f / 30f);
		Assert.Equal(3, shop.GetComponentsInChildren<CommonShopItemPlate>().Length);
		Assert.False(MapFlowScript.IsView(MapFlowScript.TypeView.Brief));
		Tap(shop, "BackButton");
		Assert.IsType<MissionsScreen>(MainSingleton.NUI.windowManager.activeWindows.Single());

		// The map is destroyed and built again with the map view as the start, so this time the
		// missions screen must open.
		MapFlowScript.SetViewToGoOnStart(MapFlowScript.TypeView.Map);
		Object.Destroy(map);
		Engine.RunFrame(1f / 30f);
		Program.BuildScene(Loading.MAP_SCENE);
		Engine.RunFor(0.5f);
		Assert.IsType<MissionsScreen>(MainSingleton.NUI.screen);
		Assert.True(MainSingleton.NUI.screen.IsOpen);
	}

	[Fact]
	public void MapAdsAndSignInRunOnStartAndOnReturningToTheApp()
	{
		MapFlowScript.SetViewToGoOnStart(MapFlowScript.TypeView.Store);
		Boot();
		GameStatisticAnalytics.TutorialStepName = TutorialSteps.TutorialCompleted;
		string start = Console(() =>
		{
			Program.BuildScene(Loading.MAP_SCENE);
			Engine.RunFor(0.5f);
		});
		Assert.Contains("Social: sign-in is not available", start);
		Assert.Contains("Ads: placement GameLaunch", Console(() =>
		{
			// A pause and a resume count as a return to the app and ask again for the GameLaunch
			// placement.
			Engine.SendApplicationPause(true);
			Engine.SendApplicationPause(false);
			Engine.RunFrame(1f / 30f);
		}));

		// A mission is loaded and marked won, so going back to the map asks for MissionWin instead
		// of GameLaunch and records that a placement was shown.
		Loading.LoadMission(Singleton<MissionsHelper>.Instance.MissionDatas[0]);
		Engine.RunFor(0.1f);
		MainSingleton.LevelProgression.LastProgressionStatistics.Victory = true;
		string back = Console(() =>
		{
			Loading.LoadSceneAfterLevelFinished();
			Engine.RunFor(2f);
		});
		Assert.DoesNotContain("GameLaunch", back);
		Assert.Contains("Ads: placement MissionWin", back);
		Assert.True(MainSingleton.LevelProgression.LastProgressionStatistics.PlacementShown);
		Assert.Equal(AnnoyingPopupsHelper.CVADialogState.UNAVAILABLE, AnnoyingPopupsHelper.CVADlgState);
	}
}
