using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace ZenmemexUtils.StorageManager
{
	/// <summary>
	/// Reads and writes whole XML files under the persistent data path.
	/// </summary>
	public static class StorageManager
	{
		public static string PersistentDataPath
		{
			get { return Application.persistentDataPath; }
		}

		/// <summary>
		/// Throws when the file is missing or does not hold a T.
		/// </summary>
		public static T ReadXml<T>(string fileName)
		{
			using (FileStream stream = File.OpenRead(Path.Combine(PersistentDataPath, fileName)))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
			}
		}

		public static void WriteXml(string fileName, object data)
		{
			using (FileStream stream = File.Create(Path.Combine(PersistentDataPath, fileName)))
			{
				new XmlSerializer(data.GetType()).Serialize(stream, data);
			}
		}
	}
}
