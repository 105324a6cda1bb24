/*
 * Resolves an integer key to a row of values by binary search over flat range tables, falling back
 * to a default row when no range holds the key. Each table is an int array of fixed-width rows
 * whose first two entries are an inclusive low and high bound. The row width comes from the paired
 * default row, so a table and its default must agree. AddTextFile and ChangeAction search two such
 * pairs, and RegisterImage maps a key through two helper objects and an optional ushort lookup
 * array.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace SeldaZo {
    internal class PartitionResolver {
        private int lastPropStore;
        private double userDataSet;
        private double nextFilter;
        private double generatorID;
        private double variableLength;
        private double previousLog;
        private double categoryAvailable;
        private ConnectionSettings firstUrl;
        private bool sessionEnabled;
        private bool logCollection;
        private ConnectionAttribute lineID;
        private ConnectionAttribute rootUri;
        private ConnectionAttribute childCategory;
        private ushort[] previousVersion;
        private ushort[] currentOptions;
        private int[] generatorLength;
        private int[] activeVariable;
        private int[] currentPropStore;
        private int[] urlID;
        internal PartitionResolver() {
            // The default rows are 3 wide and 5 wide, both spanning keys 0 to 65535; their lengths
            // set the row width used when searching activeVariable and urlID respectively.
            generatorLength = new int[] { 0, 65535, 1000 };
            currentPropStore = new int[] { 0, 65535, -1000, 500, 880 };
            // activeVariable, urlID and previousVersion stay null here, so lookups return the
            // defaults until tables are assigned.
            currentOptions = new ushort[0];
            logCollection = true;
        }
        internal int ExitMethod {
            get { return lastPropStore; }
            set { lastPropStore = value; }
        }
        internal double DisconnectIcon {
            get { return userDataSet; }
            set { userDataSet = value; }
        }
        internal double ClearDirectory {
            get { return nextFilter; }
            set { nextFilter = value; }
        }
        internal double EnableComponent {
            get { return generatorID; }
            set { generatorID = value; }
        }
        internal double DeleteCommand {
            get { return variableLength; }
            set { variableLength = value; }
        }
        internal double CloseBitmap {
            get { return previousLog; }
            set { previousLog = value; }
        }
        internal double DeleteWindow {
            get { return categoryAvailable; }
            set { categoryAvailable = value; }
        }
        internal ConnectionSettings DisposeResource {
            get { return firstUrl; }
            set { firstUrl = value; }
        }
        internal bool SplitNode {
            get { return sessionEnabled; }
            set { sessionEnabled = value; }
        }
        internal bool UncheckDisk {
            get { return logCollection; }
            set { logCollection = value; }
        }
        internal ConnectionAttribute PrintTemplate {
            get { return lineID; }
            set { lineID = value; }
        }
        internal ConnectionAttribute ViewAssistant {
            get { return rootUri; }
            set { rootUri = value; }
        }
        internal ConnectionAttribute AllocateLine {
            get { return childCategory; }
            set { childCategory = value; }
        }
        internal ushort[] DeleteNetwork {
            get { return previousVersion; }
            set { previousVersion = value; }
        }
        internal ushort[] DeployAssistant {
            get { return currentOptions; }
            set { currentOptions = value; }
        }
        /// <summary>
        /// Replacing this default also changes the row width used to split BuildCondition into
        /// rows, so both arrays must use the same width.
        /// </summary>
        internal int[] RebuildSymbol {
            get { return generatorLength; }
            set { generatorLength = value; }
        }
        internal int[] BuildCondition {
            get { return activeVariable; }
            set { activeVariable = value; }
        }
        internal int[] ReplaceTeltanex {
            get { return currentPropStore; }
            set { currentPropStore = value; }
        }
        internal int[] ChangeDatabase {
            get { return urlID; }
            set { urlID = value; }
        }
        internal bool AddTextFile(int lastPropStore, double[] userDataSet) {
            return ExtractStream(lastPropStore, userDataSet, activeVariable, generatorLength);
        }
        /// <summary>
        /// userDataSet needs at least five slots. When the urlID lookup misses, the array already
        /// holds the 5-wide default, and only slot 3 is overwritten with half of the third value
        /// from the 3-wide lookup; with the stock defaults and no match that gives 1000 / 2 = 500.
        /// </summary>
        internal void ChangeAction(int lastPropStore, double[] userDataSet) {
            if (!ExtractStream(lastPropStore, userDataSet, urlID, currentPropStore)) {
                double[] categoryCollection = new double[3];
                bool found = ExtractStream(lastPropStore, categoryCollection, activeVariable, generatorLength);
                userDataSet[3] = categoryCollection[2] / 2d;
            }
        }
        /// <summary>
        /// For a correct search, rows must be sorted by low bound and must not overlap, and
        /// userDataSet must hold at least rowSize values. Returns true only when a row matched, and
        /// false when the default row was copied.
        /// </summary>
        internal bool ExtractStream(int lastPropStore, double[] userDataSet, int[] nextFilter, int[] generatorID) {
            int rowSize = generatorID.Length;
            bool categoryFound = false;
            if (nextFilter == null) {
                Array.Copy(generatorID, userDataSet, rowSize);
            }
            else {
                int lowIndex = 0;
                // Integer division drops any trailing partial row; an empty table gives highIndex
                // -1, so the loop never runs.
                int highIndex = nextFilter.Length / rowSize - 1;
                while (lowIndex <= highIndex) {
                    // Addition binds tighter than the shift, so this is (low + high) / 2.
                    int middleIndex = lowIndex + highIndex >> 1;
                    // Example with rows {0,99,...} and {100,199,...} and key 150: middle 0 has 150
                    // > 99, so low becomes 1; middle 1 has 100 <= 150 <= 199, so row 1 is copied.
                    if (lastPropStore < nextFilter[rowSize * middleIndex])
                        highIndex = middleIndex - 1;
                    else if (lastPropStore > nextFilter[rowSize * middleIndex + 1]) {
                        lowIndex = middleIndex + 1;
                    }
                    else {
                        Array.Copy(nextFilter, rowSize * middleIndex, userDataSet, 0, rowSize);
                        categoryFound = true;
                        break;
                    }
                }
                if (!categoryFound) {
                    Array.Copy(generatorID, userDataSet, rowSize);
                }
            }
            return categoryFound;
        }
        internal int RegisterImage(int lastPropStore) {
            // With IncreaseConfig null the key passes through unchanged. Otherwise FreeContext and
            // then SortDrive remap it, but only when childCategory is set. The result then indexes
            // previousVersion if that array exists and the key is in range; otherwise the key
            // itself is returned.
            if (firstUrl.IncreaseConfig != null) {
                if (childCategory != null) {
                    lastPropStore = childCategory.FreeContext(lastPropStore);
                    lastPropStore = firstUrl.IncreaseConfig.SortDrive(lastPropStore);
                }
                if (previousVersion != null && lastPropStore < previousVersion.Length && lastPropStore >= 0)
                    return previousVersion[lastPropStore];
                else
                    return lastPropStore;
            }
            return lastPropStore;
        }
    }
}
