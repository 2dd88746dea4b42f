/*
 * Shows a popup that either offers a rewarded video or grants the reward after one, depending on
 * the mode passed to Init, which every caller chains right after Open. Init stores the mode, fills
 * the title, message, icon and button handlers through OfferReward or ReceiveReward, then rescales
 * the girl image. Every reward lookup checks the mission reward in PlayerData first and falls back
 * to the regular rotating reward. While a lock flag is set, Update rarely refreshes the countdown
 * text; once PlayerData reports the lock has ended, it closes this popup and opens a new one in
 * offer mode.
 */
using UnityEngine;
using ZENMETORCommon;
using Zenmetor.Localization;
public class CVAPopup : NUIPopup
{
    public enum CVAPopupMode
    {
        OfferReward,
        ReceiveReward
    }
    /// <summary>
    /// Searches MainSingleton.NUI for a child carrying a CVAPopup component; any non-null result
    /// counts as open.
    /// </summary>
    public static bool IsOpened()
    {
        return Util.FindChildWithComponent<CVAPopup>(MainSingleton.NUI) != null;
    }

    /// <summary>
    /// Returns the popup from the generic Open with no content set, so callers follow it with Init,
    /// as every call in this file does.
    /// </summary>
    public static CVAPopup Open()
    {
        return Open<CVAPopup>();
    }

    /// <summary>
    /// Read by Update to choose which countdown text to refresh.
    /// </summary>
    private CVAPopupMode _popupMode;
    /// <summary>
    /// Starts true; ReceiveReward clears it when a mission reward is granted, which stops Update
    /// from refreshing or replacing the popup.
    /// </summary>
    private bool _autoOffer = true;
    /// <summary>
    /// Set by OfferReward and ReceiveReward; Update polls only while it is true.
    /// </summary>
    private bool _cvaIsLocked;
    private UIMainButton _button1;
    private UIMainButton _button2;
    private UISimpleButton _closeButton;
    private UILabel _title;
    private UILabel _message;
    private ShopItemImage _shopItemImage;
    private UITexture _girlImage;
    /// <summary>
    /// The scale captured in Awake, so each Init scales from the original rather than compounding
    /// an earlier rescale.
    /// </summary>
    private Vector3 _girlImageScale;

    void Awake()
    {
        // Tapping outside does not dismiss this popup, so the player leaves through its buttons.
        this.closeOnTapOutsideOfWindow = false;
        GetComponent(ref _button1, "All/Button1");
        GetComponent(ref _button2, "All/Button2");
        GetComponent(ref _closeButton, "All/CloseButton");
        GetComponent(ref _title, "All/Title");
        GetComponent(ref _message, "All/Message");
        GetComponent(ref _shopItemImage, "All/ShopItemImage");
        GetComponent(ref _girlImage, "All/GirlImage");
        _girlImageScale = _girlImage.transform.localScale;
        // Default close handler; the mission branch of OfferReward replaces it so that declining
        // also discards the mission reward.
        _closeButton.onClick = () =>
        {
            this.Close();
        };
    }

    public override void Close()
    {
        // Logs a return to the recorded origin screen on every close, including closes started by
        // buttons and by Update.
        GameAnalytics.NavigationBetweenScreens(GameStatisticAnalytics.OriginNavigation);
        base.Close();
    }

    void Update()
    {
        // DoRarely is keyed per mode, so the offer and receive checks are throttled separately;
        // both need auto offer on and a lock in effect.
        if (_autoOffer && _popupMode == CVAPopupMode.OfferReward && _cvaIsLocked && Util.DoRarely(this, "CVAOFFER"))
        {
            if (MainSingleton.PlayerData.IsCVALocked())
            {
                _title.text = Strings.GetString("FREE ITEMS");
                _message.text = Strings.GetString("MORE VIDEOS IN") + " " + this.GetCVALockTimeLeftString();
            }
            else
            {
                // Lock has ended: close first, log the navigation, then replace this popup with a
                // fresh offer popup that re-evaluates what can be offered.
                Close();
                GameAnalytics.NavigationBetweenScreens("cva_offer_screen");
                Open().Init(CVAPopupMode.OfferReward);
            }
        }
        else if (_autoOffer && _popupMode == CVAPopupMode.ReceiveReward && _cvaIsLocked && Util.DoRarely(this, "CVARECEIVE"))
        {
            if (MainSingleton.PlayerData.IsCVALocked())
            {
                // Receive mode keeps the earned-reward title and only refreshes the message with
                // the countdown.
                _message.text = Strings.GetString("GO CLAIM IT NOW! MORE VIDEOS IN") + " " + this.GetCVALockTimeLeftString();
            }
            else
            {
                Close();
                GameAnalytics.NavigationBetweenScreens("cva_offer_screen");
                // Even from receive mode, the replacement opens in offer mode.
                Open().Init(CVAPopupMode.OfferReward);
            }
        }
    }

