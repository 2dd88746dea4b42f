using UnityEngine;

/// <summary>
/// The shop screen: the item groups (tabs) and the 3D model of the selected item.
/// </summary>
public class ShopScreen : NUIWindow
{
	/// <summary>
	/// The group shown last.
	/// </summary>
	public static string lastGroupName = "weapons";

	public Texture shopModelTexture;

	/// <summary>
	/// Shows the current group again, after its items changed.
	/// </summary>
	public void Reload()
	{
	}
}
