using UnityEngine;

namespace Normandy.AITank
{
	/// <summary>
	/// A tank's mind; its engine and guns are heard only while not muted.
	/// </summary>
	public abstract class AITankBehaviour : AIBehaviour
	{
		public void MuteSounds(bool mute)
		{
			foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
			{
				source.mute = mute;
			}
		}
	}
}
