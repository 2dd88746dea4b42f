/// <summary>
/// How a hit strikes: a normal bullet, a heavy (anti-tank) shell, flame, or nothing of its own.
/// </summary>
public enum WeaponHitType
{
	NORMAL,
	HEAVY,
	FLAMETHROWER,
	NONE
}
