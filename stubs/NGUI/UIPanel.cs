// Stand-in for NGUI (2.x) panels: a panel keeps its widgets, its alpha and its clip range (centre x, y
// and size z, w in the panel's space). Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		SoftClip
	}
}

public class UIPanel : MonoBehaviour
{
	[SerializeField]
	float mAlpha = 1f;
	[SerializeField]
	UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField]
	Vector4 mClipRange = Vector4.zero;
	readonly List<UIWidget> mWidgets = new List<UIWidget>();

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	public List<UIWidget> widgets
	{
		get { return mWidgets; }
	}

	public void AddWidget(UIWidget widget)
	{
		if (!mWidgets.Contains(widget)) mWidgets.Add(widget);
	}

	public void RemoveWidget(UIWidget widget)
	{
		mWidgets.Remove(widget);
	}

	public void Refresh()
	{
		foreach (UIWidget widget in mWidgets.ToArray())
		{
			widget.MarkAsChanged();
		}
	}

	/// <summary>
	/// The move that brings the content rectangle (min, max) inside the clip area, or as near as it fits.
	/// </summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector2 half = new Vector2(mClipRange.z * 0.5f, mClipRange.w * 0.5f);
		Vector2 minArea = new Vector2(mClipRange.x - half.x, mClipRange.y - half.y);
		Vector2 maxArea = new Vector2(mClipRange.x + half.x, mClipRange.y + half.y);
		float extraX = (max.x - min.x) - (maxArea.x - minArea.x);
		float extraY = (max.y - min.y) - (maxArea.y - minArea.y);
		if (extraX > 0f)
		{
			minArea.x -= extraX;
			maxArea.x += extraX;
		}
		if (extraY > 0f)
		{
			minArea.y -= extraY;
			maxArea.y += extraY;
		}
		Vector3 offset = Vector3.zero;
		if (min.x < minArea.x) offset.x += minArea.x - min.x;
		if (max.x > maxArea.x) offset.x -= max.x - maxArea.x;
		if (min.y < minArea.y) offset.y += minArea.y - min.y;
		if (max.y > maxArea.y) offset.y -= max.y - maxArea.y;
		return offset;
	}

	/// <summary>The nearest panel at or above trans; one is added to the root when there is none.</summary>
	public static UIPanel Find(Transform trans)
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null) return panel;
		}
		return trans.root.gameObject.AddComponent<UIPanel>();
	}
}
