using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zenmetor.Localization;
using UnityEngine;

/// <summary>
/// This entity is attached to the platinum shop items. It can be modified (upgraded),
/// equipped or bought.
/// </summary>
[XmlType("suitItem")]
public class SuitShopItem : CommonShopItem
{
	/// <summary>
	/// Gets the dependancies, all the assetbundlepacks that must be loaded for this item in order for it to
	/// show properly. (Model takes up x bundles to display its textures and icon)
	/// </summary>
	[NonSerialized]
	private IList<string> _cachedDependancies;
	
	/// <summary>
	/// For performance let's just run the packs check once and then cache a flag if they are available
	/// While in the shop the bundles are expected to stay loaded
	/// </summary>
	[NonSerialized]
	private bool _cachedArePacksReady;
	
	/// <summary>Gets the dependancies, all the assetbundlepacks that must be loaded for this item in order for it to show properly. 
	/// (Model takes up x bundles to display its textures and icon)
	/// </summary>
	public IList<string> GetDependancies()
	{
		// Computed once per item and kept for its lifetime, so a change to the pack mapping after
		// the first call is not seen.
		if(_cachedDependancies == null) 
		{
			_cachedDependancies = AssetBundlePacksProvider.GetAllPacksForEntity(id);
		}
		return _cachedDependancies;
	}
	
	/// Checks if all assetbundlepacks that must be loaded for this item in order for it to show properly are available.
	/// (Model takes up x bundles to display its textures and icon)
	public Boolean ArePacksReady() 
	{
		// Items with no model need no bundles and count as ready without asking the pack provider.
		if(String.IsNullOrEmpty(modelPath)) 
		{
			return true;
		}
		// Only a true result is cached; a false result asks the provider again on each call, so
		// the check stops once the packs are loaded.
		if (!_cachedArePacksReady)
		{
			_cachedArePacksReady = AssetBundlePacksProvider.ArePacksAlreadyLoaded(AssetBundlePacksProvider.GetPackUrlsForPacks(GetDependancies()));
		}
		return _cachedArePacksReady;
	}

	/// <summary>
	/// Model ID. When player equips this suit this model will appear in game.
	/// </summary>
	[XmlAttribute("outfitId")]
	public string outfitId;

	/// <summary>
	/// It which book the description for this item is stored and the key to the entry.
	/// Example: item_helmet_1$desc12
	/// </summary>
	[XmlAttribute("descriptionId")]
	public string descriptionId;

	/// <summary>
	/// Gets or sets the type of the suit.
	/// </summary>
	/// <value>The type of the suit.</value>
	[XmlAttribute("pieceType")]
	public SuitPieceType? _pieceType;
	
	/// Gets or sets the type of the suit.
	public SuitPieceType pieceType
	{
		get
		{
			// A missing pieceType attribute makes the item an outfit, which changes how Give,
			// Equip and IsEquipped treat it.
			return _pieceType ?? SuitPieceType.OUTFIT;	
		} 
	}
	
	/// <summary>
	/// Gets or sets the path of the model for this piece.
	/// </summary>
	/// <value>The path to the model.</value>
	[XmlAttribute("modelPath")]
	public string modelPath;

	/// <summary>
	/// Gets or sets the path to the icon representing this suit piece.
	/// </summary>
	/// <value>The path to the icon.</value>
	[XmlAttribute("iconPath")]
	public string iconPath;

	/// <summary>
	/// Gets or sets the type of the attribute.
	/// </summary>
	/// <value>The type of the attribute.</value>
	[XmlAttribute("attributeType1")]
	public SuitAttributeType? _attributeType1;
	
	/// Gets or sets the type of the attribute type 1.
	public SuitAttributeType attributeType1
	{
		get
		{
			// A missing attribute type reads as DAMAGE_BONUS, and a missing value reads as 0, so
			// an absent attribute shows as "DAMAGE + 0%".
			return	_attributeType1 ?? SuitAttributeType.DAMAGE_BONUS;
		}
	}
	
