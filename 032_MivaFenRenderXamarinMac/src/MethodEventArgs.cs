/*
 * Looks up numeric records for an integer code in sorted range tables, and remaps codes through
 * optional pane lists and a lookup table. Each table is a flat int array cut into records whose
 * length equals the length of the matching default array. The first two ints of a record are an
 * inclusive code range and the rest are values. EnableFunction does the binary search that
 * DisableResource and ListConnection wrap, and it falls back to the defaults on a miss.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    #region Class MethodEventArgs

    internal class MethodEventArgs
    {
        #region Fields

        private int uncheckNetwork;
        private double testOutline;
        private double unregisterDrive;
        private double navigateSelection;
        private double detachTemplate;
        private double increaseForm;
        private double publishTreeNode;
        private ResourceInfo copyXmlFile;
        private bool sortContext;
        private bool openBookmark;
        private PaneList listPlugin;
        private PaneList joinAssembly;
        private PaneList uncheckBookmark;
        private ushort[] toggleTextFile;
        private ushort[] freeComponent;
        private int[] sortDisk;
        private int[] clearView;
        private int[] checkIcon;
        private int[] attachDialog;
        #endregion

        #region Constructors

        /// <summary>
        /// Only the two default records and the empty FreeComponent array are set here. ClearView,
        /// AttachDialog, ToggleTextFile and the pane lists start null, so lookups fall back to
        /// defaults and AllocateComponent skips those steps until they are assigned.
        /// </summary>
        internal MethodEventArgs()
        {
            // Three-int default record: the range 0 to 65535 plus one value, which ListConnection
            // halves when ClearView has no match.
            sortDisk = new int[] { 0, 65535, 1000 };
            // Five-int default record for ListConnection; its entry at index 3 is replaced after a
            // miss.
            checkIcon = new int[] { 0, 65535, -1000, 500, 880 };
            freeComponent = new ushort[0];
            openBookmark = true;
        }

        #endregion

        #region Properties

        internal int UncheckNetwork
        {
            get { return uncheckNetwork; }
            set { uncheckNetwork = value; }
        }

        internal double TestOutline
        {
            get { return testOutline; }
            set { testOutline = value; }
        }

        internal double UnregisterDrive
        {
            get { return unregisterDrive; }
            set { unregisterDrive = value; }
        }

        internal double NavigateSelection
        {
            get { return navigateSelection; }
            set { navigateSelection = value; }
        }

        internal double DetachTemplate
        {
            get { return detachTemplate; }
            set { detachTemplate = value; }
        }

        internal double IncreaseForm
        {
            get { return increaseForm; }
            set { increaseForm = value; }
        }

        internal double PublishTreeNode
        {
            get { return publishTreeNode; }
            set { publishTreeNode = value; }
        }

        internal ResourceInfo CopyXmlFile
        {
            get { return copyXmlFile; }
            set { copyXmlFile = value; }
        }

        internal bool SortContext
        {
            get { return sortContext; }
            set { sortContext = value; }
        }

        internal bool OpenBookmark
        {
            get { return openBookmark; }
            set { openBookmark = value; }
        }

        internal PaneList ListPlugin
        {
            get { return listPlugin; }
            set { listPlugin = value; }
        }

        internal PaneList JoinAssembly
        {
            get { return joinAssembly; }
            set { joinAssembly = value; }
        }

        internal PaneList UncheckBookmark
        {
            get { return uncheckBookmark; }
            set { uncheckBookmark = value; }
        }

        internal ushort[] ToggleTextFile
        {
            get { return toggleTextFile; }
            set { toggleTextFile = value; }
        }

        internal ushort[] FreeComponent
        {
            get { return freeComponent; }
            set { freeComponent = value; }
        }

        internal int[] SortDisk
        {
            get { return sortDisk; }
            set { sortDisk = value; }
        }

        internal int[] ClearView
        {
            get { return clearView; }
            set { clearView = value; }
        }

        internal int[] CheckIcon
        {
            get { return checkIcon; }
            set { checkIcon = value; }
        }

        internal int[] AttachDialog
        {
            get { return attachDialog; }
            set { attachDialog = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Uses three-int records; values must hold at least three entries, and it receives the
        /// whole record, range bounds included.
        /// </summary>
        internal bool DisableResource(int code, double[] metrics)
        {
            return EnableFunction(code, metrics, clearView, sortDisk);
        }

        /// <summary>
        /// metrics must hold at least five entries, because the CheckIcon stride is five and index
        /// 3 is written.
        /// </summary>
        internal void ListConnection(int code, double[] metrics)
        {
            if (!EnableFunction(code, metrics, attachDialog, checkIcon))
            {
                double[] widths = new double[3];

                bool found = EnableFunction(code, widths, clearView, sortDisk);
                // On an AttachDialog miss, metrics already holds the CheckIcon defaults. For a
                // ClearView record {200, 300, 600} and code 250, index 3 becomes 300; with no
                // match it is 1000 / 2 = 500.
                metrics[3] = widths[2] / 2;
            }
        }

        /// <summary>
        /// Binary search over records sorted by start code with no overlaps. The stride is
        /// defaults.Length, and the integer division drops a trailing partial record. Returns true
        /// only on a hit; a null table or a miss copies defaults into values and returns false.
        /// </summary>
        internal bool EnableFunction(int code, double[] values, int[] ranges, int[] defaults)
        {
            int rangeCount = defaults.Length;
            bool resultValue = false;

            if (ranges == null)
            {
                System.Array.Copy(defaults, values, rangeCount);
            }
            else
            {
                int offsetIterator = 0;
                int endIndex = ranges.Length / rangeCount - 1;

                while (offsetIterator <= endIndex)
                {
                    // Example with stride 3 and ranges {32,126,500, 200,300,600}: code 250 exceeds
                    // 126 at record 0, so the search moves to record 1. It falls within 200 to 300
                    // there, and {200,300,600} is copied.
                    int midIndex = (offsetIterator + endIndex) >> 1;

                    if (code < ranges[rangeCount * midIndex])
                    {
                        endIndex = midIndex - 1;
                    }
                    else if (code > ranges[rangeCount * midIndex + 1])
                    {
                        offsetIterator = midIndex + 1;
                    }
                    else
                    {
                        System.Array.Copy(ranges, rangeCount * midIndex, values, 0, rangeCount);
                        resultValue = true;
                        break;
                    }
                }

                if (!resultValue)
                {
                    System.Array.Copy(defaults, values, rangeCount);
                }
            }

            return resultValue;
        }

        /// <summary>
        /// Throws if CopyXmlFile is null. When its AddDockingPane is null the code is returned
        /// unchanged, which is the state ResourceInfo.ViewBookmark leaves after a failed parse.
        /// </summary>
        internal int AllocateComponent(int code)
        {
            if (copyXmlFile.AddDockingPane != null)
            {
                if (uncheckBookmark != null)
                {
                    code = uncheckBookmark.ViewBookmark(code);
                    code = copyXmlFile.AddDockingPane.SaveDisk(code);
                }

                // Codes outside the table, negative ones included, pass through unmapped rather
                // than failing.
                if (toggleTextFile != null && code < toggleTextFile.Length && code >= 0)
                {
                    code = toggleTextFile[code];
                }
            }
            return code;
        }
        #endregion
    }
    #endregion
}
