/*
 * Checks the weapon recommendation row on the missions screen. It covers which weapon-type buttons
 * show and their background colour and power for the mission's difficulty. It also covers the tip
 * button, which leads to the upgrade screen, swaps to a stronger owned weapon, or opens the store
 * on the needed weapon type.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RecommendationTests : MapTest
{
	const string Weapons = "Right/InfoPanel/Unlocked/Recommendations/";

	/// <summary>
	/// Same lookup as in the missions screen tests; null when the joint has no icon.
	/// </summary>
	static GameObject Icon(string joint)
	{
		return GameObject.Find("Map/MapView/" + RegionsHelper.GetCurrentRegion() + "/Type2/" + joint + "/MapIcon");
	}

	[Fact]
	public void WeaponButtonsAreColouredByDifficultyAndTheirTipActs()
	{
		BootMap();
		MissionsScreen screen = OpenMissions();
		UICamera.Tap(Icon("LadderRifle"));
		MissionWeapon rifle = Find<MissionWeapon>(screen, Weapons + "WeaponType/WeaponButton2");
		Assert.True(rifle.gameObject.activeSelf);
		Assert.False(Find<MissionWeapon>(screen, Weapons + "WeaponType/WeaponButton1").gameObject.activeSelf);
		// With the starting M1 at power 100, the rifle button takes the hard colour and the tip
		// offers an upgrade.
		Assert.Equal(MissionData.HARD_COLOR, Find<UISprite>(rifle, "Background").color);
		Assert.Equal("100", Text(rifle, "Label"));
		Assert.Equal("UPGRADE", Text(screen, Weapons + "Tip/Button/Label"));

		Tap(screen, Weapons + "Tip/Button");
		Assert.IsType<UpgradeScreen>(MainSingleton.NUI.screen);
		Assert.Equal("rifle_m1", Player.CurrentWeapon.Id);

		// After the first ladder is passed, the second ladder is impossible for the equipped M1
		// even though a KAR 98 is owned, so the tip offers a swap.
		MainSingleton.LevelProgression.AddLevelToList("r1_ladder_rifle_1");
		Item<WeaponShopItem>("rifle_kar98").Give();
		Item<WeaponShopItem>("rifle_m1").Equip();
		screen = OpenMissions();
		UICamera.Tap(Icon("LadderRifle"));
		Assert.Equal("SHARPSHOOTER II", Text(screen, "Right/InfoPanel/Unlocked/MissionInfo/MissionTitleLabel"));
		Assert.Equal(MissionData.IMPOSSIBLE_UP_COLOR, Find<UISprite>(screen, Weapons + "WeaponType/WeaponButton2/Background").color);
		Assert.Equal("Swap", Text(screen, Weapons + "Tip/Button/Label"));
		// Swap equips the KAR 98 for the rifle type, and the button's power rises to 180.
		Tap(screen, Weapons + "Tip/Button");
		Assert.Equal("rifle_kar98", Player.GetWeaponDataForType(WeaponType.RIFLE).Id);
		Assert.Equal("180", Text(screen, Weapons + "WeaponType/WeaponButton2/Label"));
	}

	[Fact]
	public void ATrialWeaponsTipOffersAWeaponOfTheBlockingsType()
	{
		BootMap();
		// Three R1 story missions are marked passed so that R2's story mission THE FOREST can be
		// selected.
		foreach (string mission in new[] { "r1_story_rifle_1", "r1_story_rifle_2", "r1_story_mg_1" })
		{
			MainSingleton.LevelProgression.AddLevelToList(mission);
		}
		MissionsScreen screen = OpenMissions();
		Tap(screen, "Up/NextButton");
		UICamera.Tap(Icon("Story"));
		Assert.Equal("THE FOREST", Text(screen, "Right/InfoPanel/Unlocked/MissionInfo/MissionTitleLabel"));

		// Tapping the first weapon button sends its tip to the store, which opens on the machine
		// gun group with the Browning selected.
		UICamera.Tap(screen.transform.Find(Weapons + "WeaponType/WeaponButton1").gameObject);
		Assert.Equal("Store", Text(screen, Weapons + "Tip/Button/Label"));
		Tap(screen, Weapons + "Tip/Button");

		ShopScreen shop = (ShopScreen)MainSingleton.NUI.screen;
		Assert.Equal("machineguns", ShopScreen.lastGroupName);
		Assert.Equal("BROWNING", Text(shop, "SelectedLabel"));
	}
}
