using System.Xml.Serialization;

/// <summary>
/// A reward of a tier: an amount of a currency, or a shop item; an exclusive one is the event's prize.
/// </summary>
public class VIPEventTierRewardConf : IReward
{
	[XmlAttribute]
	public string tierID;
	[XmlAttribute]
	public RewardType rewardType;
	[XmlAttribute]
	public string rewardId;
	[XmlAttribute]
	public int rewardAmount = 1;
	[XmlAttribute]
	public bool exclusive;

	public RewardType RewardType
	{
		get { return rewardType; }
	}

	public int RewardAmount
	{
		get { return rewardAmount; }
	}

	public string RewardId
	{
		get { return rewardId; }
	}

	public string RewardName
	{
		get { return RewardHelper.GetRewardName(this); }
	}

	public CommonShopItem CommonShopItem
	{
		get { return MainSingleton.ShopData.ShopConfig.FindItemById(rewardId) as CommonShopItem; }
	}
}
