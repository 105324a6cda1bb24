/*
 * Keeps a list of sibling outline items in step with the linked structure held in their
 * dictionaries: each item's Prev and Next entries, and the First, Last and Count entries of the
 * owning dictionary. The owner is the parent item's dictionary, or, when _parent is null, the
 * Outlines dictionary reached through _document, which must therefore be set before a top-level
 * collection changes. Each override first updates the underlying list and then calls
 * UpdateReferences or relinks the neighbours, so the index arithmetic sees the new order. Count
 * follows the signed open/closed convention and is moved one step away from or toward zero on
 * insert and remove.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen
{
    /// <summary>
    /// PDF document outline collection.
    /// </summary>
    public class PdfOutlineItemCollection : Collection<PdfOutlineItem>
    {
        /// <summary>
        /// parent of the collection.
        /// </summary>
        private PdfOutlineItem _parent;

        /// <summary>
        /// Document outline belongs to.
        /// </summary>
        private PdfFixedDocument _document;

        /// <summary>
        /// disable notification.
        /// </summary>
        private bool _disableNotification;

        /// <summary>
        /// create new instance of outline collection.
        /// </summary>
        /// <param name="parent">parent of the collection.</param>
        internal PdfOutlineItemCollection(PdfOutlineItem parent)
        {
            _parent = parent;
            // Count updates on insert happen by default; setting ChangeNode to true skips them.
            _disableNotification = false;
        }

        /// <summary>
        /// get or set parent of the collection.
        /// </summary>
        internal PdfOutlineItem JoinPlugin
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// Gets or sets document outline belongs to.
        /// </summary>
        internal PdfFixedDocument PrintDockingPane
        {
            get
            {
                return _document;
            }
            set
            {
                _document = value;
            }
        }

        /// <summary>
        /// get ot set disable notification
        /// </summary>
        internal bool ChangeNode
        {
            get
            {
                return _disableNotification;
            }
            set
            {
                _disableNotification = value;
            }
        }

        /// <summary>
        /// override PdfOutlineItemCollection base method.
        /// </summary>
        protected override void InsertItem(int index, PdfOutlineItem newItem)
        {
            // Null items are rejected before the list is touched; the exception message comes from
            // FileCollection.DetachQueue.
            if (newItem == null)
            {
                throw new ArgumentNullException(FileCollection.DetachQueue(14399));
            }
            base.InsertItem(index, newItem);
            // For a top-level collection this assigns null, so the Parent entry is then set by
            // hand to the Outlines dictionary when one exists.
            newItem.Parent = _parent;
            if (_parent == null)
            {
                var cosDictionary = _document.TestAssistant.AllocateReference[PdfNames.Outlines] as PdfCosDictionary;
                if (cosDictionary != null)
                {
                    newItem.ChangeNode[PdfNames.Parent] = cosDictionary;
                }
            }
            // The item is already in the list at index here, so UpdateReferences can read its
            // neighbours at index-1 and index+1.
            UpdateReferences(index, newItem);
            PdfCosDictionary pdfCosDictionary = null;
            if (_parent != null)
            {
                pdfCosDictionary = _parent.ChangeNode;
            }
            else
            {
                pdfCosDictionary = _document.TestAssistant.AllocateReference[PdfNames.Outlines] as PdfCosDictionary;
            }

            if (!_disableNotification)
            {
                int outlineCount = pdfCosDictionary.OrderStub(FileCollection.DetachQueue(14248), 0);
                // Count grows away from zero while keeping its sign: 2 becomes 3 and -2 becomes
                // -3, while 0 becomes -1, so the first child leaves the owner closed.
                if (outlineCount > 0)
                {
                    outlineCount += 1;
                }
                else
                {
                    outlineCount -= 1;
                }

                pdfCosDictionary[PdfNames.Count] = new PdfCosNumber(outlineCount);
            }
        }

        /// <summary>
        /// override PdfOutlineItemCollection base method.
        /// </summary>
        protected override void SetItem(int index, PdfOutlineItem newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(FileCollection.DetachQueue(14399));
            }

            // The displaced item is unlinked from its siblings and parent; the owner's Count is
            // not touched because the number of children stays the same.
            PdfOutlineItem previousItem = base.Items[index];
            previousItem.ChangeNode[PdfNames.Prev] = null;
            previousItem.ChangeNode[PdfNames.Next] = null;
            previousItem.Parent = null;
            base.SetItem(index, newItem);
            newItem.Parent = _parent;
            UpdateReferences(index, newItem);
        }

        /// <summary>
        /// override PdfOutlineItemCollection base method.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            PdfOutlineItem itemToRemove = base.Items[index];
            base.RemoveItem(index);

            // The removed item's Prev and Next entries are read after the list removal but before
            // they are cleared, since they are the only record of its neighbours' dictionaries.
            PdfCosDictionary prevDictionary = itemToRemove.ChangeNode[PdfNames.Prev] as PdfCosDictionary;
            if (prevDictionary != null)
            {
                prevDictionary[PdfNames.Next] = null;
            }

            PdfCosDictionary nextDictionary = itemToRemove.ChangeNode[PdfNames.Next] as PdfCosDictionary;
            if (nextDictionary != null)
            {
                nextDictionary[PdfNames.Prev] = null;
            }

            // Neighbours are relinked to each other only when both exist; at either end the
            // surviving neighbour's link stays null and the First or Last fix below covers that
            // end.
            if (prevDictionary != null && nextDictionary != null)
            {
                prevDictionary[PdfNames.Next] = itemToRemove.ChangeNode[PdfNames.Next];
                nextDictionary[PdfNames.Prev] = itemToRemove.ChangeNode[PdfNames.Prev];
            }
            itemToRemove.ChangeNode[PdfNames.Prev] = null;
            itemToRemove.ChangeNode[PdfNames.Next] = null;

            PdfCosDictionary pdfCosDictionary = null;

            if (_parent != null)
            {
                pdfCosDictionary = _parent.ChangeNode;
            }
            else
            {
                pdfCosDictionary = _document.TestAssistant.AllocateReference[PdfNames.Outlines] as PdfCosDictionary;
            }

            if (index == 0)
            {
                pdfCosDictionary[PdfNames.First] = null;

                if (base.Count > 0)
                {
                    pdfCosDictionary[PdfNames.First] = base.Items[0].ChangeNode;
                }
            }

            // After removal Count has dropped by one, so index equal to Count means the removed
            // item was the last one.
            if (index == base.Count)
            {
                pdfCosDictionary[PdfNames.Last] = null;

                if (base.Count > 0)
                {
                    pdfCosDictionary[PdfNames.Last] = base.Items[base.Count - 1].ChangeNode;
                }
            }

            int outlineCount = pdfCosDictionary.OrderStub(FileCollection.DetachQueue(14248), 0);

            // Count moves one step toward zero: 3 becomes 2, -3 becomes -2, and 0 becomes 1.
            if (outlineCount > 0)
            {
                outlineCount -= 1;
            }
            else
            {
                outlineCount += 1;
            }

            pdfCosDictionary[PdfNames.Count] = new PdfCosNumber(outlineCount);
            itemToRemove.Parent = null;
        }

        /// <summary>
        /// override PdfOutlineItemCollection base method.
        /// </summary>
        protected override void ClearItems()
        {
            PdfCosDictionary pdfCosDictionary = null;

            if (_parent != null)
            {
                pdfCosDictionary = _parent.ChangeNode;
            }
            else
            {
                pdfCosDictionary = _document.TestAssistant.AllocateReference[PdfNames.Outlines] as PdfCosDictionary;
            }

            // The owner is reset before the children are cleared, and each child's own collection
            // is cleared first, so every dictionary in the subtree below gets First, Last and
            // Count reset.
            pdfCosDictionary[PdfNames.First] = null;
            pdfCosDictionary[PdfNames.Last] = null;
            pdfCosDictionary[PdfNames.Count] = new PdfCosNumber(0);

            foreach (var item in base.Items)
            {
                item.Items.Clear();
            }

            base.ClearItems();
        }

        /// <summary>
        /// update references between PdfCosDictionary objects in PdfOutlineItem objects.
        /// </summary>
        private void UpdateReferences(int index, PdfOutlineItem newItem)
        {
            // With one item both the first and the last branch run, so Prev and Next are null and
            // First and Last both point at it.
            if (index == 0)
            {
                newItem.ChangeNode[PdfNames.Prev] = null;

                if (base.Count > 1)
                {
                    newItem.ChangeNode[PdfNames.Next] = base.Items[1].ChangeNode;
                    base.Items[1].ChangeNode[PdfNames.Prev] = newItem.ChangeNode;
                    base.Items[1].ChangeNode.ShowAspect = false;
                }
                else
                {
                    newItem.ChangeNode[PdfNames.Next] = null;
                }

                PdfCosDictionary pdfCosDictionary = null;

                if (_parent != null)
                {
                    pdfCosDictionary = _parent.ChangeNode;
                }
                else
                {
                    pdfCosDictionary = _document.TestAssistant.AllocateReference[PdfNames.Outlines] as PdfCosDictionary;
                }

                pdfCosDictionary[PdfNames.First] = newItem.ChangeNode;
            }

            // The item is the new last one when index equals Count-1; the previous last item at
            // index-1 now points forward to it.
            if (index == base.Count - 1)
            {
                newItem.ChangeNode[PdfNames.Next] = null;

                if (base.Count > 1)
                {
                    newItem.ChangeNode[PdfNames.Prev] = base.Items[index - 1].ChangeNode;
                    base.Items[index - 1].ChangeNode[PdfNames.Next] = newItem.ChangeNode;
                    base.Items[index - 1].ChangeNode.ShowAspect = false;
                }
                else
                {
                    newItem.ChangeNode[PdfNames.Prev] = null;
                }

                PdfCosDictionary pdfCosDictionary = null;

                if (_parent != null)
                {
                    pdfCosDictionary = _parent.ChangeNode;
                }
                else
                {
                    pdfCosDictionary = _document.TestAssistant.AllocateReference[PdfNames.Outlines] as PdfCosDictionary;
                }

                pdfCosDictionary[PdfNames.Last] = newItem.ChangeNode;
            }

            // Only a strictly inner position links both sides: inserting at 1 into three items
            // gives Count 4, and 0 < 1 < 3 links items 0 and 2 to the new one.
            if (index > 0)
            {
                if (index < base.Count - 1)
                {
                    newItem.ChangeNode[PdfNames.Prev] = base.Items[index - 1].ChangeNode;
                    base.Items[index - 1].ChangeNode[PdfNames.Next] = newItem.ChangeNode;
                    base.Items[index - 1].ChangeNode.ShowAspect = false;

                    newItem.ChangeNode[PdfNames.Next] = base.Items[index + 1].ChangeNode;
                    base.Items[index + 1].ChangeNode[PdfNames.Prev] = newItem.ChangeNode;
                    base.Items[index + 1].ChangeNode.ShowAspect = false;
                }
            }
        }
    }
}
