// Stand-in for NGUI (2.x) UIRoot, UICamera and NGUITools. UIRoot scales the UI so that one unit is one
// pixel of its active height; UICamera is the UI camera.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 800;

	public int activeHeight
	{
		get { return manualHeight; }
	}

	public float pixelSizeAdjustment
	{
		get { return (float)activeHeight / Screen.height; }
	}

	void Awake()
	{
		transform.localScale = Vector3.one * (2f / activeHeight);
	}

	void Update()
	{
		transform.localScale = Vector3.one * (2f / activeHeight);
	}
}

public class UICamera : MonoBehaviour
{
	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	/// <summary>
	/// Not NGUI's API: plays a tap on target as NGUI's input would, for the host and the tests.
	/// OnPress(true), OnPress(false) and OnClick go to the active object, unless its collider is
	/// switched off (then the tap misses it). Returns whether it was tapped.
	/// </summary>
	public static bool Tap(GameObject target)
	{
		Collider collider = target.GetComponent<Collider>();
		if (!target.activeInHierarchy || (collider != null && !collider.enabled))
		{
			return false;
		}
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : go.GetComponentInParent<T>();
	}

	/// <summary>The first camera whose culling mask draws the layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera camera in Camera.allCameras)
		{
			if ((camera.cullingMask & mask) != 0) return camera;
		}
		return null;
	}
}
