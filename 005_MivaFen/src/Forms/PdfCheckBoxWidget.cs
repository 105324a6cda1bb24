using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represent PDF check box field widget annotation.
    /// </summary>
    public class PdfCheckBoxWidget : PdfCheckWidget
    {
        /// <summary>
        /// Create new check box field widget annotation. This constructor prepares widget annotation for adding to PDF document.
        /// To add widget annotation to PDF document use PdfCheckBoxField.Add(PdfCheckBoxWidget widget) method.
        /// </summary>
        public PdfCheckBoxWidget() : base()
        {
          
        }

        /// <summary>
        /// The dictionary and initialize flag go straight to the base class, and this class adds
        /// nothing of its own.
        /// </summary>
        internal PdfCheckBoxWidget(PdfCosDictionary dictionary, bool initialize) : base(dictionary, initialize)
        {
        }
    }
}
