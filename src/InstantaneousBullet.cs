/*
 * Resolves a hitscan shot within the call that fires it. A raycast from StartPosition toward
 * EndPosition finds the closest hit. A HitDescriptor is then filled with infantry or tank damage
 * plus suit bonuses, and either handed to a bullet camera or sent to BulletHitManager at once.
 * When no bullet camera starts, a trail is drawn from the barrel or the ray origin. The object is
 * parked after _timeLife seconds, a value CreateBulletTrail may change.
 */
using System.Collections;

using UnityEngine;

public class InstantaneousBullet : BulletBase
{
	private const float DEFAULT_FLY_LENGTH = 50f;

	public bool TraceFromCamera;

	public void Fire(ProjectileLaunchParameters launchParameters)
	{
		// time to live
		_timeLife = TimeLife;
		// When the start and fire positions differ, the ray is cast from the camera while the
		// visible trail begins at FirePosition.
		TraceFromCamera = (launchParameters.StartPosition != launchParameters.FirePosition);
		float flyLength = DEFAULT_FLY_LENGTH;

		bool isHit = false;
		Vector3 pointHit = Vector3.zero;

		int layerMask = launchParameters.LayerMask;

		if (launchParameters.Owner == WeaponOwner.Player
		 || launchParameters.Owner == WeaponOwner.Ally)
		{
			// Own-side layers are removed from the mask, whether or not they were in it.
			layerMask &= ~(1 << (Const.PlayerLayer  & 31)
						 | 1 << (Const.AllyLayer & 31));
		}
		else
		{
			// Enemy shots leave out the enemy layer so they pass through other enemies.
			layerMask &= ~(1 << (Const.EnemyLayer & 31));
		}

		bool killCamera = false;
		Ray ray = new Ray(launchParameters.StartPosition, launchParameters.EndPosition - launchParameters.StartPosition);
		var rayAll = Physics.RaycastAll(ray, Mathf.Infinity, layerMask);
		HitDescriptor hitDescriptor = new HitDescriptor();
		RaycastHit closestHitInfo;
		if (rayAll.Length > 0 && Utils.ClosestRayCastHit(ray.origin, rayAll, false, out closestHitInfo))
		{
			// flyLength becomes the distance to the hit. Without a hit it stays at 50.
			flyLength = (closestHitInfo.point - ray.origin).magnitude;

			hitDescriptor.colliders = new Collider[] { closestHitInfo.collider };
			hitDescriptor.headShotKoef = launchParameters.GetHeadShotCoef();
			hitDescriptor.position = closestHitInfo.point;
			hitDescriptor.normal = closestHitInfo.normal;
			hitDescriptor.sourcePosition = transform.position;
			hitDescriptor.projectileOwner = launchParameters.Owner;
			hitDescriptor.weaponType = launchParameters.WeaponType;
			// Anti-tank weapons produce a heavy hit; all other weapons produce a normal one.
			hitDescriptor.hitType = launchParameters.WeaponType == WeaponType.ANTI_TANK ? WeaponHitType.HEAVY : WeaponHitType.NORMAL;
			hitDescriptor.tag = launchParameters.Tag;
			hitDescriptor.weaponId = launchParameters.WeaponId;
			hitDescriptor.killedMessageId = launchParameters.KillMessageId;
			hitDescriptor.needShowKilledMessage = true;
			hitDescriptor.modifier = launchParameters.GetDamageModifier();

			bool willKill = false;
			bool isLastBlocking = SingletonMonoBehaviour<LevelRoot>.Instance.IsLastBlocking;
			IBlocking curBlocking = LevelRoot.CurrentBlocking;
			AIBehaviour killedAIBehaviour = closestHitInfo.collider.gameObject.GetComponentInParent<AIBehaviour>();
			// The player model is looked up only when no AIBehaviour was found.
			PlayerModel killedPlayerModel = killedAIBehaviour != null ? null : closestHitInfo.collider.gameObject.GetComponentInParent<PlayerModel>();

			// Tank targets, whether AI or player, take Damage2 and everything else takes Damage1,
			// in both cases times the multiplier.
			hitDescriptor.damage = ((killedAIBehaviour as AITankBehaviour_Wrapper) || (killedPlayerModel as PlayerTankModel)
                ? launchParameters.GetDamage2()
                : launchParameters.GetDamage1())
                * launchParameters.GetDamageMultiplier();

            if (launchParameters.Owner == WeaponOwner.Player)
            {
	            // Player shots add the tank or infantry suit percentage to the general damage
	            // bonus. Example: 10 plus 5 percent multiplies the damage by 1.15.
	            SuitAttributeType suitAttributeType = killedAIBehaviour as AITankBehaviour_Wrapper ? SuitAttributeType.TANK_DAMAGE : SuitAttributeType.INFANTRY_DAMAGE;
                int damagePercent = MainSingleton.PlayerData.GetSuitBonus(suitAttributeType);
				damagePercent += MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.DAMAGE_BONUS);
				if (damagePercent > 0)
                {
                    hitDescriptor.damage = hitDescriptor.damage * (1.0f + damagePercent / 100.0f);
                }
            }

			// Kill prediction runs only for human AI targets, and only in the last blocking, in a
			// story mission, or in the first tutorial mission before the main tutorial is
			// completed.
			if (killedAIBehaviour != null
				&& killedAIBehaviour is AIHumanBehaviour_Wrapper
				&& (isLastBlocking
				|| SingletonMonoBehaviour<LevelRoot>.Instance.LoadedMissionData.Class == MissionClass.STORY // the stories tutorials are not final (isLastBlocking evaulation is sad then)
				|| !TutorialRoot.IsMainCompleted() && GameStatistic.GetValueInt("tutorial_mission_1_complete") == 0)) // for tutorial mission - it is not last blocking and also is not story mission
			{
				bool isNear = killedAIBehaviour.WillDead(hitDescriptor);
				if (isNear)
				{
					willKill = curBlocking.WillWinBlocking(killedAIBehaviour);
				}
			}

			if (DebugRoot.AlwaysEnableBulletCamera) // Cheat code for trailing shoots bullet camera
				willKill = true;

			// The bullet camera starts only for player rifle or machine-gun shots predicted to win
			// the blocking.
			killCamera = willKill && launchParameters.Owner == WeaponOwner.Player && (launchParameters.WeaponType == WeaponType.RIFLE || launchParameters.WeaponType == WeaponType.MACHINE_GUN);
			hitDescriptor.bulletCamera = killCamera;

			if (killCamera)
			{
				// With the camera, the hit is delivered by the callback given to
				// BulletCamera.Create rather than here.
				BulletCamera.Create(hitDescriptor, killedAIBehaviour, () => BulletHitManager.SendHitDescriptor(launchParameters.GetDamageMultiplier(), launchParameters.GetFireRate(), hitDescriptor));
			}
			else
			{
				// Without the camera, listeners are told it did not start and the hit is delivered
				// at once.
				GameMessenger.Send(GameMessenger.Messages.BulletCameraDidntStart);
				BulletHitManager.SendHitDescriptor(launchParameters.GetDamageMultiplier(), launchParameters.GetFireRate(), hitDescriptor);
			}

			isHit = true;
			pointHit = closestHitInfo.point;

			// play sound
			if (launchParameters.Owner == WeaponOwner.EnemyTank || launchParameters.Owner == WeaponOwner.EnemyHuman)
			{
				// Enemy shots may play a near-miss sound around the player.
				PlayMissingPlayerSound(false, ray, closestHitInfo);
			}
		}
		else
		{
			// On a miss, position is set to the point 50 units along the ray, but nothing is sent.
			hitDescriptor.position = ray.origin + ray.direction * flyLength;
		}



