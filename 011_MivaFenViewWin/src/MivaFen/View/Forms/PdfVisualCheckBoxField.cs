using MivaFen.Forms;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Win;
using MivaFen.Actions;
using MivaFen.Graphics.Text;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines the interactive checkbox form field object.
    /// Checkbox field can consist of multiple widgets that represent page visualization.
    /// Checkbox field value should be treated as boolean rather than string.
    /// </summary>
    public class PdfVisualCheckBoxField : PdfVisualField
    {

        /// <summary>
        /// Creates new instance of <see cref="PdfVisualCheckBoxField"/> class.
        /// </summary>
        /// <param name="field">Field wrapped by visual object.</param>
        public PdfVisualCheckBoxField(PdfCheckBoxField field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets form field wrapped by visual object.
        /// </summary>
        public PdfCheckBoxField CheckBoxField { get { return (PdfCheckBoxField)@field; } }

        /// <summary>
        /// Gets or sets whether checkbox field is in checked state.
        /// </summary>              
        public bool Checked { get { return CheckBoxField.Checked; } set { CheckBoxField.Checked = value; OrderDockingPane(PartitionDesigner.lockEnabled, null); } }

    }
}
