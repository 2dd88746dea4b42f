// Stand-in for the FastSerializer library (not served here): reads what SerializationWriter wrote,
// in the same order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace FastSerializer
{
	public class SerializationReader
	{
		readonly BinaryReader _reader;

		SerializationReader(byte[] data)
		{
			_reader = new BinaryReader(new MemoryStream(data));
		}

		public static SerializationReader GetReader(SerializationInfo info)
		{
			return new SerializationReader((byte[])info.GetValue("data", typeof(byte[])));
		}

		public string ReadString()
		{
			return _reader.ReadBoolean() ? _reader.ReadString() : null;
		}

		public int ReadInt32()
		{
			return _reader.ReadInt32();
		}

		/// <summary>
		/// Null, or a boxed int (enums come back as their int value).
		/// </summary>
		public object ReadObject()
		{
			byte token = _reader.ReadByte();
			if (token == SerializationWriter.NullToken)
			{
				return null;
			}
			return _reader.ReadInt32();
		}

		/// <summary>
		/// Null for a null list; each item is built with its (SerializationInfo, StreamingContext) constructor.
		/// </summary>
		public List<T> ReadList<T>()
		{
			int count = _reader.ReadInt32();
			if (count < 0)
			{
				return null;
			}
			List<T> items = new List<T>(count);
			ConstructorInfo constructor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, new[] { typeof(SerializationInfo), typeof(StreamingContext) }, null);
			for (int i = 0; i < count; i++)
			{
				byte[] bytes = _reader.ReadBytes(_reader.ReadInt32());
				SerializationInfo info = new SerializationInfo(typeof(T), new FormatterConverter());
				info.AddValue("data", bytes);
				items.Add((T)constructor.Invoke(new object[] { info, new StreamingContext(StreamingContextStates.All) }));
			}
			return items;
		}
	}
}
