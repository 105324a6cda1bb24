/*
 * Maps an integer code point to a byte by range. JoinFile tests upper bounds in ascending order,
 * and the first bound not exceeded selects either a static table or a fixed value. A table is
 * indexed by the offset from its range's start. The tables are static fields that are not filled
 * here, so each must be set before JoinFile reads its range.
 */
namespace MivaFen.Xamarin.Android
{
    internal partial class StubResolver
    {
        /// <summary>
        /// Each table is read at codePoint minus its range start, so it needs at least as many
        /// entries as its range. For example, currentWindow covers 0 through 6655 and needs 6656
        /// entries.
        /// </summary>
        private static byte[] currentWindow;
        private static byte[] managerLength;
        private static byte[] currentMessage;
        private static byte[] caption;
        private static byte[] colorSet;

        private static byte[] generatorCount;
        private static byte[] keywords;
        private static byte[] idCollection;
        private static byte[] versionCount;
        private static byte[] rootSyncObject;

        private static byte[] activeValues;
        private static byte[] categoryCollection;
        private static byte[] urlInstance;
        private static byte[] generatorMap;
        private static byte[] lastSyncObject;

        private static byte[] valuesCollection;

        /// <summary>
        /// For example, 7000 is above 6655 but not above 13311, so it returns managerLength[344].
        /// </summary>
        internal static byte JoinFile(int codePoint)
        {
            // A negative value also falls into this branch and raises IndexOutOfRangeException.
            if (codePoint <= 6655)
            {
                return StubResolver.currentWindow[codePoint];
            }
            if (codePoint <= 13311)
            {
                return StubResolver.managerLength[codePoint - 6656];
            }
            // A range with no table returns 2 for every code point in it.
            if (codePoint <= 19903)
            {
                return 2;
            }
            if (codePoint <= 19967)
            {
                return StubResolver.currentMessage[codePoint - 19904];
            }
            if (codePoint <= 40959)
            {
                return 2;
            }
            if (codePoint <= 49151)
            {
                return StubResolver.caption[codePoint - 40960];
            }
            if (codePoint <= 57343)
            {
                return StubResolver.colorSet[codePoint - 49152];
            }
            if (codePoint <= 65535)
            {
                return StubResolver.generatorCount[codePoint - 57344];
            }
            if (codePoint <= 73727)
            {
                return StubResolver.keywords[codePoint - 65536];
            }
            if (codePoint <= 81919)
            {
                return StubResolver.idCollection[codePoint - 73728];
            }
            if (codePoint <= 90111)
            {
                return StubResolver.versionCount[codePoint - 81920];
            }
            if (codePoint <= 98303)
            {
                return StubResolver.rootSyncObject[codePoint - 90112];
            }
            if (codePoint <= 106495)
            {
                return StubResolver.activeValues[codePoint - 98304];
            }
            if (codePoint <= 114687)
            {
                return StubResolver.categoryCollection[codePoint - 106496];
            }
            if (codePoint <= 122879)
            {
                return StubResolver.urlInstance[codePoint - 114688];
            }
            if (codePoint <= 131071)
            {
                return StubResolver.generatorMap[codePoint - 122880];
            }
            if (codePoint <= 205743)
            {
                // Within the band up to 205743, only 194560 through 196607 use a table. The rest
                // of the band yields 2.
                if (codePoint >= 194560 && codePoint <= 196607)
                {
                    return StubResolver.lastSyncObject[codePoint - 194560];
                }
                return 2;
            }
            // Above 205743, only 917504 through 918015 use a table. Every other value, however
            // large, returns 0.
            if (codePoint >= 917504 && codePoint <= 918015)
            {
                return StubResolver.valuesCollection[codePoint - 917504];
            }
            return 0;
        }
    }
}
