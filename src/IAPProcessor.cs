using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The in-app purchases through the platform store: the products it sells, and buying them. The
/// store answers a purchase on the next frame: completed (the product is given), canceled, deferred
/// or failed.
/// </summary>
public class IAPProcessor : SingletonSpawningMonoBehaviour<IAPProcessor>
{
	public event Action onProductValidated;
	public event Action<string> onTransactionCompleted;
	public event Action<string> onTransactionCanceled;
	public event Action<string> onTransactionDeferred;
	public event Action<string, long> onTransactionFailed;

	private List<string> _validatedProducts = new List<string>();

	public int GetValidatedProductsCount()
	{
		return _validatedProducts.Count;
	}

	/// <summary>
	/// Asks the store which of the shop's products it sells.
	/// </summary>
	public void AskForProducts()
	{
		_validatedProducts = BillingStore.ValidateProducts(MainSingleton.ShopData.ShopConfig.GetItemsByType<IAPShopItem>().ConvertAll(i => i.productId));
		if (onProductValidated != null)
		{
			onProductValidated();
		}
	}

	/// <summary>
	/// Sends the purchase to the store; false when the store does not sell the product.
	/// </summary>
	public bool BuyIAP(IAPShopItem item)
	{
		if (!_validatedProducts.Contains(item.productId))
		{
			return false;
		}
		StartCoroutine(Purchase(item));
		return true;
	}

	private IEnumerator Purchase(IAPShopItem item)
	{
		yield return null;
		BillingStore.Answer answer = BillingStore.Purchase(item.productId);
		if (answer == BillingStore.Answer.Paid)
		{
			item.OnPurchased();
			Raise(onTransactionCompleted, item.productId);
		}
		else if (answer == BillingStore.Answer.Canceled)
		{
			Raise(onTransactionCanceled, item.productId);
		}
		else if (answer == BillingStore.Answer.Deferred)
		{
			Raise(onTransactionDeferred, item.productId);
		}
		else if (onTransactionFailed != null)
		{
			onTransactionFailed(item.productId, 0);
		}
	}

	private static void Raise(Action<string> handler, string productId)
	{
		if (handler != null)
		{
			handler(productId);
		}
	}
}
