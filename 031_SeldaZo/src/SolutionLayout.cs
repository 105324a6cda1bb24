/*
 * Holds lookup tables and settings, and resolves an integer key to a row of numbers by binary
 * search over ranges. SaveBuilder does the shared lookup. AttachBuilder uses it with the
 * three-value table and defaults. SelectServer uses the five-value table and defaults, then
 * derives slot 3 from a three-value lookup if that search misses. CloneXmlFile remaps a key
 * through two external mappers and an optional ushort table.
 */
namespace SeldaZo
{
    internal class SolutionLayout
    {
        // Constructors
        internal SolutionLayout()
            : base()
        {
            // Default row for the three-value lookup: range 0 to 65535, then one value. Its length
            // also sets the row width used to walk parentWrapper.
            this.urlList     = new int[] { 0, 65535,  1000};
            // Default row for the five-value lookup, also covering 0 to 65535. Its length of 5
            // sets the row width used to walk fontHandle.
            this.colorList = new int[] { 0, 65535, -1000, 500, 880};
            this.caption  = new ushort[] { };
            this.wrapperCount = true;
        }

        private int generator;
        internal int NavigateBuilder
        {
            get { return this.generator; }
            set { this.generator = value; }
        }

        private double currentManager;
        internal double ReduceControl
        {
            get { return this.currentManager; }
            set { this.currentManager = value; }
        }

        private double parentAddress;
        internal double ClosePage
        {
            get { return this.parentAddress; }
            set { this.parentAddress = value; }
        }

        private double syncObjectLength;
        internal double SelectOutline
        {
            get { return this.syncObjectLength; }
            set { this.syncObjectLength = value; }
        }

        private double childName;
        internal double RebuildActivity
        {
            get { return this.childName; }
            set { this.childName = value; }
        }

        private double keywordsHandle;
        internal double SelectImage
        {
            get { return this.keywordsHandle; }
            set { this.keywordsHandle = value; }
        }

        private double rootGenerator;
        internal double SelectVector
        {
            get { return this.rootGenerator; }
            set { this.rootGenerator = value; }
        }

        private StreamTable nodeInstance;
        internal StreamTable ClearPane
        {
            get { return this.nodeInstance; }
            set { this.nodeInstance = value; }
        }

        private bool syncObjectList;
        internal bool EditSolution
        {
            get { return this.syncObjectList; }
            set { this.syncObjectList = value; }
        }

        private bool wrapperCount;
        internal bool CleanPath
        {
            get { return this.wrapperCount; }
            set { this.wrapperCount = value; }
        }

        private ActivitySerializer reasonAvailable;
        internal ActivitySerializer ListBitmap
        {
            get { return this.reasonAvailable; }
            set { this.reasonAvailable = value; }
        }

        private ActivitySerializer namesHeader;
        internal ActivitySerializer UnregisterStore
        {
            get { return this.namesHeader; }
            set { this.namesHeader = value; }
        }

        private ActivitySerializer versionPosition;
        internal ActivitySerializer DetachDrive
        {
            get { return this.versionPosition; }
            set { this.versionPosition = value; }
        }

        private ushort[] valuesLength;
        internal ushort[] ReduceDirectory
        {
            get { return this.valuesLength; }
            set { this.valuesLength = value; }
        }

        private ushort[] caption;
        internal ushort[] DisableGroup
        {
            get { return this.caption; }
            set { this.caption = value; }
        }

        private int[] urlList;
        internal int[] SaveConfig
        {
            get { return this.urlList; }
            set { this.urlList = value; }
        }

        private int[] parentWrapper;
        internal int[] JoinDisk
        {
            get { return this.parentWrapper; }
            set { this.parentWrapper = value; }
        }

        private int[] colorList;
        internal int[] SearchToolbox
        {
            get { return this.colorList; }
            set { this.colorList = value; }
        }

        private int[] fontHandle;
        internal int[] ToggleAssistant
        {
            get { return this.fontHandle; }
            set { this.fontHandle = value; }
        }

        internal bool AttachBuilder(
            int generator, double[] currentManager)
        {
            // The result array must hold at least three elements, because a found row or the
            // default row is copied into it.
            return SaveBuilder(generator, currentManager, this.parentWrapper, this.urlList);
        }

        internal void SelectServer(int generator, double[] currentManager)
        {
            // The five-value copy writes indexes 0 to 4, so the caller's array needs at least five
            // elements.
            if (!SaveBuilder(generator, currentManager, this.fontHandle, this.colorList))
            {
                double[] d = new double[3];
                SaveBuilder(generator, d, this.parentWrapper, this.urlList);
                // On a miss, slot 3 becomes half of the three-value lookup's last entry. With no
                // parentWrapper table, d is {0, 65535, 1000}, so slot 3 becomes 500.
                currentManager[3] = d[2] / 2;
            }
        }

        /// <summary>
        /// The table is a flat array of rows, each as wide as the default row, and each row starts
        /// with an inclusive low and high bound. Rows must be sorted by bound and must not overlap.
        /// Returns true only when a row's range contains the key; otherwise it copies the defaults
        /// and returns false.
        /// </summary>
        internal bool SaveBuilder(int generator, double[] currentManager, int[] parentAddress, int[] syncObjectLength)
        {
            int length = syncObjectLength.Length;
            bool successful = false;
            if (parentAddress == null)
            {
                // When ranges are null, only the default values are used.
                System.Array.Copy(syncObjectLength, currentManager, length);
            }
            else
            {
                // Implement a binary search
                int first, middle, last; int index;
                // Integer division ignores a trailing partial row. An empty table gives last = -1,
                // so the loop is skipped.
                first = 0; last = (parentAddress.Length / length) - 1;
                while (first <= last)
                {
                    // calculate the lookup index
                    middle = (first + last) >> 1;

                    // check if the value is within range
                    index = middle * length;
                    // Example with width 3 and rows [0,99,..] and [100,199,..]: key 150 first
                    // tests row 0 and moves right because 150 > 99. It then tests row 1 and
                    // matches.
                    if (generator < parentAddress[index])
                    {
                        // go to left-hand-side
                        last = middle - 1;
                    }
                    else if (generator > parentAddress[index + 1])
                    {
                        // go to right-hand-side
                        first = middle + 1;
                    }
                    else
                    {
                        // value found
                        System.Array.Copy(parentAddress, index, currentManager, 0, length);
                        // The whole matched row, bounds included, is copied as doubles starting at
                        // index 0.
                        successful = true;
                        break;
                    }
                }

                // if value is not found get default values.
                if (!successful)
                { System.Array.Copy(syncObjectLength, currentManager, length); }
            }

            return successful;
        }


        internal int CloneXmlFile(int generator)
        {
            // ClearPane must be set before calling, because its SearchGroup is read here. When
            // SearchGroup is null, the key is returned unchanged.
            if (nodeInstance.SearchGroup != null)
            {
                if (this.versionPosition != null)
                {
                    // The serializer's mapping is applied before the group's mapping, and only
                    // when the serializer is set.
                    generator = this.versionPosition.ConnectFile(generator);
                    generator = nodeInstance.SearchGroup.ViewDirectory(generator);
                }

                // The ushort table is optional. A key outside its bounds, or a missing table,
                // falls through to the mapped key.
                if (this.valuesLength != null && generator < this.valuesLength.Length && generator >= 0)
                {
                    return this.valuesLength[generator];
                }

                return generator;
            }

            return generator;
        }
    }
}
