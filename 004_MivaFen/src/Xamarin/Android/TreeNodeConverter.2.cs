/*
 * Turns an integer key into a one-byte value by walking range tests in ascending order. Keys
 * inside covered blocks are looked up in one of sixteen static byte tables, offset by the block's
 * start. Keys in the listed gaps yield 2, and anything past the last test yields 0. The tables are
 * static and only read here, so they must hold data before SplitXmlFile runs or the lookup throws.
 */
namespace MivaFen.Xamarin.Android
{
    internal partial class TreeNodeConverter
    {
        static byte[] activeTimer;
        static byte[] containerPosition;
        static byte[] currentCategory;
        static byte[] currentHandler;
        static byte[] idPosition;
        static byte[] lastWrapper;
        static byte[] lineDisposed;
        static byte[] messageHandle;
        static byte[] nodeCache;
        static byte[] optionsCount;
        static byte[] previousTimer;
        static byte[] rootCancel;
        static byte[] rootReason;
        static byte[] sessionSet;
        static byte[] versionCache;
        static byte[] windowPosition;
        /// <summary>
        /// Each upper-bound test relies on the earlier ones having failed, so its lower bound is
        /// the previous limit plus one; reordering them would send keys to the wrong table.
        /// Example: 7000 fails the first test and reads currentHandler[7000 - 6656], index 344.
        /// </summary>
        internal static byte SplitXmlFile(int versionCache)
        {
            // A negative key also passes this test and indexes with a negative offset, which
            // throws IndexOutOfRangeException.
            if (versionCache <= 6655)
                return TreeNodeConverter.versionCache[versionCache];
            if (versionCache <= 13311)
                return currentHandler[versionCache - 6656];
            if (versionCache <= 19903)
                return 2;
            if (versionCache <= 19967)
                return activeTimer[versionCache - 19904];
            if (versionCache <= 40959)
                return 2;
            if (versionCache <= 49151)
                return optionsCount[versionCache - 40960];
            if (versionCache <= 57343)
                return sessionSet[versionCache - 49152];
            if (versionCache <= 65535)
                return nodeCache[versionCache - 57344];
            if (versionCache <= 73727)
                return lastWrapper[versionCache - 65536];
            if (versionCache <= 81919)
                return lineDisposed[versionCache - 73728];
            if (versionCache <= 90111)
                return containerPosition[versionCache - 81920];
            if (versionCache <= 98303)
                return messageHandle[versionCache - 90112];
            if (versionCache <= 106495)
                return rootCancel[versionCache - 98304];
            if (versionCache <= 114687)
                return rootReason[versionCache - 106496];
            if (versionCache <= 122879)
                return currentCategory[versionCache - 114688];
            if (versionCache <= 131071)
                return previousTimer[versionCache - 122880];
            if (versionCache <= 173791)
                return 2;
            if (versionCache <= 177977)
                return 2;
            if (versionCache <= 178205)
                return 2;
            if (versionCache <= 183969)
                return 2;
            if (versionCache <= 191456)
                return 2;
            if (versionCache <= 192093)
                return 2;
            // This test needs an explicit lower bound because the previous one stopped at 192093;
            // keys 192094 to 194559 skip it and get 2 from the next test. Example: 195000 reads
            // idPosition[440].
            if (versionCache >= 194560 && versionCache <= 196607)
                return idPosition[versionCache - 194560];
            if (versionCache <= 201546)
                return 2;
            if (versionCache <= 205743)
                return 2;
            // Keys 205744 to 917503, and any above 918015, fall through to 0, while 917600 reads
            // windowPosition[96].
            if (versionCache >= 917504 && versionCache <= 918015)
                return windowPosition[versionCache - 917504];
            return 0;
        }
    }
}
