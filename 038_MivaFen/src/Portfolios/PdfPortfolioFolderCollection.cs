/*
 * Keeps a list of sibling portfolio folders in step with the PDF structure, which stores them as a
 * linked chain. The parent node's Child entry points at the first folder, and each folder's Next
 * entry points at the one after it. Loading walks that chain into the list. Each insert, replace,
 * remove or clear then rewires Child and Next so the chain order matches the list order, and sets
 * each folder's Parent to the owning folder or clears it.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Collection of portfolio folders.
	/// </summary>
	public class PdfPortfolioFolderCollection : Collection<PdfPortfolioFolder>
	{
		PdfPortfolioFolder parent;
		PdfPortfolio portfolio;

		internal PdfPortfolioFolderCollection(PdfPortfolioFolder parent)
		{
			this.parent = parent;
			
			// Uses base.InsertItem so the links already in the document are kept rather than
			// rewritten by SetNext.
			int i = 0;
			PdfCosDictionary childDictionary = parent.Node[PdfNames.Child] as PdfCosDictionary;
			while (childDictionary != null)
			{
				PdfPortfolioFolder folder = new PdfPortfolioFolder(childDictionary);
				base.InsertItem(i, folder);
				i++;

				childDictionary = childDictionary[PdfNames.Next] as PdfCosDictionary;
			}
		}

		/// <summary>
		/// Gets parent folder of the collection.
		/// </summary>
		public PdfPortfolioFolder Parent
		{
			get
			{
				return parent;
			}
		}

		internal PdfPortfolio Portfolio
		{
			get
			{
				return portfolio;
			}
			set
			{
				portfolio = value;
			}
		}



		protected override void InsertItem(int index, PdfPortfolioFolder newItem)
		{
			if (newItem == null)
				throw new ArgumentNullException(PdfResourceProvider.DefaultProvider.ResolveString(ErrorMessages.ArgumentCannotBeNull, "item"));

			base.InsertItem(index, newItem);
			newItem.Parent = parent;
			// Runs after the base insert because SetNext reads the neighbours from the updated
			// list.
			SetNext(index, newItem);
		}

		protected override void SetItem(int index, PdfPortfolioFolder newItem)
		{
			if (newItem == null)
				throw new ArgumentNullException(PdfResourceProvider.DefaultProvider.ResolveString(ErrorMessages.ArgumentCannotBeNull, "item"));

			PdfPortfolioFolder oldFolder = base.Items[index];
			// The old folder is unlinked from the chain before the new one takes its slot, and
			// SetNext then joins the new folder to its neighbours.
			PdfCosDictionary oldFolderPreviousSibling = FindPreviuousSibling(oldFolder.Node);
			if (oldFolderPreviousSibling != null)
				oldFolderPreviousSibling[PdfNames.Next] = null;
			oldFolder.Node[PdfNames.Next] = null;
			oldFolder.Parent = null;
				

			base.SetItem(index, newItem);
			newItem.Parent = parent;
			SetNext(index, newItem);
		}

		protected override void RemoveItem(int index)
		{
			PdfPortfolioFolder folder = base.Items[index];
			
			base.RemoveItem(index);

			// Splices the chain: with A, B, C and B removed, A's Next becomes C. A removed first
			// folder has no previous sibling, so Child moves to the new first item instead, or is
			// cleared when the list is empty.
			PdfCosDictionary previousSibling = FindPreviuousSibling(folder.Node);
			if(previousSibling != null)
                previousSibling[PdfNames.Next] = null;
			PdfCosDictionary nextSibling = folder.Node[PdfNames.Next] as PdfCosDictionary;
			if(previousSibling != null && nextSibling != null)
				previousSibling[PdfNames.Next] = nextSibling;
				
			folder.Node[PdfNames.Next] = null;
			if (index == 0)
			{
				parent.Node[PdfNames.Child] = null;
				if (Count > 0)
				{
					parent.Node[PdfNames.Child] = base.Items[0].Node;
				}
			}
			folder.Parent = null;
		}

		protected override void ClearItems()
		{
			parent.Node[PdfNames.Child] = null;
			foreach (var item in base.Items)
			{
				// Subfolders are cleared first so the whole subtree is unlinked.
				item.Folders.Clear();
				item.Node[PdfNames.Next] = null;
				item.Parent = null;
			}
			base.ClearItems();
		}

		private void SetNext(int index, PdfPortfolioFolder newItem)
		{
			// Example: with A and C, inserting B at 1 makes Count 3, so the middle branch sets
			// A.Next to B and B.Next to C.
			if (index == 0)
			{
				if (Count > 1)
				{
					newItem.Node[PdfNames.Next] = base.Items[1].Node;
				}
				parent.Node[PdfNames.Child] = newItem.Node;
			}
			else if (index == Count - 1)
			{
				newItem.Node[PdfNames.Next] = null;
				if (Count > 1)
				{
					base.Items[index - 1].Node[PdfNames.Next] = newItem.Node;
				}
			}
			else
			{
				base.Items[index - 1].Node[PdfNames.Next] = newItem.Node;
				newItem.Node[PdfNames.Next] = base.Items[index + 1].Node;
			}
		}

		private PdfCosDictionary FindPreviuousSibling(PdfCosDictionary folder)
		{
			// Follows the node chain, not the list, and returns null when the folder is the first
			// child.
			PdfCosDictionary previous = null;
			PdfCosDictionary currentChild = parent.Node[PdfNames.Child] as PdfCosDictionary;
			while (currentChild != null && currentChild != folder)
			{
				previous = currentChild;
				currentChild = currentChild[PdfNames.Next] as PdfCosDictionary;
			}

			return previous;
		}
	}
}
