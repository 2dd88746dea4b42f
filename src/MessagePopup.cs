/// <summary>
/// A short notice to the player. Children: Message (UILabel), CloseButton.
/// </summary>
public class MessagePopup : NUIPopup
{
	private UILabel _message;

	public static MessagePopup Open()
	{
		return Open<MessagePopup>();
	}

	private void Awake()
	{
		GetComponent(ref _message, "Message");
		Util.FindComponentInChilds<UIBaseButton>(transform, "CloseButton").onClick = Close;
	}

	public void Init(string text)
	{
		_message.text = text;
	}
}
