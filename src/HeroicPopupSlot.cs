/*
 * Draws one mission slot of the heroic strip according to where it stands relative to event
 * progress. Missions before progress show as completed: green, checked, with a greyscale reward.
 * The mission at progress is selected and glowing, and later ones are blue with a shop button for
 * mystery box rewards. Awake caches the parts and loads two shaders into static fields shared by
 * every slot. The static counter and last reward ID carry state from one slot's Init call to the
 * next.
 */
using UnityEngine;

public class HeroicPopupSlot : NUIElement
{
    private UISprite[]        _platesWithTail = new UISprite[2];
    private UISprite          _plate;
    private UISprite          _plateSelection;
    private UISprite          _check;
    private UISprite          _dices;
    private UITexture         _itemTexture;
    private UITexture         _glowTexture;
    /// <summary>
    /// Every UIWidget under the slot, collected once in Awake.
    /// </summary>
    private UIWidget[]        _vidgets;
    private UISimpleButton    _button;
    private MysteryBoxItem    _mysteryBoxItem;

    /// <summary>
    /// Static, so the shader lookup is done once for all slots rather than per slot.
    /// </summary>
    private static Shader     _oldShader = null;
    private static Shader     _newShader;

    private static int        counter        = 0;
    private static string     lastRewardItemId;

    void Awake()
    {
        GetComponent(out _plate,                  "Back");
        GetComponent(out _plateSelection,         "BackSelection");
        GetComponent(out _platesWithTail[0],      "BackWithTail");
        GetComponent(out _platesWithTail[1],      "BackWithTailFlipped");
        GetComponent(out _check,                  "Check");
        GetComponent(out _dices,                  "Dices");
        GetComponent(out _mysteryBoxItem,         "MysteryBoxItem");
        GetComponent(out _itemTexture,            "MysteryBoxItem/Local/Panel2/ShopItemImage/Image");
        GetComponent(out _glowTexture,            "Glow");
        GetComponent(out _button,                 "ButtonDetails");
        _vidgets = GetComponentsInChildren<UIWidget>();

        CreateAtlasesAndShaders();
    }

    /// <summary>
    /// Removes any UIPanel under the slot each time it is enabled, so its widgets are left to a
    /// panel further up, such as the popup's clipping panel.
    /// </summary>
    void OnEnable()
    {
        UIPanel[] panels = GetComponentsInChildren<UIPanel>();

        foreach( UIPanel p in panels )
        {
            GameObject.Destroy(p);
        }
    }

    public static void CreateAtlasesAndShaders()
    {
        // If either lookup returned null, both are looked up again on the next call.
        if(_oldShader == null || _newShader == null)
        {
            _oldShader = Shader.Find("Unlit/Transparent Colored");
            _newShader = Shader.Find("DD2/UIGreyscale");
        }
    }

    public void Init(int i, MissionData missionData, HeroicEventData eventData, HeroicEventProgressionInformation info)
    {
        // The as cast yields null for rewards that are not mystery boxes. Such slots show no dice
        // and no shop button, and they restart the reward run.
        var shopItem = MainSingleton.ShopData.ShopConfig.FindItemById( missionData.RewardItemId ) as MysteryBoxShopItem;

        // Relies on slots being initialised in mission order; a run of the same box gives indices
        // 0, 1, 2, and any other reward resets the count to 0. The first slot starts a new run.
        if ( i == 0 ) lastRewardItemId = null;
        if ( shopItem != null && lastRewardItemId == missionData.RewardItemId )
        {
            counter++;
        }
        else
        {
            lastRewardItemId = missionData.RewardItemId;
            counter = 0;
        }

        _mysteryBoxItem.Init(missionData, counter, true );

        // Slots below progress are completed, the slot equal to it is current, and slots above it
        // are upcoming.
        var ii = info.progress;
        if ( i == ii )
        {
            _mysteryBoxItem.SelectBackground();
        }

        if ( i < ii )
        {
            _mysteryBoxItem.DisableBackground();
        }

        SetShader(_itemTexture, ii > i);

        // The shop button appears only for a mystery box reward whose mission is not yet
        // completed.
        _button.gameObject.SetActive( shopItem != null && !( ii > i ) );

        if ( shopItem != null && ii <= i )
        {
            _button.onClick = () =>
            {
                // Closes the heroic popup before opening the shop. The shop's back action returns
                // to the map and opens the popup again.
                Util.FindChildWithComponent<HeroicPopup>(MainSingleton.NUI).GetComponent<HeroicPopup>().Close();
                MainSingleton.NUI.OpenShopScreen( shopItem, MainSingleton.NUI.OpenShopScreenMysteryBoxes );
                ((ShopScreen)MainSingleton.NUI.screen).SetBackButtonAction(() =>
                {
                    MapFlowScript.GoToView(MapFlowScript.TypeView.Map);
                    HeroicPopup.Open();
                });
            };
        }
        else 
        {
            _button.onClick = null;
        }

        _dices.gameObject.SetActive( shopItem != null );

        // Green marks completed missions, blue marks the current and later ones.
        _plate.color = ii > i ? Util.ColorFromHex( "#84ff00" ) : Util.ColorFromHex( "#18b0ff" );
        _platesWithTail[0].color = _plate.color;
        _platesWithTail[1].color = _plate.color;
        _plateSelection.color = _plate.color;

        // The first slot uses the flipped tail plate and the last one the tail plate. A
        // one-mission event shows both tails and no plain plate.
        _plate.gameObject.SetActive(i != 0 && i != (eventData.MissionsList.Length - 1));
        _platesWithTail[1].gameObject.SetActive(i == 0);
        _platesWithTail[0].gameObject.SetActive(i == (eventData.MissionsList.Length - 1));
        _plateSelection.gameObject.SetActive(ii == i);
        _glowTexture.gameObject.SetActive(ii == i);

        // Later slots get lower depths, for example -1 for slot 0 and -4 for slot 3, so each plate
        // sits beneath the one before it.
        _platesWithTail[0].depth = -1 * (i + 1);
        _platesWithTail[1].depth = -1 * (i + 1);
        _plate.depth = -1 * (i + 1);

        _check.gameObject.SetActive(ii > i);
    }

    void SetShader(UITexture texture, bool greyscale)
    {
        // An inactive texture keeps whatever shader it already had.
        if (!texture.gameObject.activeSelf)
        {
            return;
        }

        texture.shader = (greyscale ? _newShader : _oldShader);
    }
}
