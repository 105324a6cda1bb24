using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics.OptionalContent;
using System.Collections.ObjectModel;
using MivaFen.Destinations;
using MivaFen.Actions;
using MivaFen.Xamarin.iOS;

namespace MivaFen
{
	/// <summary>Represents a collection of Pages </summary>
	public class PdfPageCollection : Collection<PdfPage>
	{
		private PdfFixedDocument document;
		private PdfCosDictionaryContainer pageTree;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPageCollection"/> class.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <param name="readOnly">if set to <c>true</c> [read only].</param>
		/// <param name="skipParse">if set to <c>true</c> [skip parse].</param>
		/// <param name="lazyProperties">if set to <c>true</c> [lazy properties].</param>
		internal PdfPageCollection(PdfFixedDocument document, bool readOnly, bool skipParse, bool lazyProperties)
		{
			this.document = document;
			this.pageTree = document.ActiveFile.ChangeResource[PdfNames.Pages] as PdfCosDictionaryContainer;

			// The page count read from the tree is only a default; when the file has a parsed form
			// of its own, its page list length wins below.
			int count = this.pageTree.ListActivator(SelectionResolver.NavigateProcess(14248), 0);

			PdfCosArray kids = this.pageTree[PdfNames.Kids] as PdfCosArray;
			// A tree with no Kids array is given an empty one and a zero Count so later inserts
			// and clears can assume both exist.
			if (kids == null)
			{
				kids = new PdfCosArray();
				this.pageTree[PdfNames.Kids] = kids;
				this.pageTree[PdfNames.Count] = new PdfCosNumber(0);
			}

			if (document.ActiveFile.NavigateForm != null)
			{
				count = document.ActiveFile.NavigateForm.ExtractDirectory.Count;
			}

			for (int i = 0; i < count; i++)
			{
				// Read-only pages are opened with mode 3, writable ones with 0; the base insert is
				// used so the tree, which already holds these nodes, is not touched again.
				PdfPage page = new PdfPage(document.ActiveFile.NavigateForm.ExtractDirectory[i], readOnly ? 3 : 0, skipParse, lazyProperties);
				page.Document = document;
				page.ContentStreamContainer.SplitCommand = false;
				base.InsertItem(i, page);
			}
		}

		/// <summary>
		/// Inserts an element into the <see cref="T:System.Collections.ObjectModel.Collection`1"></see> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which <paramref name="newItem">item</paramref> should be inserted.</param>
		/// <param name="newItem">The object to insert. The value can be null for reference types.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// 	<paramref name="index">index</paramref> is less than zero.-or-<paramref name="index">index</paramref> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"></see>.</exception>
		/// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.ObjectModel.Collection`1"></see> is read-only.</exception>
		protected override void InsertItem(int index, PdfPage newItem)
		{
			// A page can belong to one document only; pages already attached must be detached
			// first.
			if (newItem.Document != null)
			{
				throw new InvalidOperationException(SelectionResolver.NavigateProcess(13762));
			}

			PdfCosArray kids = this.pageTree[PdfNames.Kids] as PdfCosArray;
			// Inserting a node the tree already holds is ignored, so the collection and the Kids
			// array never get a duplicate.
			if (kids.IndexOf(newItem.ContentStreamContainer) == -1)
			{
				base.InsertItem(index, newItem);
				// An empty tree has no neighbour to insert beside, so the first page goes straight
				// under the root with Count set to 1.
				if (kids.Length == 0)
				{
					kids.Insert(index, newItem.ContentStreamContainer);
					newItem.ContentStreamContainer[PdfNames.Parent] = this.pageTree;
					this.pageTree[PdfNames.Count] = new PdfCosNumber(kids.Length);
				}
				else
				{
					InsertPageNodeInPageTree(index, newItem.CosDictionary);
				}
				newItem.Document = document;

				// Fields on the new page are taken out of the document form; where the form
				// already has a field of that name, the page is pointed at the existing one so one
				// name maps to one field.
				for (int i = 0; i < newItem.Fields.Count; i++)
				{
					PdfField f = this.document.Form.Fields[newItem.Fields[i].Name];
					this.document.Form.Fields.DeleteAddin(newItem.Fields[i]);
					if (f != null)
					{
						newItem.Fields.BuildPage(newItem.Fields[i]);
						newItem.Fields.ReplaceFile(i, f);
					}
				}

				// Optional content groups of the page are merged into the document properties,
				// created on demand, so each group object appears once there.
				if (newItem.OptionalContentGroups.Count > 0)
				{
					if (document.OptionalContentProperties == null)
					{
						document.OptionalContentProperties = new PdfOptionalContentProperties();
					}

					for (int i = 0; i < newItem.OptionalContentGroups.Count; i++)
					{
						PdfOptionalContentSet set = newItem.OptionalContentGroups[i] as PdfOptionalContentSet;
						if (set != null)
						{
							for (int j = 0; j < set.OptionalContentGroups.Count; j++)
							{
								MergeOptionalContentGroup(set.OptionalContentGroups[j] as PdfOptionalContentGroup, null, -1);
							}
						}
						else
						{
							MergeOptionalContentGroup(newItem.OptionalContentGroups[i] as PdfOptionalContentGroup, newItem, i);
						}
					}
				}

			}
		}

