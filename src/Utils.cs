using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Shared helpers.
/// </summary>
public static class Utils
{
	public const string SOFT_CURRENCY = "soft";
	public const string HARD_CURRENCY = "hard";
	public const string GEMS_CURRENCY = "gems";
	public const string ENERGY = "energy";

	public static bool IsSoftCurrency(string id)
	{
		return id == SOFT_CURRENCY;
	}

	public static bool IsHardCurrency(string id)
	{
		return id == HARD_CURRENCY;
	}

	public static bool IsGemsCurrency(string id)
	{
		return id == GEMS_CURRENCY;
	}

	public static bool IsEnergy(string id)
	{
		return id == ENERGY;
	}

	public static float ConvertBytesToMegabytes(long bytes)
	{
		return bytes / 1048576f;
	}

	public static string HardCurrencyName()
	{
		return HARD_CURRENCY;
	}

	/// <summary>
	/// Copies each public field of from onto the field of the same name and type in to, except the
	/// excluded names; with onlySet, null and default values are not copied.
	/// </summary>
	public static void OverrideObject(object from, object to, bool onlySet, List<string> excluded)
	{
		foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			FieldInfo target = to.GetType().GetField(field.Name, BindingFlags.Instance | BindingFlags.Public);
			if (target == null || target.FieldType != field.FieldType || (excluded != null && excluded.Contains(field.Name)))
			{
				continue;
			}
			object value = field.GetValue(from);
			if (onlySet && (value == null || (field.FieldType.IsValueType && value.Equals(Activator.CreateInstance(field.FieldType)))))
			{
				continue;
			}
			target.SetValue(to, value);
		}
	}

	public static void OverrideObject(object from, object to)
	{
		OverrideObject(from, to, false, null);
	}

	/// <summary>
	/// Reads a config file given by its project path ("Assets/Configs/XML/X.xml") with XmlSerializer.
	/// Nullable fields mapped to XML attributes are read too: a missing attribute leaves them null.
	/// Properties without a setter are left out.
	/// </summary>
	public static T DeserializeObject<T>(string assetPath)
	{
		// The project's "Assets/" is the data folder, whatever its name.
		string path = Path.Combine(Application.dataPath, assetPath.Substring("Assets/".Length));
		XmlAttributeOverrides overrides = new XmlAttributeOverrides();
		List<MemberInfo> nullableAttributes = new List<MemberInfo>();
		PrepareOverrides(typeof(T), overrides, nullableAttributes, new HashSet<Type>());

		XmlSerializer serializer = new XmlSerializer(typeof(T), overrides);
		// The serializer cannot map a nullable to an attribute, so those members are ignored by it
		// and set here from the attributes it reports as unknown.
		serializer.UnknownAttribute += (sender, e) =>
		{
			MemberInfo member = nullableAttributes.Find(m => m.DeclaringType.IsInstanceOfType(e.ObjectBeingDeserialized)
				&& m.GetCustomAttribute<XmlAttributeAttribute>().AttributeName == e.Attr.Name);
			if (member != null)
			{
				Type valueType = Nullable.GetUnderlyingType(GetMemberType(member));
				object value = valueType.IsEnum ? Enum.Parse(valueType, e.Attr.Value) : Convert.ChangeType(e.Attr.Value, valueType, System.Globalization.CultureInfo.InvariantCulture);
				if (member is FieldInfo field)
				{
					field.SetValue(e.ObjectBeingDeserialized, value);
				}
				else
				{
					((PropertyInfo)member).SetValue(e.ObjectBeingDeserialized, value);
				}
			}
		};

		using (FileStream stream = File.OpenRead(path))
		{
			return (T)serializer.Deserialize(stream);
		}
	}

	static Type GetMemberType(MemberInfo member)
	{
		return member is FieldInfo field ? field.FieldType : ((PropertyInfo)member).PropertyType;
	}

	static void PrepareOverrides(Type type, XmlAttributeOverrides overrides, List<MemberInfo> found, HashSet<Type> visited)
	{
		if (type == null || type.IsPrimitive || type == typeof(string) || !visited.Add(type)) return;
		if (type.IsArray)
		{
			PrepareOverrides(type.GetElementType(), overrides, found, visited);
			return;
		}
		foreach (Type argument in type.IsGenericType ? type.GetGenericArguments() : Type.EmptyTypes)
		{
			PrepareOverrides(argument, overrides, found, visited);
		}
		foreach (XmlIncludeAttribute include in type.GetCustomAttributes<XmlIncludeAttribute>())
		{
			PrepareOverrides(include.Type, overrides, found, visited);
		}
		PrepareOverrides(type.BaseType, overrides, found, visited);
		foreach (MemberInfo member in type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			if (!(member is FieldInfo) && !(member is PropertyInfo)) continue;
			Type memberType = GetMemberType(member);
			// A property without a setter is computed, often from other game data: it is not read.
			if (member is PropertyInfo property && !property.CanWrite)
			{
				overrides.Add(type, member.Name, new XmlAttributes { XmlIgnore = true });
				continue;
			}
			if (member.GetCustomAttribute<XmlAttributeAttribute>() != null && Nullable.GetUnderlyingType(memberType) != null)
			{
				overrides.Add(type, member.Name, new XmlAttributes { XmlIgnore = true });
				found.Add(member);
			}
			PrepareOverrides(memberType, overrides, found, visited);
			foreach (XmlElementAttribute element in member.GetCustomAttributes<XmlElementAttribute>())
			{
				PrepareOverrides(element.Type, overrides, found, visited);
			}
			foreach (XmlArrayItemAttribute item in member.GetCustomAttributes<XmlArrayItemAttribute>())
			{
				PrepareOverrides(item.Type, overrides, found, visited);
			}
		}
	}

	public static bool IsNetworkReachable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// The component of the first object named name under go, at any depth.
	/// </summary>
	public static T FindComponent<T>(GameObject go, string name) where T : Component
	{
		GameObject found = Util.FindChild(go, name);
		return found != null ? found.GetComponent<T>() : null;
	}

	/// <summary>
	/// A new id that ties an analytics sink to the items it paid for.
	/// </summary>
	public static string CreateSinkGUID(string itemId)
	{
		return Guid.NewGuid().ToString("N");
	}

	/// <summary>
	/// Ties the item to the sink; the analytics stand-in keeps no sinks.
	/// </summary>
	public static void SetSinkGUID(string itemId, string sinkGuid)
	{
	}

	/// <summary>
	/// The currency as analytics name it: "SC", "HC" or "GC".
	/// </summary>
	public static string GetCurrencyAnalyticsName(string currency)
	{
		return IsSoftCurrency(currency) ? "SC" : IsHardCurrency(currency) ? "HC" : IsGemsCurrency(currency) ? "GC" : currency;
	}

	/// <summary>
	/// Reads a config file of Assets/Configs/XML by its name.
	/// </summary>
	public static T DeserializeObjectFromConfigs<T>(string fileName)
	{
		return DeserializeObject<T>("Assets/Configs/XML/" + fileName);
	}

	/// <summary>
	/// The hit nearest the origin (triggers only when asked); false when there is none.
	/// </summary>
	public static bool ClosestRayCastHit(Vector3 origin, RaycastHit[] hits, bool includeTriggers, out RaycastHit closest)
	{
		return ClosestRayCastHit(origin, hits, includeTriggers, out closest, 0f);
	}

	/// <summary>
	/// The hit nearest the origin that is at least minDistance away.
	/// </summary>
	public static bool ClosestRayCastHit(Vector3 origin, RaycastHit[] hits, bool includeTriggers, out RaycastHit closest, float minDistance)
	{
		closest = default(RaycastHit);
		float best = float.MaxValue;
		foreach (RaycastHit hit in hits)
		{
			float distance = (hit.point - origin).magnitude;
			if ((includeTriggers || !hit.collider.isTrigger) && distance >= minDistance && distance < best)
			{
				best = distance;
				closest = hit;
			}
		}
		return best < float.MaxValue;
	}

	/// <summary>
	/// The length of the line through the points.
	/// </summary>
	public static float CurveLength(Vector3[] points)
	{
		float length = 0f;
		for (int i = 1; i < points.Length; i++)
		{
			length += Vector3.Distance(points[i - 1], points[i]);
		}
		return length;
	}

	/// <summary>
	/// Whether a box of the width and height, swept from one point to the other, strikes a collider
	/// of the layers (a trigger only when asked): its centre and corners are cast.
	/// </summary>
	public static bool CubeCast(Vector3 from, Vector3 to, float width, float height, int layerMask, bool includeTriggers)
	{
		Vector3 line = to - from;
		Vector3 side = Vector3.Cross(line, Vector3.up).normalized * width * 0.5f;
		Vector3 up = Vector3.Cross(side, line).normalized * height * 0.5f;
		Vector3[] offsets = { Vector3.zero, side + up, side - up, -side + up, -side - up };
		foreach (Vector3 offset in offsets)
		{
			foreach (RaycastHit hit in Physics.RaycastAll(new Ray(from + offset, line), line.magnitude, layerMask))
			{
				if (includeTriggers || !hit.collider.isTrigger)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The player's grenade blast, from the player config.
	/// </summary>
	public static PlayerGrenadeData FindPlayerGrenadeData()
	{
		return PlayerHelper.Config.Grenade;
	}

	/// <summary>
	/// Sends OnHit once to each unit (or object) the colliders belong to.
	/// </summary>
	public static void DeliverOnHitMessage(Collider[] colliders, HitDescriptor hitDescriptor)
	{
		List<GameObject> reached = new List<GameObject>();
		foreach (Collider collider in colliders)
		{
			RootResponder responder = collider.GetComponent<RootResponder>();
			GameObject owner = responder != null ? responder.RootObject : collider.gameObject;
			AIBehaviour unit = owner.GetComponentInParent<AIBehaviour>();
			GameObject receiver = unit != null ? unit.gameObject : owner;
			if (!reached.Contains(receiver))
			{
				reached.Add(receiver);
				owner.SendMessageUpwards("OnHit", hitDescriptor, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public static Quaternion QuaternionNormalize(Quaternion q)
	{
		float length = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return length > 0f ? new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length) : Quaternion.identity;
	}

	public static void DestroyChildren(Component parent)
	{
		foreach (Transform child in parent.transform.Cast<Transform>().ToArray())
		{
			LevelBuilderUtility.DestroySafe(child.gameObject);
		}
	}

	/// <summary>
	/// The transform named name under root (root included), at any depth; inactive ones only when
	/// asked.
	/// </summary>
	public static Transform FindTransform(Transform root, string name, bool includeInactive = false)
	{
		if (root == null || (!includeInactive && !root.gameObject.activeSelf))
		{
			return null;
		}
		if (root.name == name)
		{
			return root;
		}
		foreach (Transform child in root)
		{
			Transform found = FindTransform(child, name, includeInactive);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static Transform FindTransformRecursive(Transform root, string name)
	{
		return FindTransform(root, name, true);
	}

	/// <summary>
	/// A child of parent with a capsule (along axis) or sphere collider on the layer, a kinematic
	/// body, and the owner as the root that takes its hits.
	/// </summary>
	public static void AddColliderToTransform(out GameObject colliderObject, string name, Transform parent, ColliderParams colliderParams, Vector3 axis, GameObject owner)
	{
		colliderObject = new GameObject(name);
		colliderObject.layer = colliderParams.Layer;
		colliderObject.transform.parent = parent;
		colliderObject.transform.localPosition = colliderParams.ColliderOffset;
		colliderObject.transform.localRotation = Quaternion.identity;
		CapsuleParams capsule = colliderParams as CapsuleParams;
		if (capsule != null)
		{
			CapsuleCollider collider = colliderObject.AddComponent<CapsuleCollider>();
			collider.radius = capsule.ColliderRadius;
			collider.height = capsule.ColliderLength;
			collider.direction = axis == Vector3.right ? 0 : axis == Vector3.forward ? 2 : 1;
			collider.center = axis * capsule.ColliderLength * 0.5f;
		}
		else
		{
			colliderObject.AddComponent<SphereCollider>().radius = ((ShpereParams)colliderParams).ColliderRadius;
		}
		colliderObject.AddComponent<Rigidbody>().isKinematic = true;
		colliderObject.AddComponent<RootResponder>().RootObject = owner;
	}

	/// <summary>
	/// Puts the colliders under root on the layer, but for those under a component of the type.
	/// </summary>
	public static void SetLayerColliders(Transform root, int layer, Type exceptUnder)
	{
		foreach (Collider collider in root.GetComponentsInChildren<Collider>(true))
		{
			if (exceptUnder == null || collider.GetComponentInParent(exceptUnder) == null)
			{
				collider.gameObject.layer = layer;
			}
		}
	}

	public static void EnableColliders(Transform root, bool enable, Type exceptUnder)
	{
		foreach (Collider collider in root.GetComponentsInChildren<Collider>(true))
		{
			if (exceptUnder == null || collider.GetComponentInParent(exceptUnder) == null)
			{
				collider.enabled = enable;
			}
		}
	}

	/// <summary>
	/// Binds the model's skinned meshes to the skeleton's bones of the same names.
	/// </summary>
	public static void ReplaceBonesByRootBones(GameObject model, GameObject skeleton)
	{
		foreach (SkinnedMeshRenderer renderer in model.GetComponentsInChildren<SkinnedMeshRenderer>(true))
		{
			renderer.bones = renderer.bones.Select(bone => bone == null ? null : FindTransform(skeleton.transform, bone.name, true) ?? bone).ToArray();
			if (renderer.rootBone != null)
			{
				renderer.rootBone = FindTransform(skeleton.transform, renderer.rootBone.name, true) ?? renderer.rootBone;
			}
		}
	}
}
