/*
 * Shows the bank popup that lists purchasable currency packs and can scroll to a suggested pack.
 * Open stores how much hard currency the player lacks. OnActivate hides the shop screen,
 * subscribes to currency changes and builds one plate per bank item, either at once or when
 * product validation fires, then picks the plate to scroll to. Update moves the list toward that
 * plate until it is centred, an edge is hit or the user drags. OnDeactivate undoes those steps,
 * and a static field blocks a second purchase while one is in progress.
 */
using System;
using System.Collections.Generic;
using Zenmetor.Constants;
using Zenmetor.Localization;
using UnityEngine;

public class BankPopup : NUIPopup {
    /// <summary>
    /// Static, so it is shared by every popup instance; a plate click is ignored while this item
    /// reports isInProcessing.
    /// </summary>
    private static IAPShopItem _itemInProcessing;

    /// <summary>
    /// Shortfall between the requested amount and the balance, for example Open(500) with 120 hard
    /// currency gives 380; it is only acted on when positive.
    /// </summary>
    private static int _needMoneyCount = 0;

    public GameObject[] builtInShopModelCameras;
    private UIMainButton _freeGoldButton;
    private UIMainButton _watchVideoButton;
    private UIBaseButton _closeButton;
    private UIGrid _shopGrid;
    private UIDraggablePanel _dragPanel;
    private UILabel _hcLabel;
    private UILabel _scLabel;
    private bool _scrollToSelectedPlate;
    private NUIElement _selectedPlate;
    private List<NUIElement> _shopItems = new List<NUIElement>();

    public static BankPopup Open(int count) {
        GameAnalytics.NavigationBetweenScreens("bank");
        _needMoneyCount = count - MainSingleton.PlayerData.HardCurrency;
        return NUIWindow.Open<BankPopup>();
    }

    public static bool IsOpened() {
        // Searches the NUI hierarchy for a BankPopup component, so it finds an open popup from any
        // caller.
        return null != Util.FindChildWithComponent<BankPopup>(MainSingleton.NUI);
    }

    private void Awake() {
        GetComponent(ref _freeGoldButton, "FreeGoldButton");
        GetComponent(ref _watchVideoButton, "WatchVideoButton");
        GetComponent(ref _closeButton, "Right/CloseButton");
        GetComponent(ref _dragPanel, "Items/List");
        GetComponent(ref _shopGrid, "Items/List/Grid");
        GetComponent(ref _hcLabel, "HCLabel");
        GetComponent(ref _scLabel, "SCLabel");

        _scLabel.color = Const.CURRENCY_1_COLOR;
        _hcLabel.color = Const.CURRENCY_2_COLOR;
        _closeButton.onClick += Close;

        UISprite backGround = null;
        GetComponent(ref backGround, "Back");

        // With a screen 1280 wide, the background becomes 1180, the clip width 1116 and each
        // decoration sprite below 1145.
        UIUtil.SetWidth(backGround, UIUtil.ScreenWidth() - 100f); // extra clipping for beauty widescreens
        Vector4 clipRange = _dragPanel.GetComponent<UIPanel>().clipRange;
        // Only the clip width changes; the clip is recentred at the origin and keeps its previous
        // height.
        _dragPanel.GetComponent<UIPanel>().clipRange =
            new Vector4(0f, 0f, UIUtil.GetWidth(backGround) - 64f, clipRange.w);

        UISprite sprite = null;
        GetComponent(ref sprite, "BackgroundPack1_1");
        UIUtil.SetWidth(sprite, UIUtil.GetWidth(backGround) - 35f);

        UISprite backgroundShadow = null;
        GetComponent(ref backgroundShadow, "BackgroundShadow");
        UIUtil.SetWidth(backgroundShadow, UIUtil.GetWidth(backGround) - 35f);

        UISprite backgroundShadow2 = null;
        GetComponent(ref backgroundShadow2, "BackgroundShadow2");
        UIUtil.SetWidth(backgroundShadow2, UIUtil.GetWidth(backGround) - 35f);
    }

    /// <summary>
    /// Each optional button is shown only when its service is on, and gets two handlers in order:
    /// the ad wrapper flag first, then its own action.
    /// </summary>
    private void Start() {
        if (VideoAdsHelper.IsTurnedOn) {
            _watchVideoButton.SetStyle(UIMainButton.Style.IAPShopButton);
            _watchVideoButton.SetText(Strings.GetString("WATCH A VIDEO"), Strings.GetString("FREE"));
            _watchVideoButton.onClick += () => {
                if (AAds_Wrapper.Instance != null) {
                    AAds_Wrapper.Instance.WatchVideoButtonPressed = true;
                }
            };
            _watchVideoButton.onClick += OnAdColonyButtonClick;
        }
        else {
            _watchVideoButton.gameObject.SetActive(false);
        }
        if (TrialPayManager.IsTurnedOn) {
            _freeGoldButton.SetStyle(UIMainButton.Style.IAPShopButton);
            _freeGoldButton.SetText(Strings.GetString("GET MORE"), Strings.GetString("FREE"));
            _freeGoldButton.onClick += () => {
                if (AAds_Wrapper.Instance != null) {
                    AAds_Wrapper.Instance.WatchVideoButtonPressed = true;
                }
            };
            _freeGoldButton.onClick += OnFreeGoldButton;
        }
        else {
            _freeGoldButton.gameObject.SetActive(false);
        }
    }

