/// <summary>
/// A soldier's gun's values.
/// </summary>
public class AIHumanWeaponData : BaseWeaponData
{
	public AIHumanWeaponData(WeaponData weaponData) : base(weaponData)
	{
	}
}
