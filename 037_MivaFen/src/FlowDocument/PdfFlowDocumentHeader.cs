/*
 * Holds a header's content collection with a top margin and left and right extensions; the doubles
 * start at zero and accept any value, because no setter checks its input.
 */
namespace MivaFen.FlowDocument
{
    public class PdfFlowDocumentHeader
    {
        private PdfFlowContentCollection m_content;

        private double m_topMargin;

        private double m_extendLeft;

        private double m_extendRight;

        /// <summary>
        /// Content is created here and cannot be replaced, so callers add to it rather than assign
        /// it.
        /// </summary>
        public PdfFlowDocumentHeader()
        {
            m_content = new PdfFlowContentCollection();
        }

        public PdfFlowContentCollection Content
        {
            get { return m_content; }
        }

        public double TopMargin
        {
            get { return m_topMargin; }
            set { m_topMargin = value; }
        }

        public double ExtendLeft
        {
            get { return m_extendLeft; }
            set { m_extendLeft = value; }
        }

        public double ExtendRight
        {
            get { return m_extendRight; }
            set { m_extendRight = value; }
        }
    }
}
