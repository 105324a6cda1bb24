/*
 * Reads a header from a byte buffer at a given offset into int fields and an ActivityEditor, all
 * through MenuResolver. The base class receives the same buffer and offset+8.
 */
namespace MivaFen.Uwp
{
	internal class MemoryContext : MenuItemFactory
	{
		internal ActivityEditor pathInstance;
		internal int firstOptions;
		internal int userDataAvailable;
		internal int childContainer;
		internal int variable;
		internal int colorInitialized;
		internal int reasonHeader;

		protected internal MemoryContext(int versionID, byte[] lastData, int colorInitialized)
			: base(versionID, lastData, colorInitialized, colorInitialized + 8)
		{
			reasonHeader = MenuResolver.AllocateReference(lastData, colorInitialized);
			this.colorInitialized = MenuResolver.AllocateReference(lastData, colorInitialized + 4);
			variable = MenuResolver.AllocateReference(lastData, colorInitialized + 4);
			// Unlike the int fields around it, pathInstance is decoded by
			// MenuResolver.ResolveTemplate into an ActivityEditor.
			pathInstance = MenuResolver.ResolveTemplate(lastData, colorInitialized + 4);
			userDataAvailable = MenuResolver.AllocateReference(lastData, colorInitialized + 12);
			firstOptions = MenuResolver.AllocateReference(lastData, colorInitialized + 4);
			childContainer = MenuResolver.AllocateReference(lastData, colorInitialized + 4);
		}
	}
}
