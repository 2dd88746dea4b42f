// ReSharper disable once RedundantUsingDirective
using System.Collections.Generic;
using System.Linq;
using Zenmetor.Localization;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Магазин с типом WeaponShopItem представляет вооружения которые можно приобрести или улучшить в хабе.
/// </summary>
[XmlType("weaponItem")]
public class WeaponShopItem : CommonShopItem
{
	public WeaponShopItem()
	{
        // GUIParamMax is created here so it is never null, including on instances built by
        // XmlSerializer, which skips it because of XmlIgnore.
        GUIParamMax = new Dictionary<UpgradeTreeData.UpgradeStatsType, int>();
	}

    [XmlIgnore]
    public Dictionary <UpgradeTreeData.UpgradeStatsType, int> GUIParamMax;

    #region Поля

    #region Поялнительные поля

    [XmlAttribute("weapon")]
    public string weapon;

    /// <summary>
    /// Надпись в плашке о том, что вооружение заблокировано
    /// </summary>
    [XmlAttribute("lockedTextId")]
    public string lockedTextId;

    /// <summary>
    /// Если указан, то оружие покупается за реальные деньги с другого айтема, т.е. при покупке одного, открывается доступ к покупке другого.
    /// </summary>
    [XmlAttribute("indirectPurchaseID")]
    public string indirectPurchaseID;

    [XmlAttribute("goldenBorder")]
    public string _goldenBorder;

    public bool goldenBorder 
    {
        // True only when the attribute reads "true" in any letter case: "TRUE" gives true, while a
        // missing value or "yes" gives false.
        get { return string.IsNullOrEmpty(_goldenBorder) ? false : _goldenBorder.ToLower() == "true";  }
    }

	#endregion //Поялнительные поля

    #endregion //Поля

    public override string GetShopPrefabPath()
    {
        return "WeaponShopItemPlate";
    }

    public override string name
    {
        // Localized name of the weapon registered under this item's id; WeaponManager must know
        // that id.
        get { return Zenmetor.Localization.Strings.GetString(Singleton<WeaponManager>.Instance.GetWeaponById(id).NameId); }
    }

	public override void Override(ShopConfigItem other)
    {
		// Base fields are written first, then the weapon fields. other must be a WeaponShopItem,
		// since otherWeapon is used unchecked.
		base.Override(other);
		
		var otherWeapon = other as WeaponShopItem;
        
        OverrideValue(ref otherWeapon.lockedTextId, lockedTextId);
		OverrideValue(ref otherWeapon.weapon, weapon);
		OverrideValue(ref otherWeapon.indirectPurchaseID, indirectPurchaseID);
        OverrideValue(ref otherWeapon._goldenBorder, _goldenBorder);
	}
	
	public override ShopConfigItem Clone()
	{
		// A fresh instance is filled from this one through Override.
		var newItem = new WeaponShopItem();
		Override(newItem);
		return newItem;
	}

    public int Tier
    {
        get
        {
			return GetWeaponData().Tier;
        }
    }

	public override int RegionNumberForAnalytics
	{
		get
		{
			// Keeps the base region unless WeaponManager knows the weapon; in that case its
			// zero-based last region is reported.
			int number = base.RegionNumberForAnalytics;
			var wpn = Singleton<WeaponManager>.Instance.GetWeaponById (id);
			if (wpn != null)
			{

                number = wpn.LastRegionFromZero;
			}

			return number;
		}
	}

    /// <summary>
    /// Дать игроку запись о доступности это вооружения
    /// </summary>
    public override void Give ()
    {
		// Unknown ids do nothing, not even analytics. Otherwise the weapon is marked purchased,
		// then equipped, then logged. Equip returns early when asset packs are not loaded, so a
		// given weapon is not always equipped.
		var wpn = Singleton<WeaponManager>.Instance.GetWeaponById(id);
		if (wpn == null)
		{
			return;
		}

		wpn.Purchase(false);

		Equip ();
		
        GameAnalytics.ReceiveItem(this);
	}

	public override string GetShopDescription()
	{
		// GetUpgradedAttributeValue ignores its second argument, so this shows the weapon data's
		// guiPower field.
		string result = string.Empty;
		result += "\nPower: " + GetUpgradedAttributeValue("guiPower", "guiPowerAdd");

        return result;
	}

    public override void Equip ()
    {
		// Equipping needs every asset bundle pack for this id loaded and the weapon known. The
		// weapon then becomes the player's weapon for its Type, and state listeners are notified.
		var urls = AssetBundlePacksProvider.GetAllUrlsForEntity(id);
		var packsAreReady = AssetBundlePacksProvider.ArePacksAlreadyLoaded(urls);
		if (!packsAreReady)
		{
			return;
		}

        var wpn = Singleton<WeaponManager>.Instance.GetWeaponById(id);
		if (wpn == null)
		{
			return;
		}

        MainSingleton.PlayerData.SetWeaponDataForType (wpn.Type, wpn);
        onStateChange ();
    }

    public void OnEquipStateChanged ()
    {
        onStateChange ();
    }

