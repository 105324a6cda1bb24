using System;
using MivaFen.Forms;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.ComponentModel;
using MivaFen.Actions;
using MivaFen.Graphics.Text;
using MivaFen.View.Win;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines the interactive form field object.
    /// Field can consist of multiple widgets that represent field visualization.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfVisualField
    {
        /// <summary>
        /// Gets form field wrapped by visual object.
        /// </summary>
        protected PdfField field;

        private bool registerClient; private PdfVisualFieldWidgetCollection visualWidgets;


        /// <summary>
        /// Creates new instance of <see cref="PdfVisualField"/> class.
        /// </summary>
        /// <param name="field">Field wrapped by visual object.</param>
        public PdfVisualField(PdfField field)
        {
            // The widget collection is built from the field's current widgets, so it has to be
            // created after the field is assigned.
            this.field = field; this.visualWidgets = new PdfVisualFieldWidgetCollection(this);
        }

        /// <summary>
        /// Gets form field wrapped by visual object.
        /// </summary>
        public PdfField Field
        {
            get { return field; }
            internal set
            {
                // Assigning a different field throws away the old visual widgets and wraps the new
                // field's widgets. Any reference held to the old collection no longer tracks this
                // field.
                if (field != value) { field = value; visualWidgets = new PdfVisualFieldWidgetCollection(this); }
            }
        }

        internal bool RegisterClient { get { return registerClient; } set { registerClient = value; } }

        /// <summary>
        /// Gets visual widget annotations associated with field.
        /// </summary>
        public PdfVisualFieldWidgetCollection VisualWidgets { get { return visualWidgets; } }

        /// <summary>
        /// Gets the type of the field.
        /// </summary>
        public PdfFieldType Type { get { return field.Type; } }

        /// <summary>
        /// Gets or sets the field text writing direction.
        /// </summary>
        public PdfTextDirection TextDirection { get { return field.TextDirection; } set { field.TextDirection = value; } }

        /// <summary>
        /// Gets or sets the fully qualified field name.
        /// </summary>
        public string Name { get { return field.Name; } set { field.Name = value; } }

        /// <summary>
        /// Gets or sets the value assigned to the field.
        /// </summary>
        public object Value { get { return field.Value; } set { field.Value = value; OrderDockingPane(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Gets or sets the default value to which the field reverts when a reset-form action is executed.
        /// Default value is initially assigned from <see cref="PdfVisualField.Value"/> property.
        /// Setting the default value does not affect the current field value.
        /// </summary>
        public object DefaultValue { get { return field.DefaultValue; } set { field.DefaultValue = value; } }

        /// <summary>
        /// Gets or sets alternate field name which is used by assistive technology to convey the purpose of the field to the user.
        /// </summary>
        public string AlternateName { get { return field.AlternateName; } set { field.AlternateName = value; } }

        /// <summary>
        /// Gets or sets mapping field name to be used when exporting interactive form field data to external source.
        /// If mapping field name is not set export will use Name property instead.
        /// </summary>
        public string MappingName { get { return field.MappingName; } set { field.MappingName = value; } }

        /// <summary>
        /// Gets or sets whether the field is read-only. User cannot change the value of the field.
        /// </summary>
        public bool ReadOnly { get { return field.ReadOnly; } set { field.ReadOnly = value; } }

        /// <summary>
        /// Gets or sets whether the field must have a value at the time it is exported by a submit-form action.
        /// </summary>
        public bool Required { get { return field.Required; } set { field.Required = value; } }

        /// <summary>
        /// Gets or sets whether the field can be exported by a submit-form action.
        /// </summary>
        public bool Export { get { return field.Export; } set { field.Export = value; } }

        /// <summary>
        /// Gets or sets JavaScript action which is performed when a field receives a character from the keyboard.
        /// </summary>
        public PdfJavaScriptAction KeyPressAction { get { return field.KeyPressAction; } set { field.KeyPressAction = value; } }

        /// <summary>
        /// Gets or sets JavaScript action which is performed before the field is formatted to display its current value.
        /// Formatting actions prepare data for display inside form field but does not modify actual value.
        /// Formatting actions should consist of simple code without side effects for better performance.
        /// </summary>
        public PdfJavaScriptAction FormatAction { get { return field.FormatAction; } set { field.FormatAction = value; } }

        /// <summary>
        /// Gets or sets JavaScript action which is performed when the field's value is changed.
        /// Validation action is used for checking if data conforms to the required format,
        /// restricting the data that can be entered into a field, checking if a certain required field is entered, etc.
        /// </summary>
        public PdfJavaScriptAction ValidateAction { get { return field.ValidateAction; } set { field.ValidateAction = value; } }

        /// <summary>
        /// Gets or sets JavaScript action which is performed when the field needs to be recalculated.
        /// Typically, JavaScript code in a calculate action sets the value of the current field based on values in other fields.
        /// </summary>
        public PdfJavaScriptAction CalculateAction { get { return field.CalculateAction; } set { field.CalculateAction = value; } }

        /// <summary>
        /// Passes a change notice to every visual widget of the field, so that a field-level edit
        /// redraws each widget on every page where it appears.
        /// </summary>
        internal void OrderDockingPane(PartitionDesigner changeKind, object changeData)
        {
            int i;
            for (i = 0; i < visualWidgets.Count; i++)
            {
                visualWidgets[i].DisconnectPartition(changeKind, changeData);
            }
        }

        /// <summary>
        /// Chooses the visual wrapper subclass from the field type. When the type and the runtime
        /// class disagree, the as-cast passes null to that wrapper's constructor.
        /// </summary>
        internal static PdfVisualField SelectSolution(PdfField sourceField)
        {
            switch (sourceField.Type)
            {
                case PdfFieldType.Text: return new PdfVisualTextBoxField(sourceField as PdfTextBoxField);
                case PdfFieldType.CheckBox: return new PdfVisualCheckBoxField(sourceField as PdfCheckBoxField);
                case PdfFieldType.RadioButton: return new PdfVisualRadioButtonField(sourceField as PdfRadioButtonField);
                case PdfFieldType.ComboBox: return new PdfVisualComboBoxField(sourceField as PdfComboBoxField);
                case PdfFieldType.ListBox: return new PdfVisualListBoxField(sourceField as PdfListBoxField);
                case PdfFieldType.PushButton: return new PdfVisualPushButtonField(sourceField as PdfPushButtonField);
                case PdfFieldType.Signature: return new PdfVisualSignatureField(sourceField as PdfSignatureField);
                // Field types not listed above get the plain base wrapper, with no type-specific
                // properties.
                default: return new PdfVisualField(sourceField);
            }
        }

    }

}
