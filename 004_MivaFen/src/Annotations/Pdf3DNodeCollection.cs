using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represent 3D nodes collection.
    /// </summary>
    public class Pdf3DNodeCollection : Collection<Pdf3DNode>
    {
        /// <summary>
        /// Dictionary that owns the nodes array; list operations below keep that array at the same
        /// indices as this collection.
        /// </summary>
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DNodeCollection"/> class.
        /// </summary>
        /// <param name="cosDictionary">A cos dictionary that holds the nodes array.</param>
        internal Pdf3DNodeCollection(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
            // Only dictionary entries become nodes; other items in the array are skipped.
            PdfCosArray na = cosDictionary.ResolveBitmap(FunctionResolver.OpenNode(454909), null);
            if (na != null)
            {
                for (int i = 0; i < na.Length; i++)
                {
                    PdfCosDictionary annotation = na[i] as PdfCosDictionary;
                    if (annotation != null)
                    {
                        Pdf3DNode node = new Pdf3DNode(annotation);
                        this.Items.Add(node);
                    }
                }
            }
        }

        #region methods

        /// <summary>
        /// Inserts a node.
        /// </summary>
        /// <param name="index">An index at which to insert.</param>
        /// <param name="newItem">A node to insert.</param>
        protected override void InsertItem(int index, Pdf3DNode newItem)
        {
            // The array is created on the first insert, so an unused collection adds no entry.
            PdfCosArray na = cosDictionary.ResolveBitmap(FunctionResolver.OpenNode(454909), null);
            if (na == null)
            {
                na = new PdfCosArray();
                cosDictionary[PdfNames.NA] = na;
            }
            // A node whose dictionary is already in the array is ignored, so the same dictionary
            // never appears twice.
            if (na.IndexOf(newItem.OpenNode) == -1)
            {
                // The list and the array are updated at the same index to keep their order
                // matching.
                base.InsertItem(index, newItem);
                na.Insert(index, newItem.OpenNode);
            }
        }

        /// <summary>
        /// Sets a node.
        /// </summary>
        /// <param name="index">An index at which to set.</param>
        /// <param name="newItem">A node to change.</param>
        protected override void SetItem(int index, Pdf3DNode newItem)
        {
            PdfCosArray na = cosDictionary.ResolveBitmap(FunctionResolver.OpenNode(454909), null);
            if (na == null)
            {
                na = new PdfCosArray();
                cosDictionary[PdfNames.NA] = na;
            }
            // Unlike InsertItem, this does no duplicate check; the dictionary at this index in the
            // array is simply replaced.
            base.SetItem(index, newItem);
            na[index] = newItem.OpenNode;
        }

        /// <summary>
        /// Removes the node from the <see cref="Pdf3DNodeCollection"/>
        /// </summary>
        /// <param name="index">The index of the node to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The node is read before removal, because afterwards the index points at a different
            // element.
            Pdf3DNode node = this[index];
            base.RemoveItem(index);
            PdfCosArray na = cosDictionary.ResolveBitmap(FunctionResolver.OpenNode(454909), null);
            if (na != null)
            {
                // Removal is by dictionary, not by index. An emptied array is dropped rather than
                // left as an empty entry.
                na.Remove(node.OpenNode);
                if (na.Length == 0)
                {
                    cosDictionary[PdfNames.NA] = null;
                }
            }
        }

        /// <summary>
        /// Removes all items from the <see cref="Pdf3DNodeCollection"/>.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clearing drops the whole array entry instead of leaving an empty one.
            cosDictionary[PdfNames.NA] = null;
        }

        #endregion methods
    }
}
