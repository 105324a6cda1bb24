/*
 * Maps a code point to a byte by range: the value comes from one of sixteen static byte tables
 * indexed by the offset from that range's start, is a fixed 2 for ranges without a table, or is 0
 * outside every listed range. The tables must be assigned before PrintPage runs.
 */
namespace MivaFen.Wpf
{
    internal partial class NodeToken
    {
		/// <summary>
		/// Each table must be at least as long as its range: 0x1A00 entries for the first two, 0x40
		/// for valuesAvailable, 0x2000 for each table from colorHandle to namesCache, 0x800 for
		/// optionsCount and 0x200 for namesID.
		/// </summary>
		private static byte[] userDataAvailable;
		private static byte[] userDataInitialized;
		private static byte[] valuesAvailable;
		private static byte[] colorHandle;
		private static byte[] timerDisposed;
		private static byte[] activePath;
		private static byte[] rootHandler;
		private static byte[] urlMap;
		private static byte[] firstVersion;
		private static byte[] syncObjectID;
		private static byte[] wrapperSet;
		private static byte[] variableInstance;
		private static byte[] queryInstance;
		private static byte[] namesCache;
		private static byte[] optionsCount;
		private static byte[] namesID;

        internal static byte PrintPage(int codePoint)
        {
            // Branches test only an upper bound, in ascending order, so each covers everything
            // above the previous bound; e.g. 0x1A05 reads userDataInitialized[5] and 0x4E00
            // returns 2.
            if (codePoint <= 0x19ff)
            {
                return NodeToken.userDataAvailable[codePoint];
            }
            if (codePoint <= 0x33ff)
            {
                return userDataInitialized[codePoint - 0x1a00];
            }
            if (codePoint <= 0x4dbf)
            {
                return 2;
            }
            if (codePoint <= 0x4dff)
            {
                return valuesAvailable[codePoint - 0x4dc0];
            }
            if (codePoint <= 0x9fff)
            {
                return 2;
            }
            if (codePoint <= 0xbfff)
            {
                return colorHandle[codePoint - 0xa000];
            }
            if (codePoint <= 0xdfff)
            {
                return timerDisposed[codePoint - 0xc000];
            }
            if (codePoint <= 0xffff)
            {
                return activePath[codePoint - 0xe000];
            }
            if (codePoint <= 0x11fff)
            {
                return rootHandler[codePoint - 0x10000];
            }
            if (codePoint <= 0x13fff)
            {
                return urlMap[codePoint - 0x12000];
            }
            if (codePoint <= 0x15fff)
            {
                return firstVersion[codePoint - 0x14000];
            }
            if (codePoint <= 0x17fff)
            {
                return syncObjectID[codePoint - 0x16000];
            }
            if (codePoint <= 0x19fff)
            {
                return wrapperSet[codePoint - 0x18000];
            }
            if (codePoint <= 0x1bfff)
            {
                return variableInstance[codePoint - 0x1a000];
            }
            if (codePoint <= 0x1dfff)
            {
                return queryInstance[codePoint - 0x1c000];
            }
            if (codePoint <= 0x1ffff)
            {
                return namesCache[codePoint - 0x1e000];
            }
            // Code points 0x20000 to 0x2EE5D all return 2 through these branches; a value between
            // two bounds, such as 0x2A6E0, falls into the next branch and also returns 2.
            if (codePoint <= 0x2a6df)
            {
                return 2;
            }
            if (codePoint <= 0x2b739)
            {
                return 2;
            }
            if (codePoint <= 0x2b81d)
            {
                return 2;
            }
            if (codePoint <= 0x2cea1)
            {
                return 2;
            }
            if (codePoint <= 0x2ebe0)
            {
                return 2;
            }
            if (codePoint <= 0x2ee5d)
            {
                return 2;
            }
            // Both bounds are checked here, so values 0x2EE5E to 0x2F7FF skip this branch and
            // return 2 from the next one.
            if ((codePoint >= 0x2f800) && (codePoint <= 0x2ffff))
            {
                return optionsCount[codePoint - 0x2f800];
            }
            if (codePoint <= 0x3134a)
            {
                return 2;
            }
            if (codePoint <= 0x323af)
            {
                return 2;
            }
            if ((codePoint >= 0xe0000) && (codePoint <= 0xe01ff))
            {
                return namesID[codePoint - 0xe0000];
            }
            // Values from 0x323B0 up to 0xDFFFF, and all above 0xE01FF, end here.
            return 0;
        }
    }
}
