using System;
using System.Collections.ObjectModel;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Represents the collection of outline items.
    /// </summary>
    public class PdfOutlineItemCollection : Collection<PdfOutlineItem>
    {
        /// <summary>
        /// Null for the top-level collection, which then works on the catalog's Outlines dictionary
        /// through m_fixedDocument.
        /// </summary>
        private PdfOutlineItem m_parentItem;
        private PdfFixedDocument m_fixedDocument;
        /// <summary>
        /// When true, InsertItem leaves the Count entry alone; RemoveItem always rewrites it.
        /// </summary>
        private bool m_disableModifyCount = false;

        internal PdfOutlineItemCollection(PdfOutlineItem parentItem)
        {
            m_parentItem = parentItem;
            m_disableModifyCount = false;
        }

        /// <summary>
        /// Gets or sets the parent item.
        /// </summary>
        internal PdfOutlineItem ParentItem
        {
            get { return m_parentItem; }
            set { m_parentItem = value; }
        }

        /// <summary>
        /// Gets or sets the fixed document.
        /// </summary>
        internal PdfFixedDocument Document
        {
            get { return m_fixedDocument; }
            set { m_fixedDocument = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether modifying the count on insert is disabled.
        /// </summary>
        internal bool DisableModifyCount
        {
            get { return m_disableModifyCount; }
            set { m_disableModifyCount = value; }
        }

        /// <summary>
        /// Inserts item in the specified position.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The outline item.</param>
        protected override void InsertItem(int index, PdfOutlineItem newItem)
        {
            if (newItem == null)
                throw new ArgumentNullException("newItem");

            //call base method
            base.InsertItem(index, newItem);

            //set parent
            newItem.Parent = m_parentItem;

            //top level items point to the outlines dictionary
            if (m_parentItem == null)
            {
                // For top-level items m_fixedDocument must be set before inserting, or this line
                // throws.
                PdfCosDictionary outlinesCosDic = m_fixedDocument.CosDocument.Catalog[PdfNames.Outlines] as PdfCosDictionary;
                if (outlinesCosDic != null) newItem.CosDictionary[PdfNames.Parent] = outlinesCosDic;
            }

            //set item connection with previous and next items
            SetItemConnection(index, newItem);

            // Top-level items report to the Outlines dictionary, nested ones to the parent item's
            // dictionary.
            PdfCosDictionary outlineItemCosDic;
            if (m_parentItem != null) outlineItemCosDic = m_parentItem.CosDictionary;
            else outlineItemCosDic = m_fixedDocument.CosDocument.Catalog[PdfNames.Outlines] as PdfCosDictionary;
            
            //change count unless disabled
            if (!m_disableModifyCount)
            {
                // A positive count grows away from zero by one and anything else by minus one, so
                // the sign of the stored value is kept as the count changes. Example: 3 becomes 4,
                // -2 becomes -3, and 0 becomes -1.
                int count = outlineItemCosDic.GetIntValue("Count", 0);
                if (count > 0) count = count + 1;
                else count = count - 1;
                outlineItemCosDic[PdfNames.Count] = new PdfCosNumber(count);
            }
        }

        /// <summary>
        /// Sets the item at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index of the item.</param>
        /// <param name="newItem">The outline item.</param>
        protected override void SetItem(int index, PdfOutlineItem newItem)
        {
            if (newItem == null)
                throw new ArgumentNullException("newItem");

            //remove indirect references from previous and next items
            PdfOutlineItem oldItem = this[index];
            // The old item's links are cleared before the new one takes its slot, so it no longer
            // points into this list.
            oldItem.CosDictionary[PdfNames.Prev] = null;
            oldItem.CosDictionary[PdfNames.Next] = null;
            oldItem.Parent = null;
            
            //call base method
            base.SetItem(index, newItem);

            //set parent
            newItem.Parent = m_parentItem;

            //set item connection with previous and next items
            SetItemConnection(index, newItem);
        }

        /// <summary>
        /// Removes item at specified position.
        /// </summary>
        /// <param name="index">The zero-based index of the item.</param>
        protected override void RemoveItem(int index)
        {
            PdfOutlineItem item = this[index];

            //call base method
            base.RemoveItem(index);

            // The neighbour links are read after base.RemoveItem, which only touches the list and
            // leaves the item's dictionary as it was.
            PdfCosDictionary prevItemCosDic = item.CosDictionary[PdfNames.Prev] as PdfCosDictionary;
            PdfCosDictionary nextItemCosDic = item.CosDictionary[PdfNames.Next] as PdfCosDictionary;

            //reset previous item Next link
            if (prevItemCosDic != null) prevItemCosDic[PdfNames.Next] = null;

            //reset next item Prev link
            if (nextItemCosDic != null) nextItemCosDic[PdfNames.Prev] = null;

            //adjust previous and next items connection
            if (prevItemCosDic != null && nextItemCosDic != null)
            {
                // With both neighbours present, they are linked to each other across the gap.
                prevItemCosDic[PdfNames.Next] = item.CosDictionary[PdfNames.Next];
                nextItemCosDic[PdfNames.Prev] = item.CosDictionary[PdfNames.Prev];
            }

            //remove indirect references from item
            item.CosDictionary[PdfNames.Prev] = null;
            item.CosDictionary[PdfNames.Next] = null;

            PdfCosDictionary outlineItemCosDic;
            if (m_parentItem != null) outlineItemCosDic = m_parentItem.CosDictionary;
            else outlineItemCosDic = m_fixedDocument.CosDocument.Catalog[PdfNames.Outlines] as PdfCosDictionary;

            //reset first pointer
            if (index == 0)
            {
                outlineItemCosDic[PdfNames.First] = null;
                if (Count > 0) outlineItemCosDic[PdfNames.First] = Items[0].CosDictionary;
            }

            //reset last pointer
            if (index == Count)
            {
                outlineItemCosDic[PdfNames.Last] = null;
                if (Count > 0) outlineItemCosDic[PdfNames.Last] = Items[Count - 1].CosDictionary;
            }


            //change count
            int count = outlineItemCosDic.GetIntValue("Count", 0);
            // This mirrors InsertItem, moving the value one step toward zero. Example: 4 becomes
            // 3, -3 becomes -2, and 0 becomes 1.
            if (count > 0) count = count - 1;
            else count = count + 1;
            outlineItemCosDic[PdfNames.Count] = new PdfCosNumber(count);

            //remove parent from indirect object
            item.Parent = null;
        }
        
        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            //clear indirect objects
            PdfCosDictionary outlineItemCosDic;
            // The parent's pointers are reset before the items are cleared, so it never refers to
            // removed entries.
            if (m_parentItem != null) outlineItemCosDic = m_parentItem.CosDictionary;
            else outlineItemCosDic = m_fixedDocument.CosDocument.Catalog[PdfNames.Outlines] as PdfCosDictionary;
            outlineItemCosDic[PdfNames.First] = null;
            outlineItemCosDic[PdfNames.Last] = null;
            outlineItemCosDic[PdfNames.Count] = new PdfCosNumber(0);

            //remove direct and indirect references
            foreach (PdfOutlineItem currentItem in Items)
            {
                // Each child's own subtree is cleared first, which resets that child's First, Last
                // and Count the same way.
                currentItem.Items.Clear();
            }

            //call base method
            base.ClearItems();
        }

        /// <summary>
        /// Sets the connection with previous and next items.
        /// </summary>
        /// <param name="index">The zero-based index at which item is located.</param>
        /// <param name="item">The outline item.</param>
        private void SetItemConnection(int index, PdfOutlineItem item)
        {
            if (index == 0)
            {
                //reset prev link of first item
                item.CosDictionary[PdfNames.Prev] = null;
                if (this.Count > 1)
                {
                    //connect items
                    item.CosDictionary[PdfNames.Next] = Items[1].CosDictionary;
                    Items[1].CosDictionary[PdfNames.Prev] = item.CosDictionary;

                    //disable modifying connection
                    Items[1].CosDictionary.ModifyConnection = false;
                }
                else
                {
                    //reset next link of last item
                    item.CosDictionary[PdfNames.Next] = null;
                }
               

                PdfCosDictionary outlineItemCosDic;
                if (m_parentItem != null) outlineItemCosDic = m_parentItem.CosDictionary;
                else outlineItemCosDic = m_fixedDocument.CosDocument.Catalog[PdfNames.Outlines] as PdfCosDictionary;

                //update first
                outlineItemCosDic[PdfNames.First] = item.CosDictionary;
            }

            if (index == Count -1)
            {
                //reset next link of last item
                item.CosDictionary[PdfNames.Next] = null;

                if (this.Count > 1)
                {
                    //connect items
                    item.CosDictionary[PdfNames.Prev] = Items[index - 1].CosDictionary;
                    Items[index - 1].CosDictionary[PdfNames.Next] = item.CosDictionary;

                    //disable modifying connection
                    Items[index - 1].CosDictionary.ModifyConnection = false;
                }
                else
                {
                    //reset prev link of first item
                    item.CosDictionary[PdfNames.Prev] = null;
                }


                PdfCosDictionary outlineItemCosDic;
                if (m_parentItem != null) outlineItemCosDic = m_parentItem.CosDictionary;
                else outlineItemCosDic = m_fixedDocument.CosDocument.Catalog[PdfNames.Outlines] as PdfCosDictionary;

                //update last
                outlineItemCosDic[PdfNames.Last] = item.CosDictionary;
            }

            // Middle items link both ways; the first and last items are handled by the branches
            // above.
            if (index > 0 && index < Count -1)
            {
                //connect item with previous item
                item.CosDictionary[PdfNames.Prev] = Items[index - 1].CosDictionary;
                Items[index - 1].CosDictionary[PdfNames.Next] = item.CosDictionary;

                //connect item with next item
                item.CosDictionary[PdfNames.Next] = Items[index + 1].CosDictionary;
                Items[index + 1].CosDictionary[PdfNames.Prev] = item.CosDictionary;

                //disable modifying connection
                Items[index - 1].CosDictionary.ModifyConnection = false;
                Items[index + 1].CosDictionary.ModifyConnection = false;
            }
        }
    }
}
