using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Destinations;
using MivaFen.Forms;
using MivaFen.Graphics.OptionalContent;

namespace MivaFen
{
	/// <summary>
	/// Represents a collection of pages in a PDF document.
	/// </summary>
	public class PdfPageCollection : Collection<PdfPage>
	{
		private PdfFixedDocument _document;

		private PdfCosDictionaryContainer _root;

		/// <summary>
		/// Builds the collection from the document's page dictionaries. Runs once per document, so
		/// the existing pages are added with base.InsertItem and skip the page-tree edits done in
		/// InsertItem.
		/// </summary>
		internal PdfPageCollection(PdfFixedDocument document, bool loadMode, bool colorInitialized, bool reasonHeader)
		{
			this._document = document;

			this._root = this._document.RemoveDomain.UncheckAssembly[PdfNames.Pages] as PdfCosDictionaryContainer;

			int count = 0;

			unchecked
			{
				// The page count starts from the root's /Count entry, defaulting to 0. Any
				// non-null CleanServer then replaces it with the length of its NavigateNode list.
				count = this._root.HideIcon("/Count", 0);

				PdfCosArray kids = this._root[PdfNames.Kids] as PdfCosArray;

				// A root with no /Kids array is given an empty one and /Count 0, so later inserts
				// always find a kids array.
				if (kids == null)
				{
					// Page tree is empty, initialize.

					kids = new PdfCosArray();
					this._root[PdfNames.Kids] = kids;
					this._root[PdfNames.Count] = new PdfCosNumber(0);
				}

				if (document.RemoveDomain.CleanServer != null)
				{
					count = document.RemoveDomain.CleanServer.NavigateNode.Count;
				}

				// A non-zero count with a null CleanServer fails on the first pass of this loop.
				for (int i = 0; i < count; i++)
				{
					PdfPage page = new PdfPage(document.RemoveDomain.CleanServer.NavigateNode[i], loadMode ? PdfPageLoadMode.MutableContentAndResources : PdfPageLoadMode.Delayed, colorInitialized, reasonHeader);

					page.Document = document;
					page.ContentStreamContainer.IncreaseAssistant = false;

					base.InsertItem(i, page);
				}
			}
		}

		protected override void InsertItem(int index, PdfPage newItem)
		{
			if (newItem.Document != null)
			{
				throw new InvalidOperationException("Page already belongs to a document.");
			}

			PdfCosArray kids = this._root[PdfNames.Kids] as PdfCosArray;

			// A page whose container is already among the root's direct kids is ignored without an
			// error, and it is not added to the list either.
			if (kids.IndexOf(newItem.ContentStreamContainer) == -1)
			{
				base.InsertItem(index, newItem);

				// Only an empty root takes the page directly. Otherwise the page is placed next to
				// an existing neighbour by InsertIntoPageTree, and that step relies on
				// base.InsertItem having run first.
				if (kids.Length == 0)
				{
					// Collection was empty.

					kids.Insert(index, newItem.ContentStreamContainer);

					newItem.ContentStreamContainer[PdfNames.Parent] = this._root;
					this._root[PdfNames.Count] = new PdfCosNumber(kids.Length);
				}
				else
				{
					// Insersion of a page requires a bit more effort than simple ArrayList.insert(). It is basically the removal of a page except form bottom to top.

					this.InsertIntoPageTree(index, newItem.CosDictionary);
				}

				newItem.Document = this._document;

				// A field whose name already exists in the document form is replaced on this page
				// by the shared field, so both pages refer to one field object.
				for (int i = 0; i < newItem.Fields.Count; i++)
				{
					PdfField sharedField = this._document.Form.Fields[newItem.Fields[i].Name];

					this._document.Form.Fields.RebuildActivity(newItem.Fields[i]);

					if (sharedField != null)
					{
						newItem.Fields.RegisterView(newItem.Fields[i]);
						newItem.Fields.Allocate(i, sharedField);
					}
				}

				if (newItem.OptionalContentGroups.Count > 0)
				{
					if (this._document.OptionalContentProperties == null)
					{
						this._document.OptionalContentProperties = new PdfOptionalContentProperties();
					}

					// Groups inside an optional content set are only registered with the document.
					// Only a plain group on the page itself is swapped for an already registered
					// group at its own index.
					for (int i = 0; i < newItem.OptionalContentGroups.Count; i++)
					{
						PdfOptionalContentSet ocmd = newItem.OptionalContentGroups[i] as PdfOptionalContentSet;

						if (ocmd != null)
						{
							for (int j = 0; j < ocmd.OptionalContentGroups.Count; j++)
							{
								ProcessOptionalContentGroup(ocmd.OptionalContentGroups[j] as PdfOptionalContentGroup, null, -1);
							}
						}
						else
						{
							ProcessOptionalContentGroup(newItem.OptionalContentGroups[i] as PdfOptionalContentGroup, newItem, i);
						}
					}
				}
			}
		}

