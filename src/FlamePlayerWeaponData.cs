/// <summary>
/// The player's flamethrower's values.
/// </summary>
public class FlamePlayerWeaponData : BaseWeaponData
{
	public FlamePlayerWeaponData(WeaponData weaponData) : base(weaponData)
	{
	}
}
