/*
 * Stores the header and footer for ordinary, even and first pages, and picks one for a given page.
 * Setting MainHeader or MainFooter also fills the even-page and first-page slots, so the specific
 * variants must be assigned afterwards. SelectActivator and CheckBuilder then return the variant
 * that matches the page's flags.
 */
namespace MivaFen.FlowDocument
{
    public class PdfFlowDocumentHeadersFooters
    {
        private PdfFlowDocumentHeader m_mainHeader;

        private PdfFlowDocumentHeader m_evenPagesHeader;

        private PdfFlowDocumentHeader m_firstPageHeader;

        private PdfFlowDocumentFooter m_mainFooter;

        private PdfFlowDocumentFooter m_evenPagesFooter;

        private PdfFlowDocumentFooter m_firstPageFooter;

        public PdfFlowDocumentHeadersFooters()
        { }

        public PdfFlowDocumentHeader MainHeader
        {
            get { return m_mainHeader; }
            // Assigning here overwrites both EvenPagesHeader and FirstPageHeader, so setting it
            // after them discards the earlier choices.
            set
            {
                m_mainHeader = value;
                m_evenPagesHeader = value;
                m_firstPageHeader = value;
            }
        }

        public PdfFlowDocumentHeader EvenPagesHeader
        {
            get { return m_evenPagesHeader; }
            set { m_evenPagesHeader = value; }
        }

        public PdfFlowDocumentHeader FirstPageHeader
        {
            get { return m_firstPageHeader; }
            set { m_firstPageHeader = value; }
        }

        public PdfFlowDocumentFooter MainFooter
        {
            get { return m_mainFooter; }
            set
            {
                m_mainFooter = value;
                m_evenPagesFooter = value;
                m_firstPageFooter = value;
            }
        }

        public PdfFlowDocumentFooter EvenPagesFooter
        {
            get { return m_evenPagesFooter; }
            set { m_evenPagesFooter = value; }
        }

        public PdfFlowDocumentFooter FirstPageFooter
        {
            get { return m_firstPageFooter; }
            set { m_firstPageFooter = value; }
        }

        /// <summary>
        /// First page wins over even page: with firstPage and evenPage both true, the first-page
        /// header is returned; with both false, the main one is returned; any slot never set yields
        /// null.
        /// </summary>
        internal PdfFlowDocumentHeader SelectActivator(bool firstPage, bool evenPage)
        {
            PdfFlowDocumentHeader pageHeader = m_mainHeader;
            if (firstPage)
            {
                pageHeader = m_firstPageHeader;
            }
            else if (evenPage)
            {
                pageHeader = m_evenPagesHeader;
            }

            return pageHeader;
        }

        /// <summary>
        /// Mirrors SelectActivator for footers: for example, firstPage false and evenPage true
        /// returns EvenPagesFooter, which is MainFooter unless it was assigned separately.
        /// </summary>
        internal PdfFlowDocumentFooter CheckBuilder(bool firstPage, bool evenPage)
        {
            PdfFlowDocumentFooter footer = m_mainFooter;
            if (firstPage)
            {
                footer = m_firstPageFooter;
            }
            else if (evenPage)
            {
                footer = m_evenPagesFooter;
            }

            return footer;
        }
    }
}
