namespace MivaFen.Graphics.OptionalContent
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Represents display tree which specifies the preferred user interface for optional content groups.
    /// </summary>
    public class PdfOptionalContentDisplayTree
    {
        private PdfOptionalContentDisplayTreeNodeCollection nodes;

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentDisplayTree class.
        /// </summary>
        public PdfOptionalContentDisplayTree()
        {
            this.nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Reads the Order array of a configuration. A group entry or a label becomes a top-level
        /// node, and an array that follows attaches its children to the most recent such node.
        /// </summary>
        internal PdfOptionalContentDisplayTree(PdfCosArray cosOptionalContentDisplayTree, PdfOptionalContentGroupList cosOCGList)
            : this()
        {
            PdfOptionalContentDisplayTreeNode tempNode = null;

            for (int i = 0; i < cosOptionalContentDisplayTree.Length; i++)
            {
                // Entries that are not in the document's OCGs list get no node, and tempNode keeps
                // pointing at the previous node.
                PdfCosDictionaryContainer cosOCG = cosOptionalContentDisplayTree[i] as PdfCosDictionaryContainer;
                if (cosOCG != null)
                {
                    PdfOptionalContentGroup group = cosOCGList.GetOptionalContentGroupForCosObject(cosOCG);
                    if (group != null)
                    {
                        tempNode = new PdfOptionalContentDisplayTreeNode(group);
                        this.nodes.Add(tempNode);
                    }
                }

                // The three type checks are independent, so each entry matches at most one branch.
                PdfCosString cosLabel = cosOptionalContentDisplayTree[i] as PdfCosString;
                if (cosLabel != null)
                {
                    tempNode = new PdfOptionalContentDisplayTreeNode(cosLabel.Value);
                    this.nodes.Add(tempNode);
                }

                PdfCosArray cosArray = cosOptionalContentDisplayTree[i] as PdfCosArray;
                if (cosArray != null)
                {
                    // Because tempNode is never reset, every later array also replaces the
                    // children of that same node, so only the last array is kept.
                    // An array starting with a label is a labelled subtree of its own, so it is
                    // added below as a sibling instead of as children of tempNode.
                    if (tempNode != null && !(cosArray.Length > 0 && cosArray[0] is PdfCosString)) // tempNode has already been created by one of the OCGs or the label
                    {
                        tempNode.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(cosArray, cosOCGList);
                    }
                    else
                    {
                        // If the optional content configuration dictionary's Order list
                        // does not contain any optional content groups or a label,
                        // then the nodes in this display tree must be the array of nodes that are contained within the first node.
                        PdfOptionalContentDisplayTreeNodeCollection tempNodeCollection = new PdfOptionalContentDisplayTreeNodeCollection(cosArray, cosOCGList);
                        // If the leading array parses to nothing, it adds no node and leaves no
                        // error.
                        for (int j = 0; j < tempNodeCollection.Count; j++)
                        {
                            this.nodes.Add(tempNodeCollection[j]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the nodes. Nodes can either be optional content groups or hierarchical nodes containing other display tree nodes.
        /// </summary>
        /// <value>The nodes that represents optional content groups or hierarchical nodes containing other display tree nodes.</value>
        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get
            {
                return this.nodes;
            }
        }

        /// <summary>
        /// Writes the tree in the same flat form it was read from: each node writes itself, and the
        /// results are joined in order.
        /// </summary>
        internal PdfCosArray ToCosArray()
        {
            return this.nodes.ToCosArray();
        }
    }
}
