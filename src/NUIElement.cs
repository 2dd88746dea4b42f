using UnityEngine;

/// <summary>
/// Base of the game's UI elements: made from prefab views, they find their children by path and lay
/// out the elements attached to them.
/// </summary>
public class NUIElement : MonoBehaviour
{
	public Transform cachedTransform
	{
		get { return transform; }
	}

	/// <summary>
	/// Instantiates the prefab view at the resource path and returns its T. The new object has no parent.
	/// </summary>
	public static T Create<T>(string prefabName) where T : Component
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("No prefab view " + prefabName);
			return null;
		}
		GameObject go = (GameObject)Instantiate(prefab);
		go.name = prefab.name;
		if (MainSingleton.Exists)
		{
			foreach (NUIElement element in go.GetComponentsInChildren<NUIElement>(true))
			{
				MainSingleton.NUI.elementManager.Add(element);
			}
		}
		return go.GetComponent<T>();
	}

	/// <summary>
	/// A new element from its prefab view, placed under parent.
	/// </summary>
	public T AttachElement<T>(string prefabName, Transform parent) where T : Component
	{
		T element = Create<T>(prefabName);
		Util.SetParentAndReset(element.transform, parent);
		return element;
	}

	/// <summary>
	/// A widget or other part from its prefab view, placed under parent once: a part already attached there is kept.
	/// </summary>
	public T AttachPrefab<T>(string prefabName, Transform parent) where T : Component
	{
		Transform attached = parent.Find(prefabName);
		return attached != null ? attached.GetComponent<T>() : AttachElement<T>(prefabName, parent);
	}

	/// <summary>
	/// Sets component to the T on the child at path; a missing child is logged and leaves it as it was.
	/// </summary>
	public void GetComponent<T>(ref T component, string path) where T : class
	{
		T found = Util.FindComponentInChilds<T>(transform, path);
		if (found == null)
		{
			Debug.LogError(name + ": no " + typeof(T).Name + " at " + path);
			return;
		}
		component = found;
	}

	/// <summary>
	/// The T on the child at path, or null (logged unless logMissing is false).
	/// </summary>
	public void GetComponent<T>(out T component, string path, bool logMissing = true) where T : class
	{
		component = Util.FindComponentInChilds<T>(transform, path);
		if (component == null && logMissing)
		{
			Debug.LogError(name + ": no " + typeof(T).Name + " at " + path);
		}
	}

	/// <summary>
	/// Like GetComponent, for a child that may be missing: returns whether it was found.
	/// </summary>
	public bool TryGetComponent<T>(ref T component, string path) where T : class
	{
		T found = Util.FindComponentInChilds<T>(transform, path);
		if (found != null)
		{
			component = found;
		}
		return found != null;
	}

	/// <summary>
	/// Puts the part in front of (negative) or behind (positive) its siblings.
	/// </summary>
	public void SetZOrder(Component part, int order)
	{
		Vector3 position = part.transform.localPosition;
		position.z = order;
		part.transform.localPosition = position;
	}

	/// <summary>
	/// Places the part once at a side of container, moved by (x, y) UI units.
	/// </summary>
	public void LayoutAbsolute(Component part, UIAnchorCustom.Side side, float x, float y, UIWidget container)
	{
		UIAnchorCustom anchor = part.gameObject.AddComponent<UIAnchorCustom>();
		anchor.side = side;
		anchor.widgetContainer = container;
		anchor.offsetType = UIAnchorCustom.OffsetType.Absolute;
		anchor.offset = new Vector2(x, y);
		anchor.runOnlyOnce = true;
	}

	/// <summary>
	/// Gives the element its own panel when it has none.
	/// </summary>
	public void CheckPanelExists()
	{
		Util.GetOrAddComponent<UIPanel>(gameObject);
	}

	public void Remove()
	{
		Destroy(gameObject);
	}
}
