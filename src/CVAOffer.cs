/// <summary>
/// A free video reward as offered or earned, for the analytics: the mission it follows, the reward,
/// where it was offered and the ad partner.
/// </summary>
public class CVAOffer
{
	public string missionName;
	public string missionResult;
	public string rewardId;
	public int amount;
	public CVAOfferPlacement placement;
	public AdvertisingPartners partner;

	public CVAOffer(string missionName, string missionResult, string rewardId, int amount, CVAOfferPlacement placement)
		: this(missionName, missionResult, rewardId, amount, placement, VideoAdsHelper.LastAdvertisingPartnerPlayed)
	{
	}

	public CVAOffer(string missionName, string missionResult, string rewardId, int amount, CVAOfferPlacement placement, AdvertisingPartners partner)
	{
		this.missionName = missionName;
		this.missionResult = missionResult;
		this.rewardId = rewardId;
		this.amount = amount;
		this.placement = placement;
		this.partner = partner;
	}

	public override string ToString()
	{
		return string.Join(" ", missionName, missionResult, rewardId, amount, placement, partner);
	}
}
