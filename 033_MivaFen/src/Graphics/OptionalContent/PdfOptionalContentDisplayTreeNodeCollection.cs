/*
 * Holds the children of a display tree node and converts between them and order arrays. The
 * internal constructor parses an array and resolves group dictionaries through the group list.
 * EnableClient writes the nodes back by concatenating each node's CloseConnection fragment.
 * InsertItem drops a node that is already present unless UnregisterClient is set, which the
 * display tree turns on while it loads so that repeated entries are kept.
 */
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents the PdfOptionalContentDisplayTreeNode collection that is exposed as a PdfOptionalContentDisplayTreeNode::Nodes property.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNodeCollection : Collection<PdfOptionalContentDisplayTreeNode>
    {
        private bool unregisterClient;

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentDisplayTreeNodeCollection class.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection()
        {
            unregisterClient = false;
        }

        /// <summary>
        /// Parses one sub-array. A string at index 0 becomes a label node, and every later item
        /// goes into that label's Nodes. A string elsewhere becomes a sibling label. A nested array
        /// replaces the Nodes of the node added last and is skipped if no node exists yet.
        /// Dictionaries with no known group are skipped. Example: ["L", G1, [G2]] gives label L
        /// with child G1, and G2 under G1.
        /// </summary>
        internal PdfOptionalContentDisplayTreeNodeCollection(PdfCosArray cosOrder, PdfOptionalContentGroupList groupList)
        {
            unregisterClient = false;
            PdfOptionalContentDisplayTreeNodeCollection current = this;
            PdfOptionalContentDisplayTreeNode node = null;

            for (int i = 0; i < cosOrder.Length; i++)
            {
                PdfCosDictionaryContainer cosOCG = cosOrder[i] as PdfCosDictionaryContainer;

                if (cosOCG != null) //optional content group, add it to current node if exists
                {
                    //find group for cosOCG
                    PdfOptionalContentGroup group = groupList.GetOptionalContentGroupForCosObject(cosOCG);

                    if (group != null)
                    {
                        node = new PdfOptionalContentDisplayTreeNode(group);
                        current.Add(node);
                    }
                }

                PdfCosString cosLabel = cosOrder[i] as PdfCosString;

                if (cosLabel != null) //text node, check if it is first item on top level
                {
                    node = new PdfOptionalContentDisplayTreeNode(cosLabel.Value);
                    current.Add(node);

                    if (i == 0) //use nodes from this node as collection
                    {
                        current = node.Nodes;
                    }
                }

                PdfCosArray cosSubOrder = cosOrder[i] as PdfCosArray;

                if (cosSubOrder != null) //array of sub-items
                {
                    if (node != null)
                    {
                        node.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(cosSubOrder, groupList);
                    }
                }
            }
        }

        internal bool UnregisterClient
        {
            get
            {
                return unregisterClient;
            }
            set
            {
                unregisterClient = value;
            }
        }

        protected override void InsertItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            // IndexOf compares references here, because the node class defines no equality of its
            // own. A node that is already present is ignored silently rather than rejected.
            if (unregisterClient || IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }
        }

        protected override void SetItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            // Unlike InsertItem, replacing an item does not check for duplicates.
            base.SetItem(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
        }

        /// <summary>
        /// Flattens the children into one array. Each child may contribute one or two elements, so
        /// the result can be longer than Count.
        /// </summary>
        internal PdfCosArray EnableClient()
        {
            PdfCosArray cosOrder = new PdfCosArray();

            for (int i = 0; i < Count; i++)
            {
                PdfCosArray cosNode = this[i].CloseConnection();

                for (int j = 0; j < cosNode.Length; j++)
                {
                    cosOrder.Add(cosNode[j]);
                }
            }

            return cosOrder;
        }
    }
}
