using UnityEngine;

/// <summary>
/// A burst: the object starts stretched by scale and moved by shift, and settles back.
/// </summary>
public class UIAnimationRewardFx : UIAnimation
{
	public Vector3 shift = Vector3.zero;
	public Vector3 scale = Vector3.one;

	private Vector3 _position;
	private Vector3 _scale;

	protected override void OnPlay()
	{
		_position = transform.localPosition;
		_scale = transform.localScale;
	}

	protected override void Apply(float progress)
	{
		transform.localPosition = _position + shift * (1f - progress);
		transform.localScale = Vector3.Scale(_scale, Vector3.Lerp(scale, Vector3.one, progress));
	}
}
