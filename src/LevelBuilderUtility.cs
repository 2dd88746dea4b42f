using UnityEngine;

/// <summary>
/// Helpers of the level-building tools.
/// </summary>
public static class LevelBuilderUtility
{
	/// <summary>
	/// Destroys at once outside play (in the editor), and at the end of the frame in play.
	/// </summary>
	public static void DestroySafe(Object target)
	{
		if (Application.isPlaying)
		{
			Object.Destroy(target);
		}
		else
		{
			Object.DestroyImmediate(target);
		}
	}
}
