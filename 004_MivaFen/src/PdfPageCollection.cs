using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;
using MivaFen.Forms;
using MivaFen.Graphics.OptionalContent;

namespace MivaFen
{
	/// <summary>
	/// Represents collection of PDF pages in document.
	/// </summary>
	public class PdfPageCollection : Collection<PdfPage>
	{
		private PdfFixedDocument document_;

		private PdfCosDictionaryContainer rootContainer_;

		/// <summary>
		/// Initializes a new instance of <see cref="PdfPageCollection"/> class.
		/// </summary>
		/// <param name="document">PDF document.</param>
		/// <param name="createRootContainer">Specifies whether to create the page container, if the container doesn't exist.</param>
		/// <param name="containerCache">Specifies whether to track the page container changes and save them only with modifications.</param>
		internal PdfPageCollection(PdfFixedDocument document, bool createRootContainer, bool containerCache, bool cancelEnabled)
		{
			// Document.
			document_ = document;

			// Page root container.
			rootContainer_ = document.FindSolution.AttachAspect[PdfNames.Pages] as PdfCosDictionaryContainer;

			// The value read here is replaced below: by the count of SortCommand.FormatForm, from
			// which the page objects themselves are taken, or by 0 when SortCommand is null.
			int pageCount = rootContainer_.PublishPartition(PdfStrings.ParsingPartition, 0);

			// Page container list.
			PdfCosArray pageList = rootContainer_[PdfNames.Kids] as PdfCosArray;

			// Create the page container, if it doesn't exist.
			if (pageList == null)
			{
				// A missing Kids array is created empty with Count 0, so later code can read Kids
				// from the root without a null check.
				pageList = new PdfCosArray();
				rootContainer_[PdfNames.Kids] = pageList;
				rootContainer_[PdfNames.Count] = new PdfCosNumber(0.0);
			}

			if (document.FindSolution.SortCommand != null)
			{
				pageCount = document.FindSolution.SortCommand.FormatForm.Count;
			}
			else
			{
				pageCount = 0;
			}

			// Create the collection.
			for (int i = 0; i < pageCount; i++)
			{
				PdfPage page = new PdfPage(document.FindSolution.SortCommand.FormatForm[i],
					createRootContainer ? 3 : 0, containerCache, cancelEnabled);

				// Link with the document.
				page.Document = document;

				// Do not delete page container, if it exists and it was empty (doesn't hold any content commands).
				page.ContentStreamContainer.DeleteLine = false;

				// Add the page.
				base.InsertItem(i, page);
			}
		}

		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The object to insert.</param>
		protected override void InsertItem(int index, PdfPage newItem)
		{
			// New item should not belong to another document.
			if (newItem.Document != null)
			{
				// A page belongs to only one document. Its Document is set only after its
				// container has been linked into this document's tree.
				throw new InvalidOperationException("PDF page is already associated with another PDF document.");
			}

			// Get the page container list.
			PdfCosArray pageList = rootContainer_[PdfNames.Kids] as PdfCosArray;

			// The new item page container should not be already in the page collection.
			if (pageList.IndexOf(newItem.ContentStreamContainer) == -1)
			{
				// Insert the new page.
				base.InsertItem(index, newItem);

				// Add the new item page container to collection, if it's empty.
				if (pageList.Length == 0)
				{
					// With no pages yet there is no neighbouring page to anchor to, so the
					// container goes straight into the root Kids and the root Count is rewritten
					// from the Kids length.
					pageList.Insert(index, newItem.ContentStreamContainer);
					newItem.ContentStreamContainer[PdfNames.Parent] = rootContainer_;
					rootContainer_[PdfNames.Count] = new PdfCosNumber(pageList.Length);
				}
				// If the new item page container is not in the collection and collection is not empty,
				// then add it to the collection.
				else
				{
					// By this point the page is already in the managed list at index, so
					// InsertPageContainer can find its neighbours through this[].
					InsertPageContainer(index, newItem.CosDictionary);
				}

				// Add new item to current document.
				newItem.Document = document_;

				// Add new fields to current document.
				for (int i = 0; i < newItem.Fields.Count; i++)
				{
					// Find the field with the same name in current document.
					PdfField field = document_.Form.Fields[newItem.Fields[i].Name];

					// Remove new field from the old collection.
					document_.Form.Fields.ExtractDisk(newItem.Fields[i]);

					// When the current document already has a field with this name, that field is
					// put into slot i of the page's field list in place of the incoming one.
					if (field != null)
					{
						newItem.Fields.EnableMenu(newItem.Fields[i]);

						// Replace old field with new one.
						newItem.Fields.NavigateRegistry(i, field);
					}
				}

				// Move optional content groups to current document.
				if (newItem.OptionalContentGroups.Count > 0)
				{
					// Create optional content properties, if it's missing.
					if (document_.OptionalContentProperties == null)
					{
						document_.OptionalContentProperties = new PdfOptionalContentProperties();
					}

					for (int i = 0; i < newItem.OptionalContentGroups.Count; i++)
					{
						PdfOptionalContentSet optionalContentSet = newItem.OptionalContentGroups[i] as PdfOptionalContentSet;

						if (optionalContentSet != null)
						{
							for (int j = 0; j < optionalContentSet.OptionalContentGroups.Count; j++)
							{
								// Groups nested in a set are added only when they are new. No page
								// slot is passed, so a duplicate is left as it is.
								MergeOptionalContentGroup(optionalContentSet.OptionalContentGroups[j] as PdfOptionalContentGroup, null, -1);
							}
						}
						else
						{
							// A directly listed group passes its page and slot, so a duplicate can
							// be swapped for the document's existing group in place.
							MergeOptionalContentGroup(newItem.OptionalContentGroups[i] as PdfOptionalContentGroup, newItem, i);
						}
					}
				}
			}
		}

