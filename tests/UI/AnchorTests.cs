/*
 * Positions UIAnchorCustom objects under the NUI root against the screen, a clipped panel and a
 * sprite widget, using each offset type, and checks where frames put them. The expected x values
 * imply a screen 1280 wide centred on the origin: a right edge at 640 and a left edge at -640.
 */
using UnityEngine;
using Xunit;

public class AnchorTests : GameTest
{
	/// <summary>
	/// Builds an anchored child of parent with the given side, offset type and offset.
	/// </summary>
	static UIAnchorCustom Anchor(Transform parent, UIAnchorCustom.Side side, UIAnchorCustom.OffsetType type, Vector2 offset)
	{
		GameObject go = new GameObject("Anchored");
		go.layer = 5;
		go.transform.parent = parent;
		UIAnchorCustom anchor = go.AddComponent<UIAnchorCustom>();
		anchor.side = side;
		anchor.offsetType = type;
		anchor.offset = offset;
		return anchor;
	}

	[Fact]
	public void AnchorsToScreenPanelAndWidgetSidesWithEachOffsetKind()
	{
		Boot();
		Transform root = MainSingleton.NUI.transform;

		UIAnchorCustom screen = Anchor(root, UIAnchorCustom.Side.TopRight, UIAnchorCustom.OffsetType.Absolute, new Vector2(-60f, -40f));
		UIAnchorCustom relative = Anchor(root, UIAnchorCustom.Side.Left, UIAnchorCustom.OffsetType.Relative, new Vector2(0.25f, 0f));
		UIAnchorCustom panel = Anchor(root, UIAnchorCustom.Side.Bottom, UIAnchorCustom.OffsetType.Absolute, Vector2.zero);
		UIPanel clipped = new GameObject("Clipped").AddComponent<UIPanel>();
		clipped.transform.parent = root;
		clipped.transform.localPosition = Vector3.zero;
		clipped.transform.localScale = Vector3.one;
		clipped.clipping = UIDrawCall.Clipping.SoftClip;
		clipped.clipRange = new Vector4(100f, 50f, 400f, 200f);
		panel.panelContainer = clipped;

		GameObject background = new GameObject("Background");
		background.transform.parent = root;
		background.transform.localPosition = new Vector3(10f, 20f, 0f);
		background.transform.localScale = new Vector3(300f, 100f, 1f);
		UISprite widget = background.AddComponent<UISprite>();
		UIAnchorCustom pixel = Anchor(root, UIAnchorCustom.Side.TopLeft, UIAnchorCustom.OffsetType.AbsoluteWithPixelSizeAdjustment, new Vector2(20f, -20f));
		pixel.widgetContainer = widget;
		pixel.runOnlyOnce = true;

		Engine.RunFrame(1f / 30f);

		AssertNear(new Vector3(580f, 360f, 0f), screen.transform.localPosition);
		// A relative offset is a fraction of the screen: 0.25 of 1280 moves the left edge from
		// -640 to -320.
		AssertNear(new Vector3(-640f + 0.25f * 1280f, 0f, 0f), relative.transform.localPosition);
		// The panel's clip range has centre (100, 50) and size 400 by 200, so its bottom centre is
		// (100, 50 - 100).
		AssertNear(new Vector3(100f, -50f, 0f), panel.transform.localPosition);
		Transform once = pixel.transform;
		// The widget's 300 by 100 scale puts its top-left corner at (10 - 150, 20 + 50), and the
		// (20, -20) offset is then added.
		AssertNear(new Vector3(10f - 150f + 20f, 20f + 50f - 20f, 0f), once.localPosition);

		background.transform.localPosition = Vector3.zero;
		screen.offset = new Vector2(-100f, -40f);
		Engine.RunFrame(1f / 30f);
		// RunOnlyOnce removes the anchor after its first placement, so moving the background no
		// longer moves it.
		Assert.True(pixel == null);
		AssertNear(new Vector3(10f - 150f + 20f, 20f + 50f - 20f, 0f), once.localPosition);
		// Changing the screen anchor's x offset from -60 to -100 moves it from 580 to 540 on the
		// next frame.
		AssertNear(new Vector3(540f, 360f, 0f), screen.transform.localPosition);
	}
}