    #region Проверки состояний и командования Мэном

    /// <summary>
    /// Куплено
    /// </summary>
    public virtual bool IsPurchased()
    {
		// Unlike IsBought, there are no null checks here: the weapon must be registered.
		var weap = Singleton<WeaponManager>.Instance.GetWeaponById(id);
        return weap.Purchased;
    }

    /// <summary>
    /// Надет на Мэна
    /// </summary>
    public override bool IsEquipped()
    {
		return Singleton<WeaponManager>.Instance.GetWeaponById (id).Equiped;
    }

    /// <summary>
    /// Куплено
    /// </summary>
    public override bool IsBought()
    {
        // Returns false when WeaponManager has no instance or no weapon for the id.
        return Singleton<WeaponManager>.Instance != null && Singleton<WeaponManager>.Instance.GetWeaponById(id) != null && Singleton<WeaponManager>.Instance.GetWeaponById(id).Purchased;
    }

    /// <summary>
    /// Проверить, можно ли купить вооружение в открытых регионах
    /// </summary>
    public bool CanBeBoughtByUnlockedRegions()
    {
        // Needs the weapon unbought and some unlocked region index inside its First..Last range.
        // For range 2..4 with regions 0..2 unlocked, i = 2 matches and the result is true.
        if(!CanBeBought())
            return false;
        for(var i = 0; i < RegionsHelper.GetRegionsCount(); i++)
        {
            if(!MainSingleton.LevelProgression.IsRegionLocked(i) && GetWeaponData().FirstRegionFromZero <= i && GetWeaponData().LastRegionFromZero >= i)
                return true;
        }

        return false;
    }

    public override bool CanBeBought()
    {
        return false == IsBought ();
    }

    public override bool CanBeEquipped()
    {
        // Equipping needs the weapon bought and not yet equipped; upgrading needs only that it is
        // bought.
        return IsBought() && false == IsEquipped ();
    }

    public override bool CanBeUpgraded()
    {
        return IsBought();
    }

    public void PurchaseForSecondPrice ()
    {
        // Soft-currency second-price purchases are blocked while the weapon's first region lies
        // beyond the player's current one. For example, first region 3 with current region 1 opens
        // the restriction popup and returns without charging.
        var mustPreventPurchaseDueToRestriction = (currency2 == "soft");
        if (mustPreventPurchaseDueToRestriction)
        {
            var item_ = this;

            var wpnData_ = item_.GetWeaponData();
            if (wpnData_.FirstRegionFromZero > MainSingleton.PlayerData.CurrentRegion)
            {
                PurchaseRestrictionPopup.Open(item_);

                return;
            }// if
        }// if

        // Check if there is enough money for this purchase
        var readyToPurchase = false;

        // Check if there is enough money for this purchase
        if (MainSingleton.PlayerData.IsEnoughMoney(currency2, price2))
        {
            // Mark purchase as succeeded
            readyToPurchase = true;

            // Reduce player money
            string itemName = NameForAnalytics;
            string itemType = ItemCategoryForAnalytics;
			
			// Both the deduction and the analytics sink follow the kind of currency2.
			if (Utils.IsSoftCurrency (currency2)) 
			{
				MainSingleton.PlayerData.ReduceSoftCurrency (price2);
				GameAnalytics.SinkSC (price2, id, itemName, itemType);
			}//if
			else if (Utils.IsHardCurrency (currency2)) 
			{
				MainSingleton.PlayerData.ReduceHardCurrency (price2);
				GameAnalytics.SinkHC (price2, id, itemName, itemType);
			}//else if
			else if (Utils.IsGemsCurrency (currency2)) 
			{
				MainSingleton.PlayerData.ReduceGemsCurrency (price2);
				GameAnalytics.SinkGC (price2, id, itemName, itemType);
			}
        }//if

        if (!readyToPurchase)
        {
            // There wasn't enough money for this purchase
            var shopScreenObj = Util.FindChildWithComponent<ShopScreen>(MainSingleton.NUI);
			// The bool casts use Unity's object test, so a missing or destroyed ShopScreen gives
			// the popup a null model texture.
			ShopScreen shopScreen = (bool) shopScreenObj ? shopScreenObj.GetComponent<ShopScreen>() : null;
            MainSingleton.NUI.ShowNotEnoughMoney((bool)shopScreen ? shopScreen.shopModelTexture : null, currency2, price2);
        }//if
        else
        {
            // This item was purchased successfully, so allocate it to player
            OnPurchase ();
        }//else
    }// func

    public override void RefreshState()
    {
        // Only re-notifies state listeners; no weapon data changes.
        onStateChange ();
    }

	#endregion //Проверки состояний и командования Мэном

	#region Доступ к информации
    public virtual PlayerWeaponData GetWeaponData()
	{
        // Can be null for an unknown id, as Give's check allows. Tier, IsPurchased and
        // SetupShopPlate use the result directly.
        var weapData = Singleton<WeaponManager>.Instance.GetWeaponById(id);
        return weapData;
	}

