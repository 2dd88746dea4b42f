using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Opens and closes the windows under the UI root, and keeps closed cached windows for reuse.
/// </summary>
public class NUIWindowManager
{
	private readonly Transform _root;
	private readonly List<NUIWindow> _closedWindows = new List<NUIWindow>();

	/// <summary>
	/// The open windows, oldest first.
	/// </summary>
	public List<NUIWindow> activeWindows = new List<NUIWindow>();

	public NUIWindowManager(Transform root)
	{
		_root = root;
	}

	public T Open<T>() where T : NUIWindow
	{
		activeWindows.RemoveAll(w => w == null);
		_closedWindows.RemoveAll(w => w == null);

		// One screen of a kind at a time: an open one is kept.
		T open = activeWindows.OfType<T>().FirstOrDefault(w => w.GetType() == typeof(T) && w is BaseHomeScreen);
		if (open != null)
		{
			return open;
		}

		T window = _closedWindows.OfType<T>().FirstOrDefault(w => w.GetType() == typeof(T));
		if (window != null)
		{
			_closedWindows.Remove(window);
			window.gameObject.SetActive(true);
		}
		else
		{
			window = NUIElement.Create<T>(typeof(T).Name);
			Util.SetParentAndReset(window.transform, _root);
		}
		// A newer window is in front of the older ones.
		window.transform.localPosition = new Vector3(0f, 0f, -10f * (activeWindows.Count + 1));
		activeWindows.Add(window);
		window.Activate();
		return window;
	}

	public void Close(NUIWindow window)
	{
		if (!activeWindows.Remove(window))
		{
			return;
		}
		window.Deactivate();
		window.gameObject.SetActive(false);
		if (window.IsCached())
		{
			_closedWindows.Add(window);
		}
		else
		{
			Object.Destroy(window.gameObject);
		}
	}

	public void CloseAllPopus()
	{
		foreach (NUIPopup popup in activeWindows.OfType<NUIPopup>().Reverse().ToArray())
		{
			popup.Close();
		}
	}
}
