/// <summary>
/// The menus of the map scene: the home screen for Store, the upgrade screen for the upgrade views,
/// and the shop, on the group of the view, for the others.
/// </summary>
public class StoreView : BaseView
{
	private NUIWindow _screen;

	public override void EnableView(bool enable, MapFlowScript.TypeView type, object param)
	{
		if (!enable)
		{
			if (_screen != null && _screen.IsOpen)
			{
				_screen.Close();
			}
			_screen = null;
			return;
		}
		switch (type)
		{
			case MapFlowScript.TypeView.Store:
				_screen = HomeScreen.Open();
				break;
			case MapFlowScript.TypeView.UpgradeCurrentWeaponFromBrief:
			case MapFlowScript.TypeView.UpgradeCurrentWeaponFromMap:
				_screen = UpgradeScreen.Open();
				break;
			default:
				ShopScreen shop = ShopScreen.Open(ShopScreen.GroupForView(type));
				shop.Select(param as ShopConfigItem);
				// A shop opened from the map goes back to it.
				if (type >= MapFlowScript.TypeView.RiflesFromBrief && (type - MapFlowScript.TypeView.RiflesFromBrief) % 2 == 1)
				{
					shop.SetBackButtonAction(() => MapFlowScript.GoToView(MapFlowScript.TypeView.Map));
				}
				_screen = shop;
				break;
		}
	}
}
