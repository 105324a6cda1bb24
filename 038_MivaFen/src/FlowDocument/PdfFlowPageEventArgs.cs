using System;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents the event data for DocumentPageCreated, DocumentPageLoaded events.
    /// </summary>
    public class PdfFlowPageEventArgs : EventArgs
    {
        private PdfPage m_page;

        internal PdfFlowPageEventArgs(PdfPage page)
        {
            // The page is stored as given, with no null check.
            m_page = page;
        }

        /// <summary>
        /// Gets the page object.
        /// </summary>
        public PdfPage Page
        {
            get { return m_page; }
        }
    }
}
