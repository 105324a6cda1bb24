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
    /// Defines the interactive listbox form field object.
    /// Listbox field can consist of multiple widgets that represent page visualization.
    /// </summary>    
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfVisualListBoxField : PdfVisualListField
    {

        /// <summary>
        /// Creates new instance of <see cref="PdfVisualListBoxField"/> class.
        /// </summary>
        /// <param name="field">Field wrapped by visual object.</param>
        public PdfVisualListBoxField(PdfListBoxField field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets form field wrapped by visual object.
        /// </summary>
        public PdfListBoxField ListBoxField { get { return (PdfListBoxField)@field; } }

        /// <summary>
        /// Gets or sets whether it is allowed to select multiple items at the same time in listbox.
        /// </summary>
        public bool MultiSelect { get { return ListBoxField.MultiSelect; } set { ListBoxField.MultiSelect = value; } }


    }
}
