/*
 * Identity-coded encoding: byte i maps to character i of a fixed string loaded at startup. One
 * shared named instance is exposed through ToggleSelection.
 */
namespace MivaFen.Wpf
{
    internal class DirectoryTable : DeviceCollection
    {
        internal DirectoryTable()
        {
            urlList = MemoryInfo.BatchBuildMethod(609133);

            for (int i = 0; i < urlHeader.Length; i++)
            {
                urlHeader[i] = (byte)i;
            }

            name = MemoryInfo.BatchBuildMethod(72811);
        }

        private static DirectoryTable firstVersion = new DirectoryTable();

        internal static DirectoryTable ToggleSelection { get { return firstVersion; } }
    }
}