    public override string GetUpgradeTreeId()
    {
        var wpn = Singleton<WeaponManager>.Instance.GetWeaponById(id);
        // Empty string when the weapon is unknown, in both tree getters.
        if (wpn == null)
            return string.Empty;
        return wpn.UpgradeTreeId;
    }

    public override string GetUpgradeTreeEntity()
    {
        var wpn = Singleton<WeaponManager>.Instance.GetWeaponById(id);
        if (wpn == null)
            return string.Empty;
        return wpn.StringId;
    }

    public override void SetupShopPlate(BaseShopItemPlate plate_)
    {
        // Power text is colored against the best bought weapon of the same Type in the group
        // ShopScreen last showed: green above it, red below, white when equal. If none is bought,
        // the comparison uses this weapon's own Power param. For example, best bought 120 and
        // guiPower 150 give green.
        base.SetupShopPlate(plate_);

        // Assumes the plate is a CommonShopItemPlate.
        var plate = plate_ as CommonShopItemPlate;

        var weaponData = GetWeaponData();

        var equippedItems = MainSingleton.ShopData.ShopConfig.FindGroup(ShopScreen.lastGroupName).rawItemRefs
            .Where(r => r.item is WeaponShopItem && (r.item as WeaponShopItem).GetWeaponData().Type == weaponData.Type && (r.item as WeaponShopItem).IsBought())
            .Select(i => i.item as WeaponShopItem);

        // Checked first because Max throws on an empty sequence; Max enumerates the lazy query
        // again.
        var equp = equippedItems.Count() > 0;

        float maxPower = equp ?
            equippedItems.Max(w => w.GetUpgradeGUIParam(UpgradeTreeData.UpgradeStatsType.Power)) :
            GetUpgradeGUIParam(UpgradeTreeData.UpgradeStatsType.Power);

        plate.powerIcon.gameObject.SetActive(true);
        plate.regionBackground.gameObject.SetActive(true);
        plate.flagFrame.gameObject.SetActive(true);



        plate.itemName.text = name;
        plate.power.text = weaponData.guiPower.ToString();
        plate.power.color = weaponData.guiPower > maxPower ? Color.green : weaponData.guiPower < maxPower ? Color.red : Color.white;
        plate.SetRegion(weaponData.FirstRegionFromZero, weaponData.LastRegionFromZero);
    }

	public float GetBaseAttributeValue(string attributeName)
	{
		var weapData = GetWeaponData();
		// Reads a public field of the weapon data by name through reflection and parses its text
		// as a number. A guiPower of 42 becomes "42" and then 42f; an unknown name gives 0.
		var fld = weapData.GetType().GetField(attributeName);
		return fld == null ? 0 : (float)System.Convert.ToDouble(fld.GetValue(weapData).ToString());
	}

	public float GetUpgradedAttributeValue(string attributeName, string attributeUpgradeName)
	{
		// The upgrade attribute name is not used; the base value is returned.
		return GetBaseAttributeValue(attributeName);
	}

    public float GetUpgradeGUIParamBase(UpgradeTreeData.UpgradeStatsType type)
    {
        var weapData = GetWeaponData();
        return weapData.GetUpgradeGUIParamBase(type);
    }

    public float GetUpgradeGUIParam(UpgradeTreeData.UpgradeStatsType type)
    {
        var weapData = GetWeaponData();
        return weapData.GetUpgradeGUIParam(type);
    }

    public float GetUpgradeGUIParamWithUpgrade(UpgradeTreeData.UpgradeStatsType type, WeaponNodeData u)
    {
        var weapData = GetWeaponData();
        // Current value plus the node's contribution, as a preview of the upgrade.
        return weapData.GetUpgradeGUIParam(type) + u.GetUpgradeGUIParamAdd(type);
    }

    public float GetUpgradeGUIParamWithoutUpgrade(UpgradeTreeData.UpgradeStatsType type, WeaponNodeData u)
    {
        var weapData = GetWeaponData();
        // Subtracts the node's contribution and rounds: 105.6 minus 10 gives 95.6, returned as 96.
        return Mathf.RoundToInt(weapData.GetUpgradeGUIParam(type) - u.GetUpgradeGUIParamAdd(type));
    }

    public string formattedPower
    {
        get
        {
            // Produces a space, then the value rounded with group separators; 12345.6 gives "
            // 12,346" under a culture using commas.
            return string.Format("{0} {1:#,###0}", string.Empty, GetUpgradeGUIParam(UpgradeTreeData.UpgradeStatsType.Power));
        }
    }

    public string formattedUpgrades
    {
        get
        {
            // Fixed values, so the text is always 0.5/1 with the current culture's decimal
            // separator.
            return string.Format("{0}/{1}", 0.5f, 1f);
        }
    }

    public float upgradeProgress
    {
        get
        {
            // Constant 0.5, which Clamp01 leaves unchanged.
            return Mathf.Clamp01(0.5f);
        }
    }

	#endregion //Доступ к информации

	/// <summary>
	/// Performs no check for weapons.
	/// </summary>
	public override void Check()
	{
	}
}
