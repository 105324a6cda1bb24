namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents a single OCG display tree node.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNode
    {
        private string nodeLabel;
        private PdfOptionalContentGroup nodeGroup;
        private PdfOptionalContentDisplayTreeNodeCollection _nodes;

        /// <summary>
        /// Initializes an instance of the PdfOptionalContentDisplayTreeNode class.
        /// </summary>
        /// <param name="group">Group.</param>
        public PdfOptionalContentDisplayTreeNode(PdfOptionalContentGroup group)
        {
            // The group setter clears the label, so a node holds either a group or a label, never
            // both.
            Group = group;
            nodeLabel = null;
            _nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Initializes an instance of the PdfOptionalContentDisplayTreeNode class.
        /// </summary>
        /// <param name="label">Label.</param>
        public PdfOptionalContentDisplayTreeNode(string label)
        {
            // The label setter throws on null, so passing a null label into this constructor
            // fails.
            Label = label;
            nodeGroup = null;
            _nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Gets or sets a label, which is displayed instead of ocg name.
        /// When getting this property returns null if node contains an ocg.
        /// If label is null and ocg is not null, ocg name will be displayed.
        /// If they are null, node will not be displayed.
        /// When setting will nullify ocg property.
        /// </summary>
        public string Label
        {
            get { return nodeLabel; }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException(Wp.SelectionResolver("PdfOptionalContentDisplayTreeNode_Label_Set_ParameterMustBeNotNullException"));
                }
                else
                {
                    nodeLabel = value;
                    nodeGroup = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the ocg.
        /// When getting this property returns null if node contains a label, which is not null.
        /// When setting will nullify label property.
        /// </summary>
        public PdfOptionalContentGroup Group
        {
            get { return nodeGroup; }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException(Wp.SelectionResolver("PdfOptionalContentDisplayTreeNode_Ocg_Set_ParameterMustBeNotNullException"));
                }
                else
                {
                    nodeGroup = value;
                    nodeLabel = null;
                }
            }
        }

        /// <summary>
        /// Gets child nodes.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get { return _nodes; }
            internal set { _nodes = value; }
        }

        /// <summary>
        /// Returns one or two entries for the parent array to splice in. A group node gives the
        /// group dictionary, followed by an array of its children if it has any. A label node with
        /// children gives one nested array that starts with the label string.
        /// </summary>
        internal Core.Cos.PdfCosArray ResolveServer()
        {
            Core.Cos.PdfCosArray result = new Core.Cos.PdfCosArray();
            if (nodeGroup != null)
            {
                result.Add(nodeGroup.DisconnectForm);
                if (_nodes.Count > 0)
                {
                    // The children array follows its group in the parent array, and that is how a
                    // reader links it back to the group.
                    result.Add(_nodes.DisconnectForm());
                }
            }
            else
            {
                if (_nodes.Count > 0)
                {
                    var temparray = new Core.Cos.PdfCosArray();
                    temparray.Add(new Core.Cos.PdfCosString(nodeLabel));
                    var tempc = _nodes.DisconnectForm();
                    for (var i = 0; i < tempc.Length; i++)
                    {
                        temparray.Add(tempc[i]);
                    }
                    result.Add(temparray);
                }
                else
                {
                    // A label with no children is written as a bare string.
                    result.Add(new Core.Cos.PdfCosString(nodeLabel));
                }
            }
            return result;
        }
    }
}
