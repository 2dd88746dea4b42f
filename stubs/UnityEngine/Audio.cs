// Stand-in for the Unity engine's audio: the listener keeps its pause state; nothing is heard.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}
}
