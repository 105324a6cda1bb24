/*
 * Maps an integer code to a single byte through a chain of range tests in NavigateMemory. Most
 * ranges index one of sixteen static byte tables after subtracting the range's start, so each
 * table is addressed from zero. Other ranges return a fixed 2, and anything past the last range
 * returns 0. The tables are static fields shared by all callers and must hold arrays before the
 * first lookup that reaches them.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    internal partial class WindowOptions
    {
        /// <summary>
        /// Tests run in ascending order, so each branch only sees values above the previous limit;
        /// for example 70000 fails every test up to 65535 and reads messageMap[70000 - 65536], that
        /// is messageMap[4464]. A negative argument reaches the first branch and indexes reasonSet
        /// below zero, which throws IndexOutOfRangeException.
        /// </summary>
        internal static byte NavigateMemory(int reasonSet)
        {
            // Values 0 to 6655 index the first table directly, so it must hold 6656 entries; the
            // next table covers a span of the same size, 6656 to 13311.
            if (reasonSet <= 6655)
            {
                return WindowOptions.reasonSet[reasonSet];
            }
            if (reasonSet <= 13311)
            {
                return wrapperSet[reasonSet - 6656];
            }
            if (reasonSet <= 19903)
            {
                return 2;
            }
            if (reasonSet <= 19967)
            {
                return queryID[reasonSet - 19904];
            }
            if (reasonSet <= 40959)
            {
                return 2;
            }
            if (reasonSet <= 49151)
            {
                return containerHeader[reasonSet - 40960];
            }
            if (reasonSet <= 57343)
            {
                return valuesSet[reasonSet - 49152];
            }
            if (reasonSet <= 65535)
            {
                return dataPosition[reasonSet - 57344];
            }
            if (reasonSet <= 73727)
            {
                return messageMap[reasonSet - 65536];
            }
            if (reasonSet <= 81919)
            {
                return colorToken[reasonSet - 73728];
            }
            if (reasonSet <= 90111)
            {
                return nodeSet[reasonSet - 81920];
            }
            if (reasonSet <= 98303)
            {
                return variableLength[reasonSet - 90112];
            }
            if (reasonSet <= 106495)
            {
                return keywordsSet[reasonSet - 98304];
            }
            if (reasonSet <= 114687)
            {
                return containerToken[reasonSet - 106496];
            }
            if (reasonSet <= 122879)
            {
                return session[reasonSet - 114688];
            }
            if (reasonSet <= 131071)
            {
                return versionList[reasonSet - 122880];
            }
            // The fixed-2 tests from here through 192093 all give the same result, so 131072 to
            // 192093 behave as one range.
            if (reasonSet <= 173791)
            {
                return 2;
            }
            if (reasonSet <= 177977)
            {
                return 2;
            }
            if (reasonSet <= 178205)
            {
                return 2;
            }
            if (reasonSet <= 183969)
            {
                return 2;
            }
            if (reasonSet <= 191456)
            {
                return 2;
            }
            if (reasonSet <= 192093)
            {
                return 2;
            }
            // The lower bound matters: 192094 to 194559 skip this branch and fall to the next
            // test, which also returns 2.
            if (reasonSet >= 194560 && reasonSet <= 196607)
            {
                return parentCaption[reasonSet - 194560];
            }
            if (reasonSet <= 201546)
            {
                return 2;
            }
            if (reasonSet <= 205743)
            {
                return 2;
            }
            // After 205743, only this 512-entry window from 917504 to 918015 maps to a table.
            if (reasonSet >= 917504 && reasonSet <= 918015)
            {
                return rootLine[reasonSet - 917504];
            }
            // Reached for 205744 to 917503 and for anything above 918015.
            return 0;
        }
        private static byte[] reasonSet;

        private static byte[] wrapperSet;

        private static byte[] queryID;

        private static byte[] containerHeader;

        private static byte[] valuesSet;

        private static byte[] dataPosition;

        private static byte[] messageMap;

        private static byte[] colorToken;

        private static byte[] nodeSet;

        private static byte[] variableLength;

        private static byte[] keywordsSet;

        private static byte[] containerToken;

        private static byte[] session;

        private static byte[] versionList;

        private static byte[] parentCaption;

        private static byte[] rootLine;
    }
}
