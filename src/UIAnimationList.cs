using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Animations played together.
/// </summary>
public class UIAnimationList : List<UIAnimation>
{
	public UIAnimationList(int capacity) : base(capacity)
	{
	}

	public void Play()
	{
		// The one that starts first is played last, so its start is what shows while they wait.
		this.OrderByDescending(a => a.delayBeforeStart).ToList().ForEach(a => a.Play());
	}

	public bool IsPlaying()
	{
		return Exists(a => a != null && a.isPlaying);
	}
}
