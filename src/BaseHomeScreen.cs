using System;

/// <summary>
/// A full screen of the menus. Opening one makes it the UI's current screen; its back button
/// (child BackButton) runs the action set for it.
/// </summary>
public class BaseHomeScreen : NUIWindow
{
	protected ENUIElementType _type;
	private Action _backAction;

	/// <summary>
	/// Whether the screen takes all input while open.
	/// </summary>
	public virtual bool IsBlockingInput()
	{
		return true;
	}

	public void SetBackButtonAction(Action action)
	{
		_backAction = action;
		UIBaseButton backButton = Util.FindComponentInChilds<UIBaseButton>(transform, "BackButton");
		if (backButton != null)
		{
			(backButton as UISimpleButton)?.SetText(Zenmetor.Localization.Strings.GetString("BACK"));
			backButton.onClick = () => _backAction();
		}
	}

	protected override void OnActivate()
	{
		// Opening a screen closes the one it replaces.
		if (MainSingleton.NUI.screen != null && MainSingleton.NUI.screen != this && MainSingleton.NUI.screen.IsOpen)
		{
			MainSingleton.NUI.screen.Close();
		}
		MainSingleton.NUI.screen = this;
	}
}
