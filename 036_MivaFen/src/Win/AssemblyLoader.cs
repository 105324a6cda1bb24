/*
 * Provides small static helpers for bit shifting, reading text into bytes, and converting between
 * strings, bytes and characters with UTF-8. The methods share no state and can be called in any
 * order.
 */
namespace MivaFen.Win
{
    using System.IO;
    using System.Text;

    internal class AssemblyLoader
    {
        /// <summary>
        /// Shifts as unsigned, so zeros fill from the left: -8 is 0xFFFFFFF8, and shifting by 1
        /// gives 2147483644 rather than -4.
        /// </summary>
        internal static int SplitReference(int versionAvailable, int generator)
        {
            return (int) (((uint) versionAvailable) >> generator);
        }

        /// <summary>
        /// Reads up to handlerEnabled characters into the array at offset parentCaption and narrows
        /// each one to its low byte. Returns 0 for an empty array, -1 at end of input, otherwise
        /// the count read.
        /// </summary>
        internal static int DeployAspect(TextReader versionAvailable, byte[] generator, int parentCaption, int handlerEnabled)
        {
            if (generator.Length == 0)
            {
                return 0;
            }
            char[] buffer = new char[generator.Length];
            int num = versionAvailable.Read(buffer, parentCaption, handlerEnabled);
            if (num == 0)
            {
                return -1;
            }
            for (int i = parentCaption; i < (parentCaption + num); i++)
            {
                generator[i] = (byte) buffer[i];
            }
            return num;
        }

        internal static byte[] SplitDockingPane(string versionAvailable)
        {
            return Encoding.UTF8.GetBytes(versionAvailable);
        }

        internal static char[] IncreaseXmlFile(byte[] versionAvailable)
        {
            return Encoding.UTF8.GetChars(versionAvailable);
        }
    }
}
