/*
 * Models one entry of the layers display tree. Each node is either a group node or a text label
 * node, never both, and it always has a child collection. Setting Label or Group clears the other
 * field, so the last setter called decides the kind of node. CloseConnection turns the node back
 * into the fragment of the order array that the collection's EnableClient concatenates, in the
 * same shape the collection's parsing constructor reads.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents the optional content display tree node.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNode
    {
        private string label;

        private PdfOptionalContentGroup group;

        private PdfOptionalContentDisplayTreeNodeCollection nodes;

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentDisplayTreeNode class with group.
        /// </summary>
        public PdfOptionalContentDisplayTreeNode(PdfOptionalContentGroup group)
        {
            // Goes through the Group setter, so a null group throws ArgumentNullException before
            // any field is set.
            Group = group;
            label = null;
            nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentDisplayTreeNode class with label.
        /// </summary>
        public PdfOptionalContentDisplayTreeNode(string label)
        {
            Label = label;
            group = null;
            nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Gets or sets label.
        /// </summary>
        public string Label
        {
            get { return label; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Label");
                }

                label = value;
                group = null;
            }
        }

        /// <summary>
        /// Gets or sets group.
        /// </summary>
        public PdfOptionalContentGroup Group
        {
            get { return group; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Group");
                }

                group = value;
                label = null;
            }
        }

        /// <summary>
        /// Gets the optional content display tree node nodes.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get { return nodes; }
            internal set { nodes = value; }
        }

        /// <summary>
        /// Builds the node's fragment. A group node yields the group dictionary, followed by one
        /// array of its children's fragments only when it has children. A label with children
        /// yields a single array whose first element is the label string, with the children's
        /// elements after it. A bare label yields just the string. Example: label "L" with one
        /// group child G gives one element, ["L", G].
        /// </summary>
        internal PdfCosArray CloseConnection()
        {
            PdfCosArray cosOrder = new PdfCosArray();

            if (group != null)
            {
                cosOrder.Add(group.EnableClient);

                if (nodes.Count > 0)
                {
                    cosOrder.Add(nodes.EnableClient());
                }
            }
            else if (nodes.Count > 0)
            {
                PdfCosArray cosLabel = new PdfCosArray();
                cosLabel.Add(new PdfCosString(label));

                PdfCosArray cosGroups = nodes.EnableClient();

                for (int i = 0; i < cosGroups.Length; i++)
                {
                    cosLabel.Add(cosGroups[i]);
                }

                cosOrder.Add(cosLabel);
            }
            else
            {
                cosOrder.Add(new PdfCosString(label));
            }

            return cosOrder;
        }
    }
}
