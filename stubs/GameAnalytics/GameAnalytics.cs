// Stand-in for the analytics service: each event the game reports is written to the console.
using System;
using UnityEngine;

public static class GameAnalytics
{
	public static void SaveLoadFail(string fileName, Exception exception)
	{
		Debug.Log("GameAnalytics: SaveLoadFail " + fileName + " (" + exception.GetType().Name + ")");
	}
}
