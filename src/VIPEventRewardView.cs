/*
 * Renders one tier in the event screen's reward list: its goal, up to three reward icons, an
 * acquired check and a grand-prize look. Awake finds the child widgets and loads the icon prefab;
 * Init clones that prefab into each reward slot and dresses it by reward type through
 * InitShopItemImage, which reads weapons, suits and consumables from the shop config. An exclusive
 * reward turns on a plate and a details button, and the button opens the item detail popup for
 * that weapon in this tier's grand-prize style. Disabling the object raises Closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VIPEventRewardView : MonoBehaviour, IVIPEventTierUIView
{
    private UILabel _goalLabel;
    private GameObject _goalCheck;
    /// <summary>
    /// Three fixed slots, filled by Awake; Init shows no more rewards than there are slots.
    /// </summary>
    private Transform[] _rewardRoots = new Transform[3];
    private GameObject _shopItemImagePrefab;
    private GameObject _exclusivePlate;
    private UILabel _exclusivePlateWeaponLabel;
    private UIBaseButton _exclusiveDetailsButton;
    /// <summary>
    /// Set by Init to the first exclusive reward; the details button handler reads it.
    /// </summary>
    private IReward _exclusiveReward;

    private UISprite _background;
    private Transform _grandPrizePlate;
    private bool _isGrandPrize;

    /// <summary>
    /// Amount label colors for the three currency types; InitShopItemImage indexes it only in those
    /// cases, so the lookup finds its key.
    /// </summary>
    private Dictionary<RewardType, Color> _currencyColors = new Dictionary<RewardType, Color>();

    public event Action<IVIPEventTierUIView> Closed;

    public bool acquired
    {
        set
        {
            _goalCheck.SetActive(value);
        }
    }

    public bool grandPrize
    {
        private get
        {
            return _isGrandPrize;
        }
        set
        {
            // Assigning the current value returns early; since the field starts false, a first
            // assignment of false leaves the plate and background as the prefab has them.
            if (_isGrandPrize == value)
            {
                return;
            }
            _isGrandPrize = value;
            _grandPrizePlate.gameObject.SetActive(_isGrandPrize);
            if (value)
            {
                _background.color = new Color(1f, 0.847f, 0.341f);
            } else {
                _background.color = new Color(0.271f, 0.259f, 0.224f);
            }
        }
    }

    public void Init(int goal, IEnumerable<VIPEventTierRewardConf> rewards)
    {
        _goalLabel.text = goal.ToString("N0");
        var exclusiveReward = false;
        var rewardsArray = rewards.ToArray();
        // With five rewards only the first three get a slot; with one, the other two slots stay
        // empty.
        for (int i = 0; i < Mathf.Min(rewardsArray.Length, _rewardRoots.Length); i++)
        {
            var rewardGameObject = (GameObject)UnityEngine.Object.Instantiate(_shopItemImagePrefab);
            rewardGameObject.transform.SetParent(_rewardRoots[i], false);

            var shopItemImage = rewardGameObject.GetComponent<ShopItemImage>();

            var reward = rewardsArray[i];

            InitShopItemImage(Util.FindComponentInChilds<UILabel>(_rewardRoots[i], "Amount"), shopItemImage, reward);

            // Every UIPanel in the clone is removed, inactive ones included, so the icon's widgets
            // fall under a panel higher in the hierarchy.
            var panels = rewardGameObject.GetComponentsInChildren<UIPanel>(true);
            foreach (var panel in panels)
            {
                Destroy(panel);
            }
            // The loop stops at the first exclusive reward, so it is the last one shown and any
            // rewards after it get no slot.
            if (reward.exclusive)
            {
                _exclusiveReward = reward;
                exclusiveReward = true;
                break;
            }
        }

        if (exclusiveReward)
        {
            // The plate and details button show the exclusive reward the loop found.
            _exclusiveDetailsButton.gameObject.SetActive(true);
            _exclusivePlate.SetActive(true);
            _exclusivePlateWeaponLabel.text = _exclusiveReward.RewardName;
        }
    }

    protected virtual void Awake()
    {
        _goalLabel = Util.FindComponentInChilds<UILabel>(transform, "GoalLabel");
        _goalCheck = transform.Find("CheckIcon").gameObject;

        _rewardRoots[0] = transform.Find("RewardsRoot/FirstReward");
        _rewardRoots[1] = transform.Find("RewardsRoot/SecondReward");
        _rewardRoots[2] = transform.Find("RewardsRoot/ThirdReward");
        _shopItemImagePrefab = ResourcesManager.Load<GameObject>("Resources/VIPEventShopItemImage");

        // The exclusive plate lives in the second slot and the details button in the third; both
        // start hidden until Init finds an exclusive reward.
        _exclusivePlate = transform.Find("RewardsRoot/SecondReward/Exclusive").gameObject;
        _exclusivePlateWeaponLabel = Util.FindComponentInChilds<UILabel>(transform, "RewardsRoot/SecondReward/Exclusive/WeaponName");
        _exclusivePlate.SetActive(false);

        _exclusiveDetailsButton = Util.FindComponentInChilds<UIBaseButton>(transform, "RewardsRoot/ThirdReward/DetailsButton");
        // Subscribed once here, as the tile is not re-wired on later activations.
        _exclusiveDetailsButton.onClick += HandleDetailsButtonOnClick;
        _exclusiveDetailsButton.gameObject.SetActive(false);


        _background = Util.FindComponentInChilds<UISprite>(transform, "Background");
        _grandPrizePlate = transform.Find("GrandPrize");

        _currencyColors.Add(RewardType.SC, Const.CURRENCY_1_COLOR);
        _currencyColors.Add(RewardType.HC, Const.CURRENCY_2_COLOR);
        _currencyColors.Add(RewardType.GC, Const.CURRENCY_3_COLOR);
    }

    protected virtual void OnDisable()
    {
        // Runs each time the tile is disabled, including when its object is destroyed, so Closed
        // can fire more than once for the same tile.
        Closed(this);
    }

    private void InitShopItemImage(UILabel amountLabel, ShopItemImage shopItemImage, IReward reward)
    {
        var image = shopItemImage.transform.Find("Image");

        // Currency rewards show their amount; item rewards are looked up by id in the shop config,
        // and when the id is missing or the item is another type the slot keeps the prefab's icon.
        switch (reward.RewardType)
        {
            case RewardType.SC:
            case RewardType.HC:
            case RewardType.GC:
                shopItemImage.Init((RewardType)reward.RewardType);
                amountLabel.gameObject.SetActive(true);
                amountLabel.text = string.Format("x{0}", reward.RewardAmount);
                amountLabel.color = _currencyColors[(RewardType)reward.RewardType];
                break;
            case RewardType.CONSUMABLE:
                {
                    var shopConfig = MainSingleton.ShopData.ShopConfig.FindItemById(reward.RewardId);

                    if (shopConfig != null)
                    {
                        var consumable = shopConfig as ConsumableShopItem;

                        if (consumable != null)
                        {
                            shopItemImage.Init(consumable);
                            // Only counts above 1 get a label; a single consumable shows its icon
                            // alone.
                            if (consumable.count > 1)
                            {
                                amountLabel.gameObject.SetActive(true);
                                amountLabel.text = string.Format("x{0}", consumable.count);
                            }
                        }
                    }
                }
                break;
            case RewardType.WEAPON:
                {
                    var shopConfig = MainSingleton.ShopData.ShopConfig.FindItemById(reward.RewardId);

                    if (shopConfig != null)
                    {
                        var weapon = shopConfig as WeaponShopItem;

                        if (weapon != null)
                        {
                            shopItemImage.Init(weapon);
                            // Weapon art is enlarged and turned 60 degrees clockwise to fit the
                            // slot.
                            image.localScale = new Vector3(198f, 279f, 1f);
                            image.localRotation = Quaternion.Euler(0f, 0f, -60f);
                        }
                    }
                }
                break;
            case RewardType.SUIT:
                {
                    var shopConfig = MainSingleton.ShopData.ShopConfig.FindItemById(reward.RewardId);

                    if (shopConfig != null)
                    {
                        var suit = shopConfig as SuitShopItem;

                        if (suit != null)
                        {
                            // Suits are drawn with the player figure; the image is moved down one
                            // unit and scaled smaller than weapons.
                            shopItemImage.InitWithPlayerRoot(suit);
                            image.localPosition = Vector3.down;
                            image.localScale = new Vector3(88f, 124f, 1f);
                        }
                    }
                }
                break;
        }
    }

    private void HandleDetailsButtonOnClick()
    {
        if (_exclusiveReward != null)
        {
            // Only a weapon reward opens the detail popup; any other exclusive type leaves the
            // button doing nothing.
            var weapon = _exclusiveReward.CommonShopItem as WeaponShopItem;
            if (weapon != null)
            {
                var detailsPopup = VIPEventItemDetailPopup.Open();
                // The private getter lets the popup match this tile's grand-prize tint.
                detailsPopup.Init(weapon, grandPrize);
            }
        }
    }
}
