/*
 * Small chooser between two free-reward routes: one tags the ad placement and opens CVAPopup in
 * offer mode, the other calls TrialPayManager.GetFreeGold. Each button closes this popup first.
 * While the popup is active the shop screen is hidden, and it is shown again on deactivation.
 */
using UnityEngine;
using ZENMETORCommon;
using ZenmetorOn.Requester;

public class GetFreeRewardPopup : NUIPopup
{
    public static GetFreeRewardPopup Open()
    {
        return Open<GetFreeRewardPopup>();
    }

    private UIMainButton _button1;
    private UIMainButton _button2;
    private UISimpleButton _closeButton;

    void Awake()
    {
        // Tapping outside the window dismisses this popup.
        this.closeOnTapOutsideOfWindow = true;
        GetComponent(ref _button1, "All/Button1");
        GetComponent(ref _button2, "All/Button2");
        GetComponent(ref _closeButton, "All/CloseButton");
    }

    void Start()
    {
        _button1.onClick += () =>
        {
            Close();
            // The placement is set before opening, so the new popup's analytics record reads it.
            GameStatisticAnalytics.CurrentCVAOfferPlacement = CVAOfferPlacement.GET_FREE;
            CVAPopup.Open().Init(CVAPopup.CVAPopupMode.OfferReward);
        };
        _button2.onClick += () =>
        {
            Close();
            TrialPayManager.GetFreeGold();
        };
        _closeButton.onClick += () =>
        {
            Close();
        };
    }

    override protected void OnActivate()
    {
        GameObject shopObj = Util.FindChildWithComponent<ShopScreen>(MainSingleton.NUI);
        if (shopObj)
        {
            shopObj.GetComponent<ShopScreen>().Show(false);
        }
        base.OnActivate();
    }

    override protected void OnDeactivate()
    {
        GameObject shopObj = Util.FindChildWithComponent<ShopScreen>(MainSingleton.NUI);
        if (shopObj)
        {
            shopObj.GetComponent<ShopScreen>().Show(true);
        }
        base.OnDeactivate();
    }
}
