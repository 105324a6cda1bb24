/*
 * Keeps a list of outline items in step with the linked dictionaries that store them. Each insert,
 * replace, remove or clear on the collection also rewrites the items' Prev and Next links and the
 * parent's First, Last and Count entries. The parent dictionary is the owning item's dictionary.
 * For a top-level collection with no owning item, it is the Outlines dictionary from the document
 * catalog, so Document must be set before such a collection is changed. Each override runs the
 * base list change first, so UpdateLinks and the First/Last checks see the list as it stands after
 * the change.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Represents outline item collection.
    /// </summary>
    public class PdfOutlineItemCollection : Collection<PdfOutlineItem>
    {
        /// <summary>
        /// Owning outline item. Null marks a top-level collection, whose links are written into the
        /// catalog's Outlines dictionary instead.
        /// </summary>
        private PdfOutlineItem parentOutlineItem;
        /// <summary>
        /// Read only when parentOutlineItem is null, to reach the catalog's Outlines dictionary.
        /// </summary>
        private PdfFixedDocument document;
        /// <summary>
        /// When true, InsertItem leaves the parent's count entry untouched. RemoveItem and
        /// ClearItems update it regardless.
        /// </summary>
        private bool countRead;

        internal PdfOutlineItemCollection(PdfOutlineItem parentOutlineItem)
        {
            this.parentOutlineItem = parentOutlineItem;
            this.countRead = false;
        }

        internal PdfOutlineItem ParentOutlineItem
        {
            get
            {
                return this.parentOutlineItem;
            }
            set
            {
                this.parentOutlineItem = value;
            }
        }

        internal PdfFixedDocument Document
        {
            get
            {
                return this.document;
            }
            set
            {
                this.document = value;
            }
        }

        internal bool CountRead
        {
            get
            {
                return this.countRead;
            }
            set
            {
                this.countRead = value;
            }
        }

        /// <summary>
        /// Insert outline item at index position.
        /// </summary>
        /// <param name="index">An index position.</param>
        /// <param name="newItem">Outline new item.</param>
        protected override void InsertItem(int index, PdfOutlineItem newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14782));
            }

            // Inserting into the list first means UpdateLinks sees a Count that includes the new
            // item, and finds the neighbours at index - 1 and index + 1.
            base.InsertItem(index, newItem);
            newItem.Parent = this.parentOutlineItem;

            // Top-level items point their Parent entry at the Outlines dictionary, but only if the
            // catalog holds one.
            if (this.parentOutlineItem == null)
            {
                PdfCosDictionary outlinesDictionary = this.document.Catalog.Item[PdfNames.Outlines] as PdfCosDictionary;
                if (outlinesDictionary != null)
                {
                    newItem.CosDictionary[PdfNames.Parent] = outlinesDictionary;
                }
            }

            this.UpdateLinks(index, newItem);

            PdfCosDictionary parentDictionary = null;

            if (this.parentOutlineItem != null)
            {
                parentDictionary = this.parentOutlineItem.CosDictionary;
            }
            else
            {
                parentDictionary = this.document.Catalog.Item[PdfNames.Outlines] as PdfCosDictionary;
            }

            // The count moves one step further from zero in whichever sign it has. For example, 3
            // becomes 4 and -2 becomes -3. A missing or zero value, read as 0, becomes -1.
            if (!this.countRead)
            {
                int totalCount = parentDictionary.GetInt(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14248), 0);
                if (totalCount > 0)
                {
                    totalCount++;
                }
                else
                {
                    totalCount--;
                }

                parentDictionary[PdfNames.Count] = new PdfCosNumber(totalCount);
            }
        }

        /// <summary>
        /// Set outline item at index position.
        /// </summary>
        /// <param name="index">An index position.</param>
        /// <param name="newItem">An outline item.</param>
        protected override void SetItem(int index, PdfOutlineItem newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14782));
            }

            // The replaced item is unlinked before base.SetItem, so it keeps no Prev or Next into
            // this list. The parent's count is left unchanged because the number of items stays
            // the same.
            PdfOutlineItem oldItem = this.Items[index];

            oldItem.CosDictionary[PdfNames.Prev] = null;
            oldItem.CosDictionary[PdfNames.Next] = null;
            oldItem.Parent = null;

            base.SetItem(index, newItem);
            newItem.Parent = this.parentOutlineItem;

            this.UpdateLinks(index, newItem);
        }

        /// <summary>
        /// Removes outline item at index position.
        /// </summary>
        /// <param name="index">An index position.</param>
        protected override void RemoveItem(int index)
        {
            // Captured before removal, because its own Prev and Next entries still name its
            // neighbours and are read below.
            PdfOutlineItem removedItem = this.Items[index];

            base.RemoveItem(index);

            // Both neighbours are first cut from the removed item, and they are joined to each
            // other only when both exist. Removing an end item therefore leaves the new end item
            // with no link on that side.
            PdfCosDictionary prevDictionary = removedItem.CosDictionary[PdfNames.Prev] as PdfCosDictionary;
            if (prevDictionary != null)
            {
                prevDictionary[PdfNames.Next] = null;
            }

            PdfCosDictionary nextDictionary = removedItem.CosDictionary[PdfNames.Next] as PdfCosDictionary;
            if (nextDictionary != null)
            {
                nextDictionary[PdfNames.Prev] = null;
            }

            if (prevDictionary != null && nextDictionary != null)
            {
                prevDictionary[PdfNames.Next] = removedItem.CosDictionary[PdfNames.Next];
                nextDictionary[PdfNames.Prev] = removedItem.CosDictionary[PdfNames.Prev];
            }

            removedItem.CosDictionary[PdfNames.Prev] = null;
            removedItem.CosDictionary[PdfNames.Next] = null;

            PdfCosDictionary parentDictionary = null;

            if (this.parentOutlineItem != null)
            {
                parentDictionary = this.parentOutlineItem.CosDictionary;
            }
            else
            {
                parentDictionary = this.document.Catalog.Item[PdfNames.Outlines] as PdfCosDictionary;
            }

            // After removal the list is one shorter. Index 0 means the first item went, and an
            // index equal to the new Count means the last one went. For example, removing index 2
            // from three items gives Count 2 and moves Last to Items[1]. A list left empty gets
            // null First and Last.
            if (index == 0)
            {
                parentDictionary[PdfNames.First] = null;
                if (this.Count > 0)
                {
                    parentDictionary[PdfNames.First] = this.Items[0].CosDictionary;
                }
            }

            if (index == this.Count)
            {
                parentDictionary[PdfNames.Last] = null;
                if (this.Count > 0)
                {
                    parentDictionary[PdfNames.Last] = this.Items[this.Count - 1].CosDictionary;
                }
            }

            // Mirrors InsertItem in the other direction: positive counts drop by one and the rest
            // rise by one, so 3 becomes 2 and -3 becomes -2.
            int totalCount = parentDictionary.GetInt(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14248), 0);
            if (totalCount > 0)
            {
                totalCount--;
            }
            else
            {
                totalCount++;
            }

            parentDictionary[PdfNames.Count] = new PdfCosNumber(totalCount);
            removedItem.Parent = null;
        }

        /// <summary>
        /// Clear outline items.
        /// </summary>
        protected override void ClearItems()
        {
            // The parent is resolved the same way as in the other overrides: the owning item's
            // dictionary, or the catalog's Outlines dictionary at top level.
            PdfCosDictionary parentDictionary = null;

            if (this.parentOutlineItem != null)
            {
                parentDictionary = this.parentOutlineItem.CosDictionary;
            }
            else
            {
                parentDictionary = this.document.Catalog.Item[PdfNames.Outlines] as PdfCosDictionary;
            }

            parentDictionary[PdfNames.First] = null;
            parentDictionary[PdfNames.Last] = null;
            parentDictionary[PdfNames.Count] = new PdfCosNumber(0);

            // Each child's own collection is cleared first. That recursively resets First, Last
            // and Count in every dictionary further down the tree before this list is emptied.
            foreach (PdfOutlineItem childItem in this.Items)
            {
                childItem.Items.Clear();
            }

            base.ClearItems();
        }

        /// <summary>
        /// Expects newItem to already sit at index, with Count including it. A lone item runs both
        /// the first and last branches, becoming both First and Last with null Prev and Next. An
        /// item between two others is linked to both neighbours. Each neighbour whose link is
        /// rewritten also gets Residual set to false.
        /// </summary>
        private void UpdateLinks(int index, PdfOutlineItem newItem)
        {
            if (index == 0)
            {
                newItem.CosDictionary[PdfNames.Prev] = null;

                if (this.Count > 1)
                {
                    newItem.CosDictionary[PdfNames.Next] = this.Items[1].CosDictionary;
                    this.Items[1].CosDictionary[PdfNames.Prev] = newItem.CosDictionary;
                    this.Items[1].CosDictionary.Residual = false;
                }
                else
                {
                    newItem.CosDictionary[PdfNames.Next] = null;
                }

                PdfCosDictionary parentDictionary = null;

                if (this.parentOutlineItem != null)
                {
                    parentDictionary = this.parentOutlineItem.CosDictionary;
                }
                else
                {
                    parentDictionary = this.document.Catalog.Item[PdfNames.Outlines] as PdfCosDictionary;
                }

                parentDictionary[PdfNames.First] = newItem.CosDictionary;
            }

            // This is not an else branch. With one item, both this branch and the index 0 branch
            // run. For a new first item among several, this branch is skipped, so that item's Next
            // set above is kept.
            if (index == this.Count - 1)
            {
                newItem.CosDictionary[PdfNames.Next] = null;

                if (this.Count > 1)
                {
                    newItem.CosDictionary[PdfNames.Prev] = this.Items[index - 1].CosDictionary;
                    this.Items[index - 1].CosDictionary[PdfNames.Next] = newItem.CosDictionary;
                    this.Items[index - 1].CosDictionary.Residual = false;
                }
                else
                {
                    newItem.CosDictionary[PdfNames.Prev] = null;
                }

                PdfCosDictionary parentDictionary = null;

                if (this.parentOutlineItem != null)
                {
                    parentDictionary = this.parentOutlineItem.CosDictionary;
                }
                else
                {
                    parentDictionary = this.document.Catalog.Item[PdfNames.Outlines] as PdfCosDictionary;
                }

                parentDictionary[PdfNames.Last] = newItem.CosDictionary;
            }

            // Handles only interior positions, since the first and last positions were already
            // linked above. For example, inserting at index 1 of three items links Items[0] and
            // Items[2] to the new item.
            if (index > 0)
            {
                if (index < this.Count - 1)
                {
                    newItem.CosDictionary[PdfNames.Prev] = this.Items[index - 1].CosDictionary;
                    this.Items[index - 1].CosDictionary[PdfNames.Next] = newItem.CosDictionary;
                    this.Items[index - 1].CosDictionary.Residual = false;

                    newItem.CosDictionary[PdfNames.Next] = this.Items[index + 1].CosDictionary;
                    this.Items[index + 1].CosDictionary[PdfNames.Prev] = newItem.CosDictionary;
                    this.Items[index + 1].CosDictionary.Residual = false;
                }
            }
        }
    }
}
