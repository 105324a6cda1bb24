/*
 * Keeps an outline level's item list in step with the PDF outline dictionaries that store it: each
 * item's ConnectPath dictionary is chained to its siblings through Prev and Next entries. The
 * owning dictionary's First, Last and Count entries are updated to match. The owning dictionary is
 * the parent item's ConnectPath, or, for the top level, the Outlines entry of
 * Document.TestDisk.SaveQueue. Each override first changes the in-memory list and then relinks the
 * dictionaries, so LinkItem always sees the list in its new order.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen
{
    /// <summary>
    /// Represents generic PDF outline item collection.
    /// </summary>
    public class PdfOutlineItemCollection : Collection<PdfOutlineItem>
    {
        /// <summary>
        /// Null marks the top-level collection, whose owning dictionary is looked up in the
        /// document instead of taken from an item.
        /// </summary>
        private PdfOutlineItem parentItem;
        /// <summary>
        /// Read only when parentItem is null; in that case it must be set before any insert,
        /// replace, remove or clear, or the lookup dereferences null.
        /// </summary>
        private PdfFixedDocument document;
        /// <summary>
        /// While true, InsertItem links items but leaves the stored Count entry unchanged.
        /// </summary>
        private bool isLoading;

        /// <summary>
        /// Initializes new instance of PdfOutlineItemCollection class.
        /// </summary>
        /// <param name="parentItem">Parent outline item.</param>
        internal PdfOutlineItemCollection(PdfOutlineItem parentItem)
        {
            this.parentItem = parentItem;
            isLoading = false;
        }

        internal PdfOutlineItem ParentItem
        {
            get
            {
                return parentItem;
            }
            set
            {
                parentItem = value;
            }
        }

        internal PdfFixedDocument Document
        {
            get
            {
                return document;
            }
            set
            {
                document = value;
            }
        }

        internal bool IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                isLoading = value;
            }
        }

        /// <summary>
        /// Inserts item to collection at specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">Item.</param>
        protected override void InsertItem(int index, PdfOutlineItem newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("newItem");
            }
            // Inserting into the list first means Count and Items already hold newItem, so
            // LinkItem finds its neighbours at index - 1 and index + 1.
            base.InsertItem(index, newItem);

            newItem.Parent = ParentItem;

            LinkItem(index, newItem);


            PdfCosDictionary collectionDictionary = null;

            if (ParentItem != null)
            {
                collectionDictionary = ParentItem.ConnectPath;
            }
            else
            {
                collectionDictionary = Document.TestDisk.SaveQueue[PdfNames.Outlines] as PdfCosDictionary;
            }

            if (!IsLoading)
            {
                // A missing Count reads as 0. The magnitude grows while the sign is kept: 3
                // becomes 4, -2 becomes -3, and 0 becomes -1.
                int count = collectionDictionary.AddQueue("Count", 0);

                if (count > 0)
                {
                    count++;
                }
                else
                {
                    count--;
                }

                collectionDictionary[PdfNames.Count] = new PdfCosNumber(count);
            }

        }

        /// <summary>
        /// Sets item at specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">Item.</param>
        protected override void SetItem(int index, PdfOutlineItem newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("newItem");
            }

            // Only the old item's own links are cleared here; the neighbours' Prev and Next are
            // pointed at the new item by LinkItem.
            PdfOutlineItem oldItem = Items[index];
            oldItem.ConnectPath[PdfNames.Prev] = null;
            oldItem.ConnectPath[PdfNames.Next] = null;
            oldItem.Parent = null;

            base.SetItem(index, newItem);

            newItem.Parent = ParentItem;

            LinkItem(index, newItem);
        }

        /// <summary>
        /// Removes item at specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        protected override void RemoveItem(int index)
        {
            PdfOutlineItem item = Items[index];
            base.RemoveItem(index);

            // The removed item's dictionary still holds its old Prev and Next, so they are read
            // after the list removal to find the neighbours.
            PdfCosDictionary prevDictionary = item.ConnectPath[PdfNames.Prev] as PdfCosDictionary;
            if (prevDictionary != null)
            {
                prevDictionary[PdfNames.Next] = null;
            }

            PdfCosDictionary nextDictionary = item.ConnectPath[PdfNames.Next] as PdfCosDictionary;
            if (nextDictionary != null)
            {
                nextDictionary[PdfNames.Prev] = null;
            }

            // Only when the item had neighbours on both sides are they joined to each other; at
            // either end the surviving neighbour keeps its cleared link.
            if (prevDictionary != null && nextDictionary != null)
            {
                prevDictionary[PdfNames.Next] = item.ConnectPath[PdfNames.Next];
                nextDictionary[PdfNames.Prev] = item.ConnectPath[PdfNames.Prev];
            }

            item.ConnectPath[PdfNames.Prev] = null;
            item.ConnectPath[PdfNames.Next] = null;

            PdfCosDictionary collectionDictionary = null;

            if (ParentItem != null)
            {
                collectionDictionary = ParentItem.ConnectPath;
            }
            else
            {
                collectionDictionary = Document.TestDisk.SaveQueue[PdfNames.Outlines] as PdfCosDictionary;
            }

            // Removing the first item makes the next one First, or clears First when the list is
            // now empty.
            if (index == 0)
            {
                collectionDictionary[PdfNames.First] = null;

                if (Count > 0)
                {
                    collectionDictionary[PdfNames.First] = Items[0].ConnectPath;
                }
            }

            // Count has already dropped, so index == Count means the last item was removed. For
            // example, removing index 2 from three items leaves Count 2, and Last becomes
            // Items[1].
            if (index == Count)
            {
                collectionDictionary[PdfNames.Last] = null;

                if (Count > 0)
                {
                    collectionDictionary[PdfNames.Last] = Items[Count - 1].ConnectPath;
                }
            }

            // Moves the stored count one step toward zero whatever its sign: 4 becomes 3 and -3
            // becomes -2.
            int count = collectionDictionary.AddQueue("Count", 0);

            if (count > 0)
            {
                count--;
            }
            else
            {
                count++;
            }

            collectionDictionary[PdfNames.Count] = new PdfCosNumber(count);

            item.Parent = null;
        }

        protected override void ClearItems()
        {
            PdfCosDictionary collectionDictionary = null;

            if (ParentItem != null)
            {
                collectionDictionary = ParentItem.ConnectPath;
            }
            else
            {
                collectionDictionary = Document.TestDisk.SaveQueue[PdfNames.Outlines] as PdfCosDictionary;
            }

            // The owning dictionary is reset before the items are dropped, so it ends with no
            // First or Last entry and a Count of 0.
            collectionDictionary[PdfNames.First] = null;
            collectionDictionary[PdfNames.Last] = null;
            collectionDictionary[PdfNames.Count] = new PdfCosNumber(0);

            // Each child's own collection is cleared too, which resets that child's First, Last
            // and Count in the same way, level by level.
            foreach (PdfOutlineItem item in Items)
            {
                item.Items.Clear();
            }

            base.ClearItems();
        }

        /// <summary>
        /// Runs after the list already holds item at index. It sets item's Prev and Next entries
        /// and the matching entries of its neighbours, and it sets First or Last on the owning
        /// dictionary when item sits at an end.
        /// </summary>
        private void LinkItem(int index, PdfOutlineItem item)
        {
            // Top-level items get a Parent entry pointing at the Outlines dictionary, but only if
            // that dictionary exists.
            if (ParentItem == null)
            {
                PdfCosDictionary outlines = Document.TestDisk.SaveQueue[PdfNames.Outlines] as PdfCosDictionary;

                if (outlines != null)
                {
                    item.ConnectPath[PdfNames.Parent] = outlines;
                }
            }

            // With Count 1, index 0 is both first and last, so this block and the next both run,
            // leaving Prev and Next null and First and Last pointing at the one item.
            if (index == 0)
            {
                item.ConnectPath[PdfNames.Prev] = null;

                if (Count > 1)
                {
                    item.ConnectPath[PdfNames.Next] = Items[1].ConnectPath;
                    Items[1].ConnectPath[PdfNames.Prev] = item.ConnectPath;
                    // BatchBuildDomain is set to false on each neighbour whose Prev or Next entry
                    // this method rewrites.
                    Items[1].ConnectPath.BatchBuildDomain = false;
                }
                else
                {
                    item.ConnectPath[PdfNames.Next] = null;
                }

                PdfCosDictionary collectionDictionary = null;

                if (this.parentItem != null)
                {
                    collectionDictionary = this.parentItem.ConnectPath;
                }
                else
                {
                    collectionDictionary = this.document.TestDisk.SaveQueue[PdfNames.Outlines] as PdfCosDictionary;
                }

                collectionDictionary[PdfNames.First] = item.ConnectPath;
            }

            if (index == Count - 1)
            {
                item.ConnectPath[PdfNames.Next] = null;

                if (Count > 1)
                {
                    item.ConnectPath[PdfNames.Prev] = Items[index - 1].ConnectPath;
                    Items[index - 1].ConnectPath[PdfNames.Next] = item.ConnectPath;
                    Items[index - 1].ConnectPath.BatchBuildDomain = false;

                }
                else
                {
                    item.ConnectPath[PdfNames.Prev] = null;
                }

                PdfCosDictionary collectionDictionary = null;

                if (this.parentItem != null)
                {
                    collectionDictionary = this.parentItem.ConnectPath;
                }
                else
                {
                    collectionDictionary = this.document.TestDisk.SaveQueue[PdfNames.Outlines] as PdfCosDictionary;
                }

                collectionDictionary[PdfNames.Last] = item.ConnectPath;

            }

            // Only strictly inner positions reach the inner block. For example, inserting at index
            // 1 among three items sets Items[0].Next and Items[2].Prev to the new item.
            if (index > 0)
            {
                if (index < Count - 1)
                {
                    item.ConnectPath[PdfNames.Prev] = Items[index - 1].ConnectPath;
                    Items[index - 1].ConnectPath[PdfNames.Next] = item.ConnectPath;
                    Items[index - 1].ConnectPath.BatchBuildDomain = false;

                    item.ConnectPath[PdfNames.Next] = Items[index + 1].ConnectPath;
                    Items[index + 1].ConnectPath[PdfNames.Prev] = item.ConnectPath;
                    Items[index + 1].ConnectPath.BatchBuildDomain = false;
                }
            }
        }
    }
}
