namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Manages document headers and footers.
    /// </summary>
    public class PdfFlowDocumentHeadersFooters
    {
        /// <summary>
        /// All six slots start null, so pages get no header or footer until one is assigned.
        /// </summary>
        private PdfFlowDocumentHeader m_mainHeader;
        private PdfFlowDocumentHeader m_evenPagesHeader;
        private PdfFlowDocumentHeader m_firstPageHeader;
        private PdfFlowDocumentFooter m_mainFooter;
        private PdfFlowDocumentFooter m_evenPagesFooter;
        private PdfFlowDocumentFooter m_firstPageFooter;

        /// <summary>
        /// Initializes a new instance of the PdfFlowDocumentHeadersFooters class.
        /// </summary>
        public PdfFlowDocumentHeadersFooters()
        {
        }

        /// <summary>
        /// Gets or sets document main header.
        /// </summary>
        public PdfFlowDocumentHeader MainHeader
        {
            get { return m_mainHeader; }
            set
            {
                // Setting the main header also overwrites the even-page and first-page slots, so
                // those must be set after MainHeader or they are lost.
                m_mainHeader = value;
                m_evenPagesHeader = value;
                m_firstPageHeader = value;
            }
        }

        /// <summary>
        /// Gets or sets document header for even pages.
        /// </summary>
        public PdfFlowDocumentHeader EvenPagesHeader
        {
            get { return m_evenPagesHeader; }
            set { m_evenPagesHeader = value; }
        }

        /// <summary>
        /// Gets or sets header for first page.
        /// </summary>
        public PdfFlowDocumentHeader FirstPageHeader
        {
            get { return m_firstPageHeader; }
            set { m_firstPageHeader = value; }
        }

        /// <summary>
        /// Gets or sets document main footer.
        /// </summary>
        public PdfFlowDocumentFooter MainFooter
        {
            get { return m_mainFooter; }
            set
            {
                // Setting the main footer also overwrites the even-page and first-page slots, so
                // those must be set after MainFooter or they are lost.
                m_mainFooter = value;
                m_evenPagesFooter = value;
                m_firstPageFooter = value;
            }
        }

        /// <summary>
        /// Gets or sets document footer for even pages.
        /// </summary>
        public PdfFlowDocumentFooter EvenPagesFooter
        {
            get { return m_evenPagesFooter; }
            set { m_evenPagesFooter = value; }
        }

        /// <summary>
        /// Gets or sets footer for first page.
        /// </summary>
        public PdfFlowDocumentFooter FirstPageFooter
        {
            get { return m_firstPageFooter; }
            set { m_firstPageFooter = value; }
        }

        /// <summary>
        /// The first-page check wins over the even check, so a first page that is also even gets
        /// the first-page header. The result can be null.
        /// </summary>
        internal PdfFlowDocumentHeader GetHeader(bool first, bool even)
        {
            PdfFlowDocumentHeader header = m_mainHeader;
            if (first)
                header = m_firstPageHeader;
            else if (even)
                header = m_evenPagesHeader;
            return header;
        }

        /// <summary>
        /// Same precedence as GetHeader: the first-page footer is chosen before the even-page
        /// footer, and the result can be null.
        /// </summary>
        internal PdfFlowDocumentFooter GetFooter(bool first, bool even)
        {
            PdfFlowDocumentFooter footer = m_mainFooter;
            if (first)
                footer = m_firstPageFooter;
            else if (even)
                footer = m_evenPagesFooter;
            return footer;
        }
    }
}
