using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.ObjectModel;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents collection of cross sections.
    /// </summary>
    public class Pdf3DCrossSectionCollection : Collection<Pdf3DCrossSection>
    {
        /// <summary>
        /// The dictionary that owns the SA array. The collection and the array are changed
        /// together.
        /// </summary>
        PdfCosDictionary versionCache;

        internal Pdf3DCrossSectionCollection(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;
            
            // Entries that are not dictionaries are skipped on load. If SA holds such entries,
            // list positions and array positions differ.
            PdfCosArray cosNodes = versionCache.ResolveBitmap(@"SA", null);
            if (cosNodes != null)
            {
                for (int i = 0; i < cosNodes.Length; i++)
                {
                    PdfCosDictionary cosNode = cosNodes[i] as PdfCosDictionary;
                    if (cosNode != null)
                    {
                        Pdf3DCrossSection lightingScheme = new Pdf3DCrossSection(cosNode);
                        base.Add(lightingScheme);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts element into the Collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which Pdf3DCrossSection should be inserted.</param>
        /// <param name="newItem">Pdf3DCrossSection to insert.</param>
        protected override void InsertItem(int index, Pdf3DCrossSection newItem)
        {
            PdfCosArray cosNodes = versionCache.ResolveBitmap(@"SA", null);
            if (cosNodes == null)
            {
                cosNodes = new PdfCosArray();
                versionCache[Core.PdfNames.SA] = cosNodes;
            }

            // A section whose dictionary is already in the array is ignored, so the same node is
            // never added twice.
            if (cosNodes.IndexOf(newItem.OpenNode) == -1)
            {
                base.InsertItem(index, newItem);
                // The same index is used for the list and the array so that their order matches.
                cosNodes.Insert(index, newItem.OpenNode);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">Pdf3DCrossSection that should replace existing element.</param>
        protected override void SetItem(int index, Pdf3DCrossSection newItem)
        {
            PdfCosArray cosNodes = versionCache.ResolveBitmap(@"SA", null);
            if (cosNodes == null)
            {
                cosNodes = new PdfCosArray();
                versionCache[Core.PdfNames.SA] = cosNodes;
            }

            // The list and the array are both replaced at the same index.
            base.SetItem(index, newItem);

            cosNodes[index] = newItem.OpenNode;
        }

        /// <summary>
        /// Removes the element at the specified index of the Collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The item is captured before removal because the array entry is removed by node, not
            // by index.
            Pdf3DCrossSection removedItem = this[index];
            base.RemoveItem(index);

            PdfCosArray cosNodes = versionCache[Core.PdfNames.SA] as PdfCosArray;
            if (cosNodes != null)
            {
                cosNodes.Remove(removedItem.OpenNode);
                // An emptied array is dropped so that no empty SA entry is left behind.
                if (cosNodes.Length == 0)
                {
                    versionCache[PdfNames.SA] = null;
                }
            }
        }

        /// <summary>
        /// Removes all elements from the Collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            // Clearing the list also drops the SA entry.
            versionCache[Core.PdfNames.SA] = null;
        }
    }
}
