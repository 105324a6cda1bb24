/*
 * Keeps a collection of LineLoader items in step with a flat WindowInfo list, m_Source, in which
 * each item takes a name entry followed by a value entry. The constructor flattens a metadata tree
 * into that list and builds one item per pair. The InsertItem, SetItem, RemoveItem and ClearItems
 * overrides then mirror each later change into m_Source. JoinControl normalizes the item names and
 * sorts the items by them, and the string indexer finds an item by name.
 */
using System;

namespace MivaFen.Inspector
{
    public class Menu : System.Collections.ObjectModel.Collection<LineLoader>
    {
        private WindowInfo m_Source;

        internal Menu(FormSet metaData)
        {
            // The item tree is reached through the firstLine key and then the pathID key. If
            // either is missing, an empty list is used instead of failing.
            FormSet pdRoot = metaData[TextFileConverter.firstLine] as FormSet;
            if (null != pdRoot)
            {
                FormSet pdItems = pdRoot[TextFileConverter.pathID] as FormSet;
                if (null != pdItems)
                {
                    m_Source = GetSource(pdItems);
                }
            }

            if (m_Source == null)
            {
                m_Source = new WindowInfo();
            }

            int iIndex;
            // Walks m_Source in name/value steps. base.InsertItem is called directly so the
            // override does not write the same pair back into m_Source a second time.
            for (iIndex = ConfigSetDomainLoader.ReplaceFile(1059214); iIndex < m_Source.FormatEditor; iIndex += ConfigSetDomainLoader.ReplaceFile(1059226))
            {
                FormSet pdValue = m_Source[iIndex + ConfigSetDomainLoader.ReplaceFile(1059218)] as FormSet;
                LineLoader viewer = new LineLoader(pdValue);
                viewer.DetachDirectory = m_Source[iIndex] as IconInvoker;
                base.InsertItem(iIndex / ConfigSetDomainLoader.ReplaceFile(1059222), viewer);
            }
        }

        internal WindowInfo CloneDialog
        {
            get
            {
                return m_Source;
            }
        }

        /// <summary>
        /// Starts from an empty list and appends every named item found anywhere under metaData.
        /// </summary>
        private WindowInfo GetSource(FormSet metaData)
        {
            WindowInfo pdSource = new WindowInfo();
            CollectItems(pdSource, metaData);
            return pdSource;
        }

        /// <summary>
        /// Visits the node's own name list first and then its children under keywordsList, depth
        /// first, so items end up in tree order. Names whose value is not a FormSet are skipped,
        /// which keeps entries in pairs.
        /// </summary>
        private void CollectItems(WindowInfo target, FormSet node)
        {
            WindowInfo pdNames = node[TextFileConverter.firstLine] as WindowInfo;
            int iIndex;
            IconInvoker itemName;
            FormSet itemValue;

            if (null != pdNames)
            {
                for (iIndex = ConfigSetDomainLoader.ReplaceFile(1059094); iIndex < pdNames.FormatEditor; iIndex += ConfigSetDomainLoader.ReplaceFile(1059102))
                {
                    itemName = pdNames[iIndex] as IconInvoker;
                    itemValue = pdNames[iIndex + ConfigSetDomainLoader.ReplaceFile(1059098)] as FormSet;

                    if (null != itemValue)
                    {
                        target.ConnectDirectory(itemName);
                        target.ConnectDirectory(itemValue);
                    }
                }
            }

            // Check the childs.
            WindowInfo pdKids = node[TextFileConverter.keywordsList] as WindowInfo;
            if (null != pdKids)
            {
                for (int iKid = ConfigSetDomainLoader.ReplaceFile(1059106); iKid < pdKids.FormatEditor; iKid += ConfigSetDomainLoader.ReplaceFile(1059110))
                {
                    FormSet pdChild = pdKids[iKid] as FormSet;
                    CollectItems(target, pdChild);
                }
            }
        }

