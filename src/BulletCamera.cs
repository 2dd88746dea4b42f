using System;
using UnityEngine;

/// <summary>
/// The kill camera: it follows a killing shot for its duration, then the shot lands (the callback
/// deals the damage) and the camera goes.
/// </summary>
public class BulletCamera : SingletonMonoBehaviour<BulletCamera>
{
	public const float DURATION = 1.5f;

	private Action _onDone;
	private float _time;

	public HitDescriptor HitDescriptor
	{
		get; private set;
	}

	public AIBehaviour Target
	{
		get; private set;
	}

	public static BulletCamera Create(HitDescriptor hitDescriptor, AIBehaviour target, Action onDone)
	{
		BulletCamera camera = new GameObject("BulletCamera").AddComponent<BulletCamera>();
		camera.HitDescriptor = hitDescriptor;
		camera.Target = target;
		camera._onDone = onDone;
		camera.transform.position = hitDescriptor.sourcePosition;
		CameraRoot.BulletCameraInAction = true;
		return camera;
	}

	private void Update()
	{
		_time += Time.deltaTime;
		transform.position = Vector3.Lerp(HitDescriptor.sourcePosition, HitDescriptor.position, _time / DURATION);
		if (_time >= DURATION)
		{
			CameraRoot.BulletCameraInAction = false;
			Destroy(gameObject);
			_onDone();
		}
	}
}