		/// <summary>
		/// Matches groups by the object returned from NavigateMenuItem rather than by name. An
		/// unknown group is added to the document. A known one replaces currentPage's entry at
		/// currentPageIndex, but only when a page is given.
		/// </summary>
		private void MergeOptionalContentGroup(PdfOptionalContentGroup optionalContentGroup, PdfPage currentPage, int currentPageIndex)
		{
			// If optional content group already exists.
			PdfOptionalContentGroup existingItem = document_.OptionalContentProperties.EnableMenu.GetOptionalContentGroupForCosObject(optionalContentGroup.NavigateMenuItem);

			// Add new optional content group.
			if (existingItem == null)
			{
				document_.OptionalContentProperties.EnableMenu.Add(optionalContentGroup);
			}
			// Use existing optional content group.
			else if (currentPage != null)
			{
				// Replace old optional content group with new one.
				currentPage.OptionalContentGroups.OrderMenuItem = true;
				currentPage.OptionalContentGroups[currentPageIndex] = existingItem;
				currentPage.OptionalContentGroups.OrderMenuItem = false;
			}
		}

		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The object to insert in the collection.</param>
		protected override void SetItem(int index, PdfPage newItem)
		{
			// New item should not belong to another document.
			if (newItem.Document != null)
			{
				throw new InvalidOperationException("PDF page is already associated with another PDF document.");
			}

			// The container takes the old page's place in the old page's parent Kids, so the
			// tree shape and every Count stay the same.
			PdfPage oldItem = this[index];

			base.SetItem(index, newItem);

			PdfCosDictionary parentContainer = oldItem.ContentStreamContainer[PdfNames.Parent] as PdfCosDictionary;
			PdfCosArray pageList = parentContainer[PdfNames.Kids] as PdfCosArray;
			pageList[pageList.IndexOf(oldItem.ContentStreamContainer)] = newItem.ContentStreamContainer;
			newItem.ContentStreamContainer[PdfNames.Parent] = parentContainer;

			newItem.Document = document_;
		}

		/// <summary>
		/// Removes item at the specified index.
		/// </summary>
		/// <param name="index">Index of item to remove.</param>
		protected override void RemoveItem(int index)
		{
			PdfPage page = this[index];

			// Remove all fields.
			page.Fields.Clear();

			// Unlink page from document.
			page.Document = null;

			base.RemoveItem(index);

			// The tree is updated after the managed list, and outline destinations that pointed at
			// the removed page are cleared so they do not point at a detached page.
			RemovePageContainer(page);

			ClearOutlineDestinations(document_.Outline, page);
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			foreach (PdfPage page in this)
			{
				// Unlink page from document.
				page.Document = null;
			}

			base.ClearItems();

			PdfCosArray pageList = rootContainer_[PdfNames.Kids] as PdfCosArray;
			// Only the root Kids is emptied. Any intermediate Pages nodes are dropped together
			// with it, and the root Count goes back to 0.
			pageList.Clear();

			rootContainer_[PdfNames.Count] = new PdfCosNumber(0.0);
		}

		// Returns page index.
		internal int OrderMenuItem(PdfCosDictionary pageContainer)
		{
			// Linear search by reference equality. Returns -1 when no page in the collection has
			// this container.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].ContentStreamContainer == pageContainer)
				{
					return i;
				}
			}

			return -1;
		}

		#region Public members

