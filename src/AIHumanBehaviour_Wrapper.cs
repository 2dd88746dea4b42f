using UnityEngine;

/// <summary>
/// A soldier: spawned with full health, he takes hits (OnHit) until he dies, torn apart by a
/// rocket or grenade; flame sets him on fire.
/// </summary>
public class AIHumanBehaviour_Wrapper : Normandy.AIHuman.AIHumanBehaviour
{
	/// <summary>
	/// The gun in the soldier's hands.
	/// </summary>
	public AIHumanWeaponBehaviour Weapon
	{
		get { return GetComponentInChildren<AIHumanWeaponBehaviour>(); }
	}

	public override void OnSpawn(IBlocking parentBlocking, ISpawner parentSpawner, EnemySetting setting, bool prespawn)
	{
		base.OnSpawn(parentBlocking, parentSpawner, setting, prespawn);
		ParentBlocking = parentBlocking;
		_health = MaxHealth;
	}

	/// <summary>
	/// The chest, where the player aims.
	/// </summary>
	public override TargetInfo PointThatPlayerWillAim()
	{
		return new TargetInfo { point = transform.position + Vector3.up * 1.2f };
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
		WeaponFlameData flame = hitDescriptor.additionalData as WeaponFlameData;
		if (IsAlive && hitDescriptor.hitType == WeaponHitType.FLAMETHROWER && flame != null)
		{
			AddAffector(flame, hitDescriptor);
		}
		if (!IsAlive)
		{
			// A rocket or grenade tears limbs off the body it kills.
			if ((hitDescriptor.weaponType == WeaponType.ROCKET_LAUNCHER || hitDescriptor.weaponType == WeaponType.GRENADE) && Model != null)
			{
				Model.DetachSomePieces(hitDescriptor);
			}
			CheckForDead();
		}
	}
}
