/*
 * Shows one weapon's details in a popup: its image, name, power, region range and flag, with a
 * plate and background tint marking a grand prize. Open creates the window and Init fills it,
 * using the widgets Awake looked up by child path, so Init can only work after Awake has run.
 */
using UnityEngine;

public class VIPEventItemDetailPopup : NUIPopup
{
    private ShopItemImage _shopItemImage;
    private UILabel _weaponName;
    private UILabel _weaponPower;
    private UILabel _weaponRegion;
    private UITexture _weaponFlag;
    private UIBaseButton _closeButton;
    private UISprite _background;
    private Transform _grandPrizePlate;

    public static VIPEventItemDetailPopup Open()
    {
        return NUIWindow.Open<VIPEventItemDetailPopup>();
    }

    public void Init(WeaponShopItem weaponToShow, bool grand)
    {
        _shopItemImage.Init(weaponToShow);
        _weaponName.text = weaponToShow.name;
        _weaponPower.text = weaponToShow.formattedPower;
        PlayerWeaponData data = weaponToShow.GetWeaponData();
        // Regions are stored from zero and shown from one: first 2 and last 4 give "R3-5", while
        // first and last both 2 give "R3".
        if (data.FirstRegionFromZero == data.LastRegionFromZero)
        {
            _weaponRegion.text = 'R' + (data.FirstRegionFromZero + 1).ToString();
        }
        else
        {
            _weaponRegion.text = 'R' + (data.FirstRegionFromZero + 1).ToString() + '-' + (data.LastRegionFromZero + 1).ToString();
        }
        // The loader gets SetRegionFlag as its callback and the popup keeps no reference to it;
        // the flag widget changes whenever the loader hands over the texture.
        new RegionFlagLoader(SetRegionFlag, data.Flag);

        // The grand-prize plate and the two background tints match those used by the reward tiles
        // on the event screen, so a tile and its detail popup look alike.
        _grandPrizePlate.gameObject.SetActive(grand);
        if (grand)
        {
            _background.color = new Color(1f, 0.847f, 0.341f);
        }else
        {
            _background.color = new Color(0.271f, 0.259f, 0.224f);
        }

    }


    
    protected virtual void Awake()
    {
        _shopItemImage = Util.FindComponentInChilds<ShopItemImage>(this.transform, "All/Weapon/ShopItemImage");
        _weaponName = Util.FindComponentInChilds<UILabel>(this.transform, "All/Weapon/Front/WeaponPanel/Name");
        _weaponPower = Util.FindComponentInChilds<UILabel>(this.transform, "All/Weapon/Front/WeaponPanel/Power");
        _weaponRegion = Util.FindComponentInChilds<UILabel>(this.transform, "All/Weapon/Front/WeaponPanel/Region");
        _weaponFlag = Util.FindComponentInChilds<UITexture>(this.transform, "All/Weapon/Front/WeaponPanel/Flag/FlagIcon");
        _closeButton = Util.FindComponentInChilds<UIBaseButton>(this.transform, "All/CloseButton");
        // The close button only closes this popup; no event is raised.
        _closeButton.onClick = () => Close();
        _background = Util.FindComponentInChilds<UISprite>(this.transform, "All/Backgrounds/WeaponFrame");
        _grandPrizePlate = Util.FindComponentInChilds<Transform>(this.transform, "All/Weapon/Front/GrandPrize");
    }
    

    

    private void SetRegionFlag(Texture flag)
    {
        _weaponFlag.mainTexture = flag;
    }
}
