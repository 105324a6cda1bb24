using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represent form field radio button.
	/// </summary>
	public class PdfRadioButtonField : PdfField
	{
		#region .ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRadioButtonField"/> class.
		/// </summary>
		/// <param name="name">The field name.</param>
		public PdfRadioButtonField(string name)
			: base(name)
		{
			// set field name
			FindSolution(name);

			// set field type
			Type = PdfFieldType.RadioButton;

			// Radio groups are button fields; the Ff flag set below is what sets them apart from
			// check boxes.
			IncreaseSelection[PdfNames.FT] = PdfNames.Btn;
			IncreaseSelection[PdfNames.T] = new PdfCosString(name);
			// value will be set on widget checked
			IncreaseSelection[PdfNames.V] = PdfNames.Off;
			// The field starts with an empty Kids array; each radio button is added to it as a
			// widget.
			IncreaseSelection[PdfNames.Kids] = new PdfCosArray();

			// set radio flag on initialization
			IncreaseSelection[PdfNames.Ff] = new PdfCosNumber(32768);

			// create appearance streams dictionary
            ConnectMemory = StubDictionary.GenerateToolbar(IncreaseSelection);
		}

		/// <summary>
		/// Initializes a new instance of the form.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="attributes">The cos dictionary.</param>
		/// <param name="view"></param>
		/// <param name="autoDisplay">Specifies flags to properly initialize form.</param>
		internal PdfRadioButtonField(string name, PdfCosDictionary attributes, bool view, bool autoDisplay)
			: base(name)
		{
			// set field name
			FindSolution(name);

			// set field type
			Type = PdfFieldType.RadioButton;

			// The loaded dictionary is used as is, so edits through this field change the
			// document's own object.
			IncreaseSelection = attributes;

			if (view)
			{
				// Only a viewable field keeps its name and gets an appearance dictionary.
				this.name = name;
                ConnectMemory = StubDictionary.GenerateToolbar(IncreaseSelection);
			}

			RemoveAssistant(autoDisplay);
		}

		#endregion

		#region Public

		/// <summary>
		/// Disallows clearing (toggle to the "off" state) selected radio button of grouped radio button field.
		/// </summary>
		public bool NoToggleToOff
		{
			// A flag test with both sides masked, so other bits in the flags value do not affect
			// the result.
			get { return (EditDatabase & (int)PdfFieldFlags.NoToggleToOffFlag) == (int)PdfFieldFlags.NoToggleToOffFlag; }
			set
			{
				int flags = EditDatabase;
				if (value)
				{
					flags |= (int)PdfFieldFlags.NoToggleToOffFlag;
				}
				else
				{
					// Clearing with the inverted mask keeps every other flag bit as it was.
					flags &= ~(int)PdfFieldFlags.NoToggleToOffFlag;
				}
				EditDatabase = flags;
			}
		}

		/// <summary>
		/// Radio buttons in group should imitate grouped radio buttons widgets
		/// existing in the PDF 1.4 format.
		/// </summary>
		public bool RadiosInUnison
		{
			get { return (EditDatabase & (int)PdfFieldFlags.RadiosInUnisonFlag) == (int)PdfFieldFlags.RadiosInUnisonFlag; }
			set
			{
				int flags = EditDatabase;
				if (value)
				{
					flags |= (int)PdfFieldFlags.RadiosInUnisonFlag;
				}
				else
				{
					flags &= ~(int)PdfFieldFlags.RadiosInUnisonFlag;
				}
				EditDatabase = flags;
			}
		}

		/// <summary>
		/// Gets or sets the selection index.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				int selected = -1;
				// The index of the first checked widget wins; -1 means none is checked, including
				// when there are no widgets.
				for (int i = 0; i < Widgets.Count; ++i)
				{
					var widget = Widgets[i] as PdfRadioButtonWidget;
					if (widget.Checked)
					{
						selected = i;
						break;
					}
				}
				return selected;
			}
			set
			{
				// -1 is accepted to clear the group; any other value must be a valid widget index.
				if (value < -1 || value >= Widgets.Count)
				{
					throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(170328), ActivatorEditor.ConnectActivity(170697));
				}
				if (value == -1)
				{
					// Clearing sets every widget in the group to unchecked.
					Checked = false;
				}
				else
				{
					var widget = Widgets[value] as PdfRadioButtonWidget;
					widget.Checked = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the selection value.
		/// </summary>
		internal string SortControl
		{
			get
			{
				// SelectedIndex walks the widgets again on each read.
				if (SelectedIndex != -1)
				{
					var widget = Widgets[SelectedIndex] as PdfCheckWidget;
					return widget.ExportValue;
				}
				return null;
			}
			set
			{
				// Null and this special value both clear the selection rather than search for a
				// match.
				if (value == null || value == ActivatorEditor.ConnectActivity(170758))
				{
					SelectedIndex = -1;
					return;
				}

				bool found = false;
				for (int i = 0; i < Widgets.Count; ++i)
				{
					var widget = Widgets[i] as PdfCheckWidget;
					if (widget.ExportValue == value)
					{
						// The first widget with a matching export value is selected; later
						// duplicates are never chosen.
						SelectedIndex = i;
						found = true;
						break;
					}
				}

				if (!found)
				{
					// An empty string with no match clears the group; any other unknown value
					// throws with the field name and value in the message.
					if (value != string.Empty)
					{
						throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(170765), ActivatorEditor.ConnectActivity(170792) + Name + ActivatorEditor.ConnectActivity(170807) + value + ActivatorEditor.ConnectActivity(89336));
					}
					SelectedIndex = -1;
				}
			}
		}

		/// <summary>
		/// Sets the checked state of the radio buttons field.
		/// </summary>
		public bool Checked
		{
			get
			{
				bool state = false;
				for (int i = 0; i < Widgets.Count; ++i)
				{
					var widget = Widgets[i] as PdfRadioButtonWidget;
					// True if any widget is checked.
					state = state || widget.Checked;
				}

				return state;
			}
			set
			{
				for (int i = 0; i < Widgets.Count; ++i)
				{
					var widget = Widgets[i] as PdfRadioButtonWidget;
					// Setting true checks every widget in the group, not just one.
					widget.Checked = value;
				}
			}
		}

		#endregion

		#region .override

		/// <summary>
		/// Gets field value.
		/// </summary>
		protected override object GetFieldValue()
		{
			// return export value of selected radio button
			for (int i = 0; i < Widgets.Count; ++i)
			{
				var widget = Widgets[i] as PdfRadioButtonWidget;
				if (widget.Checked)
				{
					// The first checked widget's export value is the field value.
					return widget.ExportValue;
				}
			}

			// value doesn't have selected radio button
			return "";
		}

		/// <summary>
		/// Sets field value.
		/// </summary>
		protected override void SetFieldValue(object value)
		{
			// test for null (unset value)
			if (value == null)
			{
				//all radio buttons widgets are not chcked - discard selection
				Checked = false;
				// Null clears the whole group.
				return;
			}

			// test for bool
			if (value.GetType() == typeof(bool))
			{
				// set checked state 
				Checked = (bool)value;
				// A bool goes straight to Checked instead of being treated as an export value.
				return;
			}

			// Any other type is matched through its string form against the export values.
			var val = value.ToString();

			// discard current radio button selection
			Checked = false;

			//search checked widget value
			for (int i = 0; i < Widgets.Count; ++i)
			{
				var widget = Widgets[i] as PdfRadioButtonWidget;

				if (widget.ExportValue == val)
				{
					widget.Checked = true;
					// No match leaves every button unchecked, since the selection was cleared
					// first; no error is raised.
					break;
				}
			}
		}

		/// <summary>
		/// Sets field default value.
		/// </summary>
		protected override void SetFieldDefaultValue(object value)
		{
			// if default value is the same as value, there is no need to store DV
			if (value != Value)
			{
				// Null becomes an empty name instead of removing the DV entry.
				string lazyLoad = value != null ? value.ToString() : "";
				IncreaseSelection[PdfNames.DV] = new PdfCosName(lazyLoad);
			}
		}

		#endregion

		#region .internal
		/// <summary>
		/// Loads the dictionary.
		/// </summary>
		/// <param name="manager"></param>
		internal override void DisconnectFile(StoreScope manager)
		{
			// set value when loading form (without OnChanged raising)
			bool backupReadOnly = ReadOnly;
			// ReadOnly is lifted only while the loaded value is applied, then restored, so a
			// read-only field can still be filled on load.
			ReadOnly = false;

			if (manager.BatchBuildDatabase.Length > 0)
			{
				// One leading marker character is removed when present before the rest is matched
				// as an export value.
				int index = manager.BatchBuildDatabase.StartsWith(ActivatorEditor.ConnectActivity(525)) ? 1 : 0;
				SortControl = manager.BatchBuildDatabase.Substring(index);
			}
			ReadOnly = backupReadOnly;

			// common
			base.DisconnectFile(manager);

			// set NoToggleToOff flag
			if (manager.DisconnectFile != long.MaxValue)
			{
				// A set first value decides the flag alone; otherwise the second sets it and the
				// third can only clear it. long.MaxValue means not set.
				NoToggleToOff = ((manager.DisconnectFile & (int)PdfFieldFlags.NoToggleToOffFlag) == (int)PdfFieldFlags.NoToggleToOffFlag);
				return;
			}
			if (manager.AllocatePartition != long.MaxValue)
			{
				NoToggleToOff = ((manager.AllocatePartition & (int)PdfFieldFlags.NoToggleToOffFlag) == (int)PdfFieldFlags.NoToggleToOffFlag);
			}
			if (manager.OrderEditor != long.MaxValue)
			{
				// A set bit here turns NoToggleToOff off; a clear bit leaves it as it is.
				if ((manager.OrderEditor & (int)PdfFieldFlags.NoToggleToOffFlag) == (int)PdfFieldFlags.NoToggleToOffFlag)
				{
					NoToggleToOff = false;
				}
			}
		}

		/// <summary>
		/// Loads the selection from the buffer.
		/// </summary>
		/// <param name="buffer"></param>
		internal override void AllocatePartition(ContextDesigner buffer)
		{
			// set value when loading form (without OnChanged raising)
			bool backupReadOnly = ReadOnly;
			// ReadOnly is lifted while the value is applied, then restored.
			ReadOnly = false;
			// set selection
			SortControl = buffer.DisconnectMemory;
			ReadOnly = backupReadOnly;
		}
		#endregion
	}
}
