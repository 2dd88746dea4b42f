using UnityEngine;

/// <summary>
/// Moves the object by a distance from where it stood at Play.
/// </summary>
public class UIAnimationMoveDelta : UIAnimation
{
	public Vector2 delta;

	private Vector3 _start;

	public UIAnimationMoveDelta Setup(float dx, float dy, float delay, float duration, Interpolators.EasingType easing)
	{
		delta = new Vector2(dx, dy);
		delayBeforeStart = delay;
		this.duration = duration;
		this.easing = easing;
		return this;
	}

	protected override void OnPlay()
	{
		_start = transform.localPosition;
	}

	protected override void Apply(float progress)
	{
		transform.localPosition = _start + new Vector3(delta.x, delta.y, 0f) * progress;
	}
}