	/// <summary>
	/// Gets or sets the value of the attribute.
	/// </summary>
	/// <value>The value of the attribute.</value>
	[XmlAttribute("attributeValue1")]
	public int? _attributeValue1;
	/// <summary>
	/// Gets or sets the value of the attribute type 1.
	/// </summary>
	public int attributeValue1
	{
		get
		{
			return _attributeValue1 ?? 0;
		}
	}
	
	/// <summary>
	/// Gets or sets the type of the attribute.
	/// </summary>
	/// <value>The type of the attribute.</value>
	[XmlAttribute("attributeType2")]
	public SuitAttributeType? _attributeType2;
	
	/// Gets or sets the type of the attribute type 2.
	public SuitAttributeType attributeType2
	{
		get
		{
			return	_attributeType2 ?? SuitAttributeType.DAMAGE_BONUS;
		}
	}
	
	/// <summary>
	/// Gets or sets the value of the attribute.
	/// </summary>
	/// <value>The value of the attribute.</value>
	[XmlAttribute("attributeValue2")]
	public int? _attributeValue2;
	

	
	/// <summary>
	/// Gets or sets the value of the attribute type 2.
	/// </summary>
	public int attributeValue2
	{
		get
		{
			return _attributeValue2 ?? 0;
		}
	}
	
	/// <summary>
	/// Gets or sets the suit flag id.
	/// </summary>
	/// <value>The flag id.</value>
	[XmlAttribute("flagId")]
	public string flagId;
	/// <summary>
	/// Override for upgrade button
	/// </summary>
	[XmlAttribute("indirectPurchaseID")]
	public string indirectPurchaseID;
	
	/// <summary>
	/// Cached suitFlag object
	/// </summary>
	[NonSerialized]
	private SuitFlag _suitFlag;
	
	/// <summary>
	/// Path to the prefab for this item in the game's loader
	/// </summary>
	public override string GetShopPrefabPath() 
	{
		return "SuitShopItemPlate";
	}
	
	/// <summary>
	/// Name of the items is stored as a LocalizationString
	/// </summary>
	public override string name 
	{
		get 
		{
			return Zenmetor.Localization.Strings.GetString(this.nameId);
		}
	}
	
	/// <summary>
	/// Override this item's properties with given item
	/// </summary>
	public override void Override(ShopConfigItem other) 
	{
		// Override BaseShopItem properties
		base.Override(other);
		
		// The copy runs from this item into other, so other must be a SuitShopItem; any other type
		// gives a null here and the next line throws.
		SuitShopItem otherShopItem = other as SuitShopItem;
		
		// Override SuitShopItem properties
		BaseShopItem.OverrideValue<string>(ref otherShopItem.outfitId, this.outfitId);
		BaseShopItem.OverrideValue<string>(ref otherShopItem.descriptionId, this.descriptionId);
		BaseShopItem.OverrideValue<string>(ref otherShopItem.modelPath, this.modelPath);
		BaseShopItem.OverrideValue<string>(ref otherShopItem.iconPath, this.iconPath);
		// The nullable backing fields are copied rather than the properties, so an unset value
		// stays unset in the copy and keeps its default.
		BaseShopItem.OverrideValue<SuitPieceType>(ref otherShopItem._pieceType, this._pieceType);
		BaseShopItem.OverrideValue<SuitAttributeType>(ref otherShopItem._attributeType1, this._attributeType1);
		BaseShopItem.OverrideValue<int>(ref otherShopItem._attributeValue1, this._attributeValue1);
		BaseShopItem.OverrideValue<SuitAttributeType>(ref otherShopItem._attributeType2, this._attributeType2);
		BaseShopItem.OverrideValue<int>(ref otherShopItem._attributeValue2, this._attributeValue2);
		BaseShopItem.OverrideValue<string>(ref otherShopItem.flagId, this.flagId);
		
		BaseShopItem.OverrideValue<string>(ref otherShopItem.indirectPurchaseID, this.indirectPurchaseID);		
	}
	
	/// <summary>
	/// Clone this suit item
	/// </summary>
	public override ShopConfigItem Clone() 
	{
		
		// A clone is a blank item filled through Override, so any field Override skips is lost in
		// the clone, including the cached packs and flag.
		ShopConfigItem newSuit = new SuitShopItem() as ShopConfigItem;
		
		this.Override(newSuit);
		
		return newSuit;
	}
	
