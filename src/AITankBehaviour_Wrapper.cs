using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tank: spawned with full health, it takes hits (OnHit) until it is destroyed, which blows it up.
/// </summary>
public class AITankBehaviour_Wrapper : Normandy.AITank.AITankBehaviour
{
	/// <summary>
	/// The blast of the destroyed tank.
	/// </summary>
	public GameObject Explosion;
	/// <summary>
	/// The tank's entry in Vehicles.xml.
	/// </summary>
	public string VehicleID;
	/// <summary>
	/// Set when the tank is shown as it stands, its model left as it is.
	/// </summary>
	public bool NeedSkipInitModel;
	public readonly List<AIHumanFirePoint_VehicleSit> VehicleSits = new List<AIHumanFirePoint_VehicleSit>();

	public VehicleParameters vehicleParameters
	{
		get { return Singleton<AIConfiguration>.Instance.GetVehicleParameters(VehicleID); }
	}

	/// <summary>
	/// A seat (a fire point) at each of the tank's soldiers' dummies.
	/// </summary>
	public void InitVehicleSlots()
	{
		VehicleSits.Clear();
		foreach (VehicleParameters.VehicleSlotParameters slot in vehicleParameters.HumanSlots)
		{
			AIHumanFirePoint_VehicleSit seat = Util.GetOrAddComponent<AIHumanFirePoint_VehicleSit>(Utils.FindTransformRecursive(transform, slot.Dummy).gameObject);
			seat.Slot = new VehicleSlot { SlotType = slot.SlotType };
			VehicleSits.Add(seat);
		}
	}

	public override void OnSpawn(IBlocking parentBlocking, ISpawner parentSpawner, EnemySetting setting, bool prespawn)
	{
		base.OnSpawn(parentBlocking, parentSpawner, setting, prespawn);
		ParentBlocking = parentBlocking;
		_health = MaxHealth;
	}

	/// <summary>
	/// The turret, where the player aims.
	/// </summary>
	public override TargetInfo PointThatPlayerWillAim()
	{
		return new TargetInfo { point = transform.position + Vector3.up * 2f };
	}

	public override TargetInfo PointThatEnemyWillAim()
	{
		return PointThatPlayerWillAim();
	}

	private void OnHit(HitDescriptor hitDescriptor)
	{
		if (!IsAlive || !CanApplyHit(hitDescriptor))
		{
			return;
		}
		_health = Mathf.Max(0f, _health - hitDescriptor.damage);
		if (!IsAlive)
		{
			if (Explosion != null)
			{
				Instantiate(Explosion, transform.position, transform.rotation);
			}
			CheckForDead();
		}
	}
}
