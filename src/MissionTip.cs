/*
 * Tooltip for mission weapon buttons, with a text label and an action button. SetInfo sets the
 * button's text, color and click action from the requirement type: upgrade opens the upgrade view,
 * swap equips the suggested weapon or falls back to the store, and buy opens the store. SetStore
 * routes pack items to the pack view and weapons to the per-type shop view. Position lives on the
 * Positioner child in world space; MissionWeapon compares it to decide whether to toggle the tip.
 */
using UnityEngine;

public class MissionTip : MonoBehaviour
{
    private Transform _positioner;
    private UILabel _label;
    private UILabel _buttonLabel;
    private UISimpleButton _button;
    private Transform _baseObj;
    private Vector3 _baseTrianglePosition;

    private void Awake()
    {
        this.GetComponent(ref _label, "Label");
        this.GetUILabelComponent(ref _buttonLabel, "Button", "Label");
        this.GetComponent(ref _button, "Button");
        this.GetComponent(ref _positioner, "Positioner");
        _buttonLabel.text = Zenmetor.Localization.Strings.GetString("IDS_UPGRADE_BTN");
    }

    public bool IsPositionEqual(Vector3 pos)
    {
        return _positioner.transform.position == pos;
    }

    public void SetPosition(Vector3 pos)
    {
        _positioner.transform.position = pos;
    }

    public void SetInfo(TipInfo tipInfo)
    {
        switch (tipInfo.requirementType)
        {
            case RequirementType.NeedUpgrade:
                _button.SetText(Zenmetor.Localization.Strings.GetString("IDS_UPGRADE_BTN"));
                _button.SetColor(Util.ColorFromBytes(128, 246, 63, 255));
                _button.onClick = () =>
                    {
                        // Making the tip's type the current weapon lets the upgrade view act on
                        // that weapon.
                        MainSingleton.PlayerData.CurrentWeapon = MainSingleton.PlayerData.GetWeaponDataForType(tipInfo.wType);
                        MapFlowScript.GoToView(MapFlowScript.TypeView.UpgradeCurrentWeaponFromMap);
                    };
                break;

            case RequirementType.NeedSwap:
                _button.SetText(Zenmetor.Localization.Strings.GetString("Swap"));
                _button.SetColor(Util.ColorFromBytes(128, 246, 63, 255));
                _button.onClick = () =>
                    {
                        var weaponItem = tipInfo.item as WeaponShopItem;
                        if (weaponItem != null)
                        {                            
                            PlayerWeaponData weaponData = weaponItem.GetWeaponData();
                            if (weaponData != null)
                            {
                                // Equipping happens only when the weapon's packs are ready;
                                // otherwise the same tip sends the player to the store. After
                                // equipping, refresh rebuilds the recommendations panel.
                                if (weaponData.ArePacksReady())
                                {
                                    tipInfo.item.Equip();

                                    if (tipInfo.refresh != null)
                                    {
                                        tipInfo.refresh();
                                    }
                                }
                                else
                                {
                                    this.SetStore(tipInfo);
                                }
                            }
                        }
                    };
                break;

            case RequirementType.NeedBuy:
                _button.SetText(Zenmetor.Localization.Strings.GetString("Store"));
                _button.SetColor(Util.ColorFromBytes(27, 144, 164, 255));
                _button.onClick = () => 
                    {
                        this.SetStore(tipInfo);
                    };
                break;
        }
        _label.text = tipInfo.text;
    }
		
    private void SetStore(TipInfo tipInfo)
    {
        // Sets the current weapon to the tip's type before opening either store view.
        MainSingleton.PlayerData.CurrentWeapon = MainSingleton.PlayerData.GetWeaponDataForType(tipInfo.wType);
        if (tipInfo.item is PackShopItem)
        {
            MapFlowScript.GoToView(MapFlowScript.TypeView.PacksFromMap, tipInfo.item);
        }
        else
        {
            int wTypeIndex = PlayerHelper.Config.WeaponTypeToShopIndex(tipInfo.wType);
            // Shop views come in Brief/Map pairs per weapon type; the map one of shop index 2 is
            // RiflesFromMap + 4 (BazookasFromMap).
            MapFlowScript.GoToView((MapFlowScript.TypeView)(MapFlowScript.TypeView.RiflesFromMap + wTypeIndex * 2), tipInfo.item);
        }
    }     
}
