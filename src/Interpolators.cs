using UnityEngine;

/// <summary>
/// Easing curves for UI animations.
/// </summary>
public static class Interpolators
{
	public enum EasingType
	{
		Linear,
		ExponentialIn
	}

	/// <summary>
	/// Eases a progress t in [0, 1].
	/// </summary>
	public static float Ease(EasingType type, float t)
	{
		switch (type)
		{
			case EasingType.ExponentialIn:
				return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			default:
				return t;
		}
	}

	/// <summary>
	/// Cubic ease-out from b by c over duration d, at time t.
	/// </summary>
	public static float cubicOut(float t, float b, float c, float d)
	{
		t = t / d - 1f;
		return c * (t * t * t + 1f) + b;
	}
}
