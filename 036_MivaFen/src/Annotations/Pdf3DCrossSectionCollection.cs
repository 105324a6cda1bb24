using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Win;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation's cross section collection.
    /// </summary>
    public class Pdf3DCrossSectionCollection : Collection<Pdf3DCrossSection>
    {
        #region private fields

        private Core.Cos.PdfCosDictionary dictionary;

        #endregion

        #region internal constructors

        /// <summary>
        /// The collection is filled from the existing array. Entries that are not dictionaries are
        /// skipped, so a collection index can differ from the array index.
        /// </summary>
        internal Pdf3DCrossSectionCollection(Core.Cos.PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            Core.Cos.PdfCosArray cSecitons = dictionary.GetArray(StringResources.GetString(491062), null);

            if (cSecitons != null)
            {
                for (int i = 0; i < cSecitons.Length; i++)
                {
                    Core.Cos.PdfCosDictionary dictItem = cSecitons[i] as Core.Cos.PdfCosDictionary;

                    if (dictItem != null)
                    {
                        Pdf3DCrossSection cSection = new Pdf3DCrossSection(dictItem);
                        // The base insert is used directly, because InsertItem would find the
                        // dictionary already in the array and skip it.
                        base.InsertItem(Count, cSection);
                    }
                }
            }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Called before item is inserted to collection.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">New item.</param>
        protected override void InsertItem(int index, Pdf3DCrossSection newItem)
        {
            Core.Cos.PdfCosArray cSecitons = dictionary.GetArray(StringResources.GetString(491062), null);

            if (cSecitons == null)
            {
                cSecitons = new Core.Cos.PdfCosArray();
                dictionary[PdfNames.SA] = cSecitons;
            }

            // An item whose dictionary is already in the array is ignored without error and is
            // added to neither list. This keeps the collection and the array in step.
            if (cSecitons.IndexOf(newItem.Dictionary) == -1)
            {
                base.InsertItem(index, newItem);
                cSecitons.Insert(index, newItem.Dictionary);
            }
        }

        /// <summary>
        /// Called before item is set(assigned) to collection.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">New item.</param>
        protected override void SetItem(int index, Pdf3DCrossSection newItem)
        {
            Core.Cos.PdfCosArray cSecitons = dictionary.GetArray(StringResources.GetString(491062), null);

            if (cSecitons == null)
            {
                cSecitons = new Core.Cos.PdfCosArray();
                dictionary[PdfNames.SA] = cSecitons;
            }

            // The collection slot and the array slot at the same index are replaced together.
            base.SetItem(index, newItem);
            cSecitons[index] = newItem.Dictionary;
        }

        /// <summary>
        /// Called before collection item is removed.
        /// </summary>
        /// <param name="index">Item index.</param>
        protected override void RemoveItem(int index)
        {
            // The item is captured before removal because its dictionary is needed to find the
            // matching array entry.
            Pdf3DCrossSection item = this[index];

            base.RemoveItem(index);

            Core.Cos.PdfCosArray cSecitons = dictionary[PdfNames.SA] as Core.Cos.PdfCosArray;

            if (cSecitons != null)
            {
                cSecitons.Remove(item.Dictionary);

                // An empty array is cleared from the dictionary rather than kept as an empty
                // entry.
                if (cSecitons.Length == 0)
                {
                    dictionary[PdfNames.SA] = null;
                }
            }
        }

        /// <summary>
        /// Called before collection is cleared.
        /// </summary>
        protected override void ClearItems()
        {
            // Clearing the items also clears the array entry, so no stale sections remain in the
            // dictionary.
            base.ClearItems();
            dictionary[PdfNames.SA] = null;
        }

        #endregion
    }
}
