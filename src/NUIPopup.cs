using UnityEngine;

/// <summary>
/// A window over the others: it dims what lies behind it, fades in, and may close on a tap outside.
/// </summary>
public class NUIPopup : NUIWindow
{
	public const string FADE_NAME = "Fade";

	public bool closeOnTapOutsideOfWindow = true;

	/// <summary>
	/// How dark the fade behind the popup is.
	/// </summary>
	public virtual float GetFadeAlpha()
	{
		return 0.7f;
	}

	/// <summary>
	/// Seconds the popup takes to fade in.
	/// </summary>
	public virtual float GetAnimationDuration()
	{
		return 0.2f;
	}

	/// <summary>
	/// Sets up the fade behind the popup (a tap on it is a tap outside the window) and fades the popup in.
	/// </summary>
	protected override void OnActivate()
	{
		Transform fade = transform.Find(FADE_NAME);
		if (fade == null)
		{
			fade = new GameObject(FADE_NAME).transform;
			fade.parent = transform;
			fade.localPosition = new Vector3(0f, 0f, 10f);
			fade.localScale = new Vector3(4096f, 4096f, 1f);
			UISprite sprite = fade.gameObject.AddComponent<UISprite>();
			sprite.color = Color.black;
			fade.gameObject.AddComponent<BoxCollider>();
			fade.gameObject.AddComponent<UIBaseButton>().onClick = OnTapOutside;
		}
		fade.GetComponent<UISprite>().alpha = GetFadeAlpha();

		float duration = GetAnimationDuration();
		if (duration > 0f)
		{
			CheckPanelExists();
			gameObject.AddComponent<UIAnimationAlpha>().Setup(0f, 1f, 0f, duration, Interpolators.EasingType.Linear).Play();
		}
	}

	private void OnTapOutside()
	{
		if (closeOnTapOutsideOfWindow)
		{
			Close();
		}
	}
}
