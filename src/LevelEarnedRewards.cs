/// <summary>
/// Grants and describes the currency rewards for a finished mission. AddForMission scales the
/// mission's win or lose rewards by the player's suit bonus percentages. It then credits each
/// currency whose result is positive, tagged with a source, type and subtype. GetText lists the
/// unscaled values.
/// </summary>
public class LevelEarnedRewards
{
	public void AddForMission(MissionData missionData, bool win)
	{
		// Bonuses are percentages: a bonus of 25 becomes 0.25, so a reward of 100 is credited as
		// (int)(100 * 1.25) = 125.
		var scMultiplier = MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.SC_BONUS) / 100f;
		var sgMultiplier = MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.HC_BONUS) / 100f;
		var gmMultiplier = MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.GC_BONUS) / 100f;

		var type = "GAME";
        var subtype = "GAME";
		// Daily heroic missions are tagged DAILY/REWARD, elite heroic missions HEROIC/REWARD, and
		// any other class GAME/GAME.
		if (missionData.Class == MissionClass.HEROIC_DAILY)
		{
			type = "DAILY";
			subtype = "REWARD";
		}
		else if (missionData.Class == MissionClass.HEROIC_ELITE)
		{
			type = "HEROIC";
			subtype = "REWARD";
		}
			
        if (win)
		{
			// The int cast truncates: a reward of 15 with a 10 bonus gives (int)16.5 = 16. Results
			// of zero or below are not credited.
			var sc = (int)(missionData.RewardSC() * (1+scMultiplier));
			var sg = (int)(missionData.RewardHC * (1+sgMultiplier));
			var gm = (int)(missionData.RewardTC * (1+gmMultiplier));
			if (sc > 0)
				MainSingleton.PlayerData.AddSoftCurrency(sc, PlayerData.SCSource.WinMission, type, subtype);
			if (sg > 0)
				MainSingleton.PlayerData.AddHardCurrency(sg, PlayerData.HCSource.WinMission, type, subtype);
			if (gm > 0)
				MainSingleton.PlayerData.AddGemsCurrency(gm, PlayerData.GCSource.WinMission, type, subtype);
		}
		else
		{
			var sc = (int)(missionData.LoseRewardSC() * (1+scMultiplier));
			var sg = (int)(missionData.LoseRewardHC * (1+sgMultiplier));
			var gm = (int)(missionData.LoseRewardTC * (1+gmMultiplier));
			if (sc > 0)
				MainSingleton.PlayerData.AddSoftCurrency(sc, PlayerData.SCSource.LoseMission, type, subtype);
			if (sg > 0)
				MainSingleton.PlayerData.AddHardCurrency(sg, PlayerData.HCSource.LoseMission, type, subtype);
			if (gm > 0)
				MainSingleton.PlayerData.AddGemsCurrency(gm, PlayerData.GCSource.LoseMission, type, subtype);
		}
	}
	
	public string GetText(MissionData missionData, bool win)
	{
		// GetText shows raw rewards without the suit bonus, so its numbers can be lower than what
		// AddForMission credits. Each entry starts with a newline, and currencies at zero or below
		// are left out.
		var res = string.Empty;
		if (win)
		{
			if (missionData.RewardSC() > 0)
				res += "\nSC Reward: " + missionData.RewardSC();
			if (missionData.RewardHC > 0)
				res += "\nHC Reward: " + missionData.RewardHC;
			if (missionData.RewardTC > 0)
				res += "\nTC Reward: " + missionData.RewardTC;
		}
		else
		{
			if (missionData.LoseRewardSC() > 0)
				res += "\nSC LoseReward: " + missionData.LoseRewardSC();
			if (missionData.LoseRewardHC > 0)
				res += "\nHC LoseReward: " + missionData.LoseRewardHC;
			if (missionData.LoseRewardTC > 0)
				res += "\nTC LoseReward: " + missionData.LoseRewardTC;
		}

		return res;
	}
}
