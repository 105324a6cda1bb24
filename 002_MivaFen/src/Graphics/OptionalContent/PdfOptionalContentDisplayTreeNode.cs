namespace MivaFen.Graphics.OptionalContent
{
    using MivaFen.Core.Cos;

    /// <summary>
    /// Represents optional content display tree node. Node can either represent an optional content group node or a hierarchical node which contains other nodes.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNode
    {
        private string nodeLabel;
        private PdfOptionalContentGroup group;
        private PdfOptionalContentDisplayTreeNodeCollection nodes;

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentDisplayTreeNode class using the specified optional content group node.
        /// </summary>
        /// <param name="group">The optional content group node.</param>
        public PdfOptionalContentDisplayTreeNode(PdfOptionalContentGroup group)
        {
            // The Group and Label setters each clear the other field, so a node holds either a
            // group or a label, never both.
            this.Group = group;
            this.nodeLabel = null;
            this.nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentDisplayTreeNode class using the specified hierarchical node object.
        /// </summary>
        /// <param name="label">The node label.</param>
        public PdfOptionalContentDisplayTreeNode(string label)
        {
            this.Label = label;
            this.group = null;
            this.nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Gets or sets the label that specifies user interface for the node in the preferred user interface.
        /// </summary>
        /// <value>The label of the node. You cannot specify null as the label.</value>
        /// <remarks>
        /// One node in the display tree can represent a hierarchical structure by it's nested nodes.
        /// Such node don't represent the actual optional content group, only the structure to other optional content groups.
        /// Consumer should not attempt to actually display the label in the user interface.
        /// </remarks>
        public string Label
        {
            get
            {
                return this.nodeLabel;
            }

            set
            {
                if (value == null)
                {
                    // Null is rejected because a label node with a null label would have neither a
                    // group nor a label.
                    throw new System.ArgumentNullException("Label");
                }

                this.nodeLabel = value;
                // Setting a label turns a group node into a label node, and its child nodes are
                // kept.
                this.group = null;
            }
        }

        /// <summary>
        /// Gets or sets optional content group located at the node.
        /// </summary>
        /// <value>The optional content group node.</value>
        public PdfOptionalContentGroup Group
        {
            get
            {
                return this.group;
            }

            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("Group");
                }

                this.group = value;
                // Setting a group turns a label node into a group node, and its child nodes are
                // kept.
                this.nodeLabel = null;
            }
        }

        /// <summary>
        /// Gets the collection of the child nodes located below this node in the hierarchy.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get
            {
                return this.nodes;
            }

            internal set
            {
                this.nodes = value;
            }
        }

        /// <summary>
        /// Returns a list of entries that the parent splices into its own array, not an element
        /// nested on its own. A group with children gives [ocg, [children]], and a label with no
        /// children gives [label].
        /// </summary>
        internal PdfCosArray ToCosArray()
        {
            PdfCosArray node = new PdfCosArray();
            if (this.group != null) // just an OCG
            {
                node.Add(this.group.CosOCG);
                if (this.nodes.Count > 0)
                {
                    node.Add(this.nodes.ToCosArray());
                }
            }
            else
            {
                // For display nodes that consist of strings followed by nested arrays,
                //   those arrays must be nested within another array.
                if (this.nodes.Count > 0)
                {
                    // A label with children is written as one nested array with the label first,
                    // for example [(Layers) ocg1 ocg2]. Reading that array back, the leading
                    // string again becomes the owner of the entries after it.
                    PdfCosArray strAndArray = new PdfCosArray();
                    strAndArray.Add(new PdfCosString(this.nodeLabel));
                    PdfCosArray tempArray = this.nodes.ToCosArray();
                    for (int i = 0; i < tempArray.Length; i++)
                    {
                        strAndArray.Add(tempArray[i]);
                    }

                    node.Add(strAndArray);
                }
                else
                {
                    node.Add(new PdfCosString(this.nodeLabel));
                }
            }

            return node;
        }
    }
}
