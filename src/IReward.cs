/// <summary>
/// A reward: an amount of a currency, or a shop item (consumable, weapon, suit piece, pack).
/// </summary>
public interface IReward
{
	RewardType RewardType { get; }

	int RewardAmount { get; }

	string RewardId { get; }

	string RewardName { get; }

	CommonShopItem CommonShopItem { get; }
}
