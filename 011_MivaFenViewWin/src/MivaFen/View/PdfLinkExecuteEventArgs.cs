/*
 * Event data for a link annotation that is about to be executed; handlers may change Cancel.
 */
using MivaFen.Actions;
using MivaFen.Annotations;
using System;

namespace MivaFen.View
{
  public class PdfLinkExecuteEventArgs : EventArgs
  {
    private PdfLinkAnnotation link;
    private bool cancel;

    internal PdfLinkExecuteEventArgs(PdfLinkAnnotation link)
    {
      this.link = link;
      // Cancel starts true only when the link's action is a PdfUriAction; every other action
      // starts with false.
      this.cancel = link.Action is PdfUriAction;
    }

    public PdfLinkAnnotation Link
    {
      get
      {
        return this.link;
      }
    }

    public bool Cancel
    {
      get
      {
        return this.cancel;
      }
      set
      {
        this.cancel = value;
      }
    }
  }
}
