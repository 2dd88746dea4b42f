/*
 * Tests the spending events shown on the home screen. It covers which event runs, the launch
 * popup, tiers reached by spending hard currency, an event running out, store purchases counting
 * as spend, the event screen, and the switch to the next event. Spend from VIPEventTest adds and
 * then removes the same amount of hard currency, so any change in the balance comes from tier
 * rewards. Progress lives in per-event storage keys such as VIPEvent.vip_veteran.Spended and is
 * read back after a restart. Private fields of HomeScreen, VIPEventsService and MissionVIPEvent
 * are reached by reflection to get the running service or to age an event.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class VIPEventTests : VIPEventTest
{
	const string Button = "VIPEventButton/";

	[Fact]
	public void TheRunningEventIsTheAvailableOneOfHighestPriorityWithItsSavedSpend()
	{
		BootMap();
		// The 20 shown here differs from the 10 shown as the veteran event's next reward once its
		// mission is passed, and no launch popup opens.
		Assert.Equal("20", Text(Home, Button + "AmountToNextLevel/Reward"));
		Assert.Null(Window<VIPEventLaunchPopup>());

		MainSingleton.LevelProgression.AddLevelToList("r1_story_rifle_1");
		StorageManagerCached.WriteCached("VIPEvent.vip_veteran.Spended", 15);
		StorageManagerCached.Flush();
		// The spend written to storage before Restart is read back: against the 30 tier, 15 spent
		// leaves 15 lacking, and no rewards popup opens on load.
		Restart();
		BuildMap();
		Assert.Equal("30", Text(Home, Button + "AmountToNextLevel/Reward"));
		Assert.Equal("15", Text(Home, Button + "AmountToNextLevel/Lack"));
		Assert.Null(Window<VIPEventRewardsPopup>());
		Assert.Equal(500, Player.SoftCurrency);
	}

	[Fact]
	public void StartingTheEventAnnouncesItsPrizeAndActivatesItsButton()
	{
		BootVeteran();
		VIPEventLaunchPopup launch = Window<VIPEventLaunchPopup>();
		Assert.Equal("KAR 98", Text(launch, "All/Weapon/Front/WeaponPanel/Name"));
		Assert.Equal("R1-2", Text(launch, "All/Weapon/Front/WeaponPanel/Region"));
		Assert.Equal("VIEW EVENT", Text(launch, "All/ViewEventButton/Label"));
		Assert.True(launch.transform.localPosition.z < Home.transform.localPosition.z);
		// A freshly started event shows just under 48 hours left, in hours, minutes and seconds,
		// both in the popup and on the home button.
		Assert.Matches("^47:59:[0-5][0-9]$", Text(launch, "All/Title/Time"));
		Assert.Matches("^47:59:[0-5][0-9]$", Text(Home, Button + "EventTimer/Label"));
		Assert.Equal("10", Text(Home, Button + "AmountToNextLevel/Reward"));
		// The start date is stored as UTC ticks taken within the last minute.
		Assert.InRange(new DateTime(StorageHelper.ReadLong("VIPEvent.vip_veteran.StartedDate")), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);

		Tap(launch, "All/ViewEventButton");
		Assert.False(launch.IsOpen);
		Assert.True(Home.transform.Find("VIPEventScreen").gameObject.activeSelf);
		// Viewing the event closes the launch popup and swaps the battle button for the event
		// screen.
		Assert.False(Home.transform.Find("BattleButton").gameObject.activeSelf);
	}

	[Fact]
	public void SpendingHardCurrencyReachesTiersThatGrantTheirRewardsOnce()
	{
		BootVeteran();
		Spend(10);
		Assert.Equal(10, StorageHelper.ReadInt("VIPEvent.vip_veteran.Spended"));
		Assert.Equal(1000, Player.SoftCurrency);
		// Reaching the 10 tier grants its rewards at once, shown here in soft currency and
		// grenades.
		Assert.Equal(6, Player.GrenadesAmount);
		VIPEventRewardsPopup popup = Window<VIPEventRewardsPopup>();
		Assert.Equal("10", Text(popup, "All/Title/Text/AmountLabel"));
		popup.Close();

		Loading loading = Loading.Instance;
		// While Loading exists, no rewards popup for the 30 tier is open. Once Loading is
		// destroyed and home is reopened, the popup appears and the balance reads 15.
		Spend(20);
		Assert.Equal(10, Player.HardCurrency);
		Assert.Null(Window<VIPEventRewardsPopup>());
		UnityEngine.Object.Destroy(loading.gameObject);
		ReopenHome();
		Assert.Equal(15, Player.HardCurrency);
		Assert.True(Item<WeaponShopItem>("rifle_kar98").IsBought());
		Window<VIPEventRewardsPopup>().Close();

		Spend(30);
		popup = Window<VIPEventRewardsPopup>();
		// The 60 tier's popup holds one reward in each of its three slots.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { "First", "Second", "Third" }.Select(slot => popup.transform.Find("All/Rewards/" + slot).childCount));
		Assert.True(Item<WeaponShopItem>("rifle_sniper").IsBought());
		Assert.Equal(10, Player.GemsCurrency);
		// Total spend goes from 60 to 90 without new rewards, so the balance stays at 15.
		Spend(30);
		Assert.Equal(15, Player.HardCurrency);
	}

	[Fact]
	public void AnEventThatRunsOutWhileTheHomeScreenIsUpEndsThen()
	{
		Boot();
		MainSingleton.LevelProgression.AddLevelToList("r1_story_rifle_1");
		DateTime end = DateTime.UtcNow.AddSeconds(3);
		// Backdating the start to 48 hours before end leaves the event 3 seconds to run.
		StorageManagerCached.WriteCached("VIPEvent.vip_veteran.StartedDate", end.AddHours(-48).Ticks);
		StorageManagerCached.Flush();
		BuildMap();
		VIPEventsService service = (VIPEventsService)typeof(HomeScreen).GetField("_vipEventsService", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Home);
		Assert.Equal("vip_veteran", service.currentEventID);

		// Sleeping on the real clock past the end and then running one frame lets the service see
		// the end and move on to vip_season.
		System.Threading.Thread.Sleep(end - DateTime.UtcNow + TimeSpan.FromMilliseconds(100));
		Engine.RunFrame(1f / 30f);
		Assert.Equal("vip_season", service.currentEventID);
	}

	[Fact]
	public void HardCurrencySpentInTheStoreCountsIntoTheEvent()
	{
		BootVeteran();
		Player.AddHardCurrency(5, PlayerData.HCSource.Cheats);
		MapFlowScript.GoToView(MapFlowScript.TypeView.Weapons);
		Tap(MainSingleton.NUI.screen, "Items/Grid/rifle_kar98");
		Tap(MainSingleton.NUI.screen, "BuyButton2");
		Engine.RunFrame(1f / 30f);
		// A hard currency purchase in the store is added to the event's saved spend.
		Assert.Equal(15, StorageHelper.ReadInt("VIPEvent.vip_veteran.Spended"));
	}

	[Fact]
	public void TheEventScreenShowsTheSpendTheGoalsAndTheTiers()
	{
		BootVeteran();
		Window<VIPEventLaunchPopup>().Close();
		Spend(5);
		Tap(Home, "VIPEventButton");
		Transform screen = Home.transform.Find("VIPEventScreen");
		Assert.Equal("5", Text(screen, "Progress/GoldSpent/Amount"));
		// The brackets are part of the Lack and Target texts: 5 spent of the 10 goal leaves 5.
		Assert.Equal("(5", Text(screen, "Progress/GoldSpent/Lack"));
		Assert.Equal("10)", Text(screen, "Progress/GoldSpent/Target"));
		// Names are six-digit, zero-padded tier amounts, so string order matches numeric order.
		Assert.Equal(new[] { "000010", "000030" }, screen.Find("Progress/HCPlatesContainer").Cast<Transform>().Select(t => t.name).OrderBy(n => n));
		Transform items = screen.Find("Rewards/SimpleScroll/List/Items");
		// The reward list runs from the highest tier down, and the top tier is marked as the grand
		// prize.
		Assert.Equal(new[] { "000030", "000010" }, items.Cast<Transform>().Select(t => t.name));
		Assert.True(items.Find("000030/GrandPrize").gameObject.activeSelf);
		Assert.Equal("KAR 98", Text(items.Find("000030"), "RewardsRoot/SecondReward/Exclusive/WeaponName"));
		Tap(items.Find("000030"), "RewardsRoot/ThirdReward/DetailsButton");
		VIPEventItemDetailPopup detail = Window<VIPEventItemDetailPopup>();
		Assert.Equal("KAR 98", Text(detail, "All/Weapon/Front/WeaponPanel/Name"));
		detail.Close();
		Tap(screen, "Title/DetailsButton");
		Window<VIPEventRulesPopup>().Close();

		Spend(35);
		// Spending 35 more brings the total to 40, passing both 10 and 30, so two rewards popups
		// are open.
		Assert.Equal(2, MainSingleton.NUI.windowManager.activeWindows.OfType<VIPEventRewardsPopup>().Count());
		Engine.RunFrame(1f / 30f);
		Assert.Equal("40", Text(screen, "Progress/GoldSpent/Amount"));
		Assert.Equal("60)", Text(screen, "Progress/GoldSpent/Target"));
		// Only tiers not yet reached keep a plate; the next goal is 60, and 40 spent puts the bar
		// strictly between empty and full.
		Assert.Equal(new[] { "000060" }, screen.Find("Progress/HCPlatesContainer").Cast<Transform>().Select(t => t.name));
		Assert.Equal(new[] { "000060", "000030", "000010" }, items.Cast<Transform>().Select(t => t.name));
		Assert.True(items.Find("000030/CheckIcon").gameObject.activeSelf);
		Assert.False(items.Find("000060/CheckIcon").gameObject.activeSelf);
		Assert.InRange(Find<UISlider>(screen, "Progress/Bar").sliderValue, 0.01f, 0.99f);
	}

	[Fact]
	public void AnEndedEventDeactivatesItsViewsAndTheNextGrantsItsTiersOnce()
	{
		BootMap();
		MainSingleton.LevelProgression.AddLevelToList("r1_story_rifle_1");
		ReopenHome();
		Window<VIPEventLaunchPopup>().Close();
		Tap(Home, "VIPEventButton");
		Assert.True(Home.transform.Find("VIPEventScreen").gameObject.activeSelf);

		object service = typeof(HomeScreen).GetField("_vipEventsService", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Home);
		object veteran = typeof(VIPEventsService).GetField("_currentVIPEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
		// Moving the private start date back 49 hours puts the event past its 48 hours, so
		// CheckEvent ends it.
		typeof(MissionVIPEvent).GetField("_startDate", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(veteran, DateTime.UtcNow.AddHours(-49));
		Assert.Equal("vip_veteran", ((VIPEventsService)service).currentEventID);
		((VIPEventsService)service).CheckEvent();
		Assert.False(Home.transform.Find("VIPEventScreen").gameObject.activeSelf);
		Assert.Equal("vip_season", ((VIPEventsService)service).currentEventID);

		Spend(20);
		// Spending 20 in the next event reaches a tier whose reward shows in soft currency.
		Assert.Equal(1500, Player.SoftCurrency);
	}
}
