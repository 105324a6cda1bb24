using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;
using MivaFen.Forms;
using MivaFen.Graphics.OptionalContent;

namespace MivaFen
{
	/// <summary>
	/// Represents collection of pages.
	/// </summary>
	/// <remarks>This is strongly typed page collection. Implements <see cref="System.Collections.Generic.IList{T}"/> interface where T is <see cref="MivaFen.PdfPage"/> type.</remarks>
	/// <seealso cref="System.Collections.ObjectModel.Collection{T}" />
	public class PdfPageCollection : Collection<PdfPage>
	{
		/// <summary>
		/// The owning document, set on every page this collection takes in and checked by
		/// InsertItem and SetItem to reject pages that already belong to one.
		/// </summary>
		private PdfFixedDocument document;
		private PdfCosDictionaryContainer pagesDictionary;
		internal PdfPageCollection(PdfFixedDocument document, bool loadCollections, bool pageOption, bool pageSetting)
		{
			this.document = document;
			// Root of the page tree; Count and Kids on this node are kept equal to the collection
			// when pages are added to an empty tree, replaced or cleared.
			this.pagesDictionary = document.InternalFile.Catalog[PdfNames.Pages] as PdfCosDictionaryContainer;
			int pageCount = this.pagesDictionary.GetKeyValueAsInteger("/Count", 0);
			PdfCosArray kids = this.pagesDictionary[PdfNames.Kids] as PdfCosArray;
			// A Pages node without Kids is given an empty array and a zero Count so later inserts
			// can rely on both being present.
			if (kids == null)
			{
				kids = new PdfCosArray();
				this.pagesDictionary[PdfNames.Kids] = kids;
				this.pagesDictionary[PdfNames.Count] = new PdfCosNumber(0);
			}
			if (document.InternalFile.Reader != null)
			{
				pageCount = document.InternalFile.Reader.PageDictionaries.Count;
			}
			// Pages are added through base.InsertItem so loading does not rerun the page tree,
			// field and layer merging done for newly added pages.
			for (int i = 0; i < pageCount; i++)
			{
				PdfPage page = new PdfPage(document.InternalFile.Reader.PageDictionaries[i] as PdfCosDictionaryContainer, loadCollections ? 3 : 0, pageOption, pageSetting);
				page.Document = document;
				page.ContentStreamContainer.MayContainReferences = false;
				base.InsertItem(i, page);
			}
		}

		/// <summary>
		/// Inserts the specified item in list.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="newItem">The new item.</param>
		/// <exception cref="System.InvalidOperationException">Thrown when page already belongs to a document.</exception>
		protected override void InsertItem(int index, PdfPage newItem)
		{
			// A page can belong to only one document; remove it from its current document before
			// adding it here.
			if (newItem.Document != null)
			{
				throw new InvalidOperationException("Page already belongs to a document.");
			}
			PdfCosArray kids = pagesDictionary[PdfNames.Kids] as PdfCosArray;
			// A page whose dictionary is already a kid of the root is skipped entirely, so
			// duplicates never reach the list.
			if (kids.IndexOf(newItem.ContentStreamContainer) == -1)
			{
				base.InsertItem(index, newItem);
				// With an empty tree the page goes straight under the root; otherwise it is placed
				// next to a neighbouring page, which may sit in a nested node.
				if (kids.Length == 0)
				{
					kids.Insert(index, newItem.ContentStreamContainer);
					newItem.ContentStreamContainer[PdfNames.Parent] = this.pagesDictionary;
					this.pagesDictionary[PdfNames.Count] = new PdfCosNumber(kids.Length);
				}
				else
				{
					InsertIntoPageTree(index, newItem.CosDictionary);
				}
				newItem.Document = document;
				int fieldIndex = 0;
				// Each field of the new page is merged with a document field of the same name, if
				// any, so both end up sharing one field.
				while (fieldIndex < newItem.Fields.Count)
				{
					PdfField existingField = document.Form.Fields[newItem.Fields[fieldIndex].Name];
					document.Form.Fields.AddDocumentField(newItem.Fields[fieldIndex]);
					if (existingField != null)
					{
						newItem.Fields.DetachField(newItem.Fields[fieldIndex]);
						newItem.Fields.AttachFieldAt(fieldIndex, existingField);
					}
					fieldIndex++;
				}
				if (newItem.OptionalContentGroups.Count > 0)
				{
					if (document.OptionalContentProperties == null)
					{
						document.OptionalContentProperties = new PdfOptionalContentProperties();
					}
					int groupIndex = 0;
					// Layers already known to the document by their object are reused instead of
					// added twice; ItemInsertionAllowed is raised around the swap.
					while (groupIndex < newItem.OptionalContentGroups.Count)
					{
						PdfOptionalContentGroup existingGroup = document.OptionalContentProperties.CosOCGList.GetOptionalContentGroupForCosObject(newItem.OptionalContentGroups[groupIndex].CosOCG);
						if (existingGroup == null)
						{
							document.OptionalContentProperties.CosOCGList.Add(newItem.OptionalContentGroups[groupIndex]);
						}
						else
						{
							newItem.OptionalContentGroups.ItemInsertionAllowed = true;
							newItem.OptionalContentGroups[groupIndex] = existingGroup;
							newItem.OptionalContentGroups.ItemInsertionAllowed = false;
						}
						groupIndex++;
					}
				}
			}
		}

