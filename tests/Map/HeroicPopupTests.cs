/*
 * Drives the daily heroics popup on the map. It opens the popup from its map icon and reads its
 * slots, box previews, counter, timer and rules page. It then starts the heroic's mission twice
 * through the recommendations popup: first going to the store and back, then going into battle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroicPopupTests : MapTest
{
	/// <summary>
	/// Taps the heroic icon of region R1 and runs a frame so the popup opens; Single fails the test
	/// if not exactly one heroic popup is open.
	/// </summary>
	static HeroicPopup OpenHeroic()
	{
		UICamera.Tap(GameObject.Find("Map/MapView/R1/Type2/Heroic/MapIcon"));
		Engine.RunFrame(1f / 30f);
		return MainSingleton.NUI.windowManager.activeWindows.OfType<HeroicPopup>().Single();
	}

	/// <summary>
	/// Reads the name of the texture in a box item's preview, which tells which item the box shows.
	/// </summary>
	static string Preview(HeroicPopup popup, string item)
	{
		return Find<ShopItemImage>(popup, item + "/Local/Panel2/ShopItemImage").itemImage.mainTexture.name;
	}

	[Fact]
	public void ThePopupShowsTheEventAndStartsItsMissionThroughTheMissingBuffs()
	{
		BootMap();
		MissionsScreen screen = OpenMissions();
		HeroicPopup popup = OpenHeroic();
		const string Slot = "Unlocked/Draggable/List/HeroicPopupSlot";

		Assert.Equal("DAILY HEROICS", Text(popup, "Unlocked/FrontTitle/Title1"));
		Assert.Equal(2, popup.GetComponentsInChildren<HeroicPopupSlot>().Length);
		Assert.Equal("COMMON BOX", Text(popup, Slot + "/MysteryBoxItem/Local/Panel1/Name"));
		Assert.Equal("Weapons/rifle_kar98", Preview(popup, Slot + "/MysteryBoxItem"));
		Assert.Equal("Suits/suit_ranger_helmet", Preview(popup, "RightPanel/MysteryBoxItem2"));
		Assert.Equal("x2", Text(popup, "RightPanel/LastCount"));
		Assert.Matches("^[0-9]{2}$", Text(popup, "Unlocked/Timer/Minutes"));
		Assert.False(popup.transform.Find("Unlocked/Dots").gameObject.activeSelf);
		Tap(popup, "RightPanel/ButtonRules");
		Assert.True(popup.transform.Find("Rules").gameObject.activeSelf);
		Assert.Equal("ONE MISSION AFTER ANOTHER", Text(popup, "Rules/SimpleScroll/List/Items/Label2"));
		Tap(popup, "Rules/ButtonBack");

		// Closing and reopening must keep the same preview in the first slot.
		popup.Close();
		popup = OpenHeroic();
		Assert.Equal("Weapons/rifle_kar98", Preview(popup, Slot + "/MysteryBoxItem"));

		// The first pass leaves the buffs popup for the store and comes back; the second pass
		// starts the battle.
		for (int start = 0; start < 2; start++)
		{
			Engine.RunFrame(1f / 30f);
			Tap(popup, "RightPanel/StartButton");
			Engine.RunFrame(1f / 30f);
			HeroicRecommendationsPopup buffs = MainSingleton.NUI.windowManager.activeWindows.OfType<HeroicRecommendationsPopup>().Single();
			// Starting also selects the heroic's mission on the missions screen behind the popup.
			Assert.Equal("BEACHHEAD", Text(screen, "Right/InfoPanel/Unlocked/MissionInfo/MissionTitleLabel"));
			Assert.Equal(2, buffs.GetComponentsInChildren<PackShopItemContentPlate>().Length);
			if (start == 0)
			{
				Tap(buffs, "ButtonStore");
				Assert.Equal("RANGER SUIT", Text(MainSingleton.NUI.screen, "SelectedLabel"));
				Tap(MainSingleton.NUI.screen, "BackButton");
				// After the store's back button, the missions screen is the only open window, so
				// it is fetched again.
				screen = (MissionsScreen)MainSingleton.NUI.windowManager.activeWindows.Single();
				Engine.RunFrame(1f / 30f);
				// Returning from the store must leave exactly three map icons.
				Assert.Equal(3, GameObject.Find("Map").GetComponentsInChildren<MapIcon>().Length);
				popup = OpenHeroic();
			}
			else
			{
				// Battle from the buffs popup switches the map to the brief view.
				Tap(buffs, "ButtonBattle");
				Assert.True(MapFlowScript.IsView(MapFlowScript.TypeView.Brief));
			}
		}
	}
}
