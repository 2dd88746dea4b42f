using System.Collections;
using UnityEngine;

/// <summary>
/// A scene root that sets itself up over several frames; its progress feeds the loading screen.
/// </summary>
public class InitializationMonoBehaviour : MonoBehaviour
{
	protected int _initializationStepsCount = 1;
	private int _initializationStepsDone;

	protected virtual void Awake()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	/// <summary>
	/// The share of steps done, from 0 to 1.
	/// </summary>
	public float GetInitializationProgress()
	{
		return Mathf.Clamp01((float)_initializationStepsDone / _initializationStepsCount);
	}

	/// <summary>
	/// Counts a step and gives the next frame to the rest of the game.
	/// </summary>
	public IEnumerator WaitForDelay()
	{
		_initializationStepsDone++;
		yield return null;
	}
}
