using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
	/// <summary>
	/// A radio-button group: the field holds the shared value and flags, while each kid widget
	/// carries its own export value and checked state.
	/// </summary>
	public class PdfRadioButtonField : PdfField
	{
		#region PdfRadioButtonField()
        // ------------------------------------------------------------------
        /// <summary>
        /// Creates a new instance of PdfRadioButtonField class.
        /// </summary>
        /// <param name="name">The field partial name.</param>
        public PdfRadioButtonField(string name)
            : base(name)
        { 
			this.CloneDevice(name);

			this.Type = PdfFieldType.RadioButton;

			this.OpenToolbar[PdfNames.FT] = PdfNames.Btn;
			this.OpenToolbar[PdfNames.T] = new PdfCosString(name);
			this.OpenToolbar[PdfNames.V] = PdfNames.Off;
			this.OpenToolbar[PdfNames.Kids] = new PdfCosArray();
			// Field flag 32768 is bit 16 (1 << 15), the Radio flag of the PDF button field;
			// without it the Btn field would read as a check box.
			this.OpenToolbar[PdfNames.Ff] = new PdfCosNumber(32768d);

			// Runs after the dictionary is filled, so the widget setup sees FT, T, V, Kids and Ff
			// already in place.
			this.SaveQueue = RegistryDictionary.SelectActivator(this.OpenToolbar);
		}
        #endregion
        #region PdfRadioButtonField(string partialName, PdfCosDictionary dictionary, bool widgetPresent, bool isNew)
        // ------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the PdfRadioButtonField class using already loaded dictionary object. 
        /// This constructor is used when field is an inner field of a field that is represents a control.
        /// </summary>
        /// <param name="partialName">The partial name of the field.</param>
        /// <param name="dictionary">The dictionary already loaded.</param>
        /// <param name="widgetPresent">Indicates whether the dictionary contains the widget annotation beside field object.</param>
        /// <param name="isNew">Indicates whether the control is new or is it just loaded.</param>
		internal PdfRadioButtonField(string partialName, PdfCosDictionary dictionary, bool widgetPresent, bool isNew) 
            : base(partialName)
		{
			CloneDevice(partialName);

			Type = PdfFieldType.RadioButton;
			OpenToolbar = dictionary;

			// A widget is only set up when the loaded dictionary merges field and widget;
			// otherwise the widgets come from Kids.
			if (widgetPresent)
			{
				name = partialName;
				SaveQueue = RegistryDictionary.SelectActivator(OpenToolbar);
			}

			BuildPartition(isNew);
		}
        #endregion
        #region Properties
        public bool NoToggleToOff
        {
            // ------------------------------------------------------------------
            /// <summary>
            /// Gets or sets a value that specifies that no radio button widgets should be deselected if another is selected.
            /// </summary>
            get
            {
                // 0x4000 is bit 15 (1 << 14), NoToggleToOff: once a button is on, clicking it
                // again cannot turn every button off.
                return (HideDialog & 0x4000) == 0x4000;
            }
            // ------------------------------------------------------------------
            /// <summary>
            /// Gets or sets a value that specifies that no radio button widgets should be deselected if another is selected.
            /// </summary>
            set
            {
                // Read-modify-write on the whole flag word, so the other bits (such as Radio) are
                // kept.
                int ff = HideDialog;

                if (value)
                {
                    ff |= 0x4000;
                }
                else
                {
                    ff &= ~0x4000;
                }

                HideDialog = ff;
            }
        }
        // ------------------------------------------------------------------
        /// <summary>
        /// Gets or sets whether the widgets radio buttons are selected or deselected together if widget that has the same value is selected or deselected.
        /// </summary>
		public bool RadiosInUnison
		{
			get
			{
				// 0x2000000 is bit 26 (1 << 25), RadiosInUnison: widgets sharing an export value
				// turn on and off together.
				return (HideDialog & 0x2000000) == 0x2000000;
			}

			set
			{
				int ff = HideDialog;

				if (value)
				{
					ff |= 0x2000000;
				}
				else
				{
					ff &= ~0x2000000;
				}

				HideDialog = ff;
			}
		}

        // ------------------------------------------------------------------
        /// <summary>
        /// Gets a value indicating the zero-based index of the currently selected radio button.
        /// </summary>
        /// <value>
        /// On get returns The zero-based index of the currently selected radio button; which will be -1 if no radio button is selected or if there is no widget annotations.
        /// On set sets the zero-based index of the widget annotation to be currently selected; -1 value will deselect button.</value>
        public int SelectedIndex
        {
            get
            {
                int val = -1;
                int widgetCount = Widgets.Count;

                // The first checked widget wins; if several are checked, the later ones are not
                // reported.
                for (int i = 0; i < widgetCount; i++)
                {
                    // Assumes every widget is a PdfRadioButtonWidget; any other widget type gives
                    // null and throws on the next line.
                    PdfRadioButtonWidget radioButton = this.Widgets[i] as PdfRadioButtonWidget;
                    if (radioButton.Checked)
                    {
                        val = i;
                        break;
                    }
                }

                return val;
            }

            set
            {
                // Valid range is -1 through Count - 1, so with no widgets only -1 is accepted.
                if (value < -1 || value >= this.Widgets.Count)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(137698), MemoryInfo.BatchBuildMethod(138067));
                }

                // -1 clears every widget instead of selecting one.
                if (value == -1)
                {
                    this.Checked = false;
                    return;
                }

                PdfRadioButtonWidget radioButton = this.Widgets[value] as PdfRadioButtonWidget;
                // Only the chosen widget is set here; turning the others off is left to the
                // widget's Checked setter.
                radioButton.Checked = true;
            }
        }

        // ------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the export value, if field is set and field is checked.
        /// </summary>
        // ------------------------------------------------------------------
        internal string SelectedExportValue
        {
            // ------------------------------------------------------------------
            /// <summary>
            /// get.
            /// </summary>
            // ------------------------------------------------------------------
            get
            {
                if (this.SelectedIndex != -1)
                {
                    return ((PdfCheckWidget)this.Widgets[this.SelectedIndex]).ExportValue;
                }

                return null;
            }

            // ------------------------------------------------------------------
            /// <summary>
            /// set
            /// </summary>
            // ------------------------------------------------------------------
            set
            {
                // Null and this special string both clear the selection without looking for a
                // match.
                if (value == null || value == MemoryInfo.BatchBuildMethod(138128))
                {
                    this.SelectedIndex = -1;
                    return;
                }

                bool found = false;
                int widgetCount = this.Widgets.Count;

                // ------------------------------------------------------------------
                for (int i = 0; i < widgetCount; i++)
                {
                    PdfCheckWidget radioButton = this.Widgets[i] as PdfCheckWidget;

                    // The match is ordinal and case-sensitive; when export values repeat, the
                    // first widget with that value is selected.
                    if (radioButton.ExportValue == value)
                    {
                        this.SelectedIndex = i;
                        found = true;
                        break;
                    }
                }

                if (found == false)
                {
                    // An empty string that matches nothing clears the selection; any other
                    // unmatched value throws.
                    if(value != string.Empty)
                    {
                        throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(138135), MemoryInfo.BatchBuildMethod(138162) + this.Name + MemoryInfo.BatchBuildMethod(138177) + value + MemoryInfo.BatchBuildMethod(89112));
                    }
                    
                    this.SelectedIndex = -1;
                }
            }
        }

        // ------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the value indicating whether or not is the radio button field checked.
        /// </summary>
		public bool Checked
		{
            // ------------------------------------------------------------------
            /// <summary>
            /// get.
            /// </summary>
            // ------------------------------------------------------------------
			get
			{
				bool chkd = false;
				int widgetCount = this.Widgets.Count;

				for (int i = 0; i < widgetCount; i++)
				{
					PdfRadioButtonWidget radioButton = this.Widgets[i] as PdfRadioButtonWidget;
					// True if at least one widget is checked; false when there are no widgets.
					chkd = chkd || radioButton.Checked;
				}

				return chkd;
			}

            // ------------------------------------------------------------------
            /// <summary>
            /// set
            /// </summary>
            // ------------------------------------------------------------------
			set
			{
				// Setting true checks every widget, not only one; SelectedIndex is the way to pick
				// a single button.
				int widgetCount = this.Widgets.Count;

				for (int i = 0; i < widgetCount; i++)
				{
					PdfRadioButtonWidget radioButton = this.Widgets[i] as PdfRadioButtonWidget;
					radioButton.Checked = value;
				}
			}
		}

        #endregion
        #region Overrides
        // ------------------------------------------------------------------
        /// <summary>
        /// When overriden in the derived class gets field value.
        /// On get value must return something meaningfull. It is used in Value property.
        /// </summary>
        /// <returns>The field value.</returns>
        // ------------------------------------------------------------------
        protected override object GetFieldValue()
		{
			int length = this.Widgets.Count;

			for (int i = 0; i < length; i++)
			{
				PdfRadioButtonWidget radioButton = this.Widgets[i] as PdfRadioButtonWidget;

				if (radioButton.Checked)
				{
					return radioButton.ExportValue;
				}
			}

			// Returned when no widget is checked, so Value is never null.
			return MemoryInfo.BatchBuildMethod(138184);
		}

        // ------------------------------------------------------------------
        /// <summary>
        /// When overriden in the derived class sets field value.
        /// On set this function should set field value only if logic of the field allows such an operation.
        /// </summary>
        /// <param name="value">The value to set.</param>
        // ------------------------------------------------------------------
        protected override void SetFieldValue(object value)
		{
			if (value == null)
			{
				this.Checked = false;
				return;
			}

			// An exact bool checks or unchecks every widget; any other type is matched by its
			// string form.
			if (value.GetType() == typeof(bool))
			{
				this.Checked = (bool)value;
				return;
			}

			string exportVal = value.ToString();
			// Clears first, so a value that matches no export value leaves the group unchecked.
			this.Checked = false;
			int length = this.Widgets.Count;

			// ------------------------------------------------------------------
			for (int i = 0; i < length; i++)
			{
				PdfRadioButtonWidget radioButton = this.Widgets[i] as PdfRadioButtonWidget;

				if (radioButton.ExportValue == exportVal)
				{
					radioButton.Checked = true;
					break;
				}
			}
		}

        // ------------------------------------------------------------------
        /// <summary>
        /// When overriden in the derived class sets the default field value.
        /// </summary>
        /// <param name="value">The field default value.</param>
        // ------------------------------------------------------------------
        protected override void SetFieldDefaultValue(object value)
		{
			// Reference comparison against Value: DV is only written when the object differs, so
			// passing the Value instance itself writes nothing.
			if (value != this.Value)
			{
				string str = value != null ? value.ToString() : MemoryInfo.BatchBuildMethod(138184);
				// DV is stored as a name, the way button field values are written.
				this.OpenToolbar[PdfNames.DV] = new PdfCosName(str);
			}
		}

        // ------------------------------------------------------------------
        /// <summary>
        /// Loads the field into attribute.
        /// </summary>
        /// <param name="attribute">The field attribute to load to.</param>
        // ------------------------------------------------------------------
        internal override void EditToolbar(ControlFactory attribute)
		{
			// ReadOnly is lifted for a moment so the loaded value can be applied, then put back
			// before the base load runs.
			bool r = ReadOnly;
			ReadOnly = false;

			if (attribute.ShowDockingPane.Length > 0)
			{
				// Drops a one-character prefix if present, so a value written with or without it
				// picks the same widget.
				int start = attribute.ShowDockingPane.StartsWith(MemoryInfo.BatchBuildMethod(202)) ? 1 : 0;
                this.SelectedExportValue = attribute.ShowDockingPane.Substring(start);
			}

			ReadOnly = r;

			base.EditToolbar(attribute);

			// long.MaxValue marks "not set". A complete flag word takes priority and ends the
			// method; otherwise the later flag sources can each override the earlier one.
			if (attribute.EditToolbar != long.MaxValue)
			{
				this.NoToggleToOff = (attribute.EditToolbar & 0x4000)  == 0x4000;
				return;
			}

			if (attribute.DeletePath != long.MaxValue)
			{
				this.NoToggleToOff = (attribute.DeletePath & 0x4000) == 0x4000;
			}

			if (attribute.OpenDevice != long.MaxValue)
			{
				// Unlike the two checks above, this source sets NoToggleToOff when bit 0x4000 is
				// clear.
				this.NoToggleToOff = (attribute.OpenDevice & 0x4000) != 0x4000;
			}
		}

        // ------------------------------------------------------------------
        /// <summary>
        /// Saves the field attribute to the specified attribute.
        /// </summary>
        /// <param name="attribute">The attribute to save to.</param>
        // ------------------------------------------------------------------
        internal override void DeletePath(ConnectionFactory attribute)
        {
            // Same ReadOnly lift as in loading, so the value is written even on a read-only field.
            bool r = ReadOnly;
            ReadOnly = false;

            this.SelectedExportValue = attribute.ConnectPath;

            ReadOnly = r;
        }			
        #endregion
    }
}
