/*
 * Ordered list of display-tree nodes that can parse itself from a nested COS array and write
 * itself back. Parsing walks the array once, appends group and label nodes to currentNodes, and
 * attaches each nested array as the children of the latest node. Duplicate suppression in
 * InsertItem depends on the AllowDuplicates flag, which the display tree switches around its own
 * parse.
 */
using System.Collections.ObjectModel;

using MivaFen;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    public class PdfOptionalContentDisplayTreeNodeCollection : Collection<PdfOptionalContentDisplayTreeNode>
    {
        
        private bool _allowDuplicates;
        
        public PdfOptionalContentDisplayTreeNodeCollection()
        {
            _allowDuplicates = false;
        }

        internal PdfOptionalContentDisplayTreeNodeCollection(PdfCosArray cosOrderArray, PdfOptionalContentGroupList optionalContentGroupList)
        {
            _allowDuplicates = false;
            // currentNodes starts as this collection. When the first element is a label, later
            // siblings go into that label's children instead, matching the label-first nested
            // array that the node's ToCosArray writes.
            PdfOptionalContentDisplayTreeNodeCollection currentNodes = this;
            PdfOptionalContentDisplayTreeNode node = null;
            for (int i = 0; i < cosOrderArray.Length; i++)
            {
                PdfCosDictionaryContainer objDic = cosOrderArray[i] as PdfCosDictionaryContainer;
                if (objDic != null)
                {
                    PdfOptionalContentGroup group = optionalContentGroupList.GetOptionalContentGroupForCosObject(objDic);
                    if (group != null)
                    {
                        node = new PdfOptionalContentDisplayTreeNode(group);
                        currentNodes.Add(node);                        
                    }
                }

                PdfCosString label = cosOrderArray[i] as PdfCosString;
                if (label != null)
                {
                    node = new PdfOptionalContentDisplayTreeNode(label.Value);
                    currentNodes.Add(node);
                    if (i == 0)
                    {
                        currentNodes = node.Nodes;
                    }
                }

                PdfCosArray arrayObj = cosOrderArray[i] as PdfCosArray;
                if (arrayObj != null && node != null)
                {
                    PdfOptionalContentDisplayTreeNodeCollection childNodes = new PdfOptionalContentDisplayTreeNodeCollection(arrayObj, optionalContentGroupList);
                    // If currentNodes was the children of the node now getting a new child
                    // collection, it moves to the new collection, so later entries land there and
                    // not in the replaced one.
                    if (object.ReferenceEquals(node.Nodes, currentNodes))
                    {
                        currentNodes = childNodes;
                    }
                    node.Nodes = childNodes;
                }
            }
        }

        internal bool AllowDuplicates
        {
            get
            {
                return _allowDuplicates;
            }
            set
            {
                _allowDuplicates = value;
            }
        }

        protected override void InsertItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            // Nodes compare by default equality, so adding the same instance twice is ignored
            // unless duplicates are allowed. Either way the call returns without an error.
            if (_allowDuplicates || IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }
        }

        protected override void SetItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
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
        /// Each node's array items are concatenated at this level rather than nested. For example,
        /// a group node without children adds one item, and one with children adds two.
        /// </summary>
        internal PdfCosArray ToCosArray()
        {
            PdfCosArray returnArray = new PdfCosArray();
            for (int i = 0; i < this.Count; i++)
            {
                PdfCosArray arr = this[i].ToCosArray();
                for (int j = 0; j < arr.Length; j++)
                {
                    returnArray.Add(arr[j]);
                }
            }

            return returnArray;
        }
    }
}
