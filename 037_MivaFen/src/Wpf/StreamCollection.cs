/*
 * Plain record filled by CommandTable.ExtractIcon in declaration order from a seeked offset;
 * CommandTable.ViewDomain copies several of its fields into a DriveConverter.
 */
namespace MivaFen.Wpf
{
	internal class StreamCollection
	{
		internal ushort valuesEnabled;
		internal byte[] optionsCollection;
		internal ushort currentMessage;
		internal ushort currentLog;
		internal ushort firstId;
		internal ushort parentFilter;
		internal short colorHandle;
		internal short fontInitialized;
		internal short activeCategory;
		internal short syncObject;
		internal short parentAddress;
		internal short urlDisposed;
		internal short urlLength;
	}
}
