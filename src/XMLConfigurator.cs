/*
 * Configures this GameObject's components from XML when it awakes. XMLConfigPath holds a Resources
 * path and an XPath joined by ".xml". The selected node's attributes set single members by type
 * conversion, and its child elements are deserialized with XmlSerializer. Both kinds of name take
 * the form Component.member and are resolved by reflection against the single component of that
 * type on this GameObject. Each failed step is logged when DebugLogging is on and otherwise
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using UnityEngine;
using System.Runtime.Serialization;

public class XMLConfigurator : MonoBehaviour
{
	static bool DebugLogging = false;
	/// <summary>
	/// Serializers are keyed by the type's full name plus the root element name; see
	/// DeserializeFromNode.
	/// </summary>
	static Dictionary<string, XmlSerializer> _serializers = new Dictionary<string, XmlSerializer>();

	static void Log(string s)
	{
		if (DebugLogging) Debug.Log(s);
	}

	public string XMLConfigPath;

	private	bool _Awaken = false;

	public bool Awaken { get { return _Awaken; } }
	
	void Awake()
	{
		if (Awaken) return;

		// Example: "Configs/Units.xml/Units/Tank" splits into "Configs/Units" (the Resources path,
		// without extension) and "/Units/Tank" (the XPath). A path with no ".xml", or with more
		// than one, does nothing.
		string[] splitXMLConfigPath = XMLConfigPath.Split(new string[] { ".xml" }, StringSplitOptions.None);
		Log("splitXMLConfigPath.Length: " + splitXMLConfigPath.Length);
		if (splitXMLConfigPath.Length == 2)
		{
			string xmlDocumentPath = splitXMLConfigPath[0];
			Log("xmlDocumentPath: " + xmlDocumentPath);

			XmlDocument xmlDocument = XMLCache.GetXMLDocument(xmlDocumentPath);

			if (xmlDocument != null)
			{
				Log("xmlDocument: " + xmlDocument.ToString());

				string xPath = splitXMLConfigPath[1];
				Log("xPath: " + xPath);

				XmlNode node = xmlDocument.SelectSingleNode(xPath);

				if (node != null)
				{
					PopulateFromNode(node);
				}
				else
				{
					Log("Failed to find node by: " + xPath);
				}
			}
			else
			{
				Log("Failed to load xmlDocument");
			}
		}
	}

	public static object ConvertToType(object value, Type t)
	{
		// FormatterConverter converts through IConvertible, so text that cannot be converted to
		// the target type throws instead of returning null.
		FormatterConverter formatterConverter = new FormatterConverter();
		return (formatterConverter.Convert(value, t));
	}

	public virtual void PopulateFieldFromAttribute(string componentName, string fieldName, XmlNode attribute)
	{
		Assembly assembly = Assembly.GetExecutingAssembly();
		Type t = assembly.GetType(componentName);
		// A name not found in the executing assembly is retried with the "UnityEngine." prefix in
		// the assembly that defines UnityEngine.Object.
		if (t == null)
		{
			assembly = Assembly.GetAssembly(typeof(UnityEngine.Object));
			t = assembly.GetType("UnityEngine." + componentName);
			Log("assembly: " + assembly.ToString());
		}
		if (t != null)
		{
			Component[] components = GetComponents(t);
			// Exactly one component of the type must exist. Zero or several are both logged as not
			// found.
			if (components.Length == 1)
			{
				Component component = components[0];
				// A public field is used first, with a public property of the same name as the
				// fallback.
				FieldInfo fieldInfo = t.GetField(fieldName);
				if (fieldInfo != null)
				{
					Log("fieldInfo.FieldType: " + fieldInfo.FieldType.ToString());
					object constructedValue = ConvertToType(attribute.Value, fieldInfo.FieldType);
					if (constructedValue != null)
					{
						fieldInfo.SetValue(component, constructedValue);
					}
				}
				else
				{
					PropertyInfo propertyInfo = t.GetProperty(fieldName);
					if (propertyInfo != null)
					{
						Log("propertyInfo.PropertyType: " + propertyInfo.PropertyType.ToString());
						object constructedValue = ConvertToType(attribute.Value, propertyInfo.PropertyType);
						if (constructedValue != null)
						{
							propertyInfo.SetValue(component, constructedValue, null);
						}
					}
					else
					{
						Log("field/property " + fieldName + " not found");
					}
				}
			}
			else
			{
				Log("component " + t.ToString() + " not found");
			}
		}
		else
		{
			Log("type " + componentName + " not found");
		}
	}

	public virtual void PopulateFromAttributes(XmlNode node)
	{
		// Only attribute names with exactly one dot are used. For example, Rigidbody.mass="2"
		// targets the mass property of Rigidbody, while names with no dot or more than one dot are
		// ignored.
		foreach (XmlNode attribute in node.Attributes)
		{
			Log("attribute: " + attribute.Name);
			string[] splitAttribute = attribute.Name.Split(new char[] { '.' });
			if (splitAttribute.Length == 2)
			{
				string componentName = splitAttribute[0];
				string fieldName = splitAttribute[1];
				Log("componentName: " + componentName);
				Log("fieldName: " + fieldName);

				PopulateFieldFromAttribute(componentName, fieldName, attribute);
			}
		}
	}

	public static object DeserializeFromNode(XmlNode node, Type t)
	{
		// A serializer made with a root attribute is not cached by the runtime, so each type and
		// root name gets one here.
		string key = t.FullName + "/" + node.Name;
		XmlSerializer xmlSerializer;
		if (!_serializers.TryGetValue(key, out xmlSerializer))
		{
			xmlSerializer = _serializers[key] = new XmlSerializer(t, new XmlRootAttribute(node.Name));
		}
		// The node's own outer XML is deserialized, so its root element always matches the
		// XmlRootAttribute built from node.Name.
		MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(node.OuterXml));
		object result = xmlSerializer.Deserialize(memoryStream);
		Log("result: " + result.ToString());
		return (result);
	}

	public virtual void PopulateFieldFromChildNode(string componentName, string fieldName, XmlNode child)
	{
		// Unlike the attribute path, this searches only the executing assembly and sets only
		// fields. UnityEngine types and properties are skipped without a log.
		Assembly assembly = Assembly.GetExecutingAssembly();
		Type t = assembly.GetType(componentName);
		if (t != null)
		{
			Component[] components = GetComponents(t);
			if (components.Length == 1)
			{
				Component component = components[0];
				FieldInfo fieldInfo = t.GetField(fieldName);
				if (fieldInfo != null)
				{
					Log("fieldInfo.FieldType: " + fieldInfo.FieldType.ToString());
					object constructedValue = DeserializeFromNode(child, fieldInfo.FieldType);
					if (constructedValue != null)
					{
						fieldInfo.SetValue(component, constructedValue);
					}
				}
			}
		}
	}

	public virtual void PopulateFromChildNodes(XmlNode node)
	{
		// Child elements use the same Component.member naming. Text and comment nodes have names
		// such as "#text" with no dot, so they are ignored.
		foreach (XmlNode child in node.ChildNodes)
		{
			Log("child: " + child.Name);
			string[] splitChild = child.Name.Split(new char[] { '.' });
			if (splitChild.Length == 2)
			{
				string componentName = splitChild[0];
				string fieldName = splitChild[1];
				Log("componentName: " + componentName);
				Log("fieldName: " + fieldName);

				PopulateFieldFromChildNode(componentName, fieldName, child);
			}
		}
	}

	public virtual void PopulateFromNode(XmlNode node)
	{
		Log("node: " + node.ToString());
		// Attributes are applied before child elements, so a child element for the same member
		// overwrites the attribute's value.
		PopulateFromAttributes(node);
		PopulateFromChildNodes(node);
	}
}
