/*
 * Keeps a singly linked list of AddinService pairs, chained through SortOutline, each holding an
 * opening index (FindView) and a closing index (EnableNetwork) into a ResourceContext's item
 * array. Callers append pairs with CloneMenu, can sort them with FindView, then call
 * EnableNetwork, where ResolvePair picks one DeviceAttribute per pair from the items inside it
 * and, if needed, from the items before it. SetPairType writes that choice to both ends and to
 * nearby items whose ReplaceForm is optionsCount. BatchBuild empties the list.
 */
namespace MivaFen.Wpf
{
    internal class BitmapTree
    {
        /// <summary>
        /// Head of the list; null means empty, which the SortOutline property reports as true.
        /// </summary>
        private AddinService pairs;
        
        internal BitmapTree()
        {
        }

        /// <summary>
        /// Walks to the tail on each call, so appending n pairs costs O(n²) in total. The appended
        /// pair keeps its own SortOutline, so a whole chain starting at it is attached; FindView
        /// relies on this to re-append its unsorted remainder.
        /// </summary>
        internal void CloneMenu(AddinService pair)
        {
            if (this.pairs == null)
            {
                this.pairs = pair;
            }
            else
            {
                AddinService service = this.pairs;
                while (service.SortOutline != null)
                {
                    service = service.SortOutline;
                }
                service.SortOutline = pair;
            }
        }

        internal void BatchBuild()
        {
            pairs = null;
        }

        /// <summary>
        /// True when no pair is held; unlike AddinService.SortOutline this is a flag, not a link.
        /// </summary>
        internal bool SortOutline
        {
            get
            {
                return (this.pairs == null);
            }
        }

        /// <summary>
        /// Insertion-sorts the pairs by opening index (FindView). After 64 pairs it stops and
        /// appends the remaining pairs, unsorted, after the sorted ones.
        /// </summary>
        internal void FindView()
        {
            AddinService sorted = null;
            AddinService current = this.pairs;
            int count = 0;
            while (current != null)
            {
                // 0x3f is 63, so this fires on the 65th pair, after 64 insertions; current still
                // links to every later pair, so CloneMenu appends them in their old order.
                if (count > 0x3f)
                {
                    this.pairs = sorted;
                    CloneMenu(current);
                    return;
                }
                count++;
                // Read before InsertSorted, which overwrites current.SortOutline.
                AddinService next = current.SortOutline;
                sorted = InsertSorted(sorted, current);
                current = next;
            }
            this.pairs = sorted;
        }

        internal void EnableNetwork(ResourceContext context)
        {
            // Pairs resolve in list order, and SetPairType changes UncheckStore values that later
            // pairs read, so the order affects results.
            AddinService service = this.pairs;
            while (service != null)
            {
                ResolvePair(context, service.FindView, service.EnableNetwork);
                service = service.SortOutline;
            }
        }

        /// <summary>
        /// Returns the new head. The comparison is strict, so a pair whose FindView equals existing
        /// ones goes after them: inserting 5 into 2,5,9 gives 2,5,5(new),9.
        /// </summary>
        private AddinService InsertSorted(AddinService list, AddinService pair)
        {
            if (list == null)
            {
                pair.SortOutline = null;
                return pair;
            }
            if (pair.FindView < list.FindView)
            {
                pair.SortOutline = list;
                return pair;
            }
            AddinService service = list;
            while (true)
            {
                AddinService next = service.SortOutline;
                if (next == null)
                {
                    pair.SortOutline = null;
                    service.SortOutline = pair;
                    return list;
                }
                if (pair.FindView < next.FindView)
                {
                    service.SortOutline = pair;
                    pair.SortOutline = next;
                    return list;
                }
                service = next;
            }
        }

