/*
 * Models a radio button field whose state is held by its widgets. Selection by index, by export
 * value or through Value becomes Checked settings on individual PdfRadioButtonWidget entries, and
 * reads scan the widgets for the first checked one. NoToggleToOff and RadiosInUnison are single
 * bits in the BatchBuildTemplate bitmask, changed by read-modify-write so the other bits survive.
 * PrintActivity and TestStub apply imported data with ReadOnly lifted for the assignment and
 * restored afterwards. Widgets are cast to radio or check widgets throughout, so the Widgets list
 * is expected to hold only those.
 */
using System;
using System.Linq;

namespace MivaFen.Forms
{
	using Core;
	using Core.Cos;
    using MivaFen.Xamarin.Mac;

    /// <summary>
    /// Represents radio button that is used with interactive forms. Radio button field that consists of a number of mutually exclusive choices. 
    /// If PdfRadioButtonField.RadiosInUnison property is set to true and another radio button with the same value is toggled, then 
    /// toggling one button shall toggle all other buttons with the same value. 
    /// </summary>
    public class PdfRadioButtonField : PdfField
	{
        /// <summary>
        /// Bit 14 of the flags, value 1 &lt;&lt; 14.
        /// </summary>
        private const int NoToggleToOffFlag = 16384;

        /// <summary>
        /// Bit 25 of the flags, value 1 &lt;&lt; 25.
        /// </summary>
        private const int RadiosInUnisonFlag = 33554432;

        #region Public instance constructors

        /// <summary>
        /// Initializes new instance of PdfRadioButtonField class.
        /// </summary>
        /// <param name="name">Field name to be used when referencing the field programmatically.</param>
        public PdfRadioButtonField(string name)
            : base(name)
		{
			this.ProcessMenu(name);

			this.Type = PdfFieldType.RadioButton;

            // A new field gets a fresh dictionary with button type, its name as T, value Off, an
            // empty Kids array and an Ff of 32768. The dictionary is then registered through
            // WindowScope.PrintServer and the result is kept in AllocateReference.
            this.AllocateResource[MivaFen.Core.PdfNames.FT] = MivaFen.Core.PdfNames.Btn;
            this.AllocateResource[MivaFen.Core.PdfNames.T] = new PdfCosString(name);
            this.AllocateResource[MivaFen.Core.PdfNames.V] = MivaFen.Core.PdfNames.Off;
            this.AllocateResource[MivaFen.Core.PdfNames.Kids] = new PdfCosArray();
            this.AllocateResource[MivaFen.Core.PdfNames.Ff] = new PdfCosNumber(32768);

            this.AllocateReference = WindowScope.PrintServer(this.AllocateResource);
		}

		#endregion // Public instance constructors

        #region Internal instance constructors

		/// <summary>
        /// Initializes new instance of PdfRadioButtonField class.
        /// </summary>
		internal PdfRadioButtonField(string name, PdfCosDictionary dictionary, bool required, bool immutable) : base(name)
		{
			this.ProcessMenu(name);

			this.Type = PdfFieldType.RadioButton;

			// The loaded dictionary is adopted as is. Only when required is true is the name
			// stored and the dictionary registered through WindowScope.PrintServer.
			this.AllocateResource = dictionary;

			if (required)
			{
				this.name = name;

                this.AllocateReference = WindowScope.PrintServer(this.AllocateResource);
            }

			this.BuildConnection(immutable);
		}
		
		#endregion // Internal instance constructors

        #region Public instance properties

        /// <summary>
        /// Flag that specify whether clicking on the selected button turns it off if set to true, default value is false.
        /// </summary>
        public bool NoToggleToOff
        {
            get
            {
                // True only when this bit is set, whatever the other bits hold.
                return (this.BatchBuildTemplate & NoToggleToOffFlag) == NoToggleToOffFlag;
            }
            set
            {
                // Read-modify-write keeps the other bits: flags of 32768 become 49152 when set and
                // return to 32768 when cleared.
                int flags = this.BatchBuildTemplate;

                if (value)
                {
                    flags |= NoToggleToOffFlag;
                }
                else
                {
                    flags &= ~NoToggleToOffFlag;
                }

                this.BatchBuildTemplate = flags;
            }
        }

