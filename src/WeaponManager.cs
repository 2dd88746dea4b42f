using System.Collections.Generic;

/// <summary>
/// The weapons config and one PlayerWeaponData a weapon.
/// </summary>
public class WeaponManager : Singleton<WeaponManager>
{
	public const string CONFIG_FILENAME = "Assets/Configs/XML/Weapons.xml";

	private WeaponsConfig _weaponsConfig;
	private RegionFlagsConfig _regionFlags;
	private readonly Dictionary<string, PlayerWeaponData> _weapons = new Dictionary<string, PlayerWeaponData>();

	public WeaponsConfig WeaponsConfig
	{
		get { return _weaponsConfig ?? (_weaponsConfig = Utils.DeserializeObject<WeaponsConfig>(CONFIG_FILENAME)); }
	}

	/// <summary>
	/// The flags weapons show.
	/// </summary>
	public RegionFlagsConfig RegionFlags
	{
		get { return _regionFlags ?? (_regionFlags = RegionFlagsConfig.LoadInstance()); }
	}

	/// <summary>
	/// Null for an unknown id.
	/// </summary>
	public PlayerWeaponData GetWeaponById(string id)
	{
		if (id == null)
		{
			return null;
		}
		PlayerWeaponData weapon;
		if (_weapons.TryGetValue(id, out weapon))
		{
			return weapon;
		}
		WeaponData data = WeaponsConfig.items.Find(w => w.id == id);
		if (data == null)
		{
			return null;
		}
		weapon = new PlayerWeaponData(data);
		_weapons[id] = weapon;
		return weapon;
	}

	/// <summary>
	/// The shop group that sells the weapon.
	/// </summary>
	public ShopConfigGroup GetShopGroupByWeaponId(string id)
	{
		return MainSingleton.ShopData.ShopConfig.groups.Find(g => g.itemRefs.Exists(r => r.id == id));
	}
}
