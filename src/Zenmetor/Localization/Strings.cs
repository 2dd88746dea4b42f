using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zenmetor.Localization
{
	/// <summary>
	/// The game's texts, looked up by key in the strings table (Resources/Strings: string elements with
	/// an id attribute). A key with no text stands for itself.
	/// </summary>
	public static class Strings
	{
		public const string TABLE_PATH = "Strings";

		private static Dictionary<string, string> _table;

		public static string GetString(string key)
		{
			if (key == null)
			{
				return null;
			}
			string text;
			return Table.TryGetValue(key, out text) ? text : key;
		}

		public static string GetStringFormat(string key, params object[] args)
		{
			return string.Format(GetString(key), args);
		}

		private static Dictionary<string, string> Table
		{
			get
			{
				if (_table == null)
				{
					_table = new Dictionary<string, string>();
					TextAsset asset = Resources.Load(TABLE_PATH) as TextAsset;
					if (asset != null)
					{
						XmlDocument document = new XmlDocument();
						document.LoadXml(asset.text);
						foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("string"))
						{
							_table[element.GetAttribute("id")] = element.InnerText;
						}
					}
				}
				return _table;
			}
		}
	}
}
