// Stand-in for the HelpShift support SDK: opening support for a player is written to the console.
using UnityEngine;

public static class HelpShiftHelper
{
	public static void Open(string playerId)
	{
		Debug.Log("Support: opened for player " + playerId);
	}
}
