// Stand-in for the Unity engine's audio: the listener keeps its pause state and a source whether it
// is muted; nothing is heard.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
	}
}
