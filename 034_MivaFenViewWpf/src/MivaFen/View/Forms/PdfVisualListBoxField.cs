namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents list box field.
    /// </summary>
    public class PdfVisualListBoxField : PdfVisualListField
    {
        public PdfVisualListBoxField(MivaFen.Forms.PdfListBoxField field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets underlying list box field.
        /// </summary>
        public MivaFen.Forms.PdfListBoxField ListBoxField
        {
            get
            {
                return (MivaFen.Forms.PdfListBoxField)this.field;
            }
        }

        /// <summary>
        /// Gets or sets multi select.
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                return this.ListBoxField.MultiSelect;
            }
            // Changing the flag does not refresh the appearance by itself.
            set
            {
                this.ListBoxField.MultiSelect = value;
            }
        }
    }
}