		/// <summary>
		/// Sets item at specified position.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="newItem">The new item.</param>
		/// <exception cref="System.InvalidOperationException">Thrown when page already belongs to a document.</exception>
		protected override void SetItem(int index, PdfPage newItem)
		{
			if (newItem.Document != null)
			{
				throw new InvalidOperationException("Page already belongs to a document.");
			}
			// Replacing a page writes the new dictionary into the Kids of the old page's parent,
			// at the old page's position, which may be a nested node.
			PdfPage oldPage = base[index];
			base.SetItem(index, newItem);
			PdfCosDictionary parent = oldPage.ContentStreamContainer[PdfNames.Parent] as PdfCosDictionary;
			if (parent == null)
			{
				parent = pagesDictionary;
			}
			PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
			kids[kids.IndexOf(oldPage.ContentStreamContainer)] = newItem.ContentStreamContainer;
			newItem.ContentStreamContainer[PdfNames.Parent] = parent;
			pagesDictionary[PdfNames.Count] = new PdfCosNumber(Count);
			newItem.Document = document;
		}

		/// <summary>
		/// Removes the item at the specified position.
		/// </summary>
		/// <param name="index">The index.</param>
		protected override void RemoveItem(int index)
		{
			// Fields are cleared and Document reset before removal so the page can be added to
			// another document later.
			base[index].Fields.Clear();
			base[index].Document = null;
			PdfPage page = base[index];
			base.RemoveItem(index);
			// The tree must be updated after base removal; the outline links are then cleared so
			// no bookmark points at the removed page.
			RemoveFromPageTree(page);
			ClearOutlineDestinations(document.Outline, page);
		}

		/// <summary>
		/// Removes all items in the collection.
		/// </summary>
		protected override void ClearItems()
		{
			// Nested page tree nodes are left unchanged; only the root Kids and Count are reset.
			base.ClearItems();
			(this.pagesDictionary[PdfNames.Kids] as PdfCosArray).Clear();
			this.pagesDictionary[PdfNames.Count] = new PdfCosNumber(0);
		}

		/// <summary>
		/// Returns the list position of the page whose dictionary is the given object, or -1 if
		/// none matches.
		/// </summary>
		internal int IndexOfPageDictionary(PdfCosDictionary pageDictionary)
		{
			int i = 0;
			while (i < Count)
			{
				if (this[i].ContentStreamContainer == pageDictionary)
				{
					return i;
				}
				i++;
			}
			return -1;
		}

		/// <summary>
		/// Adds the new page with default size.
		/// </summary>
		/// <returns>New page.</returns>
		public PdfPage Add()
		{
			PdfPage page = new PdfPage();
			Add(page);
			return page;
		}

		/// <summary>
		/// The new page is inserted beside the page before it, or, at index 0, beside the page
		/// after it. For example, when that next page is first in its parent's Kids, the offset
		/// becomes 0 and the new page goes in front of it.
		/// </summary>
		/// <summary>
		/// Moves a page to a new position.
		/// </summary>
		/// <param name="page">The page to be moved.</param>
		/// <param name="newIndex">The page's new index.</param>
		public void MovePage(PdfPage page, int newIndex)
		{
			int oldIndex = base.IndexOf(page);

			if (oldIndex == -1)
			{
				throw new ArgumentException("The specified page does not exist in the collection.");
			}

			// newIndex may equal Count, meaning after the last page.
			if (newIndex < 0 || newIndex >= base.Count + 1)
			{
				throw new ArgumentOutOfRangeException("newIndex", "The specified index is out of bounds.");
			}

			if (oldIndex == newIndex)
			{
				return;
			}

			// Once the page is removed, every later position shifts down by one. For example,
			// moving page 2 to index 5 in a list of 6 puts it at index 4 of the shortened list.
			if (newIndex > oldIndex)
			{
				newIndex--;
			}

			base.RemoveItem(oldIndex);
			base.InsertItem(newIndex, page);

			// The list is updated before the tree, because InsertIntoPageTree looks up its
			// neighbour by list position.
			this.RemoveFromPageTree(page);
			this.InsertIntoPageTree(newIndex, page.CosDictionary);
		}

