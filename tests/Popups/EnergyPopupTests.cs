/*
 * Checks the out-of-energy popup. It shows a countdown and an icon, and restores energy for 5 hard
 * currency while the player can pay. When the player can't pay, it opens the bank instead. The
 * popup also closes by itself once energy regenerates to full.
 */
using System;
using System.Linq;
using Xunit;

public class EnergyPopupTests : MapTest
{
	/// <summary>
	/// Spends 8 of the 10 energy, leaving 2. It then opens and fills the popup for the given need
	/// and runs one frame so the labels and timer are set.
	/// </summary>
	static EnergyStatesPopup OpenLacking(int needed)
	{
		MainSingleton.PlayerData.SpendEnergy(8);
		EnergyStatesPopup popup = EnergyStatesPopup.Open();
		popup.Init(needed);
		UnityEngine.Engine.RunFrame(1f / 30f);
		return popup;
	}

	[Fact]
	public void TheEnergyPopupShowsTheTimerRestoresForHardCurrencyAndClosesWhenFull()
	{
		Boot();
		EnergyStatesPopup popup = OpenLacking(5);
		Assert.Equal("INSUFFICIENT ENERGY", Text(popup, "Forward/Title/TitleLabel"));
		Assert.Matches("^MORE IN 4:[0-5][0-9]$", Text(popup, "Forward/Title/SubTitle/TimerLabel"));
		Assert.Equal("G 5", Text(popup, "Forward/RestoreNowBlock/Button/Label1"));
		Assert.Equal("Icons/drink", Find<ShopItemImage>(popup, "Forward/ShopItemImage").itemImage.mainTexture.name);

		// Each restore refills energy to 10, costs 5 gold and closes the popup, so two rounds take
		// the balance from 10 to 0.
		for (int restore = 1; restore <= 2; restore++)
		{
			Tap(popup, "Forward/RestoreNowBlock/Button");
			Assert.Equal(10, Player.EnergySum);
			Assert.Equal(10 - 5 * restore, Player.HardCurrency);
			Assert.False(popup.IsOpen);
			popup = OpenLacking(5);
		}
		Assert.Equal(new[] { "CloseButton", "PopupBack", "PopupBackGrunge" }, popup.transform.Cast<UnityEngine.Transform>().Select(c => c.name).Where(n => n.StartsWith("Popup") || n == "CloseButton").OrderBy(n => n));
		// With no gold left, the tap keeps energy at 2 and opens the bank on top.
		Tap(popup, "Forward/RestoreNowBlock/Button");
		Assert.Equal(2, Player.EnergySum);
		Assert.IsType<BankPopup>(MainSingleton.NUI.windowManager.activeWindows.Last());
		MainSingleton.NUI.windowManager.activeWindows.Last().Close();

		// Moving the stored regeneration time back an hour lets a single frame refill energy to
		// 10, which closes the popup that is still listening.
		StorageManagerCached.WriteCached("Player.EnergyRegenTime", DateTime.Now.AddHours(-1).Ticks);
		UnityEngine.Engine.RunFrame(1f / 30f);
		Assert.Equal(10, Player.EnergySum);
		Assert.False(popup.IsOpen);
	}
}
