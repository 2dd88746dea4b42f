/// <summary>
/// A plate of an item inside a pack or a recommendation: its name and picture. Children: Name,
/// ShopItemImage.
/// </summary>
public class PackShopItemContentPlate : NUIElement
{
	private UILabel _name;

	public CommonShopItem Item
	{
		get; private set;
	}

	private void Awake()
	{
		GetComponent(ref _name, "Name");
	}

	public void Init(CommonShopItem item, int index)
	{
		Item = item;
		_name.text = item != null ? item.name : string.Empty;
	}
}
