/*
 * Maps a non-negative integer to a byte by looking it up in a set of static tables, one per range.
 * OrderForm tests its ranges in ascending order. A range backed by a table returns the entry at
 * the value minus the range start, several ranges return the constant 2, and values past every
 * range return 0. The tables must be filled before OrderForm is called, since a null table cannot
 * be indexed.
 */
namespace MivaFen.Xamarin.iOS
{
    internal partial class PackageType
    {
        /// <summary>
        /// Each table must be at least as long as its range: 6656 entries here and in nextData, 64
        /// in childId, 8192 in each table from sessionLength through childNames, 2048 in logID and
        /// 512 in rootNames.
        /// </summary>
        private static byte[] nodeInitialized;
        private static byte[] nextData;
        private static byte[] childId;
        private static byte[] sessionLength;
        private static byte[] containerSet;
        private static byte[] syncObjectSet;
        private static byte[] userDataHeader;
        private static byte[] valuesEnabled;
        private static byte[] parentCancel;
        private static byte[] parentAddress;
        private static byte[] filterAvailable;
        private static byte[] parentSession;
        private static byte[] valuesList;
        private static byte[] childNames;
        private static byte[] logID;
        private static byte[] rootNames;

        /// <summary>
        /// Branches are tested top to bottom, so each upper bound only works because smaller values
        /// were already taken by earlier branches. Example: 7000 fails the first test, passes the
        /// second and returns nextData[344]. 19910 returns childId[6], and 100000 returns
        /// filterAvailable[1696]. A negative argument passes the first test and indexes the first
        /// table with a negative index, which throws.
        /// </summary>
        internal static byte OrderForm(int nodeInitialized)
        {
            if (nodeInitialized <= 6655)
            {
                return PackageType.nodeInitialized[nodeInitialized];
            }
            else if (nodeInitialized <= 13311)
            {
                return nextData[nodeInitialized - 6656];
            }
            else if (nodeInitialized <= 19903)
            {
                return 2;
            }
            else if (nodeInitialized <= 19967)
            {
                return childId[nodeInitialized - 19904];
            }
            else if (nodeInitialized <= 40959)
            {
                return 2;
            }
            else if (nodeInitialized <= 49151)
            {
                return sessionLength[nodeInitialized - 40960];
            }
            else if (nodeInitialized <= 57343)
            {
                return containerSet[nodeInitialized - 49152];
            }
            else if (nodeInitialized <= 65535)
            {
                return syncObjectSet[nodeInitialized - 57344];
            }
            else if (nodeInitialized <= 73727)
            {
                return userDataHeader[nodeInitialized - 65536];
            }
            else if (nodeInitialized <= 81919)
            {
                return valuesEnabled[nodeInitialized - 73728];
            }
            else if (nodeInitialized <= 90111)
            {
                return parentCancel[nodeInitialized - 81920];
            }
            else if (nodeInitialized <= 98303)
            {
                return parentAddress[nodeInitialized - 90112];
            }
            else if (nodeInitialized <= 106495)
            {
                return filterAvailable[nodeInitialized - 98304];
            }
            else if (nodeInitialized <= 114687)
            {
                return parentSession[nodeInitialized - 106496];
            }
            else if (nodeInitialized <= 122879)
            {
                return valuesList[nodeInitialized - 114688];
            }
            else if (nodeInitialized <= 131071)
            {
                return childNames[nodeInitialized - 122880];
            }
            else if (nodeInitialized <= 173791)
            {
                return 2;
            }
            else if (nodeInitialized <= 177977)
            {
                return 2;
            }
            else if (nodeInitialized <= 178205)
            {
                return 2;
            }
            else if (nodeInitialized <= 183969)
            {
                return 2;
            }
            else if (nodeInitialized <= 191456)
            {
                return 2;
            }
            else if (nodeInitialized <= 192093)
            {
                return 2;
            }
            else if (nodeInitialized >= 194560 && nodeInitialized <= 196607)
            {
                return logID[nodeInitialized - 194560];
            }
            else if (nodeInitialized <= 201546)
            {
                return 2;
            }
            else if (nodeInitialized <= 205743)
            {
                return 2;
            }
            else if (nodeInitialized >= 917504 && nodeInitialized <= 918015)
            {
                return rootNames[nodeInitialized - 917504];
            }

            // Reached for values above 205743 that lie outside the rootNames range, such as
            // 300000.
            return 0;
        }
    }
}
