/*
 * Each frame, once a level exists and gameplay has started, copies the player's position and
 * rotation onto this object.
 */
using UnityEngine;

public class EffectFollowPlayerPosition : MonoBehaviour
{
	private void Update()
	{
		if (!SingletonMonoBehaviour<LevelRoot>.Exists)
		{
			return;
		}
		if (!LevelRoot.IsGameplayStarted)
		{
			return;
		}
		base.transform.position = PlayerRoot.Position;
		base.transform.rotation = PlayerRoot.RotationTransform.rotation;
	}
}
