using System;
using UnityEngine;

/// <summary>
/// Places the effect PlayerDistance ahead of the player on the horizontal plane, facing back at the
/// player.
/// </summary>
public class EffectFollowPlayerPositionNotRotation : MonoBehaviour
{
	public float PlayerDistance = 50f;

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
		if (PlayerRoot.RotationTransform == null)
		{
			return;
		}
		Vector3 forward = PlayerRoot.RotationTransform.forward;
		// Flattening keeps the distance horizontal. If the player looks straight up or down, the
		// forward is zero and the effect sits on the player.
		forward.y = 0f;
		forward.Normalize();
		base.transform.position = PlayerRoot.Position + forward * this.PlayerDistance;
		Vector3 eulerAngles = base.transform.rotation.eulerAngles;
		eulerAngles.y = PlayerRoot.RotationTransform.eulerAngles.y + 180f;
		// Pitch 270 points the object's forward straight up. The yaw turns it to face the player.
		eulerAngles.x = 270f;
		base.transform.rotation = Quaternion.Euler(eulerAngles);
	}
}
