// Stand-in for the platform achievements service: each unlocked achievement is written to the console.
using UnityEngine;

public static class AchievementsManager
{
	public static void CollectFullArmor()
	{
		Debug.Log("Achievement: CollectFullArmor");
	}

	public static void PurchaseEnergy()
	{
		Debug.Log("Achievement: PurchaseEnergy");
	}

	public static void UseGrenade()
	{
		Debug.Log("Achievement: UseGrenade");
	}
}
