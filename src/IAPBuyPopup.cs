/*
 * Shows a waiting popup while an in-app purchase is in progress. The public Open starts the
 * purchase through IAPProcessor and opens the popup only if BuyIAP returns true; otherwise it
 * returns null. While active, the popup listens to four transaction events and closes on any
 * outcome for its own product ID. Events for other products are ignored.
 */
using UnityEngine;

// Popup for making a purchase (showed during purchase process)
public class IAPBuyPopup : PleaseWaitPopup
{
	private IAPShopItem _item;

	public IAPBuyPopup() 
    {
	}

	/// <summary>
	/// Private, so the popup can only be opened after a purchase has actually started.
	/// </summary>
	private static IAPBuyPopup Open()
	{
		return (NUIWindow.Open<IAPBuyPopup>());
	}

	public static IAPBuyPopup Open(IAPShopItem item)
	{
		return ( SingletonSpawningMonoBehaviour<IAPProcessor>.Instance.BuyIAP(item) ? Open().Init(item) : null );
	}

	public IAPBuyPopup Init(IAPShopItem item)
	{    
		_item = item;
	    return this;
	}

	protected override void OnActivate()
	{
		// These subscriptions pair with the removals in OnDeactivate, so an inactive popup no
		// longer reacts to transactions.
		SingletonSpawningMonoBehaviour<IAPProcessor>.Instance.onTransactionCompleted += OnTransactionCompleted;
		SingletonSpawningMonoBehaviour<IAPProcessor>.Instance.onTransactionFailed    += OnTransactionFailed;
		SingletonSpawningMonoBehaviour<IAPProcessor>.Instance.onTransactionCanceled  += OnTransactionCancelled;
		SingletonSpawningMonoBehaviour<IAPProcessor>.Instance.onTransactionDeferred  += OnTransactionDeferred;
        base.OnActivate();
	}

    protected override void OnDeactivate()
	{
        SingletonSpawningMonoBehaviour<IAPProcessor>.Instance.onTransactionCompleted -= OnTransactionCompleted;
        SingletonSpawningMonoBehaviour<IAPProcessor>.Instance.onTransactionFailed    -= OnTransactionFailed;
        SingletonSpawningMonoBehaviour<IAPProcessor>.Instance.onTransactionCanceled  -= OnTransactionCancelled;
        SingletonSpawningMonoBehaviour<IAPProcessor>.Instance.onTransactionDeferred  -= OnTransactionDeferred;
	}

	private void OnTransactionCompleted(string productId)
	{
	    // On success the popup only closes; unlike the other outcomes, it calls nothing on the
	    // item here.
	    if(productId == _item.productId)
	    {
	    	Close();
	    }
	}

	private void OnTransactionDeferred(string productId)
	{
	    if(_item.productId == productId)
	    {
			MainSingleton.NUI.ShowIAPDeferredPopup();
			_item.OnTransactionDeferred();
			Close();
	    }
	}

	private void OnTransactionCancelled(string productId)
	{
	    if(_item.productId == productId)
	    {
			MainSingleton.NUI.ShowIAPCanceledPopup();
			_item.OnPurchaseCanceled();
			Close();
	    }
	}

	/// <summary>
	/// A failure shows no extra popup, unlike cancellation and deferral. The error code is not
	/// used.
	/// </summary>
	private void OnTransactionFailed(string productId, long errorCode)
	{
	    if(_item.productId == productId)
	    {
	    	_item.OnPurchaseFailed();
			Close();
	    }
	}
}
