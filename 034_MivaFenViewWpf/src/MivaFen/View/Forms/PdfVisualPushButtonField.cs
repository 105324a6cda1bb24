namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents push button field.
    /// </summary>
    public class PdfVisualPushButtonField : PdfVisualField
    {
        public PdfVisualPushButtonField(MivaFen.Forms.PdfPushButtonField field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets underlying push button field.
        /// </summary>
        public MivaFen.Forms.PdfPushButtonField PushButtonField
        {
            get
            {
                return (MivaFen.Forms.PdfPushButtonField)this.field;
            }
        }

        /// <summary>
        /// Gets or sets push button caption.
        /// </summary>
        public string Caption
        {
            get
            {
                // Throws if the field has no widgets, and gives a null reference if the first
                // widget is not a push button widget.
                return (this.VisualWidgets[0] as PdfVisualPushButtonWidget).Caption;
            }
            set
            {
                (this.VisualWidgets[0] as PdfVisualPushButtonWidget).Caption = value;
            }
        }
    }
}
