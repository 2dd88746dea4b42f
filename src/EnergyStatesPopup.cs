/*
 * Popup offering an instant full energy restore for hard currency, plus a countdown to the next
 * energy. Awake finds the widgets, places a copy of the extra-energy block prefab and looks up the
 * full-restore shop item, and Start wires the restore button and icon. Init(int) switches to timer
 * mode, where Update refreshes the countdown and closes the popup once energy is full.
 * Init(string) keeps _neccesaryEnergy at -1 and hides the subtitle, so Update only toggles the
 * restore button there.
 */
using System;
using UnityEngine;
using ZenmetorSocial;
using Zenmetor.Localization;

public class EnergyStatesPopup : BasePopup
{
    private const string ENERGY_FULL_RESTORE_ID = "Energy_Full_Restore";
    public ExtraEnergyBlock _extraEbnergyBlock;
    private UILabelCustom _timerLabel;
    private UILabelCustom _timerErrorLabel;
    private UILabelCustom _infoLabel;    
    private UILabel _titleLable;
    private Transform _subTitle;
    private UIMainButton _restoreNowButton;
    private ShopItemImage _shopItemImage;
    /// <summary>
    /// Timer seen in the previous frame; it lets SetTimerBlockState detect when a timer appears or
    /// disappears.
    /// </summary>
    private ServerTimer _cashedTimer;
    /// <summary>
    /// Seconds value last written; -1 forces the first write.
    /// </summary>
    private long _cashedTimerSeconds = -1;
    /// <summary>
    /// -1 marks title mode, which Update uses to skip the timer work.
    /// </summary>
    private int _neccesaryEnergy = -1;
    private EnergyShopItem _energyShopItem;

    public static EnergyStatesPopup Open()
    {
        return Open<EnergyStatesPopup>();
    }

    public override float GetFadeAlpha()
    {
        return 1f;
    }

    public override float GetAnimationDuration()
    {
        return 0f;
    }    

    public static bool IsOpened()
    {
        GameObject popup = Util.FindChildWithComponent<EnergyStatesPopup>(MainSingleton.NUI);
        return popup != null;
    }

    private void Awake()
    {
        Transform extraEnergyBlockPosition = null;
        GetComponent(ref _timerLabel, "Forward/Title/SubTitle/TimerLabel");
        GetComponent(ref _timerErrorLabel, "Forward/Title/SubTitle/TimerErrorLabel");
        GetComponent(ref _restoreNowButton, "Forward/RestoreNowBlock/Button");
        GetComponent(ref extraEnergyBlockPosition, "Forward/RestoreNowMoneyBlock");      
        GetComponent(ref _infoLabel, "Forward/Title/SubTitle/InfoTextLabel");
        GetComponent(ref _titleLable, "Forward/Title/TitleLabel");
        GetComponent(ref _subTitle, "Forward/Title/SubTitle");
        GetComponent(ref _shopItemImage, "Forward/ShopItemImage");
        // The copy is parented under the money block node, with zero local position and identity
        // rotation.
        ExtraEnergyBlock extraEnegryBlock = Instantiate(_extraEbnergyBlock) as ExtraEnergyBlock;
        extraEnegryBlock.transform.parent = extraEnergyBlockPosition;
        extraEnegryBlock.transform.localPosition = Vector3.zero;
        extraEnegryBlock.transform.rotation = Quaternion.identity;
        // Cast with as, so an item of another type gives null; Handle_OnClick uses it for
        // analytics.
        _energyShopItem = MainSingleton.ShopData.ShopConfig.FindItemById(ENERGY_FULL_RESTORE_ID) as EnergyShopItem;
    }

    private void Start()
    {
        _restoreNowButton.SetText(UIUtil.FormatHcCurrencyString(PlayerHelper.Config.RestoreNowEnergyCostHC, true));
        _restoreNowButton.onClick += Handle_OnClick;
        IAPShopItem iapItem = MainSingleton.ShopData.ShopConfig.FindItemById(PlayerHelper.Config.EnergyIAPProductId) as IAPShopItem;
        if (iapItem != null)
        {
            ConsumableShopItem energyItem = iapItem.CommonShopItem as ConsumableShopItem;
            if (energyItem != null)
            {
                _shopItemImage.Init(energyItem.shopIconPath, energyItem.shopModel, 1f, false, false);
            }
        }      
    }

    public void Init(string title)
    {
        _neccesaryEnergy = -1;
        _titleLable.text = title;
        // Moves the title down by 40 units on each call, so repeated calls add up.
        _titleLable.transform.localPosition += 40f * Vector3.down;
        _subTitle.gameObject.SetActive(false);
    }

