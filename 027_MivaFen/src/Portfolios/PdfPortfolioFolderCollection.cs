/*
 * Keeps a list of portfolio folders and, in the same order, the linked chain of their dictionaries
 * under the parent folder. The parent's Child entry points at the first dictionary, and each
 * dictionary's Next entry points at the one after it. The constructor reads that chain, and the
 * overridden insert, replace, remove and clear methods rewrite it. Every folder that enters the
 * collection gets its parent as Parent, and a folder that is removed or replaced gets null.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents collection of folders/subfolders in a portfolio.
    /// </summary>
    public class PdfPortfolioFolderCollection : Collection<PdfPortfolioFolder>
    {
        private PdfPortfolioFolder m_parent;
        private PdfPortfolio m_root;

        /// <summary>
        /// Follows Child, then Next, to load the existing children. It calls base.InsertItem so
        /// that LinkFolder does not rewrite links already present in the file.
        /// </summary>
        internal PdfPortfolioFolderCollection(PdfPortfolioFolder parent)
        {
            m_parent = parent;
            int i = 0;
            PdfCosDictionary child = parent.ListPage[PdfNames.Child] as PdfCosDictionary;
            while (child != null)
            {
                PdfPortfolioFolder folder = new PdfPortfolioFolder(child);
                base.InsertItem(i, folder);
                folder.Parent = parent;
                i++;
                child = child[PdfNames.Next] as PdfCosDictionary;
            }
        }

        /// <summary>
        /// Gets the parent portfolio folder.
        /// </summary>
        /// <value>
        /// The parent portfolio folder.
        /// </value>
        public PdfPortfolioFolder Parent
        {
            get
            {
                return m_parent;
            }
        }

        /// <summary>
        /// Gets or sets the portfolio associated with the folder collection.
        /// </summary>
        /// <value>
        /// The portfolio associated with the folder collection.
        /// </value>
        internal PdfPortfolio Register
        {
            get
            {
                return m_root;
            }
            set
            {
                m_root = value;
            }
        }

        #region Override methods

        /// <summary>
        /// Inserts folder to the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new folder.</param>
        /// <exception cref="T:System.ArgumentNullException">
        ///   <paramref name="newItem" /> is <see langword="null" />.
        /// </exception>
        protected override void InsertItem(int index, PdfPortfolioFolder newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("newItem");
            }
            // The folder must already be in Items before LinkFolder runs, because LinkFolder finds
            // its neighbours by index and compares that index with Count.
            base.InsertItem(index, newItem);
            newItem.Parent = m_parent;
            LinkFolder(index, newItem);
        }

        /// <summary>
        /// Replaces the folder at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new folder.</param>
        protected override void SetItem(int index, PdfPortfolioFolder newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("newItem");
            }
            PdfPortfolioFolder oldItem = Items[index];
            // Detaches the old folder first by clearing its predecessor's Next and its own Next.
            // LinkFolder then joins the predecessor, the new folder and the successor by index.
            PdfCosDictionary prevOutline = FindPreviousSibling(oldItem.ListPage);
            if (prevOutline != null)
            {
                prevOutline[PdfNames.Next] = null;
            }
            oldItem.ListPage[PdfNames.Next] = null;
            oldItem.Parent = null;
            base.SetItem(index, newItem);
            newItem.Parent = m_parent;
            LinkFolder(index, newItem);
        }

        /// <summary>
        /// Removes the folder from specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void RemoveItem(int index)
        {
            PdfPortfolioFolder oldItem = Items[index];
            // The list entry is removed first. The parent's dictionary chain still holds the old
            // folder, which lets FindPreviousSibling locate its predecessor.
            base.RemoveItem(index);
            PdfCosDictionary prevOutline = FindPreviousSibling(oldItem.ListPage);
            if (prevOutline != null)
            {
                prevOutline[PdfNames.Next] = null;
            }
            PdfCosDictionary next = oldItem.ListPage[PdfNames.Next] as PdfCosDictionary;
            // Closes the gap: with A -> B -> C and B removed, A's Next becomes C. Removing the
            // last folder leaves the predecessor's Next cleared.
            if (prevOutline != null)
            {
                if (next != null)
                {
                    prevOutline[PdfNames.Next] = next;
                }
            }
            oldItem.ListPage[PdfNames.Next] = null;
            // The parent's Child entry points at the first folder. It moves to the new first item,
            // or stays cleared when the collection is now empty.
            if (index == 0)
            {
                m_parent.ListPage[PdfNames.Child] = null;
                if (Count > 0)
                {
                    m_parent.ListPage[PdfNames.Child] = Items[0].ListPage;
                }
            }
            oldItem.Parent = null;
        }

        /// <summary>
        /// Removes all folders items.
        /// </summary>
        protected override void ClearItems()
        {
            m_parent.ListPage[PdfNames.Child] = null;
            // Recurses into each subfolder's own collection, clearing Child entries down the tree
            // before this list is emptied.
            foreach (PdfPortfolioFolder item in Items)
            {
                item.Folders.Clear();
            }
            base.ClearItems();
        }

        #endregion

        #region Private helper methods

        /// <summary>
        /// Expects node to be at index already. Example with three items after an insert at 1:
        /// Items[0].Next becomes node and node.Next becomes Items[2]. At index 0 the parent's Child
        /// points to node; at the last index node.Next is cleared.
        /// </summary>
        private void LinkFolder(int index, PdfPortfolioFolder node)
        {
            if (index == 0)
            {
                if (Count > 1)
                {
                    node.ListPage[PdfNames.Next] = Items[1].ListPage;
                }
                m_parent.ListPage[PdfNames.Child] = node.ListPage;
            }
            else if (index == Count - 1)
            {
                node.ListPage[PdfNames.Next] = null;
                if (Count > 1)
                {
                    Items[index - 1].ListPage[PdfNames.Next] = node.ListPage;
                }
            }
            else
            {
                Items[index - 1].ListPage[PdfNames.Next] = node.ListPage;
                node.ListPage[PdfNames.Next] = Items[index + 1].ListPage;
            }
        }

        /// <summary>
        /// Walks the chain from the parent's Child, comparing by reference. Returns null when
        /// target is the first folder or is not in the chain.
        /// </summary>
        private PdfCosDictionary FindPreviousSibling(PdfCosDictionary target)
        {
            PdfCosDictionary prevOutline = null;
            PdfCosDictionary outline = m_parent.ListPage[PdfNames.Child] as PdfCosDictionary;
            while ((outline != null) && (outline != target))
            {
                prevOutline = outline;
                outline = outline[PdfNames.Next] as PdfCosDictionary;
            }
            return prevOutline;
        }

        #endregion
    }
}
