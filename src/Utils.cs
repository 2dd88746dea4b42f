using System;
using System.Collections.Generic;
using System.IO;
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
		string path = Path.Combine(Path.GetDirectoryName(Application.dataPath), assetPath);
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

	private static readonly Dictionary<string, string> _sinkGuids = new Dictionary<string, string>();

	/// <summary>
	/// A new id that ties an analytics sink to the items it paid for.
	/// </summary>
	public static string CreateSinkGUID(string itemId)
	{
		return Guid.NewGuid().ToString("N");
	}

	public static void SetSinkGUID(string itemId, string sinkGuid)
	{
		_sinkGuids[itemId] = sinkGuid;
	}

	/// <summary>
	/// The currency as analytics name it: "SC", "HC" or "GC".
	/// </summary>
	public static string GetCurrencyAnalyticsName(string currency)
	{
		return IsSoftCurrency(currency) ? "SC" : IsHardCurrency(currency) ? "HC" : IsGemsCurrency(currency) ? "GC" : currency;
	}
}
