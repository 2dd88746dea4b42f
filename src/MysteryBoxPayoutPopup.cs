/*
 * Announces an item the player has earned, showing an item image, a title and two buttons. Awake
 * caches the widgets and wires the close button, and Init fills the view for the given shop item.
 * While the popup is active it hides any open ShopScreen, and it shows that screen again when
 * deactivated. Every exit goes through Close, which first logs navigation back to the recorded
 * origin screen.
 */
using UnityEngine;
using Zenmetor.Localization;

public class MysteryBoxPayoutPopup : NUIPopup {
    private UILabel _title;
    private UILabel _message;
    private UIMainButton _button1;
    private UIMainButton _button2;
    private UISimpleButton _closeButton;

    private ShopItemImage _shopItemImage;

    /// <summary>
    /// Returns true when any object under the UI root carries this component, meaning an instance
    /// currently exists.
    /// </summary>
    public static bool IsOpened()
    {
        return Util.FindChildWithComponent<MysteryBoxPayoutPopup>(MainSingleton.NUI) != null;
    }

    public static MysteryBoxPayoutPopup Open()
    {
        return Open<MysteryBoxPayoutPopup>();
    }

    /// <summary>
    /// Each payout gets a fresh popup: Init keeps the view's texts and image for a box and turns a weapon's image.
    /// </summary>
    public override bool IsCached()
    {
        return false;
    }

    private void Awake()
    {
        closeOnTapOutsideOfWindow = false;
        GetComponent<UILabel>(ref _title, "All/Title");
        GetComponent<UILabel>(ref _message, "All/Message");

        GetComponent<UIMainButton>(ref _button1, "All/Button1");
        GetComponent<UIMainButton>(ref _button2, "All/Button2");

        GetComponent<UISimpleButton>(ref _closeButton, "All/CloseButton");
        _closeButton.onClick = () =>
        {
            Close();
        };

        GetComponent<ShopItemImage>(ref _shopItemImage, "All/ShopItemImage");
    }

    public override void Close()
    {
        // Set origin to come back.
        GameAnalytics.NavigationBetweenScreens(GameStatisticAnalytics.OriginNavigation);
        base.Close();
    }

    void Update()
    {
    }

    /// <summary>
    /// Hides the shop screen while this popup is active; OnDeactivate shows it again, so the shop
    /// stays out of view only while the popup is up.
    /// </summary>
    protected override void OnActivate()
    {
        GameObject shopScreen = Util.FindChildWithComponent<ShopScreen>(MainSingleton.NUI);
        if (shopScreen)
        {
            shopScreen.GetComponent<ShopScreen>().Show(false);
        }
        base.OnActivate();
    }

    protected override void OnDeactivate()
    {
        GameObject shopScreen = Util.FindChildWithComponent<ShopScreen>(MainSingleton.NUI);
        if (shopScreen)
        {
            shopScreen.GetComponent<ShopScreen>().Show(true);
        }

        base.OnDeactivate();
    }

    public void Init(CommonShopItem commonShopItem)
    {
        // For a mystery box, Button1 is mirrored opposite Button2 on x (Button2 at x 150 puts
        // Button1 at -150). Button1 closes the popup and Button2 opens the shop on this box. The
        // early return skips all text, image and label changes below.
        if (commonShopItem is MysteryBoxShopItem)
        {
            MysteryBoxShopItem mysteryBoxShopItem = (commonShopItem as MysteryBoxShopItem);

            _button1.transform.localPosition = new Vector3(-_button2.transform.localPosition.x, _button1.transform.localPosition.y, _button1.transform.localPosition.z);
            _button1.onClick = () =>
            {
                Close();
            };

            _button2.onClick = () =>
            {
                MainSingleton.NUI.OpenShopScreen(mysteryBoxShopItem);
                Close();
            };
            return;
        }

        #region localize

        // The titles get plain text assigned below, so their localizedText is cleared first.
        _title.localizedText = null;
        _message.localizedText = null;

        #endregion

        if (commonShopItem is ConsumableShopItem)
        {
            ConsumableShopItem shopConsumableItem = (commonShopItem as ConsumableShopItem);

            // Consumables and weapons share a 396x558 image size. The weapon is also turned -60
            // degrees on z and given 1.75 as its Init scale argument, while armor parts use a
            // smaller 297x418.5 area drawn through the player root.
            _shopItemImage.SetImageSize(396, 558);
            _shopItemImage.Init(shopConsumableItem, 1f, false);

            _title.text = Strings.GetString("YOU'VE EARNED A CONSUMABLE ITEM!");
            _message.text = shopConsumableItem.name;
        }
        else if (commonShopItem is WeaponShopItem)
        {
            WeaponShopItem weaponShopItem = (commonShopItem as WeaponShopItem);

            _shopItemImage.SetImageSize(396, 558);
            _shopItemImage.itemImage.transform.localRotation = Quaternion.Euler(0f, 0f, -60);
            _shopItemImage.Init(weaponShopItem, 1.75f);

            _title.text = Strings.GetString("YOU'VE EARNED A WEAPON!");
            _message.text = weaponShopItem.name;
        }
        else if (commonShopItem is SuitShopItem)
        {
            SuitShopItem suitShopItem = (commonShopItem as SuitShopItem);

            _shopItemImage.SetImageSize(297, 418.5f);
            _shopItemImage.InitWithPlayerRoot(suitShopItem, false);

            _title.text = Strings.GetString("YOU'VE EARNED AN ARMOR PART!");
            _message.text = suitShopItem.name;
        }

        #region localize

        // Any item type not matched above leaves the title, message and image unchanged but still
        // gets both buttons.
        _button1.label1.localizedText = null;
        _button1.label1.text = Strings.GetString("OKAY");
        _button1.onClick = () =>
        {
            Close();
        };

        _button2.label1.localizedText = null;
        _button2.label1.text = Strings.GetString("VIEW");
        _button2.onClick = () =>
        {
            // View opens the shop on this item before closing the popup.
            MainSingleton.NUI.OpenShopScreen(commonShopItem);
            Close();
        };

        #endregion
    }
}
