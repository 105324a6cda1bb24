using MivaFen.Forms;
using System.ComponentModel;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines annotation of type <see cref="PdfAnnotationType.Widget" /> for <see cref="PdfListBoxField" />.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfVisualListBoxWidget : PdfVisualFieldWidget
    {

        /// <summary>
        /// Creates new instance of <see cref="PdfVisualListBoxWidget"/> class.
        /// </summary>
        /// <param name="fieldWidget">Listbox widget wrapped by visual object.</param>
        public PdfVisualListBoxWidget(PdfListBoxWidget fieldWidget)
            : base(fieldWidget)
        {

        }

        /// <summary>
        /// Gets listbox widget wrapped by visual object.
        /// </summary>
        public PdfListBoxWidget ListBoxWidget { get { return annotation as PdfListBoxWidget; } }

    }
}
