using UnityEngine;

/// <summary>
/// The HUD's mission countdown: the time left as "m:ss" (child Label), flashing near the end.
/// </summary>
public class HUDTimerPanel : MonoBehaviour
{
	private UILabel _label;

	public bool IsFlashing
	{
		get; private set;
	}

	private void Awake()
	{
		this.GetComponent(ref _label, "Label");
	}

	/// <summary>
	/// The remaining time, shown from the whole seconds up; total is the countdown's length.
	/// </summary>
	public void SetTime(float remaining, float total)
	{
		int seconds = Mathf.Max(0, Mathf.CeilToInt(remaining));
		_label.text = string.Format("{0}:{1:D2}", seconds / Const.SECONDS_PER_MINUTE, seconds % Const.SECONDS_PER_MINUTE);
	}

	public void SetTimerFlashing(bool flashing)
	{
		IsFlashing = flashing;
	}
}
