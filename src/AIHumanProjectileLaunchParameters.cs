/*
 * Supplies launch values for projectiles fired with AIHumanWeaponData. Damage, ranges, head-shot
 * coefficient, fire rate, speed coefficient and damage modifier are read from weaponData, while
 * DamageMultiplier and PowerExplosion are held on the object. weaponData must be assigned before
 * any of the getters that read it are called.
 */
using UnityEngine;

public class AIHumanProjectileLaunchParameters : ProjectileLaunchParameters
{
	public float DamageMultiplier;
	public float PowerExplosion;
	public AIHumanWeaponData weaponData;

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
		// Any multiplier above 1 counts as overpowered; exactly 1 does not.
		return (DamageMultiplier > 1.0f);
	}

	public override float GetFireRate()
	{
		return weaponData.FireRate;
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
