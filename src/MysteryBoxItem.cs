/*
 * Shows one mystery box reward as a UI tile. The Init overloads set the name, the power, region
 * and flag widgets, the backgrounds and the item image according to the reward kind. The mission
 * overload looks the reward up in the shop config. The part overload stores itemData, which
 * ReciveReward and PlayAnimation read later. ReciveReward saves and reports the reward once until
 * Reset. Animate runs a coroutine that drives a LuckyWheelRewardAnimation and holds it at its
 * apogee until AllowToCompleteAnimation is called, and IsRewardReceived stays false while that
 * animation runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MysteryBoxItem : NUIElement
{
	public GameObject FeaturedFx;

	public GameObject RewardFx;

	public GameObject SoftCurrencyRewardFx;

	/// <summary>
	/// Child widgets are found by path in Awake. selectedBackground uses TryGetComponent and may
	/// stay null, so every use of it is null-checked.
	/// </summary>
	private UISprite commonBackground;

	private UISprite featuredBackground;

	private UISprite selectedBackground;

	private UILabel itemName;

	private UILabel itemPower;

	private UILabel itemRegion;

	private UISprite itemPowerIcon;

	private UITexture itemRegionBG;

	private UITexture itemFlagFrame;

	/// <summary>
	/// Set by ReciveReward so the reward is saved and reported at most once, and cleared only by
	/// Reset.
	/// </summary>
	private bool _isRewardReceived;

	private RegionFlagLoader _flagLoader;

	/// <summary>
	/// True from Animate until PlayAnimation finishes, and IsRewardReceived reports false in that
	/// time.
	/// </summary>
	private bool _animationIsPlaying;

	/// <summary>
	/// Lets the animation run past its apogee. Animate clears it and AllowToCompleteAnimation sets
	/// it.
	/// </summary>
	private bool _allowToCompleteAnimation;

	/// <summary>
	/// Set only by the MysteryBoxPartShopItem overload and cleared by the CommonShopItem overload.
	/// ReciveReward dereferences it, so a part-based Init must come before it.
	/// </summary>
	public MysteryBoxPartShopItem itemData { get; set; }

	/// <summary>
	/// Looks the component up by path on every access instead of caching it.
	/// </summary>
	public ShopItemImage shopItemImage
	{
		get
		{
			ShopItemImage shopItemImage = null;
			GetComponent(ref shopItemImage, "Local/Panel2/ShopItemImage");
			return shopItemImage;
		}
	}

	private void Awake()
	{
		GetComponent(ref commonBackground, "Local/Panel1/CommonBackground");
		GetComponent(ref featuredBackground, "Local/Panel1/FeaturedBackground");
		TryGetComponent(ref selectedBackground, "Local/Panel1/SelectedBackground");
		GetComponent(ref itemName, "Local/Panel1/Name");
		GetComponent(ref itemPower, "Local/Panel1/Power");
		GetComponent(ref itemPowerIcon, "Local/Panel1/PowerIcon");
		GetComponent(ref itemRegion, "Local/Panel1/Region");
		GetComponent(ref itemRegionBG, "Local/Panel1/RegionBackground");
		GetComponent(ref itemFlagFrame, "Local/Panel1/FlagFrame");
	}

	private void Update()
	{
	}

	/// <summary>
	/// Releases the flag loader started by the last weapon or suit Init, if there was one.
	/// </summary>
	private void OnDestroy()
	{
		RegionFlagLoader.UnHandleLoader(ref _flagLoader);
	}

	/// <summary>
	/// Callback handed to RegionFlagLoader. It puts the loaded texture on the region background,
	/// which it finds again by path.
	/// </summary>
	private void SetRegionFlag(Texture flag)
	{
		UITexture itemRegionBG = null;
		GetComponent(ref itemRegionBG, "Local/Panel1/RegionBackground");
		itemRegionBG.mainTexture = flag;
	}

	/// <summary>
	/// If the reward id names a mystery box with parts, the parts are sorted and idx picks one, and
	/// an idx at or past the count falls back to index 0. Example: A (featured, weight 5), B
	/// (weight 2) and C (weight 9) sort to A, B, C, so idx 1 shows B and idx 7 shows A. Any other
	/// item goes to the CommonShopItem overload. With no id, a part is built from the mission's
	/// reward amount and type.
	/// </summary>
	public void Init(MissionData missionData, int idx, bool useMysteryBoxName)
	{
		if(!string.IsNullOrEmpty(missionData.RewardItemId))
		{
			CommonShopItem commonShopItem = MainSingleton.ShopData.ShopConfig.FindItemById(missionData.RewardItemId) as CommonShopItem;
			if(commonShopItem is MysteryBoxShopItem && (commonShopItem as MysteryBoxShopItem).Parts.Count > 0)
			{
				// Sorts a copy, so the box's own Parts list keeps its order.
				List<MysteryBoxPartShopItem> parts = new List<MysteryBoxPartShopItem>((commonShopItem as MysteryBoxShopItem).Parts);
				// Puts featured parts first, then lower reward weight first.
				parts.Sort((MysteryBoxPartShopItem x, MysteryBoxPartShopItem y) => x.featured.GetValueOrDefault() != y.featured.GetValueOrDefault() ? (x.featured.GetValueOrDefault() ? (-1) : 1) : x.rewardWeight.CompareTo(y.rewardWeight));
				MysteryBoxPartShopItem part = parts[(idx < parts.Count) ? idx : 0];
				Init(part, true, false);
				if(useMysteryBoxName)
				{
					// Runs after Init so the box's name replaces the part's reward name.
					itemName.text = commonShopItem.name;
				}
			}
			else
			{
				// The cast yields null for an unknown id or a non-CommonShopItem, and that
				// overload then returns without changes.
				Init(commonShopItem, true, false);
			}
		}
		else
		{
			MysteryBoxPartShopItem rewardPart = new MysteryBoxPartShopItem
			{
				rewardAmount = missionData.GetRewardAmount(),
				rewardType = missionData.GetRewardType()
			};
			Init(rewardPart, true, false);
		}
	}

	/// <summary>
	/// Sets widget visibility by item type; any other type keeps the visibility it had before. This
	/// overload always shows the featured background and hides the common one, whatever the item
	/// is.
	/// </summary>
	public void Init(CommonShopItem commonShopItem, bool initImage, bool reuseImage)
	{
		if(commonShopItem == null)
		{
			return;
		}
		// This overload has no part, so any earlier part data is dropped.
		itemData = null;
		if(commonShopItem is WeaponShopItem || commonShopItem is PackShopItem)
		{
			itemPower.gameObject.SetActive(true);
			itemRegion.gameObject.SetActive(true);
			itemPowerIcon.gameObject.SetActive(true);
			itemRegionBG.gameObject.SetActive(true);
			itemFlagFrame.gameObject.SetActive(commonShopItem is WeaponShopItem && (commonShopItem as WeaponShopItem).goldenBorder);
		}
		else if(commonShopItem is SuitShopItem)
		{
			itemPower.gameObject.SetActive(false);
			itemRegion.gameObject.SetActive(false);
			itemPowerIcon.gameObject.SetActive(false);
			itemRegionBG.gameObject.SetActive(true);
			itemFlagFrame.gameObject.SetActive(false);
		}
		else if(commonShopItem is ConsumableShopItem)
		{
			itemPower.gameObject.SetActive(false);
			itemRegion.gameObject.SetActive(false);
			itemPowerIcon.gameObject.SetActive(false);
			itemRegionBG.gameObject.SetActive(false);
			itemFlagFrame.gameObject.SetActive(false);
		}
		itemName.text = commonShopItem.name;
		if(GetComponent<UIPanel>())
		{
			UnityEngine.Object.Destroy(GetComponent<UIPanel>());
		}
		// reuseImage takes priority over initImage. Without either flag, the image is rebuilt only
		// when it already has a render texture.
		if(reuseImage)
		{
			shopItemImage.Reuse();
		}
		else if(initImage || shopItemImage.hasRenderTexture)
		{
			if(commonShopItem is ConsumableShopItem)
			{
				shopItemImage.Init((ShopConfigItem)commonShopItem);
			}
			else if(commonShopItem is WeaponShopItem)
			{
				WeaponShopItem weaponShopItem = commonShopItem as WeaponShopItem;
				if(weaponShopItem != null)
				{
					shopItemImage.Init(weaponShopItem, false, false, false);
					PlayerWeaponData weaponById = Singleton<WeaponManager>.Instance.GetWeaponById(weaponShopItem.id);
					if(weaponById != null)
					{
						int firstRegionFromZero = weaponById.FirstRegionFromZero;
						int lastRegionFromZero = weaponById.LastRegionFromZero;
						// Regions are shown 1-based: first 0 and last 0 gives R1, and first 1 and
						// last 3 gives R2-4.
						itemRegion.text = "R" + ((firstRegionFromZero == lastRegionFromZero) ? (firstRegionFromZero + 1).ToString() : ((firstRegionFromZero + 1).ToString() + "-" + (lastRegionFromZero + 1)));
					}
					else
					{
						itemRegion.text = string.Empty;
					}
					if(weaponById != null)
					{
						// The loader calls SetRegionFlag when the flag arrives. An earlier Init's
						// loader is released first; the last is released in OnDestroy.
						RegionFlagLoader.UnHandleLoader(ref _flagLoader);
						_flagLoader = new RegionFlagLoader(SetRegionFlag, weaponById.Flag);
					}
					itemPower.text = weaponShopItem.formattedPower;
					// Shader and placement are fixed per item kind, and the suit branch uses its
					// own values.
					itemRegionBG.shader = Shader.Find("Unlit/Transparent Colored");
					itemRegionBG.transform.localPosition = new Vector3(99.00238f, -153.7831f, -4.999926f);
					itemRegionBG.transform.localScale = new Vector3(72f, 50.25f, 0f);
				}
			}
			else if(commonShopItem is SuitShopItem)
			{
				SuitShopItem suitShopItem = commonShopItem as SuitShopItem;
				if(suitShopItem != null)
				{
					shopItemImage.InitWithPlayerRoot(suitShopItem, false);
					RegionFlagLoader.UnHandleLoader(ref _flagLoader);
					_flagLoader = new RegionFlagLoader(SetRegionFlag, suitShopItem.SuitFlag);
					itemRegionBG.shader = Shader.Find("Unlit/Transparent Colored");
					itemRegionBG.transform.localPosition = new Vector3(87f, -175f, -4.999926f);
					itemRegionBG.transform.localScale = new Vector3(97f, 94f, 0f);
				}
			}
		}
		commonBackground.gameObject.SetActive(false);
		featuredBackground.gameObject.SetActive(true);
		if(selectedBackground != null)
		{
			selectedBackground.gameObject.SetActive(false);
		}
	}

	public void Init(MysteryBoxPartShopItem mysteryBoxPartShopItem, bool initImage, bool reuseImage)
	{
		if(mysteryBoxPartShopItem == null)
		{
			return;
		}
		itemData = mysteryBoxPartShopItem;
		Init(mysteryBoxPartShopItem.RewardType, mysteryBoxPartShopItem.RewardId, mysteryBoxPartShopItem.RewardName, mysteryBoxPartShopItem.IsFeatured(), initImage, reuseImage);
	}

	/// <summary>
	/// The first switch sets widget visibility from rewardType, and any type not listed keeps its
	/// previous visibility. The second switch runs only when the image is reused or built. It loads
	/// the art and fills the power, region and flag from the shop entry found by rewardId, and an
	/// unknown id leaves them untouched.
	/// </summary>
	public void Init(RewardType rewardType, string rewardId, string rewardName, bool isFeatured, bool initImage, bool reuseImage)
	{
		switch(rewardType)
		{
		case RewardType.SC:
		case RewardType.HC:
		case RewardType.GC:
		case RewardType.CONSUMABLE:
			itemPower.gameObject.SetActive(false);
			itemRegion.gameObject.SetActive(false);
			itemPowerIcon.gameObject.SetActive(false);
			itemRegionBG.gameObject.SetActive(false);
			itemFlagFrame.gameObject.SetActive(false);
			break;
		case RewardType.WEAPON:
		case RewardType.PACK:
			itemPower.gameObject.SetActive(true);
			itemRegion.gameObject.SetActive(true);
			itemPowerIcon.gameObject.SetActive(true);
			itemRegionBG.gameObject.SetActive(true);
			itemFlagFrame.gameObject.SetActive(true);
			break;
		case RewardType.SUIT:
			itemPower.gameObject.SetActive(false);
			itemRegion.gameObject.SetActive(false);
			itemPowerIcon.gameObject.SetActive(false);
			itemRegionBG.gameObject.SetActive(true);
			itemFlagFrame.gameObject.SetActive(false);
			break;
		}
		itemName.text = rewardName;
		if(GetComponent<UIPanel>())
		{
			UnityEngine.Object.Destroy(GetComponent<UIPanel>());
		}
		if(reuseImage)
		{
			shopItemImage.Reuse();
		}
		else if(initImage || shopItemImage.hasRenderTexture)
		{
			switch(rewardType)
			{
			case RewardType.SC:
			case RewardType.HC:
			case RewardType.GC:
				// Currency rewards need no shop entry, so the image is built from the type alone.
				shopItemImage.Init(rewardType, 0.8f, false, false);
				break;
			case RewardType.CONSUMABLE:
			{
				ShopConfigItem shopConfigItem = MainSingleton.ShopData.ShopConfig.FindItemById(rewardId);
				if(shopConfigItem != null)
				{
					shopItemImage.Init(shopConfigItem);
				}
				ConsumableShopItem consumableShopItem = shopConfigItem as ConsumableShopItem;
				if(consumableShopItem != null)
				{
					// Reuses the power label for the count (count 3 shows "3X"), overriding the
					// hidden state set by the first switch.
					itemPower.gameObject.SetActive(true);
					itemPower.text = consumableShopItem.count + "X";
				}
				break;
			}
			case RewardType.WEAPON:
			{
				ShopConfigItem shopConfigItem = MainSingleton.ShopData.ShopConfig.FindItemById(rewardId);
				if(shopConfigItem != null)
				{
					WeaponShopItem weaponShopItem = shopConfigItem as WeaponShopItem;
					if(weaponShopItem != null)
					{
						shopItemImage.Init(weaponShopItem, false, false, false);
						PlayerWeaponData weaponById = Singleton<WeaponManager>.Instance.GetWeaponById(weaponShopItem.id);
						if(weaponById != null)
						{
							int firstRegionFromZero = weaponById.FirstRegionFromZero;
							int lastRegionFromZero = weaponById.LastRegionFromZero;
							itemRegion.text = "R" + ((firstRegionFromZero == lastRegionFromZero) ? (firstRegionFromZero + 1).ToString() : ((firstRegionFromZero + 1).ToString() + "-" + (lastRegionFromZero + 1)));
						}
						else
						{
							itemRegion.text = string.Empty;
						}
						if(weaponById != null)
						{
							RegionFlagLoader.UnHandleLoader(ref _flagLoader);
							_flagLoader = new RegionFlagLoader(SetRegionFlag, weaponById.Flag);
						}
						itemPower.text = weaponShopItem.formattedPower;
						itemRegionBG.shader = Shader.Find("Unlit/Transparent Colored");
						itemRegionBG.transform.localPosition = new Vector3(99.00238f, -153.7831f, -4.999926f);
						itemRegionBG.transform.localScale = new Vector3(72f, 50.25f, 0f);
					}
				}
				break;
			}
			case RewardType.SUIT:
			{
				ShopConfigItem shopConfigItem = MainSingleton.ShopData.ShopConfig.FindItemById(rewardId);
				if(shopConfigItem != null)
				{
					SuitShopItem suitShopItem = shopConfigItem as SuitShopItem;
					if(suitShopItem != null)
					{
						shopItemImage.InitWithPlayerRoot(suitShopItem, false);
						RegionFlagLoader.UnHandleLoader(ref _flagLoader);
						_flagLoader = new RegionFlagLoader(SetRegionFlag, suitShopItem.SuitFlag);
						itemRegionBG.shader = Shader.Find("Unlit/Transparent Colored");
						itemRegionBG.transform.localPosition = new Vector3(87f, -175f, -4.999926f);
						itemRegionBG.transform.localScale = new Vector3(97f, 94f, 0f);
					}
				}
				break;
			}
			}
		}
		// Unlike the CommonShopItem overload, this one picks the background from the featured
		// flag.
		commonBackground.gameObject.SetActive(!isFeatured);
		featuredBackground.gameObject.SetActive(isFeatured);
		if(selectedBackground != null)
		{
			selectedBackground.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Has an effect only when the prefab has a selected background. That background is shown,
	/// tinted, over both others.
	/// </summary>
	public void SelectBackground()
	{
		if(selectedBackground != null)
		{
			selectedBackground.gameObject.SetActive(true);
			selectedBackground.color = new Color(0.34901962f, 0.7176471f, 1f);
			commonBackground.gameObject.SetActive(false);
			featuredBackground.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Like SelectBackground, but the tint is gray with every channel, alpha included, halved.
	/// </summary>
	public void DisableBackground()
	{
		if(selectedBackground != null)
		{
			selectedBackground.gameObject.SetActive(true);
			selectedBackground.color = Color.gray / 2f;
			commonBackground.gameObject.SetActive(false);
			featuredBackground.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Lets ReciveReward run again, and leaves the animation state as it is.
	/// </summary>
	public void Reset()
	{
		_isRewardReceived = false;
	}

	/// <summary>
	/// Callers waiting on this also wait until PlayAnimation finishes.
	/// </summary>
	public bool IsRewardReceived()
	{
		return _isRewardReceived && !_animationIsPlaying;
	}

	/// <summary>
	/// Later calls return early until Reset. The analytics label is RewardId if set, else the
	/// reward type name, else the part's id.
	/// </summary>
	public void ReciveReward()
	{
		if(_isRewardReceived)
		{
			return;
		}
		_isRewardReceived = true;
		string str = itemData.id;
		if(!string.IsNullOrEmpty(itemData.RewardId))
		{
			str = itemData.RewardId;
		}
		else if(itemData.rewardType.HasValue)
		{
			str = itemData.rewardType.Value.ToString();
		}
		GameAnalytics.RecievedMysteryBoxReward(itemData.boxId, str, itemData.RewardAmount);
		RewardHelper.SaveReward(itemData);
	}

	/// <summary>
	/// Clears the completion gate first, so each run holds at the apogee until
	/// AllowToCompleteAnimation is called again.
	/// </summary>
	public void Animate()
	{
		_animationIsPlaying = true;
		_allowToCompleteAnimation = false;
		StartCoroutine(PlayAnimation());
	}

	/// <summary>
	/// Requires Util.FindComponentUpwards to find a LuckyWheelRewardAnimation for this object.
	/// </summary>
	public bool IsAnimationApogeeReached()
	{
		LuckyWheelRewardAnimation luckyWheelRewardAnimation = Util.FindComponentUpwards<LuckyWheelRewardAnimation>(base.gameObject);
		return luckyWheelRewardAnimation.AnimationTime >= luckyWheelRewardAnimation.AnimationApogeeTime;
	}

	public void AllowToCompleteAnimation()
	{
		_allowToCompleteAnimation = true;
	}

	/// <summary>
	/// Waits about 0.25 s of frame time, then runs the controller from 0 to its duration. Before
	/// the apogee, time always advances. From the apogee on, it advances only after
	/// AllowToCompleteAnimation, so the animation holds there. Each step is capped at 0.1 s of real
	/// time, so one long frame cannot skip the apogee. The end sound plays once, on the first frame
	/// at or past the apogee with completion allowed.
	/// </summary>
	private IEnumerator PlayAnimation()
	{
		WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
		float delayTimeLeft = 0.25f;
		while(delayTimeLeft > 0f)
		{
			yield return endOfFrame;
			delayTimeLeft -= Time.deltaTime;
		}
		LuckyWheelRewardAnimation controller = Util.FindComponentUpwards<LuckyWheelRewardAnimation>(gameObject);
		if(controller)
		{
			controller.enabled = true;
			controller.AnimationTimeScale = 1f;
			controller.AnimationTime = 0f;
			// Bullets show only for weapon and suit parts, and a null itemData hides them.
			controller.BulletsAreVisible = itemData != null && (itemData.RewardType == RewardType.WEAPON || itemData.RewardType == RewardType.SUIT);
			MainSingleton.SoundManager.PlaySound(SoundManager.SOUND_STORE_MYSTERY_BOX_REWARD_BEGIN);
			bool needToPlayEndSound = true;
			while(controller.AnimationTime <= controller.AnimationDuration)
			{
				yield return endOfFrame;
				if(IsAnimationApogeeReached() && _allowToCompleteAnimation && needToPlayEndSound)
				{
					MainSingleton.SoundManager.PlaySound(SoundManager.SOUND_STORE_MYSTERY_BOX_REWARD_END);
					needToPlayEndSound = false;
				}
				if(!IsAnimationApogeeReached() || (IsAnimationApogeeReached() && _allowToCompleteAnimation))
				{
					controller.AnimationTime += Mathf.Min(TimeManager.RealtimeDelta, 0.1f);
				}
			}
			yield return endOfFrame;
			controller.AnimationTime += TimeManager.RealtimeDelta;
			controller.AnimationTime = 0f;
			yield return endOfFrame;
			controller.enabled = false;
		}
		// Cleared even when no controller is found, so IsRewardReceived can still become true.
		_animationIsPlaying = false;
	}
}
