using UnityEngine;

/// <summary>
/// The tutorial: its progress, and the object that leads it while it runs.
/// </summary>
public class TutorialRoot : MonoBehaviour
{
	/// <summary>
	/// The tutorial's hints.
	/// </summary>
	public TutorialHUD HUD;

	/// <summary>
	/// Whether the main tutorial has been played through.
	/// </summary>
	public static bool IsMainCompleted()
	{
		return TutorialSteps.IsStepCompleted(TutorialSteps.TutorialCompleted);
	}

	/// <summary>
	/// After the second combat mission of the tutorial, the main tutorial is complete.
	/// </summary>
	public static void TryStartAfterSecondCombatTutorial()
	{
		if (GameStatisticAnalytics.TutorialStepName == TutorialSteps.SecondMissionLoadingStarted)
		{
			GameStatistic.SetValue(GameStatistic.TUTORIAL_COMBAT_2_COMPLETE, true);
			GameStatisticAnalytics.TutorialStepName = TutorialSteps.TutorialCompleted;
			GameAnalytics.TutorialStepCompleted(TutorialSteps.TutorialCompleted);
		}
	}
}
