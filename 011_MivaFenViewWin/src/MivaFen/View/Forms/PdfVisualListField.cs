using MivaFen.Forms;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.ComponentModel;
using MivaFen.View.Win;
using MivaFen.Actions;
using MivaFen.Graphics.Text;
using MivaFen.View.Layouts;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines the interactive combobox and listbox form field object.
    /// Combobox and listbox fields can consist of multiple widgets that represent page visualization.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfVisualListField : PdfVisualField
    {
       
        /// <summary>
        /// Creates new instance of <see cref="PdfVisualListField"/> class.
        /// </summary>
        /// <param name="field">Field wrapped by visual object.</param>
        public PdfVisualListField(PdfListField field) 
            : base(field)
        {

        }

        private PdfListField listField { get { return (PdfListField)@field; } }

        /// <summary>
        /// Gets or sets the zero-based index of the currently selected item.
        /// A value of -1 indicates that no item is selected.
        /// </summary>
        public int SelectedIndex { get { return listField.SelectedIndex; } set { if (listField.SelectedIndex != value) { listField.SelectedIndex = value; OrderDockingPane(PartitionDesigner.pathSet, null); } } }

        /// <summary>
        /// Gets or sets the zero-based indexes array of the currently selected items.        
        /// </summary>
        public int[] SelectedIndexes { get { return listField.SelectedIndexes; } set { listField.SelectedIndexes = value; OrderDockingPane(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Gets or sets the currently selected item.        
        /// </summary>
        public PdfListItem SelectedItem { get { return listField.SelectedItem; } set { listField.SelectedItem = value; OrderDockingPane(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Gets the collection of <see cref="PdfListItem"/> objects.
        /// </summary>
        public PdfListItemCollection Items { get { return listField.Items; } }

        /// <summary>
        /// Gets or sets whether to sort items of the listbox or combobox.
        /// </summary>
        public bool Sort { get { return listField.Sort; } set { listField.Sort = value; } }

        /// <summary>
        /// Gets or sets whether changed field value is immediately committed when the selected item has been changed in listbox or combobox.
        /// </summary>
        public bool CommitOnSelectionChange { get { return listField.CommitOnSelectionChange; } set { listField.CommitOnSelectionChange = value; } }

    }
}
