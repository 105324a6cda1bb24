/*
 * Keeps an outline item's list of children, or the document's top-level outline entries, in step
 * with the PDF objects behind them. Each insert, replace, remove or clear changes the list first.
 * It then rewrites the matching COS entries: the /Prev and /Next links between sibling
 * dictionaries, and the parent's /First, /Last and /Count. The parent dictionary is the owning
 * item's COS dictionary. When there is no owning item, it is the catalog's /Outlines dictionary
 * instead. RegisterView does the sibling and /First, /Last linking for inserts and replacements.
 */
namespace MivaFen
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents collection of PDF document outline items.
    /// </summary>
    /// <preliminary/>
    public class PdfOutlineItemCollection : Collection<PdfOutlineItem>
    {
        /// <summary>
        /// Null for the top-level outline list; otherwise the item whose COS dictionary receives
        /// /First, /Last and /Count for this list.
        /// </summary>
        private PdfOutlineItem m_owningItem;
        /// <summary>
        /// Read only while m_owningItem is null, to reach the catalog's /Outlines dictionary, so a
        /// top-level list needs it assigned before any change.
        /// </summary>
        private PdfFixedDocument m_owningDocument;
        /// <summary>
        /// Only InsertItem consults this flag; RemoveItem and ClearItems write /Count regardless of
        /// it.
        /// </summary>
        private bool m_modifyCountManualy;

        internal PdfOutlineItemCollection(PdfOutlineItem owningItem)
        {
            m_owningItem = owningItem;
            m_modifyCountManualy = false;
        }

        internal PdfOutlineItem OwningItem
        {
            get
            {
                return m_owningItem;
            }
            set
            {
                m_owningItem = value;
            }
        }

        internal PdfFixedDocument OwningDocument
        {
            get
            {
                return m_owningDocument;
            }
            set
            {
                m_owningDocument = value;
            }
        }

        internal bool ModifyCountManualy
        {
            get
            {
                return m_modifyCountManualy;
            }
            set
            {
                m_modifyCountManualy = value;
            }
        }

        protected override void InsertItem(int index, PdfOutlineItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("outline");
            }

            // The list changes first so that base.Items already holds the item at index and
            // base.Count includes it when RegisterView picks neighbours.
            base.InsertItem(index, item);


            item.Parent = m_owningItem;

            this.RegisterView(index, item);

            PdfCosDictionary parentCosItem = null;
            if (m_owningItem != null)
            {
                parentCosItem = m_owningItem.CosDictionary;
            }
            else
            {
                parentCosItem = m_owningDocument.Catalog.Dictionary[PdfNames.Outlines] as PdfCosDictionary;
            }

            // The sign of /Count is kept while its size grows by one: 3 becomes 4, -2 becomes -3,
            // and a missing or zero /Count becomes -1.
            if (!m_modifyCountManualy)
            {
                int count = parentCosItem.GetInteger("/Count", 0);
                if (count > 0)
                {
                    count++;
                }
                else
                {
                    count--;
                }
                parentCosItem[PdfNames.Count] = new PdfCosNumber(count);
            }
        }

        protected override void SetItem(int index, PdfOutlineItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("outline");
            }

            // The displaced item loses its sibling links and parent before it leaves. RegisterView
            // relinks its former neighbours to the new item, and /Count is untouched because the
            // number of children stays the same.
            PdfOutlineItem currentItem = base.Items[index];
            currentItem.CosDictionary[PdfNames.Prev] = null;
            currentItem.CosDictionary[PdfNames.Next] = null;
            currentItem.Parent = null;

            base.SetItem(index, item);

            item.Parent = m_owningItem;

            this.RegisterView(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // Read before removal, because the item's own /Prev and /Next still point at its
            // former neighbours and are used below to close the gap.
            PdfOutlineItem item = base.Items[index];

            base.RemoveItem(index);

            PdfCosDictionary itemCosDictPrev = item.CosDictionary[PdfNames.Prev] as PdfCosDictionary;
            if (itemCosDictPrev != null)
            {
                itemCosDictPrev[PdfNames.Next] = null;
            }

            PdfCosDictionary itemCosDictNext = item.CosDictionary[PdfNames.Next] as PdfCosDictionary;
            if (itemCosDictNext != null)
            {
                itemCosDictNext[PdfNames.Prev] = null;
            }

            // Both neighbours first drop their link to the removed item; when it sat between two,
            // they are then joined directly, which needs its /Prev and /Next intact, so those are
            // cleared only afterwards.
            if ((itemCosDictPrev != null) && (itemCosDictNext != null))
            {
                itemCosDictPrev[PdfNames.Next] = item.CosDictionary[PdfNames.Next];
                itemCosDictNext[PdfNames.Prev] = item.CosDictionary[PdfNames.Prev];
            }

            item.CosDictionary[PdfNames.Prev] = null;
            item.CosDictionary[PdfNames.Next] = null;


            PdfCosDictionary parentCosItem = null;
            if (m_owningItem != null)
            {
                parentCosItem = m_owningItem.CosDictionary;
            }
            else
            {
                parentCosItem = m_owningDocument.Catalog.Dictionary[PdfNames.Outlines] as PdfCosDictionary;
            }

            // Indexes refer to the shortened list: index 0 makes the new Items[0], or nothing, the
            // /First; removing index 2 of 3 leaves Count 2, matches index == Count, and makes
            // Items[1] the /Last.
            if (index == 0)
            {
                parentCosItem[PdfNames.First] = null;
                if (base.Count > 0)
                {
                    parentCosItem[PdfNames.First] = base.Items[0].CosDictionary;
                }
            }

            if (index == base.Count)
            {
                parentCosItem[PdfNames.Last] = null;
                if (base.Count > 0)
                {
                    parentCosItem[PdfNames.Last] = base.Items[base.Count - 1].CosDictionary;
                }
            }


            // Mirror of the insert rule: a positive /Count shrinks (4 to 3), while zero or
            // negative values rise by one (-3 to -2, 0 to 1).
            int count = parentCosItem.GetInteger("/Count", 0);
            if (count > 0)
            {
                count--;
            }
            else
            {
                count++;
            }
            parentCosItem[PdfNames.Count] = new PdfCosNumber(count);

            item.Parent = null;
        }

        protected override  void ClearItems()
        {
            PdfCosDictionary parentCosItem = null;
            if (m_owningItem != null)
            {
                parentCosItem = m_owningItem.CosDictionary;
            }
            else
            {
                parentCosItem = m_owningDocument.Catalog.Dictionary[PdfNames.Outlines] as PdfCosDictionary;
            }

            parentCosItem[PdfNames.First] = null;
            parentCosItem[PdfNames.Last] = null;
            parentCosItem[PdfNames.Count] = new PdfCosNumber(0);

            // Each child clears its own children, which recurses through the subtree, resetting
            // every descendant's /First, /Last and /Count before this list empties.
            foreach (PdfOutlineItem item in base.Items)
            {
                item.Items.Clear();
            }

            base.ClearItems();
        }

        /// <summary>
        /// Runs with the item already at index, so base.Count counts it. Both the first and last
        /// branches can apply: a lone item (Count 1) gets no /Prev or /Next and becomes both /First
        /// and /Last. Each relinked neighbour has IncreaseAssistant set to false.
        /// </summary>
        private void RegisterView(int index, PdfOutlineItem outline)
        {
            if (m_owningItem == null)
            {
                PdfCosDictionary outlinesDict = m_owningDocument.Catalog.Dictionary[PdfNames.Outlines] as PdfCosDictionary;
                if (outlinesDict != null)
                {
                    outline.CosDictionary[PdfNames.Parent] = outlinesDict;
                }
            }

            // Head case, e.g. index 0 with Count 3: the item points forward to Items[1], Items[1]
            // points back, and the parent's /First becomes the item.
            if (index == 0)
            {
                outline.CosDictionary[PdfNames.Prev] = null;
                if (base.Count > 1)
                {
                    outline.CosDictionary[PdfNames.Next] = base.Items[1].CosDictionary;
                    base.Items[1].CosDictionary[PdfNames.Prev] = outline.CosDictionary;
                    base.Items[1].CosDictionary.IncreaseAssistant = false;
                }
                else
                {
                    outline.CosDictionary[PdfNames.Next] = null;
                }

                PdfCosDictionary parentCosItem = null;
                if (m_owningItem != null)
                {
                    parentCosItem = m_owningItem.CosDictionary;
                }
                else
                {
                    parentCosItem = m_owningDocument.Catalog.Dictionary[PdfNames.Outlines] as PdfCosDictionary;
                }

                parentCosItem[PdfNames.First] = outline.CosDictionary;
            }
            // Tail case, e.g. index 3 with Count 4: the item points back to Items[2], which points
            // forward to it, and it becomes the parent's /Last.
            if (index == (base.Count - 1))
            {
                outline.CosDictionary[PdfNames.Next] = null;
                if (base.Count > 1)
                {
                    outline.CosDictionary[PdfNames.Prev] = base.Items[index - 1].CosDictionary;
                    base.Items[index - 1].CosDictionary[PdfNames.Next] = outline.CosDictionary;
                    base.Items[index - 1].CosDictionary.IncreaseAssistant = false;
                }
                else
                {
                    outline.CosDictionary[PdfNames.Prev] = null;
                }

                PdfCosDictionary parentCosItem = null;
                if (m_owningItem != null)
                {
                    parentCosItem = m_owningItem.CosDictionary;
                }
                else
                {
                    parentCosItem = m_owningDocument.Catalog.Dictionary[PdfNames.Outlines] as PdfCosDictionary;
                }

                parentCosItem[PdfNames.Last] = outline.CosDictionary;
            }
            // Middle case, e.g. index 1 with Count 3: the item is spliced both ways between
            // Items[0] and Items[2], leaving the parent's /First and /Last alone.
            if ((index > 0) && (index < (base.Count - 1)))
            {
                outline.CosDictionary[PdfNames.Prev] = base.Items[index - 1].CosDictionary;
                base.Items[index - 1].CosDictionary[PdfNames.Next] = outline.CosDictionary;
                base.Items[index - 1].CosDictionary.IncreaseAssistant = false;

                outline.CosDictionary[PdfNames.Next] = base.Items[index + 1].CosDictionary;
                base.Items[index + 1].CosDictionary[PdfNames.Prev] = outline.CosDictionary;
                base.Items[index + 1].CosDictionary.IncreaseAssistant = false;
            }
        }
    }
}
