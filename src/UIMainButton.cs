using UnityEngine;

/// <summary>
/// The main button: a background in a style, one or two lines of text, and a collider of its size.
/// Children: Background (UISprite), Label1 and optional Label2 (UILabel).
/// </summary>
public class UIMainButton : UIBaseButton
{
	public enum Style
	{
		Normal,
		Positive,
		IAPShopButton,
		BattlePositive
	}

	public UILabel label1;
	public UILabel label2;

	private UISprite _background;
	private BoxCollider _boxCollider;
	private Style _style;
	private bool _isDisabled;

	public BoxCollider boxCollider
	{
		get { return _boxCollider; }
	}

	/// <summary>
	/// A disabled button is greyed and ignores clicks.
	/// </summary>
	public bool isDisabled
	{
		get { return _isDisabled; }
		set
		{
			_isDisabled = value;
			_background.color = value ? Color.grey : Color.white;
		}
	}

	public float width
	{
		get { return _background.cachedTransform.localScale.x; }
	}

	public float height
	{
		get { return _background.cachedTransform.localScale.y; }
	}

	protected virtual void Awake()
	{
		GetComponent(ref _background, "Background");
		TryGetComponent(ref label1, "Label1");
		TryGetComponent(ref label2, "Label2");
		_boxCollider = Util.GetOrAddComponent<BoxCollider>(gameObject);
		_boxCollider.size = new Vector3(width, height, 1f);
	}

	public void SetStyle(Style style)
	{
		_style = style;
		_background.spriteName = "MainButton" + _style;
	}

	public void SetText(string text)
	{
		SetText(text, null);
	}

	/// <summary>
	/// The second line shows only when it has text.
	/// </summary>
	public virtual void SetText(string text1, string text2)
	{
		label1.text = text1;
		if (label2 != null)
		{
			label2.text = text2 ?? string.Empty;
			label2.gameObject.SetActive(!string.IsNullOrEmpty(text2));
		}
	}

	public void SetWidth(float width)
	{
		SetSize(width, _background.cachedTransform.localScale.y);
	}

	public void SetSize(float width, float height)
	{
		UIUtil.SetSize(_background, width, height);
		_boxCollider.size = new Vector3(width, height, 1f);
	}

	protected override void OnClick()
	{
		if (!_isDisabled)
		{
			base.OnClick();
		}
	}
}
