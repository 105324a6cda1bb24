/*
 * Configures a PluginManager with its own flag values and overrides two hooks. DeployNode asks
 * ServerConverter.HidePartition first, then may replace that answer for particular pairs of keys.
 * One range of keys is answered from the static managerSet table. TestSelection scans a window of
 * items for a three-item pattern of BuildBitmap values; on the first match, it calls ListControl
 * on the surrounding range and swaps two items.
 */
namespace MivaFen.Inspector
{
    internal class StoreTree : PluginManager
    {
        /// <summary>
        /// Sets the same inherited fields as EmulatorHelper's constructor, from different keys.
        /// Here childAddress is read before categoryEnabled.
        /// </summary>
        internal StoreTree()
        {
            this.childVariable = PaneManagerContextEditor.SaveLine(1489964) != 0;
            this.messageCollection = PaneManagerContextEditor.SaveLine(1489968) != 0;
            this.activeManager = PaneManagerContextEditor.SaveLine(1489972) != 0;
            this.addressAvailable = PaneManagerContextEditor.SaveLine(1489976) != 0;
            this.lockMap = PaneManagerContextEditor.SaveLine(1489980) != 0;
            this.rootUri = PaneManagerContextEditor.SaveLine(1489984) != 0;
            this.currentName = PaneManagerContextEditor.SaveLine(1489988) != 0;
            this.childAddress = PaneManagerContextEditor.SaveLine(1489992) != 0;
            this.categoryEnabled = PaneManagerContextEditor.SaveLine(1489996) != 0;
            this.activeMessage = (ClientResolver)PaneManagerContextEditor.SaveLine(1490000);
            this.managerInitialized = (DiskSettings)PaneManagerContextEditor.SaveLine(1490004);
        }