		/// <summary>
		/// Adds new page to the end of PDF document using <see cref="PdfPageSize.Letter"/> PDF page size.
		/// </summary>
		/// <returns>Newly added PDF page.</returns>
		public PdfPage Add()
		{
			return Add(PdfPageSize.Letter);
		}

		/// <summary>
		/// Adds new page to the end of PDF document using specified size.
		/// </summary>
		/// <param name="pageSize"><see cref="PdfPageSize"/> that determines size for new PDF page.</param>
		/// <returns>Newly added PDF page.</returns>
		public PdfPage Add(PdfPageSize pageSize)
		{
			PdfPage page = new PdfPage(pageSize);

			Add(page);

			return page;
		}

		/// <summary>
		/// Moves the specified page to a new location in the collection.
		/// </summary>
		/// <param name="page">The <see cref="PdfPage"/> to move.</param>
		/// <param name="newIndex">The zero-based index specifying the new location of the <see cref="PdfPage"/>.</param>
		public void MovePage(PdfPage page, int newIndex)
		{
			// Index of the page to move.
			int oldIndex = IndexOf(page);

			if (oldIndex == -1)
			{
				throw new ArgumentException("PDF page is not in this collection.");
			}

			// newIndex may equal Count, which means after the last page.
			if (newIndex < 0 || newIndex >= Count + 1)
			{
				throw new ArgumentOutOfRangeException("newIndex is not a valid index in the collection.");
			}

			if (oldIndex == newIndex)
			{
				return;
			}

			// When sorting downwards for two pages, the new index should correspond to that of the second page.
			if (newIndex > oldIndex)
			{
				// newIndex is read as "before the page now at newIndex". Example: with A B C D E,
				// moving B from 1 to 3 gives 2. After B is removed, the list is A C D E, and
				// inserting at 2 gives A C B D E, so B lands before D.
				newIndex--;
			}

			// Replace the page at newIndex.
			base.RemoveItem(oldIndex);
			base.InsertItem(newIndex, page);

			// Replace page container.
			RemovePageContainer(page);

			// The managed list is reordered first, so the neighbour lookup in InsertPageContainer
			// sees the final order.
			InsertPageContainer(newIndex, page.ContentStreamContainer);
		}

		/// <summary>
		/// Moves specified pages to a new location in the collection.
		/// </summary>
		/// <param name="pages">Collection of <see cref="PdfPage"/> to move.</param>
		/// <param name="newIndex">The zero-based index specifying the new location of the whole page set.</param>
		public void MovePages(IEnumerable<PdfPage> pages, int newIndex)
		{
			if (newIndex < 0 || newIndex >= Count + 1)
			{
				throw new ArgumentOutOfRangeException("newIndex is not a valid index in the collection.");
			}

			// Check if the target index is pointing to the end of the collection.
			bool targetNavigateDisk = newIndex == this.Count;

			// pages is enumerated several times, so it must yield the same pages in the same order
			// each time.
			if (targetNavigateDisk)
			{
				// First remove all page that we are going to move and record a new longest possible index for the whole range.
				foreach (var page in pages)
				{
					RemovePageContainer(page);
					base.RemoveItem(IndexOf(page));
				}

				// Then add them to the end of the list.
				foreach (var page in pages)
				{
					if (Count == 0)
					{
						PdfCosArray rootKids = rootContainer_[PdfNames.Kids] as PdfCosArray;
						rootKids.Add(page.ContentStreamContainer);
						page.ContentStreamContainer[PdfNames.Parent] = rootContainer_;
						rootContainer_[PdfNames.Count] = new PdfCosNumber(rootKids.Length);
					}
					else
					{
						InsertPageContainer(Count, page.ContentStreamContainer);
					}
					base.InsertItem(Count, page);
				}
			}
			else
			{
				// First check that all pages that we are going to insert are in a collection.
				foreach (var page in pages)
				{
					int oldIndex = IndexOf(page);
					if (oldIndex == -1)
					{
						throw new ArgumentException("PDF page is not in this collection.");
					}
				}
				// Get the page at given index that we are going to use as a stopping point and an index for it.
				PdfPage indexPage = this[newIndex];

				// Check that target index is not one of the pages that we are inserting.
				foreach (var page in pages)
				{
					if (page == indexPage)
					{
						// If the anchor page is one of the moved pages, the call returns without
						// changing anything.
						return;
					}
				}

				// First remove all page that we are going to move and record a new longest possible index for the whole range.
				foreach (var page in pages)
				{
					RemovePageContainer(page);
					base.RemoveItem(IndexOf(page));
				}
				// The anchor's index is looked up again because removing pages before it shifts it
				// down.
				newIndex = IndexOf(indexPage);

				// Then insert them before the stopping page.
				foreach (var page in pages)
				{
					base.InsertItem(newIndex, page);
					InsertPageContainer(newIndex, page.ContentStreamContainer);
					newIndex++;
				}
			}
		}
		#endregion

