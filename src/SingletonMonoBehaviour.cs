using UnityEngine;

/// <summary>
/// A scene component reachable through Instance while it lives; nothing is created on demand.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	private static T _instance;

	public static T Instance
	{
		get { return _instance; }
	}

	public static bool Exists
	{
		get { return _instance != null; }
	}

	protected virtual void Awake()
	{
		_instance = (T)this;
	}

	protected virtual void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
