using MivaFen.Core.Cos;
using System;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Class representing displaying optional content group heirarchy structure in display tree.
    /// </summary>
    public class PdfOptionalContentDisplayTree
    {
        private PdfOptionalContentDisplayTreeNodeCollection _optionalContentGroupsContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOptionalContentDisplayTree"/> class.
        /// </summary>
        public PdfOptionalContentDisplayTree()
        {
            _optionalContentGroupsContainer = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Builds the top-level nodes from an Order array. Dictionaries become group nodes and
        /// strings become label nodes. A nested array becomes the children of the node read before
        /// it, unless the array starts with a string.
        /// </summary>
        internal PdfOptionalContentDisplayTree(PdfCosArray cosOrder, PdfOptionalContentGroupList optionalContentGroupsContainer)
            : this()
        {
            // Holds the last group or label node created. It is not reset between entries, so a
            // later array attaches to whichever node was created most recently.
            PdfOptionalContentDisplayTreeNode node = null;
            // While OpenNode is true, InsertItem skips its duplicate check. It is set back to
            // false at the end, so nodes added later are checked again.
            _optionalContentGroupsContainer.OpenNode = true;
            for (int index = 0; index < cosOrder.Length; index++)
            {
                PdfCosDictionaryContainer cosOptionalContentGroup = cosOrder[index] as PdfCosDictionaryContainer;
                
                if (cosOptionalContentGroup != null)
                {
                    // A dictionary the group list does not know is skipped without creating a
                    // node, so `node` still refers to the previous one.
                    var optionalContentGroup = optionalContentGroupsContainer.GetOptionalContentGroupForCosObject(cosOptionalContentGroup);
                    if (optionalContentGroup != null)
                    {
                        node = new PdfOptionalContentDisplayTreeNode(optionalContentGroup);
                        _optionalContentGroupsContainer.Add(node);
                    }
                }
                
                PdfCosString cosLabel = cosOrder[index] as PdfCosString;
                if (cosLabel != null)
                {
                    node = new PdfOptionalContentDisplayTreeNode(cosLabel.Value);
                    _optionalContentGroupsContainer.Add(node);
                }

                PdfCosArray cosArray = cosOrder[index] as PdfCosArray;
                if (cosArray != null)
                {
                    // A node that already has children gets them replaced by this array, not
                    // merged.
                    if (node != null && !(cosArray.Length > 0 && cosArray[0] is PdfCosString))
                    {
                        node.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(cosArray, optionalContentGroupsContainer);
                    }
                    else
                    {
                        // An array that comes before any group or label, or that starts with a
                        // label, is parsed as a collection of its own.
                        var nodeCollection = new PdfOptionalContentDisplayTreeNodeCollection(cosArray, optionalContentGroupsContainer);
                        
                        if (nodeCollection.Count > 0)
                        {
                            // Only the first parsed node is kept. When the array starts with a
                            // string, that label node holds the rest. For example ["L", A, B]
                            // yields one label "L" with children A and B.
                            _optionalContentGroupsContainer.Add(nodeCollection[0]);
                        }
                    }
                }
            }
            _optionalContentGroupsContainer.OpenNode = false;
        }

        /// <summary>
        /// Gets the collection of <see cref="PdfOptionalContentDisplayTreeNode"/> objects.
        /// </summary>
        /// <value>The nodes.</value>
        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get
            {
                return _optionalContentGroupsContainer;
            }
        }

        /// <summary>
        /// Writes the whole tree back out as a flat Order array.
        /// </summary>
        internal PdfCosArray OpenNode()
        {
            return _optionalContentGroupsContainer.NavigateMenuItem();
        }
    }

    /// <summary>
    /// Class representing a display tree node of optional content group.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNode
    {
        private string _label;
        private PdfOptionalContentGroup _optionalContentGroup;
        /// <summary>
        /// A node holds either a label or a group, never both. Each setter clears the other field.
        /// </summary>
        private PdfOptionalContentDisplayTreeNodeCollection _containerNodes;

        /// <summary>
        /// Creates an instance of <see cref="PdfOptionalContentDisplayTreeNode"/> class.
        /// </summary>
        /// <param name="group"></param>
        public PdfOptionalContentDisplayTreeNode(PdfOptionalContentGroup group)
        {
            // Goes through the setter, so a null group throws ArgumentNullException.
            Group = group;
            _label = null;
            _containerNodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Constructor for intializing an instance of <see cref="PdfOptionalContentDisplayTreeNode"/> class with the label representing the collection.
        /// </summary>
        /// <param name="label">The collection node name</param>
        public PdfOptionalContentDisplayTreeNode(string label)
        {
            // Goes through the setter, so a null label throws ArgumentNullException.
            Label = label;
            _optionalContentGroup = null;
            _containerNodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Gets or sets the label for the display tree node.
        /// </summary>
        /// <value></value>
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                // A label node must always carry a string, because OrderMenuItem writes it out as
                // a string entry.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _label = value;
                // Assigning a label turns a group node into a label node.
                _optionalContentGroup = null;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PdfOptionalContentGroup"/> for the node.
        /// </summary>
        /// <value>The <see cref="PdfOptionalContentGroup"/>.</value>
        public PdfOptionalContentGroup Group
        {
            get
            {
                return _optionalContentGroup;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _optionalContentGroup = value;
                // Assigning a group turns a label node into a group node.
                _label = null;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PdfOptionalContentDisplayTreeNodeCollection"/> for the node.
        /// </summary>
        /// <value>The nodes.</value>
        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get { return _containerNodes; }
            internal set { _containerNodes = value; }
        }

        /// <summary>
        /// Returns the entries this node adds to its parent's Order array, which the caller splices
        /// in. A group with child B gives [A, [B]]. A label "L" with children A, B gives [["L", A,
        /// B]]. A label with no children gives ["L"].
        /// </summary>
        internal PdfCosArray OrderMenuItem()
        {
            PdfCosArray cosOCGroup = new PdfCosArray();

            if (_optionalContentGroup != null)
            {
                cosOCGroup.Add(_optionalContentGroup.NavigateMenuItem);
                if (_containerNodes.Count > 0)
                {
                    cosOCGroup.Add(_containerNodes.NavigateMenuItem());
                }
            }
            else if (_containerNodes.Count > 0)
            {
                PdfCosArray cosOCTreeNode = new PdfCosArray();
                cosOCTreeNode.Add(new PdfCosString(_label));
                // The children are flattened into the same array after the label string. This
                // matches the parse rule that a leading string names the rest of its array.
                PdfCosArray cosOCGroups = _containerNodes.NavigateMenuItem();
                
                for (int i = 0; i < cosOCGroups.Length; i++)
                {
                    cosOCTreeNode.Add(cosOCGroups[i]);
                }
                cosOCGroup.Add(cosOCTreeNode);
            }
            else
            {
                cosOCGroup.Add(new PdfCosString(_label));
            }

            return cosOCGroup;
        }
    }

    /// <summary>
    /// This class represents a collection of <see cref="PdfOptionalContentDisplayTreeNode"/> objects.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNodeCollection : Collection<PdfOptionalContentDisplayTreeNode>
    {
        private bool _openNode;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOptionalContentDisplayTreeNodeCollection"/> class.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection()
        {
            _openNode = false;
        }

        /// <summary>
        /// Parses a nested Order array. A string at index 0 redirects the following items into that
        /// label's children. A string anywhere else becomes a sibling label.
        /// </summary>
        internal PdfOptionalContentDisplayTreeNodeCollection(PdfCosArray cosOrder, PdfOptionalContentGroupList optionalContentGroupsContainer)
        {
            _openNode = false;
            PdfOptionalContentDisplayTreeNodeCollection nodes = this;
            PdfOptionalContentDisplayTreeNode node = null;
            for (int i = 0; i < cosOrder.Length; i++)
            {
                PdfCosDictionaryContainer cosOptionalContentGroup = cosOrder[i] as PdfCosDictionaryContainer;
                if (cosOptionalContentGroup != null)
                {
                    var optionalContentGroup = optionalContentGroupsContainer.GetOptionalContentGroupForCosObject(cosOptionalContentGroup);
                    if (optionalContentGroup != null)
                    {
                        node = new PdfOptionalContentDisplayTreeNode(optionalContentGroup);
                        nodes.Add(node);
                    }
                }
                PdfCosString cosLabel = cosOrder[i] as PdfCosString;
                if (cosLabel != null)
                {
                    node = new PdfOptionalContentDisplayTreeNode(cosLabel.Value);
                    nodes.Add(node);
                    if (i == 0)
                    {
                        // From here on, groups and labels are added under the leading label rather
                        // than to this collection.
                        nodes = node.Nodes;
                    }
                }
                PdfCosArray cosArray = cosOrder[i] as PdfCosArray;
                if (cosArray != null)
                {
                    // An array that starts with a label or follows the leading label is parsed on its
                    // own and its nodes are added here. Any other array before a group or label is
                    // dropped.
                    if (node != null && node.Nodes != nodes && !(cosArray.Length > 0 && cosArray[0] is PdfCosString))
                    {
                        node.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(cosArray, optionalContentGroupsContainer);
                    }
                    else if (node != null || (cosArray.Length > 0 && cosArray[0] is PdfCosString))
                    {
                        foreach (var child in new PdfOptionalContentDisplayTreeNodeCollection(cosArray, optionalContentGroupsContainer))
                        {
                            nodes.Add(child);
                        }
                    }
                }
            }
        }

        internal bool OpenNode
        {
            get
            {
                return _openNode;
            }
            set
            {
                _openNode = value;
            }
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which to insert <paramref name="newItem"/>.</param>
        /// <param name="newItem">The object to insert. The value can be null for reference types.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// The <paramref name="index"/> is greater than <see cref="System.Collections.ObjectModel.Collection{T}.Count"/>.
        /// </exception>
        /// <exception cref="System.NotSupportedException">The collection is read-only.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="newItem"/> is null.</exception>
        protected override void InsertItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            // Adding the same node instance twice is silently ignored unless OpenNode is set.
            // SetItem makes no such check.
            if (_openNode || IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index. The value can be null for reference types.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="newItem"/> is null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="index"/> is less than 0 or <paramref name="index"/> is
        /// greater than <see cref="System.Collections.ObjectModel.Collection{T}.Count"/>.</exception>
        protected override void SetItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="System.NotSupportedException">The collection is read-only.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="index"/> is less than 0 or
        /// <paramref name="index"/> is equal to or greater than <see cref="System.Collections.ObjectModel.Collection{T}.Count"/>.</exception>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        /// <exception cref="System.NotSupportedException">The collection is read-only.</exception>
        protected override void ClearItems()
        {
            base.ClearItems();
        }

        /// <summary>
        /// Joins every node's entries, in order, into one Order array. An empty collection gives an
        /// empty array.
        /// </summary>
        internal PdfCosArray NavigateMenuItem()
        {
            PdfCosArray cosOrder = new PdfCosArray();
            for (int index = 0; index < base.Count; index++)
            {
                var nodeCosOrder = base[index].OrderMenuItem();
                for (int i = 0; i < nodeCosOrder.Length; i++)
                {
                    cosOrder.Add(nodeCosOrder[i]);
                }
            }
            return cosOrder;
        }
    }
}
