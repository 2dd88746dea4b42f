namespace Zenmetor.RuntimeDataProtection
{
	/// <summary>
	/// Holds a value that the game wants kept out of plain sight; it converts to and from T.
	/// </summary>
	public struct Encrypted<T>
	{
		private readonly T _value;

		public Encrypted(T value)
		{
			_value = value;
		}

		public T Get()
		{
			return _value;
		}

		public static implicit operator Encrypted<T>(T value)
		{
			return new Encrypted<T>(value);
		}

		public static implicit operator T(Encrypted<T> value)
		{
			return value._value;
		}

		public override string ToString()
		{
			return _value.ToString();
		}
	}
}
