/*
 * Maps a non-negative integer to one byte by range. SaveQueue walks ascending upper bounds and
 * reads from one of sixteen static tables where a range has one. It returns the fixed value 2 for
 * several spans with no table, and 0 past the last range. The tables are static and shared by
 * every caller, so each must be filled before the first lookup, with at least as many entries as
 * its range spans.
 */
using System.Timers;
namespace MivaFen.Wpf {
    internal partial class ClientLayout
    {
        /// <summary>
        /// Read directly at the input value for inputs 0 through 6655, so it needs 6656 entries;
        /// timerID covers the next 6656 inputs, read at offset input minus 6656.
        /// </summary>
        private static byte[] handlerHeader;
        private static byte[] timerID;
        /// <summary>
        /// Covers only the 64 inputs 19904 to 19967; the spans just below and above it return 2
        /// instead of reading a table.
        /// </summary>
        private static byte[] uriMap;
        
        /// <summary>
        /// reasonHeader through urlHeader each cover a block of 8192 consecutive inputs, together
        /// spanning 40960 to 131071, and each is read at offset input minus its block start.
        /// </summary>
        private static byte[] reasonHeader;
        
        private static byte[] messageToken;
        
        private static byte[] firstVersion;
        
        private static byte[] outputInstance;
        
        private static byte[] variableInstance;
        
        private static byte[] currentLine;
        
        private static byte[] rootLog;
        
        private static byte[] lastOutput;
        
        private static byte[] rootUserData;
        
        private static byte[] urlList;
        
        private static byte[] urlHeader;
        /// <summary>
        /// Covers inputs 194560 to 196607, so it needs 2048 entries.
        /// </summary>
        private static byte[] uriHeader;
        /// <summary>
        /// Covers inputs 917504 to 918015, so it needs 512 entries.
        /// </summary>
        private static byte[] rootGenerator;
        /// <summary>
        /// Bounds are tested in ascending order, so each branch can assume the input exceeds every
        /// earlier bound. For example, 19910 passes the first three tests, lands in the fourth and
        /// returns uriMap[6], while 30000 returns 2. A negative input passes the first test and
        /// indexes the first table below zero, which throws IndexOutOfRangeException.
        /// </summary>
        internal static byte SaveQueue(int handlerHeader)
        {
            if ((handlerHeader <= 6655))
            {
                // The parameter has the same name as the first table, so the class name is needed
                // here to reach the field.
                return ClientLayout.handlerHeader[handlerHeader];
            }
            if ((handlerHeader <= 13311))
            {
                return timerID[(handlerHeader - 6656)];
            }
            if ((handlerHeader <= 19903))
            {
                return 2;
            }
            if ((handlerHeader <= 19967))
            {
                return uriMap[(handlerHeader - 19904)];
            }
            if ((handlerHeader <= 40959))
            {
                return 2;
            }
            if ((handlerHeader <= 49151))
            {
                return reasonHeader[(handlerHeader - 40960)];
            }
            if ((handlerHeader <= 57343))
            {
                return messageToken[(handlerHeader - 49152)];
            }
            if ((handlerHeader <= 65535))
            {
                return firstVersion[(handlerHeader - 57344)];
            }
            if ((handlerHeader <= 73727))
            {
                return outputInstance[(handlerHeader - 65536)];
            }
            if ((handlerHeader <= 81919))
            {
                return variableInstance[(handlerHeader - 73728)];
            }
            if ((handlerHeader <= 90111))
            {
                return currentLine[(handlerHeader - 81920)];
            }
            if ((handlerHeader <= 98303))
            {
                return rootLog[(handlerHeader - 90112)];
            }
            if ((handlerHeader <= 106495))
            {
                return lastOutput[(handlerHeader - 98304)];
            }
            if ((handlerHeader <= 114687))
            {
                return rootUserData[(handlerHeader - 106496)];
            }
            if ((handlerHeader <= 122879))
            {
                return urlList[(handlerHeader - 114688)];
            }
            if ((handlerHeader <= 131071))
            {
                return urlHeader[(handlerHeader - 122880)];
            }
            if ((handlerHeader <= 173791))
            {
                return 2;
            }
            if ((handlerHeader <= 177977))
            {
                return 2;
            }
            if ((handlerHeader <= 178205))
            {
                return 2;
            }
            if ((handlerHeader <= 183969))
            {
                return 2;
            }
            if ((handlerHeader <= 191456))
            {
                return 2;
            }
            if ((handlerHeader <= 192093))
            {
                return 2;
            }
            // Only this test and the last one also check a lower bound; inputs 192094 to 194559
            // miss it and reach the next test, which returns 2 for them too.
            if (((handlerHeader >= 194560) 
                        && (handlerHeader <= 196607)))
            {
                return uriHeader[(handlerHeader - 194560)];
            }
            if ((handlerHeader <= 201546))
            {
                return 2;
            }
            if ((handlerHeader <= 205743))
            {
                return 2;
            }
            // Inputs 205744 to 917503 fail this test and return 0, as do all inputs above 918015.
            if (((handlerHeader >= 917504) 
                        && (handlerHeader <= 918015)))
            {
                return rootGenerator[(handlerHeader - 917504)];
            }
            return 0;
        }
    }
}
