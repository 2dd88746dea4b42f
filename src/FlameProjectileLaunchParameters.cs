/*
 * Holds the launch settings for a flamethrower shot: positions, layer mask, owner, weapon type,
 * multiplier, and the FlamePlayerWeaponData that supplies fire rate and damage modifier. It stands
 * apart from ProjectileLaunchParameters, and FlamethrowerBullet reads it every frame.
 */
using UnityEngine;

public class FlameProjectileLaunchParameters
{
	public Transform FireTransform;
	public Vector3 FirePosition = Vector3.zero;
	public Vector3 StartPosition = Vector3.zero;
	public Vector3 EndPosition = Vector3.zero;
	public string Tag;
	public int LayerMask = 65535;

	public WeaponOwner Owner;
	public WeaponType WeaponType;
	public EDamageType DamageType;
	public float DamageMultiplier;
	public float PowerExplosion;

	public FlamePlayerWeaponData weaponData;

	public VantagePoint PlayerVP;

	public bool GetOverpowered()
	{
		return (DamageMultiplier > 1.0f);
	}

	public float GetFireRate()
	{
		return weaponData.FireRate;
	}

	public float GetDamageMultiplier()
	{
		return DamageMultiplier;
	}

	public DamageModifierData GetDamageModifier()
	{
		return weaponData.DamageModifier;
	}
}
