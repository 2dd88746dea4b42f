// Stand-in for the interstitial ads service: each placement the game asks for is written to the console;
// no ad is shown. The mission is taken as object, since the service knows no game types.
using UnityEngine;

public static class AdvertisingHelper
{
	static void Placement(string name)
	{
		Debug.Log("Ads: placement " + name);
	}

	public static void GameLaunch()
	{
		Placement("GameLaunch");
	}

	public static void MissionWin(object mission)
	{
		Placement("MissionWin");
	}

	public static void MissionFail(object mission)
	{
		Placement("MissionFail");
	}

	public static void BankLaunch()
	{
		Placement("BankLaunch");
	}

	public static void BankClose()
	{
		Placement("BankClose");
	}
}
