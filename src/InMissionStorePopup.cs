/*
 * Offers the items of an InMissionStoreContext during a mission. OnActivate attaches the title and
 * sizes the popup, then Init lays out one buy button per item in equal columns and shows the first
 * item's plate. A purchase checks funds, buys the item, closes the popup, runs the caller's action
 * and posts a HUD message. Without enough money, the not-enough-money screen opens instead.
 */
using UnityEngine;

public class InMissionStorePopup : BasePopup
{
    private UIPopupTitle _title;
    private InMissionStoreContext _context;
    
    public InMissionStorePopup() {}

    public static InMissionStorePopup Open()
    {
        return NUIWindow.Open<InMissionStorePopup>();
    }

    void Awake()
    {
    }

    protected override void OnActivate()
    {
        base.OnActivate();

        _title = AttachElement<UIPopupTitle>("PopupTitle", transform);
        SetZOrder(_title, -1);
        LayoutAbsolute(_title, UIAnchorCustom.Side.Top, 0f, -60f, _background);

        // 1000 x 500 scaled by 1.6, which gives 1600 x 800.
        SetSize(1000f * 1.6f, 500f * 1.6f);
    }

    public void Init(string title, InMissionStoreContext context, System.Action actionAfterPurchase)
    {
        SetTitle(title.ToUpper());
        _context = context;

        // Each item gets an equal column. With a width of 1600 and two items, the columns are 800
        // wide, start is -400, and the buttons sit at -400 and 400.
        float itemWidth = width/_context.GetItemCount();

        // Columns are placed in the popup's own space, so they start from its left edge.
        float start = - width/2f + itemWidth/2f;

        for (int i = 0; i < _context.GetItemCount(); i++)
        {
            // Init reads the item's prefab path, price and count without checking for null, so
            // each context ID must resolve to a consumable item.
            ConsumableShopItem shopItem = _context.GetItemByIndex(i);

            // Only the first item gets a plate. The other items get a buy button only.
            if (i == 0)
            {
                BaseShopItemPlate plate = AttachElement<BaseShopItemPlate>("Plates/" + shopItem.GetShopPrefabPath(), transform);
                SetZOrder(plate, -1);
                plate.Init(shopItem);
            }

            GameObject objectItem = Util.CreateGameObject("BuyButton2"); 

            // If the button object cannot be created, that item is left without a button.
            if (objectItem != null)
            {
                UIBuyButton buyButton = objectItem.GetComponent<UIBuyButton>();

                Util.SetParentAndReset(buyButton.cachedTransform, transform); 
                Util.SetLocal(buyButton.cachedTransform, start  + i * itemWidth , -300, -5);
                buyButton.SetWidth(560);
                buyButton.SetupWithBasePrice(shopItem);
                UILabel label = Utils.FindComponent<UILabel>(buyButton.gameObject, "Label3");

                if(label)
                {
                    label.text = Zenmetor.Localization.Strings.GetString("BUY") + " X" + shopItem.count;
                }

                buyButton.onClick = () =>
                {
                    // The popup closes before the caller's action runs, and the HUD message comes
                    // last.
                    if (MainSingleton.PlayerData.IsEnoughMoney(shopItem.currency, shopItem.price))
                    {
                        shopItem.Purchase();
                        Close();

                        if (actionAfterPurchase != null)
                        {
                            actionAfterPurchase();
                        }

                        HUD_Controller.ShowMessage(HUD_Message.MessagePriority.LOW, Zenmetor.Localization.Strings.GetStringFormat("{0} X{1} PURCHASED", shopItem.name, shopItem.count), 2.0f);
                    }
                    else
                    {
                        MainSingleton.NUI.ShowNotEnoughMoney(null, shopItem.currency, shopItem.price);
                    }
                };
            }
        }
    }

    public override void SetSize(float width, float height)
    {
        base.SetSize(width, height);
    }

    /// <summary>
    /// The title is attached by OnActivate, so SetTitle does nothing before it.
    /// </summary>
    public void SetTitle(string text)
    {
        if( _title != null )
        {
            _title.label.text = text;

            // Empty text hides the title through alpha 0 rather than by deactivating it.
            _title.SetAlpha(text != string.Empty ? 1.0f : 0.0f );
        }
    }
}
