/*
 * Identity-coded encoding over its own loaded character table, shared as one static instance;
 * unlike DirectoryTable it sets no name.
 */
namespace MivaFen.Wpf
{
    internal class DiskQueue : DeviceCollection
    {
        internal DiskQueue()
        {
            urlList = MemoryInfo.BatchBuildMethod(608105);

            for (int i = 0; i < urlHeader.Length; i++)
            {
                urlHeader[i] = (byte)i;
            }
        }

        private static DiskQueue firstVersion = new DiskQueue();

        internal static DiskQueue ToggleSelection { get { return firstVersion; } }
    }
}
