namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents the event data for DocumentPageCreated event.
    /// </summary>
    public class PdfFlowPageCreatedEventArgs : PdfFlowPageEventArgs
    {
        private PdfFlowPageDefaults m_pageDefaults;

        /// <summary>
        /// The defaults object is stored by reference, so changes made by an event handler affect
        /// the page that is created.
        /// </summary>
        internal PdfFlowPageCreatedEventArgs(PdfPage page, PdfFlowPageDefaults pageDefaults)
            : base(page)
        {
            m_pageDefaults = pageDefaults;
        }

        /// <summary>
        /// Gets page default settings that will be applied to newly created page.
        /// </summary>
        public PdfFlowPageDefaults PageDefaults
        {
            get { return m_pageDefaults; }
        }
    }
}