        /// <summary>
        /// Flag that specify whether to all radiobuttons that have the same export value if set to true.
        /// </summary>
        public bool RadiosInUnison
        {
            get
            {
                return (this.BatchBuildTemplate & RadiosInUnisonFlag) == RadiosInUnisonFlag;
            }
            set
            {
                // Same pattern as NoToggleToOff: flags of 32768 become 33587200 when set.
                int flags = this.BatchBuildTemplate;

                if (value)
                {
                    flags |= RadiosInUnisonFlag;
                }
                else
                {
                    flags &= ~RadiosInUnisonFlag;
                }

                this.BatchBuildTemplate = flags;
            }
        }

        /// <summary>
        /// Gets or sets the zero-based index of the currently selected
        /// widget in this PdfRadioButtonField field.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // Returns the index of the first checked widget, or -1 when none is checked or
                // there are no widgets.
                int index = -1;

                for (int i = 0; i < this.Widgets.Count; i++)
                {
                    if ((this.Widgets[i] as PdfRadioButtonWidget).Checked)
                    {
                        index = i;

                        break;
                    }
                }

                return index;
            }
            set
            {
                // Accepts -1 up to Count - 1, so with three widgets both 3 and -2 throw.
                if (value < -1 || value >= this.Widgets.Count)
                {
                    throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(137439), FileCollection.DetachQueue(138209));
                }

                // -1 clears every widget through Checked. Any other index only sets that widget's
                // Checked to true; this setter does not touch the others.
                if (value == -1)
                {
                    this.Checked = false;

                    return;
                }

