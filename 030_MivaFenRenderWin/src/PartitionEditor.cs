namespace MivaFen.Render.Win
{
    /// <summary>
    /// Flag word layout: the low nibble holds a kind (0 to 4, or 15), 0x10 and 0x20 are modifier
    /// bits, 0x40 is another bit, and 0x80 is ignored by every test.
    /// </summary>
    internal class PartitionEditor
    {
        internal const int activeManager = 0x0000000;
        internal const int dataPosition = 0x0000001;
        internal const int nextFilter = 0x0000002;
        internal const int managerToken = 0x0000003;
        internal const int parentVersion = 0x0000004;
        internal const int currentLock = 0x0000000F;
        internal const int filterHandle = 15;
        internal const int dataSet = 0x00000000;
        internal const int previousCaption = 0x00000010;
        internal const int optionsLength = 0x00000020;
        internal const int childManager = 0x00000040;
        internal const int uriDisposed = 0x00000080;
        internal const int queryAvailable = 0x000000F0;

        /// <summary>
        /// Compares the whole value after clearing 0x80, so any 0x10, 0x20 or 0x40 bit gives false.
        /// For example, 0x12 is 18, which is not below 15.
        /// </summary>
        internal static bool ProcessDisk(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return activeManager >= PartitionEditor.dataPosition && activeManager < PartitionEditor.filterHandle;
        }
        /// <summary>
        /// True for kinds 2 to 14 only, by the same whole-value comparison.
        /// </summary>
        internal static bool BuildContext(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return activeManager >= PartitionEditor.nextFilter && activeManager < PartitionEditor.filterHandle;
        }
        internal static bool RebuildNetwork(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return activeManager == PartitionEditor.activeManager;
        }
        internal static bool EnableProject(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return activeManager == PartitionEditor.dataPosition;
        }
        internal static bool ListReference(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return activeManager == PartitionEditor.nextFilter;
        }
        /// <summary>
        /// True for kind 3 or 4.
        /// </summary>
        internal static bool SearchIcon(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return activeManager == PartitionEditor.managerToken || activeManager == PartitionEditor.parentVersion;
        }
        internal static bool QuotePage(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return activeManager == PartitionEditor.managerToken;
        }
        internal static bool ExtractAction(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return activeManager == PartitionEditor.parentVersion;
        }
        internal static bool HideActivator(int activeManager)
        {
            // Only the low nibble is tested, so modifier bits do not matter here.
            activeManager &= ~PartitionEditor.uriDisposed;
            return (activeManager & PartitionEditor.currentLock) == PartitionEditor.filterHandle;
        }
        internal static bool SortAssistant(int activeManager)
        {
            // After clearing 0x10 and 0x20 the value must be exactly 0x4F: kind 15 with bit 0x40
            // set.
            activeManager &= ~PartitionEditor.uriDisposed;
            return (activeManager & ~(PartitionEditor.optionsLength + PartitionEditor.previousCaption)) == (PartitionEditor.filterHandle + PartitionEditor.childManager);
        }
        internal static bool PrintMenu(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            // True for kinds 0 and 1 compared whole, or for a low nibble of 15.
            return PartitionEditor.RebuildNetwork(activeManager) || PartitionEditor.EnableProject(activeManager) || PartitionEditor.HideActivator(activeManager);
        }
        internal static bool RegisterLine(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return (activeManager & PartitionEditor.optionsLength) != 0;
        }
        internal static bool ResolveToolbox(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return (activeManager & PartitionEditor.previousCaption) != 0;
        }
        internal static bool ListCondition(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return (activeManager & (PartitionEditor.optionsLength + PartitionEditor.previousCaption)) != 0;
        }
        internal static bool IncreaseGroup(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return (activeManager & PartitionEditor.childManager) != 0;
        }

        internal static int Enable(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return activeManager & PartitionEditor.childManager;
        }
        /// <summary>
        /// Clears the 0x10 and 0x20 modifier bits and 0x80.
        /// </summary>
        internal static int EditPlugin(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return activeManager & ~(PartitionEditor.optionsLength + PartitionEditor.previousCaption);
        }
        /// <summary>
        /// Returns only the 0x10 and 0x20 bits.
        /// </summary>
        internal static int ViewDevice(int activeManager)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return activeManager & (PartitionEditor.optionsLength + PartitionEditor.previousCaption);
        }

        /// <summary>
        /// Replaces the modifier bits by OR-ing in dataPosition unmasked. For example, (0x93, 0x20)
        /// gives 0x03 | 0x20 = 0x23.
        /// </summary>
        internal static int PublishPlugin(int activeManager, int dataPosition)
        {
            activeManager &= ~PartitionEditor.uriDisposed;
            return PartitionEditor.EditPlugin(activeManager) | dataPosition;
        }
    }
}
