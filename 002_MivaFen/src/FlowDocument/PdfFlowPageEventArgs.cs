/*
 * Event data that exposes the page an event concerns, fixed at construction and read-only.
 */
using System;

namespace MivaFen.FlowDocument
{
  public class PdfFlowPageEventArgs : EventArgs
  {
    private PdfPage page;

    internal PdfFlowPageEventArgs(PdfPage page)
      : base()
    {
      this.page = page;
    }

    public PdfPage Page
    {
      get
      {
        return page;
      }
    }
  }
}