		/// <summary>
		/// Moves a set of pages to a new position.
		/// </summary>
		/// <param name="pages">An enumerable set of pages to be moved.</param>
		/// <param name="newIndex">Index before which the pages should be moved.</param>
		public void MovePages(IEnumerable<PdfPage> pages, int newIndex)
		{
			if (newIndex < 0 || newIndex >= base.Count + 1)
			{
				throw new ArgumentOutOfRangeException("newIndex", "The specified index is out of bounds.");
			}

			if (newIndex == base.Count)
			{
				// Move at the end.

				foreach (PdfPage page in pages)
				{
					this.RemoveFromPageTree(page);
					base.RemoveItem(base.IndexOf(page));
				}

				// pages is enumerated more than once, so it must give the same pages in the same
				// order on every pass.
				foreach (PdfPage page in pages)
				{
					if (base.Count == 0)
					{
						PdfCosArray kids = pagesDictionary[PdfNames.Kids] as PdfCosArray;
						kids.Add(page.ContentStreamContainer);
						page.ContentStreamContainer[PdfNames.Parent] = this.pagesDictionary;
						this.pagesDictionary[PdfNames.Count] = new PdfCosNumber(kids.Length);
					}
					else
					{
						this.InsertIntoPageTree(base.Count, page.CosDictionary);
					}
					base.InsertItem(base.Count, page);
				}
			}
			else
			{
				foreach (PdfPage page in pages)
				{
					if (base.IndexOf(page) == -1)
					{
						throw new ArgumentException("One of the pages in the moved set does not exist in the collection.");
					}
				}

				// Pages go in before target. It is looked up again after the removals, because its
				// index shifts.
				PdfPage target = base[newIndex];

				// Target page is a page belonging to the set. In such case there is nothing to be done.

				foreach (PdfPage page in pages)
				{
					if (page == target)
					{
						return;
					}
				}

				foreach (PdfPage page in pages)
				{
					this.RemoveFromPageTree(page);
					base.RemoveItem(base.IndexOf(page));
				}

				newIndex = base.IndexOf(target);

				foreach (PdfPage page in pages)
				{
					base.InsertItem(newIndex, page);
					this.InsertIntoPageTree(newIndex, page.CosDictionary);
					newIndex++;
				}
			}
		}

		private void InsertIntoPageTree(int index, PdfCosDictionary pageDictionary)
		{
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
				PdfCosArray kids = (parent[PdfNames.Kids] as PdfCosArray);
				if (kids != null)
				{
					int position = kids.IndexOf(neighbour.CosDictionary);
					if (position == 0 && offset == -1)
					{
						offset = 0;
					}
					kids.Insert(position + offset, pageDictionary);
					pageDictionary[PdfNames.Parent] = parent;
				}
				// Every ancestor's Count goes up by one so counts stay equal to the number of leaf
				// pages below each node.
				while (parent != null)
				{
					PdfCosNumber count = (parent[PdfNames.Count] as PdfCosNumber);
					if (count != null)
					{
						parent[PdfNames.Count] = new PdfCosNumber(count.Value + 1);
					}
					parent = parent[PdfNames.Parent] as PdfCosDictionary;
				}
			}
		}

		private void RemoveFromPageTree(PdfPage page)
		{
			PdfCosDictionary emptyNode = null;
			PdfCosDictionary node = page.CosDictionary;
			PdfCosDictionary parent = node[PdfNames.Parent] as PdfCosDictionary;
			// Walks up from the page, decrementing each ancestor's Count; a node whose Count
			// reaches 0 is also removed from its own parent on the next step.
			while (parent != null)
			{
				emptyNode = null;
				PdfCosNumber count = parent[PdfNames.Count] as PdfCosNumber;
				double newCount;
				if (count != null)
				{
					newCount = count.Value - 1;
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
				parent = (parent[PdfNames.Parent] as PdfCosDictionary);
			}
		}

		/// <summary>
		/// Only top level outline items are checked; nested children are not visited.
		/// </summary>
		private void ClearOutlineDestinations(PdfOutlineItemCollection outline, PdfPage page)
		{
			int i = 0;
			while (i < outline.Count)
			{
				PdfPageDirectDestination destination = null;
				PdfGoToAction goToAction = outline[i].Action as PdfGoToAction;
				if (goToAction != null)
				{
					destination = (goToAction.Destination as PdfPageDirectDestination);
				}
				else
				{
					destination = (outline[i].Destination as PdfPageDirectDestination);
				}
				if (destination != null)
				{
					if (destination.Page == page)
					{
						destination.Page = null;
					}
				}
				i++;
			}
		}
	}
}
