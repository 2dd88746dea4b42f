/*
 * Applies area damage when an explosion fires, and predicts whether a player rocket will kill a
 * target. Fire chooses layers and a damage/range pair by owner. ApplyDamage scales them through
 * RecalculateLaunchParameters, gathers colliders with an overlap sphere, fills one HitDescriptor
 * through FillHitDescription and delivers it, then reports whether a water collider lies near the
 * blast. Fire then plays the effect and parks the object with Kill. CanShowRocketCamera repeats
 * the same scaling and overlap queries at a given point without dealing damage, looking for an
 * enemy whose death would win the current blocking.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class Explosion : Projectile
{
	public EffectsRoot.ExplosionType explosionType;

	/// <summary>
	/// These are the layers for the first damage pass: decorations, tagging, enemy infantry, water
	/// and destructible objects. Enemy tanks are handled by a separate pass.
	/// </summary>
	private static int CalculateLayerMask()
	{
		return	1 << LayerMask.NameToLayer("medium_decoration") |
				1 << LayerMask.NameToLayer("medium_decoration_water_reflection") |
				1 << LayerMask.NameToLayer("small_decoration_water_reflection") |
				1 << Const.TaggingLayer |
				1 << Const.EnemyLayer |
				1 << Const.WaterLayer |
				1 << Const.DestructibleObjectLayer;
	}

	public void Fire(ProjectileLaunchParameters launchParameters)
	{
		bool inWater = false;
		// Player and ally blasts hit in two passes. The first uses range 1 and damage 1 against
		// the CalculateLayerMask layers. The second uses range 2 and damage 2 against enemy tanks.
		// Only the first pass sets the water flag.
		if (launchParameters.Owner == WeaponOwner.Player || launchParameters.Owner == WeaponOwner.Ally)
		{
			int layerMask = CalculateLayerMask();
			inWater = ApplyDamage(launchParameters, launchParameters.GetRange1(), launchParameters.GetDamage1(), layerMask);
			// The second pass targets only the enemy tank layer.
			layerMask = (launchParameters.Owner == WeaponOwner.Player || launchParameters.Owner == WeaponOwner.Ally ? 1 << Const.EnemyTankLayer : 0);
			ApplyDamage(launchParameters, launchParameters.GetRange2(), launchParameters.GetDamage2(), layerMask);
		}
		else
		{
			// Enemy blasts damage the player and allies in a single pass.
			int layerMask = 1 << Const.AllyLayer | 1 << Const.PlayerLayer;
			// A player in cover, or one holding a tank weapon, is judged with range 2 and damage 2
			// instead of range 1 and damage 1.
			if (PlayerRoot.IsInCover || PlayerWeaponRoot.CurrentWeaponBehaviour.WeaponType == WeaponType.TANK)
			{
				inWater = ApplyDamage(launchParameters, launchParameters.GetRange2(), launchParameters.GetDamage2(), layerMask);
			}
			else
			{
				inWater = ApplyDamage(launchParameters, launchParameters.GetRange1(), launchParameters.GetDamage1(), layerMask);
			}
		}
		// The effect plays at the blast position even when nothing was hit. The water flag is
		// passed along with it.
		EffectsRoot.PlayExplosion(explosionType, transform.position, inWater);
		// Hands the object back to the projectile factory so the instance can be reused.
		Kill();
	}

	/// <summary>
	/// Copies damage times the launch multiplier, the blast point as sourcePosition, owner, weapon,
	/// tag, explosion power, vantage point and kill-message settings. position is zeroed and range
	/// is not read. A kill message is shown only for an id above 0, so the default -1 shows none.
	/// </summary>
	private static void FillHitDescription(Vector3 point, HitDescriptor hitDescriptor, ProjectileLaunchParameters launchParameters, float range, float damage, Collider[] cols)
	{
		hitDescriptor.colliders = cols;
		hitDescriptor.damage = damage * launchParameters.GetDamageMultiplier();
		hitDescriptor.position = Vector3.zero;
		hitDescriptor.sourcePosition = point;
		hitDescriptor.explosion = true;
		hitDescriptor.projectileOwner = launchParameters.Owner;
		hitDescriptor.weaponType = launchParameters.WeaponType;
		hitDescriptor.tag = launchParameters.Tag;
		hitDescriptor.powerExplosion = launchParameters.GetPowerExplosion();
		hitDescriptor.PlayerVP = launchParameters.GetPlayerVP();
		hitDescriptor.killedMessageId = launchParameters.KillMessageId;
		hitDescriptor.needShowKilledMessage = launchParameters.KillMessageId > 0;
		hitDescriptor.modifier = launchParameters.GetDamageModifier();
	}

	/// <summary>
	/// Scales range and damage first by the weapon's damage modifier, if there is one. Then, for
	/// player blasts while MainSingleton exists, it applies the suit's bazooka radius and damage
	/// percentages. Example: range 4 with a 25 percent radius bonus becomes 4 * 1.25 = 5.
	/// </summary>
	private static void RecalculateLaunchParameters(ProjectileLaunchParameters launchParameters, ref float damage, ref float range)
	{
		if (launchParameters != null &&
			launchParameters.GetDamageModifier() != null)
		{
			range = range * launchParameters.GetDamageModifier().BaseRangeMultiplier;
			damage = damage * launchParameters.GetDamageModifier().BaseDamageMultiplier;
		}
		if (launchParameters.Owner == WeaponOwner.Player &&
			MainSingleton.Exists)
		{
			int radiusPercent = MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.BAZOOKA_RADIUS);
			if (radiusPercent > 0)
			{
				// Dividing by 100.0f keeps the integer percent in floating point, so 25 gives 1.25
				// rather than an integer 0.
				range = range * (1.0f + radiusPercent / 100.0f);
			}
			int damagePercent = MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.BAZOOKA_DAMAGE);
			if (damagePercent > 0)
			{
				damage = damage * (1.0f + damagePercent / 100.0f);
			}
		}
	}

	/// <summary>
	/// Pikuje in toliko upam da je Explosija udarila tudi vodo
	/// </summary>
	/// <param name="launchParameters"></param>
	/// <param name="range"></param>
	/// <param name="damage"></param>
	/// <returns></returns>
	private bool ApplyDamage(ProjectileLaunchParameters launchParameters, float range, float damage, int layerMask)
	{
		// range and damage are value parameters, so this scaling never changes the caller's
		// values.
		RecalculateLaunchParameters(launchParameters, ref damage, ref range);
		// Every collider on the mask within the scaled range is gathered. A single descriptor
		// covers all of them and is delivered in one call.
		Collider[] cols = Physics.OverlapSphere(transform.position, range, layerMask);
		if (cols.Length > 0)
		{
			HitDescriptor hitDescriptor = new HitDescriptor();
			FillHitDescription(transform.position, hitDescriptor, launchParameters, range, damage, cols);
			Utils.DeliverOnHitMessage(cols, hitDescriptor);

			bool inWater = false;
			foreach (Collider c in cols)
			{
				// A Water collider counts only if its height is above the blast, or no more than
				// 0.2 below it. Example: water at y 1.0 and a blast at y 1.1 gives 1.2 > 1.1, so
				// inWater is set.
				if (c.transform.gameObject.GetComponent<Water>() != null)
				{
					//brm da je raketa poleg vode
					if (c.transform.position.y + 0.2f > transform.position.y)
					{
						inWater = true;
					}
				}
			}

			return inWater;
		}
		else
		{
			// With no colliders, nothing is delivered and the water flag stays false.
			return false;
		}
	}

	/// <summary>
	/// Check if collider of rocket hit killing player and return his AIBehaviour
	/// If he will survive this rocket simulation, then KillCamera is not showing up? (this would exent default behaviour, with function "CheckExplosionInRadius")
	/// </summary>
	/// <param name="point"></param>
	/// <param name="launchParameters"></param>
	/// <returns></returns>
	public static AIBehaviour CanShowRocketCamera(Vector3 point, ProjectileLaunchParameters launchParameters)
	{
		// Check ALL BLOCKINGS & IsLastBlocking
		if (SingletonMonoBehaviour<LevelRoot>.Exists)
		{
			// Outside story missions, the camera is considered only during the last blocking.
			if (SingletonMonoBehaviour<LevelRoot>.Instance.LoadedMissionData.Class != MissionClass.STORY && !SingletonMonoBehaviour<LevelRoot>.Instance.IsLastBlocking)
				return null;
		}

		if (launchParameters.Owner != WeaponOwner.Player) // see "PlayRocketCameraing"
		{
			return null;
		}

		int layerMask = CalculateLayerMask();

		float damage = launchParameters.GetDamage1();
		float range = launchParameters.GetRange1();
		// Both pairs are scaled the same way ApplyDamage scales them, so the prediction matches
		// the real hit.
		RecalculateLaunchParameters(launchParameters, ref damage, ref range);
		float tankDamage = launchParameters.GetDamage2();
		float tankRange = launchParameters.GetRange2();
		RecalculateLaunchParameters(launchParameters, ref tankDamage, ref tankRange);

		List<AIBehaviour> killedAIBeh = new List<AIBehaviour>();
		// As Fire deals it: the first-pass layers with range and damage 1, enemy tanks with 2.
		Collider[] cols = Physics.OverlapSphere(point, range, layerMask).Concat(Physics.OverlapSphere(point, tankRange, 1 << Const.EnemyTankLayer)).ToArray();
		HitDescriptor hitDescriptor = new HitDescriptor();
		FillHitDescription(point, hitDescriptor, launchParameters, range, damage, cols);
		// Both descriptors share one collider array. Tank colliders are judged with the range 2 /
		// damage 2 descriptor, and all others with range 1 / damage 1.
		HitDescriptor tankHitDescriptor = new HitDescriptor();
		FillHitDescription(point, tankHitDescriptor, launchParameters, tankRange, tankDamage, cols);
		foreach (Collider col in cols)
		{
			RootResponder responder = col.GetComponent<RootResponder>();
			if (responder == null)
				continue;
			AIBehaviour killedAIBehaviour = responder.RootObject.GetComponent<AIBehaviour>();
			// A unit with several colliders can appear more than once, so each AIBehaviour is
			// judged only the first time it is seen.
			if (killedAIBehaviour == null || null != killedAIBeh.Find((AIBehaviour beh) => beh == killedAIBehaviour)) //Unity old shit
				continue;

			killedAIBeh.Add(killedAIBehaviour);

			// This debug flag returns the first unit found without checking whether it dies.
			if (DebugRoot.AlwaysEnableBulletCamera)
				return killedAIBehaviour;

			bool isNear = killedAIBehaviour.WillDead(col.gameObject.layer == Const.EnemyTankLayer ? tankHitDescriptor : hitDescriptor);
			if (isNear)
			{
				// A dying unit is returned only if its death also wins the current blocking.
				// Otherwise the loop keeps looking.
				if (LevelRoot.CurrentBlocking.WillWinBlocking(killedAIBehaviour))
				{
					return killedAIBehaviour;
				}
			}
		}
		// Returns null when no unit both dies and wins the blocking.
		return null;
	}
}
