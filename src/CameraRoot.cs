using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mission's camera rig: the camera under it, the rays through its screen, the place it follows
/// and its field of view, and the effects (shakes, recoil) added to its view each frame.
/// </summary>
public class CameraRoot : SingletonMonoBehaviour<CameraRoot>
{
	/// <summary>
	/// A place the rig follows (a dummy object), reached over TimeInterpolate seconds.
	/// </summary>
	[System.Serializable]
	public class CameraParameters
	{
		public GameObject Dummy;
		public float TimeInterpolate;
		public InterpolateType Interpolate;

		public void InitForTransition(GameObject dummy, float timeInterpolate, InterpolateType interpolate)
		{
			Dummy = dummy;
			TimeInterpolate = timeInterpolate;
			Interpolate = interpolate;
		}
	}

	/// <summary>
	/// The camera's field of view on phones and tablets (wider than 4:3 is a phone), normal and
	/// zoomed, reached over TimeInterpolate seconds.
	/// </summary>
	public class CameraFovParameters
	{
		public float PhoneFOV;
		public float TabletFOV;
		public float PhoneZoomedFOV;
		public float TabletZoomedFOV;
		public float TimeInterpolate;
		public float MinZoomNumber;
		public float MaxZoomNumber;
	}

	private readonly List<ICameraBaseEffect> _effects = new List<ICameraBaseEffect>();
	private Camera _camera;
	private CameraParameters _binding;
	private Vector3 _bindFromPosition;
	private Quaternion _bindFromRotation;
	private float _bindTime;
	private CameraFovParameters _fov;
	private float _fovFrom;
	private float _fovTime;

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

	/// <summary>
	/// The rig travels from where it is to the binding's dummy and then follows it; binding the same
	/// dummy again goes on with the travel unless forced.
	/// </summary>
	public static void BindCamera(CameraParameters parameters, bool force)
	{
		if (!force && Instance._binding != null && Instance._binding.Dummy == parameters.Dummy)
		{
			return;
		}
		Instance._binding = parameters;
		Instance._bindFromPosition = Instance.transform.position;
		Instance._bindFromRotation = Instance.transform.rotation;
		Instance._bindTime = 0f;
	}

	public static void BindCameraFOV(CameraFovParameters parameters, bool force)
	{
		if (force || Instance._fov == null)
		{
			Instance._fov = parameters;
			Instance._fovFrom = UnityCamera.fieldOfView;
			Instance._fovTime = 0f;
		}
	}

	private static float Progress(ref float time, float duration)
	{
		time += Time.deltaTime;
		return duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
	}

	/// <summary>
	/// The rig stands where the data says, unbound, the camera with the data's field of view.
	/// </summary>
	public void SetCameraData(CameraData data)
	{
		_binding = null;
		transform.position = data.Position;
		transform.rotation = data.Rotation;
		if (data.FOV > 0f)
		{
			UnityCamera.fieldOfView = data.FOV;
		}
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
		if (_binding != null && _binding.Dummy != null)
		{
			float t = Progress(ref _bindTime, _binding.TimeInterpolate);
			transform.position = Vector3.Lerp(_bindFromPosition, _binding.Dummy.transform.position, t);
			transform.rotation = Quaternion.Slerp(_bindFromRotation, _binding.Dummy.transform.rotation, t);
		}
		if (_fov != null)
		{
			float fov = (float)Screen.width / Screen.height > 4f / 3f + 0.01f ? _fov.PhoneFOV : _fov.TabletFOV;
			UnityCamera.fieldOfView = Mathf.Lerp(_fovFrom, fov, Progress(ref _fovTime, _fov.TimeInterpolate));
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
