// Stand-in for the platform sign-in service (leaderboards, achievements): the player is never signed in.
using UnityEngine;

public static class SocialHelper
{
	public static void TryLogin()
	{
		Debug.Log("Social: sign-in is not available");
	}

	public static bool IsPlayerAuthenticated()
	{
		return false;
	}

	public static void ReportLeaderboardsAndAchievements()
	{
	}
}
