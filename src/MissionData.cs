using System.Xml.Serialization;

/// <summary>
/// One mission of the campaign, from Missions.xml. WeaponTypes lists the weapon each blocking is
/// played with; the first one is the mission's track (story, ladder...) weapon.
/// </summary>
public class MissionData
{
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
	public WeaponType[] WeaponTypes = new WeaponType[0];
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

	public int RewardSC()
	{
		return rewardSC;
	}

	public int LoseRewardSC()
	{
		return loseRewardSC;
	}

	public MissionData Clone()
	{
		MissionData clone = (MissionData)MemberwiseClone();
		clone.WeaponTypes = (WeaponType[])WeaponTypes.Clone();
		return clone;
	}
}
