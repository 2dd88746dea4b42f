/// <summary>
/// The settings popup; in a mission it is the pause menu, so the game pauses while it is open.
/// Children: CloseButton.
/// </summary>
public class SettingsPopup : NUIPopup
{
	public static SettingsPopup Open()
	{
		return Open<SettingsPopup>();
	}

	private void Awake()
	{
		closeOnTapOutsideOfWindow = false;
		Util.FindComponentInChilds<UIBaseButton>(transform, "CloseButton").onClick = Close;
	}

	protected override void OnActivate()
	{
		base.OnActivate();
		GameplayTimeManager.SetPauseGame(true);
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		GameplayTimeManager.SetPauseGame(false);
	}
}
