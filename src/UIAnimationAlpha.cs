using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades the object's panel, or its widget (and those under it), from one alpha to another.
/// </summary>
public class UIAnimationAlpha : UIAnimation
{
	public float from;
	public float to = 1f;
	/// <summary>The animated alpha scales each widget's alpha at Play instead of replacing it.</summary>
	public bool multiplyOriginal = true;
	public bool animateChildren = true;

	private readonly Dictionary<UIWidget, float> _originals = new Dictionary<UIWidget, float>();
	private float _panelOriginal = 1f;

	public UIAnimationAlpha Setup(float from, float to, float delay, float duration, Interpolators.EasingType easing)
	{
		this.from = from;
		this.to = to;
		delayBeforeStart = delay;
		this.duration = duration;
		this.easing = easing;
		return this;
	}

	protected override void OnPlay()
	{
		_originals.Clear();
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			_panelOriginal = panel.alpha;
			return;
		}
		IEnumerable<UIWidget> widgets = animateChildren ? GetComponentsInChildren<UIWidget>(true) : GetComponents<UIWidget>();
		foreach (UIWidget widget in widgets)
		{
			_originals[widget] = widget.alpha;
		}
	}

	protected override void Apply(float progress)
	{
		float alpha = Mathf.Lerp(from, to, progress);
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.alpha = multiplyOriginal ? _panelOriginal * alpha : alpha;
			return;
		}
		foreach (KeyValuePair<UIWidget, float> pair in _originals)
		{
			if (pair.Key != null)
			{
				pair.Key.alpha = multiplyOriginal ? pair.Value * alpha : alpha;
			}
		}
	}
}
