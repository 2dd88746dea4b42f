using System;

/// <summary>
/// A button: NGUI's OnClick on the object raises onClick.
/// </summary>
public class UIBaseButton : NUIElement
{
	public Action onClick;

	protected virtual void OnClick()
	{
		if (onClick != null)
		{
			onClick();
		}
	}
}
