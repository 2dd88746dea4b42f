using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A vehicle or destructible (from Vehicles.xml; VehicleType true for a tank): its health and
/// models, its blast when destroyed, its guns and its soldiers' seats.
/// </summary>
public class VehicleParameters
{
	public class VehicleBehaviourParameters
	{
		[XmlAttribute]
		public string ExplosionModelPath;
		[XmlAttribute]
		public float MaxHealth;
		[XmlAttribute]
		public bool Ally;
	}

	public class VehicleModelParameters
	{
		[XmlAttribute]
		public string ModelPath;
		[XmlAttribute]
		public string DestroyedModelPath;
		/// <summary>Points the model is aligned on: "x,y,z;x,y,z".</summary>
		[XmlAttribute]
		public string AlignPoints;
	}

	public class VehicleWeaponParameters
	{
		[XmlAttribute]
		public ProjectileOwner WeaponOwner;
		[XmlAttribute]
		public string MuzzleFlashModelPath;
		[XmlAttribute]
		public string ShootingEffectModelPath;
		[XmlAttribute]
		public string ExhaustEffectModelPath;
	}

	/// <summary>
	/// A seat for a soldier: its dummy, its kind and the first part of its animations' names.
	/// </summary>
	public class VehicleSlotParameters
	{
		[XmlAttribute]
		public string Dummy;
		[XmlAttribute]
		public EVehicleSlotType SlotType;
		[XmlAttribute]
		public string AnimationBase;
	}

	[XmlAttribute]
	public string VehicleID;
	[XmlAttribute]
	public bool VehicleType;
	[XmlAttribute]
	public string Region;
	[XmlAttribute]
	public float MaxHealth;
	[XmlAttribute]
	public float HintUpPosition;
	[XmlAttribute]
	public string ExplosionModelPath;
	[XmlAttribute]
	public string DestroyedModelPath;
	[XmlAttribute]
	public float ExplosionDamage;
	[XmlAttribute]
	public float ExplosionRadius;
	[XmlElement("Dummy")]
	public List<string> DummyNames = new List<string>();
	[XmlElement("HumanSlot")]
	public List<VehicleSlotParameters> HumanSlots = new List<VehicleSlotParameters>();
	public VehicleBehaviourParameters BehaviourParameters = new VehicleBehaviourParameters();
	public VehicleModelParameters ModelParameters = new VehicleModelParameters();
	public VehicleWeaponParameters GunWeaponParameters = new VehicleWeaponParameters();
	public VehicleWeaponParameters MachineGunWeaponParameters = new VehicleWeaponParameters();
}
