using System;
using System.Collections.ObjectModel;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a collection of folders in a PDF portfolio.
	/// </summary>
	public class PdfPortfolioFolderCollection : Collection<PdfPortfolioFolder>
	{
		private PdfPortfolioFolder folder;
		private PdfPortfolio portfolio;

		/// <summary>
		/// Wraps the folder's existing child chain: the first child hangs off Child, and each
		/// folder links to the next through Next, so list order equals chain order.
		/// </summary>
		internal PdfPortfolioFolderCollection(PdfPortfolioFolder folder)
		{
			this.folder = folder;

			//extract folders
			int index = 0;
			PdfCosDictionary cosFolder = folder.RebuildActivity[PdfNames.Child] as PdfCosDictionary;
			while (cosFolder != null)
			{
				PdfPortfolioFolder PdfPortfolioFolder = new PdfPortfolioFolder(cosFolder);
				// Calls the base insert directly so loading does not relink the chain through the
				// overridden InsertItem; the parent is assigned here instead.
				base.InsertItem(index, PdfPortfolioFolder);
				PdfPortfolioFolder.Parent = this.folder;
				index++;
				cosFolder = cosFolder[PdfNames.Next] as PdfCosDictionary;
			}
		}

		/// <summary>
		/// Gets parent folder object.
		/// </summary>
		public PdfPortfolioFolder Parent
		{
			get
			{
				return this.folder;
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

		/// <summary>
		/// Inserts the given folder into the collection.
		/// </summary>
		/// <param name="index">Zero-based index at which to insert the folder.</param>
		/// <param name="newFolder">Folder to insert.</param>
		protected override void InsertItem(int index, PdfPortfolioFolder newFolder)
		{
			if (newFolder == null)
			{
				throw new ArgumentNullException("folder");
			}

			base.InsertItem(index, newFolder);

			newFolder.Parent = this.folder;

			// Must run after the base insert, because ToggleView reads neighbours at index - 1 and
			// index + 1 from the updated list.
			this.ToggleView(index, newFolder);
		}

		/// <summary>
		/// Replaces the folder at the given index with a new folder.
		/// </summary>
		/// <param name="index">Zero-based index of the folder to replace.</param>
		/// <param name="newFolder">Folder to replace the one at the specified position.</param>
		protected override void SetItem(int index, PdfPortfolioFolder newFolder)
		{
			if (newFolder == null)
			{
				throw new ArgumentNullException("folder");
			}

			// Remove folder to replace.
			PdfPortfolioFolder folderToReplace = this.Items[index];

			// The predecessor is looked up before anything is unlinked; after Next is cleared the
			// old folder can no longer be found in the chain.
			PdfCosDictionary cosPrevFolder = this.CloseConnection(folderToReplace.RebuildActivity);
			if (cosPrevFolder != null)
			{
				cosPrevFolder[PdfNames.Next] = null;
			}
			folderToReplace.RebuildActivity[PdfNames.Next] = null;
			folderToReplace.Parent = null;

			base.SetItem(index, newFolder);

			newFolder.Parent = this.folder;

			this.ToggleView(index, newFolder);
		}

		/// <summary>
		/// Removes the folder at the given index.
		/// </summary>
		/// <param name="index">Zero-based index of the folder to remove.</param>
		protected override void RemoveItem(int index)
		{
			PdfPortfolioFolder folderToRemove = this.Items[index];

			// The item is removed from the list first, but the chain walk below still sees it,
			// since its dictionary has not yet been unlinked.
			base.RemoveItem(index);

			PdfCosDictionary cosPrevFolder = this.CloseConnection(folderToRemove.RebuildActivity);

			if(cosPrevFolder != null)
			{
				cosPrevFolder[PdfNames.Next] = null;
			}

			PdfCosDictionary cosNextFolder = folderToRemove.RebuildActivity[PdfNames.Next] as PdfCosDictionary;

			// When the removed folder was the head, there is no predecessor; the Child reset below
			// reattaches the remaining chain instead.
			if (cosPrevFolder != null && cosNextFolder != null)
			{
				cosPrevFolder[PdfNames.Next] = cosNextFolder;
			}

			folderToRemove.RebuildActivity[PdfNames.Next] = null;

			// Removing index 0 moves the chain head, so Child is pointed at the new first folder,
			// or cleared when the list is now empty.
			if (index == 0)
			{
				this.folder.RebuildActivity[PdfNames.Child] = null;

				if (this.Count > 0)
				{
					this.folder.RebuildActivity[PdfNames.Child] = this.Items[0].RebuildActivity;
				}
			}

			folderToRemove.Parent = null;
		}

		/// <summary>
		/// Removes all folders from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			this.folder.RebuildActivity[PdfNames.Child] = null;

			foreach (PdfPortfolioFolder PdfPortfolioFolder in this.Items)
			{
				// Clears nested folders recursively before the list is emptied, so every subfolder
				// collection also drops its Child link.
				PdfPortfolioFolder.Folders.Clear();
			}

			base.ClearItems();
		}

		/// <summary>
		/// Relinks Next and Child around a folder just placed at index. Example with three folders
		/// and index 1: Items[0].Next becomes the new folder, and its Next becomes Items[2].
		/// </summary>
		private void ToggleView(int index, PdfPortfolioFolder folder)
		{
			if (index == 0)
			{
				if (this.Count > 1)
				{
					folder.RebuildActivity[PdfNames.Next] = this.Items[1].RebuildActivity;
				}

				this.folder.RebuildActivity[PdfNames.Child] = folder.RebuildActivity;
			}
			else if (index == this.Count - 1)
			{
				folder.RebuildActivity[PdfNames.Next] = null;
				// A single folder at index 0 takes the first branch, so this check matters only
				// for the case it guards.
				if (this.Count > 1)
				{
					this.Items[index - 1].RebuildActivity[PdfNames.Next] = folder.RebuildActivity;
				}
			}
			else
			{
				this.Items[index - 1].RebuildActivity[PdfNames.Next] = folder.RebuildActivity;
				folder.RebuildActivity[PdfNames.Next] = this.Items[index + 1].RebuildActivity;
			}
		}

		/// <summary>
		/// Walks the Child/Next chain and returns the dictionary just before the given folder. It
		/// returns null when the folder is the head or is not in the chain.
		/// </summary>
		private PdfCosDictionary CloseConnection(PdfCosDictionary folder)
		{
			PdfCosDictionary prevFolder = null;

			PdfCosDictionary cosFolder = this.folder.RebuildActivity[PdfNames.Child] as PdfCosDictionary;
			while (cosFolder != null && cosFolder != folder)
			{
				prevFolder = cosFolder;
				cosFolder = cosFolder[PdfNames.Next] as PdfCosDictionary;
			}

			return prevFolder;
		}
	}
}
