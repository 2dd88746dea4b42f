// Stand-in for the Tapjoy offer wall SDK: clearing the points the game has granted is written to the console.
using UnityEngine;

public static class Tapjoy
{
	public static void ClearPoints()
	{
		Debug.Log("Tapjoy: points cleared");
	}
}
