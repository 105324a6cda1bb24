/*
 * Keeps a list of OutlineStack items pruned by the ShowAddin test between neighbours, and maps
 * ushort codes to values through a table bounded by maxCode.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	class SegmentList
	{
		internal List<OutlineStack> items;
		internal SegmentList()
		{
			items = new List<OutlineStack>();
		}
		internal void Add(OutlineStack item)
		{
			int count = this.items.Count;
			// With two or more items, the current tail is dropped if its predecessor rejects it
			// via ShowAddin before the new item is appended.
			if (count > 1)
			{
				if (!this.items[count - 2].ShowAddin(this.items[count - 1]))
				{
					this.items.RemoveAt(count - 1);
				}
			}
			this.items.Add(item);
		}
		internal void ReplaceLast(OutlineStack item)
		{
			if (this.items.Count > 0)
			{
				this.items[this.items.Count - 1] = item;
			}
			else
			{
				this.items.Add(item);
			}
		}
		internal void Trim(bool closed)
		{
			int count = this.items.Count;
			// Removing at count-1 and then writing the saved last item back deletes the
			// second-to-last item while keeping the final one.
			while (count > 1 && !this.items[count - 2].ShowAddin(this.items[count - 1]))
			{
				var last = this.items[count - 1];
				this.items.RemoveAt(count - 1);
				count = this.items.Count;
				this.items[count - 1] = last;
			}

			if (closed)
			{
				// For a closed outline, trailing items are dropped until the last passes ShowAddin
				// against the first.
				while (count > 1 && !this.items[count - 1].ShowAddin(this.items[0]))
				{
					this.items.RemoveAt(count - 1);
					count = this.items.Count;
				}
			}
		}
	}

	class CodeMap
	{
		internal uint count;
		internal ushort[] keys;
		internal ushort[] values;
		internal uint maxCode;

		public CodeMap()
		{ }

		internal ushort Lookup(ushort code)
		{
			ushort result = 0;
			// Codes above maxCode return 0 instead of indexing values.
			if (code <= maxCode)
			{
				result = values[code];
			}
			return result;
		}
	}
}
