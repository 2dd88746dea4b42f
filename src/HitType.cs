/// <summary>
/// The special effect an armour's proc adds to a hit.
/// </summary>
public enum HitType
{
	None,
	Fire_Hit,
	CriticalStrike_Hit,
	Explosion_Hit
}
