/*
 * A third identity-coded encoding with its own loaded character table, shared through one static
 * instance and, like DiskQueue, left unnamed.
 */
namespace MivaFen.Wpf
{
    internal class OptionsLayout : DeviceCollection
    {
        internal OptionsLayout()
        {
            urlList = MemoryInfo.BatchBuildMethod(608619);

            for (int i = 0; i < urlHeader.Length; i++)
            {
                urlHeader[i] = (byte)i;
            }
        }

        private static OptionsLayout firstVersion = new OptionsLayout();

        internal static OptionsLayout ToggleSelection { get { return firstVersion; } }
    }
}
