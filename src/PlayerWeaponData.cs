using System.Collections.Generic;

/// <summary>
/// A weapon as the player has it: its config values, whether it is bought (saved under
/// "Weapon{id}.Purchased") and whether it is in a slot.
/// </summary>
public class PlayerWeaponData
{
	public readonly WeaponData WeaponData;
	public int guiPower;

	private bool _purchased;
	private bool _equiped;

	public PlayerWeaponData(WeaponData weaponData)
	{
		WeaponData = weaponData;
		guiPower = weaponData.guiPower;
		_purchased = StorageHelper.ReadBool(PurchasedKey, false);
	}

	private string PurchasedKey
	{
		get { return "Weapon" + Id + ".Purchased"; }
	}

	public string Id
	{
		get { return WeaponData.id; }
	}

	public string NameId
	{
		get { return WeaponData.NameId; }
	}

	public WeaponType Type
	{
		get { return WeaponData.Type; }
	}

	public int Tier
	{
		get { return WeaponData.Tier; }
	}

	public int FirstRegionFromZero
	{
		get { return WeaponData.FirstRegion; }
	}

	public int LastRegionFromZero
	{
		get { return WeaponData.LastRegion; }
	}

	public string StringId
	{
		get { return WeaponData.id; }
	}

	public string UpgradeTreeId
	{
		get { return WeaponData.id; }
	}

	/// <summary>
	/// The flag of the weapon's country.
	/// </summary>
	public RegionFlag Flag
	{
		get { return Singleton<WeaponManager>.Instance.RegionFlags.items.Find(f => f.id == WeaponData.Flag); }
	}

	public bool Purchased
	{
		get { return _purchased; }
	}

	public bool Equiped
	{
		get { return _equiped; }
	}

	public void Purchase(bool flush)
	{
		_purchased = true;
		StorageManagerCached.WriteCached(PurchasedKey, true);
		if (flush)
		{
			StorageManagerCached.Flush();
		}
	}

	public void SetEquiped(bool equiped)
	{
		_equiped = equiped;
	}

	/// <summary>
	/// Whether the asset packs the weapon needs are loaded.
	/// </summary>
	public bool ArePacksReady()
	{
		return AssetBundlePacksProvider.ArePacksAlreadyLoaded(AssetBundlePacksProvider.GetAllUrlsForEntity(Id));
	}

	public float GetUpgradeGUIParamBase(UpgradeTreeData.UpgradeStatsType type)
	{
		return guiPower;
	}

	public float GetUpgradeGUIParam(UpgradeTreeData.UpgradeStatsType type)
	{
		return guiPower;
	}

	/// <summary>
	/// Adjusts the weapon's values to the game's difficulty; the game has one difficulty, so they stay
	/// as configured.
	/// </summary>
	public void ChangeParamsByDiffitucltType()
	{
	}
}
