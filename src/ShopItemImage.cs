using UnityEngine;

/// <summary>
/// The picture of a shop item or reward (child "Image", a UITexture). Art is not shipped: the
/// texture is a blank placeholder named after the icon.
/// </summary>
public class ShopItemImage : MonoBehaviour
{
	public UITexture itemImage;

	private Vector2 _imageSize = Vector2.one;

	private void Awake()
	{
		if (itemImage == null)
		{
			itemImage = Util.FindComponentInChilds<UITexture>(transform, "Image");
		}
	}

	/// <summary>
	/// The picture's size at scale 1.
	/// </summary>
	public void SetImageSize(float width, float height)
	{
		_imageSize = new Vector2(width, height);
	}

	/// <summary>
	/// The icon at iconPath (models are not drawn).
	/// </summary>
	public void Init(string iconPath, string shopModel, float scale, bool animate, bool withShadow)
	{
		SetIcon(iconPath, scale);
	}

	public void Init(ConsumableShopItem item, float scale, bool animate)
	{
		Init(item, scale, animate, false, false);
	}

	public void Init(WeaponShopItem item, float scale = 1f)
	{
		SetIcon("Weapons/" + item.id, scale);
	}

	public void Init(RewardType rewardType, float scale = 1f, bool animate = false, bool withShadow = false)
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
	public void InitWithPlayerRoot(SuitShopItem item, bool animate = false)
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
		itemImage.cachedTransform.localScale = new Vector3(_imageSize.x * scale, _imageSize.y * scale, 1f);
	}
}
