/*
 * Base class for pooled projectiles. Kill returns the object to the projectile factory when
 * MainSingleton exists and always sends FinishPeaceTime. PlayMissingPlayerSound lets enemy shots
 * play a near-miss sound.
 */
using UnityEngine;

public abstract class Projectile : MonoBehaviour
{
	public virtual void Kill()
	{
		if (MainSingleton.Exists)
		{
			MainSingleton.ProjectileFactory.ParkProjectile(this);
		}
		GameMessenger.Send(GameMessenger.Messages.FinishPeaceTime);
	}

	protected void PlayMissingPlayerSound(bool rocket, Ray ray, RaycastHit closestHitInfo)
	{
		if (closestHitInfo.collider.gameObject.layer != Const.PlayerLayer && closestHitInfo.collider.gameObject.layer != Const.AllyLayer)
		{
			TargetInfo ti = PlayerRoot.PointThatEnemyWillAim();
			// Projects the enemy aim point onto the ray. The sound plays at that projected point
			// when the hit lies farther along the ray, comparing squared lengths to avoid a square
			// root.
			float distanceToSphere = Vector3.Dot(ti.point - ray.origin, ray.direction);
			float spreadHit = (closestHitInfo.point - ray.origin).sqrMagnitude;
			// the player is not in the sphere area
			if (distanceToSphere * distanceToSphere < spreadHit)
			{
				MainSingleton.SoundManager.PlaySound(rocket ? SoundManager.SOUND_MISS_PLAYER_HEAVY : SoundManager.SOUND_MISS_PLAYER, ray.origin + ray.direction * distanceToSphere);
			}
		}
	}
}
