/*
 * Defines the tutorial step names and an ordered table that gives each name a level and a counter.
 * Lookups go by position in that table: GetIndexForStep finds a name's index, and the other
 * helpers read the entry at that index or at a neighbouring one. A step counts as completed when
 * its index is not after the index of the step named in GameStatisticAnalytics.TutorialStepName.
 */
using System.Collections.Generic;

public static class TutorialSteps
{
    public const string TutorialStarted = "TUTORIAL_STARTED";

    public const string FirstMissionLoaded = "LOADING_1";

    public const string FirstMissionStarted = "TAPS_LOADING";

    public const string ArrowToStandUp = "ARROW_TO_STAND_UP";

    public const string TapToStandUp = "TAPS_STAND_UP";

    public const string SwipesToAim = "SWIPES_TO_AIM";

    public const string LocateMessage = "LOCATE_MESSAGE";

    public const string EnemyFound = "ENEMY_FOUND";

    public const string TapToZoom = "TAPS_ZOOM";

    public const string ArrowToFire = "ARROW_TO_FIRE";

    public const string TapToFire = "TAPS_FIRE";

    public const string EnemyIsSniped = "ENEMY_IS_SNIPED";

    public const string CameraTransition1Started = "CAMERA_1";

    public const string CameraTransition1Finished = "CAMERA_2";

    public const string KillAllMessage = "KILL_ALL_MESSAGE";

    public const string StandsUp = "STANDS_UP";

    public const string MachinegunShot = "MG_SHOT";

    public const string MachinegunEnemy1Killed = "ENEMY_IS_KILLED_1";

    public const string MachinegunEnemy2Killed = "ENEMY_IS_KILLED_2";

    public const string MachinegunEnemy3Killed = "ENEMY_IS_KILLED_3";

    public const string MachinegunEnemy4Killed = "ENEMY_IS_KILLED_4";

    public const string CameraTransition2Started = "CAMERA_3";

    public const string CameraTransition2Finished = "CAMERA_4";

    public const string DestroyTankMessage = "DESTROY_TANK_MESSAGE";

    public const string ShootsBazooka = "SHOOTS_BAZOOKA";

    public const string HitsTank = "HITS_TANK";

    public const string TankIsDestroyed = "TANK_IS_DESTROYED";

    public const string VictoryScreenAppears = "VICTORY";

    public const string TapToContinue = "TAPS_CONTINUE";

    public const string LoadingMetagamesStarted = "LOADING_2";

    public const string LoadingMetagamesFinished = "LOADING_3";

    public const string FirstStoreDialog = "FIRST_STORE_DIALOG";

    public const string TutorialOneTimeReward = "TUTORIAL_OT_REWARD";

    public const string TapToPacks = "TAPS_PACKS";

    public const string PurchaseMessage = "PURCHASE_MESSAGE";

    public const string TapToScreen = "TAPS_SCREEN";

    public const string PickPackMessage = "PICK_A_PACK_MESSAGE";

    public const string TapToPrice = "TAPS_PRICE";

    public const string ArrowToBack = "ARROW_TO_BACK";

    public const string TapToBack = "TAPS_BACK";

    public const string ArrowToMap = "ARROW_TO_MAP";

    public const string TapToMenuBattle = "TAPS_MENU_BATTLE";

    public const string MapMessage = "MAP";

    public const string TapToMap = "TAPS_MAP";

    public const string SelectLadderMessage = "SELECT_LADDER_MESSAGE";

    public const string TapToLadder = "TAPS_LADDER";

    public const string ArrowToBattle = "ARROW_TO_BATTLE";

    public const string TapToMapBattle = "TAPS_MAP_BATTLE";

    public const string SecondMissionLoadingStarted = "LOADING_4";

    public const string TutorialCompleted = "TUTORIAL_COMPLETED";

    public const string SniperTag = "SNIPER_TAG";

    public const string SniperTagWrong = "SNIPER_TAG_WRONG";

    public const string SniperTagZoom = "SNIPER_TAG_ZOOM";

