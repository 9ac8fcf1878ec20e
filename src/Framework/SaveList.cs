/*
 * An ordered list of saved values that can be added to, counted, indexed and enumerated; items may
 * be null.
 */
using System.Collections;
using System.Collections.Generic;

namespace Framework
{
	public class SaveList : SaveValue, IEnumerable<SaveValue>
	{
		private List<SaveValue> _values = new List<SaveValue>();

		public void Add(SaveValue value)
		{
			_values.Add(value);
		}

		public int Count { get { return _values.Count; } }

		/// <summary>
		/// Throws on an index outside 0 to Count - 1.
		/// </summary>
		public SaveValue this[int index] { get { return _values[index]; } }

		public IEnumerator<SaveValue> GetEnumerator()
		{
			return _values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
