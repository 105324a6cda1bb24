using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines annotation of type <see cref="PdfAnnotationType.Widget" /> for <see cref="PdfCheckBoxField" />.
    /// </summary>
    public class PdfVisualCheckBoxWidget : PdfVisualCheckWidget
    {

        /// <summary>
        /// Creates new instance of <see cref="PdfVisualCheckBoxWidget"/> class.
        /// </summary>
        /// <param name="fieldWidget">Checkbox widget wrapped by visual object.</param>
        public PdfVisualCheckBoxWidget(PdfCheckBoxWidget fieldWidget) : base(fieldWidget)
        {

        }

        /// <summary>
        /// Gets checkbox widget wrapped by visual object.
        /// </summary>
        public PdfCheckBoxWidget CheckBoxWidget { get { return annotation as PdfCheckBoxWidget; } }

    }
}
