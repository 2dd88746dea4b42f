/// <summary>
/// The tutorial's progress.
/// </summary>
public class TutorialRoot
{
	/// <summary>
	/// Whether the main tutorial has been played through.
	/// </summary>
	public static bool IsMainCompleted()
	{
		return TutorialSteps.IsStepCompleted(TutorialSteps.TutorialCompleted);
	}
}
