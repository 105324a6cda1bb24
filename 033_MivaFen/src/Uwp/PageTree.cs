/*
 * Holds integer constants and two parallel 25-entry name tables for Unicode bidirectional
 * character types, both read by the same index.
 */
using System;
using MivaFen;

namespace MivaFen.Uwp
{
    internal class PageTree
    {
        internal const Int32 versionID = -1;
        internal const Int32 lastData = 63;
        internal const Int32 colorInitialized = -1;
        internal const Int32 reasonHeader = 61;
        internal const Int32 currentData = 125;
        internal const Int32 pathInstance = 0x2000 + 13;
        internal const Int32 firstOptions = 0x2000 + 12;

        /// <summary>
        /// Holds the same names as childContainer, padded on the left to four characters. Both
        /// tables put NONE and UNKN first, so index 2 is L and index 24 is PDI.
        /// </summary>
        internal static String[] userDataAvailable =
        {
            "NONE", "UNKN", "   L", "  ON", "   R", 
            "  EN", "  ES", "  ET", "  AN", "  CS", 
            "   B", "   S", "  WS", "  AL", " NSM", 
            "  BN", " PDF", " LRE", " LRO", " RLE", 
            " RLO", " LRI", " RLI", " FSI", " PDI"
        };

        internal static String[] childContainer =
        {
            "NONE", "UNKN", "L", "ON", "R", 
            "EN", "ES", "ET", "AN", "CS", 
            "B", "S", "WS", "AL", "NSM", 
            "BN", "PDF", "LRE", "LRO", "RLE", 
            "RLO", "LRI", "RLI", "FSI", "PDI"
        };
    }
}
