using MivaFen.Forms;
using System.ComponentModel;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines annotation of type <see cref="PdfAnnotationType.Widget" /> for <see cref="PdfComboBoxField" />.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfVisualComboBoxWidget : PdfVisualFieldWidget
    {

        /// <summary>
        /// Creates new instance of <see cref="PdfVisualComboBoxWidget"/> class.
        /// </summary>
        /// <param name="fieldWidget">Combobox widget wrapped by visual object.</param>
        public PdfVisualComboBoxWidget(PdfComboBoxWidget fieldWidget) : base(fieldWidget)
        {

        }

        /// <summary>
        /// Gets combobox widget wrapped by visual object.
        /// </summary>
        public PdfComboBoxWidget ComboBoxWidget { get { return annotation as PdfComboBoxWidget; } }

    }
}
