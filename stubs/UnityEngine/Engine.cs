// Stand-in for the Unity engine's player loop. Not a Unity API: the host (and the tests) drive the
// game with Engine.RunFrame(deltaTime), which runs Start, FixedUpdate, Update, Invoke, coroutines,
// LateUpdate and the end-of-frame destroys in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// An engine component that moves with game time (animations, bodies, particles).
	/// </summary>
	internal interface IFrameTick
	{
		void Tick(float deltaTime);
	}

	public static class Engine
	{
		class PendingInvoke
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
		}

		static readonly List<GameObject> s_SceneObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();
		static int s_Frame;
		internal static string PendingScene;
		static int s_PhaseStamp;
		static float s_FixedTimeLeft;

		/// <summary>
		/// Builds a scene's root objects by name; set by the host. Application.LoadLevel calls it.
		/// </summary>
		public static Action<string> SceneBuilder;

		public static IEnumerable<GameObject> SceneObjects
		{
			get { return s_SceneObjects.ToArray(); }
		}

		public static IEnumerable<GameObject> RootObjects
		{
			get { return s_SceneObjects.Where(go => go.transform.parent == null).ToArray(); }
		}

		/// <summary>
		/// Drops every object, coroutine and pending call without running scripts, and restarts time.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in s_SceneObjects)
			{
				go.m_Destroyed = true;
				foreach (Component component in go.m_Components)
				{
					component.m_Destroyed = true;
				}
			}
			s_SceneObjects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_DestroyQueue.Clear();
			s_Frame = 0;
			s_FixedTimeLeft = 0f;
			PendingScene = null;
			Time.Reset();
			Input.BeginFrame();
			Input.BeginFrame();
			AudioListener.pause = false;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.isPlaying = true;
			Resources.ClearCache();
		}

		/// <summary>
		/// Runs one frame of deltaTime unscaled seconds.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			s_Frame++;
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			CallStarts();

			s_FixedTimeLeft += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && s_FixedTimeLeft >= Time.fixedDeltaTime)
			{
				s_FixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				ResumeCoroutines(c => c.m_Waiting is WaitForFixedUpdate);
			}
			Time.deltaTime = frameDelta;

			CallAll("Update");
			TickEngineComponents();
			RunInvokes();
			ResumeCoroutines(c => c.m_YieldFrame < s_Frame && (c.m_Waiting is WaitForSeconds
				? Time.time >= c.m_ResumeTime
				: !(c.m_Waiting is WaitForEndOfFrame || c.m_Waiting is WaitForFixedUpdate || c.m_Waiting is Coroutine)));
			CallAll("LateUpdate");
			ResumeCoroutines(c => c.m_Waiting is WaitForEndOfFrame);
			ProcessDestroyQueue();
			if (PendingScene != null)
			{
				string scene = PendingScene;
				PendingScene = null;
				LoadScene(scene);
			}
		}

		/// <summary>
		/// Runs frames until seconds of unscaled time have passed.
		/// </summary>
		public static void RunFor(float seconds, float deltaTime = 1f / 30f)
		{
			for (float passed = 0f; passed < seconds - 1e-5f; passed += deltaTime)
			{
				RunFrame(deltaTime);
			}
		}

		/// <summary>
		/// The application goes to the background (true) or comes back (false): OnApplicationPause
		/// goes to every active script, as in Unity.
		/// </summary>
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (!behaviour.m_Destroyed && behaviour.isActiveAndEnabled)
				{
					InvokeMessage(behaviour, "OnApplicationPause", paused, true);
				}
			}
		}

		internal static void Register(GameObject go)
		{
			s_SceneObjects.Add(go);
		}

		internal static void AddBehaviour(MonoBehaviour behaviour)
		{
			if (behaviour.gameObject.m_InScene)
			{
				s_Behaviours.Add(behaviour);
			}
		}

		// ---- life cycle ----

		/// <summary>
		/// Awake on first activation, then OnEnable or OnDisable to follow the active and enabled state.
		/// </summary>
		internal static void Refresh(MonoBehaviour behaviour)
		{
			GameObject go = behaviour.gameObject;
			if (behaviour.m_Destroyed || !go.m_InScene) return;
			if (!behaviour.m_Awoken && go.activeInHierarchy)
			{
				behaviour.m_Awoken = true;
				Call(behaviour, "Awake");
				if (behaviour.m_Destroyed) return;
			}
			bool live = behaviour.m_Awoken && behaviour.enabled && go.activeInHierarchy;
			if (live && !behaviour.m_OnEnableCalled)
			{
				behaviour.m_OnEnableCalled = true;
				Call(behaviour, "OnEnable");
			}
			else if (!live && behaviour.m_OnEnableCalled)
			{
				behaviour.m_OnEnableCalled = false;
				Call(behaviour, "OnDisable");
			}
			if (!go.activeInHierarchy)
			{
				StopAllCoroutines(behaviour);
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			if (!go.m_InScene) return;
			foreach (MonoBehaviour behaviour in go.m_Components.OfType<MonoBehaviour>().ToArray())
			{
				Refresh(behaviour);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				RefreshTree(child.gameObject);
			}
		}

		static void CallStarts()
		{
			for (int round = 0; round < 100; round++)
			{
				MonoBehaviour[] pending = s_Behaviours.Where(b => !b.m_Started && b.isActiveAndEnabled).ToArray();
				if (pending.Length == 0) return;
				foreach (MonoBehaviour behaviour in pending)
				{
					if (behaviour.m_Started || !behaviour.isActiveAndEnabled) continue;
					behaviour.m_Started = true;
					if (Call(behaviour, "Start") is IEnumerator routine)
					{
						StartCoroutine(behaviour, routine);
					}
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
			{
				if (behaviour.m_Started && !behaviour.m_Destroyed && behaviour.isActiveAndEnabled)
				{
					Call(behaviour, message);
				}
			}
		}

		static void TickEngineComponents()
		{
			foreach (GameObject go in s_SceneObjects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (IFrameTick component in go.m_Components.OfType<IFrameTick>().ToArray())
				{
					component.Tick(Time.deltaTime);
				}
			}
		}

		// ---- messages ----

		static MethodInfo[] FindMethods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] methods;
			if (!s_Methods.TryGetValue(key, out methods))
			{
				methods = new MethodInfo[0];
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo[] declared = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
					if (declared.Length > 0)
					{
						methods = declared;
						break;
					}
				}
				s_Methods[key] = methods;
			}
			return methods;
		}

		/// <summary>
		/// Calls a parameterless message; an exception is logged, as Unity does, and the game goes on.
		/// </summary>
		static object Call(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = FindMethods(behaviour.GetType(), message).FirstOrDefault(m => m.GetParameters().Length == 0);
			return method == null ? null : Invoke(behaviour, method, new object[0]);
		}

		static object Invoke(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>
		/// Calls the named method with value when it takes one argument, or with none. Returns what it returned.
		/// </summary>
		internal static object InvokeMessage(MonoBehaviour behaviour, string name, object value, bool hasValue)
		{
			MethodInfo[] methods = FindMethods(behaviour.GetType(), name);
			MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (method == null) return null;
			object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { value };
			return Invoke(behaviour, method, args);
		}

		internal static bool SendMessageTo(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour behaviour in go.m_Components.OfType<MonoBehaviour>().ToArray())
			{
				if (behaviour.m_Destroyed || FindMethods(behaviour.GetType(), name).Length == 0) continue;
				received = true;
				InvokeMessage(behaviour, name, value, true);
			}
			return received;
		}

		internal static void CheckReceiver(bool received, string name, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine { m_Owner = owner, m_Routine = routine };
			s_Coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		static void Step(Coroutine coroutine)
		{
			while (!coroutine.m_Done)
			{
				bool more;
				try
				{
					more = coroutine.m_Routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (coroutine.m_Done) return;
				if (!more)
				{
					Finish(coroutine);
					return;
				}
				object yielded = coroutine.m_Routine.Current;
				coroutine.m_YieldFrame = s_Frame;
				coroutine.m_YieldStamp = s_PhaseStamp;
				if (yielded is IEnumerator nested)
				{
					Coroutine child = new Coroutine { m_Owner = coroutine.m_Owner, m_Routine = nested };
					s_Coroutines.Add(child);
					coroutine.m_Waiting = child;
					Step(child);
					if (child.m_Done) continue;
					return;
				}
				coroutine.m_Waiting = yielded;
				if (yielded is Coroutine other)
				{
					if (other.m_Done) continue;
					return;
				}
				if (yielded is WaitForSeconds wait)
				{
					coroutine.m_ResumeTime = Time.time + wait.m_Seconds;
				}
				return;
			}
		}

		static void Finish(Coroutine coroutine)
		{
			coroutine.m_Done = true;
			s_Coroutines.Remove(coroutine);
			foreach (Coroutine waiter in s_Coroutines.Where(c => c.m_Waiting == coroutine).ToArray())
			{
				if (!waiter.m_Done && IsAlive(waiter.m_Owner))
				{
					Step(waiter);
				}
			}
		}

		static bool IsAlive(MonoBehaviour owner)
		{
			return !owner.m_Destroyed && owner.gameObject.activeInHierarchy;
		}

		static void ResumeCoroutines(Func<Coroutine, bool> due)
		{
			s_PhaseStamp++;
			foreach (Coroutine coroutine in s_Coroutines.ToArray())
			{
				if (coroutine.m_Done || coroutine.m_YieldStamp >= s_PhaseStamp) continue;
				if (!IsAlive(coroutine.m_Owner))
				{
					coroutine.m_Done = true;
					s_Coroutines.Remove(coroutine);
					continue;
				}
				if (due(coroutine))
				{
					Step(coroutine);
				}
			}
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in s_Coroutines.Where(c => ReferenceEquals(c.m_Owner, owner)).ToArray())
			{
				coroutine.m_Done = true;
				s_Coroutines.Remove(coroutine);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
		{
			s_Invokes.Add(new PendingInvoke { owner = owner, methodName = methodName, time = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (methodName == null || i.methodName == methodName));
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke pending in s_Invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToArray())
			{
				if (!s_Invokes.Contains(pending)) continue;
				s_Invokes.Remove(pending);
				if (!pending.owner.m_Destroyed && pending.owner.gameObject.activeInHierarchy)
				{
					InvokeMessage(pending.owner, pending.methodName, null, false);
				}
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj == null) return;
			s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void ProcessDestroyQueue()
		{
			foreach (KeyValuePair<Object, float> pending in s_DestroyQueue.ToArray())
			{
				if (pending.Value <= Time.time)
				{
					s_DestroyQueue.Remove(pending);
					DestroyNow(pending.Key);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.transform.parent != null)
				{
					go.transform.parent.m_Children.Remove(go.transform);
				}
				DestroyTree(go);
			}
			else if (obj is Component component)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted.");
					return;
				}
				DestroyComponent(component);
				component.gameObject.m_Components.Remove(component);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				DestroyComponent(component);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			go.transform.m_Destroyed = true;
			go.m_Destroyed = true;
			s_SceneObjects.Remove(go);
		}

		static void DestroyComponent(Component component)
		{
			if (component.m_Destroyed) return;
			if (component is MonoBehaviour behaviour)
			{
				if (behaviour.m_OnEnableCalled)
				{
					behaviour.m_OnEnableCalled = false;
					Call(behaviour, "OnDisable");
				}
				if (behaviour.m_Awoken)
				{
					Call(behaviour, "OnDestroy");
				}
				StopAllCoroutines(behaviour);
				CancelInvoke(behaviour, null);
				s_Behaviours.Remove(behaviour);
			}
			if (!(component is Transform))
			{
				component.m_Destroyed = true;
			}
		}

		/// <summary>
		/// Destroys the scene's objects but those kept with DontDestroyOnLoad, then builds the named scene.
		/// </summary>
		internal static void LoadScene(string sceneName)
		{
			Application.loadedLevelName = sceneName;
			Time.LevelLoaded();
			foreach (GameObject root in RootObjects)
			{
				if (!root.m_DontDestroyOnLoad)
				{
					DestroyNow(root);
				}
			}
			SceneBuilder?.Invoke(sceneName);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceObject = original as GameObject ?? (original as Component)?.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			if (sourceObject == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject clone = CloneObject(sourceObject, map);
			foreach (KeyValuePair<object, object> pair in map.ToArray())
			{
				if (pair.Key is Component source && !(source is Transform))
				{
					CopyFields(source, pair.Value, map);
				}
			}
			clone.name = sourceObject.name + "(Clone)";
			clone.transform.localPosition = position ?? sourceObject.transform.position;
			clone.transform.localRotation = rotation ?? sourceObject.transform.rotation;
			AddToScene(clone);
			RefreshTree(clone);
			return (Object)map[original];
		}

		/// <summary>
		/// A copy of a template that stays a template (outside the scene).
		/// </summary>
		internal static GameObject CloneTemplate(GameObject source)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = CloneObject(source, map);
			foreach (KeyValuePair<object, object> pair in map.ToArray())
			{
				if (pair.Key is Component component && !(component is Transform))
				{
					CopyFields(component, pair.Value, map);
				}
			}
			return clone;
		}

		static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(source.name, false);
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.tag = source.tag;
			clone.layer = source.layer;
			if (!source.activeSelf)
			{
				clone.SetActive(false);
			}
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component component in source.m_Components)
			{
				if (component is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.m_GameObject = clone;
				clone.m_Components.Add(copy);
				map[component] = copy;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				GameObject childClone = CloneObject(child.gameObject, map);
				childClone.transform.m_Parent = clone.transform;
				clone.transform.m_Children.Add(childClone.transform);
			}
			return clone;
		}

		static void AddToScene(GameObject go)
		{
			go.m_InScene = true;
			Register(go);
			foreach (MonoBehaviour behaviour in go.m_Components.OfType<MonoBehaviour>())
			{
				AddBehaviour(behaviour);
			}
			foreach (Transform child in go.transform.m_Children)
			{
				AddToScene(child.gameObject);
			}
		}

		/// <summary>
		/// Copies what Unity serializes: public fields and [SerializeField] ones, not readonly,
		/// static, [NonSerialized] or delegate fields. References inside the copied tree are re-pointed.
		/// </summary>
		internal static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(field)) continue;
					field.SetValue(to, CopyValue(field.GetValue(from), map));
				}
			}
		}

		static bool IsSerialized(FieldInfo field)
		{
			if (field.IsInitOnly || field.IsLiteral || field.IsNotSerialized) return false;
			if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) return false;
			return IsSerializableType(field.FieldType);
		}

		static bool IsSerializableType(Type type)
		{
			if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsPointer) return false;
			// Any struct passes here, while Unity serializes a custom struct only when it is
			// marked [Serializable].
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(type)) return true;
			// Multidimensional and nested collections, such as arrays of arrays or lists of lists,
			// pass this check, though Unity's serializer skips them.
			if (type.IsArray) return IsSerializableType(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(type.GetGenericArguments()[0]);
			return type.IsSerializable && !type.IsGenericType && !typeof(IDictionary).IsAssignableFrom(type);
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			// A null stays null here, while Unity's serializer turns a null serialized array, list
			// or serializable class field into an empty one.
			if (value == null) return null;
			Type type = value.GetType();
			if (value is Object obj)
			{
				object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			// A struct is returned as it is, so any array or class object inside it is shared with
			// the original; Unity's serialization copies those too.
			if (type.IsValueType || value is string) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, instance, map);
			return instance;
		}
	}
}
