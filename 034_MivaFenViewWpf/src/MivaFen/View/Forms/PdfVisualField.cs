using System;
using MivaFen.View.Wpf;
using MivaFen.Forms;
using MivaFen.Graphics.Text;
using MivaFen.Annotations;
using MivaFen.Actions;
using System.Windows;

namespace MivaFen.View.Forms
{
	/// <summary>
	/// Represents a visual interface to a form field.
	/// </summary>
	public class PdfVisualField
	{
		/// <summary>
		/// Represents the <see cref="PdfField"/> object is associated with this instance of <see cref="PdfVisualField"/>.
		/// </summary>
		protected PdfField field;
		private bool attachControls;
        private PdfVisualFieldWidgetCollection widgets;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfVisualField"/> class with the associated <see cref="PdfField"/>.
		/// </summary>
		/// <param name="field">The <see cref="PdfField"/> to be associated with this instance of <see cref="PdfVisualField"/>.</param>
		public PdfVisualField(PdfField field)
		{
			this.field = field;
			// The widget collection holds a reference to this field, which owns it.
			widgets = new PdfVisualFieldWidgetCollection(this);
		}

		/// <summary>
		/// Gets or sets the associated <see cref="PdfField"/> object.
		/// </summary>
		public PdfField Field
		{
			get { return field; }
			internal set
			{
				// A new widget collection is built only when the field really changes, so setting
				// the same field keeps the existing widgets.
				if (field != value)
				{
					field = value;
                    widgets = new PdfVisualFieldWidgetCollection(this);
				}
			}
		}

		internal bool AttachControls
		{
			get { return attachControls; }
			set { attachControls = value; }
		}

        /// <summary>
        /// Gets the collection of <see cref="PdfVisualFieldWidget"/> objects, the widgets of the current visual field.
        /// </summary>
        public PdfVisualFieldWidgetCollection VisualWidgets
        {
            get
            {
                return widgets;
            }
        }

		/// <summary>
		/// Gets the associated <see cref="PdfField"/> object type.
		/// </summary>
		public PdfFieldType Type
		{
			get { return field.Type; }
		}

		/// <summary>
		/// Gets or sets the default text value direction and layout.
		/// </summary>
		public PdfTextDirection TextDirection
		{
			get { return field.TextDirection; }
			set { field.TextDirection = value; }
		}

		/// <summary>
		/// Gets or sets the name of the <see cref="PdfField"/> object.
		/// </summary>
		public string Name
		{
			get { return field.Name; }
			set { field.Name = value; }
		}

		/// <summary>
		/// Gets or sets the value of the <see cref="PdfField"/> object.
		/// </summary>
		public Object Value
		{
			get { return field.Value; }
			set
			{
				field.Value = value;
				// Every widget is notified, because any of them may draw the value.
				this.RaiseChange(DocumentChangeType.AnnotationsChanged, null);
			}
		}

		/// <summary>
		/// Gets or sets the default value of the <see cref="PdfField"/> object.
		/// </summary>
		public Object DefaultValue
		{
			get { return field.DefaultValue; }
			set { field.DefaultValue = value; }
		}

		/// <summary>
		/// Gets or sets a text string to be used in place of the actual field name whenever the field name must be shown in the user interface.
		/// </summary>
		public String AlternateName
		{
			get { return field.AlternateName; }
			set { field.AlternateName = value; }
		}

		/// <summary>
		/// Gets or sets mapping name to be used when exporting interactive form field data from the document.
		/// </summary>
		public String MappingName
		{
			get { return field.MappingName; }
			set { field.MappingName = value; }
		}

		/// <summary>
		/// Gets or sets if the field can be changed by the user. 
		/// This flag shall not apply to radiobutton fields.
		/// </summary>
		public bool ReadOnly
		{
			get { return field.ReadOnly; }
			set { field.ReadOnly = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field must have a value at the time it is exported by a submit-form action.
		/// </summary>
		public bool Required
		{
			get { return field.Required; }
			set { field.Required = value; }
		}

		/// <summary>
		/// Gets or sets if the field should be included when the document is exported using the submit-form action.
		/// </summary>
		public bool Export
		{
			get { return field.Export; }
			set { field.Export = value; }
		}

		/// <summary>
		/// Gets or sets javascript action that is performed by a form field when the character entered in a field should be accepted.
		/// </summary>
		public PdfJavaScriptAction KeyPressAction
		{
			get { return field.KeyPressAction; }
			set { field.KeyPressAction = value; }
		}

		/// <summary>
		/// Gets or sets javascript Action that is performed by a form field immediately before the field is formatted to display the value.
		/// </summary>
		public PdfJavaScriptAction FormatAction
		{
			get { return field.FormatAction; }
			set { field.FormatAction = value; }
		}

		/// <summary>
		/// Gets or sets javascript action that is performed by a form field whenever its value is changed.
		/// </summary>
		public PdfJavaScriptAction ValidateAction
		{
			get { return field.ValidateAction; }
			set { field.ValidateAction = value; }
		}

		/// <summary>
		/// Gets or sets javascript action that is performed by a form field whenever any field value changes.
		/// The JavaScript code inspects all fields that compose the calculation and then sets the value of this field accordingly.
		/// </summary>
		public PdfJavaScriptAction CalculateAction
		{
			get { return field.CalculateAction; }
			set { field.CalculateAction = value; }
		}

		/// <summary>
		/// Widgets are told in their order in the collection; with no widgets this does nothing.
		/// </summary>
		internal void RaiseChange(DocumentChangeType change, Object argument)
		{
            for (int i = 0; i < widgets.Count; i++)
			{
				widgets[i].RaiseChange(change, argument);
			}
		}

		internal static PdfVisualField Create(PdfField field)
		{
			PdfVisualField visualField;
			
			// A type with no case here, or a field whose type does not match its class, ends up
			// with a wrapper whose typed field property is null or whose cast throws.
			switch (field.Type)
			{
				case PdfFieldType.TextBox:
					visualField = new PdfVisualTextBoxField(field as PdfTextBoxField);
					break;
				case PdfFieldType.CheckBox:
					visualField = new PdfVisualCheckBoxField(field as PdfCheckBoxField);
					break;
				case PdfFieldType.RadioButton:
					visualField = new PdfVisualRadioButtonField(field as PdfRadioButtonField);
					break;
				case PdfFieldType.ComboBox:
					visualField = new PdfVisualComboBoxField(field as PdfComboBoxField);
					break;
				case PdfFieldType.ListBox:
					visualField = new PdfVisualListBoxField(field as PdfListBoxField);
					break;
				case PdfFieldType.PushButton:
					visualField = new PdfVisualPushButtonField(field as PdfPushButtonField);
					break;
                case PdfFieldType.Signature:
                    visualField = new PdfVisualSignatureField(field as PdfSignatureField);
			        break;
                // Unknown types still get the plain wrapper, so a null is never returned.
                default:
					visualField = new PdfVisualField(field);
					break;
			}

		    return visualField;
		}
	}
}