		/// <summary>
		/// Adds the group when the document does not yet know its object; otherwise, for a direct
		/// page group, swaps the page entry for the document's own instance. Sets pass a null page,
		/// so their members are only added, never swapped.
		/// </summary>
		private void MergeOptionalContentGroup(PdfOptionalContentGroup d, PdfPage page, int index)
		{
			PdfOptionalContentGroup newOCG = this.document.OptionalContentProperties.BuildPage.GetOptionalContentGroupForCosObject(d.DisconnectForm);
			if (newOCG == null)
			{
				this.document.OptionalContentProperties.BuildPage.Add(d);
			}
			else if (page != null)
			{
				// The flag is raised only around the swap so this one assignment is let through,
				// then lowered again.
				page.OptionalContentGroups.ResolveServer = true;
				page.OptionalContentGroups[index] = newOCG;
				page.OptionalContentGroups.ResolveServer = false;
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index. The value can be null for reference types.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// 	<paramref name="index">index</paramref> is less than zero.-or-<paramref name="index">index</paramref> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"></see>.</exception>
		/// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.ObjectModel.Collection`1"></see> is read-only.</exception>
		protected override void SetItem(int index, PdfPage newItem)
		{
			if (newItem.Document != null)
			{
				throw new InvalidOperationException(SelectionResolver.NavigateProcess(13762));
			}
			PdfPage oldItem = this[index];
			base.SetItem(index, newItem);
			// The new page takes the old page's place in the Kids of the old page's parent, which
			// may be a nested node; a page without a Parent is looked for under the root.
			PdfCosDictionary parent = oldItem.ContentStreamContainer[PdfNames.Parent] as PdfCosDictionary;
			if (parent == null)
			{
				parent = this.pageTree;
			}
			PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
			kids[kids.IndexOf(oldItem.ContentStreamContainer)] = newItem.ContentStreamContainer;
			newItem.ContentStreamContainer[PdfNames.Parent] = parent;
			this.pageTree[PdfNames.Count] = new PdfCosNumber(this.Count);
			newItem.Document = this.document;
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// 	<paramref name="index">index</paramref> is less than zero.-or-<paramref name="index">index</paramref> is greater than or equal to <see cref="P:System.Collections.ObjectModel.Collection`1.Count"></see>.</exception>
		/// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.ObjectModel.Collection`1"></see> is read-only.</exception>
		protected override void RemoveItem(int index)
		{
			// Pages without Graphics cannot be removed.
			if (this[index].Graphics == null)
			{
				throw new InvalidOperationException(SelectionResolver.NavigateProcess(13833));
			}
			// remove fields that belong to the page being removed
			this[index].Fields.Clear();
			this[index].Document = null;

			// The page is captured before the base removal shifts the indices, so the tree and
			// outline can still be cleaned for it.
			PdfPage item = this[index];
			
			base.RemoveItem(index);
			RemovePageNodeFromPageTree(item);
			RemovePageFromOutline(this.document.Outline, item);
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Document = null;
			}
			base.ClearItems();
			PdfCosArray kids = this.pageTree[PdfNames.Kids] as PdfCosArray;
			kids.Clear();
			this.pageTree[PdfNames.Count] = new PdfCosNumber(0);
		}

		internal int IndexOfPageDictionary(PdfCosDictionary pageDictionary)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (object.ReferenceEquals(this[i].ContentStreamContainer, pageDictionary))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Adds a new letter size page to the collection.
		/// </summary>
		/// <returns>The new page.</returns>
		public PdfPage Add()
		{
			return Add(PdfPageSize.Letter);
		}

		/// <summary>
		/// Adds a new page with the given size to the collection.
		/// </summary>
		/// <param name="pageSize">The page size.</param>
		/// <returns>The new page.</returns>
		public PdfPage Add(PdfPageSize pageSize)
		{
			PdfPage page = new PdfPage(pageSize);
			this.Add(page);
			return page;
		}

		/// <summary>
		/// Moves a page to a new position in the collection.
		/// </summary>
		/// <param name="page">The page to move.</param>
		/// <param name="newIndex">The new position of the page.</param>
		public void MovePage(PdfPage page, int newIndex)
		{
			int oldIndex = this.IndexOf(page);
			if (oldIndex == -1)
			{
				throw new ArgumentException(SelectionResolver.NavigateProcess(13932));
			}
			// newIndex may equal Count, meaning after the last page.
			if (newIndex < 0 || newIndex >= this.Count + 1)
			{
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(14037));
			}
			if (oldIndex == newIndex)
			{
				return;
			}
			// Removing the page first shifts later positions down by one, so a forward move
			// targets one less.
			if (newIndex > oldIndex)
			{
				newIndex--;
			}

			base.RemoveItem(oldIndex);
			base.InsertItem(newIndex, page);
			RemovePageNodeFromPageTree(page);
			InsertPageNodeInPageTree(newIndex, page.ContentStreamContainer);
		}

		/// <summary>
		/// Moves a group of pages to a new position in the collection.
		/// </summary>
		/// <param name="pages">The pages to move.</param>
		/// <param name="newIndex">The new position of the pages.</param>
		public void MovePages(IEnumerable<PdfPage> pages, int newIndex)
		{
			if (newIndex < 0 || newIndex >= this.Count + 1)
			{
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(14037));
			}

			// Moving to the end: all pages are detached, then appended in the order given.
			if (newIndex == this.Count)
			{
				foreach (PdfPage page in pages)
				{
					RemovePageNodeFromPageTree(page);
					base.RemoveItem(this.IndexOf(page));
				}
				foreach (PdfPage page in pages)
				{
					InsertPageNodeInPageTree(this.Count, page.ContentStreamContainer);
					base.InsertItem(this.Count, page);
				}
			}
			else
			{
				foreach (PdfPage page in pages)
				{
					if (this.IndexOf(page) == -1)
					{
						throw new ArgumentException(SelectionResolver.NavigateProcess(14112));
					}
				}

				// The pages are placed before the anchor page; its index is looked up again after
				// removals because they shift it. If the anchor is itself being moved the call
				// does nothing.
				PdfPage anchorPage = this[newIndex];
				foreach (PdfPage page in pages)
				{
					if (page == anchorPage)
					{
						return;
					}
				}

				foreach (PdfPage page in pages)
				{
					RemovePageNodeFromPageTree(page);
					base.RemoveItem(this.IndexOf(page));
				}

				newIndex = this.IndexOf(anchorPage);
				foreach (PdfPage page in pages)
				{
					base.InsertItem(newIndex, page);
					InsertPageNodeInPageTree(newIndex, page.ContentStreamContainer);
					newIndex++;
				}
			}
		}

