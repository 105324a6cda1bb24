/*
 * Declares a Flags enumeration in which every member is a single bit. The values are listed out of
 * numeric order, so 4096 and 8192 appear after bits as high as 33554432.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum ProjectType : int
    {
        generator = 1,
        currentManager = 2,
        parentAddress = 4,
        syncObjectLength = 16384,
        childName = 32768,
        keywordsHandle = 65536,
        rootGenerator = 33554432,
        nodeInstance = 4096,
        syncObjectList = 8192,
        wrapperCount = 1048576,
        reasonAvailable = 4194304,
        namesHeader = 8388608,
        versionPosition = 16777216,
        /// <summary>
        /// valuesLength has the same value as rootGenerator, 33554432, so setting or testing either
        /// one also means the other.
        /// </summary>
        valuesLength = 33554432,
        caption = 131072,
        urlList = 262144,
        parentWrapper = 524288,
        colorList = 2097152,
        fontHandle = 67108864,
    }
}
