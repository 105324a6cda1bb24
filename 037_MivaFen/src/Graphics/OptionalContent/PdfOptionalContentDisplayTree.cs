/*
 * Builds a tree of display nodes from a COS order array and turns it back into one. Each entry is
 * tested in turn as a dictionary (looked up as a known group), as a string (a label node) or as a
 * nested array (children of the latest node). The results go into the tree's top-level collection.
 * ToCosArray hands off to that collection, which joins the items of each node's own array.
 */
using MivaFen;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    public class PdfOptionalContentDisplayTree
    {
        private PdfOptionalContentDisplayTreeNodeCollection _nodes;

        public PdfOptionalContentDisplayTree()
        {
            _nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        internal PdfOptionalContentDisplayTree(PdfCosArray cosOrderArray,PdfOptionalContentGroupList optionalContentGroupList) : this()
        {            
            PdfOptionalContentDisplayTreeNode node = null;
            // The duplicate check in InsertItem is turned off while parsing and turned back on at
            // the end, so later Add calls skip a node instance already present.
            _nodes.AllowDuplicates = true;
            for (int i = 0; i < cosOrderArray.Length; i++)
            {
                PdfCosDictionaryContainer objDic = cosOrderArray[i] as PdfCosDictionaryContainer;
                if (objDic != null)
                {
                    PdfOptionalContentGroup group = optionalContentGroupList.GetOptionalContentGroupForCosObject(objDic);
                    if (group != null)
                    {
                        node = new PdfOptionalContentDisplayTreeNode(group);
                        _nodes.Add(node);
                    }
                }

                PdfCosString label = cosOrderArray[i] as PdfCosString;
                if (label != null)
                {
                    node = new PdfOptionalContentDisplayTreeNode(label.Value);
                    _nodes.Add(node);
                }

                PdfCosArray arrayObj = cosOrderArray[i] as PdfCosArray;
                if (arrayObj != null)
                {
                    // A nested array attaches to the node built by the latest group or label entry
                    // and replaces that node's children. node is not reset on each pass, so an
                    // array that follows an unknown dictionary still attaches to the earlier node.
                    if (node != null)
                    {
                        node.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(arrayObj, optionalContentGroupList);
                    }
                    else
                    {
                        // With no earlier node, the array is parsed as a collection of its own and
                        // only its first top-level node is kept at this level.
                        PdfOptionalContentDisplayTreeNodeCollection nodes = new PdfOptionalContentDisplayTreeNodeCollection(arrayObj, optionalContentGroupList);
                        if (nodes.Count > 0)
                        {
                            _nodes.Add(nodes[0]);
                        }
                    }
                }
            }

            _nodes.AllowDuplicates = false;
        }

        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get
            {
                return _nodes;
            }
        }

        internal PdfCosArray ToCosArray()
        {
            return _nodes.ToCosArray();
        }
    }
}
