/*
 * Keeps a list of JavaScript blocks in step with a flat PdfCosArray of alternating key and
 * dictionary entries, so item i sits at array slots 2i and 2i+1. On construction, the catalog's
 * /Names /JavaScript name tree is flattened depth-first into that array, and each pair is wrapped
 * as a block. The InsertItem, SetItem, RemoveItem and ClearItems overrides repeat every list
 * change in the array. Sort and Add go through those overrides, so the array follows them too.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Represents a collection of Document-level JavaScript blocks.
    /// </summary>
    public class PdfJavaScriptBlockCollection : Collection<PdfJavaScriptBlock>
    {
        #region Members

        /// <summary>
        /// Length is twice Count; every list operation below adjusts it in pairs.
        /// </summary>
        PdfCosArray m_CosJavaScriptBlocksArray;

        #endregion Members

        #region Constructors

        internal PdfJavaScriptBlockCollection(PdfCosDictionary cosCatalogDictionary)
        {
            PdfCosDictionary cosNamesDictionary = cosCatalogDictionary[PdfNames.Names] as PdfCosDictionary;
            PdfCosDictionary cosJavaScriptTreeRoot;

            if (cosNamesDictionary != null)
            {
                cosJavaScriptTreeRoot = cosNamesDictionary[PdfNames.JavaScript] as PdfCosDictionary;
                if (cosJavaScriptTreeRoot != null)
                {
                    m_CosJavaScriptBlocksArray = this.BuildCosJavaScriptBlocksArray(cosJavaScriptTreeRoot);
                }
            }

            // A catalog with no /Names dictionary, or one without a /JavaScript tree, leaves an
            // empty array and an empty collection.
            if (m_CosJavaScriptBlocksArray == null)
            {
                m_CosJavaScriptBlocksArray = new PdfCosArray();
            }

            int count = m_CosJavaScriptBlocksArray.Length;

            // Steps two slots at a time: the key at column, its dictionary at column + 1, stored
            // as item column / 2.
            for (int column = 0; column < count; column += 2)
            {
                PdfJavaScriptBlock pdfJavaScriptBlock = new PdfJavaScriptBlock(m_CosJavaScriptBlocksArray[column + 1] as PdfCosDictionary);

                pdfJavaScriptBlock.CosKeyString = m_CosJavaScriptBlocksArray[column] as PdfCosString;

                // Calls base.InsertItem directly because the pair is already in the array; going
                // through the override would insert it a second time.
                base.InsertItem(column / 2, pdfJavaScriptBlock);
            }
        }

        #endregion Constructors

        #region Properties

        internal PdfCosArray CosJavaScriptBlockArray
        {
            get { return m_CosJavaScriptBlocksArray; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Starts from an empty array so the recursive fill below only ever appends.
        /// </summary>
        PdfCosArray BuildCosJavaScriptBlocksArray(PdfCosDictionary cosParentJavaScriptDictionary)
        {
            PdfCosArray cosJavaScriptBlocksArray = new PdfCosArray();

            FillNameTree(cosJavaScriptBlocksArray, cosParentJavaScriptDictionary);

            return cosJavaScriptBlocksArray;
        }

        /// <summary>
        /// Leaf pairs of a node come before those of its kids, in order. Example: a root with Names
        /// [(a) d1] and Kids [k1], where k1 has Names [(b) d2 (c) 5], gives (a) d1 (b) d2. The (c)
        /// pair is dropped because 5 is not a dictionary.
        /// </summary>
        void FillNameTree(PdfCosArray cosNamesArray, PdfCosDictionary cosJavaScriptDictionary)
        {
            PdfCosArray cosNamesNodesArray = cosJavaScriptDictionary[PdfNames.Names] as PdfCosArray;
            PdfCosArray cosKids;

            if (cosNamesNodesArray != null)
            {
                // Integer division ignores a trailing unpaired element in an odd-length /Names
                // array.
                int treePairsCount = cosNamesNodesArray.Length / 2;

                for (int index = 0; index < treePairsCount; index++)
                {
                    PdfCosString cosKey = cosNamesNodesArray[2 * index] as PdfCosString;
                    PdfCosDictionary cosValueDictionary = cosNamesNodesArray[2 * index + 1] as PdfCosDictionary;

                    if (cosKey != null && cosValueDictionary != null)
                    {
                        cosNamesArray.Add(cosKey);
                        cosNamesArray.Add(cosValueDictionary);
                    }
                }
            }

            cosKids = cosJavaScriptDictionary[PdfNames.Kids] as PdfCosArray;

            if (cosKids != null)
            {
                for (int index = 0; index < cosKids.Length; index++)
                {
                    PdfCosDictionary cosKidsDictionary = cosKids[index] as PdfCosDictionary;

                    FillNameTree(cosNamesArray, cosKidsDictionary);
                }
            }
        }

        /// <summary>
        /// Inserts an element into the System.Collections.ObjectModel.Collection(T) at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which newItem should be inserted.</param>
        /// <param name="newItem">A new item.</param>
        protected override void InsertItem(int index, PdfJavaScriptBlock newItem)
        {
            // IndexOf uses reference equality here, so adding the same block instance twice is
            // silently ignored.
            if (this.IndexOf(newItem) == -1) // item not in collection
            {
                base.InsertItem(index, newItem);

                if (String.IsNullOrEmpty(newItem.Name))
                {
                    // An unnamed block gets a key built from the current tick count plus Count.
                    // The key is written only into the array; the block's own key object is left
                    // unchanged.
                    m_CosJavaScriptBlocksArray.Insert(index * 2, new PdfCosString(System.DateTime.Now.Ticks.ToString() + this.Count.ToString()));
                }
                else
                {
                    m_CosJavaScriptBlocksArray.Insert(index * 2, newItem.CosKeyString);
                }

                // The dictionary goes right after its key, at 2 * index + 1, which is where it
                // ends up once the key insert above has shifted later pairs.
                m_CosJavaScriptBlocksArray.Insert(index * 2 + 1, newItem.CosJavaScriptDictionary);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfJavaScriptBlock newItem)
        {
            // Both array slots are overwritten, so the pair keeps the new block's key object and
            // dictionary.
            base.SetItem(index, newItem);

            m_CosJavaScriptBlocksArray[index * 2] = newItem.CosKeyString;
            m_CosJavaScriptBlocksArray[index * 2 + 1] = newItem.CosJavaScriptDictionary;
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            // The dictionary slot is removed first; removing slot 2 * index first would shift the
            // dictionary down, and the second call would then delete the next item's key.
            m_CosJavaScriptBlocksArray.RemoveAt(index * 2 + 1);
            m_CosJavaScriptBlocksArray.RemoveAt(index * 2);
        }

        /// <summary>
        /// Removes all elements from the System.Collections.ObjectModel.Collection(T).
        /// </summary>
        protected override void ClearItems()
        {
            // Clearing the array directly avoids a per-item RemoveItem; the list and array are
            // both empty afterwards.
            m_CosJavaScriptBlocksArray.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// Sorts by Name with a bubble sort that repeats passes until none swaps. Example: names b,
        /// a become a, b after one swap and one clean pass. Swaps go through this[] and so through
        /// SetItem, which keeps the array pairs in the same order.
        /// </summary>
        internal void Sort()
        {
            bool done = false;

            while (!done)
            {
                done = true;

                for (int index = 0; index < this.Count - 1; index++)
                {
                    // Uses String.CompareTo, which compares culture-sensitively rather than
                    // ordinally.
                    if (this[index].Name.CompareTo(this[index + 1].Name) > 0)
                    {
                        PdfJavaScriptBlock current = this[index];
                        this[index] = this[index + 1];
                        this[index + 1] = current;
                        done = false;
                    }
                }
            }
        }

        /// <summary>
        /// Adds an element with the specified JavaScript text.
        /// </summary>
        /// <param name="javaScript">he JavaScript text.</param>
        public void Add(string javaScript)
        {
            // The new block has an empty name, so InsertItem gives it a generated key in the
            // array.
            PdfJavaScriptBlock pdfJavaScriptBlock = new PdfJavaScriptBlock();

            pdfJavaScriptBlock.SourceCode = javaScript;
            base.Add(pdfJavaScriptBlock);
        }

        /// <summary>
        /// Gets the javascript block with the specified name.
        /// </summary>
        public PdfJavaScriptBlock this[string name]
        {
            // Returns the first item whose Name equals the given string exactly, or null when none
            // matches.
            get
            {
                PdfJavaScriptBlock result = null;

                for (int index = 0; index < this.Count; index++)
                {
                    if (this[index].Name == name)
                    {
                        result = this[index];
                        break;
                    }
                }

                return result;
            }
        }

        #endregion Methods
    }
}