    protected override void OnActivate() {
        GameObject shopScreen = Util.FindChildWithComponent<ShopScreen>(MainSingleton.NUI);
        if (shopScreen) {
            shopScreen.GetComponent<ShopScreen>().Show(false);
        }
        MainSingleton.NUI.NoNetworkWarningWasShown = false;

        MainSingleton.PlayerData.AddCurrencyChangedDelegate(UpdatePlayerInfo);
        // Reset before populating so AddItem can pick the first plate whose reward covers the
        // shortfall.
        _selectedPlate = null;
        // With no validated products yet, Populate runs later from the validation event, and
        // OnDeactivate removes that subscription.
        if (IAPProcessor.Instance.GetValidatedProductsCount() == 0) {
            IAPProcessor.Instance.onProductValidated += Populate;
            IAPProcessor.Instance.AskForProducts();
        }
        else {
            Populate();
        }
        UpdatePlayerInfo();
        // Only when there is a positive shortfall and plates already exist; if no pack's reward
        // covers the shortfall, the last plate is the target. When Populate is deferred the list
        // is still empty here, so no scroll is set up.
        if (_needMoneyCount > 0 && null != _shopItems && _shopItems.Count > 0) {
            if (null == _selectedPlate) {
                _selectedPlate = _shopItems[_shopItems.Count - 1];
            }
            _scrollToSelectedPlate = true;
        }

        base.OnActivate();
        AdvertisingHelper.BankLaunch();
    }

    /// <summary>
    /// Reverses OnActivate: restores the tutorial HUD and the shop screen, stops currency updates,
    /// destroys the plates, and opens the upsale popup when an offer id is pending and it is not
    /// already shown.
    /// </summary>
    protected override void OnDeactivate() {
        if (MainSingleton.TutorialRoot) {
            MainSingleton.TutorialRoot.HUD.SetVisibleOnPause(true);
        }

        GameObject shopScreen = Util.FindChildWithComponent<ShopScreen>(MainSingleton.NUI);
        if (shopScreen) {
            shopScreen.GetComponent<ShopScreen>().Show(true);
        }

        // Guards against reading PlayerData when MainSingleton no longer exists.
        if (MainSingleton.Exists) {
            MainSingleton.PlayerData.RemoveCurrencyChangedDelegate(UpdatePlayerInfo);
        }
        IAPProcessor.Instance.onProductValidated -= Populate;
        foreach (var element in _shopItems) {
            Destroy(element.gameObject);
        }
        _shopItems.Clear();
        AdvertisingHelper.BankClose();
        if (!string.IsNullOrEmpty(MainSingleton.PlayerData.LastOfferId) && !UpsalePopup.IsOpened()) {
            UpsalePopup.Open().Init();
        }
    }

    /// <summary>
    /// Rebuilds the plates from the "bank" config group, skipping hidden items. Items whose id
    /// contains "_sub" are also skipped on Amazon builds or when the wallet helper reports no
    /// support. Refresh, grid reposition and scroll reset follow the adds so the new plates are
    /// laid out; without the group the list stays empty.
    /// </summary>
    private void Populate() {
        Clear();
        ShopConfigGroup group = MainSingleton.ShopData.ShopConfig.FindGroup("bank");
        if (null != group) {
            foreach (ShopConfigGroup.Reference reference in group.itemRefs) {
                if (!reference.item.visible.Value) {
                    continue;
                }
                if ((AJavaTools.Properties.IsBuildAmazon() ||
                    !GWalletHelper.IsDeviceSupported() ||
                    !GWalletHelper.IsSubscriptionRecommendationAvailable()) && reference.item.id.Contains("_sub")) {
                    continue;
                }
                AddItem(reference.item as BaseShopItem);
            }
            _dragPanel.GetComponent<UIPanel>().Refresh();
            _shopGrid.Reposition();
            _dragPanel.ResetPosition();
        }
    }

