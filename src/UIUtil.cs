using UnityEngine;

/// <summary>
/// Helpers for NGUI widgets. A widget's size is its scale, as in NGUI 2.
/// </summary>
public static class UIUtil
{
	public static void SetSize(UIWidget widget, float width, float height)
	{
		widget.cachedTransform.localScale = new Vector3(width, height, 1f);
	}

	/// <summary>
	/// The label's text size in UI units.
	/// </summary>
	public static Vector2 GetTextSize(UILabel label)
	{
		Vector3 scale = label.cachedTransform.localScale;
		return new Vector2(label.relativeSize.x * scale.x, label.relativeSize.y * scale.y);
	}

	/// <summary>
	/// The screen's height in UI units: the UI root's active height.
	/// </summary>
	public static float ScreenHeight()
	{
		UIRoot root = MainSingleton.Exists ? MainSingleton.NUI.GetComponent<UIRoot>() : null;
		return root != null ? root.activeHeight : Screen.height;
	}
}
