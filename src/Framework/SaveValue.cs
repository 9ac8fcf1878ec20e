using System;

namespace Framework
{
	/// <summary>
	/// One saved value: a string, number or bool here, an object or a list in the subclasses.
	/// </summary>
	public class SaveValue
	{
		private object _value;

		protected SaveValue()
		{
		}

		public SaveValue(object value)
		{
			_value = value;
		}

		public object Value { get { return _value; } }

		public static implicit operator SaveValue(string v)
		{
			return new SaveValue(v);
		}

		public static implicit operator SaveValue(int v)
		{
			return new SaveValue(v);
		}

		public static implicit operator SaveValue(float v)
		{
			return new SaveValue(v);
		}

		public static implicit operator SaveValue(bool v)
		{
			return new SaveValue(v);
		}

		// A missing value reads back as a null string.
		public static explicit operator string(SaveValue v)
		{
			return v == null ? null : (string)v._value;
		}

		public static explicit operator int(SaveValue v)
		{
			return Convert.ToInt32(v._value);
		}

		public static explicit operator float(SaveValue v)
		{
			return Convert.ToSingle(v._value);
		}

		public static explicit operator bool(SaveValue v)
		{
			return (bool)v._value;
		}
	}
}
