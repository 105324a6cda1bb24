/*
 * Models a radio button group whose selection lives in its widgets rather than in one stored
 * value. SelectedIndex, Checked, GetFieldValue and ReduceResource each scan Widgets in order and
 * act on the first checked PdfRadioButtonWidget. The public constructor builds a new field
 * dictionary, while the internal one wraps an existing dictionary. NoToggleToOff and
 * RadiosInUnison are single bits in ExitActivity. ReplaceGroup and ResolveActivity apply incoming
 * values through ReduceResource with ReadOnly lifted while they do so.
 */
namespace MivaFen.Forms
{
    using Annotations;
    using Core.Cos;
    using Graphics;
    using Mono;
    using System;

    /// <summary>
    /// Represents AcroForm radio button field.
    /// </summary>
    public class PdfRadioButtonField : PdfField
    {
        /// <summary>
        /// Initializes new instance of the <see cref="PdfRadioButtonField"/> class.
        /// </summary>
        /// <param name="name">The field name.</param>
        public PdfRadioButtonField(string name) : base(name)
        {
            ListBuilder(name);

            Type = PdfFieldType.RadioButton;
            // A new field is a button-type field titled by name, and the radio flag follows as Ff
            // 32768, which is 1 << 15.
            FindPlugin[Core.PdfNames.FT] = Core.PdfNames.Btn;
            FindPlugin[Core.PdfNames.T] = new PdfCosString(name);

            // V starts as Off and Kids as an empty array, so the new field begins with no
            // selection and no widgets.
            FindPlugin[Core.PdfNames.V] = Core.PdfNames.Off;
            FindPlugin[Core.PdfNames.Kids] = new PdfCosArray();

            //Set radio style.
            FindPlugin[Core.PdfNames.Ff] = new PdfCosNumber(32768);
            // DisableDevice is computed only after every entry above is in the dictionary.
            DisableDevice = IconStack.DisconnectFile(FindPlugin);
        }

        /// <summary>
        /// Initializes new instance of the <see cref="PdfRadioButtonField"/> class.
        /// </summary>
        /// <param name="fieldPath">The field path - /Root/../FieldName </param>
        /// <param name="field">The source field dictionary.</param>
        /// <param name="bindWithField">If set to true the field's cross-reference table entry will be changed to wrap encapsulated dictionary object.</param>
        /// <param name="bindWithWidget">If set to true the field's widgets will bind with form.</param>
        internal PdfRadioButtonField(string fieldPath, PdfCosDictionary field, bool bindWithField, bool bindWithWidget) : base(fieldPath)
        {
            ListBuilder(fieldPath);

            Type = PdfFieldType.RadioButton;
            // The given dictionary is used as is, and none of the defaults written by the public
            // constructor are added.
            FindPlugin = field;

            // Name and DisableDevice are set here only when bindWithField is true.
            if (bindWithField)
            {
                name = fieldPath;
                DisableDevice = IconStack.DisconnectFile(FindPlugin);
            }

            NavigatePage(bindWithWidget);
        }

        /// <summary>
        /// Gets or sets the value indicates that group choice cannot be deselected. For internal use only.
        /// </summary>
        public bool NoToggleToOff
        {
            get
            {
                // Tests bit 14 (16384) of ExitActivity.
                return ((ExitActivity & 1 << 14) == 1 << 14 ? true : false);
            }
            set
            {
                // The read-modify-write keeps every other flag, so clearing from ff 49152 (32768
                // plus 16384) gives 32768.
                int ff = ExitActivity;
                if (value)
                {
                    ff |= 1 << 14;
                }
                else
                {
                    ff &= ~(1 << 14);
                }
                ExitActivity = ff;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating that buttons with the same value are turned on and off in unison.
        /// </summary>
        public bool RadiosInUnison
        {
            get
            {
                // Same pattern as NoToggleToOff, on bit 25 (33554432).
                return ((ExitActivity & 1 << 25) == 1 << 25 ? true : false);
            }
            set
            {
                int ff = ExitActivity;
                if (value)
                {
                    ff |= 1 << 25;
                }
                else
                {
                    ff &= ~(1 << 25);
                }
                ExitActivity = ff;
            }
        }

        /// <summary>
        /// Gets or sets the selected choice index.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // Gives the index of the first checked widget, or -1 when none is checked or
                // Widgets is empty.
                int selectedIndex = -1;
                for (int i = 0; i < Widgets.Count; i++)
                {
                    if ((Widgets[i] as PdfRadioButtonWidget).Checked)
                    {
                        selectedIndex = i;
                        break;
                    }
                }
                return selectedIndex;
            }
            set
            {
                // The accepted range is -1 through Widgets.Count - 1, so with no widgets only -1
                // passes.
                if (value < -1 || value >= Widgets.Count)
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(137535), ClientSettings.CloneDirectory(138305));

                // A value of -1 unchecks every widget through Checked. Any other index sets only
                // that widget, and this method leaves the others untouched.
                if (value == -1)
                {
                    Checked = false;
                    return;
                }

                (Widgets[value] as PdfRadioButtonWidget).Checked = true;
            }
        }

