using UnityEngine;

/// <summary>
/// Makes the player's weapon objects (under the player's weapon root) and removes them.
/// </summary>
public static class WeaponFactory
{
	public static PlayerWeaponBehaviour Create(PlayerWeaponData weaponData)
	{
		PlayerWeaponBehaviour weapon = new GameObject(weaponData.Id).AddComponent<PlayerWeaponBehaviour>();
		weapon.BaseWeaponData = weaponData.Type == WeaponType.FLAMETHROWER ? new FlamePlayerWeaponData(weaponData.WeaponData) : new BaseWeaponData(weaponData.WeaponData);
		if (PlayerWeaponRoot.Exists)
		{
			weapon.transform.parent = PlayerWeaponRoot.Instance.transform;
		}
		return weapon;
	}

	public static void Kill(PlayerWeaponBehaviour weapon)
	{
		Object.Destroy(weapon.gameObject);
	}
}
