// Stands in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredString: a plain string, compared by value.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public sealed class ObscuredString
	{
		string value;

		ObscuredString(string value)
		{
			this.value = value;
		}

		/// <summary>
		/// A null string gives a null ObscuredString, as the toolkit does.
		/// </summary>
		public static implicit operator ObscuredString(string value)
		{
			if (value == null)
				return null;
			return new ObscuredString(value);
		}

		public static implicit operator string(ObscuredString value)
		{
			if (ReferenceEquals(value, null))
				return null;
			return value.value;
		}

		public static bool operator ==(ObscuredString a, ObscuredString b)
		{
			if (ReferenceEquals(a, b))
				return true;
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return false;
			return a.value == b.value;
		}

		public static bool operator !=(ObscuredString a, ObscuredString b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj as ObscuredString;
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public override string ToString()
		{
			return value;
		}
	}
}
