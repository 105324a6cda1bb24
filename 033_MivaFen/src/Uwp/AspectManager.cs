/*
 * A text block subclass that carries one extra character value alongside the inherited text and
 * font. The copy constructor carries that character over, and BuildActivator uses the copy
 * constructor so that a slice of the text keeps the same character and inherited state, with only
 * Text replaced.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;


namespace MivaFen.Uwp
{
  /// <summary>
  /// 
  /// </summary>
  internal class AspectManager : PdfFormattedTextBlock
  {
    #region private fields


    /// <summary>
    /// 
    /// </summary>
    private char character = '\0';


    #endregion // private fields


    #region constructors


    /// <summary>
    /// 
    /// </summary>
    internal AspectManager() : base("")
    {
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="text"></param>
    internal AspectManager(string text) : base(text)
    {
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="text"></param>
    /// <param name="font"></param>
    internal AspectManager(string text, PdfFont font) : base(text, font)
    {
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="textBlock"></param>
    internal AspectManager(AspectManager textBlock)
      : base(textBlock)
    {
      // Copying the character here is what lets the slices made by BuildActivator keep it; the
      // base(textBlock) call handles the inherited state.
      this.character = textBlock.character;
    }


    #endregion // constructors


    #region internal properties


    /// <summary>
    /// 
    /// </summary>
    internal char DisposeClient
    {
      get { return this.character; }
      set { this.character = value; }
    }


    #endregion // internal properties


    #region internal methods


    /// <summary>
    /// 
    /// </summary>
    /// <param name="startIndex"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    internal override PdfFormattedTextBlock BuildActivator(int startIndex, int length)
    {
      // Copying first and then replacing Text keeps every other setting of this block on the
      // slice. Substring throws ArgumentOutOfRangeException when startIndex plus length runs past
      // the end of Text; for example, "Hello" with (1, 3) gives "ell".
      AspectManager textBlock = new AspectManager(this);
      textBlock.Text = this.Text.Substring(startIndex, length);

      return textBlock;
    }


    #endregion // internal methods
  }
}
