/*
 * Keeps game save data in two layers: _cachedData holds live objects written by the game, and
 * _serializedData holds one XML string per key, as stored in the save file. Reset must run before
 * any other call; it creates both dictionaries, loads the main save, and falls back to the backups
 * newest first. Read prefers the live object and otherwise deserializes the stored string. Flush
 * turns every cached object into XML, empties the cache, and writes the whole set, stamped with
 * the version, to the main file.
 */
using UnityEngine;
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using ZenmemexUtils.StorageManager;

public static class StorageManagerCached
{
	public const string SAVE_FILENAME = "save";
	public const string SAVE_BACKUP1_FILENAME = "save_backup1";
	public const string SAVE_BACKUP2_FILENAME = "save_backup2";

	private const string SAVE_VERSION_PROPERTY = "save_file_version";
	private const string SAVE_VERSION_VALUE = "0.1.1";

	private static XmlDictionary<string, string> _serializedData;
	private static XmlDictionary<string, object> _cachedData;

	public static bool Dirty
	{
		get; private set; 
	}

	/// <summary>
	/// Null or empty keys are ignored; the value stays a live object until Flush serializes it.
	/// </summary>
	public static void WriteCachedNoDirty(string propertyName, object data)
	{
		if (!string.IsNullOrEmpty(propertyName))
		{
			_cachedData[propertyName] = data;
		}
	}

	public static void WriteCached(string propertyName, object data)
	{
		WriteCachedNoDirty(propertyName, data);
		Dirty = true;
	}

	public static void Remove(string propertyName)
	{
		_cachedData.Remove(propertyName);
		_serializedData.Remove(propertyName);
		Dirty = true;
	}

	/// <summary>
	/// Returns null when the key is in neither layer; a deserialized value is not cached, so
	/// changes to it persist only after WriteCached.
	/// </summary>
	public static object Read<T>(string fileName)
	{
		object outValue;

		if (_cachedData.TryGetValue(fileName, out outValue))
		{
			return outValue;
		}

		string dataString;

		if (_serializedData.TryGetValue(fileName, out dataString))
		{
			return DeserializeObjectFromXmlString<T>(dataString);
		}

		return null;
	}

	public static void Flush()
	{
		foreach (KeyValuePair<string, object> pair in _cachedData)
		{
			_serializedData[pair.Key] = SerializeObjectToXmlString(pair.Value);
		}

		_cachedData.Clear();
		Dirty = false;
		SaveAll();
	}

	public static bool LoadWasFailed
	{
		get; 
		private set; 
	}

	public static void Reset()
	{
		_serializedData = new XmlDictionary<string, string>();
		_cachedData = new XmlDictionary<string, object>();

		// True only when the main save and both backups all fail to load.
		LoadWasFailed = !LoadAll();
	}

	private static bool Load(string fileName)
	{
		bool isSuccess = true;

		try
		{
			_serializedData = StorageManager.ReadXml<XmlDictionary<string, string>>(fileName);
			string version = _serializedData[SAVE_VERSION_PROPERTY];

			// A version mismatch empties the data but still counts as a successful load.
			if (!version.Equals(SAVE_VERSION_VALUE))
			{
				_serializedData.Clear();
				_cachedData.Clear();
			}
		}
		catch (Exception ex)
		{
			isSuccess = false;

			GameAnalytics.SaveLoadFail(fileName, ex);
		}

		return isSuccess;
	}

	private static bool LoadAll()
	{
		bool isSuccess = Load(SAVE_FILENAME);

		if (!isSuccess)
		{
			bool loadBackup = true;

			if (loadBackup)
			{
				string backupFileName = SAVE_BACKUP1_FILENAME;
				string secondBackUpFileName = SAVE_BACKUP2_FILENAME;

				// A negative difference means backup 1 was written earlier, so backup 2 is tried
				// first.
				if (GetDeltaTimeBetweenFiles(SAVE_BACKUP1_FILENAME, SAVE_BACKUP2_FILENAME).TotalSeconds < 0)
				{
					backupFileName = SAVE_BACKUP2_FILENAME;
					secondBackUpFileName = SAVE_BACKUP1_FILENAME;
				}

				isSuccess = Load(backupFileName);

				if (!isSuccess)
				{
					isSuccess = Load(secondBackUpFileName);
				}
			}
		}

		return isSuccess;
	}

	private static void SaveAll()
	{
		// Only the main file is written; the stamp lets the next Load accept it.
		_serializedData[SAVE_VERSION_PROPERTY] = SAVE_VERSION_VALUE;
		StorageManager.WriteXml(SAVE_FILENAME, _serializedData);
	}

	public static TimeSpan GetAgeFile(string pathName)
	{
		// Bare names resolve under the persistent data path; paths already containing it are used
		// as is.
		if(!pathName.Contains(StorageManager.PersistentDataPath))
		{
			pathName = Path.Combine(StorageManager.PersistentDataPath, pathName);
		}

		DateTime writeTime = File.GetLastWriteTimeUtc(pathName);
		return DateTime.UtcNow - writeTime;
	}

	public static TimeSpan GetDeltaTimeBetweenFiles(string firstPathName, string secondPathName)
	{
		if (!firstPathName.Contains(StorageManager.PersistentDataPath))
		{
			firstPathName = Path.Combine(StorageManager.PersistentDataPath, firstPathName);
		}

		if (!secondPathName.Contains(StorageManager.PersistentDataPath))
		{
			secondPathName = Path.Combine(StorageManager.PersistentDataPath, secondPathName);
		}

		DateTime firstWriteTime = File.GetLastWriteTimeUtc(firstPathName);
		DateTime secondWriteTime = File.GetLastWriteTimeUtc(secondPathName);

		return firstWriteTime - secondWriteTime;
	}

	private static string SerializeObjectToXmlString(object data)
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			XmlSerializer xmlSerializer = new XmlSerializer(data.GetType());
			xmlSerializer.Serialize(XmlWriter.Create(memoryStream), data);

			return Encoding.UTF8.GetString(memoryStream.ToArray());
		}
	}

	private static object DeserializeObjectFromXmlString<T>(string xmlString)
	{
		using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
		{
			// Uses T while serialization used the runtime type, so Read needs the same type that
			// was written.
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

			return xmlSerializer.Deserialize(XmlReader.Create(memoryStream));
		}
	}
}
