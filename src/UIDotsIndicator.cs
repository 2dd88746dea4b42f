/*
 * Both setters redraw the dots. Missing dots are cloned from Dot, 30 units apart. Extra dots are
 * hidden, not removed. Only the dot at currentDot is white.
 */
using UnityEngine;

/// <summary>
/// Page dots: dotsCount dots with the current one lit (dots are made from the child Dot).
/// </summary>
public class UIDotsIndicator : NUIElement
{
	private int _dotsCount;
	private int _currentDot;

	public int dotsCount
	{
		get { return _dotsCount; }
		set
		{
			_dotsCount = value;
			Refresh();
		}
	}

	public int currentDot
	{
		get { return _currentDot; }
		set
		{
			_currentDot = value;
			Refresh();
		}
	}

	private void Refresh()
	{
		Transform template = transform.Find("Dot");
		// The loop starts at childCount. With Dot as the only child and dotsCount 3, it makes Dot1
		// at +30 and Dot2 at +60.
		for (int i = transform.childCount; i < _dotsCount; i++)
		{
			GameObject dot = (GameObject)Instantiate(template.gameObject);
			dot.name = "Dot" + i;
			dot.transform.parent = transform;
			dot.transform.localPosition = template.localPosition + Vector3.right * 30f * i;
		}
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform dot = transform.GetChild(i);
			dot.gameObject.SetActive(i < _dotsCount);
			dot.GetComponent<UISprite>().color = i == _currentDot ? Color.white : Color.grey;
		}
	}
}
