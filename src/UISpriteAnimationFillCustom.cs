using UnityEngine;

/// <summary>
/// Animates the fill amount of the attached UISprite over time.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(UISprite))]
[AddComponentMenu("NGUI/UI/Sprite Animation Fill Custom")]
public class UISpriteAnimationFillCustom : MonoBehaviour
{
    UISprite mSprite;
    float mFillAmount;

    [SerializeField]
    float mSpeed = 1f;
    
    [SerializeField]
    bool mLoop = true;
    
	bool mActive = true;

	/// <summary>
	/// Whether the animation will loop.
	/// </summary>

	public bool loop { get { return mLoop; } set { mLoop = value; } }

	/// <summary>
	/// Whether the animation is still playing
	/// </summary>

	public bool isPlaying { get { return mActive; } }

	void Start () { SetSprite(); }

    public void Init()
    {
        SetSprite();
    }

    public void SetFillAmount(float fillAmount)
    {
        mFillAmount = fillAmount;

        if (mSprite != null) mSprite.fillAmount = mFillAmount;
    }

    public void SetSpeed(float speed)
    {
        mSpeed = speed;
    }

    void Update ()
	{
        if (mActive && Application.isPlaying)
        {
            // Speed is fill per second, and a negative speed drains. Example: speed 0.5 fills from
            // 0 to 1 in 2 seconds.
            mFillAmount = Mathf.Clamp01(mFillAmount + mSpeed * Time.deltaTime);

            mSprite.fillAmount = mFillAmount;

            // Clamp01 returns exactly 0 or 1 at the bounds, so exact comparison is enough here.
            if ((mFillAmount == 1.0f && mSpeed > 0.0f) || (mFillAmount == 0.0f && mSpeed < 0.0f))
			{
				if (!mLoop) 
				{
					mActive = false;
				}
				else
				{
                    // A looping fill wraps round to the opposite end and goes on.
                    mFillAmount = mFillAmount != 0f ? 0 : 1f;
				}
			}
        }
    }

    void SetSprite ()
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
	}

	/// <summary>
	/// Reset the animation to the beginning.
	/// </summary>

	public void Reset ()
	{
		// The sprite is not touched here; it changes on the next Update.
		mActive = true;
        mFillAmount = 0f;
	}
}