                (this.Widgets[value] as PdfRadioButtonWidget).Checked = true;
            }
        }

        internal string SelectedExportValue
        {
            get
            {
                // Null when nothing is selected.
                if (this.SelectedIndex != -1)
                {
                    return (this.Widgets[this.SelectedIndex] as PdfCheckWidget).ExportValue;
                }

                return null;
            }
            set
            {
                // Null and the string from DetachQueue(138270) both clear the selection.
                if (value == null || value == FileCollection.DetachQueue(138270))
                {
                    this.SelectedIndex = - 1;

                    return;
                }

                bool found = false;
                
                for (int i = 0; i < this.Widgets.Count; i++)
                {
                    // Matching uses ordinal string equality, and the first widget with that export
                    // value wins.
                    if ((this.Widgets[i] as PdfCheckWidget).ExportValue == value)
                    {
                        this.SelectedIndex = i;

                        found = true;

                        break;
                    }
                }

                // An unmatched empty string clears the selection. Any other unmatched value
                // throws, with the field name and the value in the message.
                if (!found)
                {
                    if (value != string.Empty)
                    {
                        throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(138277), FileCollection.DetachQueue(138304) + this.Name + FileCollection.DetachQueue(138319) + value + FileCollection.DetachQueue(81987));
                    }
                    else
                    {
                        this.SelectedIndex = -1;
                    }
                }

            }
        }
        #endregion // Public instance properties

        /// <summary>
        /// Gets or sets whether all the widgets shall be toggled, true to toggle all, otherwise false.
        /// </summary>
        public bool Checked
        {
            get
            {
                // True if any widget is checked and false when there are no widgets. Setting
                // applies the same value to every widget.
                bool value = false;

                for (int i = 0; i < this.Widgets.Count; i++)
                {
                    PdfRadioButtonWidget button = this.Widgets[i] as PdfRadioButtonWidget;

                    value = value || button.Checked;
                }

                return value;
            }
            set
            {
                for (int i = 0; i < this.Widgets.Count; i++)
                {
                    (this.Widgets[i] as PdfRadioButtonWidget).Checked = value;
                }
            }
        }
        #region Protected instance methods

        /// <summary>
        /// Returns the export value of the first checked widget, or an empty string when none is
        /// checked.
        /// </summary>
        protected override object GetFieldValue()
        {
            for (int i = 0; i < this.Widgets.Count; i++)
            {
                PdfRadioButtonWidget widget = this.Widgets[i] as PdfRadioButtonWidget;

                if (widget.Checked)
                {
                    return widget.ExportValue;
                }
            }

            return "";
        }
        /// <summary>
        /// Sets field value.
        /// </summary>
        protected override void SetFieldValue(object value)
        {
            // Null clears all widgets, and a bool sets all of them to that value, so true checks
            // every widget.
            if (value == null)
            {
                this.Checked = false;

                return;
            }

            Type type = value.GetType();

            if (type == typeof(bool))
            {
                this.Checked = (bool)value;

                return;
            }

            // Other values are compared by ToString, so 5 matches an export value of "5". All
            // widgets are cleared first, and when nothing matches they stay cleared;
            // SelectedExportValue would throw in that case.
            string valueString = value.ToString();

            this.Checked = false;

            for (int i = 0; i < this.Widgets.Count; i++)
            {
                PdfRadioButtonWidget widget = this.Widgets[i] as PdfRadioButtonWidget;

                if (widget.ExportValue == valueString)
                {
                    widget.Checked = true;

                    break;
                }
            }
        }

        protected override void SetFieldDefaultValue(object value)
        {
            // != compares object references here, so the DV entry is written unless value is the
            // very object Value returns. Null is stored as an empty name.
            if (value != this.Value)
            {
                string valueString = value != null ? value.ToString() : "";

                this.AllocateResource[MivaFen.Core.PdfNames.DV] = new PdfCosName(valueString);
            }

        }
        #endregion

        #region Internal instance methods
		
        internal override void PrintActivity(BookmarkStack dictionary)
		{
			// ReadOnly is saved and cleared only around the selection change, and it is restored
			// before base.PrintActivity runs.
			bool readOnly = this.ReadOnly;

			this.ReadOnly = false;

			// An empty DisconnectPlugin leaves the selection untouched. One starting with the
			// DetachQueue(131) prefix has its first character dropped before matching, and an
			// unmatched non-empty value throws through SelectedExportValue.
			if (dictionary.DisconnectPlugin.Length > 0)
			{
				int dashes = dictionary.DisconnectPlugin.StartsWith(FileCollection.DetachQueue(131)) ? 1 : 0;
				this.SelectedExportValue = dictionary.DisconnectPlugin.Substring(dashes);
			}

			this.ReadOnly = readOnly;

			base.PrintActivity(dictionary);

			// long.MaxValue marks an absent value. When PrintActivity is present it alone decides
			// NoToggleToOff. Otherwise TestStub sets the flag from its bit, and then ToggleForm
			// sets the opposite of its bit. When both are present ToggleForm wins, and a
			// ToggleForm of 0 makes the flag true.
			if (dictionary.PrintActivity != long.MaxValue)
			{
                this.NoToggleToOff = (dictionary.PrintActivity & NoToggleToOffFlag) == NoToggleToOffFlag;
			}
			else
			{
				if (dictionary.TestStub != long.MaxValue)
				{
                    this.NoToggleToOff = (dictionary.TestStub & NoToggleToOffFlag) == NoToggleToOffFlag;
				}

				if (dictionary.ToggleForm != long.MaxValue)
				{
                    this.NoToggleToOff = !((dictionary.ToggleForm & NoToggleToOffFlag) == NoToggleToOffFlag);
				}
			}



		}

        internal override void TestStub(ActivityProvider dictionary)
        {
            // Applies ChangeNode as the selected export value with ReadOnly lifted for the
            // assignment. The null, empty and unmatched rules of SelectedExportValue apply.
            bool readOnly = this.ReadOnly;

            this.ReadOnly = false;

            this.SelectedExportValue = dictionary.ChangeNode;

            this.ReadOnly = readOnly;
        }

        #endregion

	}
}
