/*
 * Holds a fixed set of instances, each with an optional three-entry integer table, an integer code
 * and a string taken from ConnectionSerializer.SplitSolution. ReplaceStub turns a code back into
 * its instance. NavigateToolbox reads a number from a QueueSet and picks one entry of the table by
 * range. CheckContext, RemoveComponent and ToString only hand back the stored code and string.
 */
using System;

namespace MivaFen.Win
{
    internal sealed class ConditionManager
    {
        /// <summary>
        /// Read only by NavigateToolbox through a range bucket 0, 1 or 2; null for instances that
        /// have no table, and NavigateToolbox then throws.
        /// </summary>
        private int[] captionSource;
        /// <summary>
        /// Code returned by CheckContext; each instance's code equals the case label that
        /// ReplaceStub uses for it.
        /// </summary>
        private int lastTimer;
        private string generator;

        private ConditionManager(int[] nodeDisposed, int rootVariable, string lockEnabled)
        {
            captionSource = nodeDisposed;
            lastTimer = rootVariable;
            generator = lockEnabled;
        }

        /// <summary>
        /// A zero-filled table, so NavigateToolbox returns 0 here whatever the order.
        /// </summary>
        internal static readonly ConditionManager nodeDisposed = new ConditionManager(new int[3], 0, ConnectionSerializer.SplitSolution(31480));

        internal static readonly ConditionManager rootVariable = new ConditionManager(new int[] { 10, 12, 14 }, 1, ConnectionSerializer.SplitSolution(31501));

        internal static readonly ConditionManager lockEnabled = new ConditionManager(new int[] { 9, 11, 13 }, 2, ConnectionSerializer.SplitSolution(31516));

        internal static readonly ConditionManager nextLog = new ConditionManager(new int[3], 3, ConnectionSerializer.SplitSolution(31541));

        internal static readonly ConditionManager childGenerator = new ConditionManager(new int[] { 8, 16, 16 }, 4, ConnectionSerializer.SplitSolution(31576));

        /// <summary>
        /// Null table: NavigateToolbox throws for this instance, and likewise for firstFont and
        /// logCollection.
        /// </summary>
        internal static readonly ConditionManager variableCount = new ConditionManager(null, 7, ConnectionSerializer.SplitSolution(31585));

        internal static readonly ConditionManager captionCache = new ConditionManager(new int[] { 8, 10, 12 }, 8, ConnectionSerializer.SplitSolution(31592));

        internal static readonly ConditionManager firstFont = new ConditionManager(null, 5, ConnectionSerializer.SplitSolution(31603));

        internal static readonly ConditionManager logCollection = new ConditionManager(null, 9, ConnectionSerializer.SplitSolution(31642));

        /// <summary>
        /// Case labels match each instance's code, so ReplaceStub(x).CheckContext() == x for every
        /// accepted x; 6 and anything outside 0–9 reach the default and throw ArgumentException.
        /// </summary>
        internal static ConditionManager ReplaceStub(int nodeDisposed)
        {
            switch (nodeDisposed) {
                case 0:
                    return ConditionManager.nodeDisposed;
                case 1:
                    return rootVariable;
                case 2:
                    return lockEnabled;
                case 3:
                    return nextLog;
                case 4:
                    return childGenerator;
                case 5:
                    return firstFont;
                case 7:
                    return variableCount;
                case 8:
                    return captionCache;
                case 9:
                    return logCollection;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Order up to 9 picks entry 0, 10 to 26 picks entry 1, and above 26 picks entry 2; for
        /// example, order 15 gives 12 on rootVariable and 16 on childGenerator. Negative orders
        /// fall into the first bucket.
        /// </summary>
        internal int NavigateToolbox(QueueSet nodeDisposed)
        {
            if (captionSource == null) {
                throw new ArgumentException(ConnectionSerializer.SplitSolution(31401));
            }
            int order = nodeDisposed.HideTreeNode();
            int index;
            if (order <= 9) {
                index = 0;
            } else if (order <= 26) {
                index = 1;
            } else {
                index = 2;
            }
            return captionSource[index];
        }

        internal int CheckContext()
        {
            return lastTimer;
        }

        internal string RemoveComponent()
        {
            return generator;
        }

        /// <summary>
        /// Same string as RemoveComponent, so printing an instance shows its stored text.
        /// </summary>
        public override string ToString()
        {
            return generator;
        }
    }
}
