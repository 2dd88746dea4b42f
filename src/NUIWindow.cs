using UnityEngine;

/// <summary>
/// A screen or popup opened by type from its prefab view (Resources/TypeName).
/// </summary>
public class NUIWindow : NUIElement
{
	/// <summary>
	/// Opens the window: a closed cached one is reused, else a new one is made from its view.
	/// </summary>
	public static T Open<T>() where T : NUIWindow
	{
		return MainSingleton.NUI.windowManager.Open<T>();
	}

	/// <summary>
	/// A cached window is kept when closed and reused by the next Open; another is destroyed.
	/// </summary>
	public virtual bool IsCached()
	{
		return true;
	}

	public bool IsOpen
	{
		get { return MainSingleton.NUI.windowManager.activeWindows.Contains(this); }
	}

	public virtual void Close()
	{
		MainSingleton.NUI.windowManager.Close(this);
	}

	/// <summary>
	/// Called on each open, after Awake.
	/// </summary>
	protected virtual void OnActivate()
	{
	}

	/// <summary>
	/// Called on each close.
	/// </summary>
	protected virtual void OnDeactivate()
	{
	}

	internal void Activate()
	{
		OnActivate();
	}

	internal void Deactivate()
	{
		OnDeactivate();
	}
}