		#region Implementation

		/// <summary>
		/// Adds the object to collection after the specified index.
		/// </summary>
		/// <param name="index">Index to add the specified object after.</param>
		/// <param name="value">Object to add.</param>
		private void InsertPageContainer(int index, PdfCosDictionary value)
		{
			// Neighbouring page.
			PdfPage prev = null;

			// Coefficient.
			int coeff = 1;

			// If index is not the first one, use the previous page.
			if (index > 0)
			{
				// index > 0 places the container directly after the previous page in that page's
				// parent Kids.
				prev = this[index - 1];
				coeff = 1;
			}
			// Otherwise use the next page.
			else
			{
				// At index 0 the page now at index 1 is the anchor. Its position 0 in its parent
				// resolves to coeff 0, which places the container ahead of it.
				prev = this[index + 1];
				coeff = -1;
			}

			// Page container parent.
			PdfCosDictionary parentContainer = prev.CosDictionary[PdfNames.Parent] as PdfCosDictionary;

			if (parentContainer != null)
			{
				// List of page containers.
				PdfCosArray pageList = parentContainer[PdfNames.Kids] as PdfCosArray;

				if (pageList != null)
				{
					// Index of page to add the new one after.
					int prevIndex = pageList.IndexOf(prev.CosDictionary);

					// Special case.
					if (prevIndex == 0 && coeff == -1)
					{
						coeff = 0;
					}

					// Insert the specified value.
					pageList.Insert(prevIndex + coeff, value);

					// Change the parent.
					value[PdfNames.Parent] = parentContainer;
				}
			}

			// Every ancestor's Count is the number of leaf pages below it, so each one up to the
			// root is raised by one.
			while (parentContainer != null)
			{
				// Move up the page container hierarchy.
				PdfCosNumber pageCount = parentContainer[PdfNames.Count] as PdfCosNumber;

				if (pageCount != null)
				{
					parentContainer[PdfNames.Count] = new PdfCosNumber(pageCount.Value + 1);
				}

				parentContainer = parentContainer[PdfNames.Parent] as PdfCosDictionary;
			}
		}

		/// <summary>
		/// Removes the specified item from collection.
		/// </summary>
		/// <param name="page">PDF page to remove.</param>
		private void RemovePageContainer(PdfPage page)
		{
			// Item being removed (Page or Pages).
			PdfCosDictionary itemToRemove = null;

			// First parent.
			PdfCosDictionary itemToUpdate = page.CosDictionary;

			// Page container parent.
			PdfCosDictionary parentContainer = itemToUpdate[PdfNames.Parent] as PdfCosDictionary;

			// Walks from the page up to the root, decrementing each Count. When a node's Count
			// reaches 0, that node becomes the item removed from its own parent on the next step,
			// so empty branches are pruned. The root has no parent, so it stays even at 0.
			while (parentContainer != null)
			{
				itemToRemove = null;

				// Decrement page count.
				PdfCosNumber pageCount = parentContainer[PdfNames.Count] as PdfCosNumber;

				if (pageCount != null)
				{
					// Page count.
					double newPageCount = pageCount.Value - 1;

					// Set new value.
					parentContainer[PdfNames.Count] = new PdfCosNumber(newPageCount);

					// Set flag to remove the parent container.
					itemToRemove = newPageCount == 0 ? parentContainer : null;
				}

				// Get the page list.
				PdfCosArray pageList = parentContainer[PdfNames.Kids] as PdfCosArray;

				// Remove the page container.
				if (pageList != null
					&& itemToUpdate != null)
				{
					pageList.Remove(itemToUpdate);

					// Unlink the page container from its parent.
					itemToUpdate[PdfNames.Parent] = null;
				}

				// Move up the page container hierarchy.
				itemToUpdate = itemToRemove;
				parentContainer = parentContainer[PdfNames.Parent] as PdfCosDictionary;
			}
		}

