using MivaFen.View.Wpf;
using MivaFen.Forms;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents a visual interface to a PdfCheckBoxWidget.
    /// </summary>
    public class PdfVisualCheckBoxWidget : PdfVisualCheckWidget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVisualCheckBoxWidget"/> class with the associated <see cref="PdfWidget"/>.
        /// </summary>
        /// <param name="fieldWidget">The <see cref="PdfWidget"/> to be associated with this instance of <see cref="PdfVisualCheckBoxWidget"/>.</param>
        public PdfVisualCheckBoxWidget(PdfCheckBoxWidget fieldWidget)
            : base(fieldWidget)
        {
        }

        /// <summary>
        /// Gets the associated <see cref="PdfCheckBoxWidget"/> object.
        /// </summary>
        public PdfCheckBoxWidget CheckBoxWidget
        {
            // This gives null rather than throwing when the annotation has a different type.
            get { return this.annotation as PdfCheckBoxWidget; }
        }

    }
}