    /// <summary>
    /// Selects the first plate, in config order, whose reward covers the shortfall: with a
    /// shortfall of 380 and packs of 100, 500 and 1200, the 500 plate is chosen.
    /// </summary>
    private void AddItem(BaseShopItem item) {
        IAPShopItem iapItem = item as IAPShopItem;
        BaseShopItemPlate itemPlate = AttachElement<BaseShopItemPlate>("Plates/IAPShopItemPlate", _shopGrid.transform);
        itemPlate.Init(item);
        UIDragPanelContents panelContents = itemPlate.GetComponent<UIDragPanelContents>();
        if (panelContents) {
            panelContents.draggablePanel = _dragPanel.GetComponent<UIDraggablePanel>();
        }
        // Records the clicked item as in progress before purchasing, and closes the popup when
        // gameplay has started.
        itemPlate.onClick = delegate(BaseShopItem i) {
            if (null != _itemInProcessing && _itemInProcessing.isInProcessing) {
                return;
            }
            _itemInProcessing = i as IAPShopItem;
            i.Purchase();
            if (LevelRoot.Exists && LevelRoot.IsGameplayStarted) {
                Close();
            }
        };
        _shopItems.Add(itemPlate);
        if (iapItem.RewardAmount >= _needMoneyCount && _selectedPlate == null) {
            _selectedPlate = itemPlate;
        }
    }

    /// <summary>
    /// Calls Remove on each plate, then drops them from the list so the grid is empty before
    /// re-adding.
    /// </summary>
    private void Clear() {
        _shopItems.ForEach(e => e.Remove());
        _shopItems.Clear();
    }

    /// <summary>
    /// Also registered as the currency-changed delegate, so the labels follow balance changes while
    /// the popup is active.
    /// </summary>
    private void UpdatePlayerInfo() {
        _hcLabel.text = UIUtil.FormatHcCurrencyString(MainSingleton.PlayerData.HardCurrency, false);
        _scLabel.text = UIUtil.FormatScCurrencyString(MainSingleton.PlayerData.SoftCurrency, false);
    }

    private void OnStatsChange(int before, int now) {
        UpdatePlayerInfo();
    }

    private void OnFreeGoldButton() {
        if (Utils.IsNetworkReachable()) {
            AAds_Wrapper.Instance.LaunchFreeCredits();
        }
        else {
            MainSingleton.NUI.ShowNoNetworkPopup();
        }
    }

    private void OnAdColonyButtonClick() {
        VideoAdsHelper.OpenInterface();
    }

    /// <summary>
    /// Moves the list a step per frame toward centring the selected plate. Here x is the plate's
    /// viewport offset from the centre. Speed eases by cubicOut from clamp(|x|·1.3). The step is
    /// speed times deltaTime capped at 0.1, and is clamped to the remaining pixel distance. For
    /// example, a plate at viewport 0.8 on a 1280-wide screen gives x 0.3, so the list moves left
    /// by at most 384.
    /// </summary>
    private void Update() {
        if (null != _selectedPlate && _scrollToSelectedPlate) {
            // Any drag momentum cancels the automatic scroll so it does not fight the user.
            if (Mathf.Abs(_dragPanel.currentMomentum.x) > 0.005f) {
                _scrollToSelectedPlate = false;
            }
            else {
                Vector3 posInScreenSpace =
                    MainSingleton.NUI.uiCamera.cachedCamera.WorldToViewportPoint(_selectedPlate.transform.position);
                float x = posInScreenSpace.x - 0.5f;
                float scrollDelta = Mathf.Abs(x*UIUtil.ScreenWidth());
                float speed = Interpolators.cubicOut(Mathf.Clamp01(Mathf.Abs(x)*1.3f), 40f, 4960f, 1f);
                _dragPanel.MoveRelative(new Vector3(
                    Mathf.Clamp(-Mathf.Sign(x)*Mathf.Min(Time.deltaTime, 0.1f)*speed, -scrollDelta, scrollDelta),
                    0f,
                    0f));
                // A nonzero constraint offset means the list passed its edge; it is snapped back
                // and scrolling stops.
                Vector3 constraintOffset = _dragPanel.GetComponent<UIPanel>().CalculateConstrainOffset(_dragPanel.bounds.min, _dragPanel.bounds.max);
                if (constraintOffset.x != 0f) {
                    _dragPanel.MoveRelative(constraintOffset);
                    _scrollToSelectedPlate = false;
                }
                if (Mathf.Abs(x) < 0.01f) {
                    _scrollToSelectedPlate = false;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing if the popup is already open or the no-network popup was shown. Otherwise it
    /// logs the event and opens with a zero target, which gives no shortfall when the balance is
    /// not negative. It then hides the tutorial HUD on pause; OnDeactivate shows it again.
    /// </summary>
    public static void TryToOpen(string analyticEnemtName) {
        if(IsOpened()){
            return;
        }
        if (MainSingleton.NUI.TryShowNoNetworkPopup()) {
            return;
        }
        GameAnalytics.AddCurrencyClicked(analyticEnemtName);
        Open(0);
        if (!MainSingleton.TutorialRoot) {
            return;
        }
        MainSingleton.TutorialRoot.HUD.SetVisibleOnPause(false);
    }
}
