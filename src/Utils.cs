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
	/// <summary>
	/// Reads a config file given by its project path ("Assets/Configs/XML/X.xml") with XmlSerializer.
	/// Nullable fields mapped to XML attributes are read too: a missing attribute leaves them null.
	/// </summary>
	public static T DeserializeObject<T>(string assetPath)
	{
		string path = Path.Combine(Path.GetDirectoryName(Application.dataPath), assetPath);
		XmlAttributeOverrides overrides = new XmlAttributeOverrides();
		List<MemberInfo> nullableAttributes = new List<MemberInfo>();
		CollectNullableAttributes(typeof(T), overrides, nullableAttributes, new HashSet<Type>());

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

	static void CollectNullableAttributes(Type type, XmlAttributeOverrides overrides, List<MemberInfo> found, HashSet<Type> visited)
	{
		if (type == null || type.IsPrimitive || type == typeof(string) || !visited.Add(type)) return;
		if (type.IsArray)
		{
			CollectNullableAttributes(type.GetElementType(), overrides, found, visited);
			return;
		}
		foreach (Type argument in type.IsGenericType ? type.GetGenericArguments() : Type.EmptyTypes)
		{
			CollectNullableAttributes(argument, overrides, found, visited);
		}
		foreach (XmlIncludeAttribute include in type.GetCustomAttributes<XmlIncludeAttribute>())
		{
			CollectNullableAttributes(include.Type, overrides, found, visited);
		}
		CollectNullableAttributes(type.BaseType, overrides, found, visited);
		foreach (MemberInfo member in type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			if (!(member is FieldInfo) && !(member is PropertyInfo)) continue;
			Type memberType = GetMemberType(member);
			if (member.GetCustomAttribute<XmlAttributeAttribute>() != null && Nullable.GetUnderlyingType(memberType) != null)
			{
				overrides.Add(type, member.Name, new XmlAttributes { XmlIgnore = true });
				found.Add(member);
			}
			CollectNullableAttributes(memberType, overrides, found, visited);
			foreach (XmlElementAttribute element in member.GetCustomAttributes<XmlElementAttribute>())
			{
				CollectNullableAttributes(element.Type, overrides, found, visited);
			}
			foreach (XmlArrayItemAttribute item in member.GetCustomAttributes<XmlArrayItemAttribute>())
			{
				CollectNullableAttributes(item.Type, overrides, found, visited);
			}
		}
	}
}
