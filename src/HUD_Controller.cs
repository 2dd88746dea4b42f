/// <summary>
/// The mission HUD. Children: TimerPanel, Message (a label).
/// </summary>
public class HUD_Controller : SingletonMonoBehaviour<HUD_Controller>
{
	public HUDTimerPanel TimerPanel
	{
		get; private set;
	}

	public readonly EnemiesHealthBars EnemiesHealthBars = new EnemiesHealthBars();

	protected override void Awake()
	{
		base.Awake();
		TimerPanel = Util.FindComponentInChilds<HUDTimerPanel>(transform, "TimerPanel");
		_messageLabel = Util.FindComponentInChilds<UILabel>(transform, "Message");
	}

	private UILabel _messageLabel;
	private HUD_Message _message;

	/// <summary>
	/// Shows the text for some seconds, unless a message of higher priority is on.
	/// </summary>
	public static void ShowMessage(HUD_Message.MessagePriority priority, string text, float seconds)
	{
		if (!Exists || (Instance._message != null && Instance._message.priority > priority))
		{
			return;
		}
		Instance._message = new HUD_Message { priority = priority, text = text, secondsLeft = seconds };
		Instance._messageLabel.text = text;
	}

	private void Update()
	{
		if (_message != null && (_message.secondsLeft -= UnityEngine.Time.deltaTime) <= 0f)
		{
			_message = null;
			_messageLabel.text = string.Empty;
		}
	}
}
