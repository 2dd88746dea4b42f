using System.Xml.Serialization;

/// <summary>
/// A product sold through the platform store for real money (XML "iapItem"): an amount of hard
/// currency, or the shop item itemId names.
/// </summary>
[XmlType("iapItem")]
public class IAPShopItem : BaseShopItem
{
	[XmlAttribute("productId")]
	public string productId;
	[XmlAttribute("rewardAmount")]
	public int RewardAmount;
	[XmlAttribute("itemId")]
	public string itemId;

	/// <summary>
	/// Whether a purchase of this product waits for the store's answer.
	/// </summary>
	[XmlIgnore]
	public bool isInProcessing;

	public CommonShopItem CommonShopItem
	{
		get { return MainSingleton.ShopData.ShopConfig.FindItemById(itemId) as CommonShopItem; }
	}

	/// <summary>
	/// Sends the purchase to the store; the wait popup shows until the store answers.
	/// </summary>
	public override void Purchase()
	{
		isInProcessing = IAPBuyPopup.Open(this) != null;
	}

	/// <summary>
	/// Gives what the store was paid for.
	/// </summary>
	public void OnPurchased()
	{
		isInProcessing = false;
		if (CommonShopItem != null)
		{
			CommonShopItem.Give();
		}
		else
		{
			MainSingleton.PlayerData.AddHardCurrency(RewardAmount, PlayerData.HCSource.IAP);
		}
	}

	public void OnPurchaseFailed()
	{
		isInProcessing = false;
	}

	public void OnPurchaseCanceled()
	{
		isInProcessing = false;
	}

	public void OnTransactionDeferred()
	{
		isInProcessing = false;
	}
}
