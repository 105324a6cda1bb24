namespace MivaFen.Forms
{
 /// <summary>
 /// Represent form fill options.
 /// </summary>
 public class PdfFormFillOptions
 {
  private bool paddingForMultilineTextBoxFields;

  public PdfFormFillOptions()
  {
   // Padding is enabled by default.
   paddingForMultilineTextBoxFields = true;
  }


  /// <summary>
  /// Gets or sets the boolean value indicating whether to add padding for long field value text via spaces.
  /// </summary>
  public bool PaddingForMultilineTextBoxFields
  {
   get { return paddingForMultilineTextBoxFields; }
   set { paddingForMultilineTextBoxFields = value; }
  }
 }
}
