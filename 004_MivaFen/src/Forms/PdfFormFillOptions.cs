using MivaFen.Core;
using MivaFen.Core.Appearance;

namespace MivaFen.Forms
{
    /// <summary>
    /// Specifies options used when filling form fields.
    /// </summary>
    public class PdfFormFillOptions
    {
        private bool paddingForMultilineTextBoxFields;

        /// <summary>
        /// Creates new instance of the PdfFormFillOptions class.
        /// </summary>
        public PdfFormFillOptions()
        {
            // Padding is on by default. Set it to false to fill multiline text box fields without
            // padding.
            paddingForMultilineTextBoxFields = true;
        }

        /// <summary>
        /// Specifies if rendering content should use padding for multiline TextBox form field.
        /// </summary>
        public bool PaddingForMultilineTextBoxFields
        {
            get { return paddingForMultilineTextBoxFields; }
            set { paddingForMultilineTextBoxFields = value; }
        }
    }
}
