/// <summary>
/// The ad services a video can come from: AdColony's zones, or the VideoAds package's networks.
/// </summary>
public enum AdvertisingPartners
{
	ADCOLONY,
	VIDEOADS
}