		private void ProcessOptionalContentGroup(PdfOptionalContentGroup ocg, PdfPage page, int index)
		{
			PdfOptionalContentGroup sharedOcg = this._document.OptionalContentProperties.RegisterView.GetOptionalContentGroupForCosObject(ocg.EnableClient);

			if (sharedOcg == null)
			{
				this._document.OptionalContentProperties.RegisterView.Add(ocg);
			}
			else
			{
				if (page != null)
				{
					// CloseConnection is raised only around the swap of the group and lowered
					// right after.
					page.OptionalContentGroups.CloseConnection = true;
					page.OptionalContentGroups[index] = sharedOcg;
					page.OptionalContentGroups.CloseConnection = false;
				}
			}
		}

		protected override void SetItem(int index, PdfPage newItem)
		{
			if (newItem.Document != null)
			{
				throw new InvalidOperationException("Page already belongs to a document.");
			}

			PdfPage oldItem = this[index];

			base.SetItem(index, newItem);


			// Setting a page replaces the old page's entry in its own parent's /Kids, so this
			// works for a flat tree and for a tree made by ConvertListToTree.
			PdfCosDictionary parent = oldItem.ContentStreamContainer[PdfNames.Parent] as PdfCosDictionary;
			PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;

			kids[kids.IndexOf(oldItem.ContentStreamContainer)] = newItem.ContentStreamContainer;
			newItem.ContentStreamContainer[PdfNames.Parent] = parent;
			this._root[PdfNames.Count] = new PdfCosNumber(base.Count);

			newItem.Document = this._document;
		}

		protected override void RemoveItem(int index)
		{
			// Pages with a null Graphics are refused, and the message reports them as already
			// saved.
			if (this[index].Graphics == null)
			{
				throw new InvalidOperationException("Page cannot be removed because it has been saved.");
			}

			this[index].Fields.Clear();
			this[index].Document = null;

			// The page is taken after Document is cleared, so the same object is later removed
			// from the tree and from the outline.
			PdfPage page = this[index];

			base.RemoveItem(index);

			this.RemoveFromPageTree(page);
			this.ClearOutlineDestinations(this._document.Outline, page);
		}

		protected override void ClearItems()
		{
			for (int i = 0; i < base.Count; i++)
			{
				this[i].Document = null;
			}

			base.ClearItems();

			(this._root[PdfNames.Kids] as PdfCosArray).Clear();
			this._root[PdfNames.Count] = new PdfCosNumber(0);
		}

		internal int ToggleView(PdfCosDictionary dictionary)
		{
			for (int i = 0; i < base.Count; i++)
			{
				if (this[i].ContentStreamContainer == dictionary)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Adds a page to the end of the pages collection.
		/// </summary>
		public PdfPage Add()
		{
			return Add(PdfPageSize.Letter);
		}

		/// <summary>
		/// Adds a page to the end of the pages collection.
		/// </summary>
		/// <param name="pageSize">The predefined size of a new page.</param>
		/// <returns>The page that has been added to the pages collection.</returns>
		public PdfPage Add(PdfPageSize pageSize)
		{
			PdfPage page = new PdfPage(pageSize);
			base.Add(page);
			return page;
		}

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
			this.InsertIntoPageTree(newIndex, page.ContentStreamContainer);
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
						PdfCosArray kids = this._root[PdfNames.Kids] as PdfCosArray;

						kids.Add(page.ContentStreamContainer);
						page.ContentStreamContainer[PdfNames.Parent] = this._root;
						this._root[PdfNames.Count] = new PdfCosNumber(kids.Length);
					}
					else
					{
						this.InsertIntoPageTree(base.Count, page.ContentStreamContainer);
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
					this.InsertIntoPageTree(newIndex, page.ContentStreamContainer);
					newIndex++;
				}
			}
		}

