using MivaFen.Graphics.FormattedContent;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents the header of a flow document page.
    /// </summary>
    public class PdfFlowDocumentHeader
    {
        /// <summary>
        /// Created in the constructor and never replaced, so Content is never null.
        /// </summary>
        private PdfFlowContentCollection m_content;
        /// <summary>
        /// Zero puts the header's top edge on the page's top edge.
        /// </summary>
        private double m_topMargin = 0;
        /// <summary>
        /// Extensions start at zero, so by default the header spans exactly the page's content
        /// width between the left and right margins.
        /// </summary>
        private double m_leftExtend;
        private double m_rightExtend;

        /// <summary>
        /// Initializes a new instance of the PdfFlowDocumentHeader class.
        /// </summary>
        public PdfFlowDocumentHeader()
        {
            m_content = new PdfFlowContentCollection();
        }

        /// <summary>
        /// Collection of the header content.
        /// </summary>
        public PdfFlowContentCollection Content
        {
            get { return m_content; }
        }

        /// <summary>
        /// Distance from header top edge to page top edge.
        /// </summary>
        public double TopMargin
        {
            // No range check is made, so negative values are stored as given.
            get { return m_topMargin; }
            set { m_topMargin = value; }
        }

        /// <summary>
        /// Distance by which the header extends to the left beyond the page's left content margin.
        /// </summary>
        public double ExtendLeft
        {
            get { return m_leftExtend; }
            set { m_leftExtend = value; }
        }

        /// <summary>
        /// Distance by which the header extends to the right beyond the page's right content margin.
        /// </summary>
        public double ExtendRight
        {
            get { return m_rightExtend; }
            set { m_rightExtend = value; }
        }
    }
}
