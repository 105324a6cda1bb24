using MivaFen.View.Wpf;
using MivaFen.Forms;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents a visual interface to a PdfCheckBoxField.
    /// </summary>
    public class PdfVisualCheckBoxField : PdfVisualField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVisualCheckBoxField"/> class with the associated <see cref="PdfField"/>.
        /// </summary>
        /// <param name="field">The <see cref="PdfField"/> to be associated with this instance of <see cref="PdfVisualField"/>.</param>
        public PdfVisualCheckBoxField(PdfCheckBoxField field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets the associated <see cref="PdfCheckBoxField"/> object.
        /// </summary>
        public PdfCheckBoxField CheckBoxField
        {
            // This cast throws if the stored field is not a PdfCheckBoxField.
            get { return (PdfCheckBoxField)field; }
        }

        /// <summary>
        /// Gets or sets the active state.
        /// </summary>
        public bool Checked
        {
            get { return CheckBoxField.Checked; }
            set
            {
                CheckBoxField.Checked = value;
                // Every widget of the field is told about the change so each one can redraw.
                this.RaiseChange(DocumentChangeType.FieldStateChanged, null);
            }
        }

    }
}