		/// <summary>
		/// Basically the removal of a page except from bottom to top.
		/// </summary>
		/// <param name="index">Index of the item.</param>
		/// <param name="dictionary">The dictionary that represents the item.</param>
		private void InsertIntoPageTree(int index, PdfCosDictionary dictionary)
		{
			// Looks at the page before index, or after it when index is 0. The new dictionary then
			// becomes that neighbour's sibling in the same parent. Every /Count up to the root
			// goes up by 1. The neighbour must already be in the list, so the collection needs at
			// least two entries at this point.
			PdfPage currentPage = null;
			int iDifference = 1;

			unchecked
			{
				if (index > 0)
				{
					currentPage = this[index - 1];
					iDifference = 1;
				}
				else
				{
					currentPage = this[index + 1];
					iDifference = -1;
				}

				PdfCosDictionary currentParent = currentPage.CosDictionary[PdfNames.Parent] as PdfCosDictionary;

				if (currentParent != null)
				{
					PdfCosArray parentKids = currentParent[PdfNames.Kids] as PdfCosArray;

					if (parentKids != null)
					{
						int iCurrent = parentKids.IndexOf(currentPage.CosDictionary);

						// When inserting before a page that is first in its parent, the new page
						// goes in at position 0 rather than -1.
						if (iCurrent == 0 && iDifference == -1)
						{
							iDifference = 0;
						}

						parentKids.Insert(iCurrent + iDifference, dictionary);
						dictionary[PdfNames.Parent] = currentParent;
					}

					while (currentParent != null)
					{
						PdfCosNumber count = currentParent[PdfNames.Count] as PdfCosNumber;

						if (count != null)
						{
							currentParent[PdfNames.Count] = new PdfCosNumber(count.Value + 1);
						}

						currentParent = currentParent[PdfNames.Parent] as PdfCosDictionary;
					}
				}
			}
		}

		private void RemoveFromPageTree(PdfPage page)
		{
			// Walks up from the page, lowering /Count on each ancestor. An intermediate node whose
			// count drops to 0 is then removed from its own parent's kids on the next step, so
			// empty branches are removed.
			PdfCosDictionary hidden = null;
			PdfCosDictionary dictionary = page.CosDictionary;
			PdfCosDictionary currentParent = dictionary[PdfNames.Parent] as PdfCosDictionary;

			while (currentParent != null)
			{
				hidden = null;

				PdfCosNumber count = currentParent[PdfNames.Count] as PdfCosNumber;

				if (count != null)
				{
					double newCount = count.Value - 1;
					currentParent[PdfNames.Count] = new PdfCosNumber(newCount);
					hidden = newCount == 0 ? currentParent : null;
				}

				PdfCosArray kids = currentParent[PdfNames.Kids] as PdfCosArray;

				if (kids != null && dictionary != null)
				{
					kids.Remove(dictionary);
					dictionary[PdfNames.Parent] = null;
				}

				dictionary = hidden;
				currentParent = currentParent[PdfNames.Parent] as PdfCosDictionary;
			}
		}

		// Clears the direct page destinations of the outline items that point to a removed page.

		private void ClearOutlineDestinations(PdfOutlineItemCollection collection, PdfPage page)
		{
			// Only top-level outline items are checked here, because child collections are not
			// visited.
			for (int i = 0; i < collection.Count; i++)
			{
				PdfPageDirectDestination pageDirectDestination = null;

				PdfGoToAction actionPageDirectDestination = collection[i].Action as PdfGoToAction;

				if (actionPageDirectDestination != null)
				{
					pageDirectDestination = actionPageDirectDestination.Destination as PdfPageDirectDestination;
				}
				else
				{
					pageDirectDestination = collection[i].Destination as PdfPageDirectDestination;
				}

				if (pageDirectDestination != null)
				{
					if (pageDirectDestination.Page == page)
					{
						pageDirectDestination.Page = null;
					}
				}
			}
		}

