/// <summary>
/// The tutorial's hints over the game.
/// </summary>
public class TutorialHUD : NUIWindow
{
}
