/*
 * Keeps a list of page objects in step with the PDF page tree under the document's Pages
 * dictionary. The constructor loads existing pages straight into the list. Later inserts,
 * replacements, removals and moves edit both the list and the tree, fixing Parent links and the
 * Count entries up the ancestor chain. InsertIntoPageTree finds a page's place from a neighbour in
 * the list, so each caller puts the page into the list first. ConvertListToTree regroups the
 * root's Kids under new intermediate Pages nodes.
 */
namespace MivaFen
{
	public class PdfPageCollection : System.Collections.ObjectModel.Collection<PdfPage>
	{
		private PdfFixedDocument document;

		private MivaFen.Core.Cos.PdfCosDictionaryContainer pagesDictionary;

		internal PdfPageCollection(PdfFixedDocument document, bool specialLoadMode, bool firstLoadOption, bool secondLoadOption)
		{
			this.document = document;
			pagesDictionary = document.DisableSelection.EditDatabase[MivaFen.Core.PdfNames.Pages] as MivaFen.Core.Cos.PdfCosDictionaryContainer;
			int pageCount = pagesDictionary.SplitCommand(MivaFen.Win.ActivatorEditor.ConnectActivity(653), 0);
			MivaFen.Core.Cos.PdfCosArray kids = pagesDictionary[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
			// A document with no Kids array gets an empty one and Count 0, so later methods read
			// Kids without a null check.
			if (kids == null)
			{
				kids = new MivaFen.Core.Cos.PdfCosArray();
				pagesDictionary[MivaFen.Core.PdfNames.Kids] = (MivaFen.Core.Cos.PdfCosObject)kids;
				pagesDictionary[MivaFen.Core.PdfNames.Count] = (MivaFen.Core.Cos.PdfCosObject)new MivaFen.Core.Cos.PdfCosNumber(0.0);
			}
			// When FindSolution is present, its AddReference list replaces the page count read
			// from the Pages dictionary, and each page is built from the matching entry.
			if (document.DisableSelection.FindSolution != null)
			{
				pageCount = document.DisableSelection.FindSolution.AddReference.Count;
			}
			for (int i = 0; i < pageCount; i++)
			{
				PdfPage page = new PdfPage(document.DisableSelection.FindSolution.AddReference[i], specialLoadMode ? 3 : 0, firstLoadOption, secondLoadOption);
				page.Document = document;
				page.ContentStreamContainer.QuoteDeployment = false;
				// base.InsertItem bypasses this class's override, which would throw because
				// Document is already set and would insert the page into the tree a second time.
				base.InsertItem(i, page);
			}
		}

		/// <summary>
		/// Runs for Collection.Add and Insert. It throws when the page already belongs to a
		/// document, and does nothing when the page's container is already among the root's Kids.
		/// The page enters the list before the tree so that InsertIntoPageTree can find a neighbour
		/// by list position.
		/// </summary>
		protected override void InsertItem(int index, PdfPage newItem)
		{
			if (newItem.Document != null)
			{
				throw new System.InvalidOperationException(MivaFen.Win.ActivatorEditor.ConnectActivity(14311));
			}
			MivaFen.Core.Cos.PdfCosArray kids = pagesDictionary[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
			if (kids.IndexOf(newItem.ContentStreamContainer) == -1)
			{
				base.InsertItem(index, newItem);
				// An empty root has no neighbour to place the page beside, so the page becomes the
				// root's only kid and Count becomes 1.
				if (kids.Length == 0)
				{
					kids.Insert(index, newItem.ContentStreamContainer);
					newItem.ContentStreamContainer[MivaFen.Core.PdfNames.Parent] = (MivaFen.Core.Cos.PdfCosObject)pagesDictionary;
					pagesDictionary[MivaFen.Core.PdfNames.Count] = (MivaFen.Core.Cos.PdfCosObject)new MivaFen.Core.Cos.PdfCosNumber((double)kids.Length);
				}
				else
				{
					InsertIntoPageTree(index, newItem.CosDictionary);
				}
				newItem.Document = document;
				// DisconnectMemory detaches each page field from the document's form. When the
				// form already held a field with that name, GenerateToolbar receives the page's
				// field and SelectDisk receives index i with the existing form field.
				for (int i = 0; i < newItem.Fields.Count; i++)
				{
					MivaFen.Forms.PdfField field = document.Form.Fields[newItem.Fields[i].Name];
					document.Form.Fields.DisconnectMemory(newItem.Fields[i]);
					if (field != null)
					{
						newItem.Fields.GenerateToolbar(newItem.Fields[i]);
						newItem.Fields.SelectDisk(i, field);
					}
				}
				// Members of a set are registered with no page, so an existing match is only
				// skipped. A plain group also passes its page and index, so a match replaces it on
				// the page.
				if (newItem.OptionalContentGroups.Count > 0)
				{
					if (document.OptionalContentProperties == null)
					{
						document.OptionalContentProperties = new MivaFen.Graphics.OptionalContent.PdfOptionalContentProperties();
					}
					for (int j = 0; j < newItem.OptionalContentGroups.Count; j++)
					{
						MivaFen.Graphics.OptionalContent.PdfOptionalContentSet contentSet = newItem.OptionalContentGroups[j] as MivaFen.Graphics.OptionalContent.PdfOptionalContentSet;
						if (contentSet != null)
						{
							for (int k = 0; k < contentSet.OptionalContentGroups.Count; k++)
							{
								RegisterOptionalContentGroup(contentSet.OptionalContentGroups[k] as MivaFen.Graphics.OptionalContent.PdfOptionalContentGroup, null, -1);
							}
						}
						else
						{
							RegisterOptionalContentGroup(newItem.OptionalContentGroups[j] as MivaFen.Graphics.OptionalContent.PdfOptionalContentGroup, newItem, j);
						}
					}
				}
			}
		}

		/// <summary>
		/// Looks the group up by its RegisterClient object. An unknown group is added to the
		/// document. A known one, when a page is given, replaces the page's entry at groupIndex,
		/// with OrderDockingPane set true only around that assignment.
		/// </summary>
		private void RegisterOptionalContentGroup(MivaFen.Graphics.OptionalContent.PdfOptionalContentGroup group, PdfPage page, int groupIndex)
		{
			MivaFen.Graphics.OptionalContent.PdfOptionalContentGroup existingGroup = document.OptionalContentProperties.GenerateToolbar.GetOptionalContentGroupForCosObject(group.RegisterClient);
			if (existingGroup == null)
			{
				document.OptionalContentProperties.GenerateToolbar.Add(group);
			}
			else if (page != null)
			{
				page.OptionalContentGroups.OrderDockingPane = true;
				page.OptionalContentGroups[groupIndex] = (MivaFen.Graphics.OptionalContent.PdfOptionalContentBase)existingGroup;
				page.OptionalContentGroups.OrderDockingPane = false;
			}
		}

		/// <summary>
		/// Applies the same Document check as InsertItem. The new page takes the same position in
		/// the root Kids array and gets the root as Parent, and the root Count is reset to the Kids
		/// length.
		/// </summary>
		protected override void SetItem(int index, PdfPage newItem)
		{
			if (newItem.Document != null)
			{
				throw new System.InvalidOperationException(MivaFen.Win.ActivatorEditor.ConnectActivity(14311));
			}
			base.SetItem(index, newItem);
			MivaFen.Core.Cos.PdfCosArray kids = pagesDictionary[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
			kids[index] = newItem.ContentStreamContainer;
			newItem.ContentStreamContainer[MivaFen.Core.PdfNames.Parent] = (MivaFen.Core.Cos.PdfCosObject)pagesDictionary;
			pagesDictionary[MivaFen.Core.PdfNames.Count] = (MivaFen.Core.Cos.PdfCosObject)new MivaFen.Core.Cos.PdfCosNumber((double)kids.Length);
			newItem.Document = document;
		}

		/// <summary>
		/// Throws when the page has no Graphics. The page is detached and kept in item so that the
		/// tree and outline steps can use it after the list drops it.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			if (base[index].Graphics == null)
			{
				throw new System.InvalidOperationException(MivaFen.Win.ActivatorEditor.ConnectActivity(14382));
			}
			base[index].Fields.Clear();
			base[index].Document = null;
			PdfPage item = base[index];
			base.RemoveItem(index);
			RemoveFromPageTree(item);
			ClearOutlineDestinations(document.Outline, item);
		}

		/// <summary>
		/// Only the root node is reset; any intermediate nodes just lose their link from it.
		/// </summary>
		protected override void ClearItems()
		{
			for (int i = 0; i < base.Count; i++)
			{
				base[i].Document = null;
			}
			base.ClearItems();
			(pagesDictionary[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray).Clear();
			pagesDictionary[MivaFen.Core.PdfNames.Count] = (MivaFen.Core.Cos.PdfCosObject)new MivaFen.Core.Cos.PdfCosNumber(0.0);
		}

		/// <summary>
		/// Matches by reference identity and returns the list index, or -1.
		/// </summary>
		internal int OrderDockingPane(MivaFen.Core.Cos.PdfCosDictionary pageDictionary)
		{
			for (int i = 0; i < base.Count; i++)
			{
				if ((object)base[i].ContentStreamContainer == (object)pageDictionary)
				{
					return i;
				}
			}
			return -1;
		}

		public PdfPage Add()
		{
			return Add(PdfPageSize.Letter);
		}

		public PdfPage Add(PdfPageSize pageSize)
		{
			PdfPage page = new PdfPage(pageSize);
			base.Add(page);
			return page;
		}

		/// <summary>
		/// newIndex counts positions before the page is taken out, so values from 0 to Count are
		/// valid. With five pages, moving index 1 to 4 removes the page and inserts it at 3, just
		/// before the page that was at 4. The page is placed in the list before it is cut from the
		/// tree and reinserted.
		/// </summary>
		public void MovePage(PdfPage page, int newIndex)
		{
			int currentIndex = IndexOf(page);
			if (currentIndex == -1)
			{
				throw new System.ArgumentException(MivaFen.Win.ActivatorEditor.ConnectActivity(14481));
			}
			if (newIndex < 0 || newIndex >= base.Count + 1)
			{
				throw new System.ArgumentOutOfRangeException(MivaFen.Win.ActivatorEditor.ConnectActivity(14586));
			}
			if (currentIndex != newIndex)
			{
				if (newIndex > currentIndex)
				{
					newIndex--;
				}
				base.RemoveItem(currentIndex);
				base.InsertItem(newIndex, page);
				RemoveFromPageTree(page);
				InsertIntoPageTree(newIndex, page.ContentStreamContainer);
			}
		}

		/// <summary>
		/// pages is enumerated several times, so it must yield the same pages in the same order
		/// each time.
		/// </summary>
		public void MovePages(System.Collections.Generic.IEnumerable<PdfPage> pages, int newIndex)
		{
			if (newIndex < 0 || newIndex >= base.Count + 1)
			{
				throw new System.ArgumentOutOfRangeException(MivaFen.Win.ActivatorEditor.ConnectActivity(14586));
			}
			// To append, every page is removed and then added back at the end in enumeration
			// order. The first append into an empty list goes straight into the root Kids, because
			// InsertIntoPageTree needs a neighbour.
			if (newIndex == base.Count)
			{
				foreach (PdfPage page in pages)
				{
					RemoveFromPageTree(page);
					base.RemoveItem(IndexOf(page));
				}
				foreach (PdfPage page in pages)
				{
					base.InsertItem(base.Count, page);
					if (base.Count == 1)
					{
						MivaFen.Core.Cos.PdfCosArray rootKids = pagesDictionary[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
						rootKids.Insert(0, page.ContentStreamContainer);
						page.ContentStreamContainer[MivaFen.Core.PdfNames.Parent] = (MivaFen.Core.Cos.PdfCosObject)pagesDictionary;
						pagesDictionary[MivaFen.Core.PdfNames.Count] = (MivaFen.Core.Cos.PdfCosObject)new MivaFen.Core.Cos.PdfCosNumber((double)rootKids.Length);
					}
					else
					{
						InsertIntoPageTree(base.Count - 1, page.ContentStreamContainer);
					}
				}
				return;
			}
			foreach (PdfPage page in pages)
			{
				if (IndexOf(page) == -1)
				{
					throw new System.ArgumentException(MivaFen.Win.ActivatorEditor.ConnectActivity(14661));
				}
			}
			// The pages are moved before the page now at newIndex. If that page is one of them,
			// the call returns without changes.
			PdfPage targetPage = base[newIndex];
			foreach (PdfPage page in pages)
			{
				if ((object)page == (object)targetPage)
				{
					return;
				}
			}
			foreach (PdfPage page in pages)
			{
				RemoveFromPageTree(page);
				base.RemoveItem(IndexOf(page));
			}
			// Removals shift positions, so the target is looked up again. From A B C D E, moving B
			// and D to index 4 leaves A C E with E at 2, and the result is A C B D E.
			newIndex = IndexOf(targetPage);
			foreach (PdfPage page in pages)
			{
				base.InsertItem(newIndex, page);
				InsertIntoPageTree(newIndex, page.ContentStreamContainer);
				newIndex++;
			}
		}

		/// <summary>
		/// Inserts into the neighbour's own Kids array, which may belong to an intermediate node.
		/// For index &gt; 0 the new page goes right after the previous page. At index 0 it goes
		/// before the next page, and the offset becomes 0 when that page is first in its Kids.
		/// </summary>
		private void InsertIntoPageTree(int index, MivaFen.Core.Cos.PdfCosDictionary pageDictionary)
		{
			PdfPage neighbourPage = null;
			int offset = 1;
			if (index > 0)
			{
				neighbourPage = base[index - 1];
				offset = 1;
			}
			else
			{
				neighbourPage = base[index + 1];
				offset = -1;
			}
			MivaFen.Core.Cos.PdfCosDictionary parent = neighbourPage.CosDictionary[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
			if (parent != null)
			{
				MivaFen.Core.Cos.PdfCosArray kids = parent[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
				if (kids != null)
				{
					int neighbourIndex = kids.IndexOf(neighbourPage.CosDictionary);
					if (neighbourIndex == 0 && offset == -1)
					{
						offset = 0;
					}
					kids.Insert(neighbourIndex + offset, pageDictionary);
					pageDictionary[MivaFen.Core.PdfNames.Parent] = (MivaFen.Core.Cos.PdfCosObject)parent;
				}
				// Every ancestor up to the top gains one in Count, since Count covers all pages
				// below a node.
				while (parent != null)
				{
					MivaFen.Core.Cos.PdfCosNumber count = parent[MivaFen.Core.PdfNames.Count] as MivaFen.Core.Cos.PdfCosNumber;
					if (count != null)
					{
						parent[MivaFen.Core.PdfNames.Count] = (MivaFen.Core.Cos.PdfCosObject)new MivaFen.Core.Cos.PdfCosNumber(count.Value + 1.0);
					}
					parent = parent[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
				}
			}
		}

		/// <summary>
		/// Lowers Count on each ancestor by one and cuts the page from its parent's Kids, clearing
		/// its Parent. A node whose Count reaches 0 becomes the child cut at the next level up;
		/// otherwise child turns null and higher ancestors only get Count lowered. For example, a
		/// page alone in a leaf leaves the leaf at 0, so the leaf is also cut from the root.
		/// </summary>
		private void RemoveFromPageTree(PdfPage page)
		{
			MivaFen.Core.Cos.PdfCosDictionary emptyNode = null;
			MivaFen.Core.Cos.PdfCosDictionary child = page.CosDictionary;
			for (MivaFen.Core.Cos.PdfCosDictionary parent = child[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary; parent != null; parent = (parent[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary))
			{
				emptyNode = null;
				MivaFen.Core.Cos.PdfCosNumber count = parent[MivaFen.Core.PdfNames.Count] as MivaFen.Core.Cos.PdfCosNumber;
				if (count != null)
				{
					double newCount = count.Value - 1.0;
					parent[MivaFen.Core.PdfNames.Count] = (MivaFen.Core.Cos.PdfCosObject)new MivaFen.Core.Cos.PdfCosNumber(newCount);
					emptyNode = ((newCount == 0.0) ? parent : null);
				}
				MivaFen.Core.Cos.PdfCosArray kids = parent[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
				if (kids != null && child != null)
				{
					kids.Remove(child);
					child[MivaFen.Core.PdfNames.Parent] = (MivaFen.Core.Cos.PdfCosObject)null;
				}
				child = emptyNode;
			}
		}

		/// <summary>
		/// Takes the direct page destination from the item's GoTo action if it has one, otherwise
		/// from the item itself. A destination that points at the removed page gets a null page.
		/// </summary>
		private void ClearOutlineDestinations(PdfOutlineItemCollection outline, PdfPage page)
		{
			for (int i = 0; i < outline.Count; i++)
			{
				MivaFen.Destinations.PdfPageDirectDestination destination = null;
				MivaFen.Actions.PdfGoToAction goToAction = outline[i].Action as MivaFen.Actions.PdfGoToAction;
				if (goToAction != null)
				{
					destination = (goToAction.Destination as MivaFen.Destinations.PdfPageDirectDestination);
				}
				else
				{
					destination = (outline[i].Destination as MivaFen.Destinations.PdfPageDirectDestination);
				}
				if (destination != null && (object)destination.Page == (object)page)
				{
					destination.Page = null;
				}
			}
		}

		/// <summary>
		/// Both paths refill the root's Kids array in place, so the root keeps that array and its
		/// Count.
		/// </summary>
		public void ConvertListToTree()
		{
			MivaFen.Core.Cos.PdfCosArray kids = pagesDictionary[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
			if (kids.Length > 100)
			{
				SplitIntoSubtrees(kids, pagesDictionary);
			}
			else
			{
				GroupIntoLeaves(kids, pagesDictionary);
			}
		}

		private void SplitIntoSubtrees(MivaFen.Core.Cos.PdfCosArray kids, MivaFen.Core.Cos.PdfCosDictionary parent)
		{
			MivaFen.Core.Cos.PdfCosArray newKids = new MivaFen.Core.Cos.PdfCosArray();
			// Each of the ten nodes gets length / 10 kids, and the last one also takes the
			// remainder. For 253 kids that is nine nodes of 25 and one of 28. The node of 28
			// becomes leaves of 10, 10 and 8.
			int subtreeCount = 10;
			int length = kids.Length;
			int subtreeSize = length / subtreeCount;
			int[] sizes = new int[subtreeCount];
			for (int i = 0; i < subtreeCount; i++)
			{
				sizes[i] = subtreeSize;
			}
			sizes[subtreeCount - 1] = subtreeSize + (length - subtreeSize * subtreeCount);
			int start = 0;
			for (int j = 0; j < subtreeCount; j++)
			{
				MivaFen.Core.Cos.PdfCosDictionaryContainer node = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
				node[MivaFen.Core.PdfNames.Type] = (MivaFen.Core.Cos.PdfCosObject)MivaFen.Core.PdfNames.Pages;
				node[MivaFen.Core.PdfNames.Count] = (MivaFen.Core.Cos.PdfCosObject)new MivaFen.Core.Cos.PdfCosNumber((double)sizes[j]);
				MivaFen.Core.Cos.PdfCosArray nodeKids = new MivaFen.Core.Cos.PdfCosArray();
				node[MivaFen.Core.PdfNames.Kids] = (MivaFen.Core.Cos.PdfCosObject)nodeKids;
				node[MivaFen.Core.PdfNames.Parent] = (MivaFen.Core.Cos.PdfCosObject)parent;
				for (int k = start; k < start + sizes[j]; k++)
				{
					MivaFen.Core.Cos.PdfCosDictionary kid = kids[k] as MivaFen.Core.Cos.PdfCosDictionary;
					if (kid != null)
					{
						nodeKids.Add(kid);
						kid[MivaFen.Core.PdfNames.Parent] = (MivaFen.Core.Cos.PdfCosObject)node;
					}
				}
				newKids.Add(node);
				if (nodeKids.Length > 100)
				{
					SplitIntoSubtrees(nodeKids, node);
				}
				else
				{
					GroupIntoLeaves(nodeKids, node);
				}
				start += sizes[j];
			}
			// The array is refilled rather than replaced, so the parent's Kids entry still refers
			// to it.
			kids.Clear();
			kids.AddRange(newKids);
		}

		private void GroupIntoLeaves(MivaFen.Core.Cos.PdfCosArray kids, MivaFen.Core.Cos.PdfCosDictionary parent)
		{
			MivaFen.Core.Cos.PdfCosArray newKids = new MivaFen.Core.Cos.PdfCosArray();
			// Kids are grouped in order into nodes of ten, with the rest in the last one: 23 kids
			// give 10, 10 and 3, and even 5 kids get one wrapping node.
			int leafSize = 10;
			int remaining = kids.Length;
			int start = 0;
			while (remaining > 0)
			{
				int count = (remaining < leafSize) ? remaining : leafSize;
				MivaFen.Core.Cos.PdfCosDictionaryContainer node = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
				node[MivaFen.Core.PdfNames.Type] = (MivaFen.Core.Cos.PdfCosObject)MivaFen.Core.PdfNames.Pages;
				node[MivaFen.Core.PdfNames.Count] = (MivaFen.Core.Cos.PdfCosObject)new MivaFen.Core.Cos.PdfCosNumber((double)count);
				MivaFen.Core.Cos.PdfCosArray nodeKids = new MivaFen.Core.Cos.PdfCosArray();
				node[MivaFen.Core.PdfNames.Kids] = (MivaFen.Core.Cos.PdfCosObject)nodeKids;
				node[MivaFen.Core.PdfNames.Parent] = (MivaFen.Core.Cos.PdfCosObject)parent;
				for (int j = start; j < start + count; j++)
				{
					MivaFen.Core.Cos.PdfCosDictionary kid = kids[j] as MivaFen.Core.Cos.PdfCosDictionary;
					if (kid != null)
					{
						nodeKids.Add(kid);
						kid[MivaFen.Core.PdfNames.Parent] = (MivaFen.Core.Cos.PdfCosObject)node;
					}
				}
				newKids.Add(node);
				remaining -= count;
				start += count;
			}
			kids.Clear();
			kids.AddRange(newKids);
		}
	}
}
