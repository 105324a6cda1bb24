using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a kind of portfolio folder items collection.
	/// </summary>
	public class PdfPortfolioFolderCollection : System.Collections.ObjectModel.Collection<PdfPortfolioFolder>
	{
		#region Members...
		private PdfPortfolioFolder _parent;
		private PdfPortfolio _portfolio;
		#endregion

		#region Constructors...
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPortfolioFolderCollection"/> class.
		/// </summary>
		/// <param name="parent">A parent.</param>
		internal PdfPortfolioFolderCollection(PdfPortfolioFolder parent)
		{
            _parent = parent;
	
			int index = 0;

            // The folder's Child entry heads a chain of sibling dictionaries joined by Next; the
            // collection order mirrors that chain.
            PdfCosDictionary child = parent.DisconnectMemory[PdfNames.Child] as PdfCosDictionary;
			while (child != null)
			{
				PdfPortfolioFolder folder = new PdfPortfolioFolder(child);
				folder.Parent = parent;
                // Calls the base insert directly so that loading does not relink dictionaries that
                // are already chained.
                base.InsertItem(index, folder);
                index++;
                child = child[PdfNames.Next] as PdfCosDictionary;
			}
		}
		#endregion

		#region Properties...
		/// <summary>
		/// Gets the parent portfolio folder.
		/// </summary>
		/// <value>A parent portfolio folder.</value>
		public PdfPortfolioFolder Parent
		{
            get { return _parent; }
		}
		/// <summary>
		/// Gets or sets the register client portfolio.
		/// </summary>
		/// <value>A register client portfolio.</value>
		internal PdfPortfolio RegisterClient
		{
            get { return _portfolio; }
            set { _portfolio = value; }
		}
		#endregion

		#region Methods...
		/// <summary>
		/// Inserts item to the specified index of collection.
		/// </summary>
		/// <param name="index">An index to insert.</param>
		/// <param name="newItem">A new item.</param>
		protected override void InsertItem(int index, PdfPortfolioFolder newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException("Item");
			}

            base.InsertItem(index, newItem);
            // The parent is assigned before linking, and LinkItem expects the new item to already
            // be in Items so that neighbours can be found by index.
            newItem.Parent = _parent;			
            LinkItem(index, newItem);
		}
		/// <summary>
		/// Sets new item to the specified index of collection.
		/// </summary>
		/// <param name="index">An index to place item.</param>
		/// <param name="newItem">A new item.</param>
		protected override void SetItem(int index, PdfPortfolioFolder newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException("Item");
			}

            PdfPortfolioFolder changedItem = Items[index];
            // The predecessor must be found by walking the chain before any Next entry is cleared,
            // because the walk relies on the links still being intact.
            PdfCosDictionary previous = FindPrevious(changedItem.DisconnectMemory);
     
            if (previous != null)
            {
                previous[PdfNames.Next] = null;
            }
                        
            // The replaced folder is detached completely, so it carries no stale Next into another
            // chain.
            changedItem.DisconnectMemory[PdfNames.Next] = null;
            changedItem.Parent = null;
            
            base.SetItem(index, newItem);
            newItem.Parent = _parent;
            LinkItem(index, newItem);
		}
		/// <summary>
		/// Remove item from the collection specified index.
		/// </summary>
		/// <param name="index">An index.</param>
		protected override void RemoveItem(int index)
		{
            PdfPortfolioFolder removedItem = Items[index];

			// Removing from the list first means Items[0] below already refers to the new first
			// folder.
			base.RemoveItem(index);
            
            // The chain still holds the removed dictionary at this point, so its predecessor can
            // be found by walking from Child.
            PdfCosDictionary previous = FindPrevious(removedItem.DisconnectMemory);

            if (previous != null)
            {
                previous[PdfNames.Next] = null;
            }

            PdfCosDictionary next = removedItem.DisconnectMemory[PdfNames.Next] as PdfCosDictionary;
            
            if (previous != null)
            {
                // If the removed folder was last, the predecessor keeps the null Next set above
                // and becomes the new tail.
                if (next != null)
                {
                    previous[PdfNames.Next] = next;
                }
            }

            removedItem.DisconnectMemory[PdfNames.Next] = null;

            // Removing the head moves Child to the next folder, or clears it when the collection
            // is empty.
            if (index == 0)
            {
                _parent.DisconnectMemory[PdfNames.Child] = null;

                if (this.Count > 0 )
                {
                    _parent.DisconnectMemory[PdfNames.Child] = Items[0].DisconnectMemory;
                }
            }

			removedItem.Parent = null;
		}

		/// <summary>
		/// Clears items from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			// Child subfolders are cleared recursively before the list is cleared, which also
			// detaches their own chains.
			_parent.DisconnectMemory[PdfNames.Child] = null;

			foreach (PdfPortfolioFolder item in Items)
			{
				item.Folders.Clear();
			}
			
			base.ClearItems();
		}

		/// <summary>
		/// Rewires Next pointers around a folder that is already at the given position in Items.
		/// For example, with three items and index 1, item 0 points to it and it points to item 2.
		/// </summary>
		private void LinkItem(int index, PdfPortfolioFolder inserted)
		{
			// Index 0 covers both a first insert and an insert at the front; only the front insert
			// has a successor.
			if (index == 0)
			{
				if (this.Count > 1)
				{
					inserted.DisconnectMemory[PdfNames.Next] = Items[1].DisconnectMemory;
				}
				else
				{
					inserted.DisconnectMemory[PdfNames.Next] = null;
				}

				_parent.DisconnectMemory[PdfNames.Child] = inserted.DisconnectMemory;

			}
			else if (index == this.Count - 1)
			{
                inserted.DisconnectMemory[PdfNames.Next] = null;
				
				if (this.Count > 1)
				{
					Items[index - 1].DisconnectMemory[PdfNames.Next] = inserted.DisconnectMemory;
				}
			}
			else
			{
				Items[index - 1].DisconnectMemory[PdfNames.Next] = inserted.DisconnectMemory;
				inserted.DisconnectMemory[PdfNames.Next] = Items[index + 1].DisconnectMemory;
			}
		}

        /// <summary>
        /// Returns the dictionary whose Next is current. It returns null when current is the head
        /// or is not in the chain, and it compares by reference.
        /// </summary>
        private PdfCosDictionary FindPrevious(PdfCosDictionary current)
        {
            PdfCosDictionary previous = null;
            PdfCosDictionary next = _parent.DisconnectMemory[PdfNames.Child] as PdfCosDictionary;

            while (next != null)
            {
                if ((object)next == (object)current)
                {
                    break;
                }
                else
                {
                    previous = next;
                    next = next[PdfNames.Next] as PdfCosDictionary;
                }
            }

            return previous;
        }
		#endregion
	}
}
