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
		TryGetComponent(ref _label, "Label");
		TryGetComponent(ref _background, "Background");
	}

	public void SetText(string text)
	{
		_label.text = text;
	}

	public void SetColor(Color color)
	{
		_background.color = color;
	}

	protected virtual void OnPress(bool isPressed)
	{
		this.isPressed = isPressed;
	}
}
