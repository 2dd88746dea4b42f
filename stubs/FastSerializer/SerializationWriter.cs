// Stand-in for the FastSerializer library (not served here): a small binary writer that the config
// classes' GetObjectData use. Values are written in call order; AddToInfo stores the bytes in the
// SerializationInfo under "data".
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace FastSerializer
{
	public class SerializationWriter
	{
		internal const byte NullToken = 0;
		internal const byte IntToken = 1;

		readonly MemoryStream _stream = new MemoryStream();
		readonly BinaryWriter _writer;

		SerializationWriter()
		{
			_writer = new BinaryWriter(_stream);
		}

		public static SerializationWriter GetWriter()
		{
			return new SerializationWriter();
		}

		public void Write(string value)
		{
			_writer.Write(value != null);
			if (value != null)
			{
				_writer.Write(value);
			}
		}

		public void Write(int value)
		{
			_writer.Write(value);
		}

		/// <summary>
		/// The count (-1 for null), then each item's own serialized bytes.
		/// </summary>
		public void Write<T>(List<T> values) where T : ISerializable
		{
			if (values == null)
			{
				_writer.Write(-1);
				return;
			}
			_writer.Write(values.Count);
			foreach (T item in values)
			{
				SerializationInfo info = new SerializationInfo(typeof(T), new FormatterConverter());
				item.GetObjectData(info, new StreamingContext(StreamingContextStates.All));
				byte[] bytes = (byte[])info.GetValue("data", typeof(byte[]));
				_writer.Write(bytes.Length);
				_writer.Write(bytes);
			}
		}

		/// <summary>
		/// Null, or an int; an enum is written as its int value.
		/// </summary>
		public void WriteObject(object value)
		{
			if (value == null)
			{
				_writer.Write(NullToken);
			}
			else if (value is int || value is Enum)
			{
				_writer.Write(IntToken);
				_writer.Write(Convert.ToInt32(value));
			}
			else
			{
				throw new NotSupportedException("WriteObject of " + value.GetType());
			}
		}

		public void AddToInfo(SerializationInfo info)
		{
			_writer.Flush();
			info.AddValue("data", _stream.ToArray());
		}
	}
}