    public void Init(int neccesaryEnergy)
    {
        _neccesaryEnergy = neccesaryEnergy;
        _titleLable.text = Strings.GetString("INSUFFICIENT ENERGY");        
        SetTimerBlockState(MainSingleton.EnergyManager.Timer);
        _infoLabel.text = Strings.GetStringFormat("IDS_ENERGY_STATES_INFO_TEXT", _neccesaryEnergy);        
    }

    private void Handle_OnClick()
    {
        // Without enough hard currency, the not-enough-money prompt shows the cost; otherwise
        // energy is restored and charged, both analytics events are logged, the popup closes, and
        // the achievement is recorded.
        if (MainSingleton.PlayerData.HardCurrency < PlayerHelper.Config.RestoreNowEnergyCostHC)
        {
            MainSingleton.NUI.ShowNotEnoughMoney(null, Utils.HardCurrencyName(), PlayerHelper.Config.RestoreNowEnergyCostHC);
        }
        else
        {
            MainSingleton.EnergyManager.RestoreEnergy();
            MainSingleton.PlayerData.ReduceHardCurrency(PlayerHelper.Config.RestoreNowEnergyCostHC);
            GameAnalytics.SinkHC(PlayerHelper.Config.RestoreNowEnergyCostHC, _energyShopItem.id, _energyShopItem.NameForAnalytics, _energyShopItem.ItemCategoryForAnalytics);
            GameAnalytics.ReceiveItem(_energyShopItem);
            CloseSafely();
            AchievementsManager.PurchaseEnergy();
        }
    }

    /// <summary>
    /// Closes by running the close button's handler when one is assigned; otherwise nothing
    /// happens.
    /// </summary>
    private void CloseSafely()
    {
        if (_closeButton.onClick != null)
        {
            _closeButton.onClick();
        }
    }

    private void Update()
    {
        // Runs in both modes: the restore button is disabled while energy is at or above the
        // maximum.
        _restoreNowButton.isDisabled = MainSingleton.PlayerData.EnergySum >= PlayerHelper.EnergyMax;

        if (_neccesaryEnergy == -1)
        {
            return;
        }
        // Closes when energy reaches PlayerHelper.EnergyMax, not the amount passed to Init.
        if (_neccesaryEnergy != -1 && MainSingleton.EnergyManager.IsEnoughEnergy(PlayerHelper.EnergyMax))
        {
            CloseSafely();
            return;
        }
        SetTimerBlockState(MainSingleton.EnergyManager.Timer);
        // Cached after the label update, so the next frame compares against this frame's timer.
        _cashedTimer = MainSingleton.EnergyManager.Timer;
    }

    private void SetTimerBlockState(ServerTimer timer)
    {
        if (timer != null)
        {
            // A timer appearing after none shows the timer label and hides the error label.
            if (_cashedTimer == null)
            {
                SetTimerLabelsActiveFlag(true);
            }
            TimeSpan restTimeSpan = timer.RestTime;
            // Text is rewritten only when the seconds component changes. From one hour up, hours
            // come from TotalHours floored, so 26.5 hours shows 26 rather than a day part.
            if (_cashedTimerSeconds != restTimeSpan.Seconds)
            {
                _cashedTimerSeconds = restTimeSpan.Seconds;
                if (1 > restTimeSpan.TotalHours)
                {
                    _timerLabel.text = Strings.GetString("MORE IN") + " " + Strings.GetStringFormat("{0}:{1}", restTimeSpan.Minutes, Util.GetNumberWithZero(restTimeSpan.Seconds));
                }
                else
                {
                    _timerLabel.text = Strings.GetString("MORE IN") + " " + Strings.GetStringFormat("{0}:{1}:{2}", Mathf.FloorToInt((float)restTimeSpan.TotalHours), Util.GetNumberWithZero(restTimeSpan.Minutes), Util.GetNumberWithZero(restTimeSpan.Seconds));
                }
            }
        }
        else if (timer == null && _cashedTimer != null)
        {
            // The timer disappeared after one was shown, so the error label replaces the timer
            // label.
            SetTimerLabelsActiveFlag(false);
        }
    }

    private void SetTimerLabelsActiveFlag(bool flag)
    {
        _timerLabel.gameObject.SetActive(flag);
        _timerErrorLabel.gameObject.SetActive(!flag);
    }

    /// <summary>
    /// The restore handler added in Start, which runs once, stays for each reopening.
    /// </summary>
    protected override void OnDeactivate()
    {
        base.OnDeactivate();
    }
}
