/*
 * Keeps a singly linked list of index pairs and uses it to set a direction on ranges of a
 * RegistryProvider array. SearchEditor appends pairs, ProcessSelection orders them by opening
 * index, and ShowCondition resolves each pair against a BookmarkManager in list order. Resolving
 * writes TestAssembly values that later pairs read, so the order of the list changes the result.
 * SortAddin empties the list for reuse.
 */
namespace MivaFen.Wpf
{
    internal class PathScope
    {
        private DialogSite head;
        internal PathScope()
        {
        }
        /// <summary>
        /// Walks from head to the tail before linking, so each append costs time linear in the list
        /// length.
        /// </summary>
        internal void SearchEditor(DialogSite pair)
        {
            if (head == null)
            {
                head = pair;
                return;
            }
            DialogSite dialogSite = head;
            while (dialogSite.CopyAddin != null)
            {
                dialogSite = dialogSite.CopyAddin;
            }
            dialogSite.CopyAddin = pair;
        }
        internal void SortAddin()
        {
            head = null;
        }
        internal bool CopyAddin
        {
            get
            {
                return head == null;
            }
        }
        /// <summary>
        /// Insertion sort into a new list. The next node is saved before InsertSorted is called,
        /// because that call overwrites the node's link.
        /// </summary>
        internal void ProcessSelection()
        {
            DialogSite sorted = null;
            DialogSite dialogSite = head;
            int count = 0;
            while (dialogSite != null)
            {
                if (count > 63)
                {
                    return;
                }
                count++;
                var next = dialogSite.CopyAddin;
                sorted = InsertSorted(sorted, dialogSite);
                dialogSite = next;
            }
            head = sorted;
        }
        /// <summary>
        /// Call ProcessSelection first when pairs must resolve in ascending order of opening index.
        /// </summary>
        internal void ShowCondition(BookmarkManager run)
        {
            DialogSite dialogSite = head;
            while (dialogSite != null)
            {
                ResolvePair(run, dialogSite.ProcessSelection, dialogSite.ShowCondition);
                var next = dialogSite.CopyAddin;
                dialogSite = next;
            }
        }
        /// <summary>
        /// Inserts the pair after every node whose opening index is less than or equal to its own,
        /// so equal keys keep their arrival order. For example, list 2,5 plus pair 5 gives 2,5,5
        /// with the new node last.
        /// </summary>
        private DialogSite InsertSorted(DialogSite list, DialogSite pair)
        {
            if (list == null)
            {
                pair.CopyAddin = null;
                return pair;
            }
            DialogSite dialogSite = list;
            if (pair.ProcessSelection < dialogSite.ProcessSelection)
            {
                pair.CopyAddin = dialogSite;
                return pair;
            }
            while (dialogSite != null)
            {
                DialogSite next = dialogSite.CopyAddin;
                if (next == null)
                {
                    pair.CopyAddin = null;
                    dialogSite.CopyAddin = pair;
                    return list;
                }
                if (pair.ProcessSelection < next.ProcessSelection)
                {
                    dialogSite.CopyAddin = pair;
                    pair.CopyAddin = next;
                    return list;
                }
                dialogSite = next;
            }
            return list;
        }
        private void ResolvePair(BookmarkManager run, int openingPosition, int closingPosition)
        {
            int offset = 0;
            int lastIndex = offset + run.ProcessAssistant - 1;
            int openingIndex = offset + openingPosition;
            int closingIndex = offset + closingPosition;
            RegistryProvider[] items = run.ShowCondition;
            // An odd level gives lockMap and any other level gives pathHeader. C# remainder keeps
            // the sign, so level -1 gives -1 % 2 == -1 and thus pathHeader.
            ImageLoader embeddingDirection = ((run.PublishComponent % 2 == 1) ? ImageLoader.lockMap : ImageLoader.pathHeader);
            ImageLoader oppositeDirection = (embeddingDirection == ImageLoader.pathHeader ? ImageLoader.lockMap : ImageLoader.pathHeader);
            bool foundOpposite = false;
            // Pairs with no element strictly between their ends, or with reversed ends, leave
            // every element unchanged.
            if (openingPosition < closingPosition - 1)
            {
                for (int i = openingIndex + 1; i <= closingIndex - 1; i++)
                {
                    ImageLoader strongType;
                    // Elements that are lockMap or have ListCondition set count as lockMap. A
                    // pathHeader element stays pathHeader, and anything else becomes logPosition.
                    if (items[i].TestAssembly != ImageLoader.lockMap && !items[i].ListCondition)
                    {
                        strongType = ((items[i].TestAssembly != ImageLoader.pathHeader) ? ImageLoader.logPosition : ImageLoader.pathHeader);
                    }
                    else
                    {
                        strongType = ImageLoader.lockMap;
                    }
                    ImageLoader direction = strongType;
                    // One element matching the embedding direction settles the pair, even if
                    // opposite elements were seen before it.
                    if (direction == embeddingDirection)
                    {
                        ApplyDirection(items, openingIndex, closingIndex, lastIndex, embeddingDirection);
                        return;
                    }
                    if (direction == oppositeDirection)
                    {
                        foundOpposite = true;
                    }
                }
            }
            // When only opposite elements were found, the ComponentInvoker call for that
            // direction, given the opening index and BatchBuildPage, decides: true applies the
            // opposite direction and false the embedding one. If no element matched either
            // direction, nothing is written.
            if (foundOpposite)
            {
                if (oppositeDirection == ImageLoader.pathHeader && ComponentInvoker.UncheckMethod(items, offset, openingIndex, run.BatchBuildPage) || (oppositeDirection == ImageLoader.lockMap && ComponentInvoker.CheckPath(items, offset, openingIndex, run.BatchBuildPage)))
                {
                    ApplyDirection(items, openingIndex, closingIndex, lastIndex, oppositeDirection);
                    return;
                }
                ApplyDirection(items, openingIndex, closingIndex, lastIndex, embeddingDirection);
            }
        }
        /// <summary>
        /// Sets both ends, then gives the direction to caption elements inside the pair and after
        /// it up to lastIndex. Each scan passes over non-caption elements whose CleanContext is -1.
        /// It stops at the first non-caption element with any other CleanContext, so caption
        /// elements beyond that point keep their value.
        /// </summary>
        private void ApplyDirection(RegistryProvider[] items, int openingIndex, int closingIndex, int lastIndex, ImageLoader direction)
        {
            items[openingIndex].TestAssembly = direction;
            items[closingIndex].TestAssembly = direction;
            for (int i = openingIndex + 1; i <= closingIndex - 1; i++)
            {
                if (items[i].RegisterMemory == ImageLoader.caption)
                {
                    items[i].TestAssembly = direction;
                }
                else if (items[i].CleanContext != -1)
                {
                    break;
                }
            }
            for (int j = closingIndex + 1; j <= lastIndex; j++)
            {
                if (items[j].RegisterMemory == ImageLoader.caption)
                {
                    items[j].TestAssembly = direction;
                }
                else if (items[j].CleanContext != -1)
                {
                    break;
                }
            }
        }
    }
}
