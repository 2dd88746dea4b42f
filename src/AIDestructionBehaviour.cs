using UnityEngine;

/// <summary>
/// A destructible (a cover prop, a wall): its health falls with hits, breaking its stages as it
/// drops; destroyed, it goes off as its blast.
/// </summary>
public class AIDestructionBehaviour : AIBehaviour
{
	public float HintUpPosition;
	public GameObject AnihilateEffect;
	public float ExplosionDamage;
	public float ExplosionRadius;
	public LevelOfDestruction[] Destructions = new LevelOfDestruction[0];

	protected virtual void Awake()
	{
		_health = MaxHealth;
	}

	public override TargetInfo PointThatPlayerWillAim()
	{
		return new TargetInfo { point = transform.position + Vector3.up * HintUpPosition };
	}

	public override TargetInfo PointThatEnemyWillAim()
	{
		return PointThatPlayerWillAim();
	}

	/// <summary>
	/// Breaks every stage, as a cover taken away from its point.
	/// </summary>
	public void DestroyCoverParts()
	{
		foreach (LevelOfDestruction destruction in Destructions)
		{
			destruction.Destroy(transform);
		}
	}

	private void OnHit(HitDescriptor hitDescriptor)
	{
		if (!IsAlive)
		{
			return;
		}
		_health = Mathf.Max(0f, _health - hitDescriptor.damage);
		foreach (LevelOfDestruction destruction in Destructions)
		{
			if (HealthPercentage <= destruction.HealthShare)
			{
				destruction.Destroy(transform);
			}
		}
		if (!IsAlive)
		{
			DestroyCoverParts();
			if (AnihilateEffect != null)
			{
				Instantiate(AnihilateEffect, transform.position, transform.rotation);
			}
			CheckForDead();
		}
	}
}
