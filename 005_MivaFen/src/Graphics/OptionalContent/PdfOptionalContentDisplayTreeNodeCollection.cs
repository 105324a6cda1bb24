using System.Collections.ObjectModel;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents a collection of PdfOptionalContentDisplayTreeNode.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNodeCollection : Collection<PdfOptionalContentDisplayTreeNode>
    {
        private bool navigateProcess;

        /// <summary>
        /// Initializes an instance of the PdfOptionalContentDisplayTreeNodeCollection class.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection()
        {
            navigateProcess = false;
        }

        /// <summary>
        /// Reads a nested array. A string as the first entry becomes a label node, and the entries
        /// after it become its children, so ["A", g1, g2] gives node "A" with children g1 and g2.
        /// </summary>
        internal PdfOptionalContentDisplayTreeNodeCollection(Core.Cos.PdfCosArray cosNodesArray, PdfOptionalContentGroupList namedOptionalContentGroups)
        {
            navigateProcess = false;
            var target = this;
            PdfOptionalContentDisplayTreeNode cosNode = null;
            for (var i = 0; i < cosNodesArray.Length; i++)
            {
                var cosDictionaryObj = cosNodesArray[i] as Core.Cos.PdfCosDictionaryContainer;
                if (cosDictionaryObj != null)
                {
                    var ocGroup = namedOptionalContentGroups.GetOptionalContentGroupForCosObject(cosDictionaryObj);
                    if (ocGroup != null)
                    {
                        cosNode = new PdfOptionalContentDisplayTreeNode(ocGroup);
                        target.Add(cosNode);
                    }
                }

                var cosStrObject = cosNodesArray[i] as Core.Cos.PdfCosString;
                if (cosStrObject != null)
                {
                    cosNode = new PdfOptionalContentDisplayTreeNode(cosStrObject.Value);
                    target.Add(cosNode);
                    if (i == 0)
                    {
                        // Only a string in the first position redirects the following entries. A
                        // string anywhere else is added as a sibling at the same level.
                        target = cosNode.Nodes;
                    }
                }

                var cosArray = cosNodesArray[i] as Core.Cos.PdfCosArray;
                // A nested array with no node before it is dropped.
                if (cosArray != null && cosNode != null)
                {
                    cosNode.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(cosArray, namedOptionalContentGroups);
                }
            }
        }

        internal bool NavigateProcess
        {
            get { return navigateProcess; }
            set
            {
                navigateProcess = value;
            }
        }

        /// <summary>
        /// Joins the entries each node returns, in order, into one flat array.
        /// </summary>
        internal Core.Cos.PdfCosArray DisconnectForm()
        {
            var result = new Core.Cos.PdfCosArray();
            for (var i = 0; i < Count; i++)
            {
                Core.Cos.PdfCosArray temp = this[i].ResolveServer();
                for (var j = 0; j < temp.Length; j++)
                {
                    result.Add(temp[j]);
                }
            }
            return result;
        }

        /// <summary>
        /// Inserts an item at the specified index.
        /// </summary>
        /// <param name="index">The index of the inserted item.</param>
        /// <param name="newItem">The item to insert.</param>
        protected override void InsertItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            // Outside parsing, a node that is already present is ignored without an error rather
            // than added twice.
            if (navigateProcess || IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }
        }

        /// <summary>
        /// Sets the item at the specified index.
        /// </summary>
        /// <param name="index">The index where to insert the item.</param>
        /// <param name="newItem">PdfOptionalContentDisplayTreeNode to set.</param>
        protected override void SetItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
        }
    }
}
