// Stand-in for NGUI (2.x) layout: UIGrid lays its active children out in cells; UISlider scales its
// foreground with its value; UIDraggablePanel moves its content under its clipping panel.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>Places each active child in the next cell, in sibling (or name) order.</summary>
	public void Reposition()
	{
		List<Transform> children = transform.Cast<Transform>().Where(t => !hideInactive || t.gameObject.activeSelf).ToList();
		if (sorted)
		{
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		int x = 0;
		int y = 0;
		foreach (Transform child in children)
		{
			float depth = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UISlider : MonoBehaviour
{
	public Transform foreground;
	public Vector2 fullSize = Vector2.zero;
	[SerializeField]
	float rawValue = 1f;

	/// <summary>Between 0 and 1; the foreground's width follows it.</summary>
	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			rawValue = Mathf.Clamp01(value);
			if (foreground != null)
			{
				if (fullSize == Vector2.zero) fullSize = foreground.localScale;
				foreground.localScale = new Vector3(fullSize.x * rawValue, fullSize.y, 1f);
			}
		}
	}
}

public class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
}

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = Vector3.one;
	public Vector3 currentMomentum = Vector3.zero;
	UIPanel mPanel;

	UIPanel Panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	/// <summary>The content's box in the panel's space, from the widgets under it.</summary>
	public Bounds bounds
	{
		get
		{
			bool any = false;
			Bounds result = new Bounds();
			foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
			{
				Vector3 size = widget.relativeSize;
				Vector2 offset = widget.pivotOffset;
				Vector3 from = new Vector3(offset.x * size.x, (offset.y - 1f) * size.y, 0f);
				Vector3 to = from + new Vector3(size.x, size.y, 0f);
				foreach (Vector3 corner in new[] { from, to })
				{
					Vector3 point = transform.InverseTransformPoint(widget.transform.TransformPoint(corner));
					if (!any)
					{
						result = new Bounds(point, Vector3.zero);
						any = true;
					}
					else
					{
						result.Encapsulate(point);
					}
				}
			}
			return result;
		}
	}

	/// <summary>Moves the content by relative while the clip range stays over the same place on screen.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 clip = Panel.clipRange;
		clip.x -= relative.x;
		clip.y -= relative.y;
		Panel.clipRange = clip;
	}

	/// <summary>Stops the momentum and puts the content's top left corner at the clip area's.</summary>
	public void ResetPosition()
	{
		currentMomentum = Vector3.zero;
		Bounds b = bounds;
		Vector4 clip = Panel.clipRange;
		MoveRelative(new Vector3(clip.x - clip.z * 0.5f - b.min.x, clip.y + clip.w * 0.5f - b.max.y, 0f));
	}

	public void DisableSpring()
	{
		currentMomentum = Vector3.zero;
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}
