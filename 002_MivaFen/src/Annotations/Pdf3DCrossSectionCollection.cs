/*
 * Keeps a list of Pdf3DCrossSection wrappers and the /SA array of the owning dictionary in step.
 * The constructor loads one wrapper per dictionary element of an existing /SA and skips other
 * elements. The Collection overrides mirror each insert, replace, remove and clear into /SA,
 * creating the array on the first insert or replace and assigning null to the entry once it is
 * cleared or its last element is removed.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a collection of 3D cross sections.
    /// </summary>
    public class Pdf3DCrossSectionCollection : Collection<Pdf3DCrossSection>
    {
        PdfCosDictionary dictionary;

        internal Pdf3DCrossSectionCollection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            PdfCosArray saArray = dictionary.GetKeyValueAsArray("/SA", null);

            if (saArray != null)
            {
                for (int i = 0; i < saArray.Length; i++)
                {
                    // Elements that are not dictionaries are skipped and get no wrapper.
                    PdfCosDictionary caDict = saArray[i] as PdfCosDictionary;

                    if (caDict != null)
                    {
                        Pdf3DCrossSection caSection = new Pdf3DCrossSection(caDict);

                        this.Items.Add(caSection);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts 3D cross sections into collection.
        /// </summary>
        /// <param name="index">0-based index.</param>
        /// <param name="newItem">3D cross section.</param>
        protected override void InsertItem(int index, Pdf3DCrossSection newItem)
        {
            PdfCosArray saArray = this.dictionary.GetKeyValueAsArray("/SA", null);

            if (saArray == null)
            {
                saArray = new PdfCosArray();

                this.dictionary[PdfNames.SA] = saArray;
            }

            // An item whose dictionary is already in /SA is ignored without an error, so adding
            // the same cross section twice leaves one copy.
            if (saArray.IndexOf(newItem.CosDictionary) == -1)
            {
                base.InsertItem(index, newItem);

                // The dictionary goes in at the same index as the wrapper, keeping list positions
                // and /SA positions matched.
                saArray.Insert(index, newItem.CosDictionary);
            }
        }

        /// <summary>
        /// Sets 3D cross sections into collection.
        /// </summary>
        /// <param name="index">0-based index.</param>
        /// <param name="newItem">3D cross section.</param>
        protected override void SetItem(int index, Pdf3DCrossSection newItem)
        {
            PdfCosArray saArray = this.dictionary.GetKeyValueAsArray("/SA", null);

            if (saArray == null)
            {
                saArray = new PdfCosArray();

                this.dictionary[PdfNames.SA] = saArray;
            }

            base.SetItem(index, newItem);

            // The replacement dictionary takes the same /SA position as the replaced wrapper.
            saArray[index] = newItem.CosDictionary;
        }

        /// <summary>
        /// Removes 3D cross section from index.
        /// </summary>
        /// <param name="index">0-based index.</param>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal because after base.RemoveItem the index refers to
            // the next item.
            Pdf3DCrossSection removedItem = this[index];

            base.RemoveItem(index);

            PdfCosArray saArray = this.dictionary[PdfNames.SA] as PdfCosArray;

            if (saArray != null)
            {
                saArray.Remove(removedItem.CosDictionary);

                // An empty array is not kept; /SA is assigned null instead.
                if (saArray.Length == 0)
                {
                    this.dictionary[PdfNames.SA] = null;
                }
            }
        }

        /// <summary>
        /// Clears collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            this.dictionary[PdfNames.SA] = null;
        }
    }
}
