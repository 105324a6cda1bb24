/* rendering abstraction for pdf library */


namespace MivaFen.Render.Xamarin.iOS
{
    using System;

    internal class AspectLayout
    {
        private int saveSymbol;
        private double splitTextFile;
        private double selectMethod;
        private double deployActivity;
        private double registerActivator;
        private double sortNode;
        private double uncheckQueue;
        private EditorContext removeDisk;
        private bool updateOutline;
        private bool freeConfig;
        private ToolboxDesigner toggleActivity;
        private ToolboxDesigner increaseRegistry;
        private ToolboxDesigner rebuildToolbox;
        /// <summary>
        /// Optional remapping table for QuoteDatabase: a result that is a valid index is replaced
        /// by the entry at that index, and any other value passes through unchanged.
        /// </summary>
        private ushort[] enableStore;
        private ushort[] selectReference;

        /// <summary>
        /// enableSymbol and splitBitmap are the fallback records OrderMenu copies when no range
        /// matches. removeTemplate and selectToolbox are flat tables of such records, each starting
        /// with an inclusive low and high bound. They must be sorted by range and must not overlap,
        /// or the binary search misses entries.
        /// </summary>
        private int[] enableSymbol;
        private int[] removeTemplate;
        private int[] splitBitmap;
        private int[] selectToolbox;

        internal AspectLayout()
        {
            // The length of each default record fixes the record width: three values for
            // removeTemplate lookups and five for selectToolbox lookups.
            enableSymbol = new int[3] { 0, 0xffff, 1000 };
            splitBitmap = new int[5] { 0, 0xffff, -1000, 500, 880 };
            selectReference = new ushort[] { };
            freeConfig = true;
        }

        internal int SaveSymbol { get { return saveSymbol; } set { saveSymbol = value; } }

        internal double SplitTextFile { get { return splitTextFile; } set { splitTextFile = value; } }

        internal double SelectMethod { get { return selectMethod; } set { selectMethod = value; } }

        internal double DeployActivity { get { return deployActivity; } set { deployActivity = value; } }

        internal double RegisterActivator { get { return registerActivator; } set { registerActivator = value; } }

        internal double SortNode { get { return sortNode; } set { sortNode = value; } }

        internal double UncheckQueue { get { return uncheckQueue; } set { uncheckQueue = value; } }

        internal EditorContext RemoveDisk { get { return removeDisk; } set { removeDisk = value; } }

        internal bool UpdateOutline { get { return updateOutline; } set { updateOutline = value; } }

        internal bool FreeConfig { get { return freeConfig; } set { freeConfig = value; } }

        internal ToolboxDesigner ToggleActivity { get { return toggleActivity; } set { toggleActivity = value; } }

        internal ToolboxDesigner IncreaseRegistry { get { return increaseRegistry; } set { increaseRegistry = value; } }

        internal ToolboxDesigner RebuildToolbox { get { return rebuildToolbox; } set { rebuildToolbox = value; } }

        internal ushort[] EnableStore { get { return enableStore; } set { enableStore = value; } }

        internal ushort[] SelectReference { get { return selectReference; } set { selectReference = value; } }

        internal int[] EnableSymbol { get { return enableSymbol; } set { enableSymbol = value; } }

        internal int[] RemoveTemplate { get { return removeTemplate; } set { removeTemplate = value; } }

        internal int[] SplitBitmap { get { return splitBitmap; } set { splitBitmap = value; } }

        internal int[] SelectToolbox { get { return selectToolbox; } set { selectToolbox = value; } }

        /// <summary>
        /// Fills splitTextFile with the three-value record whose range holds saveSymbol, or with
        /// the enableSymbol default, and returns whether a match was found.
        /// </summary>
        internal bool ReduceMenuItem(int saveSymbol, double[] splitTextFile)
        {
            return OrderMenu(saveSymbol, splitTextFile, removeTemplate, enableSymbol);
        }

        /// <summary>
        /// On a miss, OrderMenu has already written the five-value default. Its fourth slot is then
        /// set to half of the third value from the three-value lookup, so the default 1000 gives
        /// 500. splitTextFile needs at least five elements.
        /// </summary>
        internal void ReduceIcon(int saveSymbol, double[] splitTextFile)
        {
            if (OrderMenu(saveSymbol, splitTextFile, selectToolbox, splitBitmap)) return;

            double[] lastUserData = new double[0x3];
            var ptrAux = OrderMenu(saveSymbol, lastUserData, removeTemplate, enableSymbol);
            splitTextFile[0x3] = lastUserData[0x2] / 0x2;
        }

        /// <summary>
        /// Runs a binary search over selectMethod, read as consecutive records of
        /// deployActivity.Length ints, testing saveSymbol against each record's first two values as
        /// an inclusive range. For example, with width 3 and table {10,20,500, 30,40,600}, the last
        /// index is 6/3-1=1. Key 35 is above 20 in record 0, so the search moves to record 1, where
        /// 35 lies within 30..40 and {30,40,600} is copied. A null table or a miss copies
        /// deployActivity instead.
        /// </summary>
        internal bool OrderMenu(int saveSymbol, double[] splitTextFile, int[] selectMethod, int[] deployActivity)
        {
            int registerActivator = deployActivity.Length;
            bool sortNode = false;

            if (selectMethod == null) Array.Copy(deployActivity, splitTextFile, registerActivator);
            else
            {
                int uncheckQueue = 0, removeDisk = (selectMethod.Length / registerActivator) - 0x1;

                while (uncheckQueue <= removeDisk)
                {
                    int updateOutline = (uncheckQueue + removeDisk) >> 0x1;

                    if (saveSymbol < selectMethod[registerActivator * updateOutline]) removeDisk = updateOutline - 0x1;
                    else if (saveSymbol > selectMethod[(registerActivator * updateOutline) + 0x1]) uncheckQueue = updateOutline + 0x1;
                    else { Array.Copy(selectMethod, registerActivator * updateOutline, splitTextFile, 0x0, registerActivator); sortNode = true; break; }
                }

                if (!sortNode) Array.Copy(deployActivity, splitTextFile, registerActivator);
            }

            return sortNode;
        }

        /// <summary>
        /// When InsertNode and rebuildToolbox are both present, the value goes through SortGroup
        /// and then BatchBuildPartition; the result is then remapped through enableStore if that is
        /// possible. Without InsertNode the input is returned as is. removeDisk must already be
        /// set, or the property access throws.
        /// </summary>
        internal int QuoteDatabase(int saveSymbol)
        {
            if (removeDisk.InsertNode != null)
            {
                if (rebuildToolbox != null) { var freeConfig = rebuildToolbox.SortGroup(saveSymbol); saveSymbol = removeDisk.InsertNode.BatchBuildPartition(freeConfig); }

                if (enableStore != null && saveSymbol < enableStore.Length && saveSymbol >= 0)
                    return enableStore[saveSymbol];

                return saveSymbol;
            }
            return saveSymbol;
        }
    }
}
