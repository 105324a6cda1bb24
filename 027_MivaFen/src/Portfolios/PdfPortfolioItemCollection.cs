/*
 * Exposes a document's embedded files as a list of PdfPortfolioItem and keeps a flat array of
 * key/dictionary pairs in the same order. Loading walks the EmbeddedFiles name tree under the
 * root's Names entry, copies each leaf pair into the array and wraps each pair as an item. The
 * overridden insert, replace, remove and clear methods update the array alongside the list, so
 * entry 2i is item i's key and entry 2i+1 is its file dictionary. AddOutline rewrites the keys and
 * sorts by them, and the string indexer finds an item by key.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;
using System;
using System.Collections.Generic;


namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents collection of portfolio items.
    /// </summary>
    public class PdfPortfolioItemCollection : Collection<PdfPortfolioItem>
    {
        /// <summary>
        /// Holds Count * 2 entries; CloneDirectory hands out this same array.
        /// </summary>
        private PdfCosArray m_itemArray;

        internal PdfPortfolioItemCollection(PdfCosDictionary root)
        {
            var sortNames = root[PdfNames.Names] as PdfCosDictionary;
            PdfCosDictionary dbNames = null;
            if (sortNames != null)
            {
                dbNames = sortNames[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (dbNames != null)
                {
                    m_itemArray = FlattenNameTree(dbNames);
                }
            }
            // With no Names or EmbeddedFiles entry, the collection starts empty but still has an
            // array for later inserts.
            if (m_itemArray == null)
            {
                m_itemArray = new PdfCosArray();
            }
            int elements = 0;
            while (elements < m_itemArray.Length)
            {
                // Turns pairs into items in order: six entries give items 0, 1 and 2 from entries
                // 0-1, 2-3 and 4-5. base.InsertItem skips the override, which would add each pair
                // to the array a second time.
                var item = new PdfPortfolioItem(m_itemArray[elements + 1] as PdfCosDictionary);
                item.ListPage = m_itemArray[elements] as PdfCosString;
                base.InsertItem(elements / 2, item);
                elements = elements + 2;
            }
        }

        internal PdfCosArray CloneDirectory
        {
            get
            {
                return m_itemArray;
            }
        }

        #region Private helper methods

        private PdfCosArray FlattenNameTree(PdfCosDictionary root)
        {
            var levelArray = new PdfCosArray();
            CollectNameTreeEntries(levelArray, root);
            return levelArray;
        }

        private void CollectNameTreeEntries(PdfCosArray levelArray, PdfCosDictionary root)
        {
            CollectNameTreeEntries(levelArray, root, new List<PdfCosDictionary>());
        }

        private void CollectNameTreeEntries(PdfCosArray levelArray, PdfCosDictionary root, List<PdfCosDictionary> ancestors)
        {
            PdfCosArray namesArray = root[PdfNames.Names] as PdfCosArray;
            PdfCosArray kidsArray;
            if (namesArray != null)
            {
                int index = 0;
                while (index < namesArray.Length)
                {
                    var stringName = namesArray[index] as PdfCosString;
                    // Keeps a pair only when its value is a dictionary, so the flat array stays in
                    // key/value order even when a leaf holds other values.
                    var nameDictionary = namesArray[index + 1] as PdfCosDictionary;
                    if (nameDictionary != null)
                    {
                        levelArray.Add(stringName);
                        levelArray.Add(nameDictionary);
                    }
                    index = index + 2;
                }
            }
            kidsArray = root[PdfNames.Kids] as PdfCosArray;
            if (kidsArray != null)
            {
                // ancestors holds the nodes on the current path. A kid that is one of them is
                // skipped, which stops a Kids cycle from recursing forever. The node is removed
                // again on the way back up.
                ancestors.Add(root);
                int index = 0;
                while (index < kidsArray.Length)
                {
                    var kid = kidsArray[index] as PdfCosDictionary;
                    if (!ancestors.Exists(a => ReferenceEquals(a, kid)))
                    {
                        CollectNameTreeEntries(levelArray, kid, ancestors);
                    }
                    index++;
                }
                ancestors.RemoveAt(ancestors.Count - 1);
            }
        }
        #endregion

        #region override methods

        /// <summary>
        /// Inserts element into the <see cref="T:System.Collections.ObjectModel.Collection`1" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="newItem" /> should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        protected override void InsertItem(int index, PdfPortfolioItem newItem)
        {
            // Ignores an item already in the collection without error, so the array never gets a
            // second pair for it.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                // portfolio requires string identifiers, so we set it particularly to date and count
                if (string.IsNullOrEmpty(newItem.ListPage.Value))
                {
                    // Example: with Ticks 638000000000000000 and Count 4 after the insert, the key
                    // becomes "6380000000000000004".
                    newItem.ListPage.Value = DateTime.Now.Ticks.ToString() + Count.ToString();
                }
                // Item index i maps to array positions 2i and 2i+1, and later pairs shift along by
                // two.
                m_itemArray.Insert(index * 2, newItem.ListPage);
                m_itemArray.Insert(index * 2 + 1, newItem.AddOutline.Register);
            }
        }
        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfPortfolioItem newItem)
        {
            base.SetItem(index, newItem);
            m_itemArray[index * 2] = newItem.ListPage;
            m_itemArray[index * 2 + 1] = newItem.AddOutline.Register;
        }
        /// <summary>
        /// Removes the element at the specified index of the <see cref="T:System.Collections.ObjectModel.Collection`1" />.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // Removes the value at 2i+1 first. Removing 2i first would shift the value down to 2i,
            // and the second call would then delete the next item's key.
            m_itemArray.RemoveAt(index * 2 + 1);
            m_itemArray.RemoveAt(index * 2);
        }

        /// <summary>
        /// Removes all elements from the <see cref="T:System.Collections.ObjectModel.Collection`1" />.
        /// </summary>
        protected override void ClearItems()
        {
            m_itemArray.Clear();
            base.ClearItems();
        }
        #endregion

        internal void AddOutline()
        {
            var parser = DatabaseSerializer.AttachConfig;
            for (int i = 0; i < Count; i++)
            {
                // Rewrites every key through the parser before sorting, replacing the stored key
                // strings.
                Items[i].ListPage.Value = parser.NavigateLine(parser.DisableDevice(Items[i].ListPage.Value));
            }
            // Use bubble sorting.
            bool sorted = false;
            while (!sorted)
            {
                sorted = true;
                for (int i = 0; i < Count - 1; i++)
                {
                    if (string.CompareOrdinal(Items[i].ListPage.Value, Items[i + 1].ListPage.Value) > 0)
                    {
                        PdfPortfolioItem temp = Items[i];
                        // Assigning through base[i] runs the SetItem override, so each swap also
                        // swaps the two pairs in m_itemArray. Example: with keys "b" then "a", the
                        // first pass swaps them and the second pass makes no swap, which ends the
                        // loop.
                        base[i] = Items[i + 1];
                        base[i + 1] = temp;
                        sorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="PdfPortfolioItem" /> with the specified name.
        /// </summary>
        /// <returns>The <see cref="PdfPortfolioItem" /> with specified name, or null if the name is not found.</returns>
        public PdfPortfolioItem this[string name]
        {
            get
            {
                PdfPortfolioItem result = null;
                // Scans linearly with exact, case-sensitive comparison; when keys repeat, the
                // first matching item is returned.
                for (int i = 0; i < Count; i++)
                {
                    if (Items[i].ListPage.Value == name)
                    {
                        result = Items[i];
                        break;
                    }
                }

                return result;
            }
        }
    }
}