        internal string ReduceResource
        {
            get
            {
                // Returns the selected widget's ExportValue, or null when nothing is selected.
                if (SelectedIndex != -1)
                {
                    return (Widgets[SelectedIndex] as PdfCheckWidget).ExportValue;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Null or the string from ClientSettings clears the selection.
                if (value == null || value == ClientSettings.CloneDirectory(138366))
                {
                    this.SelectedIndex = -1;
                    return;
                }

                bool isfound = false;
                // The first widget whose ExportValue matches becomes selected, so with widgets A
                // and B the value B selects index 1.
                for (int i = 0; i < Widgets.Count; i++)
                {
                    if ((Widgets[i] as PdfCheckWidget).ExportValue == value)
                    {
                        SelectedIndex = i;
                        isfound = true;
                        break;
                    }
                }
                // An empty string that matches no widget clears the selection. Any other unmatched
                // value, such as C above, throws ArgumentOutOfRangeException naming the field and
                // the value.
                if (!isfound)
                {
                    if (value != string.Empty)
                        throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(138373), ClientSettings.CloneDirectory(138400) + Name + ClientSettings.CloneDirectory(138415) + value + ClientSettings.CloneDirectory(88955));

                    this.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the checked state for child widgets.
        /// </summary>
        public bool Checked
        {
            get
            {
                // The result is true when any widget is checked and false for an empty Widgets
                // list, and after the first true the || stops reading Checked.
                bool isChecked = false;
                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfRadioButtonWidget wd = Widgets[i] as PdfRadioButtonWidget;
                    isChecked = isChecked || wd.Checked;
                }

                return isChecked;
            }
            set
            {
                // Setting true checks every widget, not just one.
                for (int i = 0; i < Widgets.Count; i++)
                {
                    (Widgets[i] as PdfRadioButtonWidget).Checked = value;
                }
            }
        }

        /// <summary>
        /// Retrieves the field value.
        /// </summary>
        protected override object GetFieldValue()
        {
            // Returns the first checked widget's ExportValue, or an empty string when none is
            // checked, whereas ReduceResource returns null in that case.
            for (int i = 0; i < Widgets.Count; i++)
            {
                PdfRadioButtonWidget w = Widgets[i] as PdfRadioButtonWidget;
                if (w.Checked)
                    return w.ExportValue;
            }
            return "";
        }

        /// <summary>
        /// Checks the value type, set the field value and updates the field appearance.
        /// Internal use only.
        /// </summary>
        /// <param name="value">The new value</param>
        protected override void SetFieldValue(object value)
        {
            // Null clears every widget, a boxed bool is passed to every widget through Checked,
            // and any other value is matched by its ToString text.
            if (value == null)
            {
                Checked = false;
                return;
            }
            else if (value.GetType() == typeof(bool))
            {
                Checked = (bool)value;
                return;
            }
            else
            {
                string check = value.ToString();
                // All widgets are cleared first, then the first widget with an equal ExportValue
                // is checked. No match leaves the group empty without an error.
                Checked = false;
                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfRadioButtonWidget w = Widgets[i] as PdfRadioButtonWidget;
                    if (w.ExportValue == check)
                    {
                        w.Checked = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the field default value.
        /// </summary>
        protected override void SetFieldDefaultValue(object value)
        {
            // DV is written as a name from the value's text, or as an empty name for null, and is
            // skipped when value is the same as Value.
            if (value != Value)
            {
                string buff = value != null ? value.ToString() : "";
                FindPlugin[Core.PdfNames.DV] = new PdfCosName(buff);
            }
        }

        internal override void ReplaceGroup(TemplateScope control)
        {
            // ReadOnly is lifted while ReduceResource is applied and restored before
            // base.ReplaceGroup runs.
            bool iro = ReadOnly;
            ReadOnly = false;

            if (control.DeleteNode.Length > 0)
            {
                // A leading string from ClientSettings is stripped and only the remaining text is
                // applied, while an empty DeleteNode leaves the selection unchanged.
                int start = control.DeleteNode.StartsWith(ClientSettings.CloneDirectory(131)) ? 1 : 0;
                ReduceResource = control.DeleteNode.Substring(start);
            }

            ReadOnly = iro;

            base.ReplaceGroup (control);
            // Int64.MaxValue marks an absent value, and ReplaceGroup takes precedence. Otherwise
            // ResolveActivity sets bit 14 directly, and UncheckGroup, read afterwards, sets its
            // inverse and wins when both are present, so UncheckGroup 16384 gives NoToggleToOff
            // false.
            if (control.ReplaceGroup != Int64.MaxValue)
            {
                NoToggleToOff = ((control.ReplaceGroup & 1 << 14) == 1 << 14);
            }
            else
            {
                if (control.ResolveActivity != Int64.MaxValue)
                {
                    NoToggleToOff = ((control.ResolveActivity & 1 << 14) == 1 << 14);
                }
                if (control.UncheckGroup != Int64.MaxValue)
                {
                    NoToggleToOff = !((control.UncheckGroup & 1 << 14) == 1 << 14);
                }
            }
        }

        internal override void ResolveActivity(DeploymentTree control)
        {
            // Uses the same ReadOnly lift as ReplaceGroup and applies ListPage through
            // ReduceResource, so an unmatched non-empty value throws.
            bool iro = ReadOnly;
            ReadOnly = false;

            ReduceResource = control.ListPage;

            ReadOnly = iro;
        }
    }
}
