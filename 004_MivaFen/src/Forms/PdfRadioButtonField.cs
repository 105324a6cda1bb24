/*
 * Models a radio button group field whose state lives in its child widgets, each cast to
 * PdfRadioButtonWidget from Widgets. The public constructor builds a new button field dictionary
 * with value Off, an empty Kids array and flags 32768, while the internal one wraps an existing
 * dictionary. Selection is read by scanning for the first checked widget and written by checking
 * one widget or clearing them all. TestOptions maps export values to indexes on top of
 * SelectedIndex. The two import methods lift ReadOnly while they assign values, then restore it.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents the PDF radio button field.
    /// </summary>
    public class PdfRadioButtonField : PdfField
    {
        /// <summary>
        /// Initializes a new instance of the PdfRadioButtonField class.
        /// </summary>
        /// <param name="name">The field name.</param>
        public PdfRadioButtonField(string name) : base(name)
        {
            RegisterTreeNode(name);

            Type = PdfFieldType.RadioButton;

            SearchView[PdfNames.FT] = PdfNames.Btn;
            SearchView[PdfNames.T] = new PdfCosString(name);
            // V starts at Off, so no button is selected.
            SearchView[PdfNames.V] = PdfNames.Off;
            SearchView[PdfNames.Kids] = new PdfCosArray();        
            SearchView[PdfNames.Ff] = new PdfCosNumber(32768);

            // Runs after the entries are written, so it receives the complete dictionary.
            AttachAspect = MivaFen.Xamarin.Android.AssemblyProvider.EnableMenu(SearchView);
        }

        #region Internal constructors

        /// <summary>
        /// Initializes a new instance of the PdfRadioButtonField class from the existing source.
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        /// <param name="dictionary">The field dictionary.</param>
        /// <param name="attach">if set to <c>true</c> the name is assigned and the appearance is attached.</param>
        /// <param name="navigate">The value passed to NavigateDrive.</param>
        internal PdfRadioButtonField(string fieldName, PdfCosDictionary dictionary, bool attach, bool navigate) : base(fieldName)
        {
            // Wraps the existing dictionary without writing any defaults. The name and
            // AttachAspect are set only when attach is true, while NavigateDrive runs either way.
            RegisterTreeNode(fieldName);

            Type = PdfFieldType.RadioButton;

            SearchView = dictionary;

            if (attach)
            {
                name = fieldName;

                AttachAspect = MivaFen.Xamarin.Android.AssemblyProvider.EnableMenu(SearchView);
            }

            NavigateDrive(navigate);
        }

        #endregion

        #region PdfRadioButtonField Members

        /// <summary>
        /// Gets or sets the value indicating whether exactly one radio button must be selected at all times.
        /// </summary>
        public bool NoToggleToOff
        {
            // Reads the flags integer from PrintCommand. The setter does a read-modify-write, so
            // all other bits are kept.
            get
            {
                int flags = PrintCommand;
                return (flags & (int)PdfButtonFieldFlags.NoToggleToOff) == (int)PdfButtonFieldFlags.NoToggleToOff;
            }
            set
            {
                int flags = PrintCommand;
                if (value)
                {
                    flags |= (int)PdfButtonFieldFlags.NoToggleToOff;
                }
                else
                {
                    flags &= ~(int)PdfButtonFieldFlags.NoToggleToOff;
                }
                PrintCommand = flags;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the radio buttons must be checked 
        /// or unchecked simultaneously.
        /// </summary>
        public bool RadiosInUnison
        {
            // Same bit handling as NoToggleToOff, on the RadiosInUnison bit.
            get
            {
                int flags = PrintCommand;
                return (flags & (int)PdfButtonFieldFlags.RadiosInUnison) == (int)PdfButtonFieldFlags.RadiosInUnison;
            }
            set
            {
                int flags = PrintCommand;
                if (value)
                {
                    flags |= (int)PdfButtonFieldFlags.RadiosInUnison;
                }
                else
                {
                    flags &= ~(int)PdfButtonFieldFlags.RadiosInUnison;
                }
                PrintCommand = flags;
            }
        }

        /// <summary>
        /// Gets or sets the selected index.
        /// </summary>
        public int SelectedIndex
        {
            // Returns the index of the first checked widget, or -1 when none is checked or there
            // are no widgets. A widget that is not a PdfRadioButtonWidget makes the cast throw
            // InvalidCastException.
            get
            {
                int result = -1;

                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfRadioButtonWidget widget = (PdfRadioButtonWidget)Widgets[i];
                    if (widget.Checked)
                    {
                        result = i;
                        break;
                    }
                }

                return result;
            }
            set
            {
                // Valid values run from -1 to Count - 1. With no widgets, only -1 is accepted.
                if (value < -1 || value >= Widgets.Count)
                {
                    throw new ArgumentOutOfRangeException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(137439), MivaFen.Xamarin.Android.FunctionResolver.OpenNode(138209));
                }

                if (value == -1)
                {
                    // -1 unchecks every widget through Checked.
                    Checked = false;
                }
                else
                {
                    PdfRadioButtonWidget widget = (PdfRadioButtonWidget)Widgets[value];
                    // Only the chosen widget is set here. This code does not touch the others.
                    widget.Checked = true;
                }
            }
        }

        /// <summary>
        /// Returns the export value of the selected widget, or null when nothing is selected,
        /// unlike GetFieldValue, which returns an empty string in that case.
        /// </summary>
        internal string TestOptions
        {
            get
            {
                if(SelectedIndex != -1)
                {
                    string exportValue = ((PdfCheckWidget)Widgets[SelectedIndex]).ExportValue;
                    return exportValue;
                }

                return null;
            }
            set
            {
                // Null, or the one string compared here, clears the selection.
                if (value == null || value == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(138270))
                {
                    SelectedIndex = -1;
                }
                else
                {
                    bool found = false;

                    // When export values repeat, the first matching widget wins.
                    for (int i = 0; i < Widgets.Count; i++)
                    {
                        if (((PdfCheckWidget)Widgets[i]).ExportValue == value)
                        {
                            SelectedIndex = i;
                            found = true;
                            break;
                        }
                    }

                    // An unmatched empty string clears the selection. Any other unmatched value
                    // throws, with a message that includes the field name and the value.
                    if(found == false)
                    {
                        if (value != string.Empty)
                        {
                            throw new ArgumentOutOfRangeException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(138277), MivaFen.Xamarin.Android.FunctionResolver.OpenNode(138304) + Name + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(138319) + value + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(89040));
                        }
                        else
                        {
                            SelectedIndex = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the radio button is checked.
        /// </summary>
        public bool Checked
        {
            // True when any widget is checked. False when there are no widgets.
            get
            {
                bool result = false;

                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfRadioButtonWidget widget = (PdfRadioButtonWidget)Widgets[i];
                    result = result || widget.Checked;
                }

                return result;
            }
            set
            {
                // Applies the same value to every widget, so true checks them all.
                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfRadioButtonWidget widget = (PdfRadioButtonWidget)Widgets[i];
                    widget.Checked = value;
                }
            }
        }

        #endregion

        #region PdfField overrides

        /// <summary>
        /// Returns the first checked widget's export value, or "" when none is checked.
        /// </summary>
        protected override object GetFieldValue()
        {
            for (int i = 0; i < Widgets.Count; i++)
            {
                PdfRadioButtonWidget widget = (PdfRadioButtonWidget)Widgets[i];
                if (widget.Checked)
                {
                    return widget.ExportValue;
                }
            }

            return "";
        }

        /// <summary>
        /// Null clears every widget, and a bool sets every widget to that value. Any other value is
        /// matched by its ToString against export values after all widgets are cleared, so an
        /// unmatched value leaves none checked. For example, the int 2 matches the export value
        /// "2".
        /// </summary>
        protected override void SetFieldValue(object value)
        {
            if (value == null)
            {
                Checked = false;
            }
            else if(value.GetType() == typeof(bool))
            {
                Checked = (bool)value;
            }
            else
            {
                string exportValue = value.ToString();

                Checked = false;

                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfRadioButtonWidget widget = (PdfRadioButtonWidget)Widgets[i];
                    if (widget.ExportValue == exportValue)
                    {
                        widget.Checked = true;
                        break;
                    }
                }
            }
        }

        protected override void SetFieldDefaultValue(object value)
        {
            // Runs when value != Value. It writes DV as a name built from value's string form, and
            // null becomes an empty name.
            if (value != Value)
            {
                string valueString = value != null ? value.ToString() : "";
                SearchView[PdfNames.DV] = new PdfCosName(valueString);
            }
        }

        #endregion

        #region Internal methods

        internal override void OpenTreeNode(MivaFen.Xamarin.Android.AssemblyLoader data)
        {
            // ReadOnly is cleared around the assignment and restored afterwards, so the field's
            // read-only setting is unchanged by import.
            bool flag = ReadOnly;

            ReadOnly = false;

            if (data.AttachDatabase.Length > 0)
            {
                // When the value starts with the string tested here, its first character is
                // dropped before matching export values.
                int startIndex = data.AttachDatabase.StartsWith(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(131)) ? 1 : 0;
                TestOptions = data.AttachDatabase.Substring(startIndex);
            }

            ReadOnly = flag;

            base.OpenTreeNode(data);

            // long.MaxValue marks a source as absent. The OpenTreeNode value takes precedence.
            // Otherwise OpenReference applies first and SortContext after it, so SortContext
            // decides when both are present, and its test uses != on the bit.
            if (data.OpenTreeNode != long.MaxValue)
            {
                NoToggleToOff = (data.OpenTreeNode & (int)PdfButtonFieldFlags.NoToggleToOff) == (int)PdfButtonFieldFlags.NoToggleToOff;
            }
            else
            {
                if (data.OpenReference != long.MaxValue)
                {
                    NoToggleToOff = (data.OpenReference & (int)PdfButtonFieldFlags.NoToggleToOff) == (int)PdfButtonFieldFlags.NoToggleToOff;
                }

                if (data.SortContext != long.MaxValue)
                {
                    NoToggleToOff = (data.SortContext & (int)PdfButtonFieldFlags.NoToggleToOff) != (int)PdfButtonFieldFlags.NoToggleToOff;
                }
            }
        }

        /// <summary>
        /// Assigns ExtractDisk through TestOptions with ReadOnly lifted, so unmatched non-empty
        /// values throw as they do there.
        /// </summary>
        internal override void OpenReference(MivaFen.Xamarin.Android.DatabaseList data)
        {
            bool flag = ReadOnly;

            ReadOnly = false;

            TestOptions = data.ExtractDisk;

            ReadOnly = flag;
        }

        #endregion
    }
}
