/*
 * Maps an integer to a byte by walking ordered ranges. Most ranges index one of the static byte
 * tables after subtracting the range's first value. Others return the constant 2. Anything past
 * the last range gives 0. The order of the tests matters, because most conditions check only an
 * upper bound and rely on earlier branches having taken every smaller value.
 */
namespace MivaFen.Xamarin.Android
{
    #pragma warning disable 1591
    internal partial class PaneQueue
    {
        private static byte[] versionCache;

        private static byte[] rootContainer;

        private static byte[] containerCache;

        private static byte[] cancelEnabled;

        private static byte[] outputList;

        private static byte[] activeCancel;

        private static byte[] optionsMap;

        private static byte[] reasonHeader;

        private static byte[] pathEnabled;

        private static byte[] lastName;

        private static byte[] parentValues;

        private static byte[] nextOptions;

        private static byte[] nextManager;

        private static byte[] messageCount;

        private static byte[] lastGenerator;

        private static byte[] address;

        /// <summary>
        /// Each table is indexed from 0 to its range's width minus one: 0–6655 for the first two
        /// tables, 0–63 for containerCache, 0–8191 for the 8192-wide ones, 0–2047 for lastGenerator
        /// and 0–511 for address. For example, 6700 fails the first test, passes the second and
        /// returns rootContainer[44].
        /// </summary>
        internal static byte SearchView(int versionCache)
        {
            // Callers must pass a non-negative value; a negative one satisfies this test and
            // indexes versionCache below 0, which throws IndexOutOfRangeException.
            if (versionCache <= 6655)
            {
                return PaneQueue.versionCache[versionCache];
            }
            else if (versionCache <= 13311)
            {
                return rootContainer[versionCache - 6656];
            }
            else if (versionCache <= 19903)
            {
                return 2;
            }
            else if (versionCache <= 19967)
            {
                return containerCache[versionCache - 19904];
            }
            else if (versionCache <= 40959)
            {
                return 2;
            }
            else if (versionCache <= 49151)
            {
                return cancelEnabled[versionCache - 40960];
            }
            else if (versionCache <= 57343)
            {
                return outputList[versionCache - 49152];
            }
            else if (versionCache <= 65535)
            {
                return activeCancel[versionCache - 57344];
            }
            else if (versionCache <= 73727)
            {
                return optionsMap[versionCache - 65536];
            }
            else if (versionCache <= 81919)
            {
                return reasonHeader[versionCache - 73728];
            }
            else if (versionCache <= 90111)
            {
                return pathEnabled[versionCache - 81920];
            }
            else if (versionCache <= 98303)
            {
                return lastName[versionCache - 90112];
            }
            else if (versionCache <= 106495)
            {
                return parentValues[versionCache - 98304];
            }
            else if (versionCache <= 114687)
            {
                return nextOptions[versionCache - 106496];
            }
            else if (versionCache <= 122879)
            {
                return nextManager[versionCache - 114688];
            }
            else if (versionCache <= 131071)
            {
                return messageCount[versionCache - 122880];
            }

            else if (versionCache <= 173791)
            {
                // Every value from 131072 through 192093 falls into one of these consecutive
                // constant branches and returns 2.
                return 2;
            }
            else if (versionCache <= 177977)
            {
                return 2;
            }
            else if (versionCache <= 178205)
            {
                return 2;
            }
            else if (versionCache <= 183969)
            {
                return 2;
            }
            else if (versionCache <= 191456)
            {
                return 2;
            }
            else if (versionCache <= 192093)
            {
                return 2;
            }
            else if (versionCache >= 194560 && versionCache <= 196607)
            {
                // This is the only test before address that checks a lower bound, so 192094–194559
                // skips it and returns 2 at the next branch. For example, 193000 fails here and
                // matches the 201546 limit.
                return lastGenerator[versionCache - 194560];
            }
            else if (versionCache <= 201546)
            {
                return 2;
            }
            else if (versionCache <= 205743)
            {
                return 2;
            }

            else if (versionCache >= 917504 && versionCache <= 918015)
            {
                // Values from 205744 to 917503, and from 918016 upward, match nothing and return
                // the 0 below.
                return address[versionCache - 917504];
            }
            return 0;
        }
    }
}
