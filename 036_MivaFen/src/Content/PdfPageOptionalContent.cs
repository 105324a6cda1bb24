namespace MivaFen.Content {
  using MivaFen.Core.Cos;
  using MivaFen.Graphics;

  /// <summary>
  /// Provides access to optional content of the PDF page.
  /// </summary>
  public class PdfPageOptionalContent : PdfPageContent {
    #region Internal Constructors
    /// <summary>
    /// Wraps the given page dictionary. All behaviour comes from PdfPageContent.
    /// </summary>
    internal PdfPageOptionalContent(PdfCosDictionary pageDictionary)
      : base(pageDictionary) {
    }
    #endregion
  }
}
