/*
 * Keeps a gameplay time scale, eases it toward a target over a transition, and each frame in
 * LateUpdate writes it into Unity's engine time scale, where pause and ForcedPause override it to
 * zero. LateUpdate also records real time since startup and its per-frame delta, then raises
 * OnUpdate. Static members read and write the one shared instance: RunSlomoEffect and Reset set
 * the targets that LateUpdate then consumes. The remaining methods pass exit prompts, wallet
 * callbacks and ad rewards on to other services.
 */
using System;
using Zenmetor.Analytics;
using AAds;

public class TimeManager: SingletonSpawningMonoBehaviour<TimeManager> {
    private const float MIN_TIME_SCALE = 0f;

    /// <summary>
    /// Forces the engine time scale to zero regardless
    /// of the gameplay time scale.
    /// </summary>
    public bool ForcedPause;
    /// <summary>
    /// _timeScale is the value pushed to the engine; _gameplayTimeScale holds the eased value,
    /// which is kept while paused so that resuming returns to it.
    /// </summary>
    private float _timeScale = 1f;
    private float _gameplayTimeScale = 1f;

    /// <summary>
    /// _targetDeltaTimeScale is the change per unscaled second, e.g. going from 1 to 0.2 over 2 s
    /// gives -0.4 per second.
    /// </summary>
    private float _targetTimeScale = 0;
    private float _targetDeltaTimeScale = 0;
    private float _targetTimeLeft = 0;
    /// <summary>
    /// This does, actually, set timescale to 0
    /// </summary>
    private bool _isPaused;

    private float _realtimeLast;
    private float _realtimeDelta;

    /// <summary>
    /// A negative value means "not read yet"; the PhysicsFixedTimeStep getter then caches
    /// Time.fixedDeltaTime on first access.
    /// </summary>
    private float _physicsFixedTimeStep = -1f;

    public static float Realtime {
        get { return Instance._realtimeLast; }
    }

    public static float RealtimeDelta {
        get { return Instance._realtimeDelta; }
    }

    public static void Pause() {
        Instance._isPaused = true;
    }

    public static void Resume() {
        if(Instance != null) {
            Instance._isPaused = false;
        }
    }

    public static bool IsPaused() {
        return Instance._isPaused;
    }
    
    public static float TimeScale {
        get {
            return Instance._timeScale;
        }
        private set {
            Instance._timeScale = value;
        }
    }

    public static float PhysicsFixedTimeStep {
        get {
            return (Instance._physicsFixedTimeStep >= 0f) ?
                Instance._physicsFixedTimeStep :
                (Instance._physicsFixedTimeStep = UnityEngine.Time.fixedDeltaTime);
        }
        private set {
            Instance._physicsFixedTimeStep = value;
        }
    }

    /// <summary>
    /// Recovers unscaled frame time, e.g. 0.008 s at scale 0.5 gives 0.016 s; returns 0 when the
    /// engine scale is about zero, so the division is skipped.
    /// </summary>
    public static float DeltaTimeScaled {
        get {
            float unscaledDeltaTime = 0;
            if (!UnityEngine.Mathf.Approximately(UnityEngine.Time.timeScale, 0f)) {
                unscaledDeltaTime = UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
            }
            return unscaledDeltaTime;
        }
    }

    /// <summary>
    /// Returns to normal speed and drops any running transition; the physics step is read again on
    /// next access. The pause flag is left unchanged.
    /// </summary>
    public static void Reset() {
        Instance._timeScale = 1f;
        Instance._gameplayTimeScale = Instance._timeScale;
        Instance._physicsFixedTimeStep = -1;

        Instance._targetTimeLeft = 0;
        Instance._targetTimeScale = 0;
        Instance._targetDeltaTimeScale = 0;
    }

    public static void RunSlomoEffectImmediately(float targetTimeScale) {
        RunSlomoEffect(targetTimeScale, 0);
    }

