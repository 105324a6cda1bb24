/*
 * Keeps an ordered list of SymbolStack items for a PaneInvoker owner. It mirrors each item's
 * BatchBuildQueue into a SolutionList kept in the owner's ClearResource under timerPosition, at
 * the same index as the item. Inserting, replacing and removing items set each item's
 * FormatPartition to the owner, or to null when the item leaves. Each mirrored queue also gets a
 * back-reference to the owner's store under addressDisposed.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class SelectionEditor : Collection<SymbolStack>
    {
        private PaneInvoker owner;

        internal SelectionEditor(PaneInvoker owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, SymbolStack newItem)
        {
            // Inserting an item already in the collection does nothing and raises no error.
            if (IndexOf(newItem) == -1)
            {
                // The mirror list is created on first use, here or in SetItem.
                var memberList = owner.ClearResource[SelectionLoader.timerPosition] as SolutionList;

                if (memberList == null)
                {
                    memberList = new SolutionList();
                    owner.ClearResource[SelectionLoader.timerPosition] = memberList;
                }

                base.InsertItem(index, newItem);

                newItem.FormatPartition = owner;

                // A queue is added to the mirror only if it is not already there, at the item's
                // index, so the two lists stay aligned.
                if (memberList.AttachBitmap(newItem.BatchBuildQueue) == -1)
                {
                    memberList.AddAspect(index, newItem.BatchBuildQueue);
                    newItem.BatchBuildQueue[SelectionLoader.addressDisposed] = owner.ClearResource;
                }
            }
        }

        protected override void SetItem(int index, SymbolStack newItem)
        {
            // get the old item
            SymbolStack oldItem = this[index];

            oldItem.FormatPartition = null;

            base.SetItem(index, newItem);

            newItem.FormatPartition = owner;

            // set the new item in the array
            var memberList = owner.ClearResource[SelectionLoader.timerPosition] as SolutionList;

            if (memberList == null)
            {
                memberList = new SolutionList();
                owner.ClearResource[SelectionLoader.timerPosition] = memberList;
            }

            // Overwrites the mirror slot in place, so indices still line up after the replacement.
            memberList[index] = newItem.BatchBuildQueue;
            newItem.BatchBuildQueue[SelectionLoader.addressDisposed] = owner.ClearResource;
        }

        protected override void RemoveItem(int index)
        {
            // get the old item
            SymbolStack oldItem = this[index];

            oldItem.FormatPartition = null;

            base.RemoveItem(index);

            // remove the item from the array
            var memberList = owner.ClearResource[SelectionLoader.timerPosition] as SolutionList;
            memberList.TestSelection(index);
        }

        protected override void ClearItems()
        {
            // Removes each back-reference first, then drops the whole mirror list, then empties
            // the collection.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                this[i].BatchBuildQueue[SelectionLoader.addressDisposed] = null;
            }

            owner.ClearResource[SelectionLoader.timerPosition] = null;

            base.ClearItems();
        }

        public bool NavigateXmlFile(SymbolStack item, int offset)
        {
            // Moves an item by offset places. With Count 4 and the item at 1: offset 2 moves it to
            // 3, offset 3 fails (4 >= 4) and offset -2 fails (-1 < 0).
            int p_OldIndex = IndexOf(item);

            if ((p_OldIndex == -1) || ((offset == 0)) || (p_OldIndex + offset < 0 && offset < 0))
            {
                return false;
            }
            else if (offset > 0 && p_OldIndex + offset >= Count)
            {
                return false;
            }

            // The base calls skip the overrides, so FormatPartition and the back-references are
            // kept, and the mirror entry is moved the same way below.
            base.RemoveItem(p_OldIndex);
            base.InsertItem(p_OldIndex + offset, item);

            var memberList = this.owner.ClearResource[SelectionLoader.timerPosition] as SolutionList;
            var value = memberList[p_OldIndex];
            memberList.TestSelection(p_OldIndex);
            memberList.AddAspect(p_OldIndex + offset, value);

            return true;
        }
    }
}
