/*
 * Announces the event in a popup: it shows the featured weapon the same way the detail popup does
 * and counts down to the event's end every frame. Init stores the end date and fills the weapon
 * widgets. OnActivate hooks the view-event button and OnDeactivate unhooks it and raises Closed.
 * Pressing that button raises FullInfoRequested and then closes, while the close button only
 * closes.
 */
using System;
using UnityEngine;

public class VIPEventLaunchPopup : NUIPopup
{
    /// <summary>
    /// Both events start with an empty handler, so raising them needs no null check when nobody has
    /// subscribed.
    /// </summary>
    public event Action FullInfoRequested = () => { };

    private ShopItemImage _shopItemImage;
    private UILabel _weaponName;
    private UILabel _weaponPower;
    private UILabel _weaponRegion;
    private UITexture _weaponFlag;
    private UILabel _timeToEndLabel;
    private DateTime _endDate;
    private UIBaseButton _viewEventButton;
    private UIBaseButton _closeButton;

    public event Action<VIPEventLaunchPopup> Closed = a=>{ };

    public static VIPEventLaunchPopup Open()
    {
        return NUIWindow.Open<VIPEventLaunchPopup>();
    }

    public void Init(WeaponShopItem weaponToShow, DateTime endDate)
    {
        // Update reads this every frame, so the countdown only shows the right time once Init has
        // run.
        _endDate = endDate;
        _shopItemImage.Init(weaponToShow);
        _weaponName.text = weaponToShow.name;
        _weaponPower.text = weaponToShow.formattedPower;
        PlayerWeaponData data = weaponToShow.GetWeaponData();
        if (data.FirstRegionFromZero == data.LastRegionFromZero)
        {
            _weaponRegion.text = 'R' + (data.FirstRegionFromZero + 1).ToString();
        }
        else
        {
            _weaponRegion.text = 'R' + (data.FirstRegionFromZero + 1).ToString() + '-' + (data.LastRegionFromZero + 1).ToString();
        }
        new RegionFlagLoader(SetRegionFlag, data.Flag);
    }
    
    protected virtual void Update()
    {
        var resultTimeSpan = _endDate - DateTime.UtcNow;
        // Whole hours can pass 24 because TotalHours is used: 1 day, 2 hours, 5 minutes and 9
        // seconds shows as "26:05:09".
        _timeToEndLabel.text = string.Format("{0:0}:{1:D2}:{2:D2}", (int)resultTimeSpan.TotalHours, resultTimeSpan.Minutes, resultTimeSpan.Seconds);
    }

    protected virtual void Awake()
    {
        _shopItemImage = Util.FindComponentInChilds<ShopItemImage>(this.transform, "All/Weapon/ShopItemImage");
        _weaponName = Util.FindComponentInChilds<UILabel>(this.transform, "All/Weapon/Front/WeaponPanel/Name");
        _weaponPower = Util.FindComponentInChilds<UILabel>(this.transform, "All/Weapon/Front/WeaponPanel/Power");
        _weaponRegion = Util.FindComponentInChilds<UILabel>(this.transform, "All/Weapon/Front/WeaponPanel/Region");
        _weaponFlag = Util.FindComponentInChilds<UITexture>(this.transform, "All/Weapon/Front/WeaponPanel/Flag/FlagIcon");
        _timeToEndLabel = Util.FindComponentInChilds<UILabel>(this.transform, "All/Title/Time");
        _viewEventButton = Util.FindComponentInChilds<UIBaseButton>(this.transform, "All/ViewEventButton");
        _closeButton = Util.FindComponentInChilds<UIBaseButton>(this.transform, "All/CloseButton");
        _closeButton.onClick = () => Close();
    }

    protected override void OnActivate()
    {
        base.OnActivate();
        // Adding here and removing in OnDeactivate keeps reopening the popup from stacking
        // handlers on the button.
        _viewEventButton.onClick += HandleOnClick;
    }

    protected override void OnDeactivate()
    {
        _viewEventButton.onClick -= HandleOnClick;
        Closed(this);
    }



    private void HandleOnClick()
    {
        // Listeners run before Close, while the popup is still open.
        FullInfoRequested();
        Close();
    }

    private void SetRegionFlag(Texture flag)
    {
        _weaponFlag.mainTexture = flag;
    }
}
