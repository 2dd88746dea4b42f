using UnityEngine;
using Xunit;

public class MysteryBoxPayoutTests : MapTest
{
	[Fact]
	public void ThePayoutShowsTheItemWonAndViewOpensTheShopAtIt()
	{
		Boot();
		string[] ids = { "rifle_kar98", "grenades_3", "suit_ranger_helmet", "box_common" };
		string[] titles = { "YOU'VE EARNED A WEAPON!", "YOU'VE EARNED A CONSUMABLE ITEM!", "YOU'VE EARNED AN ARMOR PART!", "YOU'VE EARNED A MYSTERY BOX!" };
		// Only the first three items have images. The box has no texture, so null is expected.
		string[] images = { "Weapons/rifle_kar98", "Icons/grenade", "Suits/suit_ranger_helmet" };
		for (int i = 0; i < ids.Length; i++)
		{
			CommonShopItem item = Item<CommonShopItem>(ids[i]);
			MysteryBoxPayoutPopup payout = MysteryBoxPayoutPopup.Open();
			payout.Init(item);
			Engine.RunFrame(1f / 30f);
			Assert.Equal(titles[i], Text(payout, "All/Title"));
			Assert.Equal(new[] { "OKAY", "VIEW" }, new[] { Text(payout, "All/Button1/Label1"), Text(payout, "All/Button2/Label1") });
			UITexture image = Find<UITexture>(payout, "All/ShopItemImage/Image");
			Assert.Equal(i < 3 ? images[i] : null, image.mainTexture?.name);
			// Only the weapon image is rotated, to 300 degrees.
			Assert.Equal(i == 0 ? 300f : 0f, image.transform.localEulerAngles.z, 1);
			if (i == 0)
			{
				Assert.Equal("KAR 98", Text(payout, "All/Message"));
				Assert.Equal(new Vector3(693f, 976.5f, 1f), image.transform.localScale);
			}

			// VIEW closes the payout and opens the shop with this item selected.
			Tap(payout, "All/Button2");
			Assert.False(payout.IsOpen);
			Assert.Equal(item.name, Text(MainSingleton.NUI.screen, "SelectedLabel"));
		}
		// OKAY only closes the payout.
		MysteryBoxPayoutPopup okay = MysteryBoxPayoutPopup.Open();
		okay.Init(Item<CommonShopItem>("box_common"));
		Tap(okay, "All/Button1");
		Assert.False(okay.IsOpen);
	}
}
