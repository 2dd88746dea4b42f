// Stand-in for the Unity engine (UnityEngine.GameObject): hierarchy, activation and components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		/// <summary>
		/// False for prefab templates: they live outside the scene and run no scripts.
		/// </summary>
		internal bool m_InScene;
		internal bool m_DontDestroyOnLoad;
		bool m_ActiveSelf = true;
		readonly Transform m_Transform;

		/// <summary>
		/// The tag and layer are plain fields with no checks here. In Unity, setting a tag the
		/// project does not define throws, and a layer outside 0 to 31 is refused with an error.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_InScene = inScene;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (inScene)
			{
				Engine.Register(this);
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				return m_InScene && !m_Destroyed && m_ActiveSelf
					&& (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.RefreshTree(this);
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Light light
		{
			get { return GetComponent<Light>(); }
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.m_GameObject = this;
			m_Components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.AddBehaviour(behaviour);
				Engine.Refresh(behaviour);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in m_Components)
			{
				if (component is T found) return found;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return m_Components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T[] GetComponents<T>()
		{
			return m_Components.OfType<T>().ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return m_Components.Where(type.IsInstanceOfType).ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentsInChildren(type, false).FirstOrDefault();
		}

		/// <summary>
		/// This object first, then its children depth first; inactive ones only when asked.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return GetComponentsInChildren<Component>(includeInactive).Where(type.IsInstanceOfType).ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.m_ActiveSelf) return;
			found.AddRange(go.m_Components.OfType<T>());
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				CollectInChildren(child.gameObject, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			// Unlike Unity, whose GetComponentInParent returns components only on active objects
			// by default, this walk up the parents ignores whether each object is active.
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.SendMessageTo(this, methodName, value);
			Engine.CheckReceiver(received, methodName, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				received |= Engine.SendMessageTo(t.gameObject, methodName, value);
			}
			Engine.CheckReceiver(received, methodName, options);
		}

		/// <summary>
		/// An active object by name, or by a path such as "Root/Child" ("/Root" only matches a root).
		/// </summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool rootOnly = name.StartsWith("/");
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in Engine.SceneObjects)
				{
					if (go.m_Transform.parent != null && rootOnly) continue;
					if (go.name != parts[0] || !go.activeInHierarchy) continue;
					Transform found = go.m_Transform.Find(string.Join("/", parts.Skip(1)));
					if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
				}
				return null;
			}
			return Engine.SceneObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
	}
}
