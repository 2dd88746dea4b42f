/*
 * Lists a tier's rewards in a popup, centring up to three reward tiles across its width. Awake
 * finds the title label and the three slot transforms, spreads the slots evenly from popupWidth
 * and wires the close button. Init then puts one template clone in each slot it uses and slides
 * all slots left so the filled ones sit centred. InitShopItemImage dresses each clone by reward
 * type, reading item rewards from the shop config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VIPEventRewardsPopup : NUIPopup
{
    public event Action<VIPEventRewardsPopup> Closed = a => { };

    /// <summary>
    /// Matches the three reward root transforms; Init shows no more than three rewards.
    /// </summary>
    private const int maxRewardsNum = 3;

    private UILabel _hardCurrencyAmountLabel;
    private Transform[] _rewardRoots = new Transform[maxRewardsNum];
    /// <summary>
    /// Read once in Awake to space the slots; changing it later does not move them.
    /// </summary>
    public int popupWidth;
    private int _rewardsShift;
    private Dictionary<RewardType, Color> _currencyColors = new Dictionary<RewardType, Color>();

    public static VIPEventRewardsPopup Open()
    {
        return NUIWindow.Open<VIPEventRewardsPopup>();
    }

    /// <summary>
    /// Each tier gets a fresh popup: Awake lays the slots out and Init only adds to them.
    /// </summary>
    public override bool IsCached()
    {
        return false;
    }

    private void Awake()
    {
        _hardCurrencyAmountLabel = Util.FindComponentInChilds<UILabel>(this.transform, "All/Title/Text/AmountLabel");
        
        _rewardRoots[0] = transform.Find("All/Rewards/First");
        _rewardRoots[1] = transform.Find("All/Rewards/Second");
        _rewardRoots[2] = transform.Find("All/Rewards/Third");

        _rewardsShift = Mathf.RoundToInt((float)popupWidth / 4);
        for (var i = 0; i < _rewardRoots.Length; i++)
        {
            // With popupWidth 800 the shift is 200 and the slots start at x 100, 300 and 500.
            _rewardRoots[i].localPosition = (i + 0.5f) * _rewardsShift * Vector3.right;
        }

        var closeButton = Util.FindComponentInChilds<UIBaseButton>(this.transform, "All/CloseButton");
        closeButton.onClick = () =>
        {
            Close();
            // Closed is raised right after Close, from the close button only.
            Closed(this);
        };

        _currencyColors.Add(RewardType.SC, Const.CURRENCY_1_COLOR);
        _currencyColors.Add(RewardType.HC, Const.CURRENCY_2_COLOR);
        _currencyColors.Add(RewardType.GC, Const.CURRENCY_3_COLOR);
    }

    public void Init(int goal, IEnumerable<IReward> rewards)
    {
        // The goal is written plain, without the thousands separators the tier tiles use.
        _hardCurrencyAmountLabel.text = goal.ToString();

        var rewardsArray = rewards.ToArray();
        for (int i = 0; i < Mathf.Min(rewardsArray.Length, maxRewardsNum); i++)
        {
            var rewardGameObject = ResourcesManager.LoadAndInstantiateAsset<GameObject>("Resources/VIPEventRewardsItemTemplate");
            rewardGameObject.transform.SetParent(_rewardRoots[i], false);
            InitShopItemImage(rewardGameObject, rewardsArray[i]);
            // Each shown reward moves all slots half a shift left, centring the filled ones: with
            // shift 200, three rewards end at -200, 0 and 200, two at -100 and 100, and one at 0.
            for (int j = 0; j < maxRewardsNum; j++)
            {
                _rewardRoots[j].localPosition += 0.5f * _rewardsShift * Vector3.left;
            }
        }
    }

    private void InitShopItemImage(GameObject rewardGameObject, IReward reward)
    {
        // Both widgets are found by child name inside the template clone, so the template must
        // keep these names.
        var shopItemImage = Util.FindComponentInChilds<ShopItemImage>(rewardGameObject.transform, "VIPEventShopItemImage");
        var amountLabel = Util.FindComponentInChilds<UILabel>(rewardGameObject.transform, "AmountLabel");

        var image = shopItemImage.transform.Find("Image");
        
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
                            // Any positive count is labelled here, a count of 1 included.
                            if (consumable.count > 0)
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
                            // Centring the pivot and zeroing x and y, with z kept, makes the -60
                            // degree turn spin the weapon about the tile's centre.
                            image.GetComponent<UITexture>().pivot = UIWidget.Pivot.Center;
                            image.localPosition = new Vector3(0f, 0f, image.localPosition.z);
                            image.localRotation = Quaternion.Euler(0f, 0f, -60f);
                            amountLabel.gameObject.SetActive(true);
                            // Weapons show the reward's name in the amount label instead of a
                            // count.
                            amountLabel.text = reward.RewardName;
                        }
                    }
                    break;
                }
            case RewardType.SUIT:
                {
                    var shopConfig = MainSingleton.ShopData.ShopConfig.FindItemById(reward.RewardId);

                    if (shopConfig != null)
                    {
                        var suit = shopConfig as SuitShopItem;

                        if (suit != null)
                        {
                            shopItemImage.InitWithPlayerRoot(suit);
                            image.localScale = new Vector3(264f, 372f, 1f);
                        }
                        // The name label depends only on the lookup finding an item, not on the
                        // cast to a suit.
                        amountLabel.gameObject.SetActive(true);
                        amountLabel.text = reward.RewardName;
                    }
                }
                break;
        }
    }
}
