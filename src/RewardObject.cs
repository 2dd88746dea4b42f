/// <summary>
/// A reward an ad or offer wall pays out: an amount of a currency.
/// </summary>
public class RewardObject
{
	public RewardType RewardType;
	public int BaseRewardAmount;
}
