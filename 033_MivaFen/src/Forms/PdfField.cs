using System;
using System.Collections.Generic;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Uwp;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a Pdf form field.
	/// </summary>
	public class PdfField
	{
		#region private fields

		private PdfCosDictionary fieldDictionary;
		private PdfCosDictionary secondaryDictionary;
		/// <summary>
		/// Indicates whether an update of the field is in progress.
		/// </summary>
		protected bool updateInProgress;

		private PdfForm form;

		private PdfFieldWidgetCollection widgets;

		private PdfFieldType type;

		private PdfTextDirection textDirection;

		/// <summary>
		/// Encapsulates fully qualified name of the field.
		/// </summary>
		protected string name;

		/// <summary>
		/// Encapsulates value of the field.
		/// </summary>
		protected object value;

		/// <summary>
		/// Encapsulates default value of the field.
		/// </summary>
		protected object defaultValue;

		private PdfJavaScriptAction keyPressAction;

		private PdfJavaScriptAction formatAction;

		private PdfJavaScriptAction validateAction;

		private PdfJavaScriptAction calculateAction;

		#endregion

		#region internal constructors

		/// <summary>
		/// Starts with type Unknown, left-to-right text and an empty dictionary; derived
		/// constructors set the type before widgets are created.
		/// </summary>
		internal PdfField(string fieldName)
		{
			name = fieldName;
			widgets = new PdfFieldWidgetCollection(this);
			type = PdfFieldType.Unknown;
			this.fieldDictionary = new PdfCosDictionaryContainer();
			textDirection = PdfTextDirection.LeftToRight;
		}

		/// <summary>
		/// Initializes new instance of the PdfField class with specified fully qualified name.
		/// </summary>
		/// <param name="fieldName">Fully qualified name of the field.</param>
		/// <param name="dictionary">Dictionary that holds this object information.</param>
		/// <param name="copyDictionary">if set to <c>true</c> the name is set and a copy of the dictionary is created.</param>
		/// <param name="widgetFlag">Flag passed to the widgets of the field.</param>
		internal PdfField(string fieldName, PdfCosDictionary dictionary, bool copyDictionary, bool widgetFlag)
			: this(fieldName)
		{
			SortImage = dictionary;

			if (copyDictionary)
			{
				name = fieldName;
				UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);
				// In the copy, Parent is set to the dictionary's AcroForm entry.
				UncheckAssembly[PdfNames.Parent] = dictionary[PdfNames.AcroForm];
			}

			EnableXmlFile(widgetFlag);
		}

		#endregion

		#region internal properties

		/// <summary>
		/// Setting the dictionary rebuilds the qualified name by walking Parent links and reloads
		/// the script actions.
		/// </summary>
		internal PdfCosDictionary SortImage
		{
			get
			{
				return fieldDictionary;
			}
			set
			{
				fieldDictionary = value;
				string qualifiedName = "";
				PdfCosDictionary cosDictionary = fieldDictionary;

				// True only for the first dictionary; a missing T there is still included, while a
				// missing T on a parent ends the walk.
				bool isParentOfVersionId = true;
				// Visited dictionaries are tracked so a cyclic Parent chain ends instead of
				// looping.
				HashSet<PdfCosDictionary> first = new HashSet<PdfCosDictionary>();
				while (true)
				{
					bool flag = first.Add(cosDictionary);

					string name = cosDictionary.JoinForm("/T", "");
					if (name == "" && !isParentOfVersionId)
					{
						//T entry is required for field, but widget can skip it.
						break;
					}
					else
					{
						if (qualifiedName != "")
						{
							// Parents are prepended, so a field T=b under parent T=a gives "a.b".
							qualifiedName = name + "." + qualifiedName;
						}
						else
						{
							qualifiedName = name;
						}
					}

					cosDictionary = cosDictionary[PdfNames.Parent] as PdfCosDictionary;
					isParentOfVersionId = false;
					if (cosDictionary == null)
					{
						break;
					}

					bool flag1 = first.Contains(cosDictionary);
					if (flag1)
					{
						break;
					}

                }

				// Every non-breaking space in the qualified name is replaced with a euro sign.
				qualifiedName = qualifiedName.Replace("\u00A0", "€");
				this.name = qualifiedName;

				LoadAdditionalActions();
			}
		}

		internal PdfCosDictionary UncheckAssembly
		{
			get
			{
				return secondaryDictionary;
			}
			set
			{
				secondaryDictionary = value;
			}
		}

		/// <summary>
		/// Returns the chain from the topmost ancestor down to this field, stopping below a
		/// dictionary with a Fields array or at a self-parent.
		/// </summary>
		internal List<PdfCosDictionary> RebuildAssembly
		{
			get
			{
				List<PdfCosDictionary> fieldHierarchy = new List<PdfCosDictionary>();
				fieldHierarchy.Add(fieldDictionary);
				PdfCosDictionary localField = fieldDictionary;
				while (true)
				{
					var parent = localField[PdfNames.Parent] as PdfCosDictionary;
					if (parent == null || parent == localField)
					{
						break;
					}
					else
					{
						localField = parent;
						if (localField[PdfNames.Fields] is PdfCosArray)
						{
							break;
						}

						fieldHierarchy.Insert(0, localField);
					}
				}

				return fieldHierarchy;
			}
		}

		internal int ShowPlugin
		{
			get
			{
				// Missing Ff reads as 0, so every flag reads as clear.
				return fieldDictionary.HideIcon("/Ff", (int)0);
			}
			set
			{
				fieldDictionary[PdfNames.Ff] = new PdfCosNumber(value);
			}
		}

		internal bool CleanServer
		{
			get
			{
				return updateInProgress;
			}
			set
			{
				updateInProgress = value;
			}
		}

		#endregion

		#region public propertie

		/// <summary>
		/// Gets the definition of the field in PdfCosDictionary form.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return fieldDictionary;
			}
		}

		/// <summary>
		/// Gets collection of form fields the current field belongs to.
		/// If field does not belong to the form then null reference is returned.
		/// </summary>
		public PdfForm Form
		{
			get
			{
				return form;
			}
			internal set
			{
				form = value;
			}
		}

		/// <summary>
		/// Gets collection of the form field widgets that is associated with the field.
		/// </summary>
		public PdfFieldWidgetCollection Widgets
		{
			get
			{
				return widgets;
			}
		}

		/// <summary>
		/// Gets type of the form field.
		/// </summary>
		public PdfFieldType Type
		{
			get
			{
				return type;
			}
			internal set
			{
				type = value;
			}
		}

		/// <summary>
		/// Gets or sets text direction for the field.
		/// </summary>
		public PdfTextDirection TextDirection
		{
			get
			{
				return textDirection;
			}
			set
			{
				textDirection = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the field.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// Throws on an invalid name before the form or dictionary is touched.
				GenerateServer(value);
				if (Form != null)
				{
					// When the new name already exists in the form, this field is passed to
					// RegisterView on the form and on every page.
					if (Form.Fields[value] != null)
					{
						Form.Fields.RegisterView(this);
						for (int pageCounter = 0; pageCounter < Form.RemoveProject.Pages.Count; pageCounter++)
						{
							Form.RemoveProject.Pages[pageCounter].Fields.RegisterView(this);
						}
					}
					Form.SelectBitmap(this);
				}

				SortImage[PdfNames.T] = new PdfCosString(value);

				// The secondary dictionary is rebuilt after T changes so it carries the new name.
				secondaryDictionary = XmlFileSerializer.RebuildActivity(fieldDictionary);

				if (Form != null)
				{
					// The form is updated with the new name before the name field itself changes.
					Form.ClearStub(this, value);
				}

				name = value;
			}
		}

		/// <summary>
		/// Gets or sets value of the field.
		/// </summary>
		public object Value
		{
			get
			{
				return GetFieldValue();
			}
			set
			{
				SetFieldValue(value);
			}
		}

		/// <summary>
		/// Gets or sets default value of the field.
		/// </summary>
		public object DefaultValue
		{
			get
			{
				return GetFieldDefaultValue();
			}
			set
			{
				SetFieldDefaultValue(value);
			}
		}

		/// <summary>
		/// Gets or sets the alternate name that is used in accessibility.
		/// </summary>
		public virtual string AlternateName
		{
			get
			{
				return fieldDictionary.JoinForm("/TU", null);
			}
			set
			{
				if (value != AlternateName)
				{
					if (value != null)
					{
						fieldDictionary[PdfNames.TU] = new PdfCosString(value);
					}
					else
					{
						fieldDictionary[PdfNames.TU] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the custom name of the field that is used in form exports.
		/// </summary>
		public string MappingName
		{
			get
			{
				return fieldDictionary.JoinForm("/TM", null);
			}
			set
			{
				if (value != MappingName)
				{
					if (value != null)
					{
						fieldDictionary[PdfNames.TM] = new PdfCosString(value);
					}
					else
					{
						fieldDictionary[PdfNames.TM] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether field is read only.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return (ShowPlugin & 0x00000001) == 0x00000001;
			}
			set
			{
				int currentValue = ShowPlugin;
				if (value)
				{
					currentValue |= 0x00000001;
				}
				else
				{
					currentValue &= ~0x00000001;
				}
				ShowPlugin = currentValue;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether field is required.
		/// </summary>
		public bool Required
		{
			get
			{
				return (ShowPlugin & 0x00000002) == 0x00000002;
			}
			set
			{
				int currentValue = ShowPlugin;
				if (value)
				{
					currentValue |= 0x00000002;
				}
				else
				{
					currentValue &= ~0x00000002;
				}
				ShowPlugin = currentValue;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether field is exported.
		/// </summary>
		public bool Export
		{
			get
			{
				// Bit 0x00000004 set means the field is not exported; the getter inverts it.
				return !((ShowPlugin & 0x00000004) == 0x00000004);
			}
			set
			{
				int currentValue = ShowPlugin;
				if (value)
				{
					currentValue &= ~0x00000004;
				}
				else
				{
					currentValue |= 0x00000004;
				}
				ShowPlugin = currentValue;
			}
		}

		/// <summary>
		/// Gets or sets the key press action of the field.
		/// </summary>
		public PdfJavaScriptAction KeyPressAction
		{
			get
			{
				return keyPressAction;
			}
			set
			{
				keyPressAction = value;
				SetAdditionalAction("/K", keyPressAction);
			}
		}

		/// <summary>
		/// Gets or sets the format action of the field.
		/// </summary>
		public PdfJavaScriptAction FormatAction
		{
			get
			{
				return formatAction;
			}
			set
			{
				formatAction = value;
				SetAdditionalAction("/F", formatAction);
			}
		}

		/// <summary>
		/// Gets or sets the validate action of the field.
		/// </summary>
		public PdfJavaScriptAction ValidateAction
		{
			get
			{
				return validateAction;
			}
			set
			{
				validateAction = value;
				SetAdditionalAction("/V", validateAction);
			}
		}

		/// <summary>
		/// Gets or sets the calculate action of the field.
		/// </summary>
		public PdfJavaScriptAction CalculateAction
		{
			get
			{
				return calculateAction;
			}
			set
			{
				calculateAction = value;
				SetAdditionalAction("/C", calculateAction);
			}
		}

		#endregion

		#region protected methods

		/// <summary>
		/// Returns value of the field.
		/// </summary>
		/// <returns></returns>
		protected virtual object GetFieldValue()
		{
			return fieldDictionary.JoinForm("/V", "");
		}

		/// <summary>
		/// Sets value of the field.
		/// </summary>
		/// <param name="value"></param>
		protected virtual void SetFieldValue(object value)
		{
			// Reference comparison on objects, so an equal but distinct string is still written.
			// Null is stored as an empty string.
			if (value != Value)
			{
				string strValue = value != null ? value.ToString() : "";

				fieldDictionary[PdfNames.V] = new PdfCosString(strValue);
			}
		}

		/// <summary>
		/// Returns default value of the field.
		/// </summary>
		/// <returns></returns>
		protected virtual object GetFieldDefaultValue()
		{
			return fieldDictionary.JoinForm("/DV", "");
		}

		/// <summary>
		/// Sets default value of the field.
		/// </summary>
		/// <param name="value"></param>
		protected virtual void SetFieldDefaultValue(object value)
		{
			// Compared against Value, not the default value.
			if (value != Value)
			{
				string strValue = value != null ? value.ToString() : "";

				fieldDictionary[PdfNames.DV] = new PdfCosString(strValue);
			}
		}

		#endregion

		#region protected internal methods

		/// <summary>
		/// Creates missing appearance dictionary and appearance streams.
		/// </summary>
		protected internal virtual void CreateAppearance()
		{ }

		#endregion

		#region internals

		/// <summary>
		/// Only for a field whose dictionary is its own widget: the widget gets a new dictionary,
		/// and the page Annots entry at the same index is replaced.
		/// </summary>
		internal void BuildAction()
		{
			if (fieldDictionary.JoinForm("/Subtype", "") == "/Widget")
			{
				#region preconditions

				int currentWidgetIndex = -1;

				// The index is captured before the dictionary is replaced; -1 leaves the page
				// array untouched.
				if (widgets[0].Page != null)
				{
					if (widgets[0].Page.Annotations != null)
						currentWidgetIndex = widgets[0].Page.Annotations.IndexOf(widgets[0]);
				}

				#endregion

				PdfCosDictionary cosDictionaryClone = XmlFileSerializer.ConnectDatabase(fieldDictionary);
				if (cosDictionaryClone != null)
				{
					widgets[0].UpdateQueue = cosDictionaryClone;

					if (currentWidgetIndex != -1)
					{
						((widgets[0].Page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray))[currentWidgetIndex] = cosDictionaryClone;
					}
				}
			}
		}

		internal void GenerateServer(string fieldName)
		{
			if (string.IsNullOrEmpty(fieldName))
			{
				throw new ArgumentNullException("name", "Name cannot be null or empty.");
			}
			// Names are split on dots; "a..b", ".a" and "a. " all throw.
			string[] segments = fieldName.Split(new char[] { '.' });
			foreach (string segment in segments)
			{
				if (segment.Trim() == "")
				{
					throw new ArgumentException("Invalid field name \"" + fieldName + "\". Empty string is not allowed between dots (.)", "name");
				}
			}
		}

		internal void EnableXmlFile(bool widgetFlag)
		{
			PdfFieldWidget fieldWidget;
			// A dictionary with Subtype Widget is itself the single widget; otherwise each
			// dictionary in Kids becomes one, and non-dictionary kids are skipped.
			if (this.fieldDictionary.JoinForm("/Subtype", "") == "/Widget")
			{
				// 8.6.3 - field widget all attributes are directly attached to the field dictionary.
				fieldWidget = CreateWidget(this.fieldDictionary, widgetFlag);
				widgets.Add(fieldWidget);
			}
			else
			{
				PdfCosArray kids = this.fieldDictionary[PdfNames.Kids] as PdfCosArray;
				if (kids != null)
				{
					for (int counter = 0; counter < kids.Length; counter++)
					{
						PdfCosDictionary widgetDictionary = kids[counter] as PdfCosDictionary;
						if (widgetDictionary != null)
						{
							fieldWidget = CreateWidget(widgetDictionary, widgetFlag);
							widgets.Add(fieldWidget);
						}
					}
				}
			}
		}

        #endregion

        #region private methods

        /// <summary>
        /// The widget class follows the field type, so type must be set before this is called; an
        /// unlisted type returns null.
        /// </summary>
        private PdfFieldWidget CreateWidget(PdfCosDictionary dictionary, bool widgetFlag)
		{
			PdfFieldWidget widget = null;
			switch (type)
			{
				case PdfFieldType.TextBox:
					widget = new PdfTextBoxWidget(dictionary, widgetFlag);
					break;
				case PdfFieldType.PushButton:
					widget = new PdfPushButtonWidget(dictionary, widgetFlag);
					break;
				case PdfFieldType.CheckBox:
					widget = new PdfCheckBoxWidget(dictionary, widgetFlag);
					break;
				case PdfFieldType.RadioButton:
					widget = new PdfRadioButtonWidget(dictionary, widgetFlag);
					break;
				case PdfFieldType.ComboBox:
					widget = new PdfComboBoxWidget(dictionary, widgetFlag);
					break;
				case PdfFieldType.ListBox:
					widget = new PdfListBoxWidget(dictionary, widgetFlag);
					break;
				case PdfFieldType.Signature:
					widget = new PdfSignatureWidget(dictionary, widgetFlag);
					break;
				case PdfFieldType.Unknown:
					widget = new PdfFieldWidget(dictionary, widgetFlag);
					break;
			}

			return widget;
		}

		private void LoadAdditionalActions()
		{
			// Only dictionary entries are loaded; existing actions are not cleared when AA lacks a
			// key.
			var cos = SortImage[PdfNames.AA] as PdfCosDictionary;
			if (cos != null)
			{
				var calculateCos = cos[PdfNames.C] as PdfCosDictionary;
				if (calculateCos != null)
				{
					calculateAction = new PdfJavaScriptAction(calculateCos);
				}

				var formatCos = cos[PdfNames.F] as PdfCosDictionary;
				if (formatCos != null)
				{
					formatAction = new PdfJavaScriptAction(formatCos);
				}

				var validateCos = cos[PdfNames.V] as PdfCosDictionary;
				if (validateCos != null)
				{
					validateAction = new PdfJavaScriptAction(validateCos);
				}

				var keyPressCos = cos[PdfNames.K] as PdfCosDictionary;
				if (keyPressCos != null)
				{
					keyPressAction = new PdfJavaScriptAction(keyPressCos);
				}
			}
		}

		private void SetAdditionalAction(string key, PdfAction action)
        {
            if (action != null)
            {
               var acro = SortImage[PdfNames.AA] as PdfCosDictionary;
                if (acro == null)
                {
                    acro = new PdfCosDictionary();
                    SortImage[PdfNames.AA] = acro;
                }

                acro[key] = action.CosAction;
            }
            else
            {
               // Removing the last action removes the AA entry as well.
               var acro = SortImage[PdfNames.AA] as PdfCosDictionary;
                if (acro != null)
                {
                    acro[key] = null;
                    if (acro.Count == 0)
                    {
                        SortImage[PdfNames.AA] = null;
                    }
                }
            }
        }

        #endregion

        #region internal methods

        internal virtual void BatchBuildDrive(ConfigSerializer settings)
		{
			if (settings.BatchBuildDrive != long.MaxValue)
			{
				ReadOnly = (settings.BatchBuildDrive & 0x00000001L) == 0x00000001L;
				Required = (settings.BatchBuildDrive & 0x00000002L) == 0x00000002L;
				Export = !((settings.BatchBuildDrive & 0x00000004L) == 0x00000004L);
				return;
			}
			else if (settings.UnregisterStub != long.MaxValue)
			{
				ReadOnly = (settings.UnregisterStub & 0x00000001L) == 0x00000001L;
				Required = (settings.UnregisterStub & 0x00000002L) == 0x00000002L;
				Export = !((settings.UnregisterStub & 0x00000004L) == 0x00000004L);
			}

			if (settings.ReduceComponent != long.MaxValue)
			{
				if ((settings.ReduceComponent & 0x00000001L) == 0x00000001L) ReadOnly = false;
				if ((settings.ReduceComponent & 0x00000002L) == 0x00000002L) Required = false;
				if ((settings.ReduceComponent & 0x00000004L) == 0x00000004L) Export = true;
			}
		}

		internal virtual void UnregisterStub(ControlEditor editor)
		{
			// Overwrites the value with the editor's RebuildActivity.
			Value = editor.RebuildActivity;
		}

		internal virtual void ReduceComponent(string[] values)
		{
			// Only the first value is used; an empty array throws.
			Value = values[0];
		}

		#endregion
	}
}