    public const string SniperTagWrongConfirm = "SNIPER_TAG_WRONG_CONFIRM";

    public const string SniperTagRightConfirm = "SNIPER_TAG_RIGHT_CONFIRM";

    public const string SniperTagKill = "SNIPER_TAG_KILL";

    public const string SniperTagFail = "SNIPER_TAG_FAIL";
    
    /// <summary>
    /// One table entry: Name is what lookups match, while Level and Counter are returned exactly as
    /// stored.
    /// </summary>
    private class TutorialStepData
    {
        public string Name { get; private set; }

        public int Level { get; private set; }

        public int Counter { get; private set; }

        public TutorialStepData(string name, int level)
        {
            Name = name;
            Level = level;
            // With the two-argument constructor, Counter copies Level, so (TapToZoom, 8) has
            // counter 8.
            Counter = Level;
        }

        public TutorialStepData(string name, int level, int counter)
        {
            Name = name;
            Level = level;
            Counter = counter;
        }
    }

    /// <summary>
    /// Order matters here, because index, not Level, drives next/previous and completion. Indices 0
    /// to 48 match their levels. TutorialCompleted sits at index 49 with level 1 and counter 0xFF.
    /// The seven SniperTag entries follow at indices 50 to 56 with levels 49 to 55. Each name
    /// should appear once, since FindIndex returns only the first match.
    /// </summary>
    private static readonly List<TutorialStepData> _tutorialSteps = new List<TutorialStepData>()
    {
        new TutorialStepData(TutorialStarted, 0),
        new TutorialStepData(FirstMissionLoaded, 1),
        new TutorialStepData(FirstMissionStarted, 2),
        new TutorialStepData(ArrowToStandUp, 3),
        new TutorialStepData(TapToStandUp, 4),
        new TutorialStepData(SwipesToAim, 5),
        new TutorialStepData(LocateMessage, 6),
        new TutorialStepData(EnemyFound, 7),
        new TutorialStepData(TapToZoom, 8),
        new TutorialStepData(ArrowToFire, 9),
        new TutorialStepData(TapToFire, 10),
        new TutorialStepData(EnemyIsSniped, 11),
        new TutorialStepData(CameraTransition1Started, 12),
        new TutorialStepData(CameraTransition1Finished, 13),
        new TutorialStepData(KillAllMessage, 14),
        new TutorialStepData(StandsUp, 15),
        new TutorialStepData(MachinegunShot, 16),
        new TutorialStepData(MachinegunEnemy1Killed, 17),
        new TutorialStepData(MachinegunEnemy2Killed, 18),
        new TutorialStepData(MachinegunEnemy3Killed, 19),
        new TutorialStepData(MachinegunEnemy4Killed, 20),
        new TutorialStepData(CameraTransition2Started, 21),
        new TutorialStepData(CameraTransition2Finished, 22),
        new TutorialStepData(DestroyTankMessage, 23),
        new TutorialStepData(ShootsBazooka, 24),
        new TutorialStepData(HitsTank, 25),
        new TutorialStepData(TankIsDestroyed, 26),
        new TutorialStepData(VictoryScreenAppears, 27),
        new TutorialStepData(TapToContinue, 28),
        new TutorialStepData(LoadingMetagamesStarted, 29),
        new TutorialStepData(LoadingMetagamesFinished, 30),
        new TutorialStepData(FirstStoreDialog, 31),
        new TutorialStepData(TutorialOneTimeReward, 32),
        new TutorialStepData(TapToPacks, 33),
        new TutorialStepData(PurchaseMessage, 34),
        new TutorialStepData(TapToScreen, 35),
        new TutorialStepData(PickPackMessage, 36),
        new TutorialStepData(TapToPrice, 37),
        new TutorialStepData(ArrowToBack, 38),
        new TutorialStepData(TapToBack, 39),
        new TutorialStepData(ArrowToMap, 40),
        new TutorialStepData(TapToMenuBattle, 41),
        new TutorialStepData(MapMessage, 42),
        new TutorialStepData(TapToMap, 43),
        new TutorialStepData(SelectLadderMessage, 44),
        new TutorialStepData(TapToLadder, 45),
        new TutorialStepData(ArrowToBattle, 46),
        new TutorialStepData(TapToMapBattle, 47),
        new TutorialStepData(SecondMissionLoadingStarted, 48),
        new TutorialStepData(TutorialCompleted, 1, 0xFF),
        new TutorialStepData(SniperTag, 49),
        new TutorialStepData(SniperTagWrong, 50),
        new TutorialStepData(SniperTagZoom, 51),
        new TutorialStepData(SniperTagWrongConfirm, 52),
        new TutorialStepData(SniperTagRightConfirm, 53),
        new TutorialStepData(SniperTagKill, 54),
        new TutorialStepData(SniperTagFail, 55)
    };

