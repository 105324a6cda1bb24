/*
 * Holds named integer constants and static byte and short arrays that the static constructor fills
 * when the type is first used. Each array's length is the SaveLine value at its size key.
 * LoadBytes and LoadShorts then pass the array and the next key to ToggleDatabase. LoadSingleByte
 * sets one element itself and leaves the rest zero.
 */
namespace MivaFen.Inspector
{
    class MethodAttribute
    {
        internal static byte[] reasonPosition;
        /// <summary>
        /// These are const fields, so code using them compiles their values in, and a change here
        /// reaches only code compiled against it.
        /// </summary>
        internal const int lineAvailable = 9;
        internal static byte[] nameCount;
        internal const int managerInitialized = 32;
        internal static short[] currentCategory;
        internal const int activeMessage = 1;
        internal static byte[] currentSyncObject;
        internal const int lastPropStore = 18;
        internal const int keywordsLength = 0;
        internal const int childVariable = 3;
        internal const int generatorSet = 0;
        internal const int messageCollection = 11;
        internal const int nextVariable = -1;
        internal const int activeManager = 10;
        internal const int addressAvailable = 4;
        internal const int lockMap = 2;
        internal static byte[] pathCount;
        internal static byte[] windowSet;
        internal const int rootUri = 35;
        internal static byte[] captionCache;
        internal const int currentName = 41;
        internal const int categoryEnabled = 36;
        internal const int childAddress = 37;
        internal const int logHeader = 38;
        internal const int sessionEnabled = 39;
        internal static byte[] lastUrl;
        internal const int dataHeader = 15;
        internal const int categorySet = 8;
        internal const int nextWrapper = 20;
        internal static short[] childContainer;
        internal const int managerEnabled = 21;
        internal const int managerHandle = 0;
        internal const int idAvailable = 22;
        internal const int rootWindow = 23;
        internal const int sessionDisposed = 40;
        internal const int firstPath = 6;
        internal const int lineHeader = 5;

        /// <summary>
        /// captionCache and lastUrl use LoadSingleByte, so each of them holds a single set element;
        /// all other arrays go through ToggleDatabase.
        /// </summary>
        static MethodAttribute()
        {
            reasonPosition = LoadBytes(1472290);
            nameCount = LoadBytes(1472406);
            currentCategory = LoadShorts(1472466);
            currentSyncObject = LoadBytes(1472581);
            pathCount = LoadBytes(1474584);
            windowSet = LoadBytes(1474650);
            captionCache = LoadSingleByte(1474716);
            lastUrl = LoadSingleByte(1474728);
            childContainer = LoadShorts(1474740);
        }
        /// <summary>
        /// The array length is the SaveLine value at sizeKey, and sizeKey + 4 is passed to
        /// ToggleDatabase with the new array.
        /// </summary>
        private static byte[] LoadBytes(int sizeKey)
        {
            byte[] data = new byte[PaneManagerContextEditor.SaveLine(sizeKey)];
            PaneManagerContextEditor.ToggleDatabase(data, sizeKey + 4);
            return data;
        }
        private static short[] LoadShorts(int sizeKey)
        {
            short[] data = new short[PaneManagerContextEditor.SaveLine(sizeKey)];
            PaneManagerContextEditor.ToggleDatabase(data, sizeKey + 4);
            return data;
        }
        /// <summary>
        /// Every element is zero except the one at the index from sizeKey + 4, which gets the low
        /// byte of the sizeKey + 8 value. For sizeKey 1474716 those keys are 1474720 and 1474724.
        /// </summary>
        private static byte[] LoadSingleByte(int sizeKey)
        {
            byte[] data = new byte[PaneManagerContextEditor.SaveLine(sizeKey)];
            data[PaneManagerContextEditor.SaveLine(sizeKey + 4)] = (byte)PaneManagerContextEditor.SaveLine(sizeKey + 8);
            return data;
        }
    }
}
