/// <summary>
/// The mission HUD. Children: TimerPanel.
/// </summary>
public class HUD_Controller : SingletonMonoBehaviour<HUD_Controller>
{
	public HUDTimerPanel TimerPanel
	{
		get; private set;
	}

	protected override void Awake()
	{
		base.Awake();
		TimerPanel = Util.FindComponentInChilds<HUDTimerPanel>(transform, "TimerPanel");
	}
}
