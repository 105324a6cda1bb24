using MivaFen.View.Wpf;
using MivaFen.Forms;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents a visual interface to a PdfComboBoxField.
    /// </summary>
    public class PdfVisualComboBoxField : PdfVisualListField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVisualComboBoxField "/> class with the specified <see cref="PdfField"/>.
        /// </summary>
        /// <param name="field">The <see cref="PdfField"/> to be associated with this instance of <see cref="PdfVisualField"/>.</param>
        public PdfVisualComboBoxField(PdfComboBoxField field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets the associated <see cref="PdfComboBoxField"/>.
        /// </summary>
        public PdfComboBoxField ComboBoxField
        {
            get { return (PdfComboBoxField)field; }
        }

        /// <summary>
        /// Gets or sets if combobox field is editable.
        /// </summary>
        public bool Editable
        {
            get { return ComboBoxField.Editable; }
            set { ComboBoxField.Editable = value; }
        }

        /// <summary>
        /// Gets or sets whether to check spelling when a user edits the combo box entry.
        /// </summary>
        public bool EnableSpellCheck
        {
            get { return ComboBoxField.EnableSpellCheck; }
            set { ComboBoxField.EnableSpellCheck = value; }
        }
    }
}
