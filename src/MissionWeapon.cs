/*
 * One weapon button of the recommendations panel. SetInfo stores the tip data in a closure and
 * shows power and background color; pressing the button or calling ShowTip pushes that data into
 * the shared tip and toggles it. ShowTip needs SetInfo to have run first, because it reads
 * onShowTip and _tip.
 */
using System;
using UnityEngine;

public class MissionWeapon : UISimpleButton
{
    private UISprite _back;
    private UISprite _arm;
    private UILabel _power;
    private MissionTip _tip;
    public Action onShowTip;

    protected override void Awake()
    {
        base.Awake();
        GetComponent(ref _back, "Background");
        GetComponent(ref _power, "Label");
        GetComponent(ref _arm, "Arm");
        _power.text = "???";
    }

    public void SetInfo(TipInfo tipInfo, MissionTip tip)
    {
        _tip = tip;
        this.onShowTip = () => _tip.SetInfo(tipInfo);
        if (_power)
        {
            // Zero power means no usable weapon: the label stays blank and the arm icon is hidden.
            _power.text = tipInfo.powerCurrentWeapon == 0 ? string.Empty : tipInfo.powerCurrentWeapon.ToString();
        }
        _arm.gameObject.SetActive(tipInfo.powerCurrentWeapon != 0);
        if (_back)
        {
            _back.color = tipInfo.color;
        }
    }

    protected override void OnPress(bool isPressed)
    {
        base.OnPress(isPressed);

        if (this.isPressed)
        {
            ShowTip(false);
        }
    }

    public void ShowTip(bool missionJustSelected)
    {
        this.onShowTip();

        // Non-easy buttons open the tip. Pressing the button whose position the open tip already
        // has hides it again, unless missionJustSelected forces it open.
        var needUpShow = _back.color != MissionData.EASY_COLOR && 
            (!_tip.gameObject.activeSelf || !_tip.IsPositionEqual(this.transform.position) || missionJustSelected);
        _tip.gameObject.SetActive(needUpShow);
        _tip.SetPosition(this.transform.position);
    }
}
