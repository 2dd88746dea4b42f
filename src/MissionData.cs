using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One mission of the campaign, from Missions.xml. It is played as blockings (BlockingsList), each
/// with a weapon (WeaponTypes) and the power it asks for (DifficultyPoints); the first weapon is the
/// mission's track (story, ladder...) weapon.
/// </summary>
public class MissionData
{
	/// <summary>The player's weapon has the power asked for.</summary>
	public static readonly Color EASY_COLOR = new Color(0.5f, 0.96f, 0.25f);
	/// <summary>The weapon has at least 80% of the power.</summary>
	public static readonly Color NORMAL_COLOR = new Color(1f, 0.85f, 0.2f);
	/// <summary>The weapon lacks more than that.</summary>
	public static readonly Color HARD_COLOR = new Color(0.95f, 0.25f, 0.2f);
	/// <summary>The weapon cannot be used here; another one is needed.</summary>
	public static readonly Color IMPOSSIBLE_UP_COLOR = new Color(0.6f, 0.6f, 0.6f);

	[XmlAttribute]
	public string MissionName;
	[XmlAttribute]
	public string nameId;
	[XmlAttribute]
	public string BaseMissionName;
	[XmlAttribute]
	public string RegionID;
	[XmlAttribute]
	public MissionClass Class;
	[XmlAttribute]
	public string HeroicEventId;
	[XmlAttribute]
	public string TrialWeapon;
	[XmlAttribute]
	public string TrialWeaponDescriptionLocal;
	[XmlAttribute]
	public string SceneName;
	[XmlAttribute]
	public string MapObjectiveDescription;
	[XmlAttribute]
	public int energyCost;
	[XmlAttribute]
	public string RewardItemId;
	[XmlAttribute]
	public int RewardItemCount;
	[XmlAttribute]
	public string[] BlockingsList = new string[0];
	[XmlAttribute]
	public WeaponType[] WeaponTypes = new WeaponType[0];
	[XmlAttribute]
	public int[] DifficultyPoints = new int[0];
	[XmlAttribute("RewardSC")]
	public int rewardSC;
	[XmlAttribute]
	public int RewardHC;
	[XmlAttribute]
	public int RewardTC;
	[XmlAttribute("LoseRewardSC")]
	public int loseRewardSC;
	[XmlAttribute]
	public int LoseRewardHC;
	[XmlAttribute]
	public int LoseRewardTC;
	/// <summary>The free video reward offered after the first win (and after a loss).</summary>
	[XmlAttribute]
	public string WinCVAItemId;
	[XmlAttribute]
	public int WinCVAItemCount;
	[XmlAttribute]
	public string WinCVAAdZone;
	[XmlAttribute]
	public string LoseCVAItemId;
	[XmlAttribute]
	public int LoseCVAItemCount;
	[XmlAttribute]
	public string LoseCVAAdZone;

	public int RewardSC()
	{
		return rewardSC;
	}

	public int LoseRewardSC()
	{
		return loseRewardSC;
	}

	public string GetSceneName()
	{
		return SceneName;
	}

	public WeaponType GetWeaponTypeByBlockingId(int blockingId)
	{
		return WeaponTypes[blockingId];
	}

	public int DifficultyPointsByIdx(int blockingId)
	{
		return blockingId < DifficultyPoints.Length ? DifficultyPoints[blockingId] : 0;
	}

	/// <summary>
	/// How the player's weapon for the blocking measures up to the power it asks for.
	/// </summary>
	public Color GetWeaponColorForBlocking(int blockingId)
	{
		int lack = PowerLack(blockingId);
		int required = DifficultyPointsByIdx(blockingId);
		if (lack <= 0)
		{
			return EASY_COLOR;
		}
		return lack <= required * 0.2f ? NORMAL_COLOR : HARD_COLOR;
	}

	/// <summary>
	/// The blocking where the player's weapon lacks the most power.
	/// </summary>
	public int GetWorseBlockingId()
	{
		int worse = 0;
		for (int i = 1; i < BlockingsList.Length; i++)
		{
			if (PowerLack(i) > PowerLack(worse))
			{
				worse = i;
			}
		}
		return worse;
	}

	private int PowerLack(int blockingId)
	{
		PlayerWeaponData weapon = MainSingleton.PlayerData.GetWeaponDataForType(GetWeaponTypeByBlockingId(blockingId));
		return DifficultyPointsByIdx(blockingId) - (weapon != null ? weapon.guiPower : 0);
	}

	/// <summary>
	/// The kind of the mission's currency reward: gold if it gives gold, else gems, else warcash.
	/// </summary>
	public RewardType GetRewardType()
	{
		return RewardHC > 0 ? RewardType.HC : RewardTC > 0 ? RewardType.GC : RewardType.SC;
	}

	public int GetRewardAmount()
	{
		return RewardHC > 0 ? RewardHC : RewardTC > 0 ? RewardTC : rewardSC;
	}

	public MissionData Clone()
	{
		MissionData clone = (MissionData)MemberwiseClone();
		clone.WeaponTypes = (WeaponType[])WeaponTypes.Clone();
		clone.BlockingsList = (string[])BlockingsList.Clone();
		clone.DifficultyPoints = (int[])DifficultyPoints.Clone();
		return clone;
	}
}
