/*
 * Holds one level of display tree nodes, builds them from an order array and writes them back out.
 * The parsing constructor turns dictionaries into group nodes through the group list's lookup,
 * turns strings into label nodes, and turns nested arrays into child collections by calling itself
 * on each one. ToCosArray reverses this by concatenating each node's own array output. Inserts
 * drop a node already present unless AllowDuplicates is set.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents a collection of the PdfOptionalContentDisplayTreeNode objects.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNodeCollection : Collection<PdfOptionalContentDisplayTreeNode>
    {

        /// <summary>
        /// When false, InsertItem ignores a node already in the list. Nodes are compared by
        /// reference, since the node type does not override Equals.
        /// </summary>
        private bool allowDuplicates;

        /// <summary>
        /// Initializes new instance of this class.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection()
        {
            this.allowDuplicates = false;
        }

        /// <summary>
        /// Initializes new instance of this class.
        /// </summary>
        /// <param name="cosOrder"></param>
        /// <param name="queryHeader"></param>
        internal PdfOptionalContentDisplayTreeNodeCollection(PdfCosArray cosOrder, PdfOptionalContentGroupList queryHeader)
        {
            this.allowDuplicates = false;

            // Target of Add. A string at position 0 switches it to that label node's children, so
            // ["Layers", d1, d2] yields one label node whose Nodes hold d1 and d2.
            PdfOptionalContentDisplayTreeNodeCollection currentCollection = this;
            PdfOptionalContentDisplayTreeNode currentNode = null;
            for (int i = 0; i < cosOrder.Length; i++)
            {
                PdfCosDictionaryContainer groupDict = cosOrder[i] as PdfCosDictionaryContainer;
                if (groupDict != null)
                {
                    // A dictionary unknown to the group list adds no node and leaves currentNode
                    // on the previous node, so a following array attaches to that node.
                    PdfOptionalContentGroup optionalContentGroup = queryHeader.GetOptionalContentGroupForCosObject(groupDict);
                    if (optionalContentGroup != null)
                    {
                        currentNode = new PdfOptionalContentDisplayTreeNode(optionalContentGroup);
                        currentCollection.Add(currentNode);
                    }
                }
                PdfCosString stringLabel = cosOrder[i] as PdfCosString;
                if (stringLabel != null)
                {
                    currentNode = new PdfOptionalContentDisplayTreeNode(stringLabel.Value);
                    currentCollection.Add(currentNode);
                    if (i == 0)
                    {
                        currentCollection = currentNode.Nodes;
                    }
                }
                PdfCosArray childOrder = cosOrder[i] as PdfCosArray;
                // A nested array with no node before it is ignored.
                if (childOrder != null && currentNode != null)
                {
                    // Replacing Nodes would leave currentCollection on the discarded child list.
                    // When currentCollection was that node's children, it moves to the new
                    // collection, so later siblings still go under the leading label.
                    bool nodeOwnsCurrentCollection = object.ReferenceEquals(currentNode.Nodes, currentCollection);
                    currentNode.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(childOrder, queryHeader);
                    if (nodeOwnsCurrentCollection)
                    {
                        currentCollection = currentNode.Nodes;
                    }

                }
            }


        }

        internal bool AllowDuplicates
        {
            get
            {
                return this.allowDuplicates;
            }
            set
            {
                this.allowDuplicates = value;
            }
        }

        /// <summary>
        /// Inserts PdfOptionalContentDisplayTreeNode in the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newItem"></param>
        protected override void InsertItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            // With duplicates disallowed, re-adding the same node instance is a silent no-op.
            if (this.allowDuplicates || base.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }
        }

        /// <summary>
        /// Sets Item at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newItem"></param>
        protected override void SetItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Removes item at the specified index.
        /// </summary>
        /// <param name="index"></param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }

        /// <summary>
        /// Clear the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
        }

        /// <summary>
        /// Each node returns a short array, either a group plus an optional child array or a label
        /// or label-headed array. Its elements are appended flat, so two leaf groups give [g1, g2]
        /// rather than [[g1], [g2]].
        /// </summary>
        internal PdfCosArray ToCosArray()
        {
            PdfCosArray cosArray = new PdfCosArray();
            for (int i = 0; i < base.Count; i++)
            {
                PdfCosArray nodeCosArray = base[i].ToCosArray();
                for (int j = 0; j < nodeCosArray.Length; j++)
                {
                    cosArray.Add(nodeCosArray[j]);
                }
            }
            return cosArray;
        }
    }
}
