/*
 * Groups document-wide defaults: a page defaults object that is created once in the constructor
 * and never replaced, and an automatic tagging flag that starts false.
 */
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    public class PdfFlowDocumentDefaults
    {
        private PdfFlowPageDefaults m_pageDefaults;

        private bool m_enableAutomaticTagging;

        public PdfFlowDocumentDefaults()
        {
            m_pageDefaults = new PdfFlowPageDefaults();
        }

        public PdfFlowPageDefaults PageDefaults
        {
            get { return m_pageDefaults; }
        }

        public bool EnableAutomaticTagging
        {
            get { return m_enableAutomaticTagging; }
            set { m_enableAutomaticTagging = value; }
        }
    }
}
