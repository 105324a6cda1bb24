/*
 * Keeps a list of Pdf3DNode wrappers in step with the node array stored under NA in a COS
 * dictionary. The constructor fills the list from that array. Each Collection<T> override then
 * changes the list and the array together, creating the array on the first insert or set and
 * dropping the NA key once the array is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// A collection of <seealso cref="Pdf3DNode">3D nodes</seealso>.
    /// </summary>
    public class Pdf3DNodeCollection : Collection<Pdf3DNode>
    {
        PdfCosDictionary m_Dict;

        internal Pdf3DNodeCollection(PdfCosDictionary dict)
        {
            this.m_Dict = dict;
            // Array entries that are not dictionaries are skipped, so list positions can differ
            // from array positions when such entries exist.
            PdfCosArray cosArrayNodes = m_Dict.GetKeyValueAsArray(PdfNames.NA);
            if (cosArrayNodes != null)
            {
                for (int i = 0; i < cosArrayNodes.Length; i++)
                {
                    PdfCosDictionary cosNode = cosArrayNodes[i] as PdfCosDictionary;
                    if (cosNode != null)
                    {
                        Pdf3DNode node = new Pdf3DNode(cosNode);
                        // Adds through Items rather than Add, so the InsertItem override does not
                        // write the node back into the array it came from.
                        base.Items.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a new 3d node.
        /// </summary>
        protected override void InsertItem(int index, Pdf3DNode newItem)
        {
            PdfCosArray cosArrayNodes = m_Dict.GetKeyValueAsArray(PdfNames.NA);
            if (cosArrayNodes == null)
            {
                cosArrayNodes = new PdfCosArray();
                m_Dict[PdfNames.NA] = cosArrayNodes;
            }
            // A node whose dictionary is already in the array is ignored without error, so adding
            // the same node twice leaves Count unchanged.
            if (cosArrayNodes.IndexOf(newItem.Dictionary) == -1)
            {
                base.InsertItem(index, newItem);
                cosArrayNodes.Insert(index, newItem.Dictionary);
            }
        }
        /// <summary>
        /// Replaces a 3d node with a new 3d node.
        /// </summary>
        protected override void SetItem(int index, Pdf3DNode newItem)
        {
            PdfCosArray cosArrayNodes = m_Dict.GetKeyValueAsArray(PdfNames.NA);
            if (cosArrayNodes == null)
            {
                cosArrayNodes = new PdfCosArray();
                m_Dict[PdfNames.NA] = cosArrayNodes;
            }
            base.SetItem(index, newItem);
            // Indexes the array with the list's index, which relies on both holding the same
            // entries in the same order.
            cosArrayNodes[index] = newItem.Dictionary;
        }
        /// <summary>
        /// Removes a 3d node at the given index of the collection.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            Pdf3DNode oldItem = base[index];
            base.RemoveItem(index);
            PdfCosArray cosArrayNodes = m_Dict.GetKeyValueAsArray(PdfNames.NA);
            if (cosArrayNodes != null)
            {
                cosArrayNodes.Remove(oldItem.Dictionary);
                if (cosArrayNodes.Length == 0)
                {
                    // An emptied array is removed rather than kept as an empty NA entry, and the
                    // next insert recreates it.
                    m_Dict[PdfNames.NA] = null;
                }
            }
        }
        /// <summary>
        /// Removes all 3d nodes of the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            m_Dict[PdfNames.NA] = null;
        }
    }
}
