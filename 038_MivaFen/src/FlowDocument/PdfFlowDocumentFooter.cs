using MivaFen.Graphics.FormattedContent;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents the footer of a flow document page.
    /// </summary>
    public class PdfFlowDocumentFooter
    {
        /// <summary>
        /// Created in the constructor and never replaced, so Content is never null.
        /// </summary>
        private PdfFlowContentCollection m_content;
        /// <summary>
        /// Zero puts the footer's bottom edge on the page's bottom edge.
        /// </summary>
        private double m_bottomMargin = 0;
        /// <summary>
        /// Extensions start at zero, so by default the footer spans exactly the page's content
        /// width between the left and right margins.
        /// </summary>
        private double m_leftExtend;
        private double m_rightExtend;

        /// <summary>
        /// Initializes a new instance of the PdfFlowDocumentFooter class.
        /// </summary>
        public PdfFlowDocumentFooter()
        {
            m_content = new PdfFlowContentCollection();
        }

        /// <summary>
        /// Collection of the footer content.
        /// </summary>
        public PdfFlowContentCollection Content
        {
            get { return m_content; }
        }

        /// <summary>
        /// Distance from footer bottom edge to page bottom edge.
        /// </summary>
        public double BottomMargin
        {
            // No range check is made, so negative values are stored as given.
            get { return m_bottomMargin; }
            set { m_bottomMargin = value; }
        }

        /// <summary>
        /// Distance by which the footer extends to the left beyond the page's left content margin.
        /// </summary>
        public double ExtendLeft
        {
            get { return m_leftExtend; }
            set { m_leftExtend = value; }
        }

        /// <summary>
        /// Distance by which the footer extends to the right beyond the page's right content margin.
        /// </summary>
        public double ExtendRight
        {
            get { return m_rightExtend; }
            set { m_rightExtend = value; }
        }
    }
}
