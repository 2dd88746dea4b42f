/// <summary>
/// A main button in the style of the mission result screens.
/// </summary>
public class UIDDayButton : UIMainButton
{
}
