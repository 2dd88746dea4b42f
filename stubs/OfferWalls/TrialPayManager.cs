// Stand-in for the TrialPay offer wall SDK: it is turned on, its interface never opens here, and asking
// it for free gold is written to the console.
using UnityEngine;

public static class TrialPayManager
{
	public static bool IsInterfaceOpen
	{
		get { return false; }
	}

	public static bool IsTurnedOn
	{
		get { return true; }
	}

	public static void GetFreeGold()
	{
		Debug.Log("Offer wall: free gold offers asked for");
	}
}
