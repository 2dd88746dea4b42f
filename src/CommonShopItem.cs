using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A shop item sold for a price in a currency, or a second price in another. On sale, salePrice
/// replaces price; overrideEnd is when a timed offer of the item ends.
/// </summary>
public class CommonShopItem : BaseShopItem
{
	[XmlAttribute("price")]
	public int? _price;
	[XmlAttribute("currency")]
	public string currency;
	[XmlAttribute("price2")]
	public int? _price2;
	[XmlAttribute("currency2")]
	public string currency2;
	[XmlAttribute("isSale")]
	public bool? _isSale;
	[XmlAttribute("salePrice")]
	public int? _salePrice;
	[XmlAttribute("saleDiscount")]
	public int? _saleDiscount;
	[XmlAttribute("salePrice2")]
	public int? _salePrice2;
	[XmlAttribute("saleDiscount2")]
	public int? _saleDiscount2;
	[XmlAttribute("shopIconPath")]
	public string shopIconPath;
	[XmlAttribute("shopModel")]
	public string shopModel;
	[XmlAttribute("overrideEnd")]
	public DateTime? overrideEnd;

	/// <summary>
	/// Raised when the item's state (bought, equipped) changes.
	/// </summary>
	[XmlIgnore]
	public Action onStateChange = delegate { };

	public int price
	{
		get { return _price ?? 0; }
	}

	public int price2
	{
		get { return _price2 ?? 0; }
	}

	public int basePrice
	{
		get { return price; }
	}

	public int basePrice2
	{
		get { return price2; }
	}

	public int salePrice
	{
		get { return _salePrice ?? price; }
	}

	public int salePrice2
	{
		get { return _salePrice2 ?? price2; }
	}

	public int saleDiscount
	{
		get { return _saleDiscount ?? (basePrice > 0 ? 100 - Mathf.RoundToInt(salePrice * 100f / basePrice) : 0); }
	}

	public int saleDiscount2
	{
		get { return _saleDiscount2 ?? (basePrice2 > 0 ? 100 - Mathf.RoundToInt(salePrice2 * 100f / basePrice2) : 0); }
	}

	public override string CurrencyTypeForAnalytics
	{
		get { return currency; }
	}

	public override int CurrencyAmountForAnalytics
	{
		get { return price; }
	}

	/// <summary>
	/// Whether the item's timed offer is running.
	/// </summary>
	public static bool IsWithTimerItem(CommonShopItem item)
	{
		return item.overrideEnd.HasValue && ServerTimeHelper.GetCurrentLocalTime() < item.overrideEnd.Value;
	}

	public virtual bool IsOnSale()
	{
		return (_isSale ?? false) && _salePrice.HasValue;
	}

	public virtual bool readyToShow
	{
		get { return visible ?? true; }
	}

	public override void Override(ShopConfigItem other)
	{
		base.Override(other);
		CommonShopItem item = other as CommonShopItem;
		OverrideValue(ref item._price, _price);
		OverrideValue(ref item.currency, currency);
		OverrideValue(ref item._price2, _price2);
		OverrideValue(ref item.currency2, currency2);
		OverrideValue(ref item._isSale, _isSale);
		OverrideValue(ref item._salePrice, _salePrice);
		OverrideValue(ref item._saleDiscount, _saleDiscount);
		OverrideValue(ref item._salePrice2, _salePrice2);
		OverrideValue(ref item._saleDiscount2, _saleDiscount2);
		OverrideValue(ref item.shopIconPath, shopIconPath);
		OverrideValue(ref item.shopModel, shopModel);
		OverrideValue(ref item.overrideEnd, overrideEnd);
	}

	/// <summary>
	/// Buys the item for its price (the sale price when on sale): the currency is taken and the
	/// item given; without enough money the not-enough-money popup opens.
	/// </summary>
	public override void Purchase()
	{
		int cost = IsOnSale() ? salePrice : price;
		PlayerData player = MainSingleton.PlayerData;
		if (!player.IsEnoughMoney(currency, cost))
		{
			MainSingleton.NUI.ShowNotEnoughMoney(null, currency, cost);
			return;
		}
		if (Utils.IsSoftCurrency(currency))
		{
			player.ReduceSoftCurrency(cost);
			GameAnalytics.SinkSC(cost, id, NameForAnalytics, ItemCategoryForAnalytics);
		}
		else if (Utils.IsHardCurrency(currency))
		{
			player.ReduceHardCurrency(cost);
			GameAnalytics.SinkHC(cost, id, NameForAnalytics, ItemCategoryForAnalytics);
		}
		else if (Utils.IsGemsCurrency(currency))
		{
			player.ReduceGemsCurrency(cost);
			GameAnalytics.SinkGC(cost, id, NameForAnalytics, ItemCategoryForAnalytics);
		}
		OnPurchase();
	}

	/// <summary>
	/// Gives the paid item and saves.
	/// </summary>
	public void OnPurchase()
	{
		Give();
		RefreshState();
		StorageManagerCached.Flush();
	}

	public virtual string GetShopPrefabPath()
	{
		return "CommonShopItemPlate";
	}

	public virtual void Give()
	{
	}

	public virtual void Equip()
	{
	}

	public virtual bool IsEquipped()
	{
		return false;
	}

	public virtual bool IsBought()
	{
		return false;
	}

	public virtual bool CanBeBought()
	{
		return true;
	}

	public virtual bool CanBeEquipped()
	{
		return false;
	}

	public virtual bool CanBeUpgraded()
	{
		return false;
	}

	public virtual void RefreshState()
	{
		onStateChange();
	}

	public virtual void Check()
	{
	}

	/// <summary>
	/// Shows the item on its shop plate.
	/// </summary>
	public virtual void SetupShopPlate(BaseShopItemPlate plate)
	{
		CommonShopItemPlate commonPlate = plate as CommonShopItemPlate;
		if (commonPlate != null && commonPlate.itemName != null)
		{
			commonPlate.itemName.text = name;
		}
	}

	public virtual string GetShopDescription()
	{
		return string.Empty;
	}

	public virtual string GetUpgradeTreeId()
	{
		return string.Empty;
	}

	public virtual string GetUpgradeTreeEntity()
	{
		return string.Empty;
	}
}
