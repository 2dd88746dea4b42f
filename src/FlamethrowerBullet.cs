using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Damage the enemy with flame
/// </summary>
public class FlamethrowerBullet : Projectile
{
	/// <summary>
	/// Set by Fire. Damage is skipped while this is still null.
	/// </summary>
	private FlameProjectileLaunchParameters _launchParameters;

	private bool _shooting;

	// Allocate it once
	private HitDescriptor _hitDescriptor = new HitDescriptor();

	private void Awake()
	{
	}

	private void OnDestroy()
	{
		GameMessenger.Unsubscribe(GameMessenger.Messages.PlayerEndShooting, this);
		GameMessenger.Unsubscribe(GameMessenger.Messages.PlayerModelLateUpdated, this);
	}

	/// <summary>
	/// Unsubscribing happens before the _shooting check so listeners are removed even if this
	/// instance never fired.
	/// </summary>
	public void OnPlayerEndShooting()
	{
		GameMessenger.Unsubscribe(GameMessenger.Messages.PlayerEndShooting, this);
		GameMessenger.Unsubscribe(GameMessenger.Messages.PlayerModelLateUpdated, this);
        
		if (!_shooting)
		{
			return;
		}

		_shooting = false;
		Kill(); // Park in pool
	}

	/// <summary>
	/// Starts continuous damage. Damage is then applied once per PlayerModelLateUpdated message
	/// until the player stops shooting.
	/// </summary>
	public void Fire(FlameProjectileLaunchParameters launchParameters)
    {
        _launchParameters = launchParameters;

        // Set the corrent layer so it does not collide with player or allies
        gameObject.layer = _launchParameters.Owner == WeaponOwner.Ally || _launchParameters.Owner == WeaponOwner.Player
            ? Const.AllyLayer : Const.EnemyLayer;

		// start the shooting effect
        _shooting = true;

		GameMessenger.Subscribe(GameMessenger.Messages.PlayerEndShooting, this);

		// Check this scary shit - is the raycast working? - we need the gun model for that
		GameMessenger.Subscribe(GameMessenger.Messages.PlayerModelLateUpdated, this);
	}

	/// <summary>
	/// Runs after the player model updates, so the camera ray matches the current aim.
	/// </summary>
	private void OnPlayerModelLateUpdated()
	{
		// the player model reload early in the game - do not do the damage initually writhout aiming
		if (_launchParameters == null)
		{
			return;
		}

		// Position at the camera
		transform.position = CameraRoot.ScreenCenterRay.origin + CameraRoot.ScreenCenterRay.direction * 3f; // default values
		transform.rotation = Utils.QuaternionNormalize(Quaternion.LookRotation(CameraRoot.ScreenCenterRay.direction));


		int layerMask = 65535;
		// The ray passes through the player, allies and tagging colliders and hits everything
		// else.
		layerMask = ~((1 << Const.PlayerLayer) | (1 << Const.AllyLayer) | (1 << Const.TaggingLayer));
		Ray aimRay = new Ray(transform.position, CameraRoot.ScreenCenterRay.direction);


        if (_launchParameters.weaponData.WeaponData.spawnProjectileFromCamera)
        {
            // These hold the full pixel size, and halving them below gives the screen centre.
            float screenWidth = CameraRoot.UnityCamera.pixelWidth;
            float screenHeight = CameraRoot.UnityCamera.pixelHeight;
            aimRay = CameraRoot.ScreenPointRay(screenWidth * 0.5f, screenHeight * 0.5f);
        }


        // Shot a ray to find hit position
        var rayAll = Physics.RaycastAll(aimRay, Mathf.Infinity, layerMask);
		// A length is never negative, so this check never returns. An empty result is handled by
		// ClosestRayCastHit below.
		if (rayAll.Length < 0)
		{
			return;
		}

		// Find the closest hit
		RaycastHit closestHitInfo;
		if (!Utils.ClosestRayCastHit(aimRay.origin, rayAll, false, out closestHitInfo))
		{
			return;
		}
		
		WeaponFlameData additionalWeaponData = _launchParameters.weaponData.WeaponData.GetAdditionalWeaponData() as WeaponFlameData;

		List<AIBehaviour> damagedEnemies = new List<AIBehaviour>();

		// Do damage to all enemies in the area
		layerMask = 1 << Const.EnemyLayer | 1 << Const.EnemyTankLayer;
		var colliders = Physics.OverlapSphere(closestHitInfo.point, additionalWeaponData.aoe, layerMask);

		// Do OnHitMessage procesing
		foreach (Collider col in colliders)
		{
			AIBehaviour enemy = col.gameObject.GetComponentInParent<AIBehaviour>();

			// Each enemy is damaged at most once per frame, even if it has several colliders in
			// the area.
			if (enemy == false || damagedEnemies.Find(e => e == enemy) != null)
			{
				continue;
			}
			damagedEnemies.Add(enemy);

			// The shared descriptor is overwritten for each enemy, so SendHitDescriptor must
			// finish using it before the next iteration.
			_hitDescriptor.colliders = new Collider[] { col };

			if (col.gameObject.layer == Const.EnemyLayer)
			{
				// Damage is per second scaled by frame time and the multiplier. Example: Damage1
				// 30 at 0.02 s per frame gives 0.6. Infantry uses Damage1 and tanks use Damage2.
				_hitDescriptor.damage = Time.deltaTime * _launchParameters.weaponData.Damage1 * _launchParameters.GetDamageMultiplier();
			}
			else
			{
				_hitDescriptor.damage = Time.deltaTime * _launchParameters.weaponData.Damage2 * _launchParameters.GetDamageMultiplier();
			}

			_hitDescriptor.headShotKoef		= _launchParameters.weaponData.HeadShotCoef;
			_hitDescriptor.sourcePosition	= transform.position;
			_hitDescriptor.position			= closestHitInfo.point;
			_hitDescriptor.normal			= closestHitInfo.normal;
			_hitDescriptor.weaponId			= _launchParameters.weaponData.Id;
			_hitDescriptor.killedMessageId	= _launchParameters.weaponData.KilledMessageId;
			_hitDescriptor.additionalData	= additionalWeaponData;

			_hitDescriptor.projectileOwner	= _launchParameters.Owner;
			_hitDescriptor.weaponType		= _launchParameters.WeaponType;
			_hitDescriptor.hitType			= WeaponHitType.FLAMETHROWER;
			_hitDescriptor.tag				= _launchParameters.Tag;
			_hitDescriptor.modifier			= _launchParameters.GetDamageModifier();

			BulletHitManager.SendHitDescriptor(_launchParameters.GetDamageMultiplier(), _launchParameters.GetFireRate(), _hitDescriptor);
		}
	}
}