    /// <summary>
    /// The rate is measured from the current TimeScale, and _gameplayTimeScale is synced to it so
    /// the easing starts from there; a zero transition applies the target at once.
    /// </summary>
    public static void RunSlomoEffect(float targetTimeScale, float transitionTime) {
        Instance._targetTimeLeft = transitionTime;
        Instance._targetTimeScale = targetTimeScale;
        if(transitionTime > 0f) {
            Instance._targetDeltaTimeScale = (targetTimeScale - TimeScale) / transitionTime;
        } else {
            TimeScale = targetTimeScale;
        }
        Instance._gameplayTimeScale = TimeScale;
    }

    private void LateUpdate() {
        if(_isPaused) {
            TimeScale = 0f;
        } else {
            //Calculate time scale increment based on target timeScale and transition length
            if(_targetTimeLeft > 0) {
                // Unscaled time makes the transition length real seconds even while slowed down.
                float time = DeltaTimeScaled;
                _targetTimeLeft -= time;
                float scaleIncrement = _targetDeltaTimeScale * time;
                _gameplayTimeScale += scaleIncrement;
                // Overshoot snaps to the exact target, e.g. 0.1 s left with a 0.3 s frame ends the
                // transition at the target.
                if(_targetTimeLeft < 0) {
                    _targetTimeLeft = 0;
                    _gameplayTimeScale = _targetTimeScale;
                }
            }
            TimeScale = _gameplayTimeScale;
        }

        if(!UnityEngine.Mathf.Approximately(UnityEngine.Time.timeScale, TimeScale)) {
            UnityEngine.Time.timeScale = TimeScale;
        }

        // Applied after TimeScale, so TimeScale keeps its value; with the engine scale at zero,
        // DeltaTimeScaled returns 0 and transitions freeze.
        if(ForcedPause) {
            UnityEngine.Time.timeScale = 0f;
        }

        // Update realtime
        float realtimeCurrent = UnityEngine.Time.realtimeSinceStartup;
        // On the first frame _realtimeLast is 0, so the delta equals the whole time since startup.
        _realtimeDelta = realtimeCurrent - _realtimeLast;
        _realtimeLast = realtimeCurrent;

        if(OnUpdate != null) {
            OnUpdate();
        }
    }

    public event Action OnUpdate;

    /// <summary>
    /// Just limit delta regarding potential visual jumps that might appear on lags
    /// </summary>
    public static float GetUIAnimationDeltaTime(bool ignoreTimeScale) {
        // The delta is clamped to 0.05 s so one slow frame cannot make a UI animation jump. Real
        // time is used when the time scale is ignored, game time otherwise.
        float delta = ignoreTimeScale ? SingletonSpawningMonoBehaviour<TimeManager>.Instance._realtimeDelta : UnityEngine.Time.deltaTime;
        return (delta > 0.05f) ? 0.05f : delta;
    }

	#region unscaled time staff
	public static float GetRealTime() {
		return UnityEngine.Time.realtimeSinceStartup;
	}
	#endregion

	public void ExitPrompt(){
		GameplayTimeManager.SetPauseGame (true);
		if (AndroidUtils.Instance != null) {
            // The callback passed as the second argument lifts the pause set above.
            AndroidUtils.Instance.ShowExitPrompt(null, () => {
				GameplayTimeManager.SetPauseGame (false);
			});
		}
	}

	public void onGWalletBalanceChanged(){
		AIAP_Wrapper.Instance.onGWalletBalanceChanged ();
	}

	public void onGWalletSubscriptionRecommendationsChanged() {
		AIAP_Wrapper.Instance.onGWalletSubscriptionRecommendationsChanged();
	}

	#region ad media staff

	private void onTapjoyPointsReceived(string info){
		// info must be numeric text, since Convert.ToInt32 throws otherwise; the points are
		// cleared once the reward coroutine has started.
		int amount = Convert.ToInt32 (info);
		RewardObject rObject = new RewardObject ();
		rObject.RewardType = RewardType.HC;
		rObject.BaseRewardAmount = amount;
		StartCoroutine( AAds_Wrapper.Instance.DelayedRewarding (rObject, PlayerData.HCSource.Tapjoy, PlayerData.SCSource.None));
		Tapjoy.ClearPoints ();
	}
	#endregion
}
