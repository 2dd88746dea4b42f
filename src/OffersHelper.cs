/// <summary>
/// The weapon discount offers config.
/// </summary>
public static class OffersHelper
{
	private static OffersConfig _config;

	public static OffersConfig Config
	{
		get { return _config ?? (_config = Utils.DeserializeObject<OffersConfig>("Assets/Configs/XML/Offers.xml")); }
	}
}
