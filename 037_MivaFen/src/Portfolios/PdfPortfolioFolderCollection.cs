/*
 * Keeps an ordered list of a folder's child folders in step with the linked structure stored in
 * the PDF. In that structure, the parent dictionary's Child entry points at the first child and
 * each child's Next entry points at the following sibling. The constructor reads that chain from
 * the parent's dictionary. The insert, replace and remove overrides then rewrite Child, Next and
 * Parent so the stored chain follows the list order. Reading is guarded by a per-thread list of
 * dictionaries already visited, so a chain or folder tree that loops back on itself stops instead
 * of recursing without end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents collection of portfolio folders.
    /// </summary>
    public class PdfPortfolioFolderCollection : Collection<PdfPortfolioFolder>
    {
        #region Internal

        //default constructor
        internal PdfPortfolioFolderCollection(PdfPortfolioFolder parent)
        {
            _parent = parent;

            // A ThreadStatic field starts null on each thread, so the list is created on that
            // thread's first load.
            if (_loadingDictionaries == null)
            {
                _loadingDictionaries = new List<PdfCosDictionary>();
            }

            // Remembers where this call's entries begin so the finally block trims back to exactly
            // the state on entry, even when a nested load throws. Ancestors stay in the list while
            // their descendants load, and siblings stay while the rest of their chain is read.
            int start = _loadingDictionaries.Count;
            _loadingDictionaries.Add(_parent.Dictionary);
            try
            {
                int index = 0;
                PdfCosDictionary childFolderDictionary = _parent.Dictionary[PdfNames.Child] as PdfCosDictionary;
                // Stops at the end of the chain or at a dictionary already seen on this load path;
                // e.g. if A's Next is B and B's Next is A, only A and B are added.
                while (childFolderDictionary != null && !ContainsDictionary(_loadingDictionaries, childFolderDictionary))
                {
                    _loadingDictionaries.Add(childFolderDictionary);
                    // Constructing the child folder builds its own collection, which recurses into
                    // that folder's children while this chain's dictionaries are still in the
                    // visited list.
                    PdfPortfolioFolder childFolder = new PdfPortfolioFolder(childFolderDictionary);
                    // Calls the base insert to bypass the override below, so the links just read
                    // from the file are not rewritten during loading.
                    base.InsertItem(index, childFolder);
                    index++;

                    childFolderDictionary = childFolderDictionary[PdfNames.Next] as PdfCosDictionary;
                }
            }
            finally
            {
                _loadingDictionaries.RemoveRange(start, _loadingDictionaries.Count - start);
            }
        }

        //folder dictionaries being loaded on the current thread
        [ThreadStatic]
        private static List<PdfCosDictionary> _loadingDictionaries;

        //parent folder
        private PdfPortfolioFolder _parent;

        /// <summary>
        /// Gets the parent folder.
        /// </summary>
        public PdfPortfolioFolder Parent
        {
            get { return _parent; }
        }

        //portfolio associated with the collection
        internal PdfPortfolio Portfolio { get; set; }

        #endregion

        #region Overrides

        protected override void InsertItem(int index, PdfPortfolioFolder newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("newItem");
            }

            // The item enters the list before linking so AttachItemLinks sees the updated Count
            // and the neighbours at index - 1 and index + 1; setting Parent writes the folder's
            // Parent entry.
            base.InsertItem(index, newItem);
            newItem.Parent = _parent;
            AttachItemLinks(index, newItem);
        }

        protected override void SetItem(int index, PdfPortfolioFolder newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("newItem");
            }

            // The old item's predecessor must be found before any Next entry is cleared, since
            // GetPreviousItemDictionary walks the stored chain from the parent's Child.
            PdfPortfolioFolder oldItem = this.Items[index];

            PdfCosDictionary previousItem = GetPreviousItemDictionary(oldItem.Dictionary);
            if (previousItem != null)
            {
                previousItem[PdfNames.Next] = null;
            }

            oldItem.Dictionary[PdfNames.Next] = null;

            oldItem.Parent = null;

            // AttachItemLinks then points the predecessor (or the parent's Child) and the
            // successor at the new item.
            base.SetItem(index, newItem);
            newItem.Parent = _parent;
            AttachItemLinks(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            PdfPortfolioFolder removedItem = this.Items[index];
            // The base removal changes only the list; the stored chain still contains the removed
            // dictionary, which lets its predecessor be found by walking it.
            base.RemoveItem(index);

            PdfCosDictionary previousItem = GetPreviousItemDictionary(removedItem.Dictionary);
            if (previousItem != null)
            {
                previousItem[PdfNames.Next] = null;
            }

            PdfCosDictionary nextItem = removedItem.Dictionary[PdfNames.Next] as PdfCosDictionary;

            // Bridges the gap, e.g. removing B from A→B→C sets A's Next to C; when the removed
            // item was last, the predecessor's Next stays null.
            if (previousItem != null && nextItem != null)
            {
                previousItem[PdfNames.Next] = nextItem;
            }

            removedItem.Dictionary[PdfNames.Next] = null;

            // The first item has no predecessor, so the parent's Child moves to the new first
            // item, or is set to null when the list is now empty.
            if (index == 0)
            {
                _parent.Dictionary[PdfNames.Child] = null;

                //folder collection is not empty, set first folder as child folder
                if (this.Count > 0)
                {
                    _parent.Dictionary[PdfNames.Child] = this.Items[0].Dictionary;
                }
            }

            removedItem.Parent = null;
        }

        protected override void ClearItems()
        {
            _parent.Dictionary[PdfNames.Child] = null;
            // Each child's own collection is cleared first, which sets Child to null down the
            // whole subtree; base.ClearItems does not go through RemoveItem, so the cleared items'
            // Next and Parent entries are not rewritten here.
            foreach (PdfPortfolioFolder childFolder in this.Items)
            {
                childFolder.Folders.Clear();
            }
            base.ClearItems();
        }

        #endregion

        #region Private

        /// <summary>
        /// Links a just-inserted item by its list position. Example: with [A, C] and B inserted at
        /// 1, Count is 3, so index 1 takes the middle branch and sets A's Next to B and B's Next to
        /// C.
        /// </summary>
        private void AttachItemLinks(int index, PdfPortfolioFolder item)
        {
            if (index == 0)
            {
                // At index 0 the former first item, now at index 1, becomes the Next, and the
                // parent's Child moves to the new item.
                if (this.Count > 1)
                {
                    item.Dictionary[PdfNames.Next] = this.Items[1].Dictionary;
                }
                else
                {
                    item.Dictionary[PdfNames.Next] = null;
                }
                _parent.Dictionary[PdfNames.Child] = item.Dictionary;
            }
            else if (index == this.Count - 1)
            {
                item.Dictionary[PdfNames.Next] = null;
                if (this.Count > 1)
                {
                    this.Items[index - 1].Dictionary[PdfNames.Next] = item.Dictionary;
                }
            }
            else
            {
                this.Items[index - 1].Dictionary[PdfNames.Next] = item.Dictionary;
                item.Dictionary[PdfNames.Next] = this.Items[index + 1].Dictionary;
            }
        }

        /// <summary>
        /// Compares by reference, not by content, so two distinct dictionaries with equal entries
        /// are both loaded; the scan is linear in the number of visited dictionaries.
        /// </summary>
        private static bool ContainsDictionary(List<PdfCosDictionary> dictionaries, PdfCosDictionary dictionary)
        {
            foreach (PdfCosDictionary item in dictionaries)
            {
                if (ReferenceEquals(item, dictionary))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the dictionary just before itemDictionary in the parent's stored chain, or null
        /// when the item is first. If the item is not in the chain, the walk runs to the end and
        /// returns the last dictionary.
        /// </summary>
        private PdfCosDictionary GetPreviousItemDictionary(PdfCosDictionary itemDictionary)
        {
            PdfCosDictionary result = null;
            PdfCosDictionary itemReference = _parent.Dictionary[PdfNames.Child] as PdfCosDictionary;
            while (itemReference != null && !ReferenceEquals(itemReference, itemDictionary))
            {
                result = itemReference;
                itemReference = itemReference[PdfNames.Next] as PdfCosDictionary;
            }

            return result;
        }

        #endregion
    }
}
