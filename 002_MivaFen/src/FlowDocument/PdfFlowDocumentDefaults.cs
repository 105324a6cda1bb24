/*
 * Holds document-wide settings: a page-defaults object made once and exposed without a setter, so
 * callers edit it in place, and an automatic-tagging flag that starts false.
 */
namespace MivaFen.FlowDocument
{
  public class PdfFlowDocumentDefaults
  {
    private PdfFlowPageDefaults m_pageDefaults;
    private bool m_enableAutomaticTagging;

    public PdfFlowDocumentDefaults()
      : base()
    {
      m_pageDefaults = new PdfFlowPageDefaults();
    }

    public PdfFlowPageDefaults PageDefaults
    {
      get
      {
        return m_pageDefaults;
      }
    }

    public bool EnableAutomaticTagging
    {
      get
      {
        return m_enableAutomaticTagging;
      }
      set
      {
        m_enableAutomaticTagging = value;
      }
    }
  }
}
