using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu: the way to battle (the map), the shop and the upgrades, and the spending event
/// (its button and screen), which it shows for the events service it runs: hard currency spent
/// moves the event on. Children: BattleButton, ShopButton, UpgradeButton, VIPEventButton,
/// VIPEventScreen.
/// </summary>
public class HomeScreen : BaseHomeScreen, IVIPEventsUIView
{
	public event Action FullInfoRequested = delegate { };

	private static readonly string[] Additions = { "BattleButton", "ShopButton", "UpgradeButton" };

	private VIPEventsService _vipEventsService;
	private DateTime? _eventEnd;
	private Action _launchPopup;

	public static HomeScreen Open()
	{
		return Open<HomeScreen>();
	}

	private void Awake()
	{
		_vipEventsService = new VIPEventsService(this);
		MainSingleton.PlayerData.HardCurrencySpended += _vipEventsService.AddSpended;
	}

	private void OnDestroy()
	{
		if (MainSingleton.Exists)
		{
			MainSingleton.PlayerData.HardCurrencySpended -= _vipEventsService.AddSpended;
		}
	}

	/// <summary>
	/// After the buttons' own Awake.
	/// </summary>
	private void Start()
	{
		SetButton("BattleButton", "BATTLE", () => MapFlowScript.GoToView(MapFlowScript.TypeView.Map));
		SetButton("ShopButton", "STORE", () => MapFlowScript.GoToView(MapFlowScript.TypeView.Weapons));
		SetButton("UpgradeButton", "UPGRADE", () => MapFlowScript.GoToView(MapFlowScript.TypeView.UpgradeCurrentWeaponFromMap));
	}

	/// <summary>
	/// The event's announcement shows once the screen is up, in front of it; an event whose time
	/// runs out while the screen is up is checked at once.
	/// </summary>
	private void Update()
	{
		if (_launchPopup != null)
		{
			_launchPopup();
			_launchPopup = null;
		}
		if (_eventEnd.HasValue && DateTime.UtcNow > _eventEnd.Value)
		{
			_eventEnd = null;
			_vipEventsService.CheckEvent();
		}
	}

	/// <summary>
	/// Each showing grants the event tiers that waited, and picks the current event.
	/// </summary>
	protected override void OnActivate()
	{
		base.OnActivate();
		_vipEventsService.ProcessPendingAcquiredTiers();
		_vipEventsService.CheckEvent();
	}

	private void SetButton(string path, string text, System.Action onClick)
	{
		UISimpleButton button = Util.FindComponentInChilds<UISimpleButton>(transform, path);
		button.SetText(Zenmetor.Localization.Strings.GetString(text));
		button.onClick = onClick;
	}

	/// <summary>
	/// Shows or hides the menu buttons (hidden while the event screen shows).
	/// </summary>
	public void ShowAdditions(bool show)
	{
		foreach (string addition in Additions)
		{
			transform.Find(addition).gameObject.SetActive(show);
		}
	}

	/// <summary>
	/// Announces the event with its prize weapon.
	/// </summary>
	public void ShowEventPopup(IReward bestReward, DateTime endDate)
	{
		_eventEnd = endDate;
		WeaponShopItem weapon = bestReward.CommonShopItem as WeaponShopItem;
		if (weapon != null)
		{
			_launchPopup = () =>
			{
				VIPEventLaunchPopup popup = VIPEventLaunchPopup.Open();
				popup.Init(weapon, endDate);
				popup.FullInfoRequested -= RequestFullInfo;
				popup.FullInfoRequested += RequestFullInfo;
			};
		}
	}

	public void ShowRewardPopup(int goal, IEnumerable<IReward> rewards)
	{
		VIPEventRewardsPopup.Open().Init(goal, rewards);
	}

	public IVIPEventShortInfoUIView GetEventShortInfo()
	{
		return GetComponentInChildren<VIPEventButton>(true);
	}

	public IVIPEventInfoUIView GetEventInfo()
	{
		return GetComponentInChildren<VIPEventScreen>(true);
	}

	private void RequestFullInfo()
	{
		FullInfoRequested();
	}
}
