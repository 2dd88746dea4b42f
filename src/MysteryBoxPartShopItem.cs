using System.Xml.Serialization;
using Zenmetor.Localization;

/// <summary>
/// A reward a mystery box can give: a currency amount or a shop item, with its chance weight.
/// </summary>
[XmlType("mysteryBoxPartItem")]
public class MysteryBoxPartShopItem : ShopConfigItem, IReward
{
	[XmlAttribute("boxId")]
	public string boxId;
	[XmlAttribute("featured")]
	public bool? featured;
	[XmlAttribute("rewardWeight")]
	public int rewardWeight;
	[XmlAttribute("rewardType")]
	public RewardType? rewardType;
	[XmlAttribute("rewardId")]
	public string rewardId;
	[XmlAttribute("rewardAmount")]
	public int? rewardAmount;

	public bool IsFeatured()
	{
		return featured ?? false;
	}

	public RewardType RewardType
	{
		get { return rewardType ?? RewardType.CONSUMABLE; }
	}

	public int RewardAmount
	{
		get { return rewardAmount ?? 1; }
	}

	public string RewardId
	{
		get { return rewardId; }
	}

	public CommonShopItem CommonShopItem
	{
		get { return rewardId == null ? null : MainSingleton.ShopData.ShopConfig.FindItemById(rewardId) as CommonShopItem; }
	}

	/// <summary>
	/// "500 WARCASH" for a currency, the item's name otherwise.
	/// </summary>
	public string RewardName
	{
		get
		{
			switch (RewardType)
			{
				case RewardType.SC:
					return RewardAmount + " " + Strings.GetString("WARCASH");
				case RewardType.HC:
					return RewardAmount + " " + Strings.GetString("GOLD");
				case RewardType.GC:
					return RewardAmount + " " + Strings.GetString("GEMS");
				default:
					return CommonShopItem != null ? CommonShopItem.name : string.Empty;
			}
		}
	}
}
