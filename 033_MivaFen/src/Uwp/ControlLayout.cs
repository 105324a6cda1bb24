/*
 * Parses a fixed 14-byte header at nextLock, once, during construction. It takes two values from
 * DiskScope.EnableCondition at offsets 0 and 4, one from UpdatePackage at offset 8, two unsigned
 * bytes and two flag bytes.
 */
namespace MivaFen.Uwp
{
  internal sealed class ControlLayout : RegistryScope
{
    internal short idAvailable;
		internal short managerHandle;
		internal long generatorHeader;
		internal bool lockToken;
		internal int userDataLength;
		internal bool captionLength;
		internal long messageCount;
		static ControlLayout()
		{
			RegistryScope.pathID = 69686472;
		}
		internal ControlLayout(BitmapInvoker reader, int offset) : base(reader, offset)
		{
			SortAssembly();
		}
		internal void SortAssembly()
		{
			byte[] header = new byte[14];

			windowMap.DetachActivator(nextLock);
			windowMap.BatchBuildDevice(header, 0, 14);
			generatorHeader = DiskScope.EnableCondition(header, 0);
			messageCount = DiskScope.EnableCondition(header, 4);
			userDataLength = DiskScope.UpdatePackage(header, 8);
			// Masking with 0xFF keeps bytes of 128 and above positive, so 0xC8 becomes 200 rather
			// than -56.
			idAvailable = (short)(header[10] & 0xFF);
			managerHandle = (short)(header[11] & 0xFF);
			// captionLength is true only when byte 12 is zero. lockToken is true only when byte 13
			// equals 1, so a value such as 2 gives false.
			captionLength = header[12] == 0;
			lockToken = header[13] == 0x01;
		}
	}
}
