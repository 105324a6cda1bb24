/*
 * Mutable record of public fields, mostly unsigned 32-bit, with two 16-bit fields and one byte
 * array. The array is allocated at construction with a length from
 * PaneManagerContextEditor.SaveLine, so every instance gets its own buffer.
 */
namespace MivaFen.Inspector
{
	internal class BookmarkStackContextEditor
	{
		public uint lineAvailable;
		public uint managerInitialized;
		public uint activeMessage;
		public ushort lastPropStore;
		public ushort childVariable;
		public uint messageCollection;
		public uint activeManager;
		public uint addressAvailable;
		public uint lockMap;
		public uint rootUri;
		public uint currentName;
		public uint categoryEnabled;
		public uint childAddress;
		public uint logHeader;
		public uint sessionEnabled;
		public uint dataHeader;
		public byte[] categorySet = new byte[PaneManagerContextEditor.SaveLine(2976846)];
		public uint nextWrapper;
		public uint managerEnabled;
		public uint idAvailable;
		public uint rootWindow;
		public uint sessionDisposed;
		public uint firstPath;
		public uint lineHeader;
	}
}
