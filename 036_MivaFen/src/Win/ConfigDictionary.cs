/*
 * Defines consecutive integer codes 0 to 29 and two predicates that test a code against fixed
 * groups of them. Each predicate passes its argument through PartitionQueue.ExitGroup and ORs
 * together PartitionQueue.SaveNetwork results for its group. It returns true when the two values
 * share any set bit.
 */
namespace MivaFen.Win
{
    internal class ConfigDictionary
    {
        /// <summary>
        /// The predicates below refer to several of these codes by name, so renumbering one changes
        /// which inputs they accept.
        /// </summary>
        internal const int nodeDisposed = 0;
        internal const int rootVariable = 1;
        internal const int lockEnabled = 2;
        internal const int nextLog = 3;
        internal const int childGenerator = 4;
        internal const int variableCount = 5;
        internal const int captionCache = 6;
        internal const int firstFont = 7;
        internal const int logCollection = 8;
        internal const int lineDisposed = 9;
        internal const int lastTimer = 10;
        internal const int generator = 11;
        internal const int rootContainer = 12;
        internal const int messageLength = 13;
        internal const int cancelCollection = 14;
        internal const int syncObjectEnabled = 15;
        internal const int lastManager = 16;
        internal const int filterHeader = 17;
        internal const int generatorLength = 18;
        internal const int nodeHandle = 19;
        internal const int parentMessage = 20;
        internal const int currentCancel = 21;
        internal const int lineList = 22;
        internal const int firstColor = 23;
        internal const int colorID = 24;
        internal const int previousGenerator = 25;
        internal const int filterPosition = 26;
        internal const int colorInitialized = 27;
        internal const int propStoreDisposed = 28;
        internal const int userDataAvailable = 29;

        /// <summary>
        /// Tests against the group of codes 10, 11 and 12 (lastTimer, generator, rootContainer).
        /// </summary>
        internal static bool SplitPartition(int nodeDisposed)
        {
            return (PartitionQueue.ExitGroup(nodeDisposed) & (PartitionQueue.SaveNetwork(lastTimer) | PartitionQueue.SaveNetwork(generator) | PartitionQueue.SaveNetwork(rootContainer))) != 0;
        }

        /// <summary>
        /// Tests against the group of codes 5 through 9 (variableCount to lineDisposed).
        /// </summary>
        internal static bool UpdateVector(int nodeDisposed)
        {
            return (PartitionQueue.ExitGroup(nodeDisposed) & (PartitionQueue.SaveNetwork(variableCount) | PartitionQueue.SaveNetwork(captionCache) | PartitionQueue.SaveNetwork(firstFont) | PartitionQueue.SaveNetwork(logCollection) | PartitionQueue.SaveNetwork(lineDisposed))) != 0;
        }
    }
}
