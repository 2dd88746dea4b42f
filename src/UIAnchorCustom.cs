using UnityEngine;

/// <summary>
/// Positions the object relative to a side or corner of the screen, a panel or a widget.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Anchor(Custom)")]
public class UIAnchorCustom : MonoBehaviour
{
    /// <summary>
    /// Center keeps the rect's middle; every other value takes the matching edge or corner of the
    /// rect.
    /// </summary>
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center
    }

    // Container (parent panel) whose dimensions we will be using instead of the camera
    
    public Camera uiCamera;

    public UIWidget widgetContainer;

    public UIPanel panelContainer;

    /// <summary>
    /// Whether this anchor will be executed in the Start only, or on LateUpdate
    /// </summary>

    public bool runOnlyOnce;

    public enum OffsetType
    {
        Relative,  // 0-1 range
        Absolute, // Screen coordinates
        AbsoluteWithPixelSizeAdjustment // divided by the root's pixel size adjustment
    }

    // Which part of the screen the widget will be anchored to
    public Side side = Side.Center;

    // Whether there will be a half-pixel offset applied. For example: 2560x1600 screen simulated on a 1280x800 computer monitor
    public bool halfPixelOffset = true;

    // Relative or absolute offset to the anchor position
    public OffsetType offsetType;
    public Vector2 offset = Vector2.zero;

    // Cached transform
    private Transform mTrans;
    
    // Animation component, if any
    private Animation mAnim;

    // Whether the platform needs a half-pixel offset
    private bool mNeedsHalfPixelOffset;

    // Current dimensions; used for calculations
    private Rect mRect = new Rect();

    // UIRoot, if any. Used for calculating pixel size offsets
    private UIRoot mRoot;

    /// <summary>
    /// Awake caches the transform and Animation so Update does not look them up every frame.
    /// </summary>
    void Awake()
    {
        mTrans = base.transform;
        mAnim = animation;
    }

    // Use this for initialization
    void Start ()
    {
        // Looked up once in Start; the root-size branch in Update and the pixel-size offset both
        // skip the root when none is found.
        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);

        // Determine a half-pixel offset we'll need to apply
        mNeedsHalfPixelOffset = (Application.platform == RuntimePlatform.WindowsPlayer ||
                                 Application.platform == RuntimePlatform.XBOX360 ||
                                 Application.platform == RuntimePlatform.WindowsWebPlayer ||
                                 Application.platform == RuntimePlatform.WindowsEditor);  
        
        // Disable half pixel offset if the pixel shader model is 4 or higher
        if (mNeedsHalfPixelOffset) 
            mNeedsHalfPixelOffset = SystemInfo.graphicsShaderLevel < 40;

        // Automatically determine the UI camera
        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

        // Update the anchor
        Update();
    }

    /// <summary>
    /// Returns early while an animation is playing, so the anchor does not fight the animated
    /// position.
    /// </summary>
    void Update()
    {

        // Early-out if we're animating this transform
        if (mAnim != null && mAnim.enabled && mAnim.isPlaying)
            return;

        // Determine a position we'll be anchoring to, adjusted by container in case we have one
        bool orthographic = false;
        
        // The sources are checked in order: panel, then widget, then camera. With none of them,
        // the position is left untouched.
        if (panelContainer != null) // a panel is being used
        {
            if(panelContainer.clipping == UIDrawCall.Clipping.None)
            {
                // If it's not clipped, we will pretend it is by getting the root width/height
                float halfRootSize = (mRoot != null) ? (mRoot.activeHeight / (float)Screen.height * 0.5f) : 0.5f;
                // The screen is scaled to root units. Example: a 1280x800 screen with activeHeight
                // 640 gives halfRootSize 0.4 and a 1024x640 rect centred on 0,0.
                mRect.xMin = -Screen.width * halfRootSize;
                mRect.yMin = -Screen.height * halfRootSize;
                mRect.xMax = -mRect.xMin;
                mRect.yMax = -mRect.yMin;
            }
            else
            {
                var clipRange = panelContainer.clipRange;
                // clipRange holds centre (x, y) and size (z, w). Example: (0, 0, 400, 200) gives a
                // rect starting at -200, -100.
                mRect.x = clipRange.x - clipRange.z * 0.5f;
                mRect.y = clipRange.y - clipRange.w * 0.5f;
                mRect.width = clipRange.z;
                mRect.height = clipRange.w;
            }
        }
        else if (widgetContainer != null) // a widget is being used
        {
            Transform t = widgetContainer.cachedTransform;
            Vector3 size = t.localScale;
            Vector3 lpos = t.localPosition;
            Vector3 relativeSize = widgetContainer.relativeSize;
            Vector3 pivotOffset = widgetContainer.pivotOffset;

            // The pivot offset is scaled by the widget's scaled size, so mRect starts at the
            // widget's corner in its parent's space.
            pivotOffset.y -= 1f;
            pivotOffset.x *= widgetContainer.relativeSize.x * size.x;
            pivotOffset.y *= widgetContainer.relativeSize.y * size.y;

            mRect.x = lpos.x + pivotOffset.x;
            mRect.y = lpos.y + pivotOffset.y;
            mRect.width = relativeSize.x * size.x;
            mRect.height = relativeSize.y * size.y;
        }
        else if (uiCamera != null) // re-using the camera's values
        {
            // Marks mRect as screen pixels, so the result must go through ScreenToWorldPoint.
            orthographic = true;
            mRect = uiCamera.pixelRect;
        }
        else return; // no dimensions

        // Center-align the rect
        float cx = (mRect.xMin + mRect.xMax) * 0.5f;
        float cy = (mRect.yMin + mRect.yMax) * 0.5f;
        Vector3 v = new Vector3(cx, cy, 0f);

        // For Center, v keeps the centre computed above.
        if (side != Side.Center)
        {
            // Calculate the anchor position
            if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight)
                v.x = mRect.xMax;
            else if (side == Side.Top || side == Side.Center || side == Side.Bottom)
                v.x = cx;
            else
                v.x = mRect.xMin;

            if (side == Side.Top || side == Side.TopRight || side == Side.TopLeft)
                v.y = mRect.yMax;
            else if (side == Side.Left || side == Side.Center || side == Side.Right)
                v.y = cy;
            else
                v.y = mRect.yMin;
        }

        float width = mRect.width;
        float height = mRect.height;

        // A Relative offset is a fraction of the rect. Example: 0.1 on a 1000-wide rect adds 100.
        if (offsetType == OffsetType.Relative)
        {
            v.x += offset.x * width;
            v.y += offset.y * height;
        }
        else if (offsetType == OffsetType.Absolute)
        {
            v.x += offset.x;
            v.y += offset.y;
        }
        else if (offsetType == OffsetType.AbsoluteWithPixelSizeAdjustment && mRoot != null)
        {
            // Example: an offset of 20 with pixelSizeAdjustment 2 moves by 10. Without a UIRoot no
            // offset is applied.
            v.x += offset.x / mRoot.pixelSizeAdjustment;
            v.y += offset.y / mRoot.pixelSizeAdjustment;
        }


        if (orthographic)
        {
            if (uiCamera.orthographic)
            {
                // Rounding first puts the half-pixel shift on exact pixel boundaries.
                v.x = Mathf.Round(v.x);
                v.y = Mathf.Round(v.y);

                // Half-pixel offset
                if (halfPixelOffset && mNeedsHalfPixelOffset)
                {
                    v.x -= 0.5f;
                    v.y += 0.5f;
                }
            }

            // Reuses the object's current screen depth, so the conversion below does not move it
            // along the view axis.
            v.z = uiCamera.WorldToScreenPoint(mTrans.position).z;

            v = uiCamera.ScreenToWorldPoint(v);
        }
        else
        {
            // Rounded in container units before moving into world space.
            v.x = Mathf.Round(v.x);
            v.y = Mathf.Round(v.y);

            if (panelContainer != null)
            {
                v = panelContainer.cachedTransform.TransformPoint(v);
            }
            else if (widgetContainer != null)
            {
                Transform ct = widgetContainer.cachedTransform.parent;
                if (ct != null) v = ct.TransformPoint(v);
            }
            v.z = mTrans.position.z;
        }

        // Update the position
        if (mTrans.position != v) mTrans.position = v;
        
        // Only destroyed in play mode, so in edit mode the anchor keeps tracking. The last
        // position stays.
        if (runOnlyOnce && Application.isPlaying)
        {
            Destroy(this);
        }
    }
}
