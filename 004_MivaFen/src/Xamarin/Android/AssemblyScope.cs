/*
 * Reads an extension header (a format word, the type of the wrapped subtable and a 32-bit offset
 * measured from where the header starts), jumps to that offset and hands the stream to the parser
 * the wrapped type selects. The wrapped type goes back through the out parameter so the caller can
 * record it in place of the wrapper's own type.
 */
namespace MivaFen.Xamarin.Android
{
	internal class AssemblyScope : DirectoryFactory
	{
		public AssemblyScope()
		{

		}

		internal static DirectoryFactory UnregisterAssembly(System.IO.Stream stream, PartitionType owner, out ushort extensionType)
		{
			// The offset is relative to this header, so the start position is taken before any
			// read moves the stream.
			long start = stream.Position;

			bool isValid = true;

			ushort format = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref isValid);

			extensionType = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref isValid);

			uint extensionOffset = Graphics.Fonts.Otf.OtfTable.QuoteGroup(stream, ref isValid);

			stream.Seek((start + extensionOffset), System.IO.SeekOrigin.Begin);
			// Type 7 and any type outside 1 to 8 yield null; type 8 throws
			// NotImplementedException.
			switch (extensionType)
			{
				case 1:
					return DialogStack.UnregisterAssembly(stream);
				case 2:
					return FunctionTable.UnregisterAssembly(stream);
				case 3:
					return PaneTree.UnregisterAssembly(stream);
				case 4:
					return StoreQueue.UnregisterAssembly(stream);
				case 5:
					return EditorCollection.UnregisterAssembly(stream, owner);
				case 6:
					return AssemblyStack.UnregisterAssembly(stream, owner);
				case 7:
					return null;
				case 8:
					throw new System.NotImplementedException();
				default:
					return null;
			}
		}

		public override string ToString()
		{
			return FunctionResolver.OpenNode(131138);
		}
	}
}
