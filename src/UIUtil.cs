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
	/// Sets the sprite's size to its art's size times scale; art is not shipped, so sprites are a
	/// unit square.
	/// </summary>
	public static void ResizeToSpriteSize(UISprite sprite, float scale)
	{
		sprite.cachedTransform.localScale = new Vector3(scale, scale, 1f);
	}

	public static void SetTexture(UITexture widget, Texture texture)
	{
		widget.mainTexture = texture;
	}

	/// <summary>
	/// NGUI's colour markup, "[rrggbb]".
	/// </summary>
	public static string ToNGUIString(Color color)
	{
		Color32 c = color;
		return string.Format("[{0:x2}{1:x2}{2:x2}]", c.r, c.g, c.b);
	}

	/// <summary>
	/// The screen's width in UI units.
	/// </summary>
	public static float ScreenWidth()
	{
		return ScreenHeight() * Screen.width / Screen.height;
	}

	/// <summary>
	/// The screen's height in UI units: the UI root's active height.
	/// </summary>
	public static float ScreenHeight()
	{
		UIRoot root = MainSingleton.Exists ? MainSingleton.NUI.GetComponent<UIRoot>() : null;
		return root != null ? root.activeHeight : Screen.height;
	}

	public static float GetWidth(UIWidget widget)
	{
		return widget.cachedTransform.localScale.x;
	}

	public static void SetWidth(UIWidget widget, float width)
	{
		SetSize(widget, width, widget.cachedTransform.localScale.y);
	}

	/// <summary>
	/// The symbol of research points, the upgrades' currency.
	/// </summary>
	public const string RpSymbol = "RP";

	/// <summary>
	/// An amount of a currency, after the currency's symbol when asked: "G 50".
	/// </summary>
	public static string FormatCurrencyString(int amount, string currency, bool withSymbol)
	{
		if (!withSymbol)
		{
			return amount.ToString();
		}
		string symbol = Utils.IsSoftCurrency(currency) ? "$" : Utils.IsHardCurrency(currency) ? "G" : Utils.IsGemsCurrency(currency) ? "GEMS" : currency;
		return symbol + " " + amount;
	}

	public static string FormatHcCurrencyString(int amount, bool withSymbol)
	{
		return FormatCurrencyString(amount, Utils.HARD_CURRENCY, withSymbol);
	}

	public static string FormatScCurrencyString(int amount, bool withSymbol)
	{
		return FormatCurrencyString(amount, Utils.SOFT_CURRENCY, withSymbol);
	}

	public static string FormatRpCurrencyString(int amount, bool withSymbol)
	{
		return FormatCurrencyString(amount, RpSymbol, withSymbol);
	}
}
