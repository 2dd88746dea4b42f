/*
 * Shows a two-line MISSION FAILED or MISSION COMPLETE banner that plays a scripted animation
 * sequence and reports whether it is still running. Init sets the texts and colors, then starts
 * the animations that SetupAnim attaches to each label. Callers can poll IsAnimationPlaying to
 * wait for the banner to finish.
 */
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Supports multiple pop-ups of the same type.
/// Use <code>Open()</code> to open existing unused pop-up or create a new one if none active.
/// </summary>
public class MissionResultPopup : NUIPopup
{
    public static MissionResultPopup Open()
    {
        return Open<MissionResultPopup>();
    }

    public override bool IsCached()
    {
        return false;
    }

    public UILabel label1;
    public UILabel label2;

    private UIAnimationList _anims = new UIAnimationList(16);

    public void Init(bool fail)
    {
        label1.text = Strings.GetString("MISSION");
        label2.text = fail ? Strings.GetString("FAILED") : Strings.GetString("COMPLETE");
        label1.color = fail ? MainSingleton.NUI.colors.statsNegative : MainSingleton.NUI.colors.statsPositive;
        label2.color = label1.color;
        SetupAnim(label1, true);
        SetupAnim(label2, false);
        _anims.Play();
    }

    /// <summary>
    /// Adds four animation components to the label: a fade-in, a reward effect with y scale 2.4
    /// that starts at once, a move with delta -1600 for the left label and 1600 otherwise after 1.8
    /// s, and a fade-out after 2 s.
    /// </summary>
    private void SetupAnim(UILabel label, bool left)
    {
        GameObject go = label.gameObject;

        _anims.Add(go.AddComponent<UIAnimationAlpha>().Setup(0, 1, 0.2f, 0.3f, Interpolators.EasingType.Linear));
        UIAnimationRewardFx reward = go.AddComponent<UIAnimationRewardFx>();
        reward.shift = new Vector3(0, 0, 0);
        reward.scale.y = 2.4f;
        reward.delayBeforeStart = 0f;
        _anims.Add(reward);
        UIAnimationMoveDelta move = go.AddComponent<UIAnimationMoveDelta>().Setup(left ? -1600 : 1600, 0f, 0f, 0.5f, Interpolators.EasingType.ExponentialIn);
        move.delayBeforeStart = 1.8f;
        _anims.Add(move);
        UIAnimationAlpha alpha = go.AddComponent<UIAnimationAlpha>().Setup(1, 0, 0, 0.3f, Interpolators.EasingType.Linear);
        alpha.delayBeforeStart = 2f;
        alpha.multiplyOriginal = false;
        alpha.animateChildren = false;
        _anims.Add(alpha);
        // Finished animations are kept rather than destroyed, so IsAnimationPlaying can still
        // query them through _anims.
        _anims.ForEach(a => a.destroyOnFinish = false);
    }

    public bool IsAnimationPlaying()
    {
        return _anims.IsPlaying();
    }
}
