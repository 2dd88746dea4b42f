using UnityEngine;

/// <summary>
/// Plays the game's sounds and music. Pausing the sounds pauses every audio source.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public void PauseSounds()
	{
		AudioListener.pause = true;
	}

	public void ResumeSounds()
	{
		AudioListener.pause = false;
	}
}
