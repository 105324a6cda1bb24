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
    /// Defines the interactive combobox form field object.
    /// Combobox field can consist of multiple widgets that represent page visualization.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfVisualComboBoxField : PdfVisualListField
    {

        /// <summary>
        /// Creates new instance of <see cref="PdfVisualComboBoxField"/> class.
        /// </summary>
        /// <param name="field">Field wrapped by visual object.</param>
        public PdfVisualComboBoxField(PdfComboBoxField field)
            : base(field)
        {

        }

        /// <summary>
        /// Gets form field wrapped by visual object.
        /// </summary>
        public PdfComboBoxField ComboBoxField { get { return (PdfComboBoxField)@field; } }

        /// <summary>
        /// Gets or sets whether combobox is editable.
        /// </summary>
        public bool Editable { get { return ComboBoxField.Editable; } set { ComboBoxField.Editable = value; } }

        /// <summary>
        /// Gets or sets whether spell checking is enabled for editable comboboxes.
        /// </summary>
        public bool EnableSpellCheck { get { return ComboBoxField.EnableSpellCheck; } set { ComboBoxField.EnableSpellCheck = value; } }
    }
}
