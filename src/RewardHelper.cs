using System.Collections.Generic;
using System.Linq;
using Zenmetor.Localization;

/// <summary>
/// Gives rewards to the player and finds the rewards a pack holds.
/// </summary>
public static class RewardHelper
{
	/// <summary>
	/// The parts of the container, by their order unless keepConfigOrder.
	/// </summary>
	public static List<PackPartShopItem> GetRewardsForContainer(List<PackPartShopItem> parts, string containerId, bool keepConfigOrder)
	{
		List<PackPartShopItem> found = parts.FindAll(p => p.packId == containerId);
		return keepConfigOrder ? found : found.OrderBy(p => p.order ?? 0).ToList();
	}

	/// <summary>
	/// "500 WARCASH" for a currency, "GRENADES x3" for an item.
	/// </summary>
	public static string GetRewardName(IReward reward)
	{
		switch (reward.RewardType)
		{
			case RewardType.SC:
				return reward.RewardAmount + " " + Strings.GetString("WARCASH");
			case RewardType.HC:
				return reward.RewardAmount + " " + Strings.GetString("GOLD");
			case RewardType.GC:
				return reward.RewardAmount + " " + Strings.GetString("GEMS");
			default:
				CommonShopItem item = reward.CommonShopItem;
				string itemName = item != null ? item.name : reward.RewardId;
				return reward.RewardAmount > 1 ? itemName + " x" + reward.RewardAmount : itemName;
		}
	}

	/// <summary>
	/// Adds the currency or gives the item (a consumable once a unit), then saves.
	/// </summary>
	public static void SaveReward(IReward reward)
	{
		PlayerData player = MainSingleton.PlayerData;
		switch (reward.RewardType)
		{
			case RewardType.SC:
				player.AddSoftCurrency(reward.RewardAmount, PlayerData.SCSource.Other, false);
				break;
			case RewardType.HC:
				player.AddHardCurrency(reward.RewardAmount, PlayerData.HCSource.Other, false);
				break;
			case RewardType.GC:
				player.AddGemsCurrency(reward.RewardAmount, PlayerData.GCSource.Other);
				break;
			case RewardType.CONSUMABLE:
				for (int i = 0; i < reward.RewardAmount; i++)
				{
					reward.CommonShopItem.Give();
				}
				break;
			default:
				reward.CommonShopItem.Give();
				break;
		}
		StorageManagerCached.Flush();
	}
}
