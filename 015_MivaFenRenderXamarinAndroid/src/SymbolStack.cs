/*
 * Holds a string, a TemplateType and a PdfBlendMode, with a copy constructor that takes over the
 * last two.
 */
namespace MivaFen.Render.Xamarin.Android
{
  internal class SymbolStack
  {


    internal string containerToken = null;
    internal TemplateType lastUserData = null;
    internal MivaFen.Graphics.PdfBlendMode lockHeader;

    internal SymbolStack()
    {
      this.lockHeader = (MivaFen.Graphics.PdfBlendMode)0;
    }

    /// <summary>
    /// containerToken is not taken from source, so the copy starts with null.
    /// </summary>
    internal SymbolStack(SymbolStack source)
    {
      this.lastUserData = new TemplateType(source.lastUserData);
      this.lockHeader = source.lockHeader;
    }
  }

}
