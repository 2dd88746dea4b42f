/*
 * Base popup that builds a bordered background, a grunge layer and a top-right close button on
 * activation. Width and height are the content size, and the background is grown by the border
 * fields.
 */
using System;
using UnityEngine;

public class BasePopup : NUIPopup {
    #region Members

    protected UIBaseButton _closeButton;
    protected UISprite _background;
    protected UISprite _backgroundGrunge;
    private float _width;
    private float _height;

    protected float leftBorder = 12f;
    protected float rightBorder = 12f;
    protected float topBorder = 12f;
    protected float bottomBorder = 20f;
    #endregion

    #region Properties

    public bool closeButtonEnabled {
        get {
            return _closeButton.gameObject.activeSelf;
        }
        set {
            _closeButton.gameObject.SetActive(value);
        }
    }

    #endregion

    public void SetCloseButtonAction(Action onClick) {
        _closeButton.onClick += onClick;
    }

    /// <summary>
    /// Each setter passes the other current dimension through SetSize so both layers stay in step.
    /// </summary>
    public float width {
        get { return _width; }
        set { SetSize(value, height); }
    }

    public float height {
        get { return _height; }
        set { SetSize(width, value); }
    }

    /// <summary>
    /// The default 1270 by 1000 gives a 1294 by 1032 background, while the grunge keeps the content
    /// size.
    /// </summary>
    public virtual void SetSize(float width, float height) {
        _width = width;
        _height = height;
        UIUtil.SetSize(_background, width + leftBorder + rightBorder, height + topBorder + bottomBorder);
        UIUtil.SetSize(_backgroundGrunge, width, height);
    }

    protected override void OnActivate() {
        CheckPanelExists();

        _background = AttachPrefab<UISprite>("PopupBack", transform);
        _backgroundGrunge = AttachPrefab<UISprite>("PopupBackGrunge", transform);
        SetSize(1270f, 1000f);

        _closeButton = AttachPrefab<UIBaseButton>("CloseButton", transform);
        SetZOrder(_closeButton, -1);
        LayoutAbsolute(_closeButton, UIAnchorCustom.Side.TopRight, -60f, -60f, _background);
        // Assignment replaces any handlers on the new button, and SetCloseButtonAction adds to it
        // afterwards.
        _closeButton.onClick = Close;

        base.OnActivate();
    }

    protected override void OnDeactivate(){}
}
