using UnityEngine;

/// <summary>
/// A weapon's battle values, from the weapons config, and its clip.
/// </summary>
public class BaseWeaponData
{
	public readonly WeaponData WeaponData;
	public readonly WeaponClip WeaponClip;
	public DamageModifierData DamageModifier = new DamageModifierData();

	public BaseWeaponData(WeaponData weaponData)
	{
		WeaponData = weaponData;
		WeaponClip = new WeaponClip(weaponData.ClipSize);
	}

	public string Id
	{
		get { return WeaponData.id; }
	}

	public string NameId
	{
		get { return WeaponData.NameId; }
	}

	public WeaponType Type
	{
		get { return WeaponData.Type; }
	}

	/// <summary>
	/// Machine guns and rocket launchers have their own grips; every other weapon is held as a rifle.
	/// </summary>
	public GripWeaponType GripType
	{
		get { return Type == WeaponType.MACHINE_GUN ? GripWeaponType.MACHINE_GUN : Type == WeaponType.ROCKET_LAUNCHER ? GripWeaponType.ROCKET_LAUNCHER : GripWeaponType.RIFLE; }
	}

	public float Damage1
	{
		get { return WeaponData.Damage1; }
	}

	public float Damage2
	{
		get { return WeaponData.Damage2; }
	}

	public float Range1
	{
		get { return WeaponData.Range1; }
	}

	public float Range2
	{
		get { return WeaponData.Range2; }
	}

	public float HeadShotCoef
	{
		get { return WeaponData.HeadShotCoef; }
	}

	public float FireRate
	{
		get { return WeaponData.FireRate; }
	}

	public float ProjectileSpeedCoef
	{
		get { return WeaponData.ProjectileSpeedCoef; }
	}

	public int KilledMessageId
	{
		get { return WeaponData.KilledMessageId; }
	}

	/// <summary>
	/// Damage1 up to Range1, Damage2 from Range2, and in between on a line.
	/// </summary>
	public float GetDamage(float range)
	{
		return Range2 <= Range1 ? Damage1 : Mathf.Lerp(Damage1, Damage2, (range - Range1) / (Range2 - Range1));
	}
}
