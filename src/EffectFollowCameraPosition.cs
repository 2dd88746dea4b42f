/*
 * Each frame, once a level exists and gameplay has started, places the object Distance units along
 * the screen-centre ray and copies the camera's rotation.
 */
using UnityEngine;

public class EffectFollowCameraPosition : MonoBehaviour
{
	public float Distance = 5f;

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
		base.transform.position = CameraRoot.ScreenCenterRay.origin + CameraRoot.ScreenCenterRay.direction * this.Distance;
		base.transform.rotation = SingletonMonoBehaviour<CameraRoot>.Instance.transform.rotation;
	}
}
