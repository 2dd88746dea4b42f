using System.Xml.Serialization;
using Zenmetor.Localization;

/// <summary>
/// What a pack gives: an amount of a currency, or of a shop item (rewardId).
/// </summary>
[XmlType("packPartItem")]
public class PackPartShopItem : ShopConfigItem, IReward
{
	[XmlAttribute("packId")]
	public string packId;
	[XmlAttribute("rewardType")]
	public RewardType? rewardType;
	[XmlAttribute("rewardId")]
	public string rewardId;
	[XmlAttribute("rewardAmount")]
	public int? rewardAmount;
	[XmlAttribute("order")]
	public int? order;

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

	public string RewardName
	{
		get { return name; }
	}

	public CommonShopItem CommonShopItem
	{
		get { return MainSingleton.ShopData.ShopConfig.FindItemById(rewardId) as CommonShopItem; }
	}

	/// <summary>
	/// "500 WARCASH" for a currency, "GRENADES x3" for an item.
	/// </summary>
	public override string name
	{
		get { return RewardHelper.GetRewardName(this); }
	}

	/// <summary>
	/// Gives the part to the player as bought in the pack.
	/// </summary>
	public void Give(string packId, string source)
	{
		RewardHelper.SaveReward(this);
	}
}
