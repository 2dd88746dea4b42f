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

	/// <summary>
	/// A shop item's icon.
	/// </summary>
	public void Init(ShopConfigItem item)
	{
		CommonShopItem commonItem = item as CommonShopItem;
		SetIcon(commonItem != null && commonItem.shopIconPath != null ? commonItem.shopIconPath : item.id, 1f);
	}

	/// <summary>
	/// A weapon's picture.
	/// </summary>
	public void Init(WeaponShopItem item, bool animate, bool withShadow, bool rotate)
	{
		SetIcon("Weapons/" + item.id, 1f);
	}

	/// <summary>
	/// A suit piece shown on the player's model, rendered to a texture.
	/// </summary>
	public void InitWithPlayerRoot(SuitShopItem item, bool animate)
	{
		SetIcon("Suits/" + item.id, 1f);
		hasRenderTexture = true;
	}

	/// <summary>
	/// Keeps the picture shown last.
	/// </summary>
	public void Reuse()
	{
	}

	/// <summary>
	/// Whether the picture is a model rendered to a texture.
	/// </summary>
	public bool hasRenderTexture
	{
		get; private set;
	}

	private void SetIcon(string icon, float scale)
	{
		hasRenderTexture = false;
		itemImage.mainTexture = new Texture { name = icon };
		itemImage.cachedTransform.localScale = Vector3.one * scale;
	}
}
