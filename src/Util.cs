using UnityEngine;

/// <summary>
/// Helpers for the scene hierarchy and transforms.
/// </summary>
public static class Util
{
	/// <summary>
	/// The T on the object at path under parent ("a/b"); null when the object or the component is missing.
	/// A GameObject or the Transform itself may be asked for too.
	/// </summary>
	public static T FindComponentInChilds<T>(Transform parent, string path) where T : class
	{
		Transform child = parent.Find(path);
		if (child == null)
		{
			return null;
		}
		if (typeof(T) == typeof(GameObject))
		{
			return child.gameObject as T;
		}
		return child.GetComponent<T>();
	}

	/// <summary>
	/// The first active object at or under root that holds a T.
	/// </summary>
	public static GameObject FindChildWithComponent<T>(Component root) where T : Component
	{
		T found = root.GetComponentInChildren<T>();
		return found != null ? found.gameObject : null;
	}

	public static T GetOrAddComponent<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		return component != null ? component : go.AddComponent<T>();
	}

	/// <summary>
	/// Whether time lies between from and to, both included.
	/// </summary>
	public static bool InRange(System.DateTime time, System.DateTime from, System.DateTime to)
	{
		return time >= from && time <= to;
	}

	public static void SetLocalY(Transform t, float y)
	{
		Vector3 position = t.localPosition;
		position.y = y;
		t.localPosition = position;
	}

	/// <summary>
	/// Puts t under parent at the parent's origin, unrotated and unscaled.
	/// </summary>
	public static void SetParentAndReset(Transform t, Transform parent)
	{
		t.parent = parent;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}
}
