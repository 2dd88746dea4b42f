/*
 * Turns a reported win or loss into the end-of-mission flow. On ConditionMet it stores the
 * gameplay time and starts a coroutine. The coroutine waits until no Loading instance exists,
 * waits a further delay, opens the final popup and plays a sound. One frame later it records
 * statistics, analytics and rewards for the result and flushes storage. Start replaces the last
 * progression statistics with the loaded mission's data.
 */
using System.Collections;
using UnityEngine;

public class WinLoseProcessor : SingletonMonoBehaviour<WinLoseProcessor>
{
    public LevelEarnedRewards rewards = new LevelEarnedRewards();

    protected override void Awake()
    {
        base.Awake();
        GameMessenger.Subscribe(GameMessenger.Messages.ConditionMet, this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameMessenger.Unsubscribe(GameMessenger.Messages.ConditionMet, this);
    }

    void Start()
    {
        MainSingleton.LevelProgression.ReplaceLastProgressionStatistics(SingletonMonoBehaviour<LevelRoot>.Instance.LoadedMissionData);
    }

    private void OnConditionMet(ResultConditionType type)
    {
        // The time is captured when the condition is met, so time spent during the popup delay is
        // not included.
        GameStatistic.SetValue("total_time_in_mission", GameplayTimeManager.GameplayTime);

        if (type == ResultConditionType.MissionFailedPlayerDead)
        {
            // Deaths wait PlayerHelper.Config.DelayAfterDeath; every other result waits
            // PlayerHelper.DelayAfterMissionComplete.
            StartCoroutine(WaitAndShowPopup(PlayerHelper.Config.DelayAfterDeath, type));
        }
        else
        {
            StartCoroutine(WaitAndShowPopup(PlayerHelper.DelayAfterMissionComplete, type));
        }
    }

    private void ShowReviveScreen()
    {
        var popup = RevivePopup.Open();
        popup.Init(Zenmetor.Localization.Strings.GetString("Revive Screen"));
        popup.closeButtonEnabled = false;
    }

    private void RestartLevel()
    {
        Loading.ReloadMission();
    }

    IEnumerator WaitAndShowPopup(float waitTime, ResultConditionType type)
    {
        // The wait checks once per frame, and the fixed delay starts only after no Loading
        // instance remains.
        while (SingletonSpawningMonoBehaviour<Loading>.Exists == true)
        {
            yield return null;
        }

        yield return new WaitForSeconds(waitTime);
        
        // Both failure types pass RestartLevel, which reloads the mission, as the third argument.
        // Other types pass LoadSceneAfterLevelFinished twice.
        if (type == ResultConditionType.MissionFailedPlayerDead)
            MissionFinalPopup.Open().Init(type, Loading.LoadSceneAfterLevelFinished, RestartLevel);
        else if (type == ResultConditionType.MissionFailed)
            MissionFinalPopup.Open().Init(type, Loading.LoadSceneAfterLevelFinished, RestartLevel);
        else
            MissionFinalPopup.Open().Init(type, Loading.LoadSceneAfterLevelFinished, Loading.LoadSceneAfterLevelFinished);
        
        
        GameMessenger.Send(GameMessenger.Messages.ShowWinLoseWindow);
        // MissionWin and MissionEndlessFinishedWaveGroup play the completion sound; every other
        // type plays the failure sound.
        MainSingleton.SoundManager.PlaySound(type == ResultConditionType.MissionWin ||
                                             type == ResultConditionType.MissionEndlessFinishedWaveGroup
            ? SoundManager.MISSION_COMPLETE_SOUND
            : SoundManager.MISSION_FAIL_SOUND);

        yield return new WaitForEndOfFrame();

        MissionData missionData = SingletonMonoBehaviour<LevelRoot>.Instance.LoadedMissionData;

        string missionID = GameAnalytics.KontagentMissionID(GameStatisticAnalytics.LastPlayedMissionTier, GameStatisticAnalytics.LastPlayedMissionType, GameStatisticAnalytics.LastPlayedMissionCounter, GameStatisticAnalytics.LastPlayedHeroicMission);
        // Only these three types get statistics, rewards, analytics and a storage flush. Any other
        // type, such as MissionEndlessFinishedWaveGroup, gets just the popup and the sound.
        switch (type)
        {
            case ResultConditionType.MissionWin:
                GameStatistic.SetValue("mission_result", "MC");

                // add new completed mission in dictionary of completed missions 
                GameStatisticAnalytics.AddMissionCompletedCount(missionData.MissionName, 1);
                // Completion is counted twice: once under the mission name and once under the ID
                // built from the last played tier, type, counter and heroic flag.
                GameStatisticAnalytics.AddMissionCompletedCount(missionID, 1);

                // Process progress data
                bool levelWonFirstTime;
                MainSingleton.LevelProgression.UpdateAfterWin(missionData, out levelWonFirstTime);

                //If the mission was finished succesfully reward
                rewards.AddForMission(SingletonMonoBehaviour<LevelRoot>.Instance.LoadedMissionData, true);

                // mission win analytics
                GameAnalytics.MissionCompleted(missionData.RewardSC(), missionData.RewardHC);

                // update killed enemies stat
                MainSingleton.PlayerData.NumKilledEnemies += GameStatistic.GetValueInt("killed_human_enemies");

                StorageManagerCached.Flush();

                break;
            case ResultConditionType.MissionFailedPlayerDead:
                //if the mission was failed, compensate
                rewards.AddForMission(missionData, false);
                GameStatistic.SetValue("mission_result", "MF");

                // mission fail lose (player dead) analytics
                string deadLocation = string.Empty;
                if (LevelRoot.CurrentBlocking != null)
                {
                    // CurrentBlockingIndex is zero-based, so +1 makes it one-based; index 2 is
                    // recorded as "[debug name, 3]".
                    int currentBlocking = SingletonMonoBehaviour<LevelRoot>.Instance.CurrentBlockingIndex + 1;
                    deadLocation = string.Format("[{0}, {1}]", LevelRoot.CurrentBlocking.GetDebugName(), currentBlocking);
                }
                // When no blocking is current, an empty string is written.
                GameStatistic.SetValue("dead_location", deadLocation);
                GameAnalytics.MissionFailed(missionData.LoseRewardSC(), missionData.LoseRewardHC, "player_dead");

                // update killed enemies stat
                MainSingleton.PlayerData.NumKilledEnemies += GameStatistic.GetValueInt("killed_human_enemies");

                StorageManagerCached.Flush();

                break;
            case ResultConditionType.MissionFailed:
                //if the mission was failed, compensate
                rewards.AddForMission(missionData, false);
                // This matches the death branch except that no dead_location is written and the
                // analytics reason is objective_failed.
                GameStatistic.SetValue("mission_result", "MF");

                // mission fail analytics
                GameAnalytics.MissionFailed(missionData.LoseRewardSC(), missionData.LoseRewardHC, "objective_failed");

                // update killed enemies stat
                MainSingleton.PlayerData.NumKilledEnemies += GameStatistic.GetValueInt("killed_human_enemies");

                StorageManagerCached.Flush();

                break;
        }
    }
}