		// insert the page node next to its neighbour page and update the page counts up the tree
		private void InsertPageNodeInPageTree(int index, PdfCosDictionary pageNode)
		{
			// The new node goes right after the page before it, or before the page after it when
			// inserting at 0, in that neighbour's own Kids array. This needs at least one other
			// page in the collection.
			PdfPage neighbour = null;
			int offset = 1;
			if (index > 0)
			{
				neighbour = this[index - 1];
				offset = 1;
			}
			else
			{
				neighbour = this[index + 1];
				offset = -1;
			}

			PdfCosDictionary parent = neighbour.CosDictionary[PdfNames.Parent] as PdfCosDictionary;
			if (parent != null)
			{
				PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
				if (kids != null)
				{
					int position = kids.IndexOf(neighbour.CosDictionary);
					// With offset -1 and the neighbour first in its Kids, position + offset would
					// be -1, so the node is put at 0 instead.
					if (position == 0 && offset == -1)
					{
						offset = 0;
					}
					kids.Insert(position + offset, pageNode);
					pageNode[PdfNames.Parent] = parent;
				}

				// Every ancestor's Count rises by one so totals stay right up to the root.
				while (parent != null)
				{
					PdfCosNumber count = parent[PdfNames.Count] as PdfCosNumber;
					if (count != null)
					{
						parent[PdfNames.Count] = new PdfCosNumber(count.Value + 1);
					}
					parent = parent[PdfNames.Parent] as PdfCosDictionary;
				}
			}
		}

		// detach the page node from the tree, removing intermediate nodes that become empty
		private void RemovePageNodeFromPageTree(PdfPage page)
		{
			// Walks to the root, lowering each Count; a node whose Count reaches 0 is removed from
			// its own parent on the next step. E.g. removing the last page of a node with Count 1
			// drops that node too.
			PdfCosDictionary emptyNode = null;
			PdfCosDictionary node = page.CosDictionary;
			PdfCosDictionary parent = node[PdfNames.Parent] as PdfCosDictionary;
			while (parent != null)
			{
				emptyNode = null;
				PdfCosNumber count = parent[PdfNames.Count] as PdfCosNumber;
				if (count != null)
				{
					double newCount = count.Value - 1;
					parent[PdfNames.Count] = new PdfCosNumber(newCount);
					emptyNode = newCount == 0 ? parent : null;
				}

				PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
				if (kids != null && node != null)
				{
					kids.Remove(node);
					node[PdfNames.Parent] = null;
				}

				node = emptyNode;
				parent = parent[PdfNames.Parent] as PdfCosDictionary;
			}
		}
		// remove any references from the outline to the given page

