// Stands in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredLong: a plain long, nothing hidden.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredLong : IFormattable, IEquatable<ObscuredLong>
	{
		long value;

		ObscuredLong(long value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredLong(long value)
		{
			return new ObscuredLong(value);
		}

		public static implicit operator long(ObscuredLong value)
		{
			return value.value;
		}

		public static ObscuredLong operator ++(ObscuredLong input)
		{
			return new ObscuredLong(input.value + 1);
		}

		public static ObscuredLong operator --(ObscuredLong input)
		{
			return new ObscuredLong(input.value - 1);
		}

		public bool Equals(ObscuredLong other)
		{
			return value == other.value;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredLong && Equals((ObscuredLong)obj);
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public override string ToString()
		{
			return value.ToString();
		}

		public string ToString(string format)
		{
			return value.ToString(format);
		}

		public string ToString(string format, IFormatProvider provider)
		{
			return value.ToString(format, provider);
		}
	}
}