		/// <summary>
		/// Fixes outline item page indexes.
		/// </summary>
		/// <param name="outline">Document outline.</param>
		/// <param name="page">Removed page.</param>
		private void ClearOutlineDestinations(PdfOutlineItemCollection outline, PdfPage page)
		{
			// Only top-level outline items are scanned. A GoTo action's destination takes
			// precedence over the item's own Destination.
			for (int i = 0; i < outline.Count; i++)
			{
				PdfPageDirectDestination pageDestination = null;
				PdfGoToAction goToAction = outline[i].Action as PdfGoToAction;

				if (goToAction != null)
				{
					pageDestination = goToAction.Destination as PdfPageDirectDestination;
				}
				else
				{
					pageDestination = outline[i].Destination as PdfPageDirectDestination;
				}

				if (pageDestination != null)
				{
					if (pageDestination.Page == page)
					{
						pageDestination.Page = null;
					}
				}
			}
		}

		/// <summary>
		/// Converts list to tree.
		/// </summary>
		public void ConvertListToTree()
		{
			// Kids.
			PdfCosArray pageList = rootContainer_[PdfNames.Kids] as PdfCosArray;

			// More than 100 kids gets recursive ten-way splitting. Otherwise the kids are only
			// grouped in tens.
			if (pageList.Length > 100)
			{
				BuildBalancedTree(pageList, rootContainer_);
			}
			else
			{
				BuildFlatTree(pageList, rootContainer_);
			}
		}

		/// <summary>
		/// Converts list to tree.
		/// </summary>
		/// <param name="pageList">List of pages.</param>
		/// <param name="container">Container.</param>
		private void BuildBalancedTree(PdfCosArray pageList, PdfCosDictionary container)
		{
			PdfCosArray trees = new PdfCosArray();

			const int N = 10;

			int pageCount = pageList.Length;

			// The list holds more than 100 entries here, so pageChunk is at least 10. Example:
			// 1234 pages gives nine groups of 123 and a last group of 123 + 4 = 127. Each of those
			// is over 100, so it is split again.
			int pageChunk = pageCount / N;

			// Create the tree.
			int[] treeKids = new int[N];

			for (int i = 0; i < N; i++)
			{
				treeKids[i] = pageChunk;
			}

			treeKids[N - 1] += pageCount - (pageChunk * N);

			// Fill the tree.
			int href = 0;

			for (int i = 0; i < N; i++)
			{
				// Create container.
				PdfCosDictionaryContainer pages = new PdfCosDictionaryContainer();

				pages[PdfNames.Type] = PdfNames.Pages;
				pages[PdfNames.Count] = new PdfCosNumber(treeKids[i]);

				PdfCosArray pageKids = new PdfCosArray();

				pages[PdfNames.Kids] = pageKids;
				pages[PdfNames.Parent] = container;

				// href is the start of group i in the original list, so consecutive groups keep
				// page order.
				for (int j = href; j < href + treeKids[i]; j++)
				{
					PdfCosDictionary page = pageList[j] as PdfCosDictionary;

					if (page != null)
					{
						pageKids.Add(page);
						page[PdfNames.Parent] = pages;
					}
				}

				trees.Add(pages);

				// Go deeper, to next tree layer.
				if (pageKids.Length > 100)
				{
					BuildBalancedTree(pageKids, pages as PdfCosDictionary);
				}
				else
				{
					BuildFlatTree(pageKids, pages as PdfCosDictionary);
				}

				href += treeKids[i];
			}

			// Add Trees to Root.
			pageList.Clear();

			// The original array is reused, so the container's Kids now holds only the new
			// intermediate nodes.
			pageList.AddRange(trees);
		}

		/// <summary>
		/// Converts list to tree.
		/// </summary>
		private void BuildFlatTree(PdfCosArray pageList, PdfCosDictionary container)
		{
			PdfCosArray trees = new PdfCosArray();

			const int N = 10;

			int pageCount = pageList.Length;

			int href = 0;

			while (pageCount > 0)
			{
				// Groups of at most 10 are made in page order. Example: 23 pages gives groups of
				// 10, 10 and 3. An empty list produces no groups.
				int currentKids = Math.Min(pageCount, N);

				PdfCosDictionaryContainer pages = new PdfCosDictionaryContainer();

				pages[PdfNames.Type] = PdfNames.Pages;
				pages[PdfNames.Count] = new PdfCosNumber(currentKids);

				PdfCosArray pageKids = new PdfCosArray();

				pages[PdfNames.Kids] = pageKids;
				pages[PdfNames.Parent] = container;

				for (int j = href; j < href + currentKids; j++)
				{
					PdfCosDictionary page = pageList[j] as PdfCosDictionary;

					if (page != null)
					{
						pageKids.Add(page);
						page[PdfNames.Parent] = pages;
					}
				}

				trees.Add(pages);

				pageCount -= currentKids;
				href += currentKids;
			}

			// Add Trees to Root.
			pageList.Clear();

			pageList.AddRange(trees);
		}
		#endregion
	}
}
