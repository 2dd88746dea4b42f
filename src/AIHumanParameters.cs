using System.Xml.Serialization;

/// <summary>
/// A soldier kind (from Humans.xml): its model and broken-apart model, health and height range, and
/// how the AI director rations his actions (whether he uses stationary guns, vehicle seats and
/// officer spawns, how he picks his next fire point, how close he charges, how likely he throws a
/// grenade).
/// </summary>
public class AIHumanParameters
{
	public class StationaryGunShootingParameters
	{
		[XmlAttribute]
		public bool DoShootingWithStationaryGun;
	}

	/// <summary>
	/// Distances of the short, near and cross advances, their weights, and the fewest friends
	/// below which he retreats.
	/// </summary>
	public class SelectingFPParameters
	{
		[XmlAttribute]
		public float ShortMaxDistance = 10f;
		[XmlAttribute]
		public float NearMaxDistance = 20f;
		[XmlAttribute]
		public float CrossMinDistance = 10f;
		[XmlAttribute]
		public float CrossMaxDistance = 30f;
		[XmlAttribute]
		public int RetreatIfLessFriendsThan;
		[XmlAttribute]
		public float ShortProbability = 1f;
		[XmlAttribute]
		public float NearProbability = 1f;
		[XmlAttribute]
		public float CrossProbability = 1f;
	}

	public class ChargeSequenceParameters
	{
		[XmlAttribute]
		public float DistanceToPlayer = 3f;
	}

	public class AdvanceActionParameter
	{
		[XmlAttribute]
		public float DoGrenadeProbability;
	}

	public class OfficerSpawningParameters
	{
		[XmlAttribute]
		public bool DoSpawning;
		[XmlAttribute]
		public int SpawnRepeats;
		[XmlAttribute]
		public int MaxEnemiesAliveToStartSpawn;
	}

	public class VehicleSitingParameters
	{
		[XmlAttribute]
		public bool DoVehicleSit;
	}

	[XmlAttribute]
	public string humanId;
	[XmlAttribute]
	public string modelName;
	[XmlAttribute]
	public string destroyedModelName;
	[XmlAttribute]
	public float MaxHealth;
	[XmlAttribute]
	public float MinScaleInCentimeters = 180f;
	[XmlAttribute]
	public float MaxScaleInCentimeters = 180f;
	public StationaryGunShootingParameters stationaryGunShootingParameters = new StationaryGunShootingParameters();
	public SelectingFPParameters selectingFPParameters = new SelectingFPParameters();
	public ChargeSequenceParameters chargeSequenceParameters = new ChargeSequenceParameters();
	public AdvanceActionParameter advanceActionParameter = new AdvanceActionParameter();
	public OfficerSpawningParameters officerSpawningParameters = new OfficerSpawningParameters();
	public VehicleSitingParameters vehicleSitingParameters = new VehicleSitingParameters();
}
