using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for the scene hierarchy and transforms.
/// </summary>
public static class Util
{
	/// <summary>
	/// Puts the object and everything under it on the layer.
	/// </summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayer(child.gameObject, layer);
		}
	}

	/// <summary>
	/// The vector flat on the ground (its height dropped).
	/// </summary>
	public static Vector3 ZeroY(Vector3 v)
	{
		return new Vector3(v.x, 0f, v.z);
	}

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

	public static T FindComponentUpwards<T>(GameObject go) where T : Component
	{
		return go.GetComponentInParent<T>();
	}

	/// <summary>
	/// The child (at any depth) named name, or null.
	/// </summary>
	public static GameObject FindChild(GameObject root, string name)
	{
		return FindCustomChild(root, child => child.name == name);
	}

	/// <summary>
	/// The first object under root (root not included), depth first, that matches.
	/// </summary>
	public static GameObject FindCustomChild(GameObject root, System.Func<GameObject, bool> match)
	{
		if (root == null)
		{
			return null;
		}
		foreach (Transform child in root.transform)
		{
			if (match(child.gameObject))
			{
				return child.gameObject;
			}
			GameObject found = FindCustomChild(child.gameObject, match);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static Color ColorFromBytes(byte r, byte g, byte b, byte a)
	{
		return new Color32(r, g, b, a);
	}

	/// <summary>
	/// A colour from "#rrggbb" (or "#rrggbbaa").
	/// </summary>
	public static Color ColorFromHex(string hex)
	{
		string digits = hex.TrimStart('#');
		byte alpha = digits.Length >= 8 ? System.Convert.ToByte(digits.Substring(6, 2), 16) : (byte)255;
		return ColorFromBytes(System.Convert.ToByte(digits.Substring(0, 2), 16), System.Convert.ToByte(digits.Substring(2, 2), 16), System.Convert.ToByte(digits.Substring(4, 2), 16), alpha);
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

	private static readonly Dictionary<string, float> _rareTimes = new Dictionary<string, float>();

	/// <summary>
	/// True at most once a second for each owner and key.
	/// </summary>
	public static bool DoRarely(object owner, string key)
	{
		string id = owner.GetHashCode() + key;
		float last;
		if (_rareTimes.TryGetValue(id, out last) && Time.realtimeSinceStartup - last < 1f)
		{
			return false;
		}
		_rareTimes[id] = Time.realtimeSinceStartup;
		return true;
	}

	/// <summary>
	/// Two digits at least: 7 gives "07".
	/// </summary>
	public static string GetNumberWithZero(int number)
	{
		return number.ToString("00");
	}

	public static void SetLocal(Transform t, float x, float y, float z)
	{
		t.localPosition = new Vector3(x, y, z);
	}

	/// <summary>
	/// A new object from the prefab view of that name, or null when there is none.
	/// </summary>
	public static GameObject CreateGameObject(string prefabName)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		return prefab != null ? (GameObject)Object.Instantiate(prefab) : null;
	}

	/// <summary>
	/// The component on go or the nearest of its parents that has one.
	/// </summary>
	public static T FindComponentInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
