using UnityEngine;

/// <summary>
/// The player's animated body in a mission. Each action plays a named clip of the model's Animation
/// (the grip's prefix, the action, the cover's suffix: "rifle_grenade_start_sit") and calls its
/// callback once the clip has ended; a clip the model lacks ends at once.
/// </summary>
public class PlayerAnimatedModel : PlayerModel
{
	public enum EDeathType
	{
		LieDeath,
		SitDeath,
		RagdollDeath
	}

	public Transform GrenadeLeftBindDummy;
	public Transform GrenadeRightBindDummy;
	/// <summary>
	/// How far before the vantage point the arrival transition begins.
	/// </summary>
	public float SlideMotionDistance = 1f;

	private Animation _theAnimation;
	private string _waitAnimation = string.Empty;
	private AnimationEndedDelegate _onEndDelegate;

	private void Awake()
	{
		_theAnimation = GetComponent<Animation>();
	}

	private void Update()
	{
		// As the soldiers' model does: the callback may start a clip with its own callback, which
		// then stays.
		if (!_theAnimation.IsPlaying(_waitAnimation) && _onEndDelegate != null)
		{
			AnimationEndedDelegate call = _onEndDelegate;
			_onEndDelegate();
			if (call == _onEndDelegate)
			{
				_onEndDelegate = null;
			}
		}
	}

	/// <summary>
	/// What acts on the body's pose (the flame's damage) follows once the body has moved.
	/// </summary>
	private void LateUpdate()
	{
		GameMessenger.Send(GameMessenger.Messages.PlayerModelLateUpdated);
	}

	private static string Clip(string action, GripWeaponType grip, VantagePoint.CoverTypeEnum cover)
	{
		string prefix = grip == GripWeaponType.MACHINE_GUN ? "smg_" : grip == GripWeaponType.ROCKET_LAUNCHER ? "bazooka_" : "rifle_";
		string suffix = cover == VantagePoint.CoverTypeEnum.CoverSitting ? "_sit" : cover == VantagePoint.CoverTypeEnum.CoverStandingLeft ? "_left" : cover == VantagePoint.CoverTypeEnum.CoverStandingRight ? "_right" : string.Empty;
		return prefix + action + suffix;
	}

	private void Play(string clip, AnimationEndedDelegate onEnd)
	{
		_theAnimation.CrossFade(clip);
		_waitAnimation = clip;
		_onEndDelegate = onEnd;
	}

	private float Length(string clip)
	{
		AnimationState state = _theAnimation[clip];
		return state != null ? state.length : 0f;
	}

	/// <summary>
	/// How far the playing clip has got, from 0 to 1.
	/// </summary>
	private float Progress()
	{
		AnimationState state = _theAnimation[_waitAnimation];
		return state != null && state.enabled ? Mathf.Clamp01(state.normalizedTime) : 1f;
	}

	public void CancelDelegate()
	{
		_onEndDelegate = null;
	}

	/// <summary>
	/// Where the player stands at the point, in either pose.
	/// </summary>
	public Vector3 GetTargtePosition(VantagePoint vantagePoint, bool cover)
	{
		return vantagePoint.transform.position;
	}

	/// <summary>
	/// The squared distance from the point at which the arrival begins.
	/// </summary>
	public float GetSqrtSlideMotionDistance()
	{
		return SlideMotionDistance * SlideMotionDistance;
	}

	public void StartRunCrouchForward(GripWeaponType grip, AnimationEndedDelegate onEnd)
	{
		Play(Clip("run_crouch", grip, VantagePoint.CoverTypeEnum.CoverNone), onEnd);
	}

	public void StartRunCrouchLeft(GripWeaponType grip, AnimationEndedDelegate onEnd)
	{
		Play(Clip("run_crouch_left", grip, VantagePoint.CoverTypeEnum.CoverNone), onEnd);
	}

	public void StartRunCrouchRight(GripWeaponType grip, AnimationEndedDelegate onEnd)
	{
		Play(Clip("run_crouch_right", grip, VantagePoint.CoverTypeEnum.CoverNone), onEnd);
	}

	public void DoTransitionRunCrouch(GripWeaponType grip, VantagePoint.CoverTypeEnum cover, AnimationEndedDelegate onEnd)
	{
		Play(Clip("to_run_crouch", grip, cover), onEnd);
	}

	public void DoTransitionRunCrouchLeft(GripWeaponType grip, VantagePoint.CoverTypeEnum cover, AnimationEndedDelegate onEnd)
	{
		Play(Clip("to_run_crouch_left", grip, cover), onEnd);
	}

