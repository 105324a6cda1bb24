using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents node in the Optional Content Display Tree.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNode
    {
        private string label;
        private PdfOptionalContentGroup group;
        private PdfOptionalContentDisplayTreeNodeCollection nodes;

        /// <summary>
        /// Initializes new instance of PfdOptionalContentDisplayTreeNode class.
        /// </summary>
        /// <param name="group">The PdfOptionalContentGroup to be associated with the new node.</param>
        public PdfOptionalContentDisplayTreeNode(PdfOptionalContentGroup group)
        {
            // The Group setter also clears the label, so a node holds either a group or a label,
            // never both. A null group throws.
            this.Group = group;
            this.label = null;
            this.nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Initializes new instance of PfdOptionalContentDisplayTreeNode class.
        /// </summary>
        /// <param name="label">The text label to be associated with the new node.</param>
        public PdfOptionalContentDisplayTreeNode(string label)
        {
            // The Label setter also clears the group, which keeps the rule that a node holds
            // exactly one of the two.
            this.Label = label;
            this.group = null;
            this.nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Gets or sets text label associated with the node.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"></exception>
        public string Label
        {
            get
            {
                return this.label;
            }
            set
            {
                // A label node must keep a non-null label, because ToCosArray writes it out as a
                // string.
                if (value == null)
                {
                    throw new System.ArgumentNullException("value");
                }
                this.label = value;
                this.group = null;
            }
        }

        /// <summary>
        /// Gets or sets optional content group associated with this node.
        /// </summary>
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
                    throw new System.ArgumentNullException("value");
                }
                // Assigning a group turns a label node into a group node, and the old label is
                // lost.
                this.group = value;
                this.label = null;
            }
        }

        /// <summary>
        /// Gets collection of the nodes at next level of the DisplayTree.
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
        /// This returns the entries the node adds to its parent's array. A group gives either [G]
        /// or [G, [children]]. A label with children gives [["label", child1, ...]], with the label
        /// as the first element of its own array. A label with no children gives ["label"].
        /// </summary>
        internal PdfCosArray ToCosArray()
        {
            PdfCosArray nodeCosArray = new PdfCosArray();

            // A group's children go into a separate array that follows the group, and that array
            // is on the same level as the group.
            if (this.group != null)
            {
                nodeCosArray.Add(this.group.CosDictionary);
                if (this.nodes.Count > 0)
                {
                    nodeCosArray.Add(this.nodes.ToCosArray());
                }
            }
            else if (this.nodes.Count > 0)
            {
                // A label with children is written as a single array that starts with the label.
                // This matches how the parsing constructors read a string found at index 0.
                PdfCosArray array = new PdfCosArray();
                array.Add(new PdfCosString(this.label));
                PdfCosArray childArray = this.nodes.ToCosArray();
                for (int i = 0; i < childArray.Length; i++)
                {
                    array.Add(childArray[i]);
                }
                nodeCosArray.Add(array);
            }
            else
            {
                nodeCosArray.Add(new PdfCosString(this.label));
            }
            return nodeCosArray;
        }
    }
}
