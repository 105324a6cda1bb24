/*
 * Reads a table of fixed-size records from the TextFileHelper passed to the base SymbolStack and
 * answers lookups on it. The constructor loads everything at once. It reads a 16-bit count at
 * filterHandle, then that many 6-byte records of three values each, and stores them in a
 * dictionary keyed by the first value. Callers then look records up by the first value or search
 * them by the third.
 */
using System.Collections;
using System.Collections.Generic;

namespace MivaFen.Win
{
	internal sealed class ControlAttribute : SymbolStack
	{
		/// <summary>
		/// Maps each record's boxed first value to its three-value array. A later record with the
		/// same first value replaces the earlier one, so the map can hold fewer entries than
		/// entryCount.
		/// </summary>
		private readonly Dictionary<object, object> entries = new Dictionary<object, object>();

		private int entryCount;

		internal int BatchBuildForm
		{
			get
			{
				return this.entryCount;
			}
			private set
			{
				this.entryCount = value;
			}
		}

		/// <summary>
		/// Runs before any ControlAttribute is created or its statics are used. It writes the
		/// static field declared on SymbolStack, which every reader of that field sees.
		/// </summary>
		static ControlAttribute()
		{
			SymbolStack.pathID = 1667523942;
		}

		internal ControlAttribute(TextFileHelper source, int offset) : base(source, offset)
		{
			this.LoadEntries();
		}

		/// <summary>
		/// Scans every record for one whose third value equals value and returns that record's
		/// first value. If none matches, value comes back unchanged. When several records share a
		/// third value, dictionary enumeration order decides which one wins.
		/// </summary>
		internal int CloneTreeNode(int value)
		{
			IEnumerator enumerator = this.entries.Keys.GetEnumerator();
			while (enumerator.MoveNext())
			{
				int[] entry = (int[])this.entries[enumerator.Current];
				if (value == ControlAttribute.GetThird(entry))
				{
					return ControlAttribute.GetFirst(entry);
				}
			}
			return value;
		}

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException when no record has key as its first
		/// value; the same holds for EditAssistant.
		/// </summary>
		internal int SortOptions(int key)
		{
			return ControlAttribute.GetSecond((int[])this.entries[key]);
		}

		internal int EditAssistant(int key)
		{
			return ControlAttribute.GetThird((int[])this.entries[key]);
		}

		private void LoadEntries()
		{
			byte[] buffer = new byte[8];
			base.valuesHeader.CleanLine(base.filterHandle);
			base.valuesHeader.FormatFunction(buffer, 0, 2);
			// Only the low 16 bits are kept, so the count lies between 0 and 65535.
			this.BatchBuildForm = (PackageList.ChangeEditor(buffer, 0) & 65535);
			// Records start right after the two count bytes and are read back to back, with no
			// seek between them.
			int position = base.filterHandle + 2;
			base.valuesHeader.CleanLine(position);
			for (int i = 0; i < this.BatchBuildForm; i++)
			{
				base.valuesHeader.FormatFunction(buffer, 0, 6);
				int[] entry = new int[3];
				entry[0] = ControlAttribute.ParseFirst(buffer);
				entry[1] = ControlAttribute.ParseSecond(buffer);
				entry[2] = ControlAttribute.ParseThird(buffer);
				this.entries[entry[0]] = entry;
			}
		}

		private static int ParseFirst(byte[] buffer)
		{
			return PackageList.ChangeEditor(buffer, 0);
		}

		private static int ParseSecond(byte[] buffer)
		{
			return PackageList.ChangeEditor(buffer, 2);
		}

		private static int ParseThird(byte[] buffer)
		{
			return PackageList.ChangeEditor(buffer, 4);
		}

		private static int GetFirst(int[] entry)
		{
			return entry[0];
		}

		private static int GetSecond(int[] entry)
		{
			return entry[1];
		}

		private static int GetThird(int[] entry)
		{
			return entry[2];
		}
	}
}
