/*
 * A text block that carries one extra character alongside its text; both the copy constructor and
 * the slicing override keep that character, so every piece cut from a run still holds it.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Xamarin.Android
{
  internal class FunctionProvider : PdfFormattedTextBlock
  {
    private char rootContainer;

    internal FunctionProvider()
      : base("")
    {
    }

    internal FunctionProvider(string versionCache)
      : base(versionCache)
    {
    }

    internal FunctionProvider(string versionCache, PdfFont rootContainer)
      : base(versionCache, rootContainer)
    {
    }

    internal FunctionProvider(FunctionProvider versionCache)
      : base(versionCache)
    {
      rootContainer = versionCache.rootContainer;
    }

    internal char RegisterTreeNode
    {
      get
      {
        return rootContainer;
      }
      set
      {
        rootContainer = value;
      }
    }

    internal override PdfFormattedTextBlock PrintCommand(int versionCache, int rootContainer)
    {
      FunctionProvider pdfFormattedText = new FunctionProvider(this);
      // Substring takes a start and a length, not an end index; values outside the text make it
      // throw ArgumentOutOfRangeException.
      pdfFormattedText.Text = Text.Substring(versionCache, rootContainer);
      return pdfFormattedText;
    }
  }
}
