using UnityEngine;

/// <summary>
/// Base of the UI animations: after Play it shows its start for delayBeforeStart, then runs for duration seconds,
/// eased, and removes itself at the end unless told to stay.
/// </summary>
public abstract class UIAnimation : MonoBehaviour
{
	public string id = "";
	public float delayBeforeStart;
	public float duration = 0.3f;
	public Interpolators.EasingType easing = Interpolators.EasingType.Linear;
	public bool destroyOnFinish = true;
	/// <summary>The animation runs on real time, also while the game is paused.</summary>
	public bool ignoreTimeScale = true;
	/// <summary>The animation plays by itself when the object starts.</summary>
	public bool playOnStart;

	private bool _isPlaying;
	private float _elapsed;

	public bool isPlaying
	{
		get { return _isPlaying; }
	}

	/// <summary>
	/// Seconds into the animation itself (the delay not counted); setting it shows that moment.
	/// </summary>
	public float Time
	{
		get { return Mathf.Max(0f, _elapsed - delayBeforeStart); }
		set
		{
			_elapsed = delayBeforeStart + value;
			Apply(Progress());
		}
	}

	public virtual void Play()
	{
		_elapsed = 0f;
		_isPlaying = true;
		OnPlay();
		// A delayed animation shows its start while it waits.
		if (delayBeforeStart > 0f)
		{
			Apply(Progress());
		}
	}

	public void Stop()
	{
		_isPlaying = false;
	}

	protected virtual void OnPlay()
	{
	}

	/// <summary>
	/// Shows the animation at an eased progress between 0 and 1.
	/// </summary>
	protected abstract void Apply(float progress);

	private float Progress()
	{
		float t = duration > 0f ? Mathf.Clamp01((_elapsed - delayBeforeStart) / duration) : 1f;
		return Interpolators.Ease(easing, t);
	}

	protected virtual void Start()
	{
		if (playOnStart)
		{
			Play();
		}
	}

	protected virtual void Update()
	{
		if (!_isPlaying)
		{
			return;
		}
		_elapsed += TimeManager.GetUIAnimationDeltaTime(ignoreTimeScale);
		if (_elapsed < delayBeforeStart)
		{
			return;
		}
		Apply(Progress());
		if (_elapsed >= delayBeforeStart + duration)
		{
			_isPlaying = false;
			if (destroyOnFinish)
			{
				Destroy(this);
			}
		}
	}
}