    /// <summary>
    /// This is 57 with the table as written.
    /// </summary>
    public static int GetStepsCount()
    {
        return _tutorialSteps.Count;
    }

    /// <summary>
    /// An unknown name gives index -1, and the list indexer then throws
    /// ArgumentOutOfRangeException; the same holds for GetCounterForStep.
    /// </summary>
    public static int GetLevelForStep(string tutorialStep)
    {
        int stepIdex = GetIndexForStep(tutorialStep);
        return _tutorialSteps[stepIdex].Level;
    }

    public static int GetCounterForStep(string tutorialStep)
    {
        int stepIdex = GetIndexForStep(tutorialStep);
        return _tutorialSteps[stepIdex].Counter;
    }

    /// <summary>
    /// Matching uses string ==, so it is exact and case-sensitive. The result is -1 when no entry
    /// matches, including for null.
    /// </summary>
    public static int GetIndexForStep(string tutorialStep)
    {
        return _tutorialSteps.FindIndex(t => t.Name == tutorialStep);
    }

    public static string GetStepForIndex(int stepIndex)
    {
        return _tutorialSteps[stepIndex].Name;
    }

    /// <summary>
    /// Example: with TutorialStepName set to TapToZoom (index 8), indices up to 8 count as
    /// completed and 9 and above do not. After TutorialCompleted (index 49), the SniperTag steps at
    /// 50 to 56 count as not completed. If the stored name is not in the table, the current index
    /// is -1 and no table index counts as completed.
    /// </summary>
    public static bool IsStepCompleted(int stepIndex)
    {
        var currentStepIndex = GetIndexForStep(GameStatisticAnalytics.TutorialStepName);
        return stepIndex <= currentStepIndex;
    }

    /// <summary>
    /// An unknown name gives index -1 + 1 = 0 and returns TutorialStarted. The last entry,
    /// SniperTagFail, indexes 57 and throws. SecondMissionLoadingStarted returns TutorialCompleted.
    /// </summary>
    public static string GetNexStep(string tutorialStep)
    {
        int stepIdex = GetIndexForStep(tutorialStep);
        return _tutorialSteps[stepIdex + 1].Name;
    }

    /// <summary>
    /// Throws for the first entry (index -1) and for unknown names (index -2).
    /// </summary>
    public static string GetPreviousStep(string tutorialStep)
    {
        int stepIdex = GetIndexForStep(tutorialStep);
        return _tutorialSteps[stepIdex - 1].Name;
    }

    /// <summary>
    /// For the first entry or an unknown name, the index becomes -1 or -2, which is never above the
    /// current index (at least -1), so the result is true.
    /// </summary>
    public static bool IsPreviousStepCompleted(string tutorialStep)
    {
        var index = GetIndexForStep(tutorialStep) - 1;
        return IsStepCompleted(index);
    }

    /// <summary>
    /// An unknown name gives -1, which the integer overload always treats as completed.
    /// </summary>
    public static bool IsStepCompleted(string tutorialStep)
    {
        var index = GetIndexForStep(tutorialStep);
        return IsStepCompleted(index);
    }
}
