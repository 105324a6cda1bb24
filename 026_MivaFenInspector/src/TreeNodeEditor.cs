/*
 * Holds the nine static short tables that MethodSerializer's scanner reads by state and by action
 * index, along with int constants. The static constructor allocates and sets every table before
 * first use of the class.
 */
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;


namespace MivaFen.Inspector
{
    internal class TreeNodeEditor
    {
        public TreeNodeEditor()
        {
        }

        /// <summary>
        /// These twenty constants take the values 0 through 18, with lineAvailable and categorySet
        /// both equal to 9.
        /// </summary>
        internal const int lineAvailable = 9;
        internal const int managerInitialized = 1;
        internal const int activeMessage = 16;
        internal const int lastPropStore = 18;
        internal const int childVariable = 11;
        internal const int messageCollection = 4;
        internal const int activeManager = 7;
        internal const int addressAvailable = 13;
        internal const int lockMap = 3;
        internal const int rootUri = 10;
        internal const int currentName = 12;
        internal const int categoryEnabled = 15;
        internal const int childAddress = 14;
        internal const int logHeader = 8;
        internal const int sessionEnabled = 17;
        internal const int dataHeader = 2;
        internal const int categorySet = 9;
        internal const int nextWrapper = 0;
        internal const int managerEnabled = 6;
        internal const int idAvailable = 5;

        /// <summary>
        /// Three of these equal 31 and firstPath is -1, outside the range of the constants above.
        /// </summary>
        internal const int rootWindow = 31;
        internal const int sessionDisposed = 31;
        internal const int firstPath = -1;
        internal const int lineHeader = 31;

        /// <summary>
        /// reasonPosition and nameCount are indexed by state and flag where a token starts and
        /// where tokenStart is reset; currentCategory, currentSyncObject and pathCount give each
        /// state its default slot, its base in childContainer and its end-of-input action.
        /// </summary>
        internal static short[] reasonPosition;
        internal static short[] nameCount;
        internal static short[] currentCategory;
        internal static short[] currentSyncObject;
        internal static short[] pathCount;
        /// <summary>
        /// windowSet and captionCache are indexed by action index and give the action code and the
        /// next state.
        /// </summary>
        internal static short[] windowSet;
        internal static short[] captionCache;
        /// <summary>
        /// lastUrl holds each state's pair of bounds and childContainer the slot-to-action entries.
        /// </summary>
        internal static short[] lastUrl;
        internal static short[] childContainer;


        static TreeNodeEditor()
        {
            // The first two tables are allocated and then get a single element set, so every other
            // element keeps the default zero.
            short[] tempArray1 = new short[PaneManagerContextEditor.SaveLine(1479896)];
            tempArray1[PaneManagerContextEditor.SaveLine(1479900)] = (short)PaneManagerContextEditor.SaveLine(1479904);
            TreeNodeEditor.reasonPosition = tempArray1;
            short[] tempArray2 = new short[PaneManagerContextEditor.SaveLine(1479908)];
            tempArray2[PaneManagerContextEditor.SaveLine(1479912)] = (short)PaneManagerContextEditor.SaveLine(1479916);
            TreeNodeEditor.nameCount = tempArray2;
            short[] tempArray3 = new short[PaneManagerContextEditor.SaveLine(1479920)];
            // The other seven are passed to PaneManagerContextEditor.ToggleDatabase; each is
            // stored in its field only after that call returns.
            PaneManagerContextEditor.ToggleDatabase(tempArray3, 1479924);
            TreeNodeEditor.currentCategory = tempArray3;
            short[] tempArray4 = new short[PaneManagerContextEditor.SaveLine(1480202)];
            PaneManagerContextEditor.ToggleDatabase(tempArray4, 1480206);
            TreeNodeEditor.currentSyncObject = tempArray4;
            short[] tempArray5 = new short[PaneManagerContextEditor.SaveLine(1480484)];
            PaneManagerContextEditor.ToggleDatabase(tempArray5, 1480488);
            TreeNodeEditor.pathCount = tempArray5;
            short[] tempArray6 = new short[PaneManagerContextEditor.SaveLine(1480766)];
            PaneManagerContextEditor.ToggleDatabase(tempArray6, 1480770);
            TreeNodeEditor.windowSet = tempArray6;
            short[] tempArray7 = new short[PaneManagerContextEditor.SaveLine(1481072)];
            PaneManagerContextEditor.ToggleDatabase(tempArray7, 1481076);
            TreeNodeEditor.captionCache = tempArray7;
            short[] tempArray8 = new short[PaneManagerContextEditor.SaveLine(1481378)];
            PaneManagerContextEditor.ToggleDatabase(tempArray8, 1481382);
            TreeNodeEditor.lastUrl = tempArray8;
            short[] tempArray9 = new short[PaneManagerContextEditor.SaveLine(1481938)];
            PaneManagerContextEditor.ToggleDatabase(tempArray9, 1481942);
            TreeNodeEditor.childContainer = tempArray9;
        }
    }
}
