using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents the optional content display tree for displaying content available in the Layers navigation panel.
    /// </summary>
    public class PdfOptionalContentDisplayTree
    {
        private PdfOptionalContentDisplayTreeNodeCollection nodes;

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentDisplayTree class.
        /// </summary>
        public PdfOptionalContentDisplayTree()
        {
            nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Builds the top-level nodes from an Order array: a group dictionary adds a group node, a
        /// string adds a label node, and an array becomes the children of the node added just
        /// before it.
        /// </summary>
        internal PdfOptionalContentDisplayTree(PdfCosArray cosOrder, PdfOptionalContentGroupList groupList)
            : this()
        {
            PdfOptionalContentDisplayTreeNode node = null;
            // Duplicate checks are switched off while loading, so a group listed twice in the
            // Order array still gets a node each time.
            nodes.UnregisterClient = true;

            for (int i = 0; i < cosOrder.Length; i++)
            {
                // An entry that is neither a known group, a string nor an array adds nothing.
                PdfCosDictionaryContainer cosOCG = cosOrder[i] as PdfCosDictionaryContainer;

                if (cosOCG != null) //optional content group, add it to the top level
                {
                    //find group for cosOCG
                    PdfOptionalContentGroup group = groupList.GetOptionalContentGroupForCosObject(cosOCG);

                    // Groups missing from the group list are skipped, and the previous node stays
                    // the parent for a following sub-array.
                    if (group != null)
                    {
                        node = new PdfOptionalContentDisplayTreeNode(group);
                        nodes.Add(node);
                    }
                }

                PdfCosString cosLabel = cosOrder[i] as PdfCosString;

                if (cosLabel != null) //text node
                {
                    node = new PdfOptionalContentDisplayTreeNode(cosLabel.Value);
                    nodes.Add(node);
                }

                PdfCosArray cosSubOrder = cosOrder[i] as PdfCosArray;

                if (cosSubOrder != null) //array of sub-items
                {
                    // A sub-array with no node before it keeps only its first parsed node, which
                    // for a label-led array is the label holding the rest.
                    if (node != null)
                    {
                        node.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(cosSubOrder, groupList);
                    }
                    else
                    {
                        PdfOptionalContentDisplayTreeNodeCollection subNodes = new PdfOptionalContentDisplayTreeNodeCollection(cosSubOrder, groupList);

                        if(subNodes.Count > 0)
                        {
                            this.nodes.Add(subNodes[0]);
                        }
                    }
                }
            }

            // Once loading ends, adding the same node instance again is ignored.
            this.nodes.UnregisterClient = false;
        }

        /// <summary>
        /// Gets the optional content display tree node collection.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get
            {
                return nodes;
            }
        }

        /// <summary>
        /// Flattens the tree back into a fresh Order array; the tree itself is left unchanged.
        /// </summary>
        internal PdfCosArray UnregisterClient()
        {
            return nodes.EnableClient();
        }
    }
}
