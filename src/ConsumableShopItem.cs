using System.Xml.Serialization;

/// <summary>
/// A pack of count consumables of one type (grenades, medkits, boosts...). Boost and drink items
/// give charges of their value (and seconds).
/// </summary>
[XmlType("consumableItem")]
public class ConsumableShopItem : CommonShopItem
{
	[XmlAttribute("type")]
	public PlayerData.AmountType type;
	[XmlAttribute("count")]
	public int count = 1;
	[XmlAttribute("value")]
	public float value;
	[XmlAttribute("seconds")]
	public float seconds;

	public override string GetShopPrefabPath()
	{
		return "ConsumableShopItemPlate";
	}

	public override string ItemCategoryForAnalytics
	{
		get { return "consumables"; }
	}

	public override void Override(ShopConfigItem other)
	{
		base.Override(other);
		ConsumableShopItem item = other as ConsumableShopItem;
		item.type = type;
		item.count = count;
		item.value = value;
		item.seconds = seconds;
	}

	public override void Give()
	{
		PlayerData player = MainSingleton.PlayerData;
		switch (type)
		{
			case PlayerData.AmountType.GRENADE:
				player.GrenadesAmount += count;
				break;
			case PlayerData.AmountType.MEDKIT:
				player.MedkitsAmount += count;
				break;
			case PlayerData.AmountType.REVIVE:
				player.RevivesAmount += count;
				break;
			case PlayerData.AmountType.CAMPAIGN_UNLOCK:
				player.CampaignsUnlockAmount += count;
				break;
			case PlayerData.AmountType.DAMAGE_BOOST:
				player.ChangeDamageBoostCount(new PowerupExtraDamage(value, seconds), count);
				break;
			case PlayerData.AmountType.AIR_STRIKE:
				player.ChangeAirStrikeCount(new PowerupAirStrike(PlayerHelper.Config.AirStrikeDamage, PlayerHelper.Config.AirStrikeSeconds), count);
				break;
			case PlayerData.AmountType.ENERGY_DRINK:
				player.ChangeEnergyDrinkCount(new PowerupEnergyDrink((int)value), count);
				break;
			case PlayerData.AmountType.ENERGY:
				player.AddEnergy(count, true);
				break;
		}
		GameAnalytics.ReceiveItem(this);
	}

	/// <summary>
	/// Gives the item as a reward offered at a placement (the virtual Give, so kinds that give
	/// otherwise still do).
	/// </summary>
	public void Give(string placement, string adType)
	{
		Give();
	}
}
