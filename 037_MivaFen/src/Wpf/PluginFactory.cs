/*
 * Keeps a singly linked list of AspectStream nodes chained through OrderTeltanex and resolves a
 * direction for pairs of item indices. Nodes are appended at the tail and can be sorted by
 * DisableMemory. CleanServer then walks the list in its current order, treating each node's
 * DisableMemory and CleanServer as the open and close indices of a pair within a sequence.
 * ResolvePair chooses a direction from the items between the pair, and SetPairDirection writes it.
 * Each pair writes JoinDialog values that later pairs read, so the list order changes the outcome.
 */
namespace MivaFen.Wpf
{
    internal class PluginFactory
    {
        private AspectStream head;
        internal PluginFactory()
        {
        }
        /// <summary>
        /// Walks to the tail on every call, so appending n nodes costs O(n²) steps. The item keeps
        /// its own OrderTeltanex link, so a chain passed in is appended whole.
        /// </summary>
        internal void SelectPage(AspectStream item)
        {
            if (this.head == null)
            {
                this.head = item;
                return;
            }
            AspectStream last = this.head;
            for (; last.OrderTeltanex != null; last = last.OrderTeltanex)
            {
            }
            last.OrderTeltanex = item;
        }
        internal void BuildDockingPane()
        {
            head = null;
        }
        internal bool OrderTeltanex
        {
            get
            {
                return head == null;
            }
        }
        /// <summary>
        /// Insertion sort into a new chain by ascending DisableMemory. InsertSorted places a node
        /// after any node with an equal key, so ties keep their list order.
        /// </summary>
        internal void DisableMemory()
        {
            AspectStream sorted = null;
            AspectStream current = head;
            int count = 0;
            AspectStream next;
            for (; current != null; current = next)
            {
                // Stops after 64 nodes (int.MaxValue >> 25 is 63): the sorted ones are kept and
                // the rest appended unsorted.
                if (count > int.MaxValue >> 25)
                {
                    head = sorted;
                    // current still links to the unsorted remainder, so appending it places that
                    // whole remainder after the sorted part.
                    SelectPage(current);
                    return;
                }
                count++;
                // This link is read before InsertSorted, which overwrites it.
                next = current.OrderTeltanex;
                sorted = InsertSorted(sorted, current);
            }
            head = sorted;
        }
        internal void CleanServer(AddinSet sequence)
        {
            {
                AspectStream pair = this.head;
                AspectStream next;
                for (; pair != null; pair = next)
                {
                    ResolvePair(sequence, pair.DisableMemory, pair.CleanServer);
                    next = pair.OrderTeltanex;
                }
            }
        }
        /// <summary>
        /// Example with keys 1, 3 and a new node of key 3: it is not less than 1 or 3, so it ends
        /// up last, after the existing 3.
        /// </summary>
        private AspectStream InsertSorted(AspectStream sorted, AspectStream node)
        {
            if (sorted == null)
            {
                node.OrderTeltanex = null;
                return node;
            }
            AspectStream current = sorted;
            if (node.DisableMemory < current.DisableMemory)
            {
                node.OrderTeltanex = current;
                return node;
            }
            while (current != null)
            {
                AspectStream next = current.OrderTeltanex;
                if (next == null)
                {
                    node.OrderTeltanex = null;
                    current.OrderTeltanex = node;
                    return sorted;
                }
                if (node.DisableMemory < next.DisableMemory)
                {
                    current.OrderTeltanex = node;
                    node.OrderTeltanex = next;
                    return sorted;
                }
                current = next;
            }
            return sorted;
        }
        /// <summary>
        /// The items strictly between open and close decide the direction. Embedding comes from the
        /// parity of IncreasePage: odd gives previousManager, even gives lastCaption. An item
        /// counts as previousManager when its JoinDialog is previousManager or its AddSolution is
        /// set.
        /// </summary>
        private void ResolvePair(AddinSet sequence, int openIndex, int closeIndex)
        {
            int start = 0;
            int end = start + sequence.HideStub - 1;
            int open = start + openIndex;
            int close = start + closeIndex;
            TextFileLoader[] items = sequence.CleanServer;
            ToolboxManager embedding = (sequence.IncreasePage % 2 == 1) ? ToolboxManager.previousManager : ToolboxManager.lastCaption;
            ToolboxManager opposite = (embedding == ToolboxManager.lastCaption) ? ToolboxManager.previousManager : ToolboxManager.lastCaption;
            bool foundOpposite = false;
            // When close is at most open+1, nothing lies between, foundOpposite stays false and
            // the pair is left unchanged. The same happens when no interior item matches either
            // direction.
            if (openIndex < closeIndex - 1)
            {
                for (int k = open + 1; k <= close - 1; k++)
                {
                    ToolboxManager strong;
                    if (items[k].JoinDialog == ToolboxManager.previousManager || items[k].AddSolution)
                    {
                        strong = ToolboxManager.previousManager;
                    }
                    else if (items[k].JoinDialog == ToolboxManager.lastCaption)
                    {
                        strong = ToolboxManager.lastCaption;
                    }
                    else
                    {
                        strong = default(ToolboxManager);
                    }
                    // The first interior item that matches the embedding direction settles the
                    // pair at once.
                    if (strong == embedding)
                    {
                        SetPairDirection(items, open, close, end, embedding);
                        return;
                    }
                    if (strong == opposite)
                    {
                        foundOpposite = true;
                    }
                }
            }
            if (foundOpposite)
            {
                // Only the opposite direction was seen. The ControlToken check for that direction,
                // run on the items before open, decides between the opposite direction and a
                // fallback to embedding.
                if ((opposite == ToolboxManager.lastCaption && ControlToken.CloseBookmark(items, start, open, sequence.IncreasePackage)) || (opposite == ToolboxManager.previousManager && ControlToken.ResolveTreeNode(items, start, open, sequence.IncreasePackage)))
                {
                    SetPairDirection(items, open, close, end, opposite);
                    return;
                }
                SetPairDirection(items, open, close, end, embedding);
            }
        }
        /// <summary>
        /// Sets both ends, then applies direction in two runs, one after open and one after close,
        /// to items whose ReduceServer is firstMessage. An item of another kind stops its run only
        /// when its NavigateConnection is not -1, so items at -1 are passed over. The second run
        /// can reach end, the last index.
        /// </summary>
        private void SetPairDirection(TextFileLoader[] items, int open, int close, int end, ToolboxManager direction)
        {
            items[open].JoinDialog = direction;
            items[close].JoinDialog = direction;
            for (int i = open + 1; i <= close - 1; i++)
            {
                if (items[i].ReduceServer == ToolboxManager.firstMessage)
                {
                    items[i].JoinDialog = direction;
                }
                else
                {
                    if (items[i].NavigateConnection != -1)
                    {
                        break;
                    }
                }
            }
            for (int j = close + 1; j <= end; j++)
            {
                if (items[j].ReduceServer == ToolboxManager.firstMessage)
                {
                    items[j].JoinDialog = direction;
                }
                else
                {
                    if (items[j].NavigateConnection != -1)
                    {
                        break;
                    }
                }
            }
        }
    }
}
