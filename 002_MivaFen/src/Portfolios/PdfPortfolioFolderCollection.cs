using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{

    /// <summary>
    /// Represents a PDF folder collection.
    /// </summary>
    public class PdfPortfolioFolderCollection : Collection<PdfPortfolioFolder>
	{
		#region Private members

		PdfPortfolioFolder parentFolder;
		PdfPortfolio portfolio;

		#endregion

		internal PdfPortfolioFolderCollection(PdfPortfolioFolder parentFolder)
		{
			this.parentFolder = parentFolder;

			int index = 0;
			// Walks the stored Child/Next chain so the list order matches the order saved in the
			// file.
			PdfCosDictionary childDictionary = parentFolder.CosDictionary[PdfNames.Child] as PdfCosDictionary;
			while (childDictionary != null)
			{
				PdfPortfolioFolder folder = new PdfPortfolioFolder(childDictionary);
				// Uses the base insert so loading does not relink a chain that is already in
				// place.
				base.InsertItem(index, folder);
				folder.Parent = parentFolder;
				index++;
				childDictionary = childDictionary[PdfNames.Next] as PdfCosDictionary;
			}
		}


        /// <summary>
        /// Gets the parent folder.
        /// </summary>
        /// <value>
        /// The parent folder.
        /// </value>
        public PdfPortfolioFolder Parent
		{
			get { return parentFolder; }
		}

		internal PdfPortfolio Portfolio
		{
			get { return portfolio; }
			set
			{
				portfolio = value;
			}
		}

        /// <summary>
        /// Inserts an element into the <see cref="T:System.Collections.Generic.IList`1" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="item" /> should be inserted.</param>
        /// <param name="newItem">The object to insert into the <see cref="T:System.Collections.Generic.IList`1" />.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index" /> is not a valid index in the <see cref="T:System.Collections.Generic.IList`1" />.</exception>
        /// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.IList`1" /> is read-only.</exception>
        protected override void InsertItem(int index, PdfPortfolioFolder newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException("folder");
			}

			// The item has to be in the list before LinkFolder runs, because linking reads its
			// neighbours by index and Count.
			base.InsertItem(index, newItem);

			newItem.Parent = parentFolder;
			LinkFolder(index, newItem);
		}

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index" /> is not a valid index in the <see cref="T:System.Collections.Generic.IList`1" />.</exception>
        /// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.IList`1" /> is read-only.</exception>
        protected override void SetItem(int index, PdfPortfolioFolder newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException("folder");
			}

			PdfPortfolioFolder old = Items[index];
			// The old folder's predecessor has to be found while the old node is still in the
			// chain, before its Next link is cleared.
			PdfCosDictionary previous = FindPreviousSibling(old.CosDictionary);
			if (previous != null)
			{
				previous[PdfNames.Next] = null;
			}
			// Detaching the old node keeps it from pointing back into this chain; LinkFolder then
			// joins the new node to both neighbours.
			old.CosDictionary[PdfNames.Next] = null;
			old.Parent = null;

			base.SetItem(index, newItem);

			newItem.Parent = parentFolder;
			LinkFolder(index, newItem);
		}

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index" /> is not a valid index in the <see cref="T:System.Collections.Generic.IList`1" />.</exception>
        /// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.IList`1" /> is read-only.</exception>
        protected override void RemoveItem(int index)
		{
			PdfPortfolioFolder old = Items[index];
			// The base removal happens first, so the Count and Items[0] checks below describe the
			// list without the removed folder.
			base.RemoveItem(index);

			PdfCosDictionary previous = FindPreviousSibling(old.CosDictionary);
			if (previous != null)
			{
				previous[PdfNames.Next] = null;
			}
			PdfCosDictionary nextNode = old.CosDictionary[PdfNames.Next] as PdfCosDictionary;
			// If the removed folder was first there is no predecessor, and the head is reset below
			// from Items[0].
			if (previous != null && nextNode != null)
			{
				previous[PdfNames.Next] = nextNode;
			}
			old.CosDictionary[PdfNames.Next] = null;

			if (index == 0)
			{
				parentFolder.CosDictionary[PdfNames.Child] = null;
				if (Count > 0)
				{
					parentFolder.CosDictionary[PdfNames.Child] = Items[0].CosDictionary;
				}
			}

			old.Parent = null;
		}

		/// <summary>
		/// Clears the items.
		/// </summary>
		/// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.IList`1" /> is read-only.</exception>
		protected override void ClearItems()
		{
			parentFolder.CosDictionary[PdfNames.Child] = null;
			foreach (PdfPortfolioFolder current in Items)
			{
				// Clears every subtree first so that each nested chain is also cut loose.
				current.Folders.Clear();
				current.CosDictionary[PdfNames.Next] = null;
				current.Parent = null;
			}
			base.ClearItems();
		}

		/// <summary>
		/// Joins the folder to its neighbours at an index that is already filled; for the first
		/// position it also becomes the parent's Child entry.
		/// </summary>
		private void LinkFolder(int index, PdfPortfolioFolder folder)
		{
			if (index == 0)
			{
				if (Count > 1)
				{
					folder.CosDictionary[PdfNames.Next] = Items[1].CosDictionary;
				}
				parentFolder.CosDictionary[PdfNames.Child] = folder.CosDictionary;
			}
			else if (index == Count - 1)
			{
				folder.CosDictionary[PdfNames.Next] = null;
				if (Count > 1)
				{
					Items[index - 1].CosDictionary[PdfNames.Next] = folder.CosDictionary;
				}
			}
			else
			{
				Items[index - 1].CosDictionary[PdfNames.Next] = folder.CosDictionary;
				folder.CosDictionary[PdfNames.Next] = Items[index + 1].CosDictionary;
			}
		}

		private PdfCosDictionary FindPreviousSibling(PdfCosDictionary folderDictionary)
		{
			PdfCosDictionary result = null;
			PdfCosDictionary current = parentFolder.CosDictionary[PdfNames.Child] as PdfCosDictionary;
			// Returns null when the folder is the head of the chain or is not in the chain at all.
			while (current != null && current != folderDictionary)
			{
				result = current;
				current = current[PdfNames.Next] as PdfCosDictionary;
			}
			return result;
		}
	}

}