        internal override bool DeployNode(MethodSettings lineAvailable, int managerInitialized, int activeMessage, out int lastPropStore)
        {
            // The ServerConverter answer comes first, so lastPropStore is assigned on every path.
            // The branches below only replace it.
            bool flag = ServerConverter.HidePartition(lineAvailable, managerInitialized, activeMessage, out lastPropStore);
            // When the ServerConverter answer is true, a fixed value decides whether to continue.
            // When it is false, the test compares the LoadReference flag, as 0 or 1, with a key.
            if (flag ? PaneManagerContextEditor.SaveLine(1489700) != 0 : (lineAvailable.ToggleDatabase.LoadReference ? 1 : 0) == PaneManagerContextEditor.SaveLine(1489696))
            {
                int num = activeMessage;
                // The switch uses the offset of activeMessage from a base key. Offsets without a
                // case keep the ServerConverter answer, and each case then checks particular
                // managerInitialized values.
                switch (num - PaneManagerContextEditor.SaveLine(1489704))
                {
                    case 0:
                        if (managerInitialized == PaneManagerContextEditor.SaveLine(1489708))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489712);
                            flag = PaneManagerContextEditor.SaveLine(1489716) != 0;
                        }
                        break;
                    case 3:
                        if (managerInitialized == PaneManagerContextEditor.SaveLine(1489720))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489724);
                            flag = PaneManagerContextEditor.SaveLine(1489728) != 0;
                        }
                        else if (managerInitialized == PaneManagerContextEditor.SaveLine(1489732))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489736);
                            flag = PaneManagerContextEditor.SaveLine(1489740) != 0;
                        }
                        break;
                    case 4:
                        if (managerInitialized == PaneManagerContextEditor.SaveLine(1489744))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489748);
                            flag = PaneManagerContextEditor.SaveLine(1489752) != 0;
                        }
                        break;
                    case 5:
                        if (managerInitialized == PaneManagerContextEditor.SaveLine(1489756))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489760);
                            flag = PaneManagerContextEditor.SaveLine(1489764) != 0;
                        }
                        break;
                    case 8:
                        // A key below the lower bound takes a fixed answer. Otherwise, the test
                        // compares whether the key exceeds the upper bound, as 0 or 1, with a
                        // third value.
                        if ((long)managerInitialized < (long)PaneManagerContextEditor.SaveLine(1489768) ? PaneManagerContextEditor.SaveLine(1489780) != 0 : (managerInitialized > PaneManagerContextEditor.SaveLine(1489772) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1489776))
                        {
                            // The long casts keep the subtraction from overflowing int. The result
                            // must lie within managerSet's length, or the lookup throws
                            // IndexOutOfRangeException.
                            lastPropStore = StoreTree.managerSet[(long)managerInitialized - (long)PaneManagerContextEditor.SaveLine(1489784)];
                            // The table entry serves as both the out value and the decision. It
                            // passes when the entry, read as unsigned, exceeds the value read.
                            flag = (uint)lastPropStore > (uint)PaneManagerContextEditor.SaveLine(1489788);
                        }
                        else if (managerInitialized == PaneManagerContextEditor.SaveLine(1489792))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489796);
                            flag = PaneManagerContextEditor.SaveLine(1489800) != 0;
                        }
                        else if (managerInitialized == PaneManagerContextEditor.SaveLine(1489804))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489808);
                            flag = PaneManagerContextEditor.SaveLine(1489812) != 0;
                        }
                        break;
                    case 11:
                        if (managerInitialized == PaneManagerContextEditor.SaveLine(1489816))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489828);
                            flag = PaneManagerContextEditor.SaveLine(1489832) != 0;
                        }
                        else if (managerInitialized == PaneManagerContextEditor.SaveLine(1489820))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489836);
                            flag = PaneManagerContextEditor.SaveLine(1489840) != 0;
                        }
                        else if (managerInitialized == PaneManagerContextEditor.SaveLine(1489824))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489844);
                            flag = PaneManagerContextEditor.SaveLine(1489848) != 0;
                        }
                        break;
                    case 13:
                        if (managerInitialized == PaneManagerContextEditor.SaveLine(1489852))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489856);
                            flag = PaneManagerContextEditor.SaveLine(1489860) != 0;
                        }
                        else if (managerInitialized == PaneManagerContextEditor.SaveLine(1489864))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489868);
                            flag = PaneManagerContextEditor.SaveLine(1489872) != 0;
                        }
                        break;
                    case 14:
                        if (managerInitialized == PaneManagerContextEditor.SaveLine(1489876))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489880);
                            flag = PaneManagerContextEditor.SaveLine(1489884) != 0;
                        }
                        else if (managerInitialized == PaneManagerContextEditor.SaveLine(1489888))
                        {
                            lastPropStore = PaneManagerContextEditor.SaveLine(1489892);
                            flag = PaneManagerContextEditor.SaveLine(1489896) != 0;
                        }
                        break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Tests each index from activeMessage plus an offset up to, but not including,
        /// lastPropStore. Each test looks at the item at that index and two earlier items. The
        /// start offset must be at least as large as the offsets subtracted on the next two lines,
        /// or the first reads fall before activeMessage, or below zero when activeMessage is 0.
        /// </summary>
        internal override void TestSelection(MethodHelper lineAvailable, PackageSettings managerInitialized, int activeMessage, int lastPropStore)
        {
            VectorTree[] list = managerInitialized.OrderComponent;
            for (int i = activeMessage + PaneManagerContextEditor.SaveLine(1489900); i < lastPropStore; i += PaneManagerContextEditor.SaveLine(1489960))
            {
                int num = list[i - PaneManagerContextEditor.SaveLine(1489904)].BuildBitmap();
                int num2 = list[i - PaneManagerContextEditor.SaveLine(1489908)].BuildBitmap();
                int num3 = list[i].BuildBitmap();
                bool matched;
                // Both earlier items must each equal one of two values before the current item is
                // looked at.
                if ((num == PaneManagerContextEditor.SaveLine(1489912) || num == PaneManagerContextEditor.SaveLine(1489916)) && (num2 == PaneManagerContextEditor.SaveLine(1489920) || num2 == PaneManagerContextEditor.SaveLine(1489924)))
                {
                    // When the current item equals the first value, a fixed answer decides.
                    // Otherwise, it must equal the second value.
                    matched = num3 == PaneManagerContextEditor.SaveLine(1489928) ? PaneManagerContextEditor.SaveLine(1489936) != 0 : num3 == PaneManagerContextEditor.SaveLine(1489932);
                }
                else
                {
                    matched = PaneManagerContextEditor.SaveLine(1489940) != 0;
                }
                if (matched)
                {
                    // ListControl is called on the range around i before the items are moved.
                    managerInitialized.ListControl(i - PaneManagerContextEditor.SaveLine(1489944), i + PaneManagerContextEditor.SaveLine(1489948));
                    // The temporary lets the two entries exchange places. The two indices come
                    // from separate keys, so the exchange pairs list[i] with a single earlier slot
                    // only when both keys give the same offset.
                    VectorTree vectorTree = list[i];
                    list[i] = list[i - PaneManagerContextEditor.SaveLine(1489952)];
                    list[i - PaneManagerContextEditor.SaveLine(1489956)] = vectorTree;
                    // Returning here ends the scan, so each call makes at most one swap.
                    return;
                }
            }
        }

        /// <summary>
        /// Filled only by the static constructor and read only by the range case in DeployNode.
        /// </summary>
        private static int[] managerSet;

        /// <summary>
        /// Sizes the array from one key, then has PaneManagerContextEditor.ToggleDatabase fill it,
        /// with 1490012 passed as the starting key.
        /// </summary>
        static StoreTree()
        {
            int[] array = new int[PaneManagerContextEditor.SaveLine(1490008)];
            PaneManagerContextEditor.ToggleDatabase(array, 1490012);
            StoreTree.managerSet = array;
        }
    }
}