    override protected void OnActivate()
    {
        base.OnActivate();
    }
    override protected void OnDeactivate()
    {
        base.OnDeactivate();
    }

    /// <summary>
    /// The two-button layout puts Button1 at x -45 and Button2 at x 465; the single-button layout
    /// hides Button2 and centers both at x 0. Both keep y -281 and their current z.
    /// </summary>
    private void EnableButton2(bool enabled)
    {
        if (enabled)
        {
            _button2.gameObject.SetActive(true);
            _button1.transform.localPosition = new Vector3(-45f, -281f, _button1.transform.localPosition.z);
            _button2.transform.localPosition = new Vector3(465f, -281f, _button2.transform.localPosition.z);
        }
        else
        {
            _button2.gameObject.SetActive(false);
            _button1.transform.localPosition = new Vector3(0f, -281f, _button1.transform.localPosition.z);
            _button2.transform.localPosition = new Vector3(0f, -281f, _button2.transform.localPosition.z);
        }
    }

    private void SetCVAShopItemImage()
    {
        if (MainSingleton.PlayerData.IsCVAMissionRewardAvailable())
        {
            MainSingleton.PlayerData.SetCVAMissionRewardIcon(_shopItemImage);
        }
        else
        {
            MainSingleton.PlayerData.SetCVARewardIcon(_shopItemImage);
        }

        // Lifts the item image to local y 100 and keeps its x and z.
        _shopItemImage.itemImage.transform.localPosition = new Vector3(_shopItemImage.itemImage.transform.localPosition.x, 100f, _shopItemImage.itemImage.transform.localPosition.z);
    }

    /// <summary>
    /// Splits the remaining seconds into hours, minutes and seconds. With sixty-unit constants,
    /// 3725 s gives 62 minutes and 5 seconds, then 1 hour and 2 minutes, so TimeSpan 01:02:05,
    /// right-aligned to nine characters. Returns an empty string when no lock is in effect.
    /// </summary>
    private string GetCVALockTimeLeftString()
    {
        if (MainSingleton.PlayerData.IsCVALocked())
        {
            int timeLeftSec = MainSingleton.PlayerData.GetCVALockTimeLeftSec();
            int minutes = timeLeftSec / Const.SECONDS_PER_MINUTE;
            timeLeftSec -= minutes * Const.SECONDS_PER_MINUTE;
            int hours = minutes / Const.MINUTES_PER_HOUR;
            minutes -= hours * Const.MINUTES_PER_HOUR;
            System.TimeSpan restTimeSpan = new System.TimeSpan(hours, minutes, timeLeftSec);
            return string.Format("{0,9}", restTimeSpan);
        }
        return string.Empty;
    }

    public void Init(CVAPopupMode popupMode)
    {
        _popupMode = popupMode;
        switch(popupMode)
        {
            case CVAPopupMode.OfferReward: 
                OfferReward(); 
                break;
            case CVAPopupMode.ReceiveReward: 
                ReceiveReward(); 
                break;
        }
        // Scales the image by texture width / -2 / local x, which requires a nonzero x. Example:
        // width 1024 at x -256 gives factor 2, doubling the captured x and y scale; width 512 at
        // the same x gives 1.
        Vector3 p = _girlImage.transform.localPosition;
        float factor = _girlImage.mainTexture.width / -2.0f / p.x;
        Vector3 scale = _girlImageScale;
        Vector3 newScale = new Vector3(factor * scale.x, factor * scale.y , scale.z);
        _girlImage.transform.localScale = newScale;
    }

