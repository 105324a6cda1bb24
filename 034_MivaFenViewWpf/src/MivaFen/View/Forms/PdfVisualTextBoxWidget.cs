namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents text box widget.
    /// </summary>
    public class PdfVisualTextBoxWidget : PdfVisualFieldWidget
    {
        public PdfVisualTextBoxWidget(MivaFen.Forms.PdfTextBoxWidget fieldWidget)
            : base(fieldWidget)
        {
        }

        /// <summary>
        /// Gets underlying text box field widget.
        /// </summary>
        public MivaFen.Forms.PdfTextBoxWidget TextBoxWidget
        {
            get
            {
                return this.annotation as MivaFen.Forms.PdfTextBoxWidget;
            }
        }

        /// <summary>
        /// Gets or sets string horizontal align.
        /// </summary>
        public Graphics.PdfStringHorizontalAlign Align
        {
            get
            {
                return this.TextBoxWidget.Align;
            }
            set
            {
                this.TextBoxWidget.Align = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }
    }
}
