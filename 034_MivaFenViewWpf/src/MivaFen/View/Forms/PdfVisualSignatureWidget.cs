namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents signature widget.
    /// </summary>
    public class PdfVisualSignatureWidget : PdfVisualFieldWidget
    {
        public PdfVisualSignatureWidget(MivaFen.Forms.PdfSignatureWidget fieldWidget)
            : base(fieldWidget)
        {
        }

        /// <summary>
        /// Gets underlying signature field widget.
        /// </summary>
        public MivaFen.Forms.PdfSignatureWidget SignatureWidget
        {
            get
            {
                return this.annotation as MivaFen.Forms.PdfSignatureWidget;
            }
        }
    }
}
