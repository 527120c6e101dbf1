/*
 * Extends List<T> with helpers that turn bad input into false, 0 or default(T) instead of
 * throwing. AddItem and AddItems keep out nulls and values already present, judged by default
 * equality. Inherited List members such as Add and Insert bypass these checks.
 */
using System.Collections.Generic;

namespace AlmeLix.Collections
{
	internal class GenericObjectCollection<T> : List<T>
	{
		public bool HasItem (T item)
		{
			if (item == null)
				return false;

			return Contains (item);
		}

		public bool AddItem (T item)
		{
			if (item == null)
				return false;

			if (HasItem (item))
				return false;

			Add (item);
			return true;
		}

		public bool RemoveItem (T item)
		{
			if (item == null)
				return false;

			if (!HasItem (item))
				return false;

			return Remove (item);
		}

		/// <summary>
		/// Returns how many items were actually added; for [a, a, null, b] on an empty list it
		/// returns 2.
		/// </summary>
		public int AddItems (IEnumerable<T> items)
		{
			if (items == null)
				return 0;

			int count = 0;

			foreach (T item in items)
			{
				if (AddItem (item))
					count++;
			}

			return count;
		}

		public bool RemoveItemAtIndex (int index)
		{
			if (index < 0 || index >= Count)
				return false;

			RemoveAt (index);
			return true;
		}

		public int RemoveAllItems()
		{
			int count = Count;
			Clear();
			return count;
		}

		public T ItemAtIndex (int index)
		{
			if (index < 0 || index >= Count)
				return default(T);

			return this[index];
		}
	}
}
