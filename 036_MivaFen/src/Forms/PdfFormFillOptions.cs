using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;

namespace MivaFen.Forms
{
	/// <summary>
	/// Options for Pdf form fill support
	/// </summary>
	public class PdfFormFillOptions
	{
    /// <summary>
    /// Padding is on by default for new documents and stays on unless it is set to false.
    /// </summary>
    private bool paddingForMultilineTextBoxFields;

    /// <summary>
    /// Creates instance options for new Pdf document
    /// </summary>
    public PdfFormFillOptions()
    {
      paddingForMultilineTextBoxFields = true;
    }

    /// <summary>
    /// Enable padding for multiline textbox fields
    /// </summary>
    public bool PaddingForMultilineTextBoxFields
    {
      get { return paddingForMultilineTextBoxFields; }
      set { paddingForMultilineTextBoxFields = value; }
    }
	}
}
