/*
 * Keeps a list of child folders in step with a linked chain in the PDF, where the parent's
 * dictionary points to its first child under Child and each child points to the next under Next.
 * The constructor reads that chain into the list. Each later insert, replace or remove changes the
 * list through the base class first, then rewrites the affected links. LinkItem takes its
 * neighbours from the list, and GetPreviousItem walks the chain.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a collection of folders.
	/// </summary>
	public class PdfPortfolioFolderCollection : Collection<PdfPortfolioFolder>
	{
		private PdfPortfolioFolder folder;

		private PdfPortfolio navigationMenuItem;

		
		internal PdfPortfolioFolderCollection(PdfPortfolioFolder folder)
		{
			this.folder = folder;

			int i = 0;
			// Follows Child, then Next from each entry, and stops at the first entry that is
			// missing or is not a dictionary.
			PdfCosDictionary childEntry = this.folder.Dictionary[PdfNames.Child] as PdfCosDictionary;
			while (childEntry != null)
			{
				PdfPortfolioFolder newFolder = new PdfPortfolioFolder(childEntry);

				// Calls the base directly, so the override does not rewrite links or set Parent
				// while the existing chain is loaded.
				base.InsertItem(i, newFolder);

				i++;
				childEntry = childEntry[PdfNames.Next] as PdfCosDictionary;
			}
		}

		
		/// <summary>
		/// Gets a parent folder.
		/// </summary>
		public PdfPortfolioFolder Parent
		{
			get { return this.folder; }
		}

		internal PdfPortfolio NavigationMenuItem
		{
			get { return this.navigationMenuItem; }
			set { this.navigationMenuItem = value; }
		}

		
		protected override void InsertItem(int index, PdfPortfolioFolder newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException(Messages.PdfPortfolioFolderCollectionInvalidItem);
			}

			base.InsertItem(index, newItem);

			newItem.Parent = this.folder;
			this.LinkItem(index, newItem);
		}

		
		
		protected override void SetItem(int index, PdfPortfolioFolder newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException(Messages.PdfPortfolioFolderCollectionInvalidItem);
			}

			PdfPortfolioFolder oldItem = this.Items[index];

			// Detaches the replaced folder by clearing the Next of the dictionary before it and
			// its own Next, before LinkItem joins the new folder between its list neighbours.
			PdfCosDictionary prevItem = this.GetPreviousItem(oldItem.Dictionary);
			if (prevItem != null)
			{
				prevItem[PdfNames.Next] = null;
			}

			oldItem.Dictionary[PdfNames.Next] = null;
			oldItem.Parent = null;

			base.SetItem(index, newItem);
			newItem.Parent = this.folder;
			this.LinkItem(index, newItem);

		}

		
		protected override void RemoveItem(int index)
		{
			PdfPortfolioFolder item = this.Items[index];

			base.RemoveItem(index);

			// Only the list has changed so far, so the chain still holds the removed folder; e.g.
			// for chain A, B, C, removing B gives prevItem A, which is then pointed at C.
			PdfCosDictionary prevItem = this.GetPreviousItem(item.Dictionary);
			if (prevItem != null)
			{
				prevItem[PdfNames.Next] = null;
			}

			PdfCosDictionary nextEntry = item.Dictionary[PdfNames.Next] as PdfCosDictionary;
			if ((prevItem != null) && (nextEntry != null))
			{
				prevItem[PdfNames.Next] = nextEntry;
			}

			item.Dictionary[PdfNames.Next] = null;

			// When the first folder goes, Child moves to the new first list item, or is cleared
			// when the list is now empty.
			if (index == 0)
			{
				this.folder.Dictionary[PdfNames.Child] = null;

				if (this.Count > 0)
				{
					this.folder.Dictionary[PdfNames.Child] = this.Items[0].Dictionary;
				}

			}

			item.Parent = null;

		}

		
		
		protected override void ClearItems()
		{
			this.folder.Dictionary[PdfNames.Child] = null;

			foreach (var item in this.Items)
			{
				item.Folders.Clear();
			}

			base.ClearItems();
		}

		/// <summary>
		/// The neighbours are taken from the list; e.g. with 3 folders and index 1, Items[0].Next
		/// becomes the new folder and the new folder's Next becomes Items[2]. At index 0 the
		/// parent's Child is also repointed.
		/// </summary>
		private void LinkItem(int index, PdfPortfolioFolder newItem)
		{
			if (index == 0)
			{
				// When moving to the first position.
				if (this.Count > 1)
				{
					newItem.Dictionary[PdfNames.Next] = this.Items[1].Dictionary;
				}

				this.folder.Dictionary[PdfNames.Child] = newItem.Dictionary;
			}
			else
			{
				if (index == this.Count - 1) // When moving to the last position.
				{
					newItem.Dictionary[PdfNames.Next] = null;
					
					if (this.Count > 1)
					{
						this.Items[index - 1].Dictionary[PdfNames.Next] = newItem.Dictionary;
					}

				}
				else // When moving to other positions.
				{
					this.Items[index - 1].Dictionary[PdfNames.Next] = newItem.Dictionary;
					newItem.Dictionary[PdfNames.Next] = this.Items[index + 1].Dictionary;
				}

			}

		}

		/// <summary>
		/// Walks from the parent's Child and returns the dictionary just before item. It returns
		/// null when item is first or there is no child, and the last dictionary when item is not
		/// in the chain.
		/// </summary>
		private PdfCosDictionary GetPreviousItem(PdfCosDictionary item)
		{
			PdfCosDictionary prevItem = null;
			PdfCosDictionary dictionary = this.folder.Dictionary[PdfNames.Child] as PdfCosDictionary;
			while ((dictionary != null) && (dictionary != item))
			{
				prevItem = dictionary;
				dictionary = dictionary[PdfNames.Next] as PdfCosDictionary;
			}
			return prevItem;
		}

	}

}
