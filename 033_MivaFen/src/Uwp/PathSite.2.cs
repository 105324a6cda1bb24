/*
 * Looks up a one-byte value for a Unicode code point in a set of static byte tables, each covering
 * one contiguous range. SortImage tests upper bounds in ascending order, so each branch sees only
 * code points at or above the previous bound. It subtracts that range's start to get a zero-based
 * index. Some ranges return the fixed value 2 without a table, and code points outside every range
 * return 0.
 */
using System;
using MivaFen;

namespace MivaFen.Uwp
{
    internal partial class PathSite
    {
        private static byte[] versionID;

        private static byte[] lastData;

        private static byte[] colorInitialized;

        private static byte[] reasonHeader;

        private static byte[] currentData;

        private static byte[] pathInstance;

        private static byte[] firstOptions;

        private static byte[] userDataAvailable;

        private static byte[] childContainer;

        private static byte[] variable;

        private static byte[] addressInitialized;

        private static byte[] categoryCollection;

        private static byte[] nextVersion;

        private static byte[] childUri;

        private static byte[] wrapperToken;

        private static byte[] uriInstance;

        /// <summary>
        /// A negative input takes the first branch and indexes versionID with a negative number,
        /// which throws IndexOutOfRangeException. For example, 0x4DC5 reads colorInitialized[5] and
        /// 0x1F600 reads childUri[0x1600].
        /// </summary>
        internal static Byte SortImage(Int32 codePoint)
        {
            if (codePoint < 0x1A00)
            {
                return versionID[codePoint];
            }
            if (codePoint < 0x3400)
            {
                return lastData[codePoint - 0x1A00];
            }
            if (codePoint < 0x4DC0)
            {
                return 2;
            }
            if (codePoint < 0x4E00)
            {
                return colorInitialized[codePoint - 0x4DC0];
            }
            if (codePoint < 0xA000)
            {
                return 2;
            }
            if (codePoint < 0xC000)
            {
                return reasonHeader[codePoint - 0xA000];
            }
            if (codePoint < 0xE000)
            {
                return currentData[codePoint - 0xC000];
            }
            if (codePoint < 0x10000)
            {
                return pathInstance[codePoint - 0xE000];
            }
            if (codePoint < 0x12000)
            {
                return firstOptions[codePoint - 0x10000];
            }
            if (codePoint < 0x14000)
            {
                return userDataAvailable[codePoint - 0x12000];
            }
            if (codePoint < 0x16000)
            {
                return childContainer[codePoint - 0x14000];
            }
            if (codePoint < 0x18000)
            {
                return variable[codePoint - 0x16000];
            }
            if (codePoint < 0x1A000)
            {
                return addressInitialized[codePoint - 0x18000];
            }
            if (codePoint < 0x1C000)
            {
                return categoryCollection[codePoint - 0x1A000];
            }
            if (codePoint < 0x1E000)
            {
                return nextVersion[codePoint - 0x1C000];
            }
            if (codePoint < 0x20000)
            {
                return childUri[codePoint - 0x1E000];
            }
            // Only code points from 0x20000 up reach this test, and 0x2F800 through 0x2FFFF use
            // wrapperToken. For example, 0x2F805 reads wrapperToken[5].
            if ((codePoint >= 0x2F800) && (codePoint < 0x30000))
            {
                return wrapperToken[codePoint - 0x2F800];
            }
            // Because of the range test above, this returns 2 for 0x20000 through 0x2F7FF and for
            // 0x30000 through 0x323AF.
            if (codePoint < 0x323B0)
            {
                return 2;
            }
            // Code points from 0x323B0 through 0xDFFFF, and from 0xE0200 on, match no branch and
            // fall through to 0. For example, 0xE0001 reads uriInstance[1].
            if ((codePoint >= 0xE0000) && (codePoint < 0xE0200))
            {
                return uriInstance[codePoint - 0xE0000];
            }
            return 0;
        }
    }
}
