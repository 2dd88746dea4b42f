/*
 * Battle start button with an energy cost block. Init styles and labels the button, sets its click
 * action and can resize it and pin it near the screen bottom. SetText turns the collider off, and
 * the next Update turns it back on, so taps are ignored until a frame has passed.
 */
using System;
using UnityEngine;

public class MissionStartButton : UIMainButton
{
    private UILabel _energyLabel;
    private Transform _energyBlock;
    public float animDelay;
    public float animDuration = 1f;
    public float animAlphaFrom = 0.5f;
    public float animAlphaFromPressed = 0.75f;
    public float animShiftX = 20f;
    public float animAlphaTo = 1f;
    public float animBlobSize = 100f;
    public float animBlobDistance = 200f;

    protected override void Awake()
    {
        base.Awake();

        GetComponent(ref _energyLabel, "EnergyBlock/EnergyLabel");
        GetComponent(ref _energyBlock, "EnergyBlock");
        _energyBlock.gameObject.SetActive(true);
    }

    public void SetEnergyCost(int energyCost)
    {
        // An int formatted with "{0:0}" prints as a plain whole number.
        _energyLabel.text = string.Format("{0:0}", energyCost);
    }

    public void HideEnergyBlock()
    {
        if (null != _energyBlock)
        {
            _energyBlock.gameObject.SetActive(false);
        }
    }

    public override void SetText(string text1, string text2)
    {
        base.SetText(text1, text2);
        // Re-enabled by Update on the next frame.
        boxCollider.enabled = false;
    }

    private void Update()
    {
        boxCollider.enabled = true;
    }

    public void Init(Action onClickAction, bool tuneRect)
    {
        SetStyle(UIMainButton.Style.BattlePositive);
        if (tuneRect)
        {
            SetSize(this.width, 168f);
        }
        if (tuneRect)
        {
            // Places the bottom edge 10 units above the screen bottom. For example, a screen
            // height of 1136 and a height of 168 give y = -568 + 84 + 10 = -474.
            Util.SetLocalY(cachedTransform, -UIUtil.ScreenHeight() / 2f + this.height / 2f + 10f);
        }
        SetText(Zenmetor.Localization.Strings.GetString("Battle"));
        this.onClick = onClickAction;
    }
}
