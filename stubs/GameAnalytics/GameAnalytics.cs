// Stand-in for the analytics service: each event the game reports is written to the console.
// Game objects are taken as object, since the service knows no game types.
using System;
using UnityEngine;

public static class GameAnalytics
{
	static void Report(string name, params object[] values)
	{
		Debug.Log("GameAnalytics: " + name + " " + string.Join(" ", values));
	}

	public static void SaveLoadFail(string fileName, Exception exception)
	{
		Report("SaveLoadFail", fileName, "(" + exception.GetType().Name + ")");
	}

	public static void ReceiveSC(int amount, string source, string sourceType)
	{
		Report("ReceiveSC", amount, source, sourceType);
	}

	public static void ReceiveHC(int amount, string source, string sourceType)
	{
		Report("ReceiveHC", amount, source, sourceType);
	}

	public static void ReceiveGC(int amount, string source, string sourceType)
	{
		Report("ReceiveGC", amount, source, sourceType);
	}

	public static void SinkSC(int amount, string itemId, string itemName, string itemType)
	{
		Report("SinkSC", amount, itemId, itemName, itemType);
	}

	public static void SinkHC(int amount, string itemId, string itemName, string itemType)
	{
		Report("SinkHC", amount, itemId, itemName, itemType);
	}

	public static void SinkGC(int amount, string itemId, string itemName, string itemType)
	{
		Report("SinkGC", amount, itemId, itemName, itemType);
	}

	public static void ReceiveItem(object item)
	{
		Report("ReceiveItem", item);
	}

	public static void RecievedMysteryBoxReward(string boxId, string rewardId, int amount)
	{
		Report("RecievedMysteryBoxReward", boxId, rewardId, amount);
	}

	public static void TutorialStepCompleted(string step)
	{
		Report("TutorialStepCompleted", step);
	}

	/// <summary>
	/// A mission's type is its class, its tier its region and its counter its name.
	/// </summary>
	public static string KontagentMissionType(object mission)
	{
		return MissionField(mission, "Class");
	}

	public static string KontagentMissionTier(object mission)
	{
		return MissionField(mission, "RegionID");
	}

	public static string KontagentMissionCounter(object mission)
	{
		return MissionField(mission, "MissionName");
	}

	static string MissionField(object mission, string name)
	{
		object value = mission == null ? null : mission.GetType().GetField(name)?.GetValue(mission);
		return value == null ? string.Empty : value.ToString();
	}

	public static void ReceiveItem(string itemId, string itemType, string itemName, string currency, int price, int amount, string region, string source, string sourceType)
	{
		Report("ReceiveItem", itemId, itemType, itemName, currency, price, amount, region, source, sourceType);
	}

	public static void NavigationBetweenScreens(string screen)
	{
		Report("NavigationBetweenScreens", screen);
	}

	public static void AddCurrencyClicked(string place)
	{
		Report("AddCurrencyClicked", place);
	}

	public static void ADWindow(object offer)
	{
		Report("ADWindow", offer);
	}

	public static void ADConversation(object offer)
	{
		Report("ADConversation", offer);
	}

	/// <summary>
	/// The mission's id as the analytics name it.
	/// </summary>
	public static string KontagentMissionID(string tier, string type, string counter, string heroicMission)
	{
		return string.Join("_", tier, type, counter, heroicMission);
	}

	public static void MissionCompleted(int rewardSC, int rewardHC)
	{
		Report("MissionCompleted", rewardSC, rewardHC);
	}

	public static void MissionFailed(int rewardSC, int rewardHC, string reason)
	{
		Report("MissionFailed", rewardSC, rewardHC, reason);
	}

	public static void ConsumableUsed(string consumable)
	{
		Report("ConsumableUsed", consumable);
	}
}
