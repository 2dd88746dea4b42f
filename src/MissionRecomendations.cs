/*
 * Builds the required-weapons panel for a selected mission: one button per weapon type, each
 * showing the player's current power and a tip that says to upgrade, swap to another owned weapon,
 * or buy a weapon or pack. Awake binds five child buttons to weapon types and records their layout
 * slots. Init hides every button, walks the mission's blockings, picks a requirement for each
 * through the static shop lookups, and re-shows the used buttons packed into the first slots in
 * blocking order. The shared tip opens on the first button whose color is not the easy color. Swap
 * tips carry Refresh, which reruns Init with the last mission after equipping.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionRecomendations : MonoBehaviour
{
    private UILabel _title;
    private MissionTip _tip;
    private MissionData _lastMission;
    /// <summary>
    /// One button per weapon type, so blockings that share a type reuse one button, and the later
    /// SetInfo overwrites the earlier one.
    /// </summary>
    private Dictionary<WeaponType, MissionWeapon> _weapons = new Dictionary<WeaponType, MissionWeapon>();
    /// <summary>
    /// Slots come from the buttons' original positions in child order; Init hands them out by a
    /// running count, not by weapon type.
    /// </summary>
    private Vector3[] positions = new Vector3[5];

    /// <summary>
    /// Weapon types that can come inside a pack; HasAnyWeaponForRegion and CanBeInPack both read
    /// this list.
    /// </summary>
    private static WeaponType[] weaponTypeInPackBases = new []
    {
        WeaponType.RIFLE,
        WeaponType.MACHINE_GUN,
        WeaponType.ROCKET_LAUNCHER
    };

    private void Awake()
    {
        MissionWeapon missionWeapon = null;
        // The same local is refilled by each lookup before it is stored; note that button 1 maps
        // to MACHINE_GUN and button 2 to RIFLE.
        this.GetComponent(ref missionWeapon, "WeaponType/WeaponButton1");
        positions[0] = missionWeapon.transform.localPosition;
        _weapons.Add(WeaponType.MACHINE_GUN, missionWeapon);
        this.GetComponent(ref missionWeapon, "WeaponType/WeaponButton2");
        positions[1] = missionWeapon.transform.localPosition;
        _weapons.Add(WeaponType.RIFLE, missionWeapon);
        this.GetComponent(ref missionWeapon, "WeaponType/WeaponButton3");
        positions[2] = missionWeapon.transform.localPosition;
        _weapons.Add(WeaponType.ROCKET_LAUNCHER, missionWeapon);
        this.GetComponent(ref missionWeapon, "WeaponType/WeaponButton4");
        positions[3] = missionWeapon.transform.localPosition;
        _weapons.Add(WeaponType.FLAMETHROWER, missionWeapon);
        this.GetComponent(ref missionWeapon, "WeaponType/WeaponButton5");
        positions[4] = missionWeapon.transform.localPosition;
        _weapons.Add(WeaponType.TANK, missionWeapon);

        this.GetComponent(ref _title, "Title");
        this.GetComponent(ref _tip, "Tip");
        _title.text = "Requied Weapons:";
    }

    /// <summary>
    /// Returns true when, for at least one pack-capable type, the player owns a visible weapon
    /// whose region range covers regionIndex. For example, a purchased rifle with range 0..2 gives
    /// true for index 2 and false for index 3. The strongest match is tracked, but only whether one
    /// exists affects the result.
    /// </summary>
    public static bool HasAnyWeaponForRegion(int regionIndex)
    {
        bool result = false;
        foreach (WeaponType weaponType in weaponTypeInPackBases)
        {
            // get group
            ShopConfigGroup group = MainSingleton.ShopData.ShopConfig.FindGroup(PlayerHelper.Config.GetShopGroupbyWeaponType(weaponType));

            // found weapon
            ShopConfigGroup.Reference foundRef = null;
            group.itemRefs.ForEach(w =>
                {
                    // check:
                    // is WeaponShopItem
                    // && visible == true
                    // && purchased == true
                    // && regionIndex is in the interesting interval
                    if (w.item is WeaponShopItem && w.item.visible.Value && (w.item as WeaponShopItem).IsPurchased() &&
                        regionIndex >= (w.item as WeaponShopItem).GetWeaponData().FirstRegionFromZero &&
                        (w.item as WeaponShopItem).GetWeaponData().LastRegionFromZero >= regionIndex)
                    {
                        // Strict greater-than keeps the earliest of equally powerful candidates.
                        if (foundRef == null || (w.item as WeaponShopItem).GetWeaponData().GetUpgradeGUIParam(UpgradeTreeData.UpgradeStatsType.Power) > (foundRef.item as WeaponShopItem).GetWeaponData().GetUpgradeGUIParam(UpgradeTreeData.UpgradeStatsType.Power))
                        {
                            foundRef = w;
                        }
                    }
                });
            if (foundRef != null)
            {
                result = true;
            }
        }

        return result;
    }

    public static bool CanBeInPack(WeaponType wType)
    {
        foreach (WeaponType type in weaponTypeInPackBases)
        {
            if (type == wType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Picks the strongest purchased, not-equipped weapon of type wt whose region range covers
    /// regionIndex, or returns null. Unlike HasAnyWeaponForRegion, it ignores visibility.
    /// </summary>
    public static WeaponShopItem GetSwapWeaponItem(int regionIndex, WeaponType wt)
    {
        ShopConfigGroup group = MainSingleton.ShopData.ShopConfig.FindGroup(PlayerHelper.Config.GetShopGroupbyWeaponType(wt));

        ShopConfigGroup.Reference foundRef = null;
        group.itemRefs.ForEach(w =>
            {
                // check:
                // is WeaponShopItem
                // && purchased == true
                // && equipped == false
                // && regionIndex is in the interested interval
                if (w.item is WeaponShopItem && (w.item as WeaponShopItem).IsPurchased() &&
                    !(w.item as WeaponShopItem).IsEquipped() &&
                    regionIndex >= (w.item as WeaponShopItem).GetWeaponData().FirstRegionFromZero &&
                    (w.item as WeaponShopItem).GetWeaponData().LastRegionFromZero >= regionIndex)
                {
                    if (foundRef == null || (w.item as WeaponShopItem).GetWeaponData().GetUpgradeGUIParam(UpgradeTreeData.UpgradeStatsType.Power) > (foundRef.item as WeaponShopItem).GetWeaponData().GetUpgradeGUIParam(UpgradeTreeData.UpgradeStatsType.Power))
                    {
                        foundRef = w;
                    }
                }
            });
        if (foundRef != null)
        {
            return foundRef.item as WeaponShopItem;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the first visible item in group order whose range covers the region and whose data
    /// Type equals wt. There is no purchase check, so the result may be owned or unowned; null if
    /// none matches.
    /// </summary>
    public static WeaponShopItem GetSiutableWeaponItem(int regionIndex, WeaponType wt)
    {
        ShopConfigGroup group = MainSingleton.ShopData.ShopConfig.FindGroup(PlayerHelper.Config.GetShopGroupbyWeaponType(wt));

        foreach (var reference in group.itemRefs)
        {
            if (reference.item is WeaponShopItem && reference.item.visible.Value &&
                regionIndex >= (reference.item as WeaponShopItem).GetWeaponData().FirstRegionFromZero &&
                (reference.item as WeaponShopItem).GetWeaponData().LastRegionFromZero >= regionIndex &&
                (reference.item as WeaponShopItem).GetWeaponData().Type == wt)
            {
                return reference.item as WeaponShopItem;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first visible, unpurchased pack in the "packs" group whose parts all reward
    /// weapons valid for the region. A null part, an empty reward id, an unknown weapon or an
    /// out-of-range weapon rules the pack out. A pack with no parts passes because sample stays
    /// true.
    /// </summary>
    public static CommonShopItem GetSiutablePackItem(int regionIndex)
    {
        var weponItems = MainSingleton.ShopData.ShopConfig.GetItemsByType(typeof(WeaponShopItem));
        var packGroup = MainSingleton.ShopData.ShopConfig.FindGroup("packs");

        foreach (var reference in packGroup.itemRefs)
        {
            if (reference == null)
                continue;

            var pack = reference.item as PackShopItem;
            if (pack == null || pack.IsPurchased() || !pack.visible.Value)
                continue;

            bool sample = true;
            foreach (PackPartShopItem part in pack.Parts)
            {
                if (part == null || string.IsNullOrEmpty(part.rewardId))
                {
                    sample = false;
                    break;
                }

                // The reward id is matched against every weapon shop item, not only those of one
                // type.
                var matchingWeaponItem = weponItems.Find(wItem => wItem.id == part.RewardId) as WeaponShopItem;
                if (matchingWeaponItem == null || matchingWeaponItem.GetWeaponData() == null)
                {
                    sample = false;
                    break;
                }

                if (matchingWeaponItem.GetWeaponData().FirstRegionFromZero > regionIndex ||
                    matchingWeaponItem.GetWeaponData().LastRegionFromZero < regionIndex)
                {
                    sample = false;
                    break;
                }
            }

            if (sample)
            {
                return pack;
            }
        }

        return null;
    }

    /// <summary>
    /// Every button is hidden first so that only types used by this mission reappear.
    /// </summary>
    public void Init(MissionData mission)
    {
        _lastMission = mission;
        foreach (MissionWeapon missionWeapon in _weapons.Values)
        {
            missionWeapon.gameObject.SetActive(false);
        }
        // This index is used for every region-range check below and is shown 1-based in the region
        // text.
        int currRegionIndex = RegionsHelper.RegionId2Index(mission.RegionID);

        MissionWeapon easiestWeapon = null;
        int count = 0;
        for (int i = 0; i < mission.BlockingsList.Length; i++)
        {
            // Each blocking starts as an upgrade request showing the weapon type and required
            // power; later branches may turn it into a swap or buy.
            TipInfo tipInfo = new TipInfo();
            tipInfo.wType = mission.GetWeaponTypeByBlockingId(i);
            tipInfo.powerRequirement = mission.DifficultyPointsByIdx(i);
            tipInfo.requirementType = RequirementType.NeedUpgrade;
            tipInfo.text = Zenmetor.Localization.Strings.GetStringFormat("A {0} WITH POWER {1}\nIS REQUIRED FOR THIS MISSION", PlayerHelper.Config.GetWeaponNameLocByWeaponType(tipInfo.wType), tipInfo.powerRequirement);

            PlayerWeaponData player = MainSingleton.PlayerData.GetWeaponDataForType(tipInfo.wType);
            // A trial weapon replaces the player's own weapon for every blocking of the mission.
            if (!string.IsNullOrEmpty(mission.TrialWeapon))
            {
                player = WeaponManager.Instance.GetWeaponById(mission.TrialWeapon);
            }

            // A missing weapon, or one whose id contains "tutorial" in any case, counts as not
            // owned: the tip becomes a buy, and powerCurrentWeapon stays 0, which hides the power
            // on the button.
            if (player != null && !player.Id.ToLower().Contains("tutorial"))
            {
                tipInfo.powerCurrentWeapon = player.guiPower;

                var item = MainSingleton.ShopData.ShopConfig.FindItemById(player.WeaponData.id) as WeaponShopItem;

                // If the shop has no item for the weapon, the tip stays an upgrade request.
                if (item != null)
                {
                    // Upgrading cannot help when the maximum power is below the requirement. For
                    // example, a maximum of 40 against a requirement of 55 goes to the replacement
                    // branch, while a maximum of 60 stays an upgrade.
                    int maxWeaponPower = item.GUIParamMax[UpgradeTreeData.UpgradeStatsType.Power];

                    // Story missions are always region-restricted; ladder and heroic missions are
                    // restricted only when the config flag is set.
                    bool weaponRestrictedByRegion = 
                        mission.Class == MissionClass.STORY || 
                        ((mission.Class == MissionClass.LADDER || mission.Class == MissionClass.HEROIC_DAILY || mission.Class == MissionClass.HEROIC_ELITE) && PlayerHelper.Config.LadderWeaponResctictionByRegion);
                    if (player == null ||
                        (weaponRestrictedByRegion && (currRegionIndex < player.FirstRegionFromZero || player.LastRegionFromZero < currRegionIndex)) ||
                        maxWeaponPower < tipInfo.powerRequirement)
                    {
                        // An owned spare weapon is offered before any purchase.
                        WeaponShopItem swapWeaponItem = MissionRecomendations.GetSwapWeaponItem(currRegionIndex, tipInfo.wType);

                        if (swapWeaponItem != null)
                        {
                            tipInfo.requirementType = RequirementType.NeedSwap;
                            tipInfo.item = swapWeaponItem;
                            tipInfo.refresh = Refresh;
                        }
                        else
                        {
                            // A single weapon is offered unless the type can be in a pack and the
                            // player owns no pack-capable weapon for this region. In that case a
                            // pack is offered, falling back to a single weapon when no pack
                            // qualifies.
                            if (!MissionRecomendations.CanBeInPack(tipInfo.wType) || MissionRecomendations.HasAnyWeaponForRegion(currRegionIndex))
                            {
                                tipInfo.requirementType = RequirementType.NeedBuy;
                                tipInfo.item = MissionRecomendations.GetSiutableWeaponItem(currRegionIndex, tipInfo.wType);
                            }
                            // buy pack
                            else
                            {
                                tipInfo.requirementType = RequirementType.NeedBuy;
                                var packPart = MissionRecomendations.GetSiutablePackItem(currRegionIndex);

                                tipInfo.item = packPart ?? MissionRecomendations.GetSiutableWeaponItem(currRegionIndex, tipInfo.wType); 
                            }
                        }

                        // A region mismatch replaces the power text. For example, index 2 reads as
                        // region 3.
                        if (weaponRestrictedByRegion && (currRegionIndex < player.FirstRegionFromZero || player.LastRegionFromZero < currRegionIndex))
                        {
                            tipInfo.text = Zenmetor.Localization.Strings.GetStringFormat("A REGION {0} {1} IS REQUIRED.\n EQUIP NOW?", currRegionIndex + 1, PlayerHelper.Config.GetWeaponNameLocByWeaponType(tipInfo.wType));
                        }
                    }
                }
            }
            else
            {
                tipInfo.item = MissionRecomendations.GetSiutableWeaponItem(currRegionIndex, tipInfo.wType);
                tipInfo.requirementType = RequirementType.NeedBuy;
            }
            // Swap tips always use the impossible-upgrade color, whatever the blocking's own color
            // is.
            tipInfo.color = tipInfo.requirementType == RequirementType.NeedSwap ? MissionData.IMPOSSIBLE_UP_COLOR : mission.GetWeaponColorForBlocking(i);
                
            // The first blocking that is not easy gets the tip on open, checked through Unity's
            // object-to-bool conversion.
            if (!easiestWeapon && tipInfo.color != MissionData.EASY_COLOR)
            {
                easiestWeapon = _weapons[tipInfo.wType];
            }

            _weapons[tipInfo.wType].SetInfo(tipInfo, _tip);

            // The activeSelf check lets a button shared by several blockings take only one slot,
            // so count never passes the five buttons.
            if (!_weapons[tipInfo.wType].gameObject.activeSelf)
            {
                _weapons[tipInfo.wType].gameObject.SetActive(true);
                _weapons[tipInfo.wType].transform.localPosition = positions[count];
                count++;
            }
        }

        if (easiestWeapon)
        {
            easiestWeapon.ShowTip(true);
        }
        else
        {
            // When every blocking is easy, no tip is shown.
            _tip.gameObject.SetActive(false);
        }
    }

    private void Refresh()
    {
        // Before the first Init there is nothing to rebuild.
        if (_lastMission == null)
        {
            return;
        }

        Init(_lastMission);
    }
}
