/*
 * Launch parameters whose damage, range and coefficient values are stored directly in fields
 * rather than read from weapon data. Grenade keeps one and passes it on to its Explosion. Fire
 * rate is always 0, and there is no damage modifier.
 */
using UnityEngine;

public class SerializableProjectileLaunchParameters : ProjectileLaunchParameters
{
	public float Range1;
	public float Range2;
	public float Damage1;
	public float Damage2;
	public float DamageMultiplier = 1f;
	public float HeadShotCoef = 1f;
	public float PowerExplosion = 35000f;
	public float ChargeTime = 0f;
	public float ProjectileSpeedCoef = 1f;
	public bool Overpowered = false;
		
	public override float GetDamage(float range)
	{
		// Interpolates damage linearly from range 1 to range 2, clamped at both ends. Example:
		// Range1 2, Range2 6, Damage1 100, Damage2 20 and range 4 give t 0.5 and damage 60. When
		// Range2 is not above Range1, Damage1 is returned and no division happens.
		return (Range2 <= Range1) ? Damage1
			: Mathf.Lerp(Damage1, Damage2, (Mathf.Clamp(range, Range1, Range2) - Range1) / (Range2 - Range1));
	}

	public override float GetDamage1()
	{
		return Damage1;
	}

	public override float GetDamage2()
	{
		return Damage2;
	}

	public override float GetRange1()
	{
		return Range1;
	}

	public override float GetRange2()
	{
		return Range2;
	}

	public override float GetDamageMultiplier()
	{
		return DamageMultiplier;
	}

	public override float GetHeadShotCoef()
	{
		return HeadShotCoef;
	}

	public override float GetPowerExplosion()
	{
		return PowerExplosion;
	}

	public override bool GetOverpowered()
	{
		// Overpowered means any multiplier above 1. The Overpowered field is not read.
		return GetDamageMultiplier() > 1f;
	}

	public override float GetFireRate()
	{
		return 0f;
	}

	public override float GetProjectileSpeedCoef()
	{
		return ProjectileSpeedCoef;
	}

	public override DamageModifierData GetDamageModifier()
	{
		// A null modifier makes Explosion skip the modifier scaling.
		return null;
	}
}
