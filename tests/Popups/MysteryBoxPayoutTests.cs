using UnityEngine;
using Xunit;

public class MysteryBoxPayoutTests : MapTest
{
	[Fact]
	public void ThePayoutShowsTheItemWonAndViewOpensTheShopAtIt()
	{
		Boot();
		string[] ids = { "grenades_3", "rifle_kar98", "suit_ranger_helmet", "box_common" };
		string[] titles = { "YOU'VE EARNED A CONSUMABLE ITEM!", "YOU'VE EARNED A WEAPON!", "YOU'VE EARNED AN ARMOR PART!", "YOU'VE EARNED AN ARMOR PART!" };
		string[] images = { "Icons/grenade", "Weapons/rifle_kar98", "Suits/suit_ranger_helmet", "Suits/suit_ranger_helmet" };
		for (int i = 0; i < ids.Length; i++)
		{
			CommonShopItem item = Item<CommonShopItem>(ids[i]);
			MysteryBoxPayoutPopup payout = MysteryBoxPayoutPopup.Open();
			payout.Init(item);
			Assert.Equal(titles[i], Text(payout, "All/Title"));
			Assert.Equal(images[i], Find<ShopItemImage>(payout, "All/ShopItemImage").itemImage.mainTexture.name);
			if (i == 1)
			{
				Assert.Equal("KAR 98", Text(payout, "All/Message"));
				Assert.Equal(new Vector3(693f, 976.5f, 1f), Find<UITexture>(payout, "All/ShopItemImage/Image").transform.localScale);
			}

			Tap(payout, "All/Button2");
			Assert.False(payout.IsOpen);
			Assert.Equal(item.name, Text(MainSingleton.NUI.screen, "SelectedLabel"));
		}
	}
}