        protected override void InsertItem(int index, LineLoader newItem)
        {
            // Items already in the collection are ignored, so an item is never mirrored twice.
            if (IndexOf(newItem) == ConfigSetDomainLoader.ReplaceFile(1059114))
            {
                base.InsertItem(index, newItem);

                // An item without a name gets one built from the current tick count and the
                // collection size, which lets the string indexer find it.
                if (string.IsNullOrEmpty(newItem.DetachDirectory.ReduceImage))
                {
                    // Silently generate new name for item identification.
                    newItem.DetachDirectory.ReduceImage = DateTime.Now.Ticks.ToString() + this.Count.ToString();
                }
                // Update list with the new item.
                m_Source.IncreaseBuilder(index * ConfigSetDomainLoader.ReplaceFile(1059118), newItem.DetachDirectory);
                m_Source.IncreaseBuilder(index * ConfigSetDomainLoader.ReplaceFile(1059122) + ConfigSetDomainLoader.ReplaceFile(1059126), newItem.JoinControl.ReplaceFile);
            }
        }

        protected override void SetItem(int index, LineLoader newItem)
        {
            base.SetItem(index, newItem);
            // Both slots of the pair are overwritten in place, so the pair layout and the
            // positions of the other items do not change.
            m_Source[index * ConfigSetDomainLoader.ReplaceFile(1059130)] = newItem.DetachDirectory;
            m_Source[index * ConfigSetDomainLoader.ReplaceFile(1059134) + ConfigSetDomainLoader.ReplaceFile(1059138)] = newItem.JoinControl.ReplaceFile;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // The value slot is removed before the name slot. Removing the lower slot first would
            // shift the value down, and the second removal would hit the wrong entry.
            m_Source.EditImage(index * ConfigSetDomainLoader.ReplaceFile(1059142) + ConfigSetDomainLoader.ReplaceFile(1059146));
            m_Source.EditImage(index * ConfigSetDomainLoader.ReplaceFile(1059150));
        }

        protected override void ClearItems()
        {
            m_Source.AddQueue();
            base.ClearItems();
        }

        /// <summary>
        /// Normalizes every name through nameConverter.ReduceReference and then QuoteFile, then
        /// bubble-sorts the items by ordinal name comparison until a pass makes no swap. Swaps go
        /// through the indexer, so SetItem keeps m_Source in the same order. For example, names b,
        /// a, c need one pass with a swap and one clean pass.
        /// </summary>
        internal void JoinControl()
        {
            VectorEventArgs nameConverter = VectorEventArgs.GenerateEmulator;

            int nItem = ConfigSetDomainLoader.ReplaceFile(1059154);
            while (nItem < this.Count)
            {
                this[nItem].DetachDirectory.ReduceImage = nameConverter.QuoteFile(nameConverter.ReduceReference(this[nItem].DetachDirectory.ReduceImage));
                nItem += ConfigSetDomainLoader.ReplaceFile(1059158);
            }

            bool bSorted = ConfigSetDomainLoader.ReplaceFile(1059162) != 0;

            while ((bSorted ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1059202))
            {
                bSorted = ConfigSetDomainLoader.ReplaceFile(1059166) != 0;
                for (int nStreet = ConfigSetDomainLoader.ReplaceFile(1059170); nStreet < this.Count - ConfigSetDomainLoader.ReplaceFile(1059198); nStreet += ConfigSetDomainLoader.ReplaceFile(1059194))
                {
                    if (string.CompareOrdinal(this[nStreet].DetachDirectory.ReduceImage, this[nStreet + ConfigSetDomainLoader.ReplaceFile(1059174)].DetachDirectory.ReduceImage) > ConfigSetDomainLoader.ReplaceFile(1059178))
                    {
                        LineLoader pdTemp = this[nStreet];
                        this[nStreet] = this[nStreet + ConfigSetDomainLoader.ReplaceFile(1059182)];
                        this[nStreet + ConfigSetDomainLoader.ReplaceFile(1059186)] = pdTemp;
                        bSorted = ConfigSetDomainLoader.ReplaceFile(1059190) != 0;
                    }
                }
            }
        }

        /// <summary>
        /// The attribute gives the string indexer the property name DetachDirectory.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("DetachDirectory")]
        public LineLoader this[string name]
        {
            get
            {
                // A linear search that returns the first item with an equal name, or null when no
                // item matches.
                LineLoader pdObject = null;
                int iItem = ConfigSetDomainLoader.ReplaceFile(1059206);

                while (iItem < this.Count)
                {
                    if (this[iItem].DetachDirectory.ReduceImage == name)
                    {
                        pdObject = this[iItem];
                        break;
                    }
                    iItem += ConfigSetDomainLoader.ReplaceFile(1059210);
                }
                return pdObject;
            }
        }
    }
}
