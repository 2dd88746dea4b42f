/// <summary>
/// The kind of a weapon: the player's slots and the enemies' guns.
/// </summary>
public enum WeaponType
{
	NONE,
	RIFLE,
	MACHINE_GUN,
	ROCKET_LAUNCHER,
	FLAMETHROWER,
	RAILGUN,
	ANTI_TANK,
	GRENADE,
	TANK,
	AIHUMAN_RIFLE,
	AIHUMAN_MACHINE_GUN,
	AIHUMAN_ROCKET_LAUNCHER
}
