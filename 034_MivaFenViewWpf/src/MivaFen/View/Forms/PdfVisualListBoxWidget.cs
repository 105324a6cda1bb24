namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents list box widget.
    /// </summary>
    public class PdfVisualListBoxWidget : PdfVisualFieldWidget
    {
        public PdfVisualListBoxWidget(MivaFen.Forms.PdfListBoxWidget fieldWidget)
            : base(fieldWidget)
        {
        }

        /// <summary>
        /// Gets underlying list box field widget.
        /// </summary>
        public MivaFen.Forms.PdfListBoxWidget ListBoxWidget
        {
            get
            {
                // Null if the wrapped annotation is not a list box widget.
                return this.annotation as MivaFen.Forms.PdfListBoxWidget;
            }
        }
    }
}
