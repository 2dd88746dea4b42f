using System;
using UnityEngine;

/// <summary>
/// A slider from 0 to 1; setting the value (as dragging the thumb does) tells onValueChanged.
/// </summary>
public class UISimpleSlider : MonoBehaviour
{
	public Action<float> onValueChanged;

	private float _progressValue;

	public float progressValue
	{
		get { return _progressValue; }
		set
		{
			_progressValue = Mathf.Clamp01(value);
			if (onValueChanged != null)
			{
				onValueChanged(_progressValue);
			}
		}
	}
}
