using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The game config read from PlayerConfig.xml: defaults for a new player and gameplay constants.
/// The weapon lists are parallel: slot i holds a weapon of WeaponTypes[i], saved under WeaponSaveIds[i].
/// </summary>
public class PlayerConfig
{
	[XmlAttribute]
	public int DefaultSoftCurrency;
	[XmlAttribute]
	public int DefaultHardCurrency;
	[XmlAttribute]
	public int DefaultGemsCurrency;
	[XmlAttribute]
	public int GrenadesAmount;
	[XmlAttribute]
	public int MedkitsAmount;
	[XmlAttribute]
	public int RevivesAmount;
	[XmlAttribute]
	public float AirStrikeDamage;
	[XmlAttribute]
	public float AirStrikeSeconds;
	[XmlAttribute]
	public int AirStrikeAmount;
	[XmlAttribute]
	public int EnergyMax;
	[XmlAttribute]
	public float MaxHealth;
	[XmlAttribute]
	public float DamageReduction;
	[XmlAttribute]
	public string DefaultSuitId;
	[XmlAttribute]
	public string DefaultArmorId;
	/// <summary>Free video rewards after a mission per 24 hours; 0 for no limit.</summary>
	[XmlAttribute]
	public int CVALimit;
	/// <summary>Seconds before the next mission video reward.</summary>
	[XmlAttribute]
	public int CVADelay;
	[XmlAttribute]
	public int MaxTutorialArrowShowsNumber;
	[XmlAttribute]
	public string ShowGrindButtonAfterCompletingMission;
	[XmlAttribute]
	public int UnlockFlamethrowerAfterCompletingNumberOfMissions;
	[XmlAttribute]
	public bool UnlockFlamethrowerConditionIsConjunctive;
	/// <summary>Ladder and heroic missions also ask for a weapon of the mission's region.</summary>
	[XmlAttribute]
	public bool LadderWeaponResctictionByRegion;
	[XmlAttribute]
	public bool TurnOnEnergy;
	/// <summary>Seconds from the player's death to the mission's result.</summary>
	[XmlAttribute]
	public float DelayAfterDeath;
	/// <summary>Kill bonuses, in percent of the lose reward: the first kill of a kind, each next one, and the cap.</summary>
	[XmlAttribute]
	public int FirstKillReward;
	[XmlAttribute]
	public int SubsequentKillReward;
	[XmlAttribute]
	public int KillRewardCap;
	/// <summary>Hard currency for an instant energy refill.</summary>
	[XmlAttribute]
	public int RestoreNowEnergyCostHC;
	/// <summary>The shop id of the energy product sold through the store.</summary>
	[XmlAttribute]
	public string EnergyIAPProductId;
	/// <summary>Mission video rewards are offered from AdColony's zones when it has a video.</summary>
	[XmlAttribute]
	public bool TurnOnAdColony;
	/// <summary>Seconds for one energy point to come back.</summary>
	[XmlAttribute]
	public int EnergyRegenSeconds;
	/// <summary>The player's speed, in metres a second, when the tank moves between vantage points.</summary>
	[XmlAttribute]
	public float TankChangeVPSpeed;
	public PlayerGrenadeData Grenade;
	/// <summary>How far along its path a previewing camera is (0 to 1) over its time (0 to 1).</summary>
	public AnimationCurve FactorMove;

	public WeaponType[] WeaponTypes;
	public string[] WeaponSaveIds;
	public string[] DefaultWeapons;
	public string[] FirstRegionWeapons;
	/// <summary>The shop group of each slot's weapons.</summary>
	public string[] WeaponShopGroups;
	/// <summary>The text key of each slot's weapon kind.</summary>
	public string[] WeaponNames;
	public string[] ShowRateMeDlgAfterCompletingMissions;
	public string[] UnlockFlamethrowerAfterCompletingMissions;
	[XmlArrayItem("feature")]
	public List<FeatureData> features = new List<FeatureData>();

	/// <summary>
	/// The player's slot for a weapon type; -1 for a type the player does not carry.
	/// </summary>
	public int WeaponTypeToIndex(WeaponType type)
	{
		return Array.IndexOf(WeaponTypes, type);
	}

	/// <summary>
	/// The shop's weapon groups follow the slots.
	/// </summary>
	public int WeaponTypeToShopIndex(WeaponType type)
	{
		return WeaponTypeToIndex(type);
	}

	public string GetShopGroupbyWeaponType(WeaponType type)
	{
		int index = WeaponTypeToIndex(type);
		return index < 0 ? null : WeaponShopGroups[index];
	}

	public string GetWeaponNameLocByWeaponType(WeaponType type)
	{
		int index = WeaponTypeToIndex(type);
		return Zenmetor.Localization.Strings.GetString(index < 0 ? type.ToString() : WeaponNames[index]);
	}
}
