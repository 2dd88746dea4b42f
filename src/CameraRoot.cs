using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mission's camera rig: the camera under it, the rays through its screen, and the effects
/// (shakes, recoil) added to its view each frame.
/// </summary>
public class CameraRoot : SingletonMonoBehaviour<CameraRoot>
{
	private readonly List<ICameraBaseEffect> _effects = new List<ICameraBaseEffect>();
	private Camera _camera;

	/// <summary>
	/// Whether the kill camera is playing.
	/// </summary>
	public static bool BulletCameraInAction
	{
		get; set;
	}

	public static Camera UnityCamera
	{
		get
		{
			if (Instance._camera == null)
			{
				Instance._camera = Instance.GetComponentInChildren<Camera>();
			}
			return Instance._camera;
		}
	}

	/// <summary>
	/// The ray through the screen's centre, where the player aims.
	/// </summary>
	public static Ray ScreenCenterRay
	{
		get { return ScreenPointRay(UnityCamera.pixelWidth * 0.5f, UnityCamera.pixelHeight * 0.5f); }
	}

	public static Ray ScreenPointRay(float x, float y)
	{
		return UnityCamera.ScreenPointToRay(new Vector3(x, y, 0f));
	}

	public static void AddCameraEffect(ICameraBaseEffect effect)
	{
		if (Exists && !Instance._effects.Contains(effect))
		{
			Instance._effects.Add(effect);
		}
	}

	public static void RemoveCameraEffect(ICameraBaseEffect effect)
	{
		if (Exists)
		{
			Instance._effects.Remove(effect);
		}
	}

	/// <summary>
	/// The playing effects' offsets and rotations make the camera's pose under the rig (a rig with
	/// no camera yet has nothing to move).
	/// </summary>
	private void LateUpdate()
	{
		if (UnityCamera == null)
		{
			return;
		}
		Vector3 offset = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		foreach (ICameraBaseEffect effect in _effects)
		{
			if (effect.IsPlaying() && (effect.GetMonoBehaviour().enabled || effect.IgnoreDisabled()))
			{
				offset += effect.GetTransfomOffset();
				rotation *= effect.GetTransfomRotation();
			}
		}
		UnityCamera.transform.localPosition = offset;
		UnityCamera.transform.localRotation = rotation;
	}
}