        private void ResolvePair(ResourceContext context, int openIndex, int closeIndex)
        {
            // start is fixed at 0, so open, close and last are plain array indexes, last being
            // TestAssembly - 1.
            int start = 0;
            int last = start + context.TestAssembly - 1;
            int open = start + openIndex;
            int close = start + closeIndex;
            GroupAttribute[] items = context.EnableNetwork;
            // Odd LoadDomain selects timerDisposed and even selects valuesAvailable; oppositeType
            // is the other one. E.g. LoadDomain 3 gives embedding timerDisposed and opposite
            // valuesAvailable.
            DeviceAttribute embeddingType = (context.LoadDomain % 2) == 1
                                                 ? DeviceAttribute.timerDisposed
                                                 : DeviceAttribute.valuesAvailable;
            DeviceAttribute oppositeType = embeddingType == DeviceAttribute.valuesAvailable
                                             ? DeviceAttribute.timerDisposed
                                             : DeviceAttribute.valuesAvailable;
            bool oppositeFound = false;
            // When close is at most open + 1 there are no inner items, oppositeFound stays false
            // and the pair is left unchanged.
            if (openIndex < (closeIndex - 1))
            {
                for (int i = open + 1; i <= (close - 1); i++)
                {
                    DeviceAttribute strongType;
                    // An item counts as timerDisposed if its UncheckStore says so or InsertForm is
                    // set, as valuesAvailable by UncheckStore alone, and otherwise as
                    // userDataAvailable, which matches neither type.
                    if (items[i].UncheckStore == DeviceAttribute.timerDisposed)
                    {
                        strongType = DeviceAttribute.timerDisposed;
                    }
                    else if (items[i].InsertForm)
                    {
                        strongType = DeviceAttribute.timerDisposed;
                    }
                    else if (items[i].UncheckStore == DeviceAttribute.valuesAvailable)
                    {
                        strongType = DeviceAttribute.valuesAvailable;
                    }
                    else
                    {
                        strongType = DeviceAttribute.userDataAvailable;
                    }
                    // The first inner item matching the embedding type settles the pair at once.
                    if (strongType == embeddingType)
                    {
                        SetPairType(items, open, close, last, embeddingType);
                        return;
                    }
                    if (strongType == oppositeType)
                    {
                        oppositeFound = true;
                    }
                }
            }
            // Reached only when no inner item matched the embedding type; if no opposite item was
            // found either, nothing is written.
            if (oppositeFound)
            {
                // Only the DiskType helper for the current oppositeType is called, over items from
                // start to open; a true result gives the pair the opposite type, otherwise it gets
                // the embedding type.
                if (((oppositeType == DeviceAttribute.valuesAvailable) &&
                     DiskType.RebuildPartition(items, start, open, context.RegisterQueue)) ||
                    ((oppositeType == DeviceAttribute.timerDisposed) &&
                     DiskType.ChangeFunction(items, start, open, context.RegisterQueue)))
                {
                    SetPairType(items, open, close, last, oppositeType);
                }
                else
                {
                    SetPairType(items, open, close, last, embeddingType);
                }
            }
        }

        /// <summary>
        /// Always sets both ends, then scans forward from each end giving type to items whose
        /// ReplaceForm is optionsCount. An item with another ReplaceForm and UncheckDatabase other
        /// than -1 stops that scan, while one with UncheckDatabase -1 is passed over unchanged. The
        /// inner scan ends before closeIndex; the outer one runs to lastIndex.
        /// </summary>
        private void SetPairType(GroupAttribute[] items, int openIndex, int closeIndex,
                                 int lastIndex, DeviceAttribute type)
        {
            items[openIndex].UncheckStore = type;
            items[closeIndex].UncheckStore = type;
            for (int i = openIndex + 1; i <= (closeIndex - 1); i++)
            {
                if (items[i].ReplaceForm == DeviceAttribute.optionsCount)
                {
                    items[i].UncheckStore = type;
                }
                else if (items[i].UncheckDatabase != -1)
                {
                    break;
                }
            }
            for (int j = closeIndex + 1; j <= lastIndex; j++)
            {
                if (items[j].ReplaceForm == DeviceAttribute.optionsCount)
                {
                    items[j].UncheckStore = type;
                }
                else if (items[j].UncheckDatabase != -1)
                {
                    break;
                }
            }
        }
    }
}
