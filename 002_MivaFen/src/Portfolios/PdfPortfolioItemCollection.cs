/*
 * Exposes the embedded files of a document as a list of portfolio items backed by a flat key/value
 * array. The constructor walks the Names/EmbeddedFiles name tree, collects every leaf pair into a
 * new array and builds one item per pair. Item i always corresponds to array positions 2i (key)
 * and 2i+1 (file specification dictionary), and the collection overrides keep both in step.
 * SortItems reorders items through the indexer, so the array follows each swap.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represent collection of portfolio items.
    /// </summary>
    public class PdfPortfolioItemCollection : Collection<PdfPortfolioItem>
    {
        #region var..
        /// <summary>
        /// Flat array of alternating key strings and file specification dictionaries. It is built
        /// here from the tree's leaves rather than taken from the tree.
        /// </summary>
        PdfCosArray m_names;
        #endregion

        #region ..constructors..
        internal PdfPortfolioItemCollection(PdfCosDictionary cosObject)
        {
            PdfCosDictionary nm = cosObject[PdfNames.Names] as PdfCosDictionary;

            if (nm != null)
            {
                PdfCosDictionary efnamenode = nm[PdfNames.EmbeddedFiles] as PdfCosDictionary;

                if (efnamenode != null)
                {
                    m_names = CollectEmbeddedFiles(efnamenode);
                }
            }

            if (m_names == null)
            {
                m_names = new PdfCosArray();
            }

            // Steps two at a time so that i/2 is the item index. Calling base.InsertItem skips the
            // override, which would insert the pair into m_names a second time.
            for (int i = 0; i < m_names.Length; i += 2)
            {
                PdfPortfolioItem pi = new PdfPortfolioItem(m_names[i + 1] as PdfCosDictionary);
                pi.FileNameKey = m_names[i] as PdfCosString;
                base.InsertItem(i / 2, pi);
            }
        }
        #endregion

        #region ..properties..
        internal PdfCosArray CosArray
        {
            get
            {
                return m_names;
            }
        }
        #endregion

        #region ..methods..
        private PdfCosArray CollectEmbeddedFiles(PdfCosDictionary nameTree)
        {
            PdfCosArray entries = new PdfCosArray();

            CollectNameTreeEntries(entries, nameTree);
            return entries;
        }

        /// <summary>
        /// Walks the tree iteratively. The visited set skips a node reached more than once, so a
        /// node listed twice or a loop among Kids neither repeats entries nor runs forever.
        /// </summary>
        private void CollectNameTreeEntries(PdfCosArray entries, PdfCosDictionary node)
        {
            var visited = new HashSet<PdfCosDictionary>();
            var pending = new Stack<PdfCosDictionary>();
            pending.Push(node);

            while (pending.Count > 0)
            {
                PdfCosDictionary current = pending.Pop();

                if (current == null || !visited.Add(current))
                {
                    continue;
                }

                PdfCosArray names = current[PdfNames.Names] as PdfCosArray;

                if (names != null)
                {
                    // The i + 1 bound ignores a trailing unpaired element. A pair whose value is
                    // not a dictionary is skipped, while a key that is not a string is added as
                    // null.
                    for (var i = 0; i + 1 < names.Length; i += 2)
                    {
                        var key = names[i] as PdfCosString;
                        var value = names[i + 1] as PdfCosDictionary;

                        if (value != null)
                        {
                            entries.Add(key);
                            entries.Add(value);
                        }
                    }
                }

                PdfCosArray kids = current[PdfNames.Kids] as PdfCosArray;

                if (kids != null)
                {
                    // Pushing kids in reverse order makes them pop in their original order. Leaf
                    // entries therefore come out left to right, as the tree stores them.
                    for (int i = kids.Length - 1; i >= 0; i--)
                    {
                        PdfCosDictionary item = kids[i] as PdfCosDictionary;

                        if (item != null)
                        {
                            pending.Push(item);
                        }
                    }
                }
            }
        }

        protected override void InsertItem(int index, PdfPortfolioItem newItem)
        {
            // An item already in the collection is ignored without an error.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);

                // An empty key is replaced with the current tick count followed by Count. Count
                // already includes the new item here, so inserting into a collection of 3 appends
                // "4". FileNameKey itself must not be null.
                if (string.IsNullOrEmpty(newItem.FileNameKey.Value))
                {
                    newItem.FileNameKey.Value = System.DateTime.Now.Ticks.ToString() + Count.ToString();
                }

                // Inserting the key at 2i and then the dictionary at 2i+1 shifts every later pair
                // by two, which keeps the 2i/2i+1 mapping for all items.
                m_names.Insert(index * 2, newItem.FileNameKey);
                m_names.Insert((index * 2) + 1, newItem.FileSpecification.Dictionary);
            }
        }

        /// <summary>
        /// Overwrites the pair in place. Unlike InsertItem, this does not check for duplicates or
        /// fill in an empty key.
        /// </summary>
        protected override void SetItem(int index, PdfPortfolioItem newItem)
        {
            base.SetItem(index, newItem);

            m_names[index * 2] = newItem.FileNameKey;
            m_names[(index * 2) + 1] = newItem.FileSpecification.Dictionary;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            // Removing the value at 2i+1 before the key at 2i keeps the key's index from shifting
            // before it is removed. For example, index 1 removes position 3, then position 2.
            m_names.RemoveAt((index * 2) + 1);
            m_names.RemoveAt(index * 2);
        }

        protected override void ClearItems()
        {
            m_names.Clear();
            base.ClearItems();
        }
        #endregion

        #region ..events..
        /// <summary>
        /// Sorts the items by ordinal comparison of their keys in the standard encoding, since name
        /// tree keys must be in sorted order; the keys themselves are left as they are.
        /// </summary>
        internal void SortItems()
        {
            var cache = WinAnsiEncoding.Instance;

            string[] keys = new string[Count];
            for (int i = 0; i < Count; i++)
            {
                // The comparison keys are taken from a WinAnsiEncoding round trip of each key
                // value. The stored key strings are not changed.
                keys[i] = cache.GetString(cache.GetBytes(this[i].FileNameKey.Value));
            }

            bool done = false;

            while (!done)
            {
                done = true;

                // Repeated passes of adjacent swaps until a pass makes none. Each assignment
                // through this[] runs SetItem, so m_names is rewritten pair by pair, and keys[] is
                // swapped in parallel to stay aligned with the items.
                for (int i = 0; i < Count - 1; i++)
                {
                    if (string.CompareOrdinal(keys[i], keys[i + 1]) > 0)
                    {
                        var tmp = this[i];
                        this[i] = this[i + 1];
                        this[i + 1] = tmp;
                        var tmpKey = keys[i];
                        keys[i] = keys[i + 1];
                        keys[i + 1] = tmpKey;
                        done = false;
                    }
                }
            }
        }
        #endregion

        #region ..indexers..
        /// <summary>
        /// Linear search with an exact, case-sensitive comparison of key values. The first match is
        /// returned, and null is returned when there is none.
        /// </summary>
        public PdfPortfolioItem this[string name]
        {
            get
            {
                PdfPortfolioItem result = null;

                for (int i = 0; i < Count; i++)
                {
                    if (this[i].FileNameKey.Value == name)
                    {
                        result = this[i];
                        break;
                    }
                }

                return result;
            }
        }
        #endregion
    }
}
