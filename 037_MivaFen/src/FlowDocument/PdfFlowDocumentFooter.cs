/*
 * Holds a footer's content collection together with a bottom margin and left and right extensions,
 * all three doubles starting at zero until set.
 */
namespace MivaFen.FlowDocument
{
    public class PdfFlowDocumentFooter
    {
        private PdfFlowContentCollection m_content;

        private double m_bottomMargin;

        private double m_extendLeft;

        private double m_extendRight;

        /// <summary>
        /// The content collection is created here and has no setter, so Content is never null for a
        /// new footer.
        /// </summary>
        public PdfFlowDocumentFooter()
        {
            m_content = new PdfFlowContentCollection();
        }

        public PdfFlowContentCollection Content
        {
            get { return m_content; }
        }

        public double BottomMargin
        {
            get { return m_bottomMargin; }
            set { m_bottomMargin = value; }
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