	public void DoTransitionRunCrouchRight(GripWeaponType grip, VantagePoint.CoverTypeEnum cover, AnimationEndedDelegate onEnd)
	{
		Play(Clip("to_run_crouch_right", grip, cover), onEnd);
	}

	public void DoTransitionFromRunCrouch(GripWeaponType grip, VantagePoint.CoverTypeEnum cover, AnimationEndedDelegate onEnd)
	{
		Play(Clip("from_run_crouch", grip, cover), onEnd);
	}

	public void DoTransitionFromRunCrouchLeft(GripWeaponType grip, VantagePoint.CoverTypeEnum cover, AnimationEndedDelegate onEnd)
	{
		Play(Clip("from_run_crouch_left", grip, cover), onEnd);
	}

	public void DoTransitionFromRunCrouchRight(GripWeaponType grip, VantagePoint.CoverTypeEnum cover, AnimationEndedDelegate onEnd)
	{
		Play(Clip("from_run_crouch_right", grip, cover), onEnd);
	}

	/// <summary>
	/// The length of the arrival transition that is playing.
	/// </summary>
	public float TransitionEndAnimationLength(GripWeaponType grip, VantagePoint.CoverTypeEnum cover)
	{
		return Length(_waitAnimation);
	}

	public float VantagePointAnimationProgress(GripWeaponType grip)
	{
		return Progress();
	}

	public float TransitionBeginAnimationProgress(GripWeaponType grip, VantagePoint.CoverTypeEnum cover)
	{
		return Progress();
	}

	public void DoDeath(WeaponType weaponType, EDeathType deathType, AnimationEndedDelegate onEnd)
	{
		string kind = deathType == EDeathType.SitDeath ? "sit" : deathType == EDeathType.RagdollDeath ? "ragdoll" : "lie";
		Play((weaponType == WeaponType.TANK ? "tank_death_" : "death_") + kind, onEnd);
	}

	public void DoRevive(EDeathType deathType, AnimationEndedDelegate onEnd)
	{
		Play(deathType == EDeathType.SitDeath ? "revive_sit" : "revive_lie", onEnd);
	}

	/// <summary>
	/// The weapon's recovery, stretched to last the given seconds.
	/// </summary>
	public void DoDistort(bool fromScope, AnimationEndedDelegate onEnd, VantagePoint.CoverTypeEnum cover, GripWeaponType grip, float seconds)
	{
		string clip = Clip(fromScope ? "distort_scope" : "distort", grip, cover);
		Play(clip, onEnd);
		if (_theAnimation[clip] != null && seconds > 0f)
		{
			_theAnimation[clip].speed = Length(clip) / seconds;
		}
	}

	public void DoWin(GripWeaponType grip, AnimationEndedDelegate onEnd)
	{
		Play(Clip("win", grip, VantagePoint.CoverTypeEnum.CoverNone), onEnd);
	}

	public void DoWinLoop(GripWeaponType grip)
	{
		Play(Clip("win_loop", grip, VantagePoint.CoverTypeEnum.CoverNone), null);
	}

	public void DoFlamethrowerWin(AnimationEndedDelegate onEnd)
	{
		Play("flamethrower_win", onEnd);
	}

	public void DoLose(AnimationEndedDelegate onEnd)
	{
		Play("lose", onEnd);
	}

	public void DoLoseLoop()
	{
		Play("lose_loop", null);
	}

	public void DoStartThrowGrenade(GripWeaponType grip, AnimationEndedDelegate onEnd, VantagePoint.CoverTypeEnum cover)
	{
		Play(Clip("grenade_start", grip, cover), onEnd);
	}

	public void DoEndThrowGrenade(GripWeaponType grip, AnimationEndedDelegate onEnd, VantagePoint.CoverTypeEnum cover)
	{
		Play(Clip("grenade_end", grip, cover), onEnd);
	}

	/// <summary>
	/// The wind-up's part of the whole throw's time.
	/// </summary>
	public float GetStartThrowGrenadeAnimationPart(GripWeaponType grip, VantagePoint.CoverTypeEnum cover)
	{
		float start = Length(Clip("grenade_start", grip, cover));
		float whole = start + Length(Clip("grenade_end", grip, cover));
		return whole > 0f ? start / whole : 0.5f;
	}

	public float GetEndThrowGrenadeAnimationPart(GripWeaponType grip, VantagePoint.CoverTypeEnum cover)
	{
		return 1f - GetStartThrowGrenadeAnimationPart(grip, cover);
	}
}
