/*
 * Launch parameters backed by a BaseWeaponData. Damage, ranges, head-shot coefficient, speed
 * coefficient, fire rate and damage modifier come from weaponData, while the multiplier and
 * explosion power are set on the object. weaponData must be assigned before any of the getters
 * that read it are called.
 */
using UnityEngine;

public class WeaponDataProjectileLaunchParameters : ProjectileLaunchParameters
{
	public float DamageMultiplier;
	public float PowerExplosion;

	public BaseWeaponData weaponData;

	public override float GetDamage(float range)
	{
		return weaponData.GetDamage(range);
	}

	public override float GetDamage1()
	{
		return weaponData.Damage1;
	}

	public override float GetDamage2()
	{
		return weaponData.Damage2;
	}

	public override float GetRange1()
	{
		return weaponData.Range1;
	}

	public override float GetRange2()
	{
		return weaponData.Range2;
	}

	public override float GetDamageMultiplier()
	{
		return DamageMultiplier;
	}

	public override float GetHeadShotCoef()
	{
		return weaponData.HeadShotCoef;
	}

	public override float GetPowerExplosion()
	{
		return PowerExplosion;
	}

	public override bool GetOverpowered()
	{
		// Any multiplier above 1 counts as overpowered.
		return (DamageMultiplier > 1.0f);
	}

	public override float GetFireRate()
	{
		// In weapon data (from balance) is saved rounds per minute for weapons
		return weaponData.FireRate / Const.SECONDS_PER_MINUTE;
	}

	public override float GetProjectileSpeedCoef()
	{
		return weaponData.ProjectileSpeedCoef;
	}

	public override DamageModifierData GetDamageModifier()
	{
		return weaponData.DamageModifier;
	}
}
