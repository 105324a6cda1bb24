using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Actions;
using MivaFen.Graphics.Text;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a field in PDF form.
	/// </summary>
	public class PdfField
	{
		#region Private fields
		
		private PdfCosDictionary cosDictionary;
		private PdfCosDictionary parent;
		protected bool updateInProgress;
		private PdfForm form;
		private PdfFieldWidgetCollection widgets;
		private PdfFieldType type;
		private PdfTextDirection textDirection;
		protected string name;
		protected object value;
		protected object defaultValue;
		
		private PdfJavaScriptAction keyPress;
		private PdfJavaScriptAction format;
		private PdfJavaScriptAction validate;
		private PdfJavaScriptAction calculate;
		
		#endregion
		
		#region Constructors and destructors

		internal PdfField(string name)
		{
			this.name = name;
			widgets = new PdfFieldWidgetCollection(this);
			type = PdfFieldType.Unknown;
			
			cosDictionary = new PdfCosDictionaryContainer();
			
			textDirection = PdfTextDirection.LeftToRight;
		}

		/// <summary>
		/// Load path: the field wraps an existing dictionary, so FieldDictionary's setter first
		/// rebuilds the full name and loads the additional actions before widgets are read.
		/// </summary>
		internal PdfField(string name, PdfCosDictionary cosDictionary, bool isNew, bool isArray) : this(name)
		{
			this.FieldDictionary = cosDictionary;
			
			// Only a newly created field gets Parent resolved and its Parent entry set from this
			// dictionary's AcroForm entry; loaded fields leave Parent null here.
			if (isNew == true)
			{
				this.name = name;
				this.Parent = RegistryDictionary.SelectActivator(this.cosDictionary);
				this.Parent[PdfNames.Parent] = (this.cosDictionary)[PdfNames.AcroForm];
			}
			
			// Widgets are built from Type, which is still Unknown unless a subclass set it before
			// this base call, so such fields get plain PdfFieldWidget instances.
			LoadWidgets(isArray);
		}

		#endregion
		
		#region Internal properties
		
		internal PdfCosDictionary FieldDictionary
		{
			get
			{
				return cosDictionary;
			}
			set
			{
				// Assigning the dictionary also recomputes name and reloads actions, so it must
				// not be set to null.
				cosDictionary = value;
				
				string newName = "";
				PdfCosDictionary currentCosDictionary = this.cosDictionary;
				bool first = true;
				// The visited set stops the walk up the Parent chain if the chain loops back on
				// itself.
				HashSet<PdfCosDictionary> set = new HashSet<PdfCosDictionary>();
				
				do
				{
					set.Add(currentCosDictionary);
					var t = currentCosDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(23575), string.Empty);
					// The first dictionary is always taken even with an empty partial name; any
					// later ancestor with an empty one ends the walk.
					if (t == "" && first == false)
						break;
					
					if (newName != "")
					{
						// Ancestor names are prepended, so for a leaf named "c" under "b" under
						// "a" the result is built as c, then b+sep+c, then a+sep+b+sep+c.
						newName = t + MemoryInfo.BatchBuildMethod(23964) + newName;
					}
					else
					{
						newName = t;
					}
					
					currentCosDictionary = (currentCosDictionary[PdfNames.Parent]) as PdfCosDictionary;
					first = false;
					
					if (currentCosDictionary == null)
					break;
				} while (set.Contains(currentCosDictionary) == false);
				
				newName = newName.Replace(MemoryInfo.BatchBuildMethod(24000), MemoryInfo.BatchBuildMethod(24003));
				this.name = newName;
				
				LoadActions();
			}
		}

		internal PdfCosDictionary Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}

		/// <summary>
		/// Returns the chain from the topmost ancestor down to this dictionary, stopping below any
		/// dictionary that holds a Fields array or that is its own parent.
		/// </summary>
		internal List<PdfCosDictionary> Hierarchy
		{
			get
			{
				List<PdfCosDictionary> result = new List<PdfCosDictionary>();
				result.Add(cosDictionary);
				
				PdfCosDictionary currentCosDictionary = this.cosDictionary;
				while (true)
				{
					var t = (currentCosDictionary[PdfNames.Parent]) as PdfCosDictionary;
					
					if (t == null || t == currentCosDictionary)
						break;
					
					currentCosDictionary = t;
					
					if ((currentCosDictionary[PdfNames.Fields]) is PdfCosArray)
					break;
					
					// Insert at 0 keeps the list ordered root-first.
					result.Insert(0, currentCosDictionary);
				};
				
				return result;
			}
		}
		
		internal int Ff
		{
			get
			{
				// A missing flags entry reads as 0, so every flag is off until set.
				return this.cosDictionary.AddQueue(MemoryInfo.BatchBuildMethod(23993), 0);
			}
			set
			{
				this.cosDictionary[PdfNames.Ff] = new PdfCosNumber((double)value);
			}
		}
		
		internal bool FieldUpdateInProgress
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
		
		#region Public properties
		
		/// <summary>
		/// Gets dictionay that describes this field.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return cosDictionary;
			}
		}
		
		/// <summary>
		/// Gets a form that owns this field.
		/// </summary>
		// <value>A form that owns this field.</value>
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
		/// Gets collection of field widgets.
		/// </summary>
		// <value>Collection of field widgets.</value>
		public PdfFieldWidgetCollection Widgets
		{
			get
			{
				return widgets;
			}
		}
		
		/// <summary>
		/// Gets a type of this field.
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
		/// Gets or sets default text direction of this field.
		/// </summary>
		/// <value>A text direction.</value>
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
				ValidateName(value);
				
				if (form != null)
				{
					// When another field already holds the new name, this field is dropped from
					// the form list and from every page list first.
					if (form.Fields[value] != null)
					{
						form.Fields.RemoveField(this);
						
						for (int i = 0; i < form.SelectAssistant.Pages.Count; i++)
						{
							form.SelectAssistant.Pages[i].Fields.RemoveField(this);
						}
					}

					form.ShowDockingPane(this);
				}
				
				// The new name is written to the dictionary before the parent lookup and the form
				// notification so both see the updated entry.
				FieldDictionary[PdfNames.T] = new PdfCosString(value);
				
				parent = RegistryDictionary.SelectActivator(cosDictionary);

				if (form != null)
				{
					form.ReplaceFile(this, value);
				}

				name = value;
			}
		}
		
		/// <summary>
		/// Gets or sets field value.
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
		/// Gets or sets default field value.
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
		/// Gets or sets an alternate field name that is to be used in place of the actual field name wherever the field is to be identified in the user interface.
		/// </summary>
		// <value>An alternate field name that is to be used in place of the actual field name wherever the field is to be identified in the user interface.</value>
		public virtual string AlternateName
		{
			get
			{
				return cosDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(134997), null);
			}
			
			set
			{
				if (value != AlternateName)
				{
					if (value != null)
					{
						cosDictionary[PdfNames.TU] = new PdfCosString(value);
					}
					else
					{
						cosDictionary[PdfNames.TU] = null;
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a mapping name to be used when exporting interactive form field data from the document.
		/// </summary>
		// <value>A mapping name to be used when exporting interactive form field data from the document.</value>
		public string MappingName
		{
			get
			{
				return cosDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(135004), null);
			}
			
			set
			{
				if (value != MappingName)
				{
					if (value != null)
					{
						cosDictionary[PdfNames.TM] = new PdfCosString(value);
					}
					else
					{
						cosDictionary[PdfNames.TM] = null;
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets whether field is read only.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				// Bit 1 of the flags is read-only, bit 2 required, bit 4 no-export; each setter
				// keeps all other bits unchanged.
				return (Ff & 1) == 1;
			}
			
			set
			{
				int t = Ff;
				
				if (value == true)
				{
					t |= 1;
				}
				else
				{
					t &= ~1;
				}
					
				Ff = t;
			}
		}
		
		/// <summary>
		/// Gets or sets whether field value is required.
		/// </summary>
		public bool Required
		{
			get
			{
				return (Ff & 2) == 2;
			}
			
			set
			{
				int t = Ff;
				
				if (value == true)
				{
					t |= 2;
				}
				else
				{
					t &= ~2;
				}
				
				Ff = t;
			}
		}
		
		/// <summary>
		/// Gets or sets whether field value is exported.
		/// </summary>
		public bool Export
		{
			get
			{
				// Export is the inverse of bit 4: the bit set means the value is not exported.
				return !((Ff & 4) == 4);
			}
			
			set
			{
				int t = Ff;
				
				if (value == true)
				{
					t &= ~4;
				}
				else
				{
					t |= 4;
				}
				
				Ff = t;
			}
		}
		
		/// <summary>
		/// Gets or sets a javaScript action to be performed when the user modifies the field's value.
		/// </summary>
		// <value>A JavaScript action to be performed when the user modifies field's value.</value>
		public PdfJavaScriptAction KeyPressAction
		{
			get
			{
				return keyPress;
			}
			
			set
			{
				keyPress = value;
				SetAdditionalAction(MemoryInfo.BatchBuildMethod(135011), keyPress);
			}
		}
		
		/// <summary>
		/// Gets or sets a JavaScript action to be performed before the field is formatted to display its value.
		/// </summary>
		// <value>A JavaScript action to be performed before the field is formatted to display its value.</value>
		public PdfJavaScriptAction FormatAction
		{
			get
			{
				return format;
			}
			
			set
			{
				format = value;
				SetAdditionalAction(MemoryInfo.BatchBuildMethod(534), format);
			}
		}
		
		/// <summary>
		/// Gets or sets a JavaScript action to be performed when the field value changes.
		/// </summary>
		// <value>A JavaScript action to be performed when the field value changes.</value>
		public PdfJavaScriptAction ValidateAction
		{
			get
			{
				return validate;
			}
			
			set
			{
				validate = value;
				SetAdditionalAction(MemoryInfo.BatchBuildMethod(25895), validate);
			}
		}
		
		/// <summary>
		/// Gets or sets a JavaScript action to be performed to recalculate the value of this field when that of another field changes.
		/// </summary>
		// <value>A JavaScript action to be performed when the field value changes.</value>
		public PdfJavaScriptAction CalculateAction
		{
			get
			{
				return calculate;
			}
			
			set
			{
				calculate = value;
				SetAdditionalAction(MemoryInfo.BatchBuildMethod(13341), calculate);
			}
		}
		
		#endregion
		
		#region Protected methods
		
		/// <summary>
		/// Gets the field value.
		/// </summary>
		protected virtual object GetFieldValue()
		{
			return cosDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(25895), string.Empty);
		}
		
		/// <summary>
		/// Sets the field value.
		/// </summary>
		/// <param name="value">Field value.</param>
		protected virtual void SetFieldValue(object value)
		{
			// Compares references against the current value, so an equal string held in a
			// different object is still written again.
			if (value != Value)
			{
				var valueStringRepresentation = (value != null) ? (value.ToString()) : (string.Empty);
				// Null is stored as an empty string rather than removing the entry.
				cosDictionary[PdfNames.V] = new PdfCosString(valueStringRepresentation);
			}
		}
		
		/// <summary>
		/// Gets the default field value.
		/// </summary>
		protected virtual object GetFieldDefaultValue()
		{
			return cosDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(135016), string.Empty);
		}
		
		/// <summary>
		/// Sets the default field value.
		/// </summary>
		/// <param name="value">Default field value.</param>
		protected virtual void SetFieldDefaultValue(object value)
		{
			// Compared by reference against the current default, so an equal string held in a
			// different object is still written again.
			if (value != DefaultValue)
			{
				var valueStringRepresentation = (value != null) ? (value.ToString()) : (string.Empty);
				cosDictionary[PdfNames.DV] = new PdfCosString(valueStringRepresentation);
			}
		}
		
		protected internal virtual void CreateAppearance()
		{
			return;
		}
		
		#endregion
		
		#region Internal methods
		
		/// <summary>
		/// A field whose dictionary is itself its widget is split so the widget gets its own
		/// dictionary; the page's annotation array slot is repointed to keep the page referring to
		/// the new widget.
		/// </summary>
		internal void SeparateWidget()
		{
			if (cosDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(510), string.Empty) == MemoryInfo.BatchBuildMethod(13321))
			{
				int index = -1;
				// Assumes at least one widget exists; index stays -1 when the widget is not on a
				// page, and then the annotation array is left as is.
				if (widgets[0].Page != null)
				{
					if (widgets[0].Page.Annotations != null)
					{
						index = widgets[0].Page.Annotations.IndexOf(widgets[0]);
					}
				}
				
				PdfCosDictionary newDict = RegistryDictionary.ConnectTemplate(cosDictionary);
				
				if (newDict != null)
				{
					widgets[0].SearchConnection = newDict;
					
					if (index != -1)
					{
						var annotsArray = widgets[0].Page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
						annotsArray[index] = newDict;
					}
				}
			}
		}
		
		/// <summary>
		/// Rejects null or empty names, and any name with an empty or whitespace-only segment
		/// between dots, e.g. "a..b" or "a. .b".
		/// </summary>
		internal void ValidateName(string value)
		{
			if (string.IsNullOrEmpty(value) == true)
			{
				throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(26608), MemoryInfo.BatchBuildMethod(25836));
			}
			
			if (value.Split(new char[]{'.'}) is var list)
			{
				foreach (string l in list)
				{	
					if (l.Trim() == "")
					{
						throw new ArgumentException(MemoryInfo.BatchBuildMethod(135023) + value + MemoryInfo.BatchBuildMethod(135064), MemoryInfo.BatchBuildMethod(26608));
					}
				}
			}
		}

		internal void LoadWidgets(bool isArray)
		{
			// A merged field/widget dictionary gives one widget; otherwise each dictionary entry
			// in Kids gives one, and non-dictionary kids are skipped.
			if (cosDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(510), string.Empty) == MemoryInfo.BatchBuildMethod(13321))
			{
				PdfFieldWidget widget = CreateWidget(cosDictionary, isArray);
				widgets.Add(widget);
			}
			else
			{
				var kids = (cosDictionary[PdfNames.Kids]) as PdfCosArray;
				
				if (kids != null)
				{
					for (int i = 0; i < kids.Length; i++)
					{
						PdfCosDictionary kid = (kids[i]) as PdfCosDictionary;
						
						if (kid != null)
						{
							PdfFieldWidget widget = CreateWidget(kid, isArray);
							widgets.Add(widget);
						}
					}
				}
			}
		}
		
		#endregion
		
		#region Private methods

		private PdfFieldWidget CreateWidget(PdfCosDictionary cosDictionary, bool isArray)
		{
			PdfFieldWidget widget = null;
			
			// Any type not listed leaves the result null.
			switch (this.type)
			{
				case PdfFieldType.TextBox:
				
					widget = new PdfTextBoxWidget(cosDictionary, isArray);
					break;
					
				case PdfFieldType.PushButton:
					
					widget = new PdfPushButtonWidget(cosDictionary, isArray);
					break;
					
				case PdfFieldType.CheckBox:
					
					widget = new PdfCheckBoxWidget(cosDictionary, isArray);
					break;
					
				case PdfFieldType.RadioButton:
					
					widget = new PdfRadioButtonWidget(cosDictionary, isArray);
					break;
					
				case PdfFieldType.ComboBox:
					
					widget = new PdfComboBoxWidget(cosDictionary, isArray);
					break;
					
				case PdfFieldType.ListBox:
					
					widget = new PdfListBoxWidget(cosDictionary, isArray);
					break;
					
				case PdfFieldType.Signature:
					
					widget = new PdfSignatureWidget(cosDictionary, isArray);
					break;
					
				case PdfFieldType.Unknown:
					
					widget = new PdfFieldWidget(cosDictionary, isArray);
					break;
			}
			
			return widget;
		}

		private void LoadActions()
		{
			PdfCosDictionary aa = this.cosDictionary[PdfNames.AA] as PdfCosDictionary;
			
			if (aa != null)
			{
				PdfCosDictionary kdict = aa[PdfNames.C] as PdfCosDictionary;
				if (kdict != null)
					calculate = new PdfJavaScriptAction(kdict);
				
				PdfCosDictionary fdict = aa[PdfNames.F] as PdfCosDictionary;
				if (fdict != null)
					format = new PdfJavaScriptAction(fdict);
				
				PdfCosDictionary vdict = aa[PdfNames.V] as PdfCosDictionary;
				if (vdict != null)
					validate = new PdfJavaScriptAction(vdict);
				
				PdfCosDictionary cdict = aa[PdfNames.K] as PdfCosDictionary;
				if (cdict != null)
					keyPress = new PdfJavaScriptAction(cdict);
			}
		}
		
		/// <summary>
		/// A null action removes the entry, and the whole additional-actions dictionary is dropped
		/// once it is empty so no empty dictionary is left behind.
		/// </summary>
		private void SetAdditionalAction(string name, PdfAction action)
		{
			if (action != null)
			{
				var aa = this.cosDictionary[PdfNames.AA] as PdfCosDictionary;
				
				if (aa == null)
				{
					aa = new PdfCosDictionary();
					cosDictionary[PdfNames.AA] = aa;
				}
				
				aa[name] = action.CosAction;
			}
			else
			{
				var dict = this.cosDictionary[PdfNames.AA] as PdfCosDictionary;
				
				if (dict != null)
				{
					dict[name] = null;
					
					if (dict.Count == 0)
					{
						this.cosDictionary[PdfNames.AA] = null;
					}
				}
			}
		}

		internal virtual void ApplyFieldFlags(ControlFactory properties)
		{
			// The first source that is not long.MaxValue wins and returns at once; the second
			// applies its bits but may still be overridden by the third, which uses inverted bits.
			if (properties.EditToolbar != long.MaxValue)
			{
				ReadOnly = (properties.EditToolbar & 1) == 1;
				Required = (properties.EditToolbar & 2) == 2;
				Export = (properties.EditToolbar & 4) == 4;
				return;
			}
			else if (properties.DeletePath != long.MaxValue)
			{
				ReadOnly = (properties.DeletePath & 1) == 1;
				Required = (properties.DeletePath & 2) == 2;
				Export = (properties.DeletePath & 4) == 4;
			}

			if (properties.OpenDevice != long.MaxValue)
			{
				ReadOnly = !((properties.OpenDevice & 1) == 1);
				Required = !((properties.OpenDevice & 2) == 2);
				Export = !((properties.OpenDevice & 4) == 4);
			}
		}

		internal virtual void ApplyImportedValue(ConnectionFactory collService)
		{
			Value = collService.ConnectPath;
		}

		#endregion
		
		/// <summary>
		/// Only the first element is used; an empty array throws.
		/// </summary>
		internal virtual void ApplyImportedValues(string[] fieldValues)
		{
			Value = fieldValues[0];
		}
	}
}
