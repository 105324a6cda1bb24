/*
 * One entry of the display tree holds either a group reference or a text label, plus a child
 * collection. Each setter clears the other field, so a node never holds both. ToCosArray returns
 * an array whose items the parent collection splices into its own level, so each node adds one or
 * two entries there.
 */
using System;

using MivaFen;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    public class PdfOptionalContentDisplayTreeNode
    {
        private string _label;
        private PdfOptionalContentGroup _group;
        private PdfOptionalContentDisplayTreeNodeCollection _nodes;
        
        public PdfOptionalContentDisplayTreeNode(PdfOptionalContentGroup group)
        {
            Group = group;
            _label = null;
            _nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        public PdfOptionalContentDisplayTreeNode(string label)
        {
            Label = label;
            _group = null;
            _nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88125));
                }
                _label = value;
                _group = null;
            }
        }

        public PdfOptionalContentGroup Group
        {
            get
            {
                return _group;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88136));
                }
                _group = value;
                _label = null;
            }
        }

        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get
            {
                return _nodes;
            }
            internal set
            {
                _nodes = value;
            }
        }

        internal PdfCosArray ToCosArray()
        {
            PdfCosArray retArray = new PdfCosArray();
            // A group node emits the group's dictionary, then its children as one nested array
            // when there are any. For example, G with children A and B gives the items G and [A
            // B].
            if (_group != null)
            {
                retArray.Add(_group.CosObject);
                if(_nodes.Count > 0)
                {
                    retArray.Add(_nodes.ToCosArray());
                }
            }
            else if(_nodes.Count > 0)
            {
                PdfCosArray nestedArray = new PdfCosArray();
                nestedArray.Add(new PdfCosString(_label));
                PdfCosArray tmp = _nodes.ToCosArray();
                for (int i = 0; i < tmp.Length; i++)
                {
                    nestedArray.Add(tmp[i]);
                }
                retArray.Add(nestedArray);
            }
            else
            {
                // A label without children becomes a bare string item.
                retArray.Add(new PdfCosString(_label));
            }
                        
            return retArray;
        }
    }
}
