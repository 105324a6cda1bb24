/*
 * Keeps a list of visual outline items in step with the document's outline: each insert, remove,
 * replace or clear is applied first to this list, then at the same index to the matching outline
 * list, then reported to the owning document, and finally raised as CollectionChanged. The
 * matching list is the parent item's outline children, or the document's root outline when
 * parentItem is null. Each item owns a nested collection of its children, so Document and
 * LoadItems walk the tree recursively.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Collections.Specialized;
using System.Collections.ObjectModel;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Actions;
using MivaFen.Destinations;

namespace MivaFen.View
{
    /// <summary>
    /// Represents collection of outline items.
    /// </summary>
    public class PdfVisualOutlineItemCollection : Collection<PdfVisualOutlineItem>, INotifyCollectionChanged
    {
        /// <summary>
        /// Null for the root collection; changes then go to document.FixedDocument.Outline, so a
        /// root collection needs a document before it is modified.
        /// </summary>
        private PdfVisualOutlineItem parentItem;
        private PdfVisualDocument document;
        /// <summary>
        /// When true, inserts are not reported to the document; removals and clears still are.
        /// </summary>
        private bool suppressTracking;
        private System.Collections.Specialized.NotifyCollectionChangedEventHandler collectionChanged;

        internal PdfVisualOutlineItemCollection(PdfVisualOutlineItem parentItem, PdfVisualDocument document)
        {
            this.parentItem = parentItem;
            this.document = document;
        }

        /// <summary>
        /// Occurs when an item is added, removed, updated or reset.
        /// </summary>
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                System.Collections.Specialized.NotifyCollectionChangedEventHandler current = collectionChanged;
                NotifyCollectionChangedEventHandler original;
                // Lock-free subscribe: the combined delegate is stored only if the field still
                // holds the value read, otherwise the loop retries with the newer one, so
                // concurrent subscribers are not lost.
                do
                {
                    original = current;
                    NotifyCollectionChangedEventHandler combined = (NotifyCollectionChangedEventHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref collectionChanged, combined, original);
                }
                while ((object)current != (object)original);
            }
            remove
            {
                System.Collections.Specialized.NotifyCollectionChangedEventHandler current = collectionChanged;
                NotifyCollectionChangedEventHandler original;
                do
                {
                    original = current;
                    NotifyCollectionChangedEventHandler removed = (NotifyCollectionChangedEventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref collectionChanged, removed, original);
                }
                while ((object)current != (object)original);
            }
        }

        internal PdfVisualDocument Document
        {
            get { return document; }
            set
            {
                document = value;

                // Setting the document pushes it down through every descendant, since each child's
                // Items setter repeats this loop on its own children.
                for (int i = 0; i < Count; i++)
                {
                    this[i].Items.Document = value;
                }
            }
        }

        internal bool SuppressTracking
        {
            get
            {
                return suppressTracking;
            }
            set
            {
                suppressTracking = value;
            }
        }

        /// <summary>
        /// Builds visual items for an existing outline without touching it: base.InsertItem
        /// bypasses the override, so nothing is copied back into the outline (which would duplicate
        /// each entry), reported or raised as an event. Items land at indexes 0..n-1 in source
        /// order, so on an empty collection the two lists match index for index.
        /// </summary>
        internal void LoadItems(PdfOutlineItemCollection outlineItems)
        {
            for (int i = 0; i < outlineItems.Count; i++)
            {
                PdfOutlineItem outlineItem = outlineItems[i];
                PdfVisualOutlineItem visualItem = new PdfVisualOutlineItem(outlineItem);
                visualItem.Parent = this.parentItem;
                base.InsertItem(i, visualItem);
                // Recurses into the source item's children; the new children keep a null document
                // until Document is set.
                visualItem.Items.LoadItems(outlineItem.Items);
            }
        }

        /// <summary>
        /// Inserts a new item in the collection.
        /// </summary>
        protected override void InsertItem(int index, PdfVisualOutlineItem item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException(global::MivaFen.View.Wpf.DockingPaneScope.BatchBuildMethod(195));
            }
            base.InsertItem(index, item);
            item.Parent = parentItem;
            // Gives the new item's whole subtree this collection's document.
            item.Items.Document = document;
            // Both lists use the same index, which keeps them aligned: inserting at 2 in a child
            // collection puts the outline item at index 2 of the parent's outline children.
            if (parentItem != null)
            {
                parentItem.OutlineItem.Items.Insert(index, item.OutlineItem);
            }
            else
            {
                document.FixedDocument.Outline.Insert(index, item.OutlineItem);
            }
            if (suppressTracking == false && document != null)
            {
                document.ProcessDocumentChange(new global::MivaFen.View.Wpf.OutlineChange(null, global::MivaFen.View.Wpf.DocumentChangeType.OutlineItemInserted, item, index), null);
            }
            // The event is raised last, so handlers see the outline and the document already
            // updated.
            System.Collections.Specialized.NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index);
            OnCollectionChanged(args);
        }

        /// <summary>
        ///  Deletes an item from the collection.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal, since afterwards index refers to the next item.
            PdfVisualOutlineItem removedItem = this[index];
            base.RemoveItem(index);
            if (parentItem != null)
            {
                parentItem.OutlineItem.Items.RemoveAt(index);
            }
            else
            {
                document.FixedDocument.Outline.RemoveAt(index);
            }
            // Removals are reported whether or not tracking is suppressed.
            if (document != null)
            {
                document.ProcessDocumentChange(new global::MivaFen.View.Wpf.OutlineChange(null, global::MivaFen.View.Wpf.DocumentChangeType.OutlineItemRemoved, removedItem, index), null);
            }
            System.Collections.Specialized.NotifyCollectionChangedEventArgs args = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, index);
            OnCollectionChanged(args);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        protected override void SetItem(int index, PdfVisualOutlineItem item)
        {
            PdfVisualOutlineItem oldItem = this[index];
            // Replacing an item updates the visual list, then the same index in the underlying
            // outline, and reports it to the document as a remove followed by an insert.
            base.SetItem(index, item);
            item.Parent = parentItem;
            item.Items.Document = document;
            if (parentItem != null)
            {
                parentItem.OutlineItem.Items[index] = item.OutlineItem;
            }
            else
            {
                document.FixedDocument.Outline[index] = item.OutlineItem;
            }
            if (document != null)
            {
                // The old item's removal is reported even when tracking is suppressed; only the
                // insert half checks the flag.
                document.ProcessDocumentChange(new global::MivaFen.View.Wpf.OutlineChange(null, global::MivaFen.View.Wpf.DocumentChangeType.OutlineItemRemoved, oldItem, index), null);
                if (suppressTracking == false)
                {
                    document.ProcessDocumentChange(new global::MivaFen.View.Wpf.OutlineChange(null, global::MivaFen.View.Wpf.DocumentChangeType.OutlineItemInserted, item, index), null);
                }
            }
            System.Collections.Specialized.NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, oldItem, item, index);
            OnCollectionChanged(args);
        }

        /// <summary>
        /// Removes all elements in the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            if (parentItem != null)
            {
                parentItem.OutlineItem.Items.Clear();
            }
            else
            {
                document.FixedDocument.Outline.Clear();
            }
            if (document != null)
            {
                // A clear is reported once against the owning item (null at the root) with index
                // -1 instead of once per item.
                document.ProcessDocumentChange(new global::MivaFen.View.Wpf.OutlineChange(null, global::MivaFen.View.Wpf.DocumentChangeType.OutlineItemsCleared, parentItem, -1), null);
            }
            // Reset carries no items, so handlers must re-read the collection.
            System.Collections.Specialized.NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(args);
        }

        private void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            // Copying the handler first means a subscriber leaving between the check and the call
            // cannot cause a null invocation.
            System.Collections.Specialized.NotifyCollectionChangedEventHandler handler = collectionChanged;
            if (handler == null)
            {
                return;
            }
            handler(this, args);
        }
    }
}
