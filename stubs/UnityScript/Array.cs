// Stand-in for UnityScript's growable list UnityScript.Lang.Array.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public void Add(object value)
		{
			items.Add(value);
		}

		public void Remove(object value)
		{
			items.Remove(value);
		}

		public void Clear()
		{
			items.Clear();
		}
	}
}
