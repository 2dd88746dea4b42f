/*
 * Counts down a mission's time limit while a blocking is in progress and feeds it to the HUD timer
 * panel. CurrentBlockingStarted starts the countdown and BlockingFinished stops it. Once the time
 * drops below zero, the timer sends BlockingFinished and then BlockingFailed. Init sets the start
 * time, which also serves as the panel's total.
 */
using UnityEngine;

public class MissionTimer : MonoBehaviour 
{
    private bool _playerFinishedTranslation;

    private float _activationTime;
    private float _triggerAfterSecondsWithBonus;

    private float _timerFlashingSeconds;

    void Awake()
    {
        GameMessenger.Subscribe(GameMessenger.Messages.BlockingFinished, this);
        GameMessenger.Subscribe(GameMessenger.Messages.CurrentBlockingStarted, this);
    }

    void OnDestroy()
    {
        GameMessenger.Unsubscribe(GameMessenger.Messages.BlockingFinished, this);
        GameMessenger.Unsubscribe(GameMessenger.Messages.CurrentBlockingStarted, this);
    }

    public void Init(float time)
    {
        _activationTime = time;
        _triggerAfterSecondsWithBonus = time;
        _playerFinishedTranslation = false;
    }
    
    void Update ()
    {
        // Nothing ticks while the bullet camera is active or when no blocking is running.
        if (CameraRoot.BulletCameraInAction
            || _playerFinishedTranslation == false)
            return;

        // Time only decreases when DebugRoot.TimersEnabled is set, but the HUD is still updated
        // every frame.
        if(DebugRoot.TimersEnabled)
            _activationTime -= TimeManager.DeltaTimeScaled;
        bool flashing = _activationTime <= _timerFlashingSeconds && _timerFlashingSeconds > 0.0f;
        if (HUD_Controller.Exists)
        {
            HUD_Controller.Instance.TimerPanel.SetTimerFlashing(flashing);
            HUD_Controller.Instance.TimerPanel.SetTime(_activationTime, _triggerAfterSecondsWithBonus);
        }

        // Time strictly below zero ends the blocking, and BlockingFinished is sent before
        // BlockingFailed.
        if (_activationTime < 0.0f)
        {
            GameMessenger.Send(GameMessenger.Messages.BlockingFinished);
            GameMessenger.Send(GameMessenger.Messages.BlockingFailed);
        }
    }

    /// <summary>
    /// Clears the flag checked at the top of Update, which stops the countdown until the next
    /// blocking starts.
    /// </summary>
    public void OnBlockingFinished()
    {
        _playerFinishedTranslation = false;
    }

    public void OnCurrentBlockingStarted()
    {
        _playerFinishedTranslation = true;
    }
}
