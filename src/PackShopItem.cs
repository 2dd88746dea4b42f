/*
 * Defines a pack item read from XML whose contents are other shop items, stored as pack parts
 * filed under its id. Parts are looked up lazily from the shop config and cached. Override copies
 * the pack's own settings onto another pack and clears that cache. Give hands out every part. The
 * TO getters choose between the first and second price set by checking which one is configured.
 * PurchaseForSecondPrice charges the second price and hands the pack over through OnPurchase.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Zenmetor.Localization;
using UnityEngine;

/// <summary>
/// Пак может содержать несколько разных элементов.
/// </summary>
[XmlType("packItem")]
public class PackShopItem : CommonShopItem
{
    #region Поля

    /// <summary>
    /// Nullable backing fields: the properties below read null as 0 or as a derived value, and the
    /// TO getters test _OTOPrice for a value.
    /// </summary>
    [XmlAttribute("timerInMinutes")]
    public int? _timerInMinutes;
    [XmlAttribute("saleDescription")]
    public string saleDescription;
    [XmlAttribute("imagePos")]
    public string imagePos;
    [XmlAttribute("imageScale")]
    public string imageScale;
    [XmlAttribute("justOnStart")]
    public bool justOnStart;
    [XmlAttribute("descriptionId")]
    public string descriptionId;
    [XmlAttribute("OTOmissionId")]
    public string OTOmissionId;
    [XmlAttribute("LTO")]
    public bool? LTO = false;
    [XmlAttribute("totalPrice")]
    public int? totalPrice;
    [XmlAttribute("TOOrder")]
    public int? _TOOrder;

    [XmlAttribute("OTOPrice")]
    public int? _OTOPrice;

    [XmlAttribute("OTODiscount")]
    public int? _OTODiscount;

    [XmlAttribute("OTOPrice2")]
    public int? _OTOPrice2;

    [XmlAttribute("OTODiscount2")]
    public int? _OTODiscount2;

    #endregion // Поля

    #region Свойства

    public int? timerInMinutes
    {
        // Declared nullable, yet never null, because a missing value becomes 0.
        get { return _timerInMinutes ?? 0; }
    }

    public string description
    {
        // Empty when no descriptionId is set; otherwise the localized string for that id.
        get { return string.IsNullOrEmpty (descriptionId) ? string.Empty : Strings.GetString (descriptionId); }
    }

    public int TOOrder
    {
        get { return _TOOrder ?? 0; }
    }

    public int OTOPrice
    {
        get { return _OTOPrice ?? 0; }
    }

    public int OTODiscount
    {
        get
        {
            // When no discount is configured it is derived from the prices: with OTOPrice 60 and
            // basePrice 80, 60 * 100 / 80 = 75, giving 100 - 75 = 25 percent.
            return _OTODiscount ?? (100 - Mathf.RoundToInt (OTOPrice * 100f / basePrice));
        }
    }

    public int OTOPrice2
    {
        get { return _OTOPrice2 ?? 0; }
    }

    public int OTODiscount2
    {
        get
        {
            // Same derivation for the second price set, using OTOPrice2 and basePrice2.
            return _OTODiscount2 ?? (100 - Mathf.RoundToInt (OTOPrice2 * 100f / basePrice2));
        }
    }

    #endregion // Свойства

    #region CommonShopItem overrides

    public override string GetShopPrefabPath ()
    {
        // Packs reuse the weapon plate prefab.
        return "WeaponShopItemPlate";
    }

    public override ShopConfigItem Clone ()
    {
        // A fresh instance is filled by pushing this item's values into it through Override.
        var newItem = new PackShopItem ();
        Override (newItem);
        return newItem;
    }

    public override void Override (ShopConfigItem other)
    {
        base.Override (other);

        // Values flow from this pack into other, so other must be a PackShopItem; otherPack is
        // used without a null check.
        var otherPack = other as PackShopItem;
        OverrideValue (ref otherPack._timerInMinutes, _timerInMinutes);
        OverrideValue (ref otherPack.saleDescription, saleDescription);
        OverrideValue (ref otherPack.imagePos, imagePos);
        OverrideValue (ref otherPack.imageScale, imageScale);
        OverrideValue (ref otherPack.descriptionId, descriptionId);
        OverrideValue (ref otherPack._OTOPrice, _OTOPrice);
        OverrideValue (ref otherPack._OTODiscount, _OTODiscount);
        OverrideValue (ref otherPack._OTOPrice2, _OTOPrice2);
        OverrideValue (ref otherPack._OTODiscount2, _OTODiscount2);
        OverrideValue (ref otherPack.OTOmissionId, OTOmissionId);
        OverrideValue (ref otherPack.LTO, LTO);
        OverrideValue (ref otherPack.totalPrice, totalPrice);
        OverrideValue(ref otherPack._TOOrder, _TOOrder);

        // Parts are cached per pack id, so the overridden pack's cache is dropped and rebuilt on
        // the next read.
        otherPack._parts = null;
    }

    #endregion // CommonShopItem overrides

    #region Интерфейс

    /// <summary>
    /// Часто используемый список подпакетов
    /// </summary>
    private List<PackPartShopItem> _parts;

    /// <summary>
    /// Список подпакетов.
    /// </summary>
    /// <value>The parts.</value>
    public List<PackPartShopItem> Parts
    {
        get
        {
            //ReSharper disable once RedundantCheckBeforeAssignment
            if (_parts == null
            && MainSingleton.ShopData.ShopConfig != null)
			{
				var packs = MainSingleton.ShopData.ShopConfig.GetItemsByType<PackPartShopItem> ();

				_parts = RewardHelper.GetRewardsForContainer(packs, id, false);
			}// if

			return  _parts;
        }
    }

    /// <summary>
    /// Вернуть список всех оружий в паке.
    /// </summary>
    public List<WeaponShopItem> GetWeaponsList()
    {
        // Collects the items of WEAPON parts. An entry is null when such a part's CommonShopItem
        // is not a WeaponShopItem. The list is empty when Parts is null.
        var weapons = new List<WeaponShopItem> ();
		
		if (Parts != null) 
		{
			for (int iPart = 0; iPart < Parts.Count; ++iPart)
			{
				if (Parts[iPart].RewardType == RewardType.WEAPON)
				{
					weapons.Add (Parts[iPart].CommonShopItem as WeaponShopItem);
				}
			}
		}
        return weapons;
    }

    /// <summary>
    /// Вернуть список всех расходников в паке.
    /// </summary>
    public List<PackPartShopItem> GetConsumablesList ()
    {
        // Keeps the CONSUMABLE parts themselves rather than their items; empty when Parts is null.
        var consumables = new List<PackPartShopItem> ();
		
		if (Parts != null) 
		{
			for (int iPart = 0; iPart < Parts.Count; ++iPart)
			{
				if (Parts[iPart].RewardType == RewardType.CONSUMABLE)
				{
					consumables.Add(Parts[iPart]);
				}
			}
		}
        return consumables;
    }

    /// <summary>
    /// Дать игроку пак
    /// </summary>
    public override void Give ()
    {
        GameAnalytics.ReceiveItem(this);
        
        // A pending TAPS_PRICE tutorial step is reported complete only while the main tutorial is
        // unfinished and the last recorded step is the one just before it.
        if (TutorialRoot.IsMainCompleted() == false && GameStatisticAnalytics.TutorialStepName == TutorialSteps.GetPreviousStep ("TAPS_PRICE"))
        {
            GameAnalytics.TutorialStepCompleted("TAPS_PRICE");
        }

		if (Parts != null) 
		{
			for (int iPart = 0; iPart < Parts.Count; ++iPart)
			{
				var part = Parts[iPart];

				//Give every part
				part.Give (part.packId, "STORE");
			}
		}

        // Reloaded after all parts are given, so the shop shows the new state.
        MainSingleton.NUI.ReloadShopScreen (); 
    }

    public override void SetupShopPlate(BaseShopItemPlate plate_)
    {
        base.SetupShopPlate(plate_);
    }
    
    public bool IsOnSpecialActive ()
    {
        // Always false, so IsOnSale reduces to the base check.
        return false;
    }

    public override bool IsOnSale ()
    {
        return IsOnSpecialActive()||base.IsOnSale();
    }

    public string GetCurrencyTO(bool isLTO)
    {
        var currencyString = string.Empty;
        // In LTO mode the first set is chosen when a sale price is configured; otherwise _OTOPrice
        // decides. The second set is the fallback in both modes.
        if (isLTO)
            currencyString = _salePrice.HasValue ? currency : currency2;
        else
            currencyString = _OTOPrice.HasValue ? currency : currency2;
        return currencyString;
    }

    public int GetPriceTO(bool isLTO)
    {
        var price = 0;
        // Pairs with GetCurrencyTO: outside LTO mode, _OTOPrice set yields OTOPrice, else
        // OTOPrice2; in LTO mode the same test on _salePrice picks salePrice or salePrice2.
        if (isLTO)
            price = _salePrice.HasValue ? salePrice : salePrice2;
        else
            price = _OTOPrice.HasValue ? OTOPrice : OTOPrice2;
        return price;
    }

    public int GetOldPriceTO(bool isLTO)
    {
        var price = 0;
        // The old price is price for the first set and price2 for the second, in either mode.
        if (isLTO)
            price = _salePrice.HasValue ? this.price : price2;
        else
            price = _OTOPrice.HasValue ? this.price : price2;
        return price;
    }

    public int GetDiscountTO(bool isLTO)
    {
        var discount = 0;
        // OTODiscount and OTODiscount2 fall back to values derived from the prices when they are
        // not configured.
        if (isLTO)
            discount = _salePrice.HasValue ? saleDiscount : saleDiscount2;
        else
            discount = _OTOPrice.HasValue ? OTODiscount : OTODiscount2;
        return discount;
    }

    public bool IsDownloaded()
    {
        // True unless a weapon part's data reports its packs not ready; true when there are no
        // parts or no weapon parts.
        if (Parts != null)
        {
            for (int iPart = 0; iPart < Parts.Count; ++iPart)
            {
                if (Parts[iPart].RewardType == RewardType.WEAPON)
                {
                    var weaponData = (Parts[iPart].CommonShopItem as WeaponShopItem).GetWeaponData();

                    var packReady = weaponData.ArePacksReady();

                    if (!packReady)
                    {
                        return false;
                    }// if
                }// if
            }// for
        }// if

        return true;
    }

    public bool IsPurchased()
    {
        // True unless some weapon part's item is an unpurchased WeaponShopItem. Parts whose item
        // is not a WeaponShopItem are skipped, and the loop stops at the first unpurchased weapon.
        var isPurchased = true;
        if (Parts != null)
        {
            for (int iPart = 0; iPart < Parts.Count; ++iPart)
            {
                if (Parts[iPart].RewardType == RewardType.WEAPON)
                {
                    var w = Parts[iPart].CommonShopItem as WeaponShopItem;

                    if (w != null
                    && !w.IsPurchased())
                    {
                        isPurchased = false;
                        break;
                    }// if
                }// if
            }// for
        }// if

        return isPurchased;
    }
	
	public override void Check()
	{
	}
    #endregion //Публичый интерфейс

    public override string GetShopDescription ()
    {
        if (Parts == null)
        {
            return string.Empty;
        }

        // Puts each part's name on its own line, with a newline after the last one too.
        var text = string.Empty;
        foreach (var part in Parts)
        {
            text += part.name;
            text += "\n";
        }//foreach part
        return text;
    }

    public void PurchaseForSecondPrice()
    {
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
			
            if (Utils.IsSoftCurrency (currency2)) 
            {
                MainSingleton.PlayerData.ReduceSoftCurrency(price2);
                GameAnalytics.SinkSC(price2, id, itemName, itemType);
            }//if
            else if (Utils.IsHardCurrency (currency2)) 
            {
                MainSingleton.PlayerData.ReduceHardCurrency(price2);
                GameAnalytics.SinkHC(price2, id, itemName, itemType);
            }//else if
            else if (Utils.IsGemsCurrency (currency2)) 
            {
                MainSingleton.PlayerData.ReduceGemsCurrency(price2);
                GameAnalytics.SinkGC(price2, id, itemName, itemType);
            }
        }//if

        if (!readyToPurchase)
        {
            // There wasn't enough money for this purchase
            MainSingleton.NUI.ShowNotEnoughMoney(null, currency2, price2);
        }//if
        else
        {
            // This item was purchased successfully, so allocate it to player
            OnPurchase ();
        }//else
    }

    /// <summary>
    /// Packs are reported to analytics in the consumables category.
    /// </summary>
    public override string ItemCategoryForAnalytics { get { return "consumables"; } }
}