    /// <summary>
    /// Builds the analytics record for the offer window from the same mission-first reward choice,
    /// the mission name and result statistics, the current placement, and a fixed
    /// AdvertisingPartners.ADCOLONY partner.
    /// </summary>
    private CVAOffer GetCVAOffer()
    {
        string rewardId = string.Empty;
        int amount = 0;
        if (MainSingleton.PlayerData.IsCVAMissionRewardAvailable())
        {
            rewardId = MainSingleton.PlayerData.GetCVAMissionRewardId();
            amount = MainSingleton.PlayerData.GetCVAMissionRewardAmount();
        }
        else
        {
            rewardId = MainSingleton.PlayerData.GetCVARewardId();
            amount = MainSingleton.PlayerData.GetCVARewardAmount();
        }
        AdvertisingPartners adPartner = AdvertisingPartners.ADCOLONY;
        CVAOffer cvaOffer = new CVAOffer(GameStatistic.GetValueString("mission_name"),
                                         GameStatistic.GetValueString("mission_result"),
                                         rewardId,
                                         amount,
                                         GameStatisticAnalytics.CurrentCVAOfferPlacement,
                                         adPartner);
        return cvaOffer;
    }

    private void OfferReward()
    {
        // Logged before any branch, including the path that closes at once because there is
        // nothing to offer.
        GameAnalytics.ADWindow(GetCVAOffer());

        // All offer states use the single centered button.
        EnableButton2(false);
        if (MainSingleton.PlayerData.IsCVAMissionRewardAvailable())
        {
            _cvaIsLocked = false;
            SetCVAShopItemImage();
            _title.text = Strings.GetString("FREE ITEMS");
            _message.text = Strings.GetString("WATCH VIDEOS FOR FREE CONSUMABLES!");
            _button1.SetStyle(UIMainButton.Style.Positive);
            _button1.label1.text = Strings.GetString("WATCH NOW");
            _button1.onClick = () =>
            {
                Close();
                // Resets the wrapper's WatchVideoButtonPressed flag when a wrapper instance
                // exists.
                if (AAds_Wrapper.Instance != null)
                {
                    AAds_Wrapper.Instance.WatchVideoButtonPressed = false;
                }
                // Plays through OpenCVAInterface with the mission zone when the config turns this
                // partner on and a video is ready for that zone; otherwise it falls back to the
                // generic interface with the CVA reward type.
                if (PlayerHelper.Config.TurnOnAdColony && VideoAdsHelper.IsAdColonyVideoAvailableByZone(MainSingleton.PlayerData.GetCVAMissionAdZone()))
                {
                    VideoAdsHelper.OpenCVAInterface(MainSingleton.PlayerData.GetCVAMissionAdZone());
                }
                else
                {
                    VideoAdsHelper.OpenInterface(VideoAdsHelper.RewardType.CVA);
                }
            };
            // Declining a mission offer resets the mission reward (empty id, zero amount) before
            // closing, unlike the default close handler set in Awake.
            _closeButton.onClick = () =>
            {
                MainSingleton.PlayerData.SetCVAMissionReward(string.Empty, 0, string.Empty);
                Close();
            };
        }
        else
        {
            if (!MainSingleton.PlayerData.IsCVALocked())
            {
                // Advances the rotation with NextCVA until a reward is available or a lock begins.
                // cvaNum counts down from the config item count and breaks below zero, so with 3
                // items NextCVA runs at most 4 times.
                int cvaNum = CVAHelper.Config.items.Count;
                while (!MainSingleton.PlayerData.IsCVARewardAvailable() && !MainSingleton.PlayerData.IsCVALocked())
                {
                    MainSingleton.PlayerData.NextCVA();
                    cvaNum--;
                    if (cvaNum < 0)
                    {
                        break;
                    }
                }
                // Nothing to offer and no lock: the popup closes.
                if (!MainSingleton.PlayerData.IsCVALocked() && !MainSingleton.PlayerData.IsCVARewardAvailable())
                {
                    Close();
                    return;
                }
            }
            // A lock sets the flag that lets Update show the live countdown and reopen the offer
            // when the lock ends.
            if (MainSingleton.PlayerData.IsCVALocked())
            {
                _cvaIsLocked = true;
                SetCVAShopItemImage();
                _title.text = Strings.GetString("FREE ITEMS");
                _message.text = Strings.GetString("MORE VIDEOS IN") + " " + this.GetCVALockTimeLeftString();
                _button1.SetStyle(UIMainButton.Style.Positive);
                _button1.label1.text = Strings.GetString("OKAY");
                _button1.onClick = () =>
                {
                    Close();
                };
            }
            else
            {
                // A regular reward is available: WATCH NOW closes and requests a video for the
                // regular ad zone.
                _cvaIsLocked = false;
                SetCVAShopItemImage();
                _title.text = Strings.GetString("FREE ITEMS");
                _message.text = Strings.GetString("WATCH VIDEOS FOR FREE CONSUMABLES!");
                _button1.SetStyle(UIMainButton.Style.Positive);
                _button1.label1.text = Strings.GetString("WATCH NOW");
                _button1.onClick = () =>
                {
                    Close();
                    AAds_Wrapper.Instance.ShowVideoAd(MainSingleton.PlayerData.GetCVAAdZone());
                };
            }
        }
    }

