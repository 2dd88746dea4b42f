/*
 * Covers three service flows. The purchase wait popup closes after each billing answer and tells
 * the player about deferred and canceled ones. Support is refused offline and opened online for
 * the server-issued player id. Online attributes are cached only for a known player id and only
 * for the requested names.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using zenmetor.Gluon;

public class ServicesTests : MapTest
{
	/// <summary>
	/// Topmost open window, or null when none is open.
	/// </summary>
	static NUIWindow Top
	{
		get { return MainSingleton.NUI.windowManager.activeWindows.LastOrDefault(); }
	}

	[Fact]
	public void ThePurchaseWaitClosesOnEachStoreAnswerAndTellsTheItem()
	{
		Boot();
		IAPShopItem gold = Item<IAPShopItem>("hc_pack_50");
		// Before products have been asked for, no wait popup opens.
		Assert.Null(IAPBuyPopup.Open(gold));
		IAPProcessor.Instance.AskForProducts();

		// One answer is queued per purchase. Deferred and Canceled leave a message popup; NotPaid
		// and Paid leave none.
		var answers = new[] { BillingStore.Answer.Deferred, BillingStore.Answer.Canceled, BillingStore.Answer.NotPaid, BillingStore.Answer.Paid };
		var notices = new[] { "PURCHASE PENDING APPROVAL", "PURCHASE CANCELED", null, null };
		for (int i = 0; i < answers.Length; i++)
		{
			BillingStore.AnswerNextPurchase(answers[i]);
			gold.Purchase();
			IAPBuyPopup wait = (IAPBuyPopup)Top;
			Assert.True(gold.isInProcessing);
			// One frame must settle the answer, closing the wait and clearing the processing flag.
			Engine.RunFrame(1f / 30f);
			Assert.False(wait.IsOpen);
			Assert.False(gold.isInProcessing);
			Assert.Equal(notices[i], Top is MessagePopup ? Text(Top, "Message") : null);
			if (Top != null)
			{
				Top.Close();
			}
		}
		// Only the Paid round adds the 50-gold pack: 10 becomes 60.
		Assert.Equal(60, Player.HardCurrency);
	}

	[Fact]
	public void SupportOpensForThePlayerIdAskingTheServerForItFirst()
	{
		Boot();
		// Offline, no Support line is logged and a "no connection" message is shown.
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.Null(Console(() => HelShiftPopup.Open()).Split('\n').FirstOrDefault(l => l.StartsWith("Support")));
		Assert.Equal("NO NETWORK CONNECTION", Text(Top, "Message"));
		Top.Close();

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Online, the player id is fetched first, support opens for that id and no popup window
		// remains. Opening again logs the same id and returns null.
		string asked = Console(() => HelShiftPopup.Open());
		Assert.StartsWith("player", Player.ZenmetorOnPlayerId);
		Assert.Contains("Support: opened for player " + Player.ZenmetorOnPlayerId, asked);
		Assert.Null(Top);
		HelShiftPopup known = null;
		Assert.Contains("Support: opened for player " + Player.ZenmetorOnPlayerId, Console(() => known = HelShiftPopup.Open()));
		Assert.Null(known);
	}

	[Fact]
	public void OnlineAttributesAreCachedFromTheServerOrTheActionFails()
	{
		Boot();
		var names = new HashSet<string> { "level", "rank" };
		// With no player id yet, Start leaves the action NotStarted.
		var unsigned = new CurrentPlayerCacheAttributesAction(names);
		unsigned.Start();
		Assert.Equal(ActionState.NotStarted, unsigned.actionState);

		// Once an id exists, the server holds level and clan. Of the requested level and rank,
		// only level is present there, so only level is cached.
		ZenmetorOnHandler.Queue.StartUniqueAction(new GetPlayerIdAction());
		string id = ZenmetorOnHandler.PlayerId;
		Gluon.Instance.SetAttributes(id, new Dictionary<string, string> { { "level", "7" }, { "clan", "Fox" } });
		var action = new CurrentPlayerCacheAttributesAction(names);
		GameAction finished = null;
		action.OnFinish += a => finished = a;
		action.Start();
		Assert.Same(action, finished);
		Assert.True(action.Result.Success);
		Assert.Equal(new Dictionary<string, string> { { "level", "7" } }, ZenmetorOnHandler.Data.GetCachedAttributes(id));

		// An unknown id makes the action fail and caches nothing.
		ZenmetorOnHandler.PlayerId = "nobody";
		action = new CurrentPlayerCacheAttributesAction(names);
		action.Start();
		Assert.False(action.Result.Success);
		Assert.Empty(ZenmetorOnHandler.Data.GetCachedAttributes("nobody"));
	}
}
