/*
 * Defines the launch data every projectile shares: start and aim points, layer mask, owner, weapon
 * and damage type, and kill message id. It also declares the getters each subclass must supply for
 * damage, range, multipliers, explosion power, fire rate, speed and damage modifier, which
 * Explosion and InstantaneousBullet read.
 */
using UnityEngine;

// Class that holds all the information needed to launch a projectile
public abstract class ProjectileLaunchParameters
{
	public Transform FireTransform;
	public Vector3 FirePosition = Vector3.zero;
	public Vector3 StartPosition = Vector3.zero;
	public Vector3 EndPosition = Vector3.zero;
	public string Tag = "Untagged";
	/// <summary>
	/// 65535 covers layers 0 to 15.
	/// </summary>
	public int LayerMask = 65535;
	public string WeaponId = string.Empty;
	public WeaponOwner Owner;
	public WeaponType WeaponType;
	public EDamageType DamageType;
	public bool ForceToBiped = false;
	public IAdditionalData additionaData;
	public VantagePoint PlayerVP;
	/// <summary>
	/// -1 means no kill message; Explosion shows a message only for ids above 0.
	/// </summary>
	public int KillMessageId = -1;

	public abstract float GetDamage(float range);
	public abstract float GetDamage1();
	public abstract float GetDamage2();
	public abstract float GetRange1();
	public abstract float GetRange2();
	public abstract float GetDamageMultiplier();
	public abstract float GetHeadShotCoef();
	public abstract float GetPowerExplosion();
	public abstract bool GetOverpowered();
	public abstract float GetFireRate();
	public abstract float GetProjectileSpeedCoef();
	public abstract DamageModifierData GetDamageModifier();

	public VantagePoint GetPlayerVP()
	{
		return PlayerVP;
	}
}
