using UnityEngine;

/// <summary>
/// Plays the game's sounds and music; a played sound is named on the console (no audio here).
/// Pausing the sounds pauses every audio source.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public const string SOUND_PROCEED_BUTTON_CLICK = "ProceedButtonClick";
	public const string MISSION_COMPLETE_SOUND = "MissionComplete";
	public const string MISSION_FAIL_SOUND = "MissionFail";
	/// <summary>An enemy's shot that flies past the player (a rocket's).</summary>
	public const string SOUND_MISS_PLAYER = "MissPlayer";
	public const string SOUND_MISS_PLAYER_HEAVY = "MissPlayerHeavy";
	public const string SOUND_STORE_MYSTERY_BOX_REWARD_BEGIN = "StoreMysteryBoxRewardBegin";
	public const string SOUND_STORE_MYSTERY_BOX_REWARD_END = "StoreMysteryBoxRewardEnd";

	public string LastSound
	{
		get; private set;
	}

	public void PlaySound(string sound)
	{
		LastSound = sound;
		Debug.Log("Sound: " + sound);
	}

	public void PlaySound(string sound, Vector3 position)
	{
		PlaySound(sound);
	}

	public void PauseSounds()
	{
		AudioListener.pause = true;
	}

	public void ResumeSounds()
	{
		AudioListener.pause = false;
	}
}
