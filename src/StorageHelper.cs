/*
 * Every reader asks StorageManagerCached.Read for the key and turns its boxed result into the
 * wanted type, returning the caller's default when that result is null.
 */
using System;

/// <summary>
/// Typed reads from the save store, cache first, so a value written and not yet flushed reads back.
/// A missing key gives the default.
/// </summary>
public static class StorageHelper
{
	public static int ReadInt(string key, int defaultValue = 0)
	{
		object value = StorageManagerCached.Read<int>(key);
		// Convert.ToInt32 accepts any numeric box, so a stored long 7 reads as 7, but a value
		// beyond int range throws OverflowException.
		return value == null ? defaultValue : Convert.ToInt32(value);
	}

	public static long ReadLong(string key, long defaultValue = 0)
	{
		object value = StorageManagerCached.Read<long>(key);
		return value == null ? defaultValue : Convert.ToInt64(value);
	}

	public static bool ReadBool(string key, bool defaultValue)
	{
		object value = StorageManagerCached.Read<bool>(key);
		// A plain cast, unlike the numeric readers: a box of another type throws
		// InvalidCastException.
		return value == null ? defaultValue : (bool)value;
	}

	public static float ReadFloat(string key, float defaultValue)
	{
		object value = StorageManagerCached.Read<float>(key);
		return value == null ? defaultValue : Convert.ToSingle(value);
	}

	public static double ReadDouble(string key, double defaultValue)
	{
		object value = StorageManagerCached.Read<double>(key);
		return value == null ? defaultValue : Convert.ToDouble(value);
	}

	public static string ReadString(string key, string defaultValue)
	{
		object value = StorageManagerCached.Read<string>(key);
		return value == null ? defaultValue : (string)value;
	}

	public static T ReadXml<T>(string key, T defaultValue)
	{
		object value = StorageManagerCached.Read<T>(key);
		// Same cast rule as ReadBool, so T must match the stored object's type.
		return value == null ? defaultValue : (T)value;
	}
}
