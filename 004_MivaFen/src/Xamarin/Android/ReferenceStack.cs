/*
 * Reads a lookup the same way as DirectoryEditor but sends types 1 to 9 to a second family of
 * parsers. Type 9 wraps another subtable through ActivityInvoker and reports its inner type, and
 * types 7 and 8 reuse EditorCollection and AssemblyStack with a null owner. The coverage test runs
 * across the subtables until one accepts the glyph, and EnableAddin always returns false.
 */
namespace MivaFen.Xamarin.Android
{
	internal class ReferenceStack : BuilderEventArgs
	{
		private DirectoryFactory[] subtables;

		internal ReferenceStack()
		{

		}

		internal DirectoryFactory[] ToggleCondition
		{
			get { return subtables; }
		}

		internal static ReferenceStack UnregisterAssembly(System.IO.Stream stream, int length, DatabaseInvoker owner)
		{
			long start = stream.Position;
			ReferenceStack lookup = new ReferenceStack();

			// A positive length makes IsValid record whether the lookup fits in the stream;
			// otherwise no check is made.
			if (length > 0)
			{
				lookup.IsValid = ((start + length) <= stream.Length);
			}


			SortTextFile(lookup, stream);

			ushort extensionType = 0;
			lookup.subtables = new DirectoryFactory[lookup.messageHandle.Length];

			for (int i = 0; i < lookup.messageHandle.Length; i++)
			{
				// Subtable offsets count from the lookup start captured above.
				stream.Seek((start + lookup.messageHandle[i]), System.IO.SeekOrigin.Begin);
				switch (lookup.filterCache)
				{
					case 1:
						lookup.subtables[i] = DockingPaneResolver.UnregisterAssembly(stream);
						break;
					case 2:
						lookup.subtables[i] = SelectionType.UnregisterAssembly(stream);
						break;
					case 3:
						lookup.subtables[i] = ViewTable.UnregisterAssembly(stream);
						break;
					case 4:
						lookup.subtables[i] = NetworkSettings.UnregisterAssembly(stream);
						break;
					case 5:
						lookup.subtables[i] = StoreService.UnregisterAssembly(stream);
						break;
					case 6:
						lookup.subtables[i] = PluginType.UnregisterAssembly(stream);
						break;
					case 7:
						lookup.subtables[i] = EditorCollection.UnregisterAssembly(stream, null);
						break;
					case 8:
						lookup.subtables[i] = AssemblyStack.UnregisterAssembly(stream, null);
						break;
					case 9:
						lookup.subtables[i] = ActivityInvoker.UnregisterAssembly(stream, owner, out extensionType);
						break;
				}
				// Type 9 subtables get the inner type from ActivityInvoker; all others get the
				// lookup's own type.
				lookup.subtables[i].SortBookmark = (lookup.filterCache == 9) ? extensionType : lookup.filterCache;
			}


			return lookup;
		}

		internal override bool EnableAddin()
		{
			return false;
		}

		/// <summary>
		/// Returns true from the first subtable that covers the glyph, or false once all decline;
		/// an empty lookup gives false.
		/// </summary>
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

		public override string ToString()
		{
			string name = FunctionResolver.OpenNode(131197);

			return name;
		}
	}
}
