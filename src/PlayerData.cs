/*
 * Holds the player's persistent state (currencies, consumables, energy, weapon slots, suit pieces,
 * armor, hints, offers, CVA timers and assorted flags) and mirrors most changes into storage
 * through StorageManagerCached.WriteCached keys, flushing some at once and leaving others for a
 * later flush. The constructor seeds defaults from PlayerHelper.Config in Init, then LoadSave
 * overwrites them with saved values after running feature-version migrations. Setters typically
 * clamp the value, notify subscribers through the currency, amount-type or armor delegates, and
 * write the result; several getters read straight from storage instead of a field. Suit bonuses
 * are derived state: BuildSuitBonusMap recomputes them from the equipped pieces whenever equipment
 * changes, and MaxHealth, damage reduction and reward amounts read from that map.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;

using Zenmetor.RuntimeDataProtection;
using Zenmetor.Localization;

public class PlayerData : IPlayerStatistic
{
    /// <summary>
    /// Tutorial-hint flags; each mirrors a Player.ShowedHint* storage key that LoadSave reads and
    /// the matching property setter writes.
    /// </summary>
    bool               _showedHintChangeCover;
    bool               _showedHintChangeCover2;
    bool               _showedHintUseMedKit;
    bool               _showedHintTankBazooka;
    bool               _showedHintTankGrenade;


    /// <summary>
    /// Ids of owned suit pieces. Null until loaded or defaulted; every suit accessor treats null as
    /// the signal to call GiveDefaultSuit.
    /// </summary>
    List<string>       _suitPieces;
    /// <summary>
    /// Filled from the shop config on first access through suitShopItems and reused after that.
    /// </summary>
    List<SuitShopItem> _cachedSuitShopItems;
    /// <summary>
    /// Per-attribute totals; rebuilt from scratch by BuildSuitBonusMap, with heroic bonuses added
    /// on top by AddHeroicSuitBonus until the next rebuild.
    /// </summary>
    Dictionary<SuitAttributeType, int> _suitBonusMap;
    /// <summary>
    /// Armor id to remaining uses; LoadSave guarantees a non-null dictionary even when nothing was
    /// saved.
    /// </summary>
    XmlDictionary<string, int> _armors;
    /// <summary>
    /// One slot per configured weapon type. The initializer runs during construction, so
    /// PlayerHelper.Config must be available before any PlayerData is created.
    /// </summary>
    PlayerWeaponData[] _playerWeaponDatas = new PlayerWeaponData[PlayerHelper.Config.WeaponTypes.Length];
    PlayerWeaponData   _currentWeapon = null;
    /// <summary>
    /// Balances and counts are held as Encrypted&lt;int&gt;; the code compares and assigns them as
    /// plain ints and uses Get() when writing them to storage.
    /// </summary>
    Encrypted<int>     _softCurrency = 0;
    Encrypted<int>     _hardCurrency = 0;
    Encrypted<int>     _gemsCurrency = 0;
    Encrypted<int>     _trialPayPoints = 0;
    Encrypted<int>     _hcGift = 0;
    Encrypted<int>     _grenadesCount = 0;
    Encrypted<int>     _currentRegion = 0;
    Encrypted<int>     _medkitsCount = 0;
    /// <summary>
    /// Each powerup dictionary uses its own equality comparer, so keys that the comparer treats as
    /// equal share one count rather than each instance getting a separate entry.
    /// </summary>
    XmlDictionary<PowerupExtraDamage, int> _damageBoost = new XmlDictionary<PowerupExtraDamage, int>(new PowerupExtraDamage.ExtraDamageEquialityCompared());
    XmlDictionary<PowerupAirStrike, int> _airStrikes = new XmlDictionary<PowerupAirStrike, int>(new PowerupAirStrike.AirStrikeEquialityCompared());
    XmlDictionary<PowerupEnergyDrink, int> _energyDrinks = new XmlDictionary<PowerupEnergyDrink, int>(new PowerupEnergyDrink.EnergyDrinkEquialityCompared());
    Encrypted<int>     _revivesAmount = 0;
    Encrypted<int>     _campaignsUnlock = 0;
    bool               _isBureauUnlocked;


    /// <summary>
    /// Indexes _amountChangedDelegates. AMOUNT_TYPES_COUNT sizes that array and must stay the last
    /// member, so new members go before it.
    /// </summary>
    public enum AmountType
    {
        NONE = 0,
        GRENADE,
        BAZOOKA,
        MEDKIT,
        DAMAGE_BOOST,
        AIR_STRIKE,
        REVIVE,
        MISTERY_BOX,
        INFORMANT,
        CAMPAIGN_UNLOCK,
        ENERGY_DRINK,
        CUSTOM,
        ENERGY,
        ENERGY_EXTRA,

        AMOUNT_TYPES_COUNT
    }

    public enum SCSource
    {
        IAP = 0,
        Cheats,
        MysteryBox,
        LoseMission,
        WinMission,
        VideoAds,
        Pack,
        VIPEvent,
        DailyEvent,
        HeroicEvent,
        Gift,
        Other,
        None
    }

    public enum GCSource
    {
        IAP = 0,
        Cheats,
        Other,
        BonusFromIAP,
        EventReward,
        MysteryBox,
        WinMission,
        LoseMission,
        VideoAds,
        VIPEvent,
        DailyEvent,
        HeroicEvent            
    }

    public enum HCSource
    {
        IAP = 0,
        Tapjoy,
        Cheats,
        WinMission,
        OneTimePrize,
        MysteryBox,
        EventReward,
        VideoAds,
        TrialPay,
        Pack,
        LoseMission,
        Gift,
        VIPEvent,
        DailyEvent,
        HeroicEvent,
        Subscription,
        Other,
        None        
    }

    public enum ItemSource
    {
        Cheats = 0,
        MysteryBox,
        Pack,
        WinMission,
        LoseMission,
        VideoAds,
        DailyEvent,
        HeroicEvent,
        VIPEvent
    }

    protected OnCurrencyChangedDelegate      _onCurrencyChanged;
    protected OnLevelChangedDelegate         _onLevelChanged;
    protected OnBreakthroughChangedDelegate  _onBreakthroughChanged;
    /// <summary>
    /// One multicast slot per AmountType; a null slot means no subscribers, which is why every
    /// raise site in this class checks for null first.
    /// </summary>
    [NonSerialized]
    readonly protected OnAmountChangedDelegate[]  _amountChangedDelegates = new OnAmountChangedDelegate[(int)AmountType.AMOUNT_TYPES_COUNT];

    public delegate void OnCurrencyChangedDelegate();
    public delegate void OnLevelChangedDelegate(int delta, int newCount);
    public delegate void OnBreakthroughChangedDelegate(int newCount);
    public delegate void OnAmountChangedDelegate();

    /// <summary>
    /// Construction loads the save, so every new instance re-reads storage and re-runs the
    /// feature-version check.
    /// </summary>
    public PlayerData()
    {
        Init();
    }

    public void AddCurrencyChangedDelegate(OnCurrencyChangedDelegate deleg)
    {
        _onCurrencyChanged += deleg;
    }

    public void RemoveCurrencyChangedDelegate(OnCurrencyChangedDelegate deleg)
    {
        _onCurrencyChanged -= deleg;
    }

    public void AddLevelChangedDelegate(OnLevelChangedDelegate deleg)
    {
        _onLevelChanged += deleg;
    }

    public void RemoveLevelChangedDelegate(OnLevelChangedDelegate deleg)
    {
        _onLevelChanged -= deleg;
    }

    public void AddBreakthroughChangedDelegate(OnBreakthroughChangedDelegate deleg)
    {
        _onBreakthroughChanged += deleg;
    }

    public void RemoveBreakthroughChangedDelegate(OnBreakthroughChangedDelegate deleg)
    {
        _onBreakthroughChanged -= deleg;
    }

    /// <summary>
    /// Precondition: type must be below AMOUNT_TYPES_COUNT, since its value indexes the array
    /// directly. Add and Remove use multicast combine and remove, so the same handler added twice
    /// must be removed twice.
    /// </summary>
    public void AddAmountChangedDelegate(AmountType type, OnAmountChangedDelegate deleg)
    {
        _amountChangedDelegates[(int)type] += deleg;
    }

    public void RemoveAmountChangedDelegate(AmountType type, OnAmountChangedDelegate deleg)
    {
        _amountChangedDelegates[(int)type] -= deleg;
    }

    #region ==== Features version checks

        /// <summary>
        /// Feature name that CheckFeaturesVersions matches to run the weapon-id migration.
        /// </summary>
        public static string FEATURE_WRONG_WEAPON_IDS = "wrongWeaponIds";
    
        /// <summary>
        /// Compares each configured feature's saved version (key Player.Feature_ plus the name,
        /// default 0) with the config version and returns true when anything was written, so the
        /// caller knows a flush is needed.
        /// </summary>
        public bool CheckFeaturesVersions()
        {
            bool needSave = false;

            // After a failed load there is no old data to migrate, so every feature is only
            // stamped with its current version; an empty feature list returns false.
            if(StorageManagerCached.LoadWasFailed)
            {
                // Set all features version
                foreach(FeatureData featureData in PlayerHelper.Config.features)
                {
                    StorageManagerCached.WriteCached("Player.Feature_" + featureData.name, featureData.version);
                    needSave = true;
                }

                return needSave;
            }

            foreach(FeatureData featureData in PlayerHelper.Config.features)
            {
                int loadedFeatureVersion = StorageHelper.ReadInt("Player.Feature_" + featureData.name, 0);
                // Only stale features are handled: saved 0 against config 2 runs the migration and
                // stores 2, while saved 2 against config 2 does nothing. Features other than
                // wrongWeaponIds are stamped without any migration.
                if(loadedFeatureVersion < featureData.version)
                {
                    if(featureData.name == FEATURE_WRONG_WEAPON_IDS)
                        FixWrongWeaponIds();
                
                    StorageManagerCached.WriteCached("Player.Feature_" + featureData.name, featureData.version);
                    needSave = true;
                }
            }

            return needSave;
        }

        /// <summary>
        /// Moves every saved reference from a weapon's oldID to its id: purchased and discovered
        /// flags, the current-weapon key, the per-slot weapon keys and the upgrade entries.
        /// </summary>
        void FixWrongWeaponIds()
        {
            // Read once before the loop, so each comparison below uses the saved value and not one
            // rewritten in an earlier iteration.
            string currentWeaponId = StorageHelper.ReadString("Player.CurrentWapondId", string.Empty);

            var upgrades = UpgradeManager.ReadUpgradesFromSave();
            bool upgradesChanged = false;

            WeaponsConfig weaponsConfig = Singleton<WeaponManager>.Instance.WeaponsConfig;
            foreach(WeaponData weaponData in weaponsConfig.items)
            {
                // Skips weapons with no rename. With oldID equal to id the copy and the removal
                // below would hit the same key, deleting the flag just written.
                if(string.IsNullOrEmpty(weaponData.oldID) || weaponData.oldID == weaponData.id) continue;

                bool purchased = StorageHelper.ReadBool("Weapon" + weaponData.oldID + ".Purchased", false);
                if(purchased)
                {
                    StorageManagerCached.WriteCached("Weapon" + weaponData.id + ".Purchased", true);
                    StorageManagerCached.Remove("Weapon" + weaponData.oldID + ".Purchased");
                }

                bool discovered = StorageHelper.ReadBool("Weapon" + weaponData.oldID + ".Discovered", false);
                if(discovered)
                {
                    StorageManagerCached.WriteCached("Weapon" + weaponData.id + ".Discovered", true);
                    StorageManagerCached.Remove("Weapon" + weaponData.oldID + ".Discovered");
                }

                if(currentWeaponId == weaponData.oldID)
                {
                    StorageManagerCached.WriteCached("Player.CurrentWapondId", weaponData.id);
                }

                // Every slot's saved id is checked on its own, so a weapon saved in several slots
                // is renamed in all of them.
                for(int i = 0; i < _playerWeaponDatas.Length; i++)
                {
                    string weaponId = StorageHelper.ReadString(PlayerHelper.Config.WeaponSaveIds[i], string.Empty);
                    if(!string.IsNullOrEmpty(weaponId) && weaponId == weaponData.oldID)
                    {
                        StorageManagerCached.WriteCached(PlayerHelper.Config.WeaponSaveIds[i], weaponData.id);
                    }
                }

                XmlDictionary<string, UpgradeManager.Upgrade> upgrade;
                // Dictionary keys cannot be renamed, so the entry is removed and re-added under
                // the new id; the new id must not already have an entry, since Add rejects
                // duplicate keys.
                if(upgrades.TryGetValue(weaponData.oldID, out upgrade))
                {
                    upgrades.Remove(weaponData.oldID);
                    upgrades.Add(weaponData.id, upgrade);
                    upgradesChanged = true;
                }
            }

            // Upgrades are written back only when at least one entry moved.
            if(upgradesChanged)
            {
                UpgradeManager.WriteUpgradesToSave(upgrades);
            }
        }
    
    #endregion

    #region ==== Hint

    public bool ShowedHintChangeCover
    {
        get
        {
            return _showedHintChangeCover;
        }

        // Hint setters write to the cache without flushing; the value reaches storage with the
        // next Flush made elsewhere.
        set
        {
            _showedHintChangeCover = value;
            StorageManagerCached.WriteCached("Player.ShowedHintChangeCover", _showedHintChangeCover);
        }
    }

    public bool ShowedHintChangeCover2
    {
        get
        {
            return _showedHintChangeCover2;
        }

        set
        {
            _showedHintChangeCover2 = value;
            StorageManagerCached.WriteCached("Player.ShowedHintChangeCover2", _showedHintChangeCover2);
        }
    }

    public bool ShowedHintUseMedKit
    {
        get
        {
            return _showedHintUseMedKit;
        }

        set
        {
            _showedHintUseMedKit = value;
            StorageManagerCached.WriteCached("Player.ShowedHintUseMedKit", _showedHintUseMedKit);
        }
    }

    public bool ShowedHintTankBazooka
    {
        get
        {
            return _showedHintTankBazooka;
        }

        set
        {
            _showedHintTankBazooka = value;
            StorageManagerCached.WriteCached("Player.ShowedHintTankBazooka", _showedHintTankBazooka);
        }
    }

    public bool ShowedHintTankGrenade
    {
        get
        {
            return _showedHintTankGrenade;
        }

        set
        {
            _showedHintTankGrenade = value;
            StorageManagerCached.WriteCached("Player.ShowedHintTankGrenade", _showedHintTankGrenade);
        }
    }

    /// <summary>
    /// True only when all four listed flags are set; ShowedHintChangeCover2 is not part of this
    /// check.
    /// </summary>
    public bool ShowedAllTutorialHints
    {
        get
        {
            return
                _showedHintChangeCover &&
                _showedHintUseMedKit &&
                _showedHintTankBazooka &&
                _showedHintTankGrenade;
        }
    }

    #endregion
    #region ==== Suit

    /// <summary>
    /// Looked up once from the shop config and cached in _cachedSuitShopItems; later calls return
    /// the same list.
    /// </summary>
    private List<SuitShopItem> suitShopItems
    {
        get
        {
            if(_cachedSuitShopItems == null)
            {
                _cachedSuitShopItems = MainSingleton.ShopData.ShopConfig.GetItemsByType<SuitShopItem>();
            }

            return _cachedSuitShopItems;
        }
    }

    /// <summary>
    /// True when the buff's OwnedEquipmentID matches the id of any equipped suit piece, the
    /// complete outfit or the current weapon; each empty slot is skipped by its null check.
    /// </summary>
    bool AddBuffBonus(BuffData buffData)
    {
        return
            (EquippedHelmet   != null && EquippedHelmet.id   == buffData.OwnedEquipmentID) ||
            (EquippedHead     != null && EquippedHead.id     == buffData.OwnedEquipmentID) ||
            (EquippedChest    != null && EquippedChest.id    == buffData.OwnedEquipmentID) ||
            (EquippedLegs     != null && EquippedLegs.id     == buffData.OwnedEquipmentID) ||
            (EquippedOutfit   != null && EquippedOutfit.id   == buffData.OwnedEquipmentID) ||
            (_currentWeapon   != null && _currentWeapon.Id   == buffData.OwnedEquipmentID);
    }

    /// <summary>
    /// Returns the mission's heroic-event buffs whose required equipment is not equipped. Null
    /// entries are skipped, and a null buff array yields an empty list, never null.
    /// </summary>
    public List<BuffData> GetMissingBuffs(MissionData selectedMission)
    {
         
        var list = new List<BuffData>();

        BuffData[] buffs = MainSingleton.LevelProgression.GetHeroicEventBuffs(selectedMission);

        if (buffs == null)
            return list;

        foreach(BuffData buffData in buffs)
        {
            if(buffData == null) continue;

            if(!AddBuffBonus(buffData))
            {
                list.Add(buffData);
            }
        }

        return list;
    }

    public void AddHeroicSuitBonuses(MissionData selectedMission)
    {         
        // Every int field of BuffData found here is treated as a bonus whose field name must be a
        // SuitAttributeType member, because Enum.Parse is called on that name; fields of other
        // types are ignored.
        FieldInfo[] fields = typeof(BuffData).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);

        BuffData[] buffs = MainSingleton.LevelProgression.GetHeroicEventBuffs(selectedMission);
    
        if (buffs == null)
            return;

        foreach (BuffData buffData in buffs)
        {
            if (buffData == null) continue;

            // Only buffs whose equipment is worn contribute. Bonuses accumulate onto
            // _suitBonusMap, so calling this twice without ResetSuitBonuses in between adds them
            // twice.
            if (AddBuffBonus(buffData))
            {
                foreach (FieldInfo fieldInfo in fields)
                {
                    FieldInfo runtimeField = buffData.GetType().GetField(fieldInfo.Name);                    

                    if (fieldInfo.FieldType == typeof(int))
                    {
                        AddHeroicSuitBonus((SuitAttributeType)Enum.Parse(typeof(SuitAttributeType), fieldInfo.Name), (int)runtimeField.GetValue(buffData));
                    }
                }                
            }
        }
    }

    /// <summary>
    /// Adds to an attribute's total, creating the entry at the given value when absent; NONE is
    /// ignored. Example: HEALTH_MAX at 10 plus a bonus of 5 becomes 15.
    /// </summary>
    void AddHeroicSuitBonus(SuitAttributeType attributeType, int attributeValue)
    {
        Debug.Log("AddHeroicSuitBonus " + attributeType + " " + attributeValue);

        if(attributeType == SuitAttributeType.NONE) return;

        if(_suitBonusMap.ContainsKey(attributeType))
        {
            _suitBonusMap[attributeType] = _suitBonusMap[attributeType] + attributeValue;
        }
        else
        {
            _suitBonusMap.Add(attributeType, attributeValue);
        }
    }

    /// <summary>
    /// Recomputes from equipped items alone, which drops any heroic bonuses added since the last
    /// rebuild.
    /// </summary>
    public void ResetSuitBonuses()
    {
        BuildSuitBonusMap();
    }

    /// <summary>
    /// Starts from an empty map and sums both attribute slots of every equipped piece and of the
    /// outfit, skipping NONE. Example: a helmet with HEALTH_MAX 5 and a chest with HEALTH_MAX 10
    /// give HEALTH_MAX 15; a complete outfit then adds its own attributes on top.
    /// </summary>
    void BuildSuitBonusMap()
    {
        _suitBonusMap = new Dictionary<SuitAttributeType, int>();

        var BuildSuitBonus = new Action<SuitAttributeType, int>(
            delegate (SuitAttributeType attributeType, int attributeValue)
            {
                if(attributeType == SuitAttributeType.NONE) return;
                
                if(_suitBonusMap.ContainsKey(attributeType))
                {
                    _suitBonusMap[attributeType] = _suitBonusMap[attributeType] + attributeValue;
                }
                else
                {
                    _suitBonusMap.Add(attributeType, attributeValue);
                }
            }
        );

        var BuildSuitItemBonus = new Action<SuitShopItem>(
            delegate (SuitShopItem ssItem)
            {
                if(ssItem != null)
                {
                    BuildSuitBonus(ssItem.attributeType1, ssItem.attributeValue1);
                    BuildSuitBonus(ssItem.attributeType2, ssItem.attributeValue2);
                }
            }
        );

        BuildSuitItemBonus(EquippedHelmet);
        BuildSuitItemBonus(EquippedHead);
        BuildSuitItemBonus(EquippedChest);
        BuildSuitItemBonus(EquippedLegs);
        // EquippedOutfit is non-null only when all four pieces share one outfit id, so outfit
        // attributes apply only to a full set.
        BuildSuitItemBonus(EquippedOutfit);

        // ENERGY subscribers are notified after every rebuild, whether or not any total changed.
        if(_amountChangedDelegates[(int)AmountType.ENERGY] != null)
        {
            _amountChangedDelegates[(int)AmountType.ENERGY]();
        }
    }

    /// <summary>
    /// Replaces the owned list with every non-outfit piece of the configured default outfit, equips
    /// each by its piece type, saves the ids and rebuilds bonuses. Any earlier contents of
    /// _suitPieces are discarded.
    /// </summary>
    void GiveDefaultSuit()
    {
        _suitPieces = new List<string>();

        string specOutfitId = PlayerHelper.Config.DefaultSuitId;

        foreach(SuitShopItem item in suitShopItems)
        {
            // Outfit entries are never added: an outfit counts as owned once all its pieces are,
            // as IsOwned checks.
            if(item.pieceType == SuitPieceType.OUTFIT) continue;

            if(item.outfitId == specOutfitId)
            {
                _suitPieces.Add(item.id);
                // Pieces of a type other than the four listed are still added to the owned list,
                // just not equipped.
                switch(item.pieceType)
                {
                    case SuitPieceType.HELMET : _equippedHelmetId = item.id; StorageManagerCached.WriteCached("Player.EquippedHelmetId", item.id); break;
                    case SuitPieceType.HEAD   : _equippedHeadId   = item.id; StorageManagerCached.WriteCached("Player.EquippedHeadId",   item.id); break;
                    case SuitPieceType.CHEST  : _equippedChestId  = item.id; StorageManagerCached.WriteCached("Player.EquippedChestId",  item.id); break;
                    case SuitPieceType.LEGS   : _equippedLegsId   = item.id; StorageManagerCached.WriteCached("Player.EquippedLegsId",   item.id); break;
                }
            }
        }

        StorageManagerCached.WriteCached("Player.SuitPieces", _suitPieces);

        BuildSuitBonusMap();
    }

    /// <summary>
    /// For a piece, true only when that piece and every other non-outfit piece sharing its outfitId
    /// are owned; for an outfit entry the result is just IsOwned. IsOwned runs first, which also
    /// makes sure _suitPieces is loaded before the loop. Example: owning the helmet and chest of an
    /// outfit whose legs are missing gives false.
    /// </summary>
    public bool IsOutfitComplete(SuitShopItem suitShopItem)
    {
        bool owned = IsOwned(suitShopItem);
        
        if(suitShopItem.pieceType != SuitPieceType.OUTFIT)
        {
            foreach(SuitShopItem ssItem in suitShopItems)
            {
                if(ssItem.pieceType == SuitPieceType.OUTFIT) continue;
                if(ssItem.outfitId == suitShopItem.outfitId)
                {
                    if(_suitPieces.FindIndex(delegate(string piece){ return piece == ssItem.id; }) == -1)
                    {
                        owned = false;
                        break;
                    }
                }
            }
        }
        
        return owned;
    }

    /// <summary>
    /// A null owned list is defaulted first. An outfit entry is owned when every non-outfit piece
    /// whose outfitId equals the outfit's id is in the list, which is also true for an outfit with
    /// no pieces; a piece is owned when its own id is in the list.
    /// </summary>
    public bool IsOwned(SuitShopItem suitShopItem)
    {
        if(_suitPieces == null)
        {
            GiveDefaultSuit();
        }

        if(suitShopItem.pieceType == SuitPieceType.OUTFIT)
        {
            foreach (SuitShopItem ssItem in suitShopItems)
            {
                if (ssItem.pieceType == SuitPieceType.OUTFIT) continue;
                if (ssItem.outfitId == suitShopItem.id)
                {
                    if (_suitPieces.FindIndex(delegate (string piece) { return piece == ssItem.id; }) == -1)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        return _suitPieces.FindIndex(delegate(string piece){ return piece == suitShopItem.id; }) != -1;
    }

    /// <summary>
    /// Equipped slots store ids, not items. Each getter resolves the id against the shop items and
    /// returns null when nothing matches, for example for an empty id.
    /// </summary>
    string _equippedHelmetId = string.Empty;
    public SuitShopItem EquippedHelmet
    {
        get
        {
            if(_suitPieces == null)
            {
                GiveDefaultSuit();
            }
            return suitShopItems.Find(delegate(SuitShopItem item){ return item.id == _equippedHelmetId; });
        }
        // Equips, grants ownership when missing with an immediate flush of the owned list, then
        // rebuilds bonuses. Precondition: value is non-null, since its id is read first. The other
        // piece setters follow the same steps.
        set
        {
            _equippedHelmetId = value.id;
            StorageManagerCached.WriteCached("Player.EquippedHelmetId", _equippedHelmetId);

            if(!IsOwned(value))
            {
                _suitPieces.Add(value.id);
                StorageManagerCached.WriteCached("Player.SuitPieces", _suitPieces);
                StorageManagerCached.Flush();
            }
            
            BuildSuitBonusMap();
        }
    }

    string _equippedHeadId = string.Empty;
    public SuitShopItem EquippedHead
    {
        get
        {
            if(_suitPieces == null)
            {
                GiveDefaultSuit();
            }
            return suitShopItems.Find(delegate(SuitShopItem item){ return item.id == _equippedHeadId; });
        }

        set
        {
            _equippedHeadId = value.id;
            StorageManagerCached.WriteCached("Player.EquippedHeadId", _equippedHeadId);

            if(!IsOwned(value))
            {
                _suitPieces.Add(value.id);
                StorageManagerCached.WriteCached("Player.SuitPieces", _suitPieces);
                StorageManagerCached.Flush();
            }
            
            BuildSuitBonusMap();
        }
    }

    string _equippedChestId = string.Empty;
    public SuitShopItem EquippedChest
    {
        get
        {
            if(_suitPieces == null)
            {
                GiveDefaultSuit();
            }
            return suitShopItems.Find(delegate(SuitShopItem item){ return item.id == _equippedChestId; });
        }
        set
        {
            _equippedChestId = value.id;
            StorageManagerCached.WriteCached("Player.EquippedChestId", _equippedChestId);

            if(!IsOwned(value))
            {
                _suitPieces.Add(value.id);
                StorageManagerCached.WriteCached("Player.SuitPieces", _suitPieces);
                StorageManagerCached.Flush();
            }
            
            BuildSuitBonusMap();
        }
    }

    string _equippedLegsId = string.Empty;
    public SuitShopItem EquippedLegs
    {
        get
        {
            if(_suitPieces == null)
            {
                GiveDefaultSuit();
            }
            return suitShopItems.Find(delegate(SuitShopItem item){ return item.id == _equippedLegsId; });
        }
        set
        {
            _equippedLegsId = value.id;
            StorageManagerCached.WriteCached("Player.EquippedLegsId", _equippedLegsId);

            if(!IsOwned(value))
            {
                _suitPieces.Add(value.id);
                StorageManagerCached.WriteCached("Player.SuitPieces", _suitPieces);
                StorageManagerCached.Flush();
            }
            
            BuildSuitBonusMap();
        }
    }

    /// <summary>
    /// Derived, not stored: null unless all four pieces are equipped and share the helmet's
    /// outfitId, in which case the shop item whose id equals that outfitId is returned.
    /// </summary>
    public SuitShopItem EquippedOutfit
    {
        get
        {
            if(_suitPieces == null)
            {
                GiveDefaultSuit();
            }

            if(EquippedHelmet == null || EquippedHead == null || EquippedChest == null || EquippedLegs == null)
            {
                return null;
            }

            string helmetOutfitId = EquippedHelmet.outfitId;

            if(helmetOutfitId == EquippedHead.outfitId && helmetOutfitId == EquippedChest.outfitId && helmetOutfitId == EquippedLegs.outfitId)
            {
                return suitShopItems.Find(delegate(SuitShopItem item){ return item.id == helmetOutfitId; });
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Just the four pieces, always in the order helmet, head, chest, legs; any entry may be null.
    /// </summary>
    public SuitShopItem[] EquippedSuitItems
    {
        get
        {
            return new SuitShopItem[] {
                EquippedHelmet,
                EquippedHead,
                EquippedChest,
                EquippedLegs
            };
        }
    }

    /// <summary>
    /// Builds the map on first use; an attribute with no entry reports 0.
    /// </summary>
    public int GetSuitBonus(SuitAttributeType suitAttributeType)
    {
        if(_suitBonusMap == null)
        {
            BuildSuitBonusMap();
        }

        int bonus = 0;
        if(_suitBonusMap.TryGetValue(suitAttributeType, out bonus))
        {
            return bonus;
        }
        return 0;
    }

    /// <summary>
    /// Always null.
    /// </summary>
    public ArmorData CurrentArmor
    {
        get
        {
            return null;
        }
    }

    string _currentArmorId = "none";
    /// <summary>
    /// Invoked with an armor id whenever SetCurrentArmorId runs.
    /// </summary>
    public GUIUtils.OnDurabilityItemEquipChangedDelegate OnArmorEquipStateChanged;

    /// <summary>
    /// A null armor map makes this a no-op. Existing entries are floored at 0, so -3 is stored as
    /// 0; a new id is added with the count as given, negative or not.
    /// </summary>
    public void SetArmorUsesCount(string id, int count)
    {
        if(_armors == null)
        {
            return;
        }

        if(_armors.ContainsKey(id))
        {
            _armors[id] = count;
            if(_armors[id] < 0)
            {
                _armors[id] = 0;
            }
        }
        else
        {
            _armors.Add(id, count);
        }
        StorageManagerCached.WriteCachedNoDirty("Player.Armors", _armors);
    }

    public int GetArmorUsesCount(string id)
    {
        if(_armors != null && _armors.ContainsKey(id))
        {
            return _armors[id];
        }
        return 0;
    }

    /// <summary>
    /// Notifies the new id first and then, only if it differs, the previous id: switching from "a"
    /// to "b" calls the handler with "b" then "a", while setting "b" again calls it once. The id is
    /// saved without a flush.
    /// </summary>
    public void SetCurrentArmorId(string id)
    {
        var prevId = _currentArmorId;
        _currentArmorId = id;

        if(OnArmorEquipStateChanged != null)
        {
            OnArmorEquipStateChanged(_currentArmorId);
            if(!_currentArmorId.Equals(prevId))
            {
                OnArmorEquipStateChanged(prevId);
            }
        }

        StorageManagerCached.WriteCached("Player.CurrentArmorId", _currentArmorId);
    }

    /// <summary>
    /// Unequipping switches to the configured default armor id rather than clearing the current id.
    /// </summary>
    public void UnequipCurrentArmor()
    {
        SetCurrentArmorId(PlayerHelper.Config.DefaultArmorId);
    }

    /// <summary>
    /// Resolves a saved id into slot i and forces the weapon purchased and equipped; the ref flag
    /// is set when a purchase had to be applied, which tells LoadSave to flush. An unknown id
    /// leaves the slot null.
    /// </summary>
    void LoadWeapon(int i, string weaponId, ref bool weaponPurchased)
    {
        _playerWeaponDatas[i] = Singleton<WeaponManager>.Instance.GetWeaponById(weaponId);
        if(_playerWeaponDatas[i] != null)
        {
            if(!_playerWeaponDatas[i].Purchased)
            {
                weaponPurchased = true;
                _playerWeaponDatas[i].Purchase(false);
            }
            
            if(!_playerWeaponDatas[i].Equiped)
            {
                _playerWeaponDatas[i].SetEquiped(true);
            }
        }
    }

    /// <summary>
    /// Maps the weapon type to its slot through the config; a slot index outside the array yields
    /// null.
    /// </summary>
    public PlayerWeaponData GetWeaponDataForType(WeaponType type)
    {
        return GetWeaponDataFromSlot(PlayerHelper.Config.WeaponTypeToIndex(type));
    }

    public void SetWeaponDataForType(WeaponType type, PlayerWeaponData data)
    {
        SetWeaponInSlot(PlayerHelper.Config.WeaponTypeToIndex(type), data);
    }

    public PlayerWeaponData GetWeaponDataFromSlot(int indexSlot)
    {
        if(indexSlot < 0 || indexSlot >= _playerWeaponDatas.Length)
        {
            return null;
        }
        return _playerWeaponDatas[indexSlot];
    }

    /// <summary>
    /// Out-of-range slots are ignored. The old weapon is unequipped and CurrentWeapon re-pointed
    /// before the slot is overwritten, because CorrectCurrentWeapon needs the old weapon; a null
    /// value empties the slot and saves an empty id.
    /// </summary>
    void SetWeaponInSlot(int indexSlot, PlayerWeaponData val)
    {
        if(indexSlot < 0 || indexSlot >= _playerWeaponDatas.Length)
        {
            return;
        }

        if(_playerWeaponDatas[indexSlot] != null)
        {
            _playerWeaponDatas[indexSlot].SetEquiped(false);
        }

        CorrectCurrentWeapon(_playerWeaponDatas[indexSlot], val);
        _playerWeaponDatas[indexSlot] = val;
        if(_playerWeaponDatas[indexSlot] != null)
        {
            _playerWeaponDatas[indexSlot].SetEquiped(true);
        }

        StorageManagerCached.WriteCached(PlayerHelper.Config.WeaponSaveIds[indexSlot], val != null ? val.Id : string.Empty);
    }

    public PlayerWeaponData CurrentWeapon
    {
        get
        {
            return _currentWeapon;
        }

        set
        {
            _currentWeapon = value;
        }
    }

    /// <summary>
    /// Keeps CurrentWeapon in step with slot changes: only when the current weapon is the one being
    /// replaced, compared by Id, does it move to the new weapon, which may be null.
    /// </summary>
    void CorrectCurrentWeapon(PlayerWeaponData oldWeapon, PlayerWeaponData newWeapon)
    {
        if(CurrentWeapon != null && oldWeapon != null && CurrentWeapon.Id == oldWeapon.Id)
        {
            CurrentWeapon = newWeapon;
        }
    }

    // Delete when user use weapon but pack not loaded saved weapons
    public void CheckEquippedWeapons()
    {
        for(int i = 0; i < _playerWeaponDatas.Length; i++)
        {
            if(_playerWeaponDatas[i] != null && !_playerWeaponDatas[i].ArePacksReady())
            {
                // Falls back to the slot's first-region weapon only when the config names one for
                // that index; otherwise the slot keeps its weapon, now unequipped.
                _playerWeaponDatas[i].SetEquiped(false);

                if(i < PlayerHelper.Config.FirstRegionWeapons.Length && !string.IsNullOrEmpty(PlayerHelper.Config.FirstRegionWeapons[i]))
                    SetWeaponInSlot(i, Singleton<WeaponManager>.Instance.GetWeaponById(PlayerHelper.Config.FirstRegionWeapons[i]));
            }
        }
    }

    /// <summary>
    /// Each assignment goes through the piece setter, so every piece is re-saved, owned if needed
    /// and followed by a bonus rebuild, four rebuilds in all.
    /// </summary>
    public void CheckEquippedSuitParts()
    {
        EquippedHelmet = CheckEquippedSuitPart(EquippedHelmet);
        EquippedHead   = CheckEquippedSuitPart(EquippedHead);
        EquippedChest  = CheckEquippedSuitPart(EquippedChest);
        EquippedLegs   = CheckEquippedSuitPart(EquippedLegs);
    }

    /// <summary>
    /// A piece whose packs are not ready is swapped for the first shop piece of the same type with
    /// an empty modelPath, or null when there is none; a ready piece is returned unchanged.
    /// </summary>
    SuitShopItem CheckEquippedSuitPart(SuitShopItem suitPart)
    {
        if (!suitPart.ArePacksReady())
        {
            var allSuitParts = MainSingleton.ShopData.ShopConfig.GetItemsByType<SuitShopItem>();

            foreach(SuitShopItem part in allSuitParts)
            {
                if(part.pieceType == suitPart.pieceType && string.IsNullOrEmpty(part.modelPath))
                {
                    return part;
                }
            }

            // otherwise there is problem in data or pack loading
            return null;
        }
        else
            return suitPart;
    }

    #endregion
    #region Currency

    /// <summary>
    /// The shorter overloads pass empty analytics labels, and flush unless told otherwise.
    /// </summary>
    public void AddSoftCurrency(int count, SCSource scSource)
    {
        AddSoftCurrency(count, scSource, string.Empty, string.Empty, true);
    }

    public void AddSoftCurrency(int count, SCSource scSource, string source, string sourceType)
    {
        AddSoftCurrency(count, scSource, source, sourceType, true);
    }

    public void AddSoftCurrency(int count, SCSource scSource, bool flushSave)
    {
        AddSoftCurrency(count, scSource, string.Empty, string.Empty, flushSave);
    }

    /// <summary>
    /// Adds, reports to analytics, notifies currency listeners and writes the balance. count is
    /// added as given, so a negative count lowers the balance without the zero floor that
    /// ReduceSoftCurrency applies.
    /// </summary>
    public void AddSoftCurrency(int count, SCSource scSource, string source, string sourceType, bool flushSave)
    {
        _softCurrency += count;
        GameAnalytics.ReceiveSC(count, source, sourceType);
        if(_onCurrencyChanged != null)
        {
            _onCurrencyChanged();
        }

        StorageManagerCached.WriteCached("Player.SoftCurrency", _softCurrency.Get());
        if(flushSave)
        {            
            StorageManagerCached.Flush();
        }
    }

    /// <summary>
    /// Floors at zero: a balance of 30 reduced by 50 is stored as 0. Written without a flush.
    /// </summary>
    public void ReduceSoftCurrency(int count)
    {
        _softCurrency -= count;
        if(_softCurrency < 0)
        {
            _softCurrency = 0;
        }

        if(_onCurrencyChanged != null)
        {
            _onCurrencyChanged();
        }

        StorageManagerCached.WriteCached("Player.SoftCurrency", _softCurrency.Get());
    }

    public int SoftCurrency
    {
        get { return _softCurrency; }
    }

    public void AddHardCurrency(int count, HCSource hcSource)
    {        
        AddHardCurrency(count, hcSource, string.Empty, string.Empty, true);
    }

    public void AddHardCurrency(int count, HCSource hcSource, string source, string sourceType)
    {        
        AddHardCurrency(count, hcSource, source, sourceType, true);
    }

    public void AddHardCurrency(int count, HCSource hcSource, bool flushSave)
    {        
        AddHardCurrency(count, hcSource, string.Empty, string.Empty, flushSave);
    }

    public void AddHardCurrency(int count, HCSource hcSource, string source, string sourceType, bool flushSave)
    {        
        _hardCurrency += count;
        GameAnalytics.ReceiveHC(count, source, sourceType);
        if(_onCurrencyChanged != null)
        {
            _onCurrencyChanged();
        }

        StorageManagerCached.WriteCached("Player.HardCurrency", _hardCurrency.Get());
        if(flushSave)
        {            
            StorageManagerCached.Flush();
        }
    }

    /// <summary>
    /// Also floors at zero, but first corrects count to what was actually spent before raising
    /// HardCurrencySpended: balance 30 and request 50 leave -20, so count becomes 50 + (-20) = 30
    /// and the balance 0.
    /// </summary>
    public void ReduceHardCurrency(int count)
    {
        _hardCurrency -= count;
        if(_hardCurrency < 0)
        {
            count += _hardCurrency;
            _hardCurrency = 0;
        }

        if(_onCurrencyChanged != null)
        {
            _onCurrencyChanged();
        }

        StorageManagerCached.WriteCached("Player.HardCurrency", _hardCurrency.Get());
        HardCurrencySpended(count);
    }

    /// <summary>
    /// Starts with an empty handler, so it can be raised without a null check.
    /// </summary>
    public event Action<int> HardCurrencySpended = delegate { };

    public int HardCurrency
    {
        get { return _hardCurrency; }
    }

    public int GemsCurrency
    {
        get { return _gemsCurrency; }
    }

    public int TrialPayPoints
    {
        get
        {
            return _trialPayPoints;
        }
        set
        {
            _trialPayPoints = value;
            StorageManagerCached.WriteCached("Player.TrialPayPoints", _trialPayPoints.Get());
        }
    }

    public void AddGemsCurrency(int count, GCSource gcSource)
    {
        AddGemsCurrency(count, gcSource, string.Empty, string.Empty);
    }

    /// <summary>
    /// Unlike the soft and hard overloads, gem additions always flush.
    /// </summary>
    public void AddGemsCurrency(int count, GCSource gcSource, string source, string sourceType)
    {        
        _gemsCurrency += count;
        GameAnalytics.ReceiveGC(count, source, sourceType);
        if(_onCurrencyChanged != null)
        {
            _onCurrencyChanged();
        }

        StorageManagerCached.WriteCached("Player.GemsCurrency", _gemsCurrency.Get());
        StorageManagerCached.Flush();
    }

    /// <summary>
    /// Floors at zero and writes without a flush; no spent event is raised for gems.
    /// </summary>
    public void ReduceGemsCurrency(int count)
    {
        _gemsCurrency -= count;
        if(_gemsCurrency < 0)
        {
            _gemsCurrency = 0;
        }

        if(_onCurrencyChanged != null)
        {
            _onCurrencyChanged();
        }

        StorageManagerCached.WriteCached("Player.GemsCurrency", _gemsCurrency.Get());
    }

    /// <summary>
    /// Balance minus price for the currency the id names, e.g. 50 gold against a price of 30 gives
    /// 20. An unrecognized currency gives -1, so IsEnoughMoney reports false for it.
    /// </summary>
    public int MoneyDelta(string currency, int money)
    {
        if (Utils.IsHardCurrency(currency))
        {
            return HardCurrency - money;
        }
        else if (Utils.IsSoftCurrency(currency))
        {
            return SoftCurrency - money;
        }
        else if (Utils.IsGemsCurrency(currency))
        {
            return GemsCurrency - money;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// An exact balance is enough: 30 against 30 gives a delta of 0, which passes.
    /// </summary>
    public bool IsEnoughMoney(string currency, int money)
    {
        return MoneyDelta(currency, money) >= 0;
    }

    #endregion

    #region Grenades

    public int GrenadesAmount
    {
        get { return _grenadesCount; }
        // Negative values are stored as 0. Listeners are notified before the write here, while the
        // medkit, revive and campaign setters write first.
        set
        {
            _grenadesCount = value;
            if(_grenadesCount < 0)
            {
                _grenadesCount = 0;
            }
            
            if(_amountChangedDelegates[(int)AmountType.GRENADE] != null)
            {
                _amountChangedDelegates[(int)AmountType.GRENADE]();
            }
            
            StorageManagerCached.WriteCached("Player.GrenadesAmount", _grenadesCount.Get());
        }
    }

    #endregion

    #region CurrentRegion

    public int CurrentRegion
    {
        get { return _currentRegion; }
        set
        {
            // Clamped to valid region indices: with 5 regions, 7 is stored as 4 and -1 as 0.
            _currentRegion = Mathf.Clamp(value, 0, RegionsHelper.GetRegionsCount() - 1);
            StorageManagerCached.WriteCached("Player.CurrentRegion", _currentRegion.Get());
        }
    }
    #endregion

    #region Medkits

    public int MedkitsAmount
    {
        get { return _medkitsCount; }
        set
        {
            _medkitsCount = value;
            if(_medkitsCount < 0)
            {
                _medkitsCount = 0;
            }

            StorageManagerCached.WriteCached("Player.MedkitsAmount", _medkitsCount.Get());

            if(_amountChangedDelegates[(int)AmountType.MEDKIT] != null)
            {
                _amountChangedDelegates[(int)AmountType.MEDKIT]();
            }
        }
    }

    #endregion

    #region DamageBoost

    /// <summary>
    /// Adds count, negative to consume, to the matching entry or creates one; counts are not
    /// floored here. The whole dictionary is then saved and DAMAGE_BOOST listeners notified.
    /// </summary>
    public void ChangeDamageBoostCount(PowerupExtraDamage extraDamage, int count)
    {
        if(_damageBoost.ContainsKey(extraDamage))
        {
            _damageBoost[extraDamage] += count;
        }
        else
        {
            _damageBoost.Add(extraDamage, count);
        }

        StorageManagerCached.WriteCached("Player.DamageBoost", _damageBoost);

        if (_amountChangedDelegates[(int)AmountType.DAMAGE_BOOST] != null)
        {
            _amountChangedDelegates[(int)AmountType.DAMAGE_BOOST]();
        }
    }

    /// <summary>
    /// Clears in memory only: nothing is written and no listener is notified. The air-strike and
    /// energy-drink resets behave the same way.
    /// </summary>
    public void ResetDamageBoost()
    {
        if(_damageBoost == null) return;

        _damageBoost.Clear();
    }

    /// <summary>
    /// Sum of the counts of every boost variant; 0 when the dictionary is null.
    /// </summary>
    public int DamageBoostAmount
    {
        get
        {
            if(_damageBoost == null) return 0;

            Dictionary<PowerupExtraDamage, int>.ValueCollection vals = _damageBoost.Values;
            int total = 0;
            foreach (int count in vals) { total += count; }
            return total;
        }
    }

    /// <summary>
    /// Consumes one use of the first entry, in dictionary enumeration order, whose count is
    /// positive; returns null when none remain.
    /// </summary>
    public PowerupExtraDamage GetNextDamageBoost()
    {
        if(_damageBoost == null) return null;

        PowerupExtraDamage boost = null;
        foreach (KeyValuePair<PowerupExtraDamage, int> vals in _damageBoost)
        {
            if (vals.Key != null && vals.Value > 0)
            {
                boost = vals.Key;
                // Changing the count modifies the dictionary being enumerated, so the loop must
                // break right after and never advance again.
                ChangeDamageBoostCount(boost, -1);
                break;
            }
        }
        return boost;
    }

    #endregion

    #region AirStrike

    /// <summary>
    /// Same add-or-create rule as ChangeDamageBoostCount, saved under Player.AirStrike and reported
    /// to AIR_STRIKE listeners.
    /// </summary>
    public void ChangeAirStrikeCount(PowerupAirStrike airStrike, int count)
    {
        if(_airStrikes.ContainsKey(airStrike))
        {
            _airStrikes[airStrike] += count;
        }
        else
        {
            _airStrikes.Add(airStrike, count);
        }

        StorageManagerCached.WriteCached("Player.AirStrike", _airStrikes);

        if (_amountChangedDelegates[(int)AmountType.AIR_STRIKE] != null)
        {
            _amountChangedDelegates[(int)AmountType.AIR_STRIKE]();
        }
    }

    public void ResetAirStrike()
    {
        if(_airStrikes != null) _airStrikes.Clear();
    }

    public int AirStrikeAmount
    {
        get
        {
            if(_airStrikes == null) return 0;

            Dictionary<PowerupAirStrike, int>.ValueCollection vals = _airStrikes.Values;
            int total = 0;
            foreach (int count in vals) { total += count; }
            return total;
        }
    }

    /// <summary>
    /// Same consume-one-and-break pattern as GetNextDamageBoost.
    /// </summary>
    public PowerupAirStrike GetNextAirStrike()
    {
        if(_airStrikes == null) return null;

        PowerupAirStrike strike = null;
        foreach (KeyValuePair<PowerupAirStrike, int> vals in _airStrikes) 
        {
            if (vals.Key != null && vals.Value > 0)
            {
                strike = vals.Key;
                ChangeAirStrikeCount(strike, -1);
                break;
            }
        }
        return strike;
    }

    #endregion

    #region Energy Drink

    public void ResetEnergyDrink()
    {
        if(_energyDrinks != null) _energyDrinks.Clear();
    }

    public int EnergyDrinkAmount
    {
        get
        {
            if(_energyDrinks == null) return 0;

            Dictionary<PowerupEnergyDrink, int>.ValueCollection vals = _energyDrinks.Values;
            int total = 0;
            foreach (int count in vals) { total += count; }
            return total;
        }
    }

    /// <summary>
    /// Same add-or-create rule, saved under Player.EnergyDrink and reported to ENERGY_DRINK
    /// listeners; unlike the other two, a null dictionary is not guarded here.
    /// </summary>
    public void ChangeEnergyDrinkCount(PowerupEnergyDrink energyDrink, int count)
    {
        if(_energyDrinks.ContainsKey(energyDrink))
        {
            _energyDrinks[energyDrink] += count;
        }
        else
        {
            _energyDrinks.Add(energyDrink, count);
        }

        StorageManagerCached.WriteCached("Player.EnergyDrink", _energyDrinks);

        if (_amountChangedDelegates[(int)AmountType.ENERGY_DRINK] != null)
        {
            _amountChangedDelegates[(int)AmountType.ENERGY_DRINK]();
        }
    }

    public PowerupEnergyDrink GetNextEnergyDrink()
    {
        PowerupEnergyDrink energyDrink = null;
        if(_energyDrinks != null)
        {
            foreach (KeyValuePair<PowerupEnergyDrink, int> vals in _energyDrinks) 
            {
                if (vals.Key != null && vals.Value > 0)
                {
                    energyDrink = vals.Key;
                    ChangeEnergyDrinkCount(energyDrink, -1);
                    break;
                }
            }
        }
        return energyDrink;
    }

    #endregion

    #region Revives

    /// <summary>
    /// Floored at 0, written, then REVIVE listeners notified.
    /// </summary>
    public int RevivesAmount
    {
        get { return _revivesAmount; }
        set
        {
            _revivesAmount = value;
            if(_revivesAmount < 0)
            {
                _revivesAmount = 0;
            }

            StorageManagerCached.WriteCached("Player.RevivesAmount", _revivesAmount.Get());
            if(_amountChangedDelegates[(int)AmountType.REVIVE] != null)
            {
                _amountChangedDelegates[(int)AmountType.REVIVE]();
            }
        }
    }

    #endregion

    #region Campaigns Unlock

    public int CampaignsUnlockAmount
    {
        get { return _campaignsUnlock; }
        set
        {
            _campaignsUnlock = value;
            if (_campaignsUnlock < 0)
            {
                _campaignsUnlock = 0;
            }

            // Saved under Player.UnlockCampaignForMoneyAmount, the key LoadSave reads it back
            // from.
            StorageManagerCached.WriteCached("Player.UnlockCampaignForMoneyAmount", _campaignsUnlock.Get());
            if (_amountChangedDelegates[(int)AmountType.CAMPAIGN_UNLOCK] != null)
            {
                _amountChangedDelegates[(int)AmountType.CAMPAIGN_UNLOCK]();
            }
        }
    }

    #endregion

    #region Additional Parameters

    /// <summary>
    /// The HEALTH_MAX bonus is a percentage of the configured base: base 100 with bonus 20 gives
    /// 100 + 20 * 100 / 100 = 120.
    /// </summary>
    public float MaxHealth
    {
        get
        {
            int bonus = GetSuitBonus(SuitAttributeType.HEALTH_MAX);
            return PlayerHelper.Config.MaxHealth + bonus * PlayerHelper.Config.MaxHealth / 100f;
        }
    }

    /// <summary>
    /// Picks the bonus for the attacking weapon type and falls back to the general DAMAGE_REDUCTION
    /// bonus only when that is 0, so the two are never added together. The chosen bonus is added to
    /// the base as-is, not as a percentage: rifle bonus 3 with general 5 gives base + 3, rifle
    /// bonus 0 gives base + 5.
    /// </summary>
    public float GetDamageReduction(WeaponType weaponType)
    {
        int reductionBonus = 0;

        switch (weaponType)
        {
            case WeaponType.AIHUMAN_RIFLE:
                reductionBonus = GetSuitBonus(SuitAttributeType.DAMAGE_REDUCTION_RIFLE);
                break;
            // Both machine-gun types share one attribute; types not listed go straight to the
            // general bonus.
            case WeaponType.AIHUMAN_MACHINE_GUN:
            case WeaponType.MACHINE_GUN:
                reductionBonus = GetSuitBonus(SuitAttributeType.DAMAGE_REDUCTION_MG);
                break;
            case WeaponType.TANK:
                reductionBonus = GetSuitBonus(SuitAttributeType.DAMAGE_REDUCTION_TANK);
                break;
            case WeaponType.GRENADE:
                reductionBonus = GetSuitBonus(SuitAttributeType.DAMAGE_REDUCTION_GRENADE);
                break;
        }

        if (reductionBonus == 0)
            reductionBonus = GetSuitBonus(SuitAttributeType.DAMAGE_REDUCTION);

        return PlayerHelper.Config.DamageReduction + reductionBonus;
    }

    public bool IsBureauUnlocked
    {
        get
        {
            return _isBureauUnlocked;
        }
    }

    /// <summary>
    /// One-way: nothing in this class sets the flag back to false. Flushed at once.
    /// </summary>
    public void UnlockBureau()
    {
        _isBureauUnlocked = true;
        StorageManagerCached.WriteCached("Player.UnlockBureau", _isBureauUnlocked);

        StorageManagerCached.Flush();
    }

    /// <summary>
    /// The first call for a slot resolves the group from the slot's weapon id, or an empty id for
    /// an empty slot, and stores it; later calls return the stored group. A null result is looked
    /// up again next time.
    /// </summary>
    public ShopConfigGroup GetShopShopGroup(int idx)
    {
        if(_shopGroups[idx] != null)
        {
            return _shopGroups[idx];
        }

        _shopGroups[idx] = Singleton<WeaponManager>.Instance.GetShopGroupByWeaponId(_playerWeaponDatas[idx] != null ? _playerWeaponDatas[idx].Id : string.Empty);

        return _shopGroups[idx];
    }

    /// <summary>
    /// Same length as the weapon slots and indexed the same way.
    /// </summary>
    ShopConfigGroup[] _shopGroups = new ShopConfigGroup[PlayerHelper.Config.WeaponTypes.Length];

    #endregion


    #region Energy
    
    /// <summary>
    /// Energy is split into a base amount capped at PlayerHelper.EnergyMax and an extra amount with
    /// no cap; spending draws on extra first.
    /// </summary>
    Encrypted<int> _energy = 0;
    Encrypted<int> _extraEnergy = 0;

    public int EnergyBase
    {
        get
        {
            return _energy;
        }
        // Private, so callers go through AddEnergy and SpendEnergy. Values are clamped to
        // 0..EnergyMax and storage is written only when the value actually changes.
        private set
        {
            int newValue = Mathf.Clamp(value, 0, PlayerHelper.EnergyMax);
			if (newValue != _energy)
			{
                _energy = newValue;
                StorageManagerCached.WriteCached("Player.Energy", _energy.Get());
			}
        }
    }

    public int EnergyExtra
    {
        get
        {
            return _extraEnergy;
        }
        private set
        {
            // Clamping between 0 and the value itself only turns negatives into 0; there is no
            // upper bound.
            int newValue = Mathf.Clamp(value, 0, value);
			if (_extraEnergy != newValue)
			{
                _extraEnergy = newValue;
                StorageManagerCached.WriteCached("Player.ExtraEnergy", _extraEnergy.Get());
			}
        }
    }

    public int EnergySum { get { return _extraEnergy + _energy; } }

    /// <summary>
    /// Notifies ENERGY listeners and flushes only when the total changed, so an addition fully lost
    /// to clamping produces neither.
    /// </summary>
    void EnergyChanged(int previousEnergySum)
    {
        if (previousEnergySum != EnergySum)
		{
            if (_amountChangedDelegates[(int)AmountType.ENERGY] != null)
			{
                _amountChangedDelegates[(int)AmountType.ENERGY]();
			}
			StorageManagerCached.Flush();
		}
    }

    /// <summary>
    /// With withExtra, the part that would overflow the base cap goes to extra: cap 100, base 90,
    /// adding 30 gives deltaNewExtra 20, the base clamps to 100 and extra grows by 20. Without it
    /// the overflow is lost to the clamp. A negative amount lowers the base, floored at 0.
    /// </summary>
    public void AddEnergy(int energy, bool withExtra)
    {
        var oldSum = EnergySum;

        if (withExtra)
        {
            // Computed from the base before the addition below changes it.
            int deltaNewExtra = EnergyBase + energy - PlayerHelper.EnergyMax;
            EnergyBase += energy;
            if (0 < deltaNewExtra)
            {
                EnergyExtra += deltaNewExtra;
            }
        }
        else
        {
            EnergyBase += energy;
        }

        EnergyChanged(oldSum);
    }

    /// <summary>
    /// Extra pays first and the base covers the rest: extra 5, base 40, spending 12 gives
    /// extraEnergy -7, so the base drops to 33 and extra to 0.
    /// </summary>
    public void SpendEnergy(int delta)
    {
        var oldSum = EnergySum;

        // The remainder is worked out first; the setters below clamp it and persist the result.
        int extraEnergy = _extraEnergy - delta;

        if (extraEnergy < 0)
        {
            EnergyBase += extraEnergy;
            extraEnergy = 0;
        }
        EnergyExtra = extraEnergy;

        EnergyChanged(oldSum);
    }

    #endregion

    #region Misc

    /// <summary>
    /// The setter of LastIAPTransactionID flushes at once.
    /// </summary>
    string       _lastIAPTransactionID = string.Empty;

    // Rate me dialog
    List<string> _rateMeMissions = new List<string>();
    /// <summary>
    /// Set once every configured rate-me mission is spent; from then on GetNextRateMeMissionName
    /// returns null.
    /// </summary>
    bool         _rateMeDone;

    // Cross(Sign Up, Like Us, Follow Us)
    List<string> _cvaMissions = new List<string>();
    /// <summary>
    /// Matches the index field of a CVAHelper config item, not a list position.
    /// </summary>
    int          _cvaIndex = 0;
    /// <summary>
    /// Tick count of local server time until which the current entry is locked; 0 means no lock.
    /// </summary>
    long         _cvaUnlockTime = 0;        

    // One time offer (OTO)
    List<string>                 _OTOMissions = new List<string>();

    // Last minute offer (LTO)
    List<System.DateTime>       _LTODates = new List<System.DateTime>();

    /// <summary>
    /// Offer id hash to the tick count at which a LIMITED offer started, or 0 for other offer
    /// types.
    /// </summary>
    XmlDictionary<int, long>     _activeOffers = new XmlDictionary<int, long>();
    /// <summary>
    /// Hashes of offers that were retired or deactivated; TryActivateOffer never activates them
    /// again.
    /// </summary>
    List<int>                    _obsoleteOffers = new List<int>();

    /// <summary>
    /// Hashes of mission ids, produced by HashCode, rather than the ids themselves.
    /// </summary>
    List<int>                    _completedMissions = new List<int>();

    public string LastIAPTransactionID
    {
        get
        {
            return _lastIAPTransactionID;
        }

        set
        {
            _lastIAPTransactionID = value;
            StorageManagerCached.WriteCached("Player.LastIAPTransactionID", _lastIAPTransactionID);
            StorageManagerCached.Flush();
        }
    }

    /// <summary>
    /// Duplicate names are ignored; a new name is written to the cache before deciding whether all
    /// missions are spent.
    /// </summary>
    public void SpendRateMeMission(string missionName)
    {
        if(_rateMeMissions.Contains(missionName)) return;

        _rateMeMissions.Add(missionName);

        // Save just to don't afraid of any excretion
        StorageManagerCached.WriteCached("Player.RateMeMissions", _rateMeMissions);

        if(string.IsNullOrEmpty(GetNextRateMeMissionName()))
        {
            // no one mission left, just spend all to log dialog appearance to
            SpendAllRateMeMissions();
        }
        else
        {
            StorageManagerCached.Flush();
        }
    }

    public void SpendAllRateMeMissions()
    {
        _rateMeMissions.Clear();
        _rateMeDone = true;
        
        StorageManagerCached.WriteCached("Player.RateMeDone", _rateMeDone);
        StorageManagerCached.WriteCached("Player.RateMeMissions", _rateMeMissions);
        StorageManagerCached.Flush();
    }

    /// <summary>
    /// Returns the first configured mission name not yet spent, or null when the done flag is set
    /// or every name is spent.
    /// </summary>
    public string GetNextRateMeMissionName()
    {
        string missionName = null;

        if(!_rateMeDone)
        {
            foreach(string name in PlayerHelper.Config.ShowRateMeDlgAfterCompletingMissions)
            {
                if(!_rateMeMissions.Contains(name))
                {
                    missionName = name;
                    break;
                }
            }
        }

        return missionName;
    }

    /// <summary>
    /// Read fresh from storage on every access, so edits to the returned dictionary persist only if
    /// written back, as AddItemToRewardCache does.
    /// </summary>
    public XmlDictionary<string, int> RewardCache
    {
        get
        {
            var rewards = new XmlDictionary<string, int>();
            rewards = StorageHelper.ReadXml<XmlDictionary<string, int>>("Player.RewardCache", rewards);
            return rewards;
        }
    }

    public void ClearRewardCache()
    {
        var rewards = new XmlDictionary<string, int>();
        StorageManagerCached.WriteCached("Player.RewardCache", rewards);
        StorageManagerCached.Flush();
    }

    /// <summary>
    /// Read-modify-write: adding 2 of an item already at 3 gives 5, and a new item starts at count.
    /// Flushed at once.
    /// </summary>
    public void AddItemToRewardCache(string itemId, int count)
    {
        var rewards = RewardCache;

        if(rewards.ContainsKey(itemId))
        {
            rewards[itemId] += count;
        }
        else
        {
            rewards.Add(itemId, count);
        }

        StorageManagerCached.WriteCached("Player.RewardCache", rewards);
        StorageManagerCached.Flush();
    }

    /// <summary>
    /// Currency rewards show the bonus separately: base 100 and amount 125 gold read as 100(+25)
    /// followed by the localized GOLD word. Mystery boxes show the amount in brackets only above 1;
    /// consumables show their pack count, e.g. count 3 and amount 2 give name 3 (2), amount 1 gives
    /// name x3. Unknown ids give an empty string.
    /// </summary>
    string GetRewardNameByRewardId(string rewardId, int baseRewardAmount, int rewardAmount)
    {
        if(Utils.IsHardCurrency(rewardId))
        {
            if(rewardAmount > baseRewardAmount)
                return baseRewardAmount.ToString() + "(+" + (rewardAmount - baseRewardAmount).ToString() + ") " + Strings.GetString("GOLD");
            return rewardAmount.ToString() + " " + Strings.GetString("GOLD");
        }
        else if(Utils.IsSoftCurrency(rewardId))
        {
            if(rewardAmount > baseRewardAmount)
                return baseRewardAmount.ToString() + "(+" + (rewardAmount - baseRewardAmount).ToString() + ") " + Strings.GetString("WARCASH");
            return rewardAmount.ToString() + " " + Strings.GetString("WARCASH");
        }
        else if(Utils.IsGemsCurrency(rewardId))
        {
            if(rewardAmount > baseRewardAmount)
                return baseRewardAmount.ToString() + "(+" + (rewardAmount - baseRewardAmount).ToString() + ") " + Strings.GetString("GEMS");
            return rewardAmount.ToString() + " " + Strings.GetString("GEMS");
        }
        else
        {
            // try mystery box item
            var mysteryBox = MainSingleton.ShopData.FindMysteryBoxItemByGameId(rewardId);
            if(mysteryBox != null)
            {
                return (rewardAmount > 1 ? mysteryBox.name + " (" + rewardAmount.ToString() + ")" : mysteryBox.name);
            }

            // try consumable item
            var consumableItem = MainSingleton.ShopData.FindConsumableItemByGameId(rewardId);
            if(consumableItem != null)
            {
                return (rewardAmount > 1 ? consumableItem.name + " " + consumableItem.count.ToString() + " (" + rewardAmount.ToString() + ")" : consumableItem.name + " x" + consumableItem.count.ToString());
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Unknown and mystery-box ids leave the image untouched.
    /// </summary>
    void SetRewardIconByRewardId(string rewardId, ShopItemImage shopItemImage)
    {
        if(Utils.IsHardCurrency(rewardId))
        {
            shopItemImage.Init(RewardType.HC, 1f, false, false);
        }
        else if(Utils.IsSoftCurrency(rewardId))
        {
            shopItemImage.Init(RewardType.SC, 1f, false, false);
        }
        else if(Utils.IsGemsCurrency(rewardId))
        {
            shopItemImage.Init(RewardType.GC, 1f, false, false);
        }
        else
        {
            // try consumable item
            var consumableItem = MainSingleton.ShopData.FindConsumableItemByGameId(rewardId);
            if(consumableItem != null)
            {                
                shopItemImage.Init(consumableItem, 1f, false, false, false);
            }
        }
    }

    /// <summary>
    /// Mystery boxes have no model camera and give an empty string, as do unknown ids; consumables
    /// use their own shopModel.
    /// </summary>
    string GetRewardModelCameraByRewardId(string rewardId)
    {
        if(Utils.IsHardCurrency(rewardId))
        {
            return "GoldShopModelCamera1";
        }
        else if(Utils.IsSoftCurrency(rewardId))
        {
            return "SoftShopModelCamera1";
        }
        else if(Utils.IsGemsCurrency(rewardId))
        {
            return "GemsShopModelCamera1";
        }
        else if(Utils.IsEnergy(rewardId))
        {
            return "EnergyShopModelCamera1";
        }
        else
        {
            // try mystery box item
            var mysteryBox = MainSingleton.ShopData.FindMysteryBoxItemByGameId(rewardId);
            if(mysteryBox != null)
            {
                return string.Empty;
            }

            // try consumable item
            var consumableItem = MainSingleton.ShopData.FindConsumableItemByGameId(rewardId);
            if(consumableItem != null)
            {                
                return consumableItem.shopModel;
            }
        }

        return string.Empty;
    }

    bool RewardIsMysteryBox(string rewardId)
    {
        var mysteryBox = MainSingleton.ShopData.FindMysteryBoxItemByGameId(rewardId);
        return mysteryBox != null;
    }

    public bool IsCVAMissionSpent(string missionName)
    {
        return _cvaMissions.Contains(missionName);
    }

    /// <summary>
    /// Spent mission names are kept permanently; duplicates are ignored, and each new one is
    /// flushed at once.
    /// </summary>
    public void SpendCVAMission(string missionName)
    {
        if(_cvaMissions.Contains(missionName)) return;

        _cvaMissions.Add(missionName);
        
        StorageManagerCached.WriteCached("Player.CVAMissions", _cvaMissions);
        StorageManagerCached.Flush();
    }


    /// <summary>
    /// Two gates. With a positive limit and the Player.CVAMC count at or above it, only
    /// Player.CVAMDT decides: locked until that tick is passed, unlocked when it is 0, and the
    /// delay check is skipped. Otherwise Player.CVAMUT decides: locked until now passes it,
    /// unlocked when it is 0.
    /// </summary>
    public bool IsCVAMissionLocked()
    {
        // Check limit
        if(PlayerHelper.Config.CVALimit > 0)
        {
            int cvaCount = StorageHelper.ReadInt("Player.CVAMC", 0);
            if(cvaCount >= PlayerHelper.Config.CVALimit)
            {
                long cvaLockTill = StorageHelper.ReadLong("Player.CVAMDT", 0);
                if(cvaLockTill > 0)
                {
                    DateTime now = ServerTimeHelper.GetCurrentLocalTime();
                    if(now.Ticks > cvaLockTill)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
        }

        // Check delay
        long cvaUnlockTime = StorageHelper.ReadLong("Player.CVAMUT", 0);
        if(cvaUnlockTime > 0)
        {
            if(ServerTimeHelper.GetCurrentLocalTime().Ticks > cvaUnlockTime)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    public bool IsCVAMissionRewardAvailable()
    {
        return !string.IsNullOrEmpty(GetCVAMissionRewardId());
    }

    /// <summary>
    /// An empty rewardId still saves id, amount and zone, but neither starts the delay nor counts
    /// toward the limit.
    /// </summary>
    public void SetCVAMissionReward(string rewardId, int amount, string adZone)
    {        
        bool rewardAvailable = !string.IsNullOrEmpty(rewardId);

        // save cva unlock date if we login already
        if(PlayerHelper.Config.CVADelay > 0)
        {
            // With a positive delay, each available reward starts a lock of CVADelay seconds from
            // now; with no delay the stored time is cleared.
            if(rewardAvailable)
            {
                DateTime cvaUnlockTime = ServerTimeHelper.GetCurrentLocalTime();
                cvaUnlockTime = cvaUnlockTime.AddSeconds(PlayerHelper.Config.CVADelay);
                StorageManagerCached.WriteCached("Player.CVAMUT", cvaUnlockTime.Ticks);
            }
        }
        else
        {
            StorageManagerCached.WriteCached("Player.CVAMUT", 0L);
        }
        
        // Count limit cvas        
        if(PlayerHelper.Config.CVALimit > 0)
        {
            if(rewardAvailable)
            {
                // A non-zero lock time means the previous window ended in a lock, so the count
                // restarts before this reward is counted.
                if(StorageHelper.ReadLong("Player.CVAMDT", 0) != 0)
                {
                    StorageManagerCached.WriteCached("Player.CVAMC", 0);
                    StorageManagerCached.WriteCached("Player.CVAMDT", 0L);
                }

                // Example with a limit of 3: the first two rewards store counts 1 and 2 with no
                // lock; the third stores 3 and a lock 24 hours ahead; the next reward resets the
                // count and stores 1.
                int cvaClicksCount = StorageHelper.ReadInt("Player.CVAMC", 0) + 1;
                StorageManagerCached.WriteCached("Player.CVAMC", cvaClicksCount);
           
                if(cvaClicksCount >= PlayerHelper.Config.CVALimit)
                {
                    DateTime cvaUnlockTime = ServerTimeHelper.GetCurrentLocalTime();
                    cvaUnlockTime = cvaUnlockTime.AddHours(24);
                    StorageManagerCached.WriteCached("Player.CVAMDT", cvaUnlockTime.Ticks);
                }
                else
                {
                    StorageManagerCached.WriteCached("Player.CVAMDT", 0L);
                }
            }
        }
        else
        {
            StorageManagerCached.WriteCached("Player.CVAMC", 0);
            StorageManagerCached.WriteCached("Player.CVAMDT", 0L);
        }

        Debug.Log("Player.CVAMC = " + StorageHelper.ReadInt("Player.CVAMC", 0));
        Debug.Log("Player.CVAMDT = " + StorageHelper.ReadLong("Player.CVAMDT", 0L));
            
        StorageManagerCached.WriteCached("Player.CVAMID", rewardId);
        StorageManagerCached.WriteCached("Player.CVAMA", amount);
        StorageManagerCached.WriteCached("Player.CVAMZ", adZone);

        StorageManagerCached.Flush();
    }

    public string GetCVAMissionRewardId()
    {
        return StorageHelper.ReadString("Player.CVAMID", string.Empty);
    }

    public int GetCVAMissionBaseRewardAmount()
    {
        return StorageHelper.ReadInt("Player.CVAMA", 0);
    }

    /// <summary>
    /// The matching suit bonus is a percentage added on top and truncated: base 100 with HC_BONUS
    /// 25 gives (int)(100 * 1.25) = 125. Non-currency rewards and a zero bonus keep the base
    /// amount.
    /// </summary>
    public int GetCVAMissionRewardAmount()
    {
        int amount = GetCVAMissionBaseRewardAmount();
        
        int bonus = 0;
        if(Utils.IsHardCurrency(GetCVAMissionRewardId()))
        {
            bonus = GetSuitBonus(SuitAttributeType.HC_BONUS);
        }
        else if(Utils.IsSoftCurrency(GetCVAMissionRewardId()))
        {
            bonus = GetSuitBonus(SuitAttributeType.SC_BONUS);
        }
        else if(Utils.IsGemsCurrency(GetCVAMissionRewardId()))
        {
            bonus = GetSuitBonus(SuitAttributeType.GC_BONUS);
        }

        // modify by bonus
        if(bonus > 0)
        {
            amount = (int)(amount * (1f + bonus / 100f));
        }

        return amount;
    }

    public string GetCVAMissionAdZone()
    {
        return StorageHelper.ReadString("Player.CVAMZ", string.Empty);
    }

    public string GetCVAMissionRewardName()
    {
        if(!IsCVAMissionRewardAvailable()) return string.Empty;

        return GetRewardNameByRewardId(GetCVAMissionRewardId(), GetCVAMissionBaseRewardAmount(), GetCVAMissionRewardAmount());
    }

    public string GetCVAMissionRewardModelCamera()
    {
        // The availability check goes through MainSingleton.PlayerData rather than this instance.
        if(!MainSingleton.PlayerData.IsCVAMissionRewardAvailable()) return string.Empty;

        return GetRewardModelCameraByRewardId(GetCVAMissionRewardId());
    }

    public void SetCVAMissionRewardIcon(ShopItemImage shopItemImage)
    {
        if(!MainSingleton.PlayerData.IsCVAMissionRewardAvailable()) return;

        SetRewardIconByRewardId(GetCVAMissionRewardId(), shopItemImage);
    }

    public bool CVAMissionRewardIsMysteryBox()
    {
        if(!MainSingleton.PlayerData.IsCVAMissionRewardAvailable()) return false;

        return RewardIsMysteryBox(GetCVAMissionRewardId());
    }

    /// <summary>
    /// Finds the config entry whose index equals _cvaIndex; null when none does.
    /// </summary>
    CVAData GetCurrentCVA()
    {
        int ind = CVAHelper.Config.items.FindIndex(delegate(CVAData item) { return item.index == _cvaIndex; });
        if(ind == -1) return null;
        return CVAHelper.Config.items[ind];
    }

    /// <summary>
    /// Locked while local server time is before _cvaUnlockTime; 0 means never locked.
    /// </summary>
    public bool IsCVALocked()
    {        
        if(_cvaUnlockTime > 0)
        {
            return ServerTimeHelper.GetCurrentLocalTime().Ticks < _cvaUnlockTime;
        }

        return false;
    }

    /// <summary>
    /// Remaining lock in whole seconds, truncated, so 30.5 seconds of ticks left reads as 30; 0
    /// once passed or when unset.
    /// </summary>
    public int GetCVALockTimeLeftSec()
    {
        // Check delay
        if(_cvaUnlockTime > 0)
        {
            DateTime now = ServerTimeHelper.GetCurrentLocalTime();
            long tm = now.Ticks;
            if(tm > _cvaUnlockTime)
            {
                return 0;
            }
            TimeSpan cvaLock = new TimeSpan(_cvaUnlockTime - now.Ticks);
            return (int)cvaLock.TotalSeconds;
        }

        return 0;
    }

    /// <summary>
    /// Smallest index among the config items; int.MaxValue when the list is empty.
    /// </summary>
    int GetFirstCVAIndex()
    {
        int firstCVAIndex = int.MaxValue;
        for(int i = 0; i < CVAHelper.Config.items.Count; i++)
        {
            firstCVAIndex = Mathf.Min(firstCVAIndex, CVAHelper.Config.items[i].index);
        }
        return firstCVAIndex;
    }

    /// <summary>
    /// Smallest index greater than the given one, wrapping to the first: with indices 2, 5 and 9,
    /// after 5 comes 9 and after 9 comes 2.
    /// </summary>
    int GetNextCVAIndex(int index)
    {
        int nextCVAIndex = int.MaxValue;
        for(int i = 0; i < CVAHelper.Config.items.Count; i++)
        {
            if(CVAHelper.Config.items[i].index > index)
            {
                nextCVAIndex = Mathf.Min(nextCVAIndex, CVAHelper.Config.items[i].index);
            }
        }

        if(nextCVAIndex == int.MaxValue)
        {
            return GetFirstCVAIndex();
        }
        return nextCVAIndex;
    }

    

    /// <summary>
    /// An index that matches no entry restarts from the first. The unlock time is cleared and
    /// flushed; then, if the new entry has a delay, it is replaced by now plus that many seconds
    /// and flushed again.
    /// </summary>
    public void NextCVA()
    {
        if(GetCurrentCVA() == null)
        {
            _cvaIndex = GetFirstCVAIndex();
        }
        else
        {
            _cvaIndex = GetNextCVAIndex(_cvaIndex);
        }

        _cvaUnlockTime = 0;
        StorageManagerCached.WriteCached("Player.CVAIDX", _cvaIndex);
        StorageManagerCached.WriteCached("Player.CVAUT", _cvaUnlockTime);
        StorageManagerCached.Flush();
        
        if(GetCurrentCVA().delay > 0)
        {
            DateTime cvaUnlockTime = ServerTimeHelper.GetCurrentLocalTime();
            cvaUnlockTime = cvaUnlockTime.AddSeconds(GetCurrentCVA().delay);
            _cvaUnlockTime = cvaUnlockTime.Ticks;            
            StorageManagerCached.WriteCached("Player.CVAUT", _cvaUnlockTime);
            StorageManagerCached.Flush();
        }
    }

    /// <summary>
    /// Availability comes from the entry's configured delay being 0, not from the unlock timer.
    /// </summary>
    public bool IsCVARewardAvailable()
    {
        CVAData cva = GetCurrentCVA();
        if(cva == null) return false;
        return cva.delay == 0;
    }

    public string GetCVARewardId()
    {
        CVAData cva = GetCurrentCVA();
        if(cva == null) return string.Empty;
        return cva.rewardId;
    }

    public int GetCVABaseRewardAmount()
    {
        CVAData cva = GetCurrentCVA();
        if(cva == null) return 0;
        return cva.amount;
    }

    /// <summary>
    /// Same percentage rule as GetCVAMissionRewardAmount, applied to the current entry's amount.
    /// </summary>
    public int GetCVARewardAmount()
    {
        int amount = GetCVABaseRewardAmount();

        int bonus = 0;
        if(Utils.IsHardCurrency(GetCVARewardId()))
        {
            bonus = GetSuitBonus(SuitAttributeType.HC_BONUS);
        }
        else if(Utils.IsSoftCurrency(GetCVARewardId()))
        {
            bonus = GetSuitBonus(SuitAttributeType.SC_BONUS);
        }
        else if(Utils.IsGemsCurrency(GetCVARewardId()))
        {
            bonus = GetSuitBonus(SuitAttributeType.GC_BONUS);
        }

        // modify by bonus
        if(bonus > 0)
        {
            amount = (int)(amount * (1f + bonus / 100f));
        }

        return amount;
    }

    public string GetCVARewardName()
    {
        if(!MainSingleton.PlayerData.IsCVARewardAvailable()) return string.Empty;

        return GetRewardNameByRewardId(GetCVARewardId(), GetCVABaseRewardAmount(), GetCVARewardAmount());
    }

    public string GetCVAAdZone()
    {
        if(!MainSingleton.PlayerData.IsCVARewardAvailable()) return string.Empty;
        
        return GetCurrentCVA().adZone;
    }

    public string GetCVARewardModelCamera()
    {
        if(!MainSingleton.PlayerData.IsCVARewardAvailable()) return string.Empty;

        return GetRewardModelCameraByRewardId(GetCVARewardId());
    }

    public void SetCVARewardIcon(ShopItemImage shopItemImage)
    {
        if(!MainSingleton.PlayerData.IsCVARewardAvailable()) return;
        
        SetRewardIconByRewardId(GetCVARewardId(), shopItemImage);
    }

    public bool CVARewardIsMysteryBox()
    {
        if(!MainSingleton.PlayerData.IsCVARewardAvailable()) return false;

        return RewardIsMysteryBox(GetCVARewardId());
    }

    public bool IsOTOMissionSpent(string missionId)
    {
        return _OTOMissions.Contains(missionId);
    }

    /// <summary>
    /// Adds the id even when already present; IsOTOMissionSpent only tests membership, so
    /// duplicates do not change its answer.
    /// </summary>
    public void SpendOTOPacks(string missionId)
    {
        _OTOMissions.Add(missionId);
        StorageManagerCached.WriteCached("Player.OTOMissions", _OTOMissions);
        StorageManagerCached.Flush();
    }

    /// <summary>
    /// LTO packs are tracked by their end DateTime, compared exactly.
    /// </summary>
    public bool IsLTOPackSpent(DateTime overrideEnd)
    {
        return _LTODates.Contains(overrideEnd);
    }

    public void SpendLTOPacks(DateTime overrideEnd)
    {
        _LTODates.Add(overrideEnd);
        StorageManagerCached.WriteCached("Player.LTODates", _LTODates);
        StorageManagerCached.Flush();
    }

    /// <summary>
    /// Seconds left on the last offer when it is LIMITED: time 600 with 150 seconds passed gives
    /// 450, with 700 passed gives 0; other types give 0. The last offer's hash must already be a
    /// key of _activeOffers, and a stored start of 0 is replaced with now in memory, so the
    /// countdown begins at this read.
    /// </summary>
    public int LastOfferTimeLeftSec
    {
        get
        {
            OfferData lastOffer = LastOfferData;            

            if(lastOffer.offerType == OfferType.LIMITED)
            {
                if(_activeOffers[LastOfferHashCode] == 0)
                {
                    _activeOffers[LastOfferHashCode] = ServerTimeHelper.GetCurrentLocalTime().Ticks;
                }

                DateTime nowTime = ServerTimeHelper.GetCurrentLocalTime();
                TimeSpan passedTime = new TimeSpan(nowTime.Ticks - _activeOffers[LastOfferHashCode]);

                int left = Mathf.Max(0, lastOffer.time - (int)passedTime.TotalSeconds);
                return left;
            }

            return 0;
        }
    }

    /// <summary>
    /// Resolves LastOfferId against the offers config; null when unset or not found.
    /// </summary>
    public OfferData LastOfferData
    {
        get
        {
            int ind = OffersHelper.Config.items.FindIndex(delegate(OfferData offer) { return offer.id == LastOfferId; });
            return ind != -1 ? OffersHelper.Config.items[ind] : null;
        }
    }

    /// <summary>
    /// Deterministic hash stored in saves in place of offer and mission ids, so changing it would
    /// orphan saved entries. Each char times 31 is XORed with its distance from the end, and the
    /// terms are summed: for "AB", (65 * 31) ^ 1 = 2014 and (66 * 31) ^ 0 = 2046, giving 4060.
    /// </summary>
    int HashCode(string s)
    {
        int h = 0;
        for(int i = 0; i < s.Length; i++)
        {
            h = h + (s[i] * 31 ^ (s.Length - (i + 1)));
        }

        return h;
    }

    /// <summary>
    /// 0 stands for no last offer.
    /// </summary>
    public int LastOfferHashCode
    {        
        get
        {
            string lastOfferId = LastOfferId;
            return string.IsNullOrEmpty(lastOfferId) ? 0 : HashCode(lastOfferId);
        }
    }

    /// <summary>
    /// Kept only in storage: every read goes to StorageHelper and every write flushes.
    /// </summary>
    public string LastOfferId
    {
        get
        {
            return StorageHelper.ReadString("Player.LastOfferId", string.Empty);
        }

        set
        {
            StorageManagerCached.WriteCached("Player.LastOfferId", value);
            StorageManagerCached.Flush();
        }
    }

    OfferData GetOfferData(string offerId)
    {
        int ind = OffersHelper.Config.items.FindIndex(delegate(OfferData offer) { return offer.id == offerId; });
        return ind != -1 ? OffersHelper.Config.items[ind] : null;
    }

    /// <summary>
    /// Returns the first config offer whose id hashes to the given value.
    /// </summary>
    OfferData GetOfferData(int offerHashCode)
    {
        int ind = OffersHelper.Config.items.FindIndex(delegate(OfferData offer) { return HashCode(offer.id) == offerHashCode; });
        return ind != -1 ? OffersHelper.Config.items[ind] : null;
    }

    /// <summary>
    /// An offer already active for this mission and condition, or with condition ALWAYS, just
    /// becomes the last offer and nothing is saved. Otherwise the first enabled config offer for
    /// the mission and condition, whose weapon item exists and is unpurchased and which is not
    /// obsolete, is activated if not yet active, made the last offer, and the active set saved.
    /// </summary>
    public void TryActivateOffer(string missionId, MissionCondition missionCondition)
    {
        foreach(int offerHashCode in _activeOffers.Keys)
        {
            OfferData offerData = GetOfferData(offerHashCode);
            if(offerData == null)
            {
                continue;
            }

            if(offerData.missionId != missionId)
                continue;

            if(offerData.missionCondition == missionCondition || offerData.missionCondition == MissionCondition.ALWAYS)
            {
                LastOfferId = offerData.id;
                return;
            }
        }

        int ind = OffersHelper.Config.items.FindIndex(
            delegate(OfferData offer)
            {
                // only offers for weapons not purchased yet
                WeaponShopItem wsItem = MainSingleton.ShopData.FindWeaponItemByGameId(offer.itemId);
                if(wsItem == null || wsItem.IsPurchased()) return false;

                return offer.enabled != 0 &&
                       offer.missionId == missionId &&
                       (offer.missionCondition == MissionCondition.ALWAYS || offer.missionCondition == missionCondition) &&
                       !_obsoleteOffers.Contains(HashCode(offer.id));
            }
        );
        
        if(ind != -1)
        {
            if(!_activeOffers.ContainsKey(HashCode(OffersHelper.Config.items[ind].id)))
            {
                if(OffersHelper.Config.items[ind].offerType == OfferType.LIMITED)
                {
                    // A limited offer's timer starts now.
                    _activeOffers.Add(HashCode(OffersHelper.Config.items[ind].id), ServerTimeHelper.GetCurrentLocalTime().Ticks);
                }
                else
                {
                    // Non-limited offers store 0 as their start.
                    _activeOffers.Add(HashCode(OffersHelper.Config.items[ind].id), 0);
                }
            }
            LastOfferId = OffersHelper.Config.items[ind].id;

            StorageManagerCached.WriteCached("Player.ActiveOffers", _activeOffers);
            StorageManagerCached.Flush();
        }
    }

    /// <summary>
    /// Retires offers whose config entry is gone, LIMITED offers past their time and every ONETIME
    /// offer, moving their hashes from active to obsolete. Keys are collected first and removed
    /// after the loop because the dictionary cannot be changed while it is enumerated.
    /// </summary>
    public void ProcessOffers()
    {
        List<int> processedOffers = null;
        var keyProcessed = new Action<int>(
            delegate(int offerId)
            {
                if(processedOffers == null) processedOffers = new List<int>();
                processedOffers.Add(offerId);
            }
        );

        foreach(int key in _activeOffers.Keys)
        {
            OfferData offerData = GetOfferData(key);
            if(offerData == null)
            {
                keyProcessed(key);
            }
            else
            {
                if(offerData.offerType == OfferType.LIMITED)
                {
                    DateTime nowTime = ServerTimeHelper.GetCurrentLocalTime();
                    TimeSpan passedTime = new TimeSpan(nowTime.Ticks - _activeOffers[key]);

                    // Strictly greater: with time 600, 600 seconds passed keeps the offer and 601
                    // retires it.
                    if((int)passedTime.TotalSeconds > offerData.time)
                    {
                        keyProcessed(key);
                    }
                }
                else if(offerData.offerType == OfferType.ONETIME)
                {
                    keyProcessed(key);
                }
            }
        }

        // Nothing is written when no offer was retired.
        if(processedOffers != null)
        {
            foreach(int offerId in processedOffers)
            {
                _activeOffers.Remove(offerId);
                _obsoleteOffers.Add(offerId);
            }
            StorageManagerCached.WriteCached("Player.ActiveOffers", _activeOffers);
            StorageManagerCached.WriteCached("Player.ObsoleteOffers", _obsoleteOffers);

            StorageManagerCached.Flush();
        }
    }

    public OfferData GetActiveOffer(string itemId)
    {
        int offerTimeLeftSec;
        return GetActiveOffer(itemId, out offerTimeLeftSec);
    }

    /// <summary>
    /// Returns the first active offer for the item. offerTimeLeftSec is set only for LIMITED offers
    /// and stays 0 otherwise, including when null is returned.
    /// </summary>
    public OfferData GetActiveOffer(string itemId, out int offerTimeLeftSec)
    {
        offerTimeLeftSec = 0;

        foreach(int key in _activeOffers.Keys)
        {
            OfferData offerData = GetOfferData(key);
            if(offerData == null) continue;

            if(offerData.itemId != itemId) continue;

            if(offerData.offerType == OfferType.LIMITED)
            {                
                DateTime nowTime = ServerTimeHelper.GetCurrentLocalTime();
                TimeSpan passedTime = new TimeSpan(nowTime.Ticks - _activeOffers[key]);
                offerTimeLeftSec = Mathf.Max(0, offerData.time - (int)passedTime.TotalSeconds);
            }

            return offerData;
        }

        return null;
    }

    public void DeactivateOfferForItem(string itemId)
    {
        foreach(int key in _activeOffers.Keys)
        {
            OfferData offerData = GetOfferData(key);
            if(offerData == null) continue;

            if(offerData.itemId != itemId) continue;

            _activeOffers.Remove(HashCode(offerData.id));
            _obsoleteOffers.Add(HashCode(offerData.id));

            StorageManagerCached.WriteCached("Player.ActiveOffers", _activeOffers);
            StorageManagerCached.WriteCached("Player.ObsoleteOffers", _obsoleteOffers);
            StorageManagerCached.Flush();
            // Retires at most one offer per call; the break stops enumeration right after the
            // dictionary is modified.
            break;
        }
    }

    /// <summary>
    /// Never reports fewer than the levels passed in LevelProgression: a stored 3 with 5 passed
    /// reads as 5. The setter flushes.
    /// </summary>
    public int NumMissionsCompleted
    {
        get
        {
            int completed = StorageHelper.ReadInt("Player.NumMissionsCompleted", 0);
            if(completed < MainSingleton.LevelProgression.PassedLevelsCount)
            {
                completed = MainSingleton.LevelProgression.PassedLevelsCount;
            }
            
            return completed;
        }

        set
        {
            StorageManagerCached.WriteCached("Player.NumMissionsCompleted", value);
            StorageManagerCached.Flush();
        }
    }

    /// <summary>
    /// Read from and written to storage directly; the setter does not flush.
    /// </summary>
    public int NumKilledEnemies
    {
        get
        {
            return StorageHelper.ReadInt("Player.NumKilledEnemies", 0);
        }

        set
        {
            StorageManagerCached.WriteCached("Player.NumKilledEnemies", value);                        
        }
    }

    public bool IsMissionCompleted(string missionId)
    {
        return _completedMissions.Contains(HashCode(missionId));
    }

    /// <summary>
    /// completed is ignored: a mission can only be marked completed, never cleared.
    /// </summary>
    public void SetMissionCompleted(string missionId, bool completed)
    {
        // Returning early keeps the list free of duplicate hashes.
        if(IsMissionCompleted(missionId)) return;

        _completedMissions.Add(HashCode(missionId));
        StorageManagerCached.WriteCached("Player.CompletedMissions", _completedMissions);
        StorageManagerCached.Flush();
    }

    /// <summary>
    /// The setter persists without a flush.
    /// </summary>
    public int HCGift
    {
        get { return _hcGift; }
        set
        {
            _hcGift = value;
            StorageManagerCached.WriteCached("Player.HCGift", _hcGift.Get());
        }
    }

    public string ZenmetorOnPlayerId
    {
        get;
        private set;
    }

    /// <summary>
    /// The property's setter is private, so this is the one place that changes the id; it is saved
    /// and flushed at once.
    /// </summary>
    public void SetZenmetorOnPlayerId(string playerId)
    {
        ZenmetorOnPlayerId = playerId;
        StorageManagerCached.WriteCached("Player.ZenmetorOnPlayerId", ZenmetorOnPlayerId);
        StorageManagerCached.Flush();
    }
    #endregion

    #region Loading Save

    /// <summary>
    /// Seeds defaults from config before LoadSave, because every read there uses the current field
    /// as its fallback, so a fresh save starts with these values. The default air-strike entry
    /// seeded here is replaced only by a non-empty saved set.
    /// </summary>
    void Init()
    {
        _softCurrency = PlayerHelper.Config.DefaultSoftCurrency;
        _hardCurrency = PlayerHelper.Config.DefaultHardCurrency;
        _gemsCurrency = PlayerHelper.Config.DefaultGemsCurrency;

        _grenadesCount = PlayerHelper.Config.GrenadesAmount;

        _revivesAmount = PlayerHelper.Config.RevivesAmount;

        _medkitsCount = PlayerHelper.Config.MedkitsAmount;

        PowerupAirStrike airstrike = new PowerupAirStrike(PlayerHelper.Config.AirStrikeDamage, PlayerHelper.Config.AirStrikeSeconds);
        _airStrikes.Add(airstrike, PlayerHelper.Config.AirStrikeAmount);
        _showedHintChangeCover = false;


        ZenmetorOnPlayerId = string.Empty;        

        LoadSave();        
    }

    /// <summary>
    /// Overwrites the Init defaults with saved values. CheckFeaturesVersions runs before any value
    /// is read, and its result joins weaponPurchased in deciding the final flush. _suitPieces is
    /// read with a null fallback, so with no saved list the suit accessors call GiveDefaultSuit on
    /// first use.
    /// </summary>
    void LoadSave()
    {
        /////////////////
        // Checking features version
        bool featuresChanged = CheckFeaturesVersions();

        bool weaponPurchased = false;
        ///////////////

        // Refresh currency
        _hardCurrency     = StorageHelper.ReadInt("Player.HardCurrency",     _hardCurrency);
        _softCurrency     = StorageHelper.ReadInt("Player.SoftCurrency",     _softCurrency);
        _gemsCurrency     = StorageHelper.ReadInt("Player.GemsCurrency",     _gemsCurrency);
        _trialPayPoints   = StorageHelper.ReadInt("Player.TrialPayPoints",   _trialPayPoints);
        _hcGift           = StorageHelper.ReadInt("Player.HCGift",           _hcGift);
        _energy           = StorageHelper.ReadInt("Player.Energy",           _energy);
        _extraEnergy      = StorageHelper.ReadInt("Player.ExtraEnergy",      _extraEnergy);
        _rateMeDone       = StorageHelper.ReadBool("Player.RateMeDone", _rateMeDone);
        _rateMeMissions   = StorageHelper.ReadXml<List<string>>("Player.RateMeMissions",     _rateMeMissions);
        _OTOMissions      = StorageHelper.ReadXml<List<string>>("Player.OTOMissions",     _OTOMissions);
        _LTODates         = StorageHelper.ReadXml<List<DateTime>>("Player.LTODates",       _LTODates);
        _cvaMissions      = StorageHelper.ReadXml<List<string>>("Player.CVAMissions",     _cvaMissions);
        _activeOffers     = StorageHelper.ReadXml<XmlDictionary<int, long>>("Player.ActiveOffers", _activeOffers);
        _obsoleteOffers   = StorageHelper.ReadXml<List<int>>("Player.ObsoleteOffers", _obsoleteOffers);
        _completedMissions = StorageHelper.ReadXml<List<int>>("Player.CompletedMissions", _completedMissions);

        // Refresh weapons                
        for(int i = 0; i < _playerWeaponDatas.Length; i++)
        {
            // A slot with no saved id falls back to the configured default weapon for that index,
            // or to an empty id beyond the default list; LoadWeapon then forces purchase and
            // equip.
            LoadWeapon(
                i, 
                StorageHelper.ReadString(PlayerHelper.Config.WeaponSaveIds[i], i < PlayerHelper.Config.DefaultWeapons.Length ? PlayerHelper.Config.DefaultWeapons[i] : string.Empty), 
                ref weaponPurchased
            );
        }

        // Refresh suits
        _suitPieces = StorageHelper.ReadXml<List<string>>("Player.SuitPieces", null);
        _equippedHelmetId = StorageHelper.ReadString("Player.EquippedHelmetId", string.Empty);
        _equippedHeadId   = StorageHelper.ReadString("Player.EquippedHeadId", string.Empty);
        _equippedChestId  = StorageHelper.ReadString("Player.EquippedChestId", string.Empty);
        _equippedLegsId   = StorageHelper.ReadString("Player.EquippedLegsId",   string.Empty); 

        // Refresh armors
        _armors = StorageHelper.ReadXml<XmlDictionary<string, int>>("Player.Armors", null);
        if(_armors == null)
        {
            _armors = new XmlDictionary<string, int>();
        }

        _currentArmorId = StorageHelper.ReadString("Player.CurrentArmorId", PlayerHelper.Config.DefaultArmorId);
        
        // Refresh airstrike
        XmlDictionary<PowerupAirStrike, int> airs = StorageHelper.ReadXml<XmlDictionary<PowerupAirStrike, int>>("Player.AirStrike", null);
        // An empty saved set does not replace the default air strike from Init.
        if (airs != null && airs.Count > 0)
            _airStrikes = airs;

        // Refresh energydrink
        _energyDrinks      = StorageHelper.ReadXml<XmlDictionary<PowerupEnergyDrink, int>>("Player.EnergyDrink", new XmlDictionary<PowerupEnergyDrink, int>(new PowerupEnergyDrink.EnergyDrinkEquialityCompared()));

        // Refresh damage boosts
        _damageBoost       = StorageHelper.ReadXml<XmlDictionary<PowerupExtraDamage, int>>("Player.DamageBoost", _damageBoost);

        // Refresh grenades
        _grenadesCount = StorageHelper.ReadInt("Player.GrenadesAmount", _grenadesCount);

        // Refresh medkints
        _medkitsCount = StorageHelper.ReadInt("Player.MedkitsAmount", _medkitsCount);

        // Refresh revives
        _revivesAmount = StorageHelper.ReadInt("Player.RevivesAmount", _revivesAmount);
        _campaignsUnlock = StorageHelper.ReadInt("Player.UnlockCampaignForMoneyAmount", _campaignsUnlock);

        // Refresh current region
        _currentRegion = StorageHelper.ReadInt("Player.CurrentRegion", _currentRegion.Get());

        // Refresh hints
        _showedHintChangeCover = StorageHelper.ReadBool("Player.ShowedHintChangeCover", _showedHintChangeCover);
        _showedHintChangeCover2 = StorageHelper.ReadBool("Player.ShowedHintChangeCover2", _showedHintChangeCover2);
        _showedHintUseMedKit = StorageHelper.ReadBool("Player.ShowedHintUseMedKit", _showedHintUseMedKit);
        _showedHintTankBazooka = StorageHelper.ReadBool("Player.ShowedHintTankBazooka", _showedHintTankBazooka);

        _isBureauUnlocked = StorageHelper.ReadBool("Player.UnlockBureau", false);
        
        _showedHintTankGrenade = StorageHelper.ReadBool("Player.ShowedHintTankGrenade", _showedHintTankGrenade);

        // Game options
        _sensitivity      = StorageHelper.ReadFloat("GameOptions.Sensitivity",      0.55f);
        // _sensitivity and _scopeSensitivity are static, so loading any PlayerData sets them for
        // every instance; 0.55 is used when nothing is saved.
        _scopeSensitivity = StorageHelper.ReadFloat("GameOptions.ScopeSensitivity", 0.55f);

        // GameAnalytics Data
        GameStatistic.SetValue("mission_name", StorageHelper.ReadString("Player.LastPlayedMissionID", "none"));
        GameStatistic.SetValue("kontagent_mission_id", StorageHelper.ReadInt("Player.LastPlayedKontagentMissionID", 0));

        // Tutorial Arrow Shows
        _tutorialArrowShowsNumber = StorageHelper.ReadInt("Player.TutorialArrowShowNumber", 0);
        _tutorialArrowGrenadeShowsNumber = StorageHelper.ReadInt("Player.TutorialArrowGrenadeShowNumber", 0);

        // Refresh last transactionID
        _lastIAPTransactionID = StorageHelper.ReadString("Player.LastIAPTransactionID", string.Empty);

        ZenmetorOnPlayerId = StorageHelper.ReadString("Player.ZenmetorOnPlayerId", string.Empty);        

        // Refresh CVA        
        _cvaIndex = StorageHelper.ReadInt("Player.CVAIDX", _cvaIndex);
        _cvaUnlockTime = StorageHelper.ReadLong("Player.CVAUT", _cvaUnlockTime);
        
        ////////////////////////////
        /// Features save
        if(weaponPurchased || featuresChanged)
        {
            // Flushes only when loading changed data: a weapon had to be purchased or the feature
            // check wrote values.
            StorageManagerCached.Flush();
        }
    }

    #endregion

    #region Options

    /// <summary>
    /// Static, so shared by every PlayerData instance.
    /// </summary>
    static float _sensitivity;
    static float _scopeSensitivity;

    public float Sensitivity
    {
        get
        {
            return _sensitivity;
        }

        set
        {
            // Clamped to 0..1: 1.4 is stored as 1 and -0.2 as 0. Written without a flush.
            _sensitivity = Mathf.Clamp01(value);
            StorageManagerCached.WriteCached("GameOptions.Sensitivity", _sensitivity);
        }
    }

    public float ScopeSensitivity
    {
        get
        {
            return _scopeSensitivity;
        }

        set
        {
            _scopeSensitivity = Mathf.Clamp01(value);
            StorageManagerCached.WriteCached("GameOptions.ScopeSensitivity", _scopeSensitivity);
        }
    }

    #endregion

    #region Stats

    /// <summary>
    /// Both stats ids are always empty.
    /// </summary>
    public string StatsTreeId  { get { return string.Empty; } }
    public string StatsEntityId { get { return string.Empty; } }

    #endregion

    #region Drop Box item reward

    /// <summary>
    /// Read from storage on each call; empty when nothing was recorded for the box.
    /// </summary>
    public string GetDroppedMysteryBoxItem(string mysteryBoxId)
    {
        string itemId = string.Empty;

        var mbIDToIIDs = StorageHelper.ReadXml<XmlDictionary<string, string>>("Player.DroppedItems", null);
        if(mbIDToIIDs != null && mbIDToIIDs.ContainsKey(mysteryBoxId))
        {
            itemId = mbIDToIIDs[mysteryBoxId];
        }        

        return itemId;
    }

    /// <summary>
    /// Overwrites any earlier item for the box and flushes.
    /// </summary>
    public void SetDroppedMysteryBoxItem(string mysteryBoxId, string itemId)
    {
        var mbIDToIIDs = StorageHelper.ReadXml<XmlDictionary<string, string>>("Player.DroppedItems", null);
        if(mbIDToIIDs == null)
        {
            mbIDToIIDs = new XmlDictionary<string, string>();
        }

        if(mbIDToIIDs.ContainsKey(mysteryBoxId))
        {
            mbIDToIIDs[mysteryBoxId] = itemId;
        }
        else
        {
            mbIDToIIDs.Add(mysteryBoxId, itemId);
        }

        StorageManagerCached.WriteCached("Player.DroppedItems", mbIDToIIDs);
        StorageManagerCached.Flush();
    }

    #endregion

    #region MysteryBox Spin

    /// <summary>
    /// 0 when the box has no saved count.
    /// </summary>
    public int GetMysteryBoxSpinCount(string mysteryBoxId)
    {
        int spinCount = 0;

        var mbIDToSpinCount = StorageHelper.ReadXml<XmlDictionary<string, int>>("Player.MysteryBoxs", null);
        if(mbIDToSpinCount != null && mbIDToSpinCount.ContainsKey(mysteryBoxId))
        {
            spinCount = mbIDToSpinCount[mysteryBoxId];
        }
        
        return spinCount;
    }

    /// <summary>
    /// Replaces the count, while AddMysteryBoxSpinCount adds to it, e.g. 2 plus 3 gives 5; both
    /// flush.
    /// </summary>
    public void SetMysteryBoxSpinCount(string mysteryBoxId, int count)
    {
        var mbIDToSpinCount = StorageHelper.ReadXml<XmlDictionary<string, int>>("Player.MysteryBoxs", null);
        if(mbIDToSpinCount == null)
        {
            mbIDToSpinCount = new XmlDictionary<string, int>();
        }

        if(mbIDToSpinCount.ContainsKey(mysteryBoxId))
        {
            mbIDToSpinCount[mysteryBoxId] = count;
        }
        else
        {
            mbIDToSpinCount.Add(mysteryBoxId, count);
        }

        StorageManagerCached.WriteCached("Player.MysteryBoxs", mbIDToSpinCount);
        StorageManagerCached.Flush();
    }

    public void AddMysteryBoxSpinCount(string mysteryBoxId, int count)
    {
        var mbIDToSpinCount = StorageHelper.ReadXml<XmlDictionary<string, int>>("Player.MysteryBoxs", null);
        if(mbIDToSpinCount == null)
        {
            mbIDToSpinCount = new XmlDictionary<string, int>();
        }

        if(mbIDToSpinCount.ContainsKey(mysteryBoxId))
        {            
            mbIDToSpinCount[mysteryBoxId] += count;
        }
        else
        {
            mbIDToSpinCount.Add(mysteryBoxId, count);
        }

        StorageManagerCached.WriteCached("Player.MysteryBoxs", mbIDToSpinCount);
        StorageManagerCached.Flush();
    }

    #endregion

    #region TutorialArrow

    int _tutorialArrowGrenadeShowsNumber = 0;
    public int TutorialArrowGrenadeShowNumber
    {
        get
        {
            return _tutorialArrowGrenadeShowsNumber;
        }
        set
        {
            // Values outside 0..MaxTutorialArrowShowsNumber are ignored, leaving the previous
            // count and storage untouched; both arrow counters follow this rule.
            if(value >= 0 && value <= PlayerHelper.Config.MaxTutorialArrowShowsNumber)
            {
                _tutorialArrowGrenadeShowsNumber = value;
                StorageManagerCached.WriteCached("Player.TutorialArrowGrenadeShowNumber", _tutorialArrowGrenadeShowsNumber);
            }
        }
    }

    int _tutorialArrowShowsNumber = 0;
    public int TutorialArrowShowNumber
    {
        get
        {
            return _tutorialArrowShowsNumber;
        }
        set
        {
            if(value >= 0 && value <= PlayerHelper.Config.MaxTutorialArrowShowsNumber)
            {
                _tutorialArrowShowsNumber = value;
                StorageManagerCached.WriteCached("Player.TutorialArrowShowNumber", _tutorialArrowShowsNumber);
            }
        }
    }

    #endregion
}