		private void RemovePageFromOutline(PdfOutlineItemCollection col, PdfPage page)
		{
			// Only top-level outline items are checked; their destination is cleared rather than
			// the item removed.
			for (int i = 0; i < col.Count; i++)
			{
				PdfPageDirectDestination d = null;
				PdfGoToAction action = col[i].Action as PdfGoToAction;
				if (action != null)
				{
					d = action.Destination as PdfPageDirectDestination;
				}
				else
				{
					d = col[i].Destination as PdfPageDirectDestination;
				}
				if (d != null && d.Page == page)
				{
					d.Page = null;
				}
			}
		}

		/// <summary>
		/// Converts the list to tree.
		/// </summary>
		public void ConvertListToTree()
		{
			PdfCosArray kids = this.pageTree[PdfNames.Kids] as PdfCosArray;

			// More than 100 root kids are first split into 10 child nodes; otherwise kids are
			// grouped in nodes of up to 10.
			if (kids.Length > 100)
			{
				SplitPageTree(kids, this.pageTree);
			}
			else
			{
				GroupPageTreeKids(kids, this.pageTree);
			}
		}

		private void SplitPageTree(PdfCosArray kids, PdfCosDictionary parent)
		{
			PdfCosArray arr = new PdfCosArray();

			int maxPageCount = 10;
			int length = kids.Length;

			// Kids are split evenly over 10 nodes, with the remainder on the last. E.g. 105 kids
			// give nine nodes of 10 and one of 15.
			int pagesPerNode = length / maxPageCount;
			int[] pageCounts = new int[maxPageCount];
			for (int i = 0; i < maxPageCount; i++)
			{
				pageCounts[i] = pagesPerNode;
			}
			pageCounts[maxPageCount - 1] = pagesPerNode + (length - (pagesPerNode * maxPageCount));

			int offset = 0;
			for (int i = 0; i < maxPageCount; i++)
			{
				PdfCosDictionaryContainer newNode = new PdfCosDictionaryContainer();
				newNode[PdfNames.Type] = PdfNames.Pages;
				newNode[PdfNames.Count] = new PdfCosNumber(pageCounts[i]);
				PdfCosArray node = new PdfCosArray();
				newNode[PdfNames.Kids] = node;
				newNode[PdfNames.Parent] = parent;

				// set parent for the kids
				for (int j = offset; j < offset + pageCounts[i]; j++)
				{
					PdfCosDictionary kid = kids[j] as PdfCosDictionary;
					if (kid != null)
					{
						node.Add(kid);
						kid[PdfNames.Parent] = newNode;
					}
				}
				arr.Add(newNode);
				if (node.Length > 100)
				{
					SplitPageTree(node, newNode);
				}
				else
				{
					GroupPageTreeKids(node, newNode);
				}

				offset += pageCounts[i];
			}

			kids.Clear();
			kids.AddRange(arr);
		}

		private void GroupPageTreeKids(PdfCosArray kids, PdfCosDictionary parent)
		{
			PdfCosArray arr = new PdfCosArray();
			int maxPageCount = 10;
			int length = kids.Length;

			int offset = 0;
			// Kids are packed 10 per node with a shorter last node. E.g. 23 kids give nodes of 10,
			// 10 and 3.
			while (length > 0)
			{
				int pageCount = Math.Min(length, maxPageCount);
				PdfCosDictionaryContainer newNode = new PdfCosDictionaryContainer();
				newNode[PdfNames.Type] = PdfNames.Pages;
				newNode[PdfNames.Count] = new PdfCosNumber(pageCount);

				PdfCosArray node = new PdfCosArray();
				newNode[PdfNames.Kids] = node;
				newNode[PdfNames.Parent] = parent;

				// set parent for the kids
				for (int j = offset; j < offset + pageCount; j++)
				{
					PdfCosDictionary kid = kids[j] as PdfCosDictionary;
					if (kid != null)
					{
						node.Add(kid);
						kid[PdfNames.Parent] = newNode;
					}
				}
				arr.Add(newNode);

				length -= pageCount;
				offset += pageCount;
			}
			kids.Clear();
			kids.AddRange(arr);
		}
	}
}
