/*
 * Event data for a text selection. It carries the page, the selected text as a string, and a text
 * fragment collection. All three are set once by the internal constructor and exposed read-only.
 */
using MivaFen;
using MivaFen.Content;

namespace MivaFen.View
{
  public class PdfTextSelectEventArgs : PdfContentSelectEventArgs
  {
    private PdfVisualPage page;
    private string text;
    private PdfTextFragmentCollection textFragments;

    internal PdfTextSelectEventArgs(PdfVisualPage page, PdfTextFragmentCollection textFragments, string text)
    {
      this.page = page;
      this.text = text;
      this.textFragments = textFragments;
    }

    public PdfVisualPage Page
    {
      get
      {
        return this.page;
      }
    }

    public string Text
    {
      get
      {
        return this.text;
      }
    }

    public PdfTextFragmentCollection TextFragments
    {
      get
      {
        return this.textFragments;
      }
    }
  }
}
