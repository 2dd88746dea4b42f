using UnityEngine;

/// <summary>
/// A plain button: a background (child Background) with a label (child Label), and its pressed state.
/// </summary>
public class UISimpleButton : UIBaseButton
{
	private UILabel _label;
	private UISprite _background;

	public bool isPressed
	{
		get; private set;
	}

	protected virtual void Awake()
	{
		FindParts();
	}

	/// <summary>
	/// The label and background are found on first use too, as another part may use the button before its Awake.
	/// </summary>
	private void FindParts()
	{
		TryGetComponent(ref _label, "Label");
		TryGetComponent(ref _background, "Background");
	}

	public void SetText(string text)
	{
		if (_label == null) FindParts();
		_label.text = text;
	}

	public void SetColor(Color color)
	{
		if (_background == null) FindParts();
		_background.color = color;
	}

	protected virtual void OnPress(bool isPressed)
	{
		this.isPressed = isPressed;
	}
}
