/// <summary>
/// How the player holds a weapon, which picks the animations.
/// </summary>
public enum GripWeaponType
{
	RIFLE,
	MACHINE_GUN,
	ROCKET_LAUNCHER
}
