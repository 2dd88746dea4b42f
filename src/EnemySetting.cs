using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// An enemy of a squad (from Enemies.xml), or one made for a spawn: its unit id, its AI, speed and
/// spawn timing, and what kind of target it is.
/// </summary>
public class EnemySetting
{
	[XmlAttribute]
	public string EnemyID;
	[XmlAttribute]
	public string SquadId;
	[XmlAttribute]
	public string RegionID;
	[XmlAttribute]
	public string EnemyAI;
	[XmlAttribute]
	public float MaxSpeed;
	[XmlAttribute]
	public float SpawnTimeout;
	[XmlAttribute]
	public float AddSpawnTimeout;
	[XmlAttribute]
	public string EnemyTargetNameID;
	[XmlIgnore]
	public EnemyTargetType EnemyTargetType;
	[XmlIgnore]
	public PartOfBodyWoundedType NeedKillToPart;
	[XmlIgnore]
	public List<string> VehicleSlotIDs = new List<string>();

	public EnemySetting()
	{
	}

	/// <summary>
	/// The soldier that rides in a vehicle's seat.
	/// </summary>
	public EnemySetting(EnemyVehicleSitter sitter)
	{
		EnemyID = sitter.EnemyID;
		RegionID = sitter.RegionID;
		VehicleSlotIDs.Add(sitter.Dummy);
	}

	public EnemySetting Clone()
	{
		EnemySetting clone = (EnemySetting)MemberwiseClone();
		clone.VehicleSlotIDs = new List<string>(VehicleSlotIDs);
		return clone;
	}
}
