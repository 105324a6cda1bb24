using MivaFen.View.Wpf;
using MivaFen.Forms;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents a visual interface to a PdfComboBoxWidget.
    /// </summary>
    public class PdfVisualComboBoxWidget : PdfVisualFieldWidget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVisualComboBoxWidget"/> class with the associated <see cref="PdfFieldWidget"/>.
        /// </summary>
        /// <param name="fieldWidget">The <see cref="PdfFieldWidget"/> to be associated with this instance of <see cref="PdfVisualComboBoxWidget"/>.</param>
        public PdfVisualComboBoxWidget(PdfComboBoxWidget fieldWidget)
            : base(fieldWidget)
        {
        }

        /// <summary>
        /// Gets the associated <see cref="PdfComboBoxWidget"/> object.
        /// </summary>
        public PdfComboBoxWidget ComboBoxWidget
        {
            get { return this.annotation as PdfComboBoxWidget; }
        }
    }
}
