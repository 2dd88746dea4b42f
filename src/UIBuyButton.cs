/// <summary>
/// A button that buys an item for its price. Children as UIMainButton's, and Label3 for what it buys.
/// </summary>
public class UIBuyButton : UIMainButton
{
	/// <summary>
	/// Shows the item's price without its sale.
	/// </summary>
	public void SetupWithBasePrice(CommonShopItem item)
	{
		SetText(UIUtil.FormatCurrencyString(item.basePrice, item.currency, true));
	}
}
