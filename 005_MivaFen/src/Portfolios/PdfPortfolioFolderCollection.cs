/*
 * Holds the child folders of one portfolio folder and mirrors their order in the PDF as a singly
 * linked chain. The parent's Child entry points at the first folder dictionary, and each folder's
 * Next entry points at the following one. Loading walks that chain once. Inserts, replacements,
 * removals and clears then rewrite Child and Next so the chain follows the collection's order.
 * Each of these changes also sets or clears the folder's Parent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
    public class PdfPortfolioFolderCollection : Collection<PdfPortfolioFolder>
    {
        private PdfPortfolioFolder parent;

        internal PdfPortfolioFolderCollection(PdfPortfolioFolder parent)
        {
            this.parent = parent;
            // i counts the folders loaded so far and is the index each one takes, so the list
            // keeps the chain's order.
            int i = 0;
            PdfCosDictionary child = parent.CosDictionary[PdfNames.Child] as PdfCosDictionary;
            // A dictionary seen before ends the walk, so a Next chain that loops back stops after
            // its last new folder instead of running forever.
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            while (child != null && visited.Add(child))
            {
                var newItem = new PdfPortfolioFolder(child);
                // Calls the base insert directly so that loading an existing chain does not
                // rewrite its links.
                base.InsertItem(i, newItem);
                newItem.Parent = parent;
                i++;
                child = child[PdfNames.Next] as PdfCosDictionary;
            }
        }

        public PdfPortfolioFolder Parent 
        { 
            get 
            { 
                return this.parent; 
            } 
        }

        private PdfPortfolio m_document;

        internal PdfPortfolio Document 
        { 
            get
            {
                return m_document;
            }
            set
            {
                m_document = value;
            }
        }

	    protected override void InsertItem(int index, PdfPortfolioFolder newItem)
	    {
            if (newItem == null)
            {
                throw new ArgumentNullException("newItem");
            }

		    base.InsertItem(index, newItem);
            
            newItem.Parent = parent;

            // Links are updated after the base insert, so Items and Count already include the new
            // folder when its neighbours are looked up.
            UpdateLinks(index, newItem);
	    }

        protected override void SetItem(int index, PdfPortfolioFolder newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("newItem");
            }
            
            // The old folder is cut out first: its predecessor's Next and its own Next are
            // cleared. UpdateLinks then joins the new folder to the same neighbours; at index 0 it
            // also becomes Child.
            PdfPortfolioFolder oldItem = base.Items[index];

            var parentNode = GetParentNode(oldItem.CosDictionary);

            if (parentNode != null)
            {
                parentNode[PdfNames.Next] = null;
            }
            
            oldItem.CosDictionary[PdfNames.Next] = null;
            oldItem.Parent = null;

		    base.SetItem(index, newItem);

            newItem.Parent = parent;

            UpdateLinks(index, newItem);
        }

	    protected override void RemoveItem(int index)
	    {
		    PdfPortfolioFolder oldItem = base.Items[index];

		    base.RemoveItem(index);

            //remove item from links
            var parentNode = GetParentNode(oldItem.CosDictionary);

            if (parentNode != null)
            {
                parentNode[PdfNames.Next] = null;
            }

            //try to relink
            PdfCosDictionary next = oldItem.CosDictionary[PdfNames.Next] as PdfCosDictionary;

            if (parentNode != null && next != null)
            {
                //relink
                parentNode[PdfNames.Next] = next;
            }

            oldItem.CosDictionary[PdfNames.Next] = null;
            
            //change Child if removed first child
            if (index == 0)
            {
                parent.CosDictionary[PdfNames.Child] = null;

                if (base.Count > 0)
                {
                    parent.CosDictionary[PdfNames.Child] = base.Items[0].CosDictionary;
                }
            }
            
            oldItem.Parent = null;
	    }

	    protected override void ClearItems()
	    {
            parent.CosDictionary[PdfNames.Child] = null;

            // Each child's own Folders collection is cleared first, so the Child and Next entries
            // of the whole subtree are emptied, not only this level's.
            foreach (var item in Items)
            {
                item.Folders.Clear();
                item.CosDictionary[PdfNames.Next] = null;
                item.Parent = null;
            }

		    base.ClearItems();
	    }

        /// <summary>
        /// Three cases by position. At index 0 the new folder points at the old first folder and
        /// becomes Child. At the last index it ends the chain and its predecessor points at it. In
        /// between, inserting B at index 1 into A, C gives A.Next = B and B.Next = C.
        /// </summary>
        private void UpdateLinks(int index, PdfPortfolioFolder newItem)
        {
            if (index == 0)
            {
                if (Count > 1)
                {
                    newItem.CosDictionary[PdfNames.Next] = Items[1].CosDictionary;
                }

                this.parent.CosDictionary[PdfNames.Child] = newItem.CosDictionary;
            }
            else if (index == Count - 1)
            {
                //last node
                newItem.CosDictionary[PdfNames.Next] = null;

                if (Count > 1)
                {
                    Items[index - 1].CosDictionary[PdfNames.Next] = newItem.CosDictionary;
                }
            }
            else
            {
                Items[index - 1].CosDictionary[PdfNames.Next] = newItem.CosDictionary;
                newItem.CosDictionary[PdfNames.Next] = Items[index + 1].CosDictionary;
            }
        }

        /// <summary>
        /// Walks from Child along Next and returns the node just before the given dictionary. It
        /// returns null when that dictionary is the first node, when the chain is empty, or when a
        /// repeated node shows a loop. If the dictionary never appears, the last node reached is
        /// returned.
        /// </summary>
        private PdfCosDictionary GetParentNode(PdfCosDictionary child)
        {
            PdfCosDictionary parentNode = null;
            
            PdfCosDictionary node = parent.CosDictionary[PdfNames.Child] as PdfCosDictionary;
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();

            while (node != null && node != child)
            {
                if (!visited.Add(node))
                {
                    return null;
                }
                parentNode = node;
                node = node[PdfNames.Next] as PdfCosDictionary;
            }

            return parentNode;
        }
    }
}
