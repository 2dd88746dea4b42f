/*
 * Tracks seconds of unpaused gameplay and coordinates pausing. Update adds Time.deltaTime only
 * while the game is unpaused and LevelRoot reports that gameplay has started. It also opens the
 * settings popup on the Pause button. Pausing and resuming go through TimeManager, the
 * _isGamePaused flag and the sound manager.
 */
using UnityEngine;
using SimpleUI;

public class GameplayTimeManager : SingletonMonoBehaviour<GameplayTimeManager>
{
    private float _gameplayTime;
    public static float GameplayTime
    {
        get { return SingletonMonoBehaviour<GameplayTimeManager>.Instance._gameplayTime; }
    }

    private bool _isGamePaused;
    public static bool IsGamePaused
    {
        // With no instance the game reads as paused, so PauseGame does nothing and ResumeGame goes
        // ahead.
        get { return !Exists || Instance._isGamePaused; }
        private set
        {
            if (Exists == true)
            {
                Instance._isGamePaused = value;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Application.targetFrameRate = 60;

        _gameplayTime = 0;
    }

    private void Update()
    {
        if ( GameInput.GetButtonDown(GameInput.Buttons.Pause) == true)
        {
            MainSingleton.NUI.ShowSettingsPopup();
        }

        if ( IsGamePaused == false && LevelRoot.IsGameplayStarted == true )
        {
            _gameplayTime += Time.deltaTime;
        }
    }

    public static void SetPauseGame(bool pause)
    {
        // Without an instance, PauseGame would be skipped because IsGamePaused reads true, so this
        // branch calls TimeManager directly.
        if(Exists == true)
        {
            if (pause == true)
            {
                PauseGame();
            }
            else
            {
                ResumeGame();
            }
        }
        else
        {
            if (pause == true)
            {
                TimeManager.Pause();
            }
            else
            {
                TimeManager.Resume();
            }
        }
    }

    public static void PauseGame()
    {
        // The flag check turns repeated pause calls into no-ops, so TimeManager.Pause and
        // PauseSounds run once per pause.
        if(IsGamePaused == false)
        {
            TimeManager.Pause();

            IsGamePaused = true;

            MainSingleton.SoundManager.PauseSounds();
        }
    }

    public static void ResumeGame()
    {
        if (IsGamePaused == true)
        {
            TimeManager.Resume();

            IsGamePaused = false;

            // Sounds stay paused while a video-ad or TrialPay interface is open, or when
            // MainSingleton or its sound manager is missing; time still resumes.
            if ((!VideoAdsHelper.IsInterfaceOpen && !TrialPayManager.IsInterfaceOpen) && SingletonSpawningMonoBehaviour<MainSingleton>.Exists && MainSingleton.SoundManager != null)
            {
                MainSingleton.SoundManager.ResumeSounds();
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        // On returning from the background during unpaused play, with no Loading instance and an
        // unfinished level, the settings popup opens if at most one non-tutorial window is active.
        if (pause == false)
        {
            if (IsGamePaused == false)
            {
                if (SingletonSpawningMonoBehaviour<Loading>.Exists == false && WinLoseConditionChecker.IsLevelFinished == false)
                {
                    var windows = MainSingleton.NUI.windowManager.activeWindows.FindAll(w => w.GetType() != typeof(TutorialHUD));
                    if (windows.Count <= 1)
                    {
                        MainSingleton.NUI.ShowSettingsPopup();
                    }
                }
            }
        }
    }

    private void OnApplicationQuit()
    {
        OnApplicationPause(true);
    }
}
