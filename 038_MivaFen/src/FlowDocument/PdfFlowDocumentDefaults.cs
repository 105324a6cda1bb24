using MivaFen.Graphics;


namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents defaults settings for PdfFlowDocument object.
    /// </summary>
    public class PdfFlowDocumentDefaults
    {
        /// <summary>
        /// Created once in the constructor and exposed read-only, so callers change page settings
        /// in place rather than replacing the object.
        /// </summary>
        private PdfFlowPageDefaults m_pageDefaults;
        /// <summary>
        /// Off unless the caller enables it; the flag only affects pages created while the flow
        /// document is being formatted.
        /// </summary>
        private bool m_enableAutomaticTagging = false;

        /// <summary>
        /// Initializes a new instance of the PdfFlowDocumentDefaults class.
        /// </summary>
        public PdfFlowDocumentDefaults()
        {
            m_pageDefaults = new PdfFlowPageDefaults();
        }

        /// <summary>
        /// Gets the PdfFlowPageDefaults object that defines the default settings for document pages.
        /// </summary>
        public PdfFlowPageDefaults PageDefaults
        {
            get { return m_pageDefaults; }
        }

        /// <summary>
        /// Gets or sets whether the content should be tagged if it is drawn on the pages
        /// created during the flow document formatting process. Default value is false.
        /// </summary>
        public bool EnableAutomaticTagging
        {
            get { return m_enableAutomaticTagging; }
            set { m_enableAutomaticTagging = value; }
        }
    }
}
