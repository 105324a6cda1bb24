using MivaFen.Forms;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.ComponentModel;
using MivaFen.View.Win;
using MivaFen.Actions;
using MivaFen.Graphics.Text;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines the interactive radio button form field object.
    /// Radio button field can consist of multiple widgets that represent page visualization.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfVisualRadioButtonField : PdfVisualField
    {

        /// <summary>
        /// Creates new instance of <see cref="PdfVisualRadioButtonField"/> class.
        /// </summary>
        /// <param name="field">Field wrapped by visual object.</param>
        public PdfVisualRadioButtonField(PdfRadioButtonField field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets form field wrapped by visual object.
        /// </summary>
        public PdfRadioButtonField RadioButtonField { get { return (PdfRadioButtonField)@field; } }

        /// <summary>
        /// Gets or sets whether radio button is in checked state.
        /// </summary>              
        public bool Checked { get { return RadioButtonField.Checked; } set { RadioButtonField.Checked = value; OrderDockingPane(PartitionDesigner.lockEnabled, null); } }

        /// <summary>
        /// Gets or sets the zero-based index of radio button widget that is currently in checked state.
        /// A value of -1 indicates that no widget is selected.
        /// </summary>
        public int SelectedIndex { get { return RadioButtonField.SelectedIndex; } set { RadioButtonField.SelectedIndex = value; OrderDockingPane(PartitionDesigner.lockEnabled, null); } }

        /// <summary>
        /// Gets or sets whether clicking on checked state radio button will not change radio button state.
        /// </summary>
        public bool NoToggleToOff { get { return RadioButtonField.NoToggleToOff; } set { RadioButtonField.NoToggleToOff = value; } }

        /// <summary>
        /// Gets or sets whether radio buttons that has same export value
        /// are toggled all at once when clicking on radio button widget that is currently in checked state.
        /// Do not use if NoToggleToOff is set to true.
        /// </summary>
        public bool RadiosInUnison { get { return RadioButtonField.RadiosInUnison; } set { RadioButtonField.RadiosInUnison = value; } }

    }
}
