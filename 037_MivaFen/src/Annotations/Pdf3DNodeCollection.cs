/*
 * Keeps a Collection of Pdf3DNode wrappers in step with the NA array of a COS dictionary. The
 * constructor wraps the dictionary elements already in NA and skips any other elements. The
 * overridden insert, set, remove and clear hooks mirror each change into NA. NA is created on the
 * first insert or set, and the key is cleared once the array empties. Positions in the two lists
 * match only while NA holds nothing but dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents collection of <see cref="Pdf3DNode"/> objects of PDF artwork.
    /// </summary>
    public class Pdf3DNodeCollection : Collection<Pdf3DNode>
    {
        private PdfCosDictionary handlerHeader;

        internal Pdf3DNodeCollection(PdfCosDictionary handlerHeader)
        {
            this.handlerHeader = handlerHeader;

            var nodeCollection = handlerHeader.GetArrayValue(PdfNames.NA, null);
            
            if (nodeCollection != null)
            {
                for (int i = 0; i < nodeCollection.Length; i++)
                {
                    var nodeElement = nodeCollection[i] as PdfCosDictionary;

                    if (nodeElement != null)
                    {
                        var node = new Pdf3DNode(nodeElement);
                        // Adds through Items instead of Add, so InsertItem is bypassed and nothing
                        // is written back to NA while the existing entries load.
                        Items.Add(node);
                    }
                }
            }
        }

        protected override void InsertItem(int index, Pdf3DNode newItem)
        {
            var nodeCollection = handlerHeader.GetArrayValue(PdfNames.NA, null);

            if (nodeCollection == null)
            {
                nodeCollection = new PdfCosArray();
                handlerHeader[PdfNames.NA] = nodeCollection;
            }

            // A node whose dictionary is already in NA is skipped, so adding the same node twice
            // leaves both lists unchanged.
            if (nodeCollection.IndexOf(newItem.Header) == -1)
            {
                base.InsertItem(index, newItem);
                // Inserts at the same index used for the wrapper list, which keeps the two lists
                // aligned.
                nodeCollection.Insert(index, newItem.Header);
            }
        }

        protected override void SetItem(int index, Pdf3DNode newItem)
        {
            var nodeCollection = handlerHeader.GetArrayValue(PdfNames.NA, null);

            if (nodeCollection == null)
            {
                nodeCollection = new PdfCosArray();
                handlerHeader[PdfNames.NA] = nodeCollection;
            }

            base.SetItem(index, newItem);
            nodeCollection[index] = newItem.Header;
        }

        protected override void RemoveItem(int index)
        {
            var removedItem = this[index];

            base.RemoveItem(index);

            var nodeCollection = handlerHeader.GetArrayValue(PdfNames.NA, null);

            if (nodeCollection != null)
            {
                // Removes the node's dictionary from NA by value rather than by position.
                nodeCollection.Remove(removedItem.Header);

                if (nodeCollection.Length == 0)
                {
                    // An emptied NA is cleared from the dictionary instead of being left as an
                    // empty array.
                    handlerHeader[PdfNames.NA] = null;
                }
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            // Clears NA as a whole, so any non-dictionary elements skipped on load are dropped as
            // well.
            handlerHeader[PdfNames.NA] = null;
        }
    }
}
