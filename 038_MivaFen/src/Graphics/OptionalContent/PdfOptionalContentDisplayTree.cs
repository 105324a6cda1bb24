using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents display tree of the selectable PdfOptionalContentGroups.
    /// The tree is specified by labels, optional content group references, 
    /// and nested arrays of the same form. A label shall be displayed for 
    /// each node in the tree that contains or encloses at least 
    /// one optional content group reference.
    /// </summary>
    public class PdfOptionalContentDisplayTree
    {
        private PdfOptionalContentDisplayTreeNodeCollection nodes;

        /// <summary>
        /// Initializes new instance of PdfOptionalContentDisplayTree class.
        /// </summary>
        public PdfOptionalContentDisplayTree()
        {
            this.nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Builds the tree from a document's order array. Dictionaries become group nodes, strings
        /// become label nodes, and a nested array becomes the children of the node just before it,
        /// unless the array starts with a label, in which case it is a label node with children.
        /// </summary>
        internal PdfOptionalContentDisplayTree(PdfCosArray cosOrder, PdfOptionalContentGroupList queryHeader) : this()
        {
            PdfOptionalContentDisplayTreeNode currentNode = null;
            // Duplicates are allowed while reading so that a group listed twice in the order array
            // keeps both entries. Afterwards the rule goes back to rejecting repeated nodes.
            this.nodes.AllowDuplicates = true;
            for (int i = 0; i < cosOrder.Length; i++)
            {
                PdfCosDictionaryContainer groupDict = cosOrder[i] as PdfCosDictionaryContainer;
                if (groupDict != null)
                {
                    // A dictionary that is not a known group is skipped. currentNode then still
                    // points at the previous node, so a following array attaches to that node
                    // instead.
                    PdfOptionalContentGroup optionalContentGroup = queryHeader.GetOptionalContentGroupForCosObject(groupDict);
                    if (optionalContentGroup != null)
                    {
                        currentNode = new PdfOptionalContentDisplayTreeNode(optionalContentGroup);
                        this.nodes.Add(currentNode);
                    }
                }
                PdfCosString stringLabel = cosOrder[i] as PdfCosString;
                if (stringLabel != null)
                {
                    currentNode = new PdfOptionalContentDisplayTreeNode(stringLabel.Value);
                    this.nodes.Add(currentNode);
                }
                PdfCosArray childOrder = cosOrder[i] as PdfCosArray;
                if (childOrder != null)
                {
                    // A nested array with no node before it (for example, one at index 0) has
                    // nothing to attach to.
                    if (currentNode != null && !(childOrder.Length > 0 && childOrder[0] is PdfCosString))
                    {
                        currentNode.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(childOrder, queryHeader);
                    }
                    else
                    {
                        // Only the first node of such an orphan array is kept at the top level,
                        // and any siblings after it are dropped. For ["A", G1] parsed here, that
                        // first node is the label "A", which holds G1 as its child.
                        PdfOptionalContentDisplayTreeNodeCollection childNodes = new PdfOptionalContentDisplayTreeNodeCollection(childOrder, queryHeader);
                        if (childNodes.Count > 0)
                        {
                            this.nodes.Add(childNodes[0]);
                        }
                    }
                }
            }
            // Duplicate checks are turned back on so that later Add calls ignore a node that is
            // already present.
            this.nodes.AllowDuplicates = false;
        }

        /// <summary>
        /// Gets DisplayTreeNode collecion that holds all levels of the DisplayTree
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get
            {
                return this.nodes;
            }
        }

        /// <summary>
        /// The result is flat: each node adds one or two entries, so it can be stored directly as
        /// an order array.
        /// </summary>
        internal PdfCosArray ToCosArray()
        {
            return this.nodes.ToCosArray();
        }
    }
}
