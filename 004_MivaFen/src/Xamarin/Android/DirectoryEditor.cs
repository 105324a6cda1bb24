/*
 * Parses a lookup whose subtables all share one type code. It reads the lookup header through
 * SortTextFile, then parses each subtable at its offset with the parser that type picks,
 * unwrapping type 7 through AssemblyScope. The glyph operations then run across the subtables: the
 * coverage test stops at the first subtable that accepts the glyph, while FormatActivity and
 * SortOutline feed each subtable's output into the next.
 */
namespace MivaFen.Xamarin.Android
{
	internal class DirectoryEditor : BuilderEventArgs
	{
		private DirectoryFactory[] subtables;

		internal DirectoryEditor()
		{

		}

		internal DirectoryFactory[] ToggleCondition
		{
			get { return subtables; }
			set { subtables = value; }
		}

		internal static DirectoryEditor UnregisterAssembly(System.IO.Stream stream, int length, PartitionType owner)
		{
			long start = stream.Position;
			DirectoryEditor lookup = new DirectoryEditor();

			// A positive length makes IsValid record whether the whole lookup fits inside the
			// stream; zero or a negative length skips the check.
			if (length > 0)
			{
				lookup.IsValid = ((start + length) <= stream.Length);
			}


			// The code below reads filterCache and messageHandle, so SortTextFile, which receives
			// this lookup and the stream, has to run first.
			SortTextFile(lookup, stream);

			ushort extensionType = 0;
			lookup.subtables = new DirectoryFactory[lookup.messageHandle.Length];

			for (int i = 0; i < lookup.messageHandle.Length; i++)
			{
				// Each messageHandle entry is an offset from the lookup start, not from the
				// current position.
				stream.Seek((start + lookup.messageHandle[i]), System.IO.SeekOrigin.Begin);
				switch (lookup.filterCache)
				{
					case 1:
						lookup.subtables[i] = DialogStack.UnregisterAssembly(stream);
						break;
					case 2:
						lookup.subtables[i] = FunctionTable.UnregisterAssembly(stream);
						break;
					case 3:
						lookup.subtables[i] = PaneTree.UnregisterAssembly(stream);
						break;
					case 4:
						lookup.subtables[i] = StoreQueue.UnregisterAssembly(stream);
						break;
					case 5:
						lookup.subtables[i] = EditorCollection.UnregisterAssembly(stream, owner);
						break;
					case 6:
						lookup.subtables[i] = AssemblyStack.UnregisterAssembly(stream, owner);
						break;
					case 7:
						lookup.subtables[i] = AssemblyScope.UnregisterAssembly(stream, owner, out extensionType);
						break;
					case 8:
						throw new System.NotImplementedException();
				}
				// Wrapped subtables get the inner type that AssemblyScope reported. For example, a
				// type 7 lookup wrapping type 1 subtables marks each of them 1. Every other lookup
				// stamps its own type.
				lookup.subtables[i].SortBookmark = (lookup.filterCache == 7) ? extensionType : lookup.filterCache;
			}


			return lookup;
		}

		/// <summary>
		/// True for a type 8 lookup, or for a type 7 lookup whose first subtable carries inner type
		/// 8; a type 7 lookup with no subtables gives false.
		/// </summary>
		internal override bool EnableAddin()
		{
			if (filterCache == 7)
			{
				if (subtables.Length > 0)
				{
					return subtables[0].SortBookmark == 8;
				}

				return false;
			}

			return (filterCache == 8);
		}

		internal override bool DisconnectMemory(int glyph)
		{
			bool covered = false;

			for (int i = 0; i < subtables.Length; i++)
			{
				covered = subtables[i].DisconnectMemory(glyph);
				if (covered)
				{
					break;
				}
			}

			return covered;
		}

		/// <summary>
		/// Chains the glyph through every subtable in order, so the second subtable sees the first
		/// one's result. A subtable that keeps the base FormatActivity returns -1, and the next
		/// subtable receives that -1.
		/// </summary>
		internal int FormatActivity(int glyph)
		{
			int result = glyph;

			for (int i = 0; i < subtables.Length; i++)
			{
				result = subtables[i].FormatActivity(result);
			}

			return result;
		}

		/// <summary>
		/// Passes the array through each subtable in turn, each receiving the previous output; with
		/// no subtables the input comes back as is.
		/// </summary>
		internal ushort[] SortOutline(ushort[] glyphs)
		{
			ushort[] result = glyphs;

			for (int i = 0; i < subtables.Length; i++)
			{
				result = subtables[i].SortOutline(result);
			}

			return result;
		}

		public override string ToString()
		{
			string name = FunctionResolver.OpenNode(131197);

			switch (filterCache)
			{
				case 1:
					name = FunctionResolver.OpenNode(131236);
					break;
				case 2:
					name = FunctionResolver.OpenNode(131249);
					break;
				case 3:
					name = FunctionResolver.OpenNode(131266);
					break;
				case 4:
					name = FunctionResolver.OpenNode(131285);
					break;
				case 5:
					name = FunctionResolver.OpenNode(131302);
					break;
				case 6:
					name = FunctionResolver.OpenNode(131317);
					break;
				case 7:
					name = FunctionResolver.OpenNode(131348);
					break;
				case 8:
					name = FunctionResolver.OpenNode(131391);
					break;
			}

			return name;
		}
	}
}
