// Stand-in for the Unity engine (UnityEngine.Input): keys pressed through PressKey (the tests play
// the device) are down for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Escape,
		Space
	}

	public static class Input
	{
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Down.Contains(key);
		}

		/// <summary>
		/// Not Unity's API: presses a key for the next frame.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			s_Pressed.Add(key);
		}

		internal static void BeginFrame()
		{
			s_Down = s_Pressed;
			s_Pressed = new HashSet<KeyCode>();
		}
	}
}
