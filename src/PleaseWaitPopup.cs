using Zenmetor.Localization;

/// <summary>
/// Asks the player to wait while a request runs; it is closed by whoever opened it. Child: Label.
/// </summary>
public class PleaseWaitPopup : NUIPopup
{
	/// <summary>
	/// Opens the popup with the text, or "PLEASE WAIT" for null.
	/// </summary>
	public static T Open<T>(string text) where T : PleaseWaitPopup
	{
		T popup = NUIWindow.Open<T>();
		popup.closeOnTapOutsideOfWindow = false;
		Util.FindComponentInChilds<UILabel>(popup.transform, "Label").text = text ?? Strings.GetString("PLEASE WAIT");
		return popup;
	}
}
