/*
 * Numbers thirty categories from 0 to 29 and offers two tests that check whether a character falls
 * into particular groups of them.
 */
namespace MivaFen.Wpf
{
    class GroupSet
    {
        /// <summary>
        /// Values run from 0 to 29 with no gaps, and none repeats.
        /// </summary>
        internal const int urlList = 0;

        internal const int colorHeader = 1;

        internal const int propStoreAvailable = 2;

        internal const int nodeCount = 3;

        internal const int activeVersion = 4;

        internal const int keywordsCache = 5;

        internal const int keywordsPosition = 6;

        internal const int currentWrapper = 7;

        internal const int lastId = 8;

        internal const int lastPath = 9;

        internal const int firstData = 10;

        internal const int filterCollection = 11;

        internal const int messageInstance = 12;

        internal const int currentCategory = 13;

        internal const int variableCount = 14;

        internal const int optionsInitialized = 15;

        internal const int outputAvailable = 16;

        internal const int optionsToken = 17;

        internal const int captionCount = 18;

        internal const int activeNode = 19;

        internal const int captionHandle = 20;

        internal const int uriInstance = 21;

        internal const int dataAvailable = 22;

        internal const int namesToken = 23;

        internal const int valuesCache = 24;

        internal const int propStoreCache = 25;

        internal const int firstUrl = 26;

        internal const int wrapperList = 27;

        internal const int syncObjectHandle = 28;

        internal const int childQuery = 29;

        internal static bool FormatStub(int character)
        {
            // Builds a mask by ORing MenuToken.ListBitmap for categories 10, 11 and 12. It reports
            // true when MenuToken.SortBookmark for the character shares any bit with that mask.
            int mask = MenuToken.ListBitmap(firstData) | MenuToken.ListBitmap(filterCollection) | MenuToken.ListBitmap(messageInstance);
            return (MenuToken.SortBookmark(character) & mask) != 0;
        }

        internal static bool UncheckTextFile(int character)
        {
            // The same test run against categories 5 through 9, a set of numbers that does not
            // overlap the one FormatStub uses.
            int other = MenuToken.ListBitmap(keywordsCache) | MenuToken.ListBitmap(keywordsPosition) | MenuToken.ListBitmap(currentWrapper) | MenuToken.ListBitmap(lastId) | MenuToken.ListBitmap(lastPath);
            return (MenuToken.SortBookmark(character) & other) != 0;
        }
    }
}
