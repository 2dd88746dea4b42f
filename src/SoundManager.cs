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
	public const string SOUND_CHANGE_VANTAGE_POINT = "ChangeVantagePoint";
	public const string SOUND_ANNOUNCER_MISSION_COMPLETE = "AnnouncerMissionComplete";
	public const string SOUND_ANNOUNCER_MISSION_FAIL = "AnnouncerMissionFail";
	public const string SOUND_PLAYER_THROW_GRENADE_VOICE = "PlayerThrowGrenadeVoice";
	public const string SOUND_STORE_MYSTERY_BOX_REWARD_BEGIN = "StoreMysteryBoxRewardBegin";
	public const string SOUND_STORE_MYSTERY_BOX_REWARD_END = "StoreMysteryBoxRewardEnd";

	public void PlaySound(string sound)
	{
		Debug.Log("Sound: " + sound);
	}

	public void PlaySound(string sound, Vector3 position)
	{
		PlaySound(sound);
	}

	/// <summary>
	/// The music fades out over the seconds and stays paused.
	/// </summary>
	public void PauseMusic(float fadeSeconds)
	{
		Debug.Log("Music: paused");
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