	public override Boolean readyToShow 
	{
		get 
		{
			// An owned item is always shown, even when the base rules would hide it.
			return IsBought() ? true : base.readyToShow;
		}
	}
	
	/// Method that "gives" this item to the player.
	/// If operation is successful the item becomes inactive 
	/// and its locked properties shows lock sign on the button
	/// Unlocked in inventory? Gives suit from/to inventory
	public override void Give() 
	{
		SuitShopItem old = null;
		
		// An outfit does not take a slot here; it gives each piece whose outfitId equals this id,
		// and each piece then fills its own slot.
		switch(pieceType) {
		case SuitPieceType.HELMET :
			old = MainSingleton.PlayerData.EquippedHelmet;
			MainSingleton.PlayerData.EquippedHelmet = this;
			break;
		case SuitPieceType.HEAD :
			old = MainSingleton.PlayerData.EquippedHead;
			MainSingleton.PlayerData.EquippedHead = this;
			break;
		case SuitPieceType.CHEST :
			old = MainSingleton.PlayerData.EquippedChest;
			MainSingleton.PlayerData.EquippedChest = this;
			break;
		case SuitPieceType.LEGS :			
			old = MainSingleton.PlayerData.EquippedLegs;
			MainSingleton.PlayerData.EquippedLegs = this;
			break;
		case SuitPieceType.OUTFIT :
			old = MainSingleton.PlayerData.EquippedOutfit;
			List<SuitShopItem> parts = MainSingleton.ShopData.ShopConfig.GetItemsByType<SuitShopItem>();
			foreach (SuitShopItem part in parts) {
				// Pieces are matched by outfitId against the outfit's own id, so a piece belongs
				// to at most one outfit.
				if(part.pieceType != SuitPieceType.OUTFIT && part.outfitId == this.id) {
					part.Give ();
				}
			}
			break;
		}
		
		// If this piece isn't an outfit itself - check other pieces to see if we've collected a belated outfit
		if(pieceType != SuitPieceType.OUTFIT) {
			GameAnalytics.ReceiveItem(this);
			if(MainSingleton.PlayerData.IsOutfitComplete(this)) 
			{
				SuitShopItem outfit = MainSingleton.ShopData.ShopConfig.FindItemById(this.outfitId) as SuitShopItem;
				if(outfit != null) 
				{
					GameAnalytics.ReceiveItem(outfit);
				}
			}
		}
		RefreshState();
		
		// The item that was replaced refreshes too, so its plate no longer shows as equipped.
		if(old != null) 
		{
			old.RefreshState();
		}
		
		// Check if we've collected a full armor and let AchievementsManager know about it.
		SuitShopItem outfitShopItem = MainSingleton.ShopData.ShopConfig.FindItemById(this.outfitId) as SuitShopItem;
		if(outfitShopItem != null) 
		{
			// check if the full outfit was bought.
			if(outfitShopItem.IsPurchased()) 
			{
				AchievementsManager.CollectFullArmor();
			}
		}
	}
	
	/// <summary>
	/// Get the description of this item
	/// </summary>
	public override string GetShopDescription() 
	{
		return Zenmetor.Localization.Strings.GetString(this.descriptionId);
	}
	
