/*
 * Wraps an existing page as flow content and records whether it is writeable and whether the flow
 * document's header and footer are enabled for it.
 */
namespace MivaFen.FlowDocument
{
    public class PdfFlowPageContent : PdfFlowContent
    {
        private PdfPage m_page;

        private bool m_writeable;

        private bool m_enableFlowDocumentHeader;

        private bool m_enableFlowDocumentFooter;

        /// <summary>
        /// Chains to the two-argument constructor with writeable set to false; in either
        /// constructor, the header and footer flags both start true.
        /// </summary>
        public PdfFlowPageContent(PdfPage page)
            : this(page, false)
        { }

        public PdfFlowPageContent(PdfPage page, bool writeable)
        {
            m_page = page;
            m_writeable = writeable;

            m_enableFlowDocumentHeader = true;
            m_enableFlowDocumentFooter = true;
        }

        /// <summary>
        /// Fixed at construction, because there is no setter.
        /// </summary>
        public PdfPage Page
        {
            get { return m_page; }
        }

        public bool Writeable
        {
            get { return m_writeable; }
            set { m_writeable = value; }
        }

        public bool EnableFlowDocumentHeader
        {
            get { return m_enableFlowDocumentHeader; }
            set { m_enableFlowDocumentHeader = value; }
        }

        public bool EnableFlowDocumentFooter
        {
            get { return m_enableFlowDocumentFooter; }
            set { m_enableFlowDocumentFooter = value; }
        }
    }
}
