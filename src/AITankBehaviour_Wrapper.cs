using UnityEngine;

/// <summary>
/// A tank: spawned with full health, it takes hits (OnHit) until it is destroyed, which blows it up.
/// </summary>
public class AITankBehaviour_Wrapper : AIBehaviour
{
	/// <summary>
	/// The blast of the destroyed tank.
	/// </summary>
	public GameObject Explosion;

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
