// Stand-in for NGUI (2.x) widgets: UIWidget, UILabel, UISprite and UITexture keep their values
// (text, colour, alpha, sprite name, fill amount, depth) and register with their panel. A widget's
// size is its transform's scale, as in NGUI 2. Nothing is drawn.
using System;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected Pivot mPivot = Pivot.Center;
	[SerializeField]
	protected int mDepth;
	[SerializeField]
	protected Material mMat;
	protected UIPanel mPanel;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) CreatePanel();
			return mPanel;
		}
	}

	/// <summary>The widget's size before its transform's scale.</summary>
	public virtual Vector2 relativeSize
	{
		get { return Vector2.one; }
	}

	/// <summary>Where the pivot sits, as a fraction of the size: (0, 0) top left, (-1, 1) bottom right.</summary>
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 v = Vector2.zero;
			if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = -0.5f;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = -1f;
			if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f;
			else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) v.y = 1f;
			return v;
		}
	}

	/// <summary>Registers the widget with the nearest panel above it; a panel is added to the root when there is none.</summary>
	public void CreatePanel()
	{
		if (mPanel == null)
		{
			mPanel = UIPanel.Find(transform);
			mPanel.AddWidget(this);
		}
	}

	public virtual void MarkAsChanged()
	{
	}

	protected virtual void OnEnable()
	{
		CreatePanel();
	}

	protected virtual void OnDisable()
	{
		if (mPanel != null)
		{
			mPanel.RemoveWidget(this);
			mPanel = null;
		}
	}
}

public class UILabel : UIWidget
{
	[SerializeField]
	string mText = "";
	/// <summary>A localization key: when set, the label shows it in place of its text when enabled.</summary>
	public string localizedText;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	/// <summary>Half a line height a character, markup such as [ff0000] left out.</summary>
	public override Vector2 relativeSize
	{
		get { return new Vector2(System.Text.RegularExpressions.Regex.Replace(mText, @"\[[0-9a-fA-F]{6}\]|\[-\]", "").Length * 0.5f, 1f); }
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (!string.IsNullOrEmpty(localizedText))
		{
			text = localizedText;
		}
	}
}

public class UISprite : UIWidget
{
	[SerializeField]
	string mSpriteName = "";
	[SerializeField]
	float mFillAmount = 1f;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	[SerializeField]
	Texture mTexture;
	[SerializeField]
	Shader mShader;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Shader shader
	{
		get { return mShader; }
		set { mShader = value; }
	}
}
