/*
 * Holds the settings for a burn attack: where it fires from, the target points, layer mask, owner
 * and weapon identity, plus area, duration, self-damage and plague values. It does not derive from
 * ProjectileLaunchParameters, so it carries its own overpowered check.
 */
using UnityEngine;

public class BurnProjectileLaunchParameters
{
	public Transform	FireTransform;
	public Vector3		FirePosition = Vector3.zero;
	public Vector3		StartPosition = Vector3.zero;
	public Vector3		EndPosition = Vector3.zero;
	public string		Tag;
	/// <summary>
	/// 65535 sets bits 0 to 15, so layers 16 to 31 are left out by default.
	/// </summary>
	public int			LayerMask = 65535;
	public int			WeaponId = -1;
	public WeaponOwner	Owner;
	public WeaponType	WeaponType;
	public EDamageType	DamageType;
	public float		DamageMultiplier;
	public float		PowerExplosion;
	public VantagePoint PlayerVP;

	// Specific variables
	public float		aoe;
	public float		duration;
	public float		selfDamage;
	public float		plagueDamage;
	public float		plagueDuration;
	public float		plagueChance;	//for safelivesaver skill - probability of plague start
	public string       effectName = string.Empty;

	public bool GetOverpowered()
	{
		return (DamageMultiplier > 1.0f);
	}
}
