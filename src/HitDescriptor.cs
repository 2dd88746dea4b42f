using UnityEngine;

/// <summary>
/// A hit as its receivers get it through OnHit: what was hit, where, by whom and with what, and how
/// hard.
/// </summary>
public class HitDescriptor
{
	public Collider[] colliders;
	public float damage;
	public float headShotKoef = 1f;
	public float powerExplosion;
	public Vector3 position;
	public Vector3 normal;
	public Vector3 sourcePosition;
	public Vector3 explosionPosition;
	public WeaponOwner projectileOwner;
	public WeaponType weaponType;
	public WeaponHitType hitType;
	public string tag;
	public string weaponId;
	public int killedMessageId;
	public int procMessageId;
	public bool needShowKilledMessage;
	public bool needShowProcMessage;
	public bool bulletCamera;
	public bool explosion;
	public bool criticalStrike;
	public DamageModifierData modifier;
	public VantagePoint PlayerVP;
	public IAdditionalData additionalData;
}
