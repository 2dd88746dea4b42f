/*
 * Loads XML text assets from Resources by path and keeps the parsed documents in a static
 * dictionary shared by all callers until Clear is called. A missing asset or a parse error returns
 * null and is not cached, so later calls try again.
 */
using System.Collections.Generic;
using System.Xml;

public class XMLCache
{
	static Dictionary<string, XmlDocument> documents = new Dictionary<string, XmlDocument>();

	public static XmlDocument GetXMLDocument(string path)
	{
		XmlDocument xmlDocument = null;

		if (documents.ContainsKey(path))
		{
			xmlDocument = documents[path];
		}
		else
		{
			UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load(path) as UnityEngine.TextAsset;

			if (textAsset != null)
			{
				xmlDocument = new XmlDocument();
				// With no resolver, external resources referenced by the XML are not fetched.
				xmlDocument.XmlResolver = null;

				try
				{
					xmlDocument.LoadXml(textAsset.text);
					documents[path] = xmlDocument;
				}
				catch (XmlException e)
				{
					UnityEngine.Debug.Log(e.Message);
					xmlDocument = null;
				}
			}
		}
		return (xmlDocument);
	}

	public static void Clear()
	{
		documents.Clear();
	}
}
