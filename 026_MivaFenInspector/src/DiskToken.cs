/*
 * Groups integer constants with a static int array, managerHandle, which the static constructor
 * sizes from SaveLine and passes to ToggleDatabase. The constants are compile-time values, so
 * reading them does not run that constructor; only touching managerHandle or another static member
 * does.
 */
using DevExpress.Utils;
using DevExpress.Skins;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    internal class DiskToken
    {
        /// <summary>
        /// Declaration order does not follow value order: the constants from here through
        /// currentCategory cover 10 to 36 with no gap or repeat.
        /// </summary>
        internal const int lineAvailable = 22;

        internal const int managerInitialized = 15;

        internal const int activeMessage = 16;

        internal const int lastPropStore = 17;

        internal const int childVariable = 23;

        internal const int messageCollection = 18;

        internal const int activeManager = 19;

        internal const int addressAvailable = 20;

        internal const int lockMap = 21;

        internal const int rootUri = 14;

        internal const int currentName = 24;

        internal const int categoryEnabled = 12;

        internal const int childAddress = 25;

        internal const int logHeader = 13;

        internal const int sessionEnabled = 10;

        internal const int dataHeader = 11;

        internal const int categorySet = 26;

        internal const int nextWrapper = 28;

        internal const int managerEnabled = 29;

        internal const int idAvailable = 30;
        
        internal const int rootWindow = 31;
        
        internal const int sessionDisposed = 32;
        
        internal const int firstPath = 33;
        
        internal const int lineHeader = 27;
        
        internal const int reasonPosition = 34;
        
        internal const int nameCount = 35;
        
        internal const int currentCategory = 36;
        
        /// <summary>
        /// The next three cover 3 to 5, leaving 6 to 9 unused by any constant here.
        /// </summary>
        internal const int currentSyncObject = 4;
        
        internal const int pathCount = 5;
        
        internal const int windowSet = 3;
        
        /// <summary>
        /// The last six jump to values from 107 to 132, and nextVariable (131) is declared after
        /// generatorSet (132).
        /// </summary>
        internal const int captionCache = 107;
        
        internal const int lastUrl = 118;
        
        internal const int childContainer = 122;
        
        internal const int keywordsLength = 129;
        
        internal const int generatorSet = 132;
        
        internal const int nextVariable = 131;

        internal static int[] managerHandle;

        static DiskToken()
        {
            // The array length comes from SaveLine's result, so it is fixed only at run time.
            int[] values = new int[PaneManagerContextEditor.SaveLine(1407792)];
            PaneManagerContextEditor.ToggleDatabase(values, 1407796);
            managerHandle = values;
        }
    }
}
