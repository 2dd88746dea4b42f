/*
 * Warns before a heroic mission that the player lacks some buffs, and lists one shop plate per
 * missing buff, centred in a row. The battle button closes the popup and runs the callback given
 * to Init. The store button closes it and opens the suit shop on the outfit of the first missing
 * buff. Init must run before either button is used, since both read what it stores.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Zenmetor.Localization;

public class HeroicRecommendationsPopup : NUIPopup
{
    private UISimpleButton  _closeButton;
    private UISimpleButton  _shopButton;
    private UISimpleButton  _battleButton;
    private UILabel         _mainTitle;
    private UILabel         _mainText;
    private Action          _startCombat;

    List<BuffData>          _buffsList;

    GameObject              plateTemplate;
    Transform               _listItems;
    private List<PackShopItemContentPlate> _slots = new List<PackShopItemContentPlate>();

    private const float     SLOTS_GAP = 400.0f;

    public static HeroicRecommendationsPopup Open()
    {
        return (NUIWindow.Open<HeroicRecommendationsPopup>());
    }

    void Awake()
    {
        // Loaded once per popup. If it is null, Init creates no plates, but the text and buttons
        // still work.
        plateTemplate = Resources.Load("Plates/PackShopItemContentPlate") as GameObject;

        closeOnTapOutsideOfWindow = false;

        GetComponent(out _closeButton, "CloseButton");
        _closeButton.onClick = () => Close();

        GetComponent(out _mainTitle,   "FrontTitle/Title1");
        GetComponent(out _mainText,    "FrontText/Label2");
        GetComponent(out _listItems,   "Draggable/List");

        GetComponent(out _shopButton, "ButtonStore");
        _shopButton.onClick = () =>
        {
            Close();

            // Only the first buff is used. The equipment's shop item gives an outfitId, and the
            // shop opens on that outfit. Both explicit casts require SuitShopItem results.
            var item = (SuitShopItem)MainSingleton.ShopData.ShopConfig.FindItemById(_buffsList[0].OwnedEquipmentID);
            item = (SuitShopItem)MainSingleton.ShopData.ShopConfig.FindItemById(item.outfitId);

            MainSingleton.NUI.OpenShopScreen(item, MainSingleton.NUI.OpenShopScreenSuits);

            ((ShopScreen)MainSingleton.NUI.screen).SetBackButtonAction(() =>
            {
                // Returning from this shop goes to the map only and does not reopen this popup.
                MapFlowScript.GoToView(MapFlowScript.TypeView.Map);
            });
        };

        GetComponent(out _battleButton, "ButtonBattle");
        _battleButton.onClick = () =>
        {
            Close();
            _startCombat();
        };
    }

    public void Init(List<BuffData> buffsList, Action startCombat)
    {
        Debug.LogWarning(buffsList.Count);
        _startCombat = startCombat;
        _buffsList   = buffsList;

        _mainTitle.text = Strings.GetString("Warning!");
        _mainText.text  = Strings.GetString("We recommend to buy:");

        // A reused popup drops the plates of its last opening.
        _slots.ForEach(s => Destroy(s.gameObject));
        _slots.Clear();

        for (int i = 0; i < buffsList.Count; i++)
        {
            if (plateTemplate == null) continue;

            GameObject item = Instantiate(plateTemplate) as GameObject;

            _slots.Add(item.GetComponent<PackShopItemContentPlate>());

            // _slots was emptied when Init began, so _slots[i] is the plate just added.
            _slots[i].transform.parent = _listItems.transform;

            // The row is centred: x = (i - (n - 1) / 2) * 400. Three plates sit at -400, 0 and
            // 400, and two at -200 and 200.
            _slots[i].transform.localPosition = (i - (buffsList.Count - 1f)/2f) * Vector3.right * SLOTS_GAP;
            _slots[i].transform.localScale    = Vector3.one;

            var shopItem = MainSingleton.ShopData.ShopConfig.FindItemById(buffsList[i].OwnedEquipmentID);

            _slots[i].Init((CommonShopItem)shopItem, i);

            // Removing the plate's own panel leaves its widgets to the popup's panel, in the same
            // way HeroicPopupSlot does.
            Destroy(_slots[i].GetComponent<UIPanel>());
        }
    }
}
