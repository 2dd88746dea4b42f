/*
 * Runs the map scene's post-load tasks. The first map load of the process fires a game-launch ad
 * event, and each later load uses the last mission's statistics to offer a reward video and report
 * the win or loss to advertising once. Returning from the background fires the launch event again.
 * Every coroutine waits for the loading screen to disappear before acting.
 */
using System.Collections;
using UnityEngine;

public class MapComponents : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives scene reloads; only the first map load in the process counts as a
    /// launch.
    /// </summary>
    private static bool _firstLaunch = true;

    private bool _paused;

    private void Start()
    {
        SocialHelper.TryLogin();
        if (_firstLaunch)
        {
            _firstLaunch = false;
            base.StartCoroutine(PlayHavenGameLaunchDelayed());
        }
        else
        {
            ProgressionStatistics lastProgressionStatistics = MainSingleton.LevelProgression.LastProgressionStatistics;
            // True when there are statistics from a mission whose ad placement has not yet been
            // reported.
            bool flag = lastProgressionStatistics != null && !lastProgressionStatistics.PlacementShown;
            if (MainSingleton.IsTutorialCompleted && flag)
            {
                base.StartCoroutine(PlayHavenMissionFinishDelayed());
            }
            if (lastProgressionStatistics != null)
            {
                base.StartCoroutine(OfferMissionVideoRewardDelayed());
            }
        }
        if (MainSingleton.IsTutorialCompleted)
        {
            base.StartCoroutine(ReportAllAchievementsAndLeaderboardsDelayed());
        }
    }

    private void OnApplicationPause(bool pause)
    {
        // Returning from the background counts as a new launch for ads; the unpause that the
        // engine sends as the component starts does not.
        if (!pause && _paused)
        {
            base.StartCoroutine(PlayHavenGameLaunchDelayed());
        }
        _paused = pause;
    }

    private IEnumerator ReportAllAchievementsAndLeaderboardsDelayed()
    {
        while (Loading.Exists)
        {
            yield return null;
        }
        // Waits a further 1.5 seconds after loading before reporting to the social service.
        yield return new WaitForSeconds(1.5f);
        if (SocialHelper.IsPlayerAuthenticated())
        {
            SocialHelper.ReportLeaderboardsAndAchievements();
        }
        yield break;
    }

    private IEnumerator PlayHavenGameLaunchDelayed()
    {
        while (Loading.Exists)
        {
            yield return null;
        }
        if (MainSingleton.IsTutorialCompleted)
        {
            AdvertisingHelper.GameLaunch();
        }
        yield break;
    }

    /// <summary>
    /// Back from a mission, the free video reward it left waiting is offered once loading is over.
    /// </summary>
    private IEnumerator OfferMissionVideoRewardDelayed()
    {
        while (Loading.Exists)
        {
            yield return null;
        }
        if (AnnoyingPopupsHelper.CVAPopupCanBeShown())
        {
            CVAPopup.Open().Init(CVAPopup.CVAPopupMode.OfferReward);
        }
    }

    private IEnumerator PlayHavenMissionFinishDelayed()
    {
        // Stops early when the singleton or its statistics are gone by the time the coroutine
        // starts.
        if (!MainSingleton.Exists || MainSingleton.LevelProgression == null || MainSingleton.LevelProgression.LastProgressionStatistics == null)
        {
            yield break;
        }
        while (Loading.Exists)
        {
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(0.75f);
        // Waits while the reward popup cannot show and its state is still unknown; the loop ends
        // once either changes.
        while (!AnnoyingPopupsHelper.CVAPopupCanBeShown() && AnnoyingPopupsHelper.CVADlgState == AnnoyingPopupsHelper.CVADialogState.UNKNOWN)
        {
            yield return new WaitForFixedUpdate();
        }
        // Reports only when the video popup is unavailable. Marking PlacementShown stops a later
        // map load from reporting the same mission again, while any other outcome leaves it false.
        if (!AnnoyingPopupsHelper.CVAPopupCanBeShown() && AnnoyingPopupsHelper.CVADlgState == AnnoyingPopupsHelper.CVADialogState.UNAVAILABLE)
        {
            MainSingleton.LevelProgression.LastProgressionStatistics.PlacementShown = true;
            MissionData mission = MainSingleton.LevelProgression.LastProgressionStatistics.missionData;
            if (mission != null)
            {
                if (MainSingleton.LevelProgression.LastProgressionStatistics.Victory)
                {
                    AdvertisingHelper.MissionWin(mission);
                }
                else
                {
                    AdvertisingHelper.MissionFail(mission);
                }
            }
        }
        yield break;
    }

    private void OnDestroy()
    {
        // Stops any pending ad helper work when the map is torn down.
        PlayHavenHelper.Abort();
    }
}
