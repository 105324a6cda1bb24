namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents text box field.
    /// </summary>
    public class PdfVisualTextBoxField : PdfVisualField
    {
        public PdfVisualTextBoxField(MivaFen.Forms.PdfTextBoxField field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets underlying text box field.
        /// </summary>
        public MivaFen.Forms.PdfTextBoxField TextBoxField
        {
            get
            {
                return (MivaFen.Forms.PdfTextBoxField)this.field;
            }
        }

        /// <summary>
        /// Gets or sets text.
        /// </summary>
        public string Text
        {
            get
            {
                return this.TextBoxField.Text;
            }
            set
            {
                this.TextBoxField.Text = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }
    }
}
