using UnityEngine;

/// <summary>
/// A component that Instance creates on first use, on its own object kept across scene loads.
/// </summary>
public class SingletonSpawningMonoBehaviour<T> : MonoBehaviour where T : SingletonSpawningMonoBehaviour<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject holder = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(holder);
				_instance = holder.AddComponent<T>();
			}
			return _instance;
		}
	}

	public static bool Exists
	{
		get { return _instance != null; }
	}

	protected virtual void Awake()
	{
		if (_instance == null)
		{
			_instance = (T)this;
		}
	}

	protected virtual void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
