using System.Collections.Generic;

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
		ForEach(a => a.Play());
	}

	public bool IsPlaying()
	{
		return Exists(a => a != null && a.isPlaying);
	}
}
