/*
 * Holds one record of ten values: a ComponentProvider, a RegistryToken, seven integers and a
 * MemoryTree. Each value is set through its own setter and read back through a getter. Every field
 * starts as null or -1, which ConnectPartition treats as unset when it checks that the record is
 * complete and consistent. IncreaseDomain forwards to the tree, and ToString renders all fields in
 * a fixed order.
 */
using System.Text;

namespace MivaFen.Wpf
{
    internal sealed class OutlineService
    {
        /// <summary>
        /// Exclusive upper bound for the state value accepted by ClearXmlFile, so states 0 to 7
        /// pass.
        /// </summary>
        internal const int activeCancel = 8;
        private ComponentProvider provider;
        private RegistryToken token;
        private int index;
        private int treeSize;
        private int state;
        private int total;
        private int count;
        private int offset;
        private int status;
        private MemoryTree tree;

        /// <summary>
        /// -1 marks "unset" for ConnectPartition, so a real value of -1 cannot be told apart from a
        /// missing one.
        /// </summary>
        internal OutlineService()
        {
            provider = null;
            token = null;
            index = -1;
            treeSize = -1;
            state = -1;
            total = -1;
            count = -1;
            offset = -1;
            status = -1;
            tree = null;
        }

        internal ComponentProvider ChangeActivity() { return provider; }

        internal RegistryToken QuoteBuilder() { return token; }

        internal int UnregisterProcess() { return index; }

        internal int ExtractIcon() { return treeSize; }

        internal int DeleteFile() { return state; }

        internal int AllocateComponent() { return total; }

        internal int PublishFunction() { return count; }

        internal int OpenStore() { return offset; }

        internal int CheckClient() { return status; }

        internal MemoryTree DetachDomain() { return tree; }

        /// <summary>
        /// Delegates to the tree's OrderAssistant; calling it before JoinXmlFile has supplied a
        /// tree throws NullReferenceException.
        /// </summary>
        internal int IncreaseDomain(int first, int second)
        {
            int code = tree.OrderAssistant(first, second);
            return code;
        }

        /// <summary>
        /// Returns true only when all of these hold: provider, token and tree are set; no integer
        /// is still -1; state is 0 to 7; total equals count plus offset (count 3 and offset 5 need
        /// total 8); and treeSize equals both DeleteConnection and DeleteBookmark of the tree. Any
        /// failed check gives false, not an exception.
        /// </summary>
        internal bool ConnectPartition()
        {
            if (provider != null)
            {
                if (token != null)
                {
                    if (index != -1 && treeSize != -1 && state != -1 &&
                        total != -1 && count != -1 && offset != -1 && status != -1)
                    {
                        if (ClearXmlFile(state) && (total == (count + offset)))
                        {
                            if (tree != null)
                            {
                                if (treeSize == tree.DeleteConnection() && tree.DeleteConnection() == tree.DeleteBookmark())
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        public override string ToString()
        {
            // 200 is only the starting capacity; the builder grows when the text is longer.
            StringBuilder result = new StringBuilder(200);

            result.Append(StubEventArgs.RebuildConfig(31467));
            result.Append(StubEventArgs.RebuildConfig(31474));
            // A null provider or token appends nothing, and unset integers show as -1.
            result.Append(provider).Append(StubEventArgs.RebuildConfig(31489));
            result.Append(token).Append(StubEventArgs.RebuildConfig(31512));
            result.Append(index).Append(StubEventArgs.RebuildConfig(31535));
            result.Append(treeSize).Append(StubEventArgs.RebuildConfig(31566));

            result.Append(state).Append(StubEventArgs.RebuildConfig(31597));
            result.Append(total).Append(StubEventArgs.RebuildConfig(31632));
            result.Append(count).Append(StubEventArgs.RebuildConfig(31665));
            result.Append(offset).Append(StubEventArgs.RebuildConfig(31694));
            result.Append(status);

            // The tree's own text is included only when a tree is set; otherwise a separate fixed
            // text is appended.
            if (tree == null)
                result.Append(StubEventArgs.RebuildConfig(31725));
            else
            {
                result.Append(StubEventArgs.RebuildConfig(31756));
                result.Append(tree.ToString());
            }
            result.Append(StubEventArgs.RebuildConfig(31777));
            return result.ToString();
        }

        /// <summary>
        /// Setter names do not match their getters. For example, DisconnectProcess writes total,
        /// which AllocateComponent reads, and QuoteIcon writes offset, which OpenStore reads. No
        /// setter validates its value.
        /// </summary>
        internal void TestDialog(ComponentProvider value) { provider = value; }
        internal void AllocateRegistry(RegistryToken value) { token = value; }
        internal void IncreaseEditor(int value) { index = value; }
        internal void FreeBitmap(int value) { treeSize = value; }
        internal void SavePartition(int value) { state = value; }
        internal void DisconnectProcess(int value) { total = value; }
        internal void IncreaseComponent(int value) { count = value; }
        internal void QuoteIcon(int value) { offset = value; }
        internal void FormatMenu(int value) { status = value; }
        internal void JoinXmlFile(MemoryTree value) { tree = value; }

        /// <summary>
        /// For example, 7 passes, while 8 and -1 fail.
        /// </summary>
        internal static bool ClearXmlFile(int value)
        {
            if (value >= 0 && value < activeCancel)
                return true;
            return false;
        }
    }
}
