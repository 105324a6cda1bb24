/*
 * Event data for a newly created page, carrying the page defaults object given with the page.
 */
namespace MivaFen.FlowDocument
{
  public class PdfFlowPageCreatedEventArgs : PdfFlowPageEventArgs
  {
    private PdfFlowPageDefaults pageDefaults;

    internal PdfFlowPageCreatedEventArgs(PdfPage page, PdfFlowPageDefaults pageDefaults)
      : base(page)
    {
      this.pageDefaults = pageDefaults;
    }

    public PdfFlowPageDefaults PageDefaults
    {
      get
      {
        return pageDefaults;
      }
    }
  }
}