    private void ReceiveReward()
    {
        _cvaIsLocked = false;
        // Granting a mission reward turns auto offer off, so the lock flag set later does not make
        // Update replace this popup.
        _autoOffer = !MainSingleton.PlayerData.IsCVAMissionRewardAvailable();
        string rewardName = string.Empty;
        string rewardId = string.Empty;
        int amount = 0;
        bool isMysteryBox = false;
        // Reward details are captured before the reward is consumed below, so the message and the
        // CLAIM handlers refer to the reward just granted.
        if (MainSingleton.PlayerData.IsCVAMissionRewardAvailable())
        {
            isMysteryBox = MainSingleton.PlayerData.CVAMissionRewardIsMysteryBox();
            rewardName = MainSingleton.PlayerData.GetCVAMissionRewardName();
            rewardId = MainSingleton.PlayerData.GetCVAMissionRewardId();
            amount = MainSingleton.PlayerData.GetCVAMissionRewardAmount();
        }
        else
        {
            isMysteryBox = MainSingleton.PlayerData.CVARewardIsMysteryBox();
            rewardName = MainSingleton.PlayerData.GetCVARewardName();
            rewardId = MainSingleton.PlayerData.GetCVARewardId();
            amount = MainSingleton.PlayerData.GetCVARewardAmount();
        }
        // Analytics record for the completed conversion, built with no ad partner argument.
        CVAOffer cvaOffer = new CVAOffer(GameStatistic.GetValueString("mission_name"),
                                         GameStatistic.GetValueString("mission_result"),
                                         rewardId,
                                         amount,
                                         GameStatisticAnalytics.CurrentCVAOfferPlacement);
        GameAnalytics.ADConversation(cvaOffer);

        // The last ad partner played is passed as the placement, with ad type "AD", to every grant
        // call below.
        string placement = VideoAdsHelper.LastAdvertisingPartnerPlayed.ToString();
        string adType = "AD";

        // Grants by reward id: hard, soft or gems currency first; otherwise free spins for a
        // mystery box, stored under its id plus "_free"; otherwise a consumable given once per
        // unit. If neither shop item is found, nothing is granted.
        if (Utils.IsHardCurrency(rewardId))
        {
            MainSingleton.PlayerData.AddHardCurrency(amount, PlayerData.HCSource.VideoAds, placement, adType);
        }
        else if (Utils.IsSoftCurrency(rewardId))
        {
            MainSingleton.PlayerData.AddSoftCurrency(amount, PlayerData.SCSource.VideoAds, placement, adType);
        }
        else if (Utils.IsGemsCurrency(rewardId))
        {
            MainSingleton.PlayerData.AddGemsCurrency(amount, PlayerData.GCSource.VideoAds, placement,adType);
        }
        else
        {
            MysteryBoxShopItem mysteryBoxItem = MainSingleton.ShopData.FindMysteryBoxItemByGameId(rewardId);
            if (mysteryBoxItem != null)
            {
                MainSingleton.PlayerData.AddMysteryBoxSpinCount(mysteryBoxItem.id + "_free", amount);
                GameAnalytics.ReceiveItem(mysteryBoxItem.IdForAnalytics,
                                          mysteryBoxItem.ItemCategoryForAnalytics,
                                          mysteryBoxItem.NameForAnalytics,
                                          mysteryBoxItem.CurrencyTypeForAnalytics,
                                          mysteryBoxItem.CurrencyAmountForAnalytics,
                                          amount,
                                          mysteryBoxItem.RegionNumberForAnalytics.ToString(),
                                          placement,
                                          adType);
            }
            else
            {
                ConsumableShopItem itemForGive = MainSingleton.ShopData.FindConsumableItemByGameId(rewardId);
                if (itemForGive != null)
                {
                    // Example: amount 3 calls Give three times; amount 0 gives nothing.
                    for (int i = 0; i < amount; i++)
                    {
                        itemForGive.Give(placement, adType);
                    }
                }
            }
        }

        // Set while the granted reward is still current, so the icon shows what was just earned.
        SetCVAShopItemImage();
        // Consumes the granted reward: the mission reward is reset, or the regular rotation
        // advances to the next entry.
        if (MainSingleton.PlayerData.IsCVAMissionRewardAvailable())
        {
            MainSingleton.PlayerData.SetCVAMissionReward(string.Empty, 0, string.Empty);
        }
        else if (MainSingleton.PlayerData.IsCVARewardAvailable())
        {
            MainSingleton.PlayerData.NextCVA();
        }
        
        // A further regular reward is available, so two buttons appear: CLAIM opens the shop at
        // the granted item and EARN MORE reopens the offer.
        if (MainSingleton.PlayerData.IsCVARewardAvailable())
        {
            _title.text = Strings.GetString("FREE ITEMS");
            // The colour tag from CURRENCY_2_COLOR covers the earned text up to the reward name
            // and is closed by "[-]".
            _message.text = UIUtil.ToNGUIString(Const.CURRENCY_2_COLOR) + Strings.GetString("YOU'VE EARNED")
                + " " + rewardName + "[-] " + Strings.GetString("WATCH MORE TO MORE ITEMS");
            if (isMysteryBox)
            {
                EnableButton2(true);
                _button1.SetStyle(UIMainButton.Style.Normal);
                _button1.label1.text = Strings.GetString("CLAIM");
                _button1.onClick = () =>
                {
                    MainSingleton.NUI.OpenShopScreen(MainSingleton.ShopData.FindMysteryBoxItemByGameId(rewardId));
                    Close();
                };
                _button2.SetStyle(UIMainButton.Style.Positive);
                _button2.label1.text = Strings.GetString("EARN MORE");
                _button2.onClick = () =>
                {
                    this.Close();
                    Open().Init(CVAPopup.CVAPopupMode.OfferReward);
                };
            }
            else
            {
                EnableButton2(true);
                _button1.SetStyle(UIMainButton.Style.Normal);
                _button1.label1.text = Strings.GetString("CLAIM");
                _button1.onClick = () =>
                {
                    MainSingleton.NUI.OpenShopScreen(MainSingleton.ShopData.FindConsumableItemByGameId(rewardId));
                    Close();
                };
                _button2.SetStyle(UIMainButton.Style.Positive);
                _button2.label1.text = Strings.GetString("EARN MORE");
                _button2.onClick = () =>
                {
                    this.Close();
                    Open().Init(CVAPopup.CVAPopupMode.OfferReward);
                };
            }
        }
        else
        {
            // No further reward: a single button, and the lock flag lets Update (when auto offer
            // is on) reopen the offer once the lock ends.
            EnableButton2(false);
            _cvaIsLocked = true;
            _title.text = Strings.GetString("FREE ITEMS");
            _message.text = Strings.GetString("YOU'VE EARNED") + " " + rewardName;
            // Mystery boxes keep a CLAIM shortcut to the shop; other rewards only get OKAY.
            if (isMysteryBox)
            {
                _button1.SetStyle(UIMainButton.Style.Normal);
                _button1.label1.text = Strings.GetString("CLAIM");
                _button1.onClick = () =>
                {
                    MainSingleton.NUI.OpenShopScreen(MainSingleton.ShopData.FindMysteryBoxItemByGameId(rewardId));
                    Close();
                };
            }
            else
            {
                _button1.SetStyle(UIMainButton.Style.Positive);
                _button1.label1.text = Strings.GetString("OKAY");
                _button1.onClick = () =>
                {
                    Close();
                };
            }
        }
    }
}
