using UnityEngine;

/// <summary>
/// The picture of a shop item or reward (child "Image", a UITexture). Art is not shipped: the
/// texture is a blank placeholder named after the icon.
/// </summary>
public class ShopItemImage : MonoBehaviour
{
	public UITexture itemImage;

	private void Awake()
	{
		if (itemImage == null)
		{
			itemImage = Util.FindComponentInChilds<UITexture>(transform, "Image");
		}
	}

	public void Init(RewardType rewardType, float scale, bool animate, bool withShadow)
	{
		string icon = rewardType == RewardType.HC ? "Gold_Icon" : rewardType == RewardType.SC ? "Warcash_icon" : rewardType == RewardType.GC ? "Gems_icon" : rewardType.ToString();
		SetIcon(icon, scale);
	}

	public void Init(ConsumableShopItem item, float scale, bool animate, bool withShadow, bool withCount)
	{
		SetIcon(item.shopIconPath, scale);
	}

	private void SetIcon(string icon, float scale)
	{
		itemImage.mainTexture = new Texture { name = icon };
		itemImage.cachedTransform.localScale = Vector3.one * scale;
	}
}
