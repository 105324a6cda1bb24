/*
 * Keeps a tree of visual outline items in step with the underlying PDF outline. Each insert,
 * remove, replace or clear goes to the visual list first. It is then mirrored at the same index
 * into the parent outline item's children, or into the document's root outline when there is no
 * parent item, and is finally raised as CollectionChanged. Insert, remove and clear are also
 * reported to the document through FindSolution before the event. GenerateToolbar fills the tree
 * from an existing outline without mirroring or reporting, and setting the document propagates it
 * through every level.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using MivaFen.View.Win;

namespace MivaFen.View
{
	public class PdfVisualOutlineItemCollection : Collection<PdfVisualOutlineItem>, INotifyCollectionChanged
	{
		private PdfVisualOutlineItem parentItem;
		private PdfVisualDocument document;
		private bool isLoading;
		/// <summary>
		/// Backing delegate for CollectionChanged; the custom accessors update it by
		/// compare-and-swap.
		/// </summary>
		private event NotifyCollectionChangedEventHandler collectionChanged;

		#region Constructors

		internal PdfVisualOutlineItemCollection(PdfVisualOutlineItem parentItem, PdfVisualDocument document)
		{
			this.parentItem = parentItem;
			this.document = document;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The setter recurses into every child's collection, so a whole subtree shares one
		/// document. InsertItem and SetItem call it for each item they add.
		/// </summary>
		internal PdfVisualDocument SelectSolution
		{
			get
			{
				return this.document;
			}
			set
			{
				this.document = value;

				for (int i = 0; i < this.Count; i++)
				{
					this.Items[i].Items.SelectSolution = value;
				}
			}
		}

		#endregion

		#region Events

		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			// Lock-free subscribe: build the combined delegate and publish it only if the field
			// still holds the value read; otherwise retry with the newer value. Remove works the
			// same way.
			add
			{
				NotifyCollectionChangedEventHandler originalHandler = this.collectionChanged;
				NotifyCollectionChangedEventHandler currentHandler;

				do
				{
					currentHandler = originalHandler;
					NotifyCollectionChangedEventHandler newHandler = (NotifyCollectionChangedEventHandler)Delegate.Combine(currentHandler, value);
					originalHandler = System.Threading.Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref this.collectionChanged, newHandler, currentHandler);
				} while (originalHandler != currentHandler);
			}

			remove
			{
				NotifyCollectionChangedEventHandler originalHandler = this.collectionChanged;
				NotifyCollectionChangedEventHandler currentHandler;

				do
				{
					currentHandler = originalHandler;
					NotifyCollectionChangedEventHandler newHandler = (NotifyCollectionChangedEventHandler)Delegate.Remove(currentHandler, value);
					originalHandler = System.Threading.Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref this.collectionChanged, newHandler, currentHandler);
				} while (originalHandler != currentHandler);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// While true, InsertItem skips the document report but still mirrors into the outline and
		/// raises CollectionChanged.
		/// </summary>
		internal bool DisconnectMemory
		{
			get
			{
				return this.isLoading;
			}
			set
			{
				this.isLoading = value;
			}
		}



		#endregion

		#region Methods

		/// <summary>
		/// Wraps outline items that already exist, so it calls base.InsertItem directly; the
		/// override would insert each outline item into the outline a second time and report it. It
		/// recurses into each child list and sets Parent, but it does not set the children's
		/// document or raise CollectionChanged.
		/// </summary>
		internal void GenerateToolbar(PdfOutlineItemCollection outlineItems)
		{
			for (int i = 0; i < outlineItems.Count; i++)
			{
				PdfOutlineItem outlineItem = outlineItems[i];
				PdfVisualOutlineItem visualOutlineItem = new PdfVisualOutlineItem(outlineItem);
				visualOutlineItem.Parent = this.parentItem;
				base.InsertItem(i, visualOutlineItem);
				visualOutlineItem.Items.GenerateToolbar(outlineItem.Items);
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// The same index is used on the visual list and on the outline list, so the two must stay
		/// aligned. A root collection (no parent item) needs a non-null document, or the access to
		/// FixedDocument throws NullReferenceException.
		/// </summary>
		protected override void InsertItem(int index, PdfVisualOutlineItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			base.InsertItem(index, item);
			item.Parent = this.parentItem;
			item.Items.SelectSolution = this.document;
			if (this.parentItem != null)
			{
				this.parentItem.OutlineItem.Items.Insert(index, item.OutlineItem);
			}
			else
			{
				this.document.FixedDocument.Outline.Insert(index, item.OutlineItem);
			}

			if (this.isLoading == false)
			{
				if (this.document != null)
				{
					this.document.FindSolution(new ComponentScope(null, PartitionDesigner.fontInitialized, item, index), null);
				}
			}

			NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index);
			this.RaiseCollectionChanged(e);
		}



		protected override void RemoveItem(int index)
		{
			// The item is captured before removal so the report and the event can carry it with
			// its former index.
			PdfVisualOutlineItem removeItem = this[index];
			base.RemoveItem(index);

			if (this.parentItem != null)
			{
				this.parentItem.OutlineItem.Items.RemoveAt(index);
			}
			else
			{
				this.document.FixedDocument.Outline.RemoveAt(index);
			}

			if (this.document != null)
			{
				this.document.FindSolution(new ComponentScope(null, PartitionDesigner.idID, removeItem, index), null);
			}

			NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removeItem, index);
			this.RaiseCollectionChanged(e);
		}



		/// <summary>
		/// The visual list and the document outline are replaced at the same index; no document
		/// notice is sent.
		/// </summary>
		protected override void SetItem(int index, PdfVisualOutlineItem item)
		{
			// The old item is kept for the Replace event; its Parent is not reset.
			PdfVisualOutlineItem oldItem = this[index];
			base.SetItem(index, item);
			item.Parent = this.parentItem;
			item.Items.SelectSolution = this.document;
			if (this.parentItem != null)
			{
				this.parentItem.OutlineItem.Items[index] = item.OutlineItem;
			}
			else
			{
				this.document.FixedDocument.Outline[index] = item.OutlineItem;
			}
			NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, oldItem, item, index);
			this.RaiseCollectionChanged(e);
		}



		protected override void ClearItems()
		{
			base.ClearItems();

			if (this.parentItem != null)
			{
				this.parentItem.OutlineItem.Items.Clear();
			}
			else
			{
				this.document.FixedDocument.Outline.Clear();
			}

			if (this.document != null)
			{
				// The report carries the parent item, which is null for the root collection, and
				// -1 because no single index applies.
				this.document.FindSolution(new ComponentScope(null, PartitionDesigner.syncObject, this.parentItem, -1), null);
			}

			NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
			this.RaiseCollectionChanged(e);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The null-conditional reads the field once, so an unsubscribe between the check and the
		/// call cannot leave a null to invoke.
		/// </summary>
		private void RaiseCollectionChanged(NotifyCollectionChangedEventArgs e) => collectionChanged?.Invoke(this, e);

		#endregion
	}
}
