using UnityEngine;

namespace SimpleUI
{
	/// <summary>
	/// The game's buttons on the device's keys: Pause is the back key.
	/// </summary>
	public static class GameInput
	{
		public enum Buttons
		{
			Pause
		}

		public static bool GetButtonDown(Buttons button)
		{
			return Input.GetKeyDown(KeyCode.Escape);
		}
	}
}
