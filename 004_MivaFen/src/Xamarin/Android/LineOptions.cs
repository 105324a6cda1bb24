/*
 * Maps a code point to a byte by its range. Some ranges read a lookup table, some return the
 * constant 2, and anything not covered returns 0. Because the ranges are tested from low to high,
 * most branches only need an upper bound.
 */
namespace MivaFen.Xamarin.Android
{
    internal partial class LineOptions
    {
        /// <summary>
        /// Each table is indexed by the code point minus the start given in hex by its name. For
        /// example, table1A00 serves 6656 (0x1A00) to 13311 at offsets 0 to 6655, so each table
        /// must be at least as long as its range.
        /// </summary>
        private static byte[] table0000;

        private static byte[] table1A00;

        private static byte[] table4DC0;

        private static byte[] tableA000;

        private static byte[] tableC000;

        private static byte[] tableE000;

        private static byte[] table10000;

        private static byte[] table12000;

        private static byte[] table14000;

        private static byte[] table16000;

        private static byte[] table18000;

        private static byte[] table1A000;

        private static byte[] table1C000;

        private static byte[] table1E000;

        private static byte[] table2F800;

        private static byte[] tableE0000;

        /// <summary>
        /// codePoint must be non-negative: a negative value passes the first test and indexes
        /// table0000 below 0, throwing IndexOutOfRangeException.
        /// </summary>
        internal static byte BatchBuildPane(int codePoint)
        {
            if (codePoint <= 6655)
            {
                return LineOptions.table0000[codePoint];
            }
            if (codePoint <= 13311)
            {
                return LineOptions.table1A00[codePoint - 6656];
            }
            // 13312 to 19903 lie between two tables and get 2 with no lookup.
            if (codePoint <= 19903)
            {
                return 2;
            }
            if (codePoint <= 19967)
            {
                return LineOptions.table4DC0[codePoint - 19904];
            }
            if (codePoint <= 40959)
            {
                return 2;
            }
            if (codePoint <= 49151)
            {
                return LineOptions.tableA000[codePoint - 40960];
            }
            if (codePoint <= 57343)
            {
                return LineOptions.tableC000[codePoint - 49152];
            }
            // Upper end of the 16-bit range, e.g. 65535 reads tableE000[65535 - 57344] =
            // tableE000[8191].
            if (codePoint <= 65535)
            {
                return LineOptions.tableE000[codePoint - 57344];
            }
            if (codePoint <= 73727)
            {
                return LineOptions.table10000[codePoint - 65536];
            }
            if (codePoint <= 81919)
            {
                return LineOptions.table12000[codePoint - 73728];
            }
            if (codePoint <= 90111)
            {
                return LineOptions.table14000[codePoint - 81920];
            }
            if (codePoint <= 98303)
            {
                return LineOptions.table16000[codePoint - 90112];
            }
            if (codePoint <= 106495)
            {
                return LineOptions.table18000[codePoint - 98304];
            }
            if (codePoint <= 114687)
            {
                return LineOptions.table1A000[codePoint - 106496];
            }
            if (codePoint <= 122879)
            {
                return LineOptions.table1C000[codePoint - 114688];
            }
            if (codePoint <= 131071)
            {
                return LineOptions.table1E000[codePoint - 122880];
            }
            // These six branches all return 2, so every value from 131072 to 192093 yields 2.
            if (codePoint <= 173791)
            {
                return 2;
            }
            if (codePoint <= 177977)
            {
                return 2;
            }
            if (codePoint <= 178205)
            {
                return 2;
            }
            if (codePoint <= 183969)
            {
                return 2;
            }
            if (codePoint <= 191456)
            {
                return 2;
            }
            if (codePoint <= 192093)
            {
                return 2;
            }
            // This is the only branch with a lower bound. Values from 192094 to 194559 skip it and
            // fall to the next test, so 193000 returns 2.
            if (codePoint >= 194560 && codePoint <= 196607)
            {
                return LineOptions.table2F800[codePoint - 194560];
            }
            if (codePoint <= 201546)
            {
                return 2;
            }
            if (codePoint <= 205743)
            {
                return 2;
            }
            // Above 205743, only 917504 to 918015 are looked up; e.g. 205744 or 1000000 return 0.
            if (codePoint >= 917504 && codePoint <= 918015)
            {
                return LineOptions.tableE0000[codePoint - 917504];
            }
            return 0;
        }
    }
}
