/// <summary>
/// The messages an armour proc shows: its own, and the one for a kill.
/// </summary>
public class BaseAdditionalInfo
{
	public int ProcMessageId;
	public int KilledMessageId;
}

/// <summary>
/// A fire proc.
/// </summary>
public class FireInfo : BaseAdditionalInfo
{
}

/// <summary>
/// An explosion proc: its radius against soldiers and tanks, damage and push.
/// </summary>
public class ExplosionInfo : BaseAdditionalInfo
{
	public float Radius;
	public float TankRadius;
	public float Damage;
	public float PowerExplosion;
}

/// <summary>
/// A critical strike proc: the damage multiplier.
/// </summary>
public class CriticalStrikeInfo : BaseAdditionalInfo
{
	public float Multiplier = 1f;
}
