namespace MivaFen.Graphics.OptionalContent
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Represents collection of the PdfOptionalContentDisplayTreeNode objects.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNodeCollection : Collection<PdfOptionalContentDisplayTreeNode>
    {
        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentDisplayTreeNodeCollection class.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection()
        {
        }

        /// <summary>
        /// The shared list holds the arrays currently being parsed, so a self-referencing Order
        /// array does not recurse forever.
        /// </summary>
        internal PdfOptionalContentDisplayTreeNodeCollection(PdfCosArray cosOptionalContentDisplayTreeNodeCollection, PdfOptionalContentGroupList optionalContentGroupList)
            : this(cosOptionalContentDisplayTreeNodeCollection, optionalContentGroupList, new List<PdfCosArray>())
        {
        }

        private PdfOptionalContentDisplayTreeNodeCollection(PdfCosArray cosOptionalContentDisplayTreeNodeCollection, PdfOptionalContentGroupList optionalContentGroupList, List<PdfCosArray> enclosingArrays)
        {
            enclosingArrays.Add(cosOptionalContentDisplayTreeNodeCollection);
            PdfOptionalContentDisplayTreeNodeCollection currentNodeCollection = this;
            PdfOptionalContentDisplayTreeNode currentNode = null;
            for (int i = 0; i < cosOptionalContentDisplayTreeNodeCollection.Length; i++)
            {
                PdfCosDictionaryContainer cosOCG = cosOptionalContentDisplayTreeNodeCollection[i] as PdfCosDictionaryContainer;
                if (cosOCG != null)
                {
                    PdfOptionalContentGroup ocg = optionalContentGroupList.GetOptionalContentGroupForCosObject(cosOCG);
                    if (ocg != null)
                    {
                        currentNode = new PdfOptionalContentDisplayTreeNode(ocg);
                        currentNodeCollection.Add(currentNode);
                    }
                }

                PdfCosString cosLabel = cosOptionalContentDisplayTreeNodeCollection[i] as PdfCosString;
                if (cosLabel != null)
                {
                    // Only a string at index 0 starts a labelled subtree. A string anywhere else
                    // becomes a plain sibling node.
                    currentNode = new PdfOptionalContentDisplayTreeNode(cosLabel.Value);
                    currentNodeCollection.Add(currentNode);
                    if (i == 0)
                    {
                        // Entries after a leading label are added under that label instead of to
                        // this collection, matching the nested form ToCosArray writes.
                        currentNodeCollection = currentNode.Nodes;
                    }
                }

                PdfCosArray cosNodes = cosOptionalContentDisplayTreeNodeCollection[i] as PdfCosArray;
                // Skips arrays that are already enclosing this one, which breaks reference cycles.
                // An array starting with a label is a labelled subtree added to this collection.
                // Any other array with no preceding node is dropped.
                if (cosNodes != null && !ContainsArray(enclosingArrays, cosNodes))
                {
                    if (cosNodes.Length > 0 && cosNodes[0] is PdfCosString)
                    {
                        PdfOptionalContentDisplayTreeNodeCollection labelledNodes = new PdfOptionalContentDisplayTreeNodeCollection(cosNodes, optionalContentGroupList, enclosingArrays);
                        foreach (PdfOptionalContentDisplayTreeNode labelledNode in labelledNodes)
                        {
                            currentNodeCollection.Add(labelledNode);
                        }
                    }
                    else if (currentNode != null) // don't add nodes if a string hasn't been parsed (i.e. the node doesn't exist)
                    {
                        // Entries after a leading label keep going to that label's new children.
                        bool labelOwnsCollection = object.ReferenceEquals(currentNode.Nodes, currentNodeCollection);
                        currentNode.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(cosNodes, optionalContentGroupList, enclosingArrays);
                        if (labelOwnsCollection)
                        {
                            currentNodeCollection = currentNode.Nodes;
                        }
                    }
                }
            }

            // Pops this level so that sibling arrays are not seen as enclosing ones. This only
            // tracks the current path, so an array reached by two separate paths is still parsed
            // twice.
            enclosingArrays.RemoveAt(enclosingArrays.Count - 1);
        }

        private static bool ContainsArray(List<PdfCosArray> arrays, PdfCosArray array)
        {
            for (int i = 0; i < arrays.Count; i++)
            {
                // Checks reference identity, not contents, because a cycle means the very same
                // array object is reached again.
                if (object.ReferenceEquals(arrays[i], array))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Inserts an element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The index at which to insert the item.</param>
        /// <param name="newItem">The item to insert.</param>
        protected override void InsertItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            // Adding a node that is already present does nothing, with no exception. IndexOf uses
            // the node's default equality, which is by reference.
            int indexOf = this.IndexOf(newItem);
            if (indexOf == -1)
            {
                base.InsertItem(index, newItem);
            }
        }

        /// <summary>
        /// Replaces an element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The index at which to replace the item.</param>
        /// <param name="newItem">The item to insert.</param>
        protected override void SetItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Removes an element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The index of the item that should be removed.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }

        /// <summary>
        /// Clears collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
        }

        internal PdfCosArray ToCosArray()
        {
            PdfCosArray destNodeCollection = new PdfCosArray();

            for (int i = 0; i < this.Count; i++)
            {
                PdfCosArray nodes = this[i].ToCosArray();
                for (int j = 0; j < nodes.Length; j++)
                {
                    destNodeCollection.Add(nodes[j]);
                }
            }

            return destNodeCollection;
        }
    }
}
