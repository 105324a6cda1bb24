/*
 * Holds a font header, a text attribute and a blend mode that defaults to Normal; the copy
 * constructor copies the attribute and blend mode, leaving fontHeader unset.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class TeltanexFactory
  {
    internal string fontHeader;
    internal TextFileAttribute reasonPosition;
    internal PdfBlendMode messageToken;

    internal TeltanexFactory()
    {
      messageToken = PdfBlendMode.Normal;
    }

    internal TeltanexFactory(TeltanexFactory source)
    {
      reasonPosition = new TextFileAttribute(source.reasonPosition);
      messageToken = source.messageToken;
    }
  }
}
