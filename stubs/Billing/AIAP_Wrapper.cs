// Stand-in for the billing SDK's wallet: the device wallet's notices are written to the console.
using UnityEngine;

public class AIAP_Wrapper
{
	static readonly AIAP_Wrapper s_Instance = new AIAP_Wrapper();

	public static AIAP_Wrapper Instance
	{
		get { return s_Instance; }
	}

	public void onGWalletBalanceChanged()
	{
		Debug.Log("Billing: wallet balance changed");
	}

	public void onGWalletSubscriptionRecommendationsChanged()
	{
		Debug.Log("Billing: wallet subscription recommendations changed");
	}
}