		// No trail is drawn while a bullet camera shows the shot.
		if (!killCamera)
		{
			if (!TraceFromCamera)
			{
				// Without camera tracing, the trail starts at the ray origin and points one unit
				// along the ray.
				CreateBulletTrail(ray.origin,
							ray.origin + ray.direction,
							flyLength,
							launchParameters,
							ref _timeLife);
			}
			else if (isHit)
			{
				CreateBulletTrail(launchParameters.FirePosition,
							pointHit,
							flyLength,
							launchParameters,
							ref _timeLife);
			}
			else
			{
				// Berem point za HitPoint da se naredi normalen Magnitude
				Vector3 endPoint = launchParameters.FirePosition + ray.direction * DEFAULT_FLY_LENGTH;
				flyLength = (endPoint - launchParameters.FirePosition).magnitude;
				// A camera-traced miss draws a 50-unit trail from FirePosition along the camera
				// ray's direction.
				CreateBulletTrail(launchParameters.FirePosition,
							endPoint,
							flyLength,
							launchParameters,
							ref _timeLife);
			}

		}

		StartCoroutine(WaitAndKill(_timeLife));
	}

	private IEnumerator WaitAndKill(float time)
	{
		yield return new WaitForSeconds(time);

		Kill();
	}

	private void OnDestroy()
	{
		// Destroying the object also goes through Kill, which parks it when MainSingleton exists.
		Kill();
	}
}
