/// <summary>
/// The tutorial's hints over the game.
/// </summary>
public class TutorialHUD : NUIWindow
{
	/// <summary>
	/// Shows or hides the hints while a popup pauses the game.
	/// </summary>
	public void SetVisibleOnPause(bool visible)
	{
		gameObject.SetActive(visible);
	}
}