		/// <summary>
		/// Converts flat structure of the page tree into a tree structure.
		/// </summary>
		public void ConvertListToTree()
		{
			PdfCosArray kids = this._root[PdfNames.Kids] as PdfCosArray;

			// More than 100 direct kids are split into 10 sections. Fewer are grouped into leaves
			// of 10 directly under the root.
			if (kids.Length > 100)
			{
				ConvertListToTree(kids, this._root);
			}
			else
			{
				ConvertListLeafToTree(kids, this._root);
			}
		}

		/// <summary>
		/// Converts a specified array of kids into multiple levels of intermediate nodes.
		/// </summary>
		/// <param name="kids">An array of kids to be converted.</param>
		/// <param name="parent">A dictionary that is the parent of a specified array of kids.</param>
		private void ConvertListToTree(PdfCosArray kids, PdfCosDictionary parent)
		{
			// Splits kids into 10 nodes of equal size, and the last one takes the remainder. For
			// example, 253 kids give nine nodes of 25 and one of 28. A node that still holds more
			// than 100 kids is split again.
			PdfCosArray convertedKids = new PdfCosArray();

			int numberOfSections = 10;

			int arraySize = kids.Length;
			int numberOfArrays = arraySize / numberOfSections;

			int[] arraySizes = new int[numberOfSections];

			for (int i = 0; i < numberOfSections; i++)
			{
				arraySizes[i] = numberOfArrays;
			}

			// Last array might need to be larger.

			arraySizes[numberOfSections - 1] = numberOfArrays + (arraySize - numberOfArrays * numberOfSections);

			int lastArraySize = 0;
			for (int i = 0; i < numberOfSections; i++)
			{
				PdfCosDictionaryContainer root = new PdfCosDictionaryContainer();

				root[PdfNames.Type] = PdfNames.Pages;
				root[PdfNames.Count] = new PdfCosNumber(arraySizes[i]);

				PdfCosArray rootKids = new PdfCosArray();

				root[PdfNames.Kids] = rootKids;
				root[PdfNames.Parent] = parent;

				for (int j = lastArraySize; j < lastArraySize + arraySizes[i]; j++)
				{
					PdfCosDictionary kid = kids[j] as PdfCosDictionary;

					// Entries that are not dictionaries are skipped, but /Count still includes
					// them.
					if (kid != null)
					{
						rootKids.Add(kid);
						kid[PdfNames.Parent] = root;
					}
				}

				convertedKids.Add(root);

				if (rootKids.Length > 100)
				{
					ConvertListToTree(rootKids, root);
				}
				else
				{
					ConvertListLeafToTree(rootKids, root);
				}

				lastArraySize += arraySizes[i];
			}

			kids.Clear();
			kids.AddRange(convertedKids);
		}

		/// <summary>
		/// Converts a specified array of the intermediate nodes' kids into a set of leams.
		/// </summary>
		/// <param name="kids">An array of kids to be converted.</param>
		/// <param name="parent">A dictionary that is the parent of a specified array of kids.</param>
		private void ConvertListLeafToTree(PdfCosArray kids, PdfCosDictionary parent)
		{
			PdfCosArray convertedKids = new PdfCosArray();

			// Groups kids in runs of 10, and the last run is shorter. For example, 23 kids give
			// runs of 10, 10 and 3. Zero kids leave the array empty.
			int leafSize = 10;

			int arraySize = kids.Length;

			int startIndex = 0;

			while (arraySize > 0)
			{
				int currentLeafSize = Math.Min(arraySize, leafSize);

				PdfCosDictionaryContainer root = new PdfCosDictionaryContainer();

				root[PdfNames.Type] = PdfNames.Pages;
				root[PdfNames.Count] = new PdfCosNumber(currentLeafSize);

				PdfCosArray rootKids = new PdfCosArray();
				root[PdfNames.Kids] = rootKids;
				root[PdfNames.Parent] = parent;

				for (int j = startIndex; j < startIndex + currentLeafSize; j++)
				{
					PdfCosDictionary kid = kids[j] as PdfCosDictionary;

					if (kid != null)
					{
						rootKids.Add(kid);
						kid[PdfNames.Parent] = root;
					}
				}

				convertedKids.Add(root);

				arraySize -= currentLeafSize;
				startIndex += currentLeafSize;
			}

			kids.Clear();
			kids.AddRange(convertedKids);
		}
	}
}
