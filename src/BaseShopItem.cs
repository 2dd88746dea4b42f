/// <summary>
/// A shop entry that can be bought.
/// </summary>
public abstract class BaseShopItem : ShopConfigItem
{
	/// <summary>
	/// Copies value into target when value is set (not null).
	/// </summary>
	public static void OverrideValue<T>(ref T target, T value) where T : class
	{
		if (value != null)
		{
			target = value;
		}
	}

	public static void OverrideValue<T>(ref T? target, T? value) where T : struct
	{
		if (value.HasValue)
		{
			target = value;
		}
	}

	public abstract void Purchase();

	public string NameForAnalytics
	{
		get { return nameId; }
	}

	public string IdForAnalytics
	{
		get { return id; }
	}

	public virtual string ItemCategoryForAnalytics
	{
		get { return "items"; }
	}

	public virtual string CurrencyTypeForAnalytics
	{
		get { return string.Empty; }
	}

	public virtual int CurrencyAmountForAnalytics
	{
		get { return 0; }
	}

	public virtual int RegionNumberForAnalytics
	{
		get { return 0; }
	}
}
