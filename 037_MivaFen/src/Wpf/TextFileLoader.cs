/*
 * Maps a non-negative integer to a byte by range. Sixteen static tables each cover one range and
 * are indexed by the offset from that range's start. Several ranges return the constant 2 without
 * using a table, and anything outside every range returns 0. The tables are only read here, so
 * they must be filled and sized to their ranges before UpdateWindow is called.
 */
using MivaFen.Graphics;
namespace MivaFen.Wpf
{
    internal partial class TextFileLoader
    {
        private static byte[] logPosition;
        private static byte[] managerInitialized;
        private static byte[] pathHeader;
        private static byte[] firstWindow;
        private static byte[] lockMap;
        private static byte[] generatorDisposed;
        private static byte[] nextPath;
        private static byte[] addressInstance;
        private static byte[] filterMap;
        private static byte[] nextReason;
        private static byte[] nextHandler;
        private static byte[] keywordsList;
        private static byte[] currentNames;
        private static byte[] valuesDisposed;
        private static byte[] caption;
        private static byte[] pathHandle;
        /// <summary>
        /// Tests upper bounds in ascending order, so reaching a test means every earlier bound was
        /// exceeded. A negative argument reaches logPosition with a negative index and throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static byte UpdateWindow(int codePoint)
        {
            if (codePoint <= 0x19FF)
            {
                // This range covers 0 to 0x19FF, so logPosition needs 0x1A00 entries.
                return logPosition[codePoint];
            }
            if (codePoint <= 0x33FF)
            {
                return managerInitialized[codePoint - 0x1A00];
            }
            if (codePoint <= 0x4DBF)
            {
                return 2;
            }
            if (codePoint <= 0x4DFF)
            {
                return pathHeader[codePoint - 0x4DC0];
            }
            if (codePoint <= 0x9FFF)
            {
                return 2;
            }
            if (codePoint <= 0xBFFF)
            {
                // Example: 0xA123 exceeds 0x9FFF but not 0xBFFF, so it reads firstWindow[0x123].
                // This table needs 0x2000 entries.
                return firstWindow[codePoint - 0xA000];
            }
            if (codePoint <= 0xDFFF)
            {
                return lockMap[codePoint - 0xC000];
            }
            if (codePoint <= 0xFFFF)
            {
                return generatorDisposed[codePoint - 0xE000];
            }
            if (codePoint <= 0x11FFF)
            {
                return nextPath[codePoint - 0x10000];
            }
            if (codePoint <= 0x13FFF)
            {
                return addressInstance[codePoint - 0x12000];
            }
            if (codePoint <= 0x15FFF)
            {
                return filterMap[codePoint - 0x14000];
            }
            if (codePoint <= 0x17FFF)
            {
                return nextReason[codePoint - 0x16000];
            }
            if (codePoint <= 0x19FFF)
            {
                return nextHandler[codePoint - 0x18000];
            }
            if (codePoint <= 0x1BFFF)
            {
                return keywordsList[codePoint - 0x1A000];
            }
            if (codePoint <= 0x1DFFF)
            {
                return currentNames[codePoint - 0x1C000];
            }
            if (codePoint <= 0x1FFFF)
            {
                return valuesDisposed[codePoint - 0x1E000];
            }
            if (codePoint <= 0x2A6DF)
            {
                return 2;
            }
            if (codePoint <= 0x2B739)
            {
                return 2;
            }
            if (codePoint <= 0x2B81D)
            {
                return 2;
            }
            if (codePoint <= 0x2CEA1)
            {
                return 2;
            }
            if (codePoint <= 0x2EBE0)
            {
                return 2;
            }
            if (codePoint <= 0x2EE5D)
            {
                return 2;
            }
            // This is the only range here with a lower bound, so values from 0x2EE5E to 0x2F7FF
            // fall through to the next test. For example, 0x2F000 returns 2 there.
            if (codePoint >= 0x2F800 && codePoint <= 0x2FFFF)
            {
                return caption[codePoint - 0x2F800];
            }
            if (codePoint <= 0x3134A)
            {
                return 2;
            }
            if (codePoint <= 0x323AF)
            {
                return 2;
            }
            // Values from 0x323B0 to 0xDFFFF, and values above 0xE01FF, match no range and return
            // 0.
            if (codePoint >= 0xE0000 && codePoint <= 0xE01FF)
            {
                return pathHandle[codePoint - 0xE0000];
            }
            return 0;
        }
    }
}
