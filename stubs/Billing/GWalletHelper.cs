// Stand-in for the device wallet plugin: this device has no wallet, so it offers no subscriptions.
public static class GWalletHelper
{
	public static bool IsDeviceSupported()
	{
		return false;
	}

	public static bool IsSubscriptionRecommendationAvailable()
	{
		return false;
	}
}