	/// <summary>
	/// Equips this suit item. Outfits will equip their parts as well.
	/// </summary>
	public override void Equip() 
	{
		// Items the player does not own are ignored without any message.
		if(MainSingleton.PlayerData.IsOwned(this)) 
		{		
			SuitShopItem old = null;
			switch(pieceType) {
			case SuitPieceType.HELMET :
				old = MainSingleton.PlayerData.EquippedHelmet;
				MainSingleton.PlayerData.EquippedHelmet = this;
				break;
			case SuitPieceType.HEAD :
				old = MainSingleton.PlayerData.EquippedHead;
				MainSingleton.PlayerData.EquippedHead = this;
				break;
			case SuitPieceType.CHEST :
				old = MainSingleton.PlayerData.EquippedChest;
				MainSingleton.PlayerData.EquippedChest = this;
				break;
			case SuitPieceType.LEGS :
				old = MainSingleton.PlayerData.EquippedLegs;
				MainSingleton.PlayerData.EquippedLegs = this;
				break;
			case SuitPieceType.OUTFIT :
				old = MainSingleton.PlayerData.EquippedOutfit;
				List<SuitShopItem> parts = MainSingleton.ShopData.ShopConfig.GetItemsByType<SuitShopItem>();
				foreach (SuitShopItem part in parts) 
				{
					if(part.pieceType != SuitPieceType.OUTFIT && part.outfitId == this.id) 
					{
						part.Equip();
					}
				}
				break;
			}
			
			RefreshState();
			
			if(old != null) 
			{
				old.RefreshState();
			}
		}
	}
	
	public void OnEquipStateChanged() 
	{
		onStateChange();
	}
	
	/// <summary>
	/// Method returns whether the suit is purchased or not
	/// </summary>
	public virtual Boolean IsPurchased() 
	{
		return IsBought();
	}
	
	/// <summary>
	/// Does player have this item equipped?
	/// Checks the proper slot player has equipped already
	/// </summary>
	public override Boolean IsEquipped() 
	{
		switch(pieceType) 
		{
		case SuitPieceType.HELMET :
			// These slots are read without a null check, so a slot with nothing in it throws; only
			// the outfit slot may be empty.
			return MainSingleton.PlayerData.EquippedHelmet.id == this.id;
		case SuitPieceType.HEAD :
			return MainSingleton.PlayerData.EquippedHead.id == this.id;
		case SuitPieceType.CHEST :
			return MainSingleton.PlayerData.EquippedChest.id == this.id;
		case SuitPieceType.LEGS :
			return MainSingleton.PlayerData.EquippedLegs.id == this.id;
		case SuitPieceType.OUTFIT :
			return (MainSingleton.PlayerData.EquippedOutfit != null) ? MainSingleton.PlayerData.EquippedOutfit.id == this.id : false;
		}
		return false;
	}
	
	/// <summary>
	/// Is this suit already bought?
	/// </summary>
	public override Boolean IsBought() 
	{
		return MainSingleton.PlayerData.IsOwned(this);
	}
	
	/// <summary>
	/// Can this suit be bought?
	/// </summary>
	public override Boolean CanBeBought() 
	{
		return !IsBought();
	}
	
	/// <summary>
	/// Can this suit be equipped?
	/// </summary>
	public override Boolean CanBeEquipped() 
	{
		return IsBought() && !IsEquipped();
	}
	
	public override Boolean CanBeUpgraded() {
		return false;
	}

	public void PurchaseForSecondPrice() {
		//Nothing to order
	}
	
	public override void RefreshState() 
	{
		onStateChange();
	}
	
	public override void Check() 
	{
	}
	
	public override void SetupShopPlate(BaseShopItemPlate plate_) 
	{
		base.SetupShopPlate(plate_);
		
	}
	
	/// <summary>
	/// Gets the suit flag.
	/// </summary>
	public SuitFlag SuitFlag
	{
		get 
		{
			if(_suitFlag == null) 
			{
				_suitFlag = SuitFlagHelper.Config.items.Find( f => f.id == this.flagId );
			}
			return _suitFlag;
		}
	}
	
	/// <summary>
	/// Gets the type of the suit piece attribute.
	/// Returns the attributetypes based on the int given. 0 index is type 1, any other index is type 2.
	/// </summary>
	/// <returns>The suit piece attribute type.</returns>
	public SuitAttributeType GetSuitPieceAttributeType(int attributeId)
	{
		// Any index other than 0, including negatives, maps to the second attribute.
		switch(attributeId)
		{
		case 0:
			return attributeType1;
		default:
			return attributeType2;
		}
	}
	
	/// <summary>
	/// Gets the value of a particular attribute.
	/// Returns the value based on the int given. 0 index is type 1, any other index is type 2.
	/// </summary>
	/// <returns>The suit piece attribute value.</returns>
	public int GetSuitPieceAttributeValue(int attributeId)
	{
		switch(attributeId)
		{
		case 0:
			return attributeValue1;
		default:
			return attributeValue2;
		}
	}
	
