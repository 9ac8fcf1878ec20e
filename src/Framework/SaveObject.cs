/*
 * Holds saved values under string keys, built from any key object's ToString.
 */
using System.Collections;
using System.Collections.Generic;

namespace Framework
{
	/// <summary>
	/// Saved values by key; an enum key is kept by its name.
	/// </summary>
	public class SaveObject : SaveValue, IEnumerable<KeyValuePair<string, SaveValue>>
	{
		private Dictionary<string, SaveValue> _values = new Dictionary<string, SaveValue>();

		public void Add(object key, SaveValue value)
		{
			// Adding an existing key replaces its value, and keys that print alike, such as an
			// enum and its name, share one slot.
			_values[key.ToString()] = value;
		}

		public bool Has(object key)
		{
			return _values.ContainsKey(key.ToString());
		}

		public SaveValue this[object key]
		{
			get
			{
				SaveValue value;
				// A missing key gives null rather than an exception.
				_values.TryGetValue(key.ToString(), out value);
				return value;
			}
		}

		public IEnumerator<KeyValuePair<string, SaveValue>> GetEnumerator()
		{
			return _values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
