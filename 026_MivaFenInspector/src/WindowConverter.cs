/*
 * Holds integer constants and nine static tables built once in the static constructor. The runtime
 * runs that constructor before the class is first used. Each table's length comes from SaveLine.
 */
namespace MivaFen.Inspector
{
    internal class WindowConverter
    {
        internal const int lineAvailable = 1;

        internal const int managerInitialized = 11;

        internal const int activeMessage = 4;

        internal const int lastPropStore = 10;

        internal const int childVariable = 15;

        internal const int messageCollection = 25;

        internal const int activeManager = 2;

        internal const int addressAvailable = 20;

        internal const int lockMap = 21;

        internal const int rootUri = 22;

        internal const int currentName = 23;

        internal const int categoryEnabled = 26;

        internal const int childAddress = 27;

        internal const int logHeader = 6;

        /// <summary>
        /// Several of these constants share a value: lockMap, dataHeader, categorySet and
        /// managerEnabled are all 21. Code that compares against them cannot tell them apart.
        /// </summary>
        internal const int sessionEnabled = 5;

        internal const int dataHeader = 21;

        internal const int categorySet = 21;

        internal const int nextWrapper = -1;

        internal const int managerEnabled = 21;

        internal static byte[] idAvailable;

        internal static byte[] rootWindow;

        internal static short[] sessionDisposed;

        internal static byte[] firstPath;

        internal static byte[] lineHeader;

        internal static byte[] reasonPosition;

        internal static byte[] nameCount;

        internal static byte[] currentCategory;

        internal static short[] currentSyncObject;

        /// <summary>
        /// Seven tables are filled by ToggleDatabase from a key. Each is assigned to its field only
        /// after it is filled.
        /// </summary>
        static WindowConverter()
        {
            byte[] ids = new byte[PaneManagerContextEditor.SaveLine(1475607)];
            PaneManagerContextEditor.ToggleDatabase(ids, 1475611);
            idAvailable = ids;

            byte[] windows = new byte[PaneManagerContextEditor.SaveLine(1475699)];
            PaneManagerContextEditor.ToggleDatabase(windows, 1475703);
            rootWindow = windows;

            short[] sessions = new short[PaneManagerContextEditor.SaveLine(1475747)];
            PaneManagerContextEditor.ToggleDatabase(sessions, 1475751);
            sessionDisposed = sessions;

            byte[] paths = new byte[PaneManagerContextEditor.SaveLine(1475838)];
            PaneManagerContextEditor.ToggleDatabase(paths, 1475842);
            firstPath = paths;

            byte[] headers = new byte[PaneManagerContextEditor.SaveLine(1476801)];
            PaneManagerContextEditor.ToggleDatabase(headers, 1476805);
            lineHeader = headers;

            byte[] positions = new byte[PaneManagerContextEditor.SaveLine(1476855)];
            PaneManagerContextEditor.ToggleDatabase(positions, 1476859);
            reasonPosition = positions;

            byte[] counts = new byte[PaneManagerContextEditor.SaveLine(1476909)];
            // New arrays start zeroed, so nameCount has a single nonzero slot at most, set here.
            counts[PaneManagerContextEditor.SaveLine(1476913)] = (byte)PaneManagerContextEditor.SaveLine(1476917);
            nameCount = counts;

            byte[] categories = new byte[PaneManagerContextEditor.SaveLine(1476921)];
            // currentCategory is built the same way, with one slot set and all others left at
            // zero.
            categories[PaneManagerContextEditor.SaveLine(1476925)] = (byte)PaneManagerContextEditor.SaveLine(1476929);
            currentCategory = categories;

            short[] syncObjects = new short[PaneManagerContextEditor.SaveLine(1476933)];
            PaneManagerContextEditor.ToggleDatabase(syncObjects, 1476937);
            currentSyncObject = syncObjects;
        }
    }
}