	/// <summary>
	/// Gets the suit piece attribute desc.
	/// </summary>
	/// <returns>The suit piece attribute desc.</returns>
	/// <param name="attributeId">Attribute index.</param>
	public string GetSuitPieceAttributeDesc(int attributeId)
	{
		SuitAttributeType attributeType = GetSuitPieceAttributeType(attributeId);
		
		// The text is formatted in this code, not looked up by key; a type with no case here gives
		// an empty string.
		switch (attributeType)
		{
		case SuitAttributeType.ENERGY_MAX:	
			return Strings.GetStringFormat("MAX ENERGY + {0}", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.ENERGY_REGEN_PERIOD:
			// Regeneration period shows as a minus because a shorter period means faster
			// regeneration.
			return Strings.GetStringFormat("ENERGY REGENERATION - {0}", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.HEALTH_MAX:
			return Strings.GetStringFormat("MAX HEALTH + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.DAMAGE_REDUCTION:
			return Strings.GetStringFormat("ARMOR + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.DAMAGE_BONUS:
			return Strings.GetStringFormat("DAMAGE + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.DAMAGE_BONUS_1:
			return Strings.GetStringFormat("DAMAGE TO HUMANS + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.DAMAGE_BONUS_2:
			return Strings.GetStringFormat("DAMAGE TO VEHICLES + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.RATE_OF_FIRE_BONUS:
			return Strings.GetStringFormat("WEAPON RATE OF FIRE + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.SC_BONUS:
			return Strings.GetStringFormat("WARCASH BONUS + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.HC_BONUS:
			return Strings.GetStringFormat("GOLD BONUS + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.GC_BONUS:
			return Strings.GetStringFormat("GEMS BONUS + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.GRENADE_DAMAGE:
			return Strings.GetStringFormat("GRENADE DAMAGE + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.GRENADE_RADIUS:
			return Strings.GetStringFormat("GRENADE RADIUS + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.HEALTH_REGEN_RATE:
			return Strings.GetStringFormat("HEALTH REGENERATION + {0}", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.FLAMETHROWER_IMMOLATION_CHANCE:
			return Strings.GetStringFormat("FLAMETHROWER IMMOLATION CHANCE + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.FLAMETHROWER_IMMOLATION_DURATION:
			return Strings.GetStringFormat("FLAMETHROWER IMMOLATION DURATION + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.DAMAGE_REDUCTION_RIFLE:
			return Strings.GetStringFormat("RIFLE DAMAGE RESISTANCE + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.DAMAGE_REDUCTION_MG:
			return Strings.GetStringFormat("MG DAMAGE RESISTANCE + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.DAMAGE_REDUCTION_TANK:
			return Strings.GetStringFormat("TANK DAMAGE RESISTANCE + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.DAMAGE_REDUCTION_GRENADE:
			return Strings.GetStringFormat("GRENADE DAMAGE RESISTANCE + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.BAZOOKA_RADIUS: 
			return Strings.GetStringFormat("BAZOOKA RADIUS + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.BAZOOKA_DAMAGE:
			return Strings.GetStringFormat("BAZOOKA DAMAGE + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.SMG_ACCURACY:
			return Strings.GetStringFormat("SMG ACCURACY + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.SMG_RECOIL:
			return Strings.GetStringFormat("SMG RECOIL - {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.RIFLE_ACCURACY:
			return Strings.GetStringFormat("RIFLE ACCURACY + {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.RIFLE_RECOIL:
			return Strings.GetStringFormat("RIFLE RECOIL - {0}%", GetSuitPieceAttributeValue(attributeId));
		case SuitAttributeType.TIMER_BONUS:
			return Strings.GetStringFormat("MISSION TIME BONUS + {0}%", GetSuitPieceAttributeValue(attributeId));
		}
		
		return string.Empty;
	}

    public override string ItemCategoryForAnalytics {
        get {
            return "armor";
        }
    }
}
