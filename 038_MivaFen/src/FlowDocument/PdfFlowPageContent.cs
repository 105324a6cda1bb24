using MivaFen.Graphics;


namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents an existing page content that will placed on a flow document page.
    /// </summary>
    public class PdfFlowPageContent : PdfFlowContent
    {
        private PdfPage m_page;
        /// <summary>
        /// By default the reused page is read-only and both the flow header and footer are drawn on
        /// it.
        /// </summary>
        private bool m_writeable = false;
        private bool m_enableFlowDocumentHeader = true;
        private bool m_enableFlowDocumentFooter = true;

        /// <summary>
        /// Initializes a new instance of the PdfFlowPageContent class with specified PdfPage object.
        /// </summary>
        /// <param name="page">Existing page whose content will placed on a flow document page.</param>
        public PdfFlowPageContent(PdfPage page)
            : this(page, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfFlowPageContent class with specified PdfPage object.
        /// </summary>
        /// <param name="page">Existing page whose content will placed on a flow document page.</param>
        /// <param name="writeable">Value indicating whether the content can be updated on a flow document page.</param>
        public PdfFlowPageContent(PdfPage page, bool writeable)
        {
            // The page is stored without a null check.
            m_page = page;
            m_writeable = writeable;
            m_enableFlowDocumentHeader = true;
            m_enableFlowDocumentFooter = true;
        }

        /// <summary>
        /// Gets the page that is represented by this flow document page object.
        /// </summary>
        public PdfPage Page
        {
            get { return m_page; }
        }

        /// <summary>
        /// Gets or sets whether the contents can be written on this flow document page object.
        /// </summary>
        public bool Writeable
        {
            get { return m_writeable; }
            set { m_writeable = value; }
        }

        /// <summary>
        /// Gets or sets whether to draw the flow document header content on this flow document page object.
        /// </summary>
        public bool EnableFlowDocumentHeader
        {
            get { return m_enableFlowDocumentHeader; }
            set { m_enableFlowDocumentHeader = value; }
        }

        /// <summary>
        /// Gets or sets whether to draw the flow document footer content on this flow document page object.
        /// </summary>
        public bool EnableFlowDocumentFooter
        {
            get { return m_enableFlowDocumentFooter; }
            set { m_enableFlowDocumentFooter = value; }
        }
    }
}
