/*
 * Models a radio-button group whose state lives in its widgets. Each widget carries its own
 * checked flag and export value, and the group's index, export value and field value are derived
 * by scanning the widgets in order. The public constructor builds a new /Btn field dictionary with
 * the radio flag set, value /Off and an empty kids array, while the internal one wraps an existing
 * dictionary and loads its widgets. Two field-flag bits are exposed as properties, and FDF and
 * XFDF imports set the selection through SelectedExportValue with ReadOnly lifted for the
 * assignment.
 */
namespace MivaFen.Forms
{
    public class PdfRadioButtonField : PdfField
    {
        public PdfRadioButtonField(string name) : base(name)
        {
            ValidateName(name);

            Type = PdfFieldType.RadioButton;

            FieldDictionary[Core.PdfNames.FT] = Core.PdfNames.Btn;
            FieldDictionary[Core.PdfNames.T] = new Core.Cos.PdfCosString(name);
            FieldDictionary[Core.PdfNames.V] = Core.PdfNames.Off;
            FieldDictionary[Core.PdfNames.Kids] = new Core.Cos.PdfCosArray();

            // 32768 is the radio bit of the PDF button field flags; without it a /Btn field is
            // read as a check box.
            FieldDictionary[Core.PdfNames.Ff] = new Core.Cos.PdfCosNumber(32768);

            RootDictionary = NetCore.FormFieldHelper.ExpandDottedName(FieldDictionary);
        }

        /// <summary>
        /// Wraps a dictionary read from a document. The name and root dictionary are set only when
        /// setName is true, while widgets are loaded in either case.
        /// </summary>
        internal PdfRadioButtonField(string fieldName, Core.Cos.PdfCosDictionary fieldDictionary, bool setName) : base(fieldName)
        {
            ValidateName(fieldName);

            Type = PdfFieldType.RadioButton;

            this.FieldDictionary = fieldDictionary;

            if (setName)
            {
                this.name = fieldName;

                RootDictionary = NetCore.FormFieldHelper.ExpandDottedName(FieldDictionary);
            }

            LoadWidgets();
        }

        public bool NoToggleToOff
        {
            get
            {
                // 16384 is the NoToggleToOff bit of the PDF button flags.
                return (FieldFlags & 16384) == 16384;
            }
            set
            {
                // Read-modify-write, so the other flag bits, the radio bit among them, are
                // preserved.
                var result = FieldFlags;

                if (value)
                {
                    result |= 16384;
                }
                else
                {
                    result &= ~16384;
                }

                FieldFlags = result;
            }
        }

        public bool RadiosInUnison
        {
            get
            {
                // 33554432 is the RadiosInUnison bit of the PDF button flags.
                return (FieldFlags & 33554432) == 33554432;
            }
            set
            {
                var result = FieldFlags;

                if (value)
                {
                    result |= 33554432;
                }
                else
                {
                    result &= ~33554432;
                }

                FieldFlags = result;
            }
        }

        public int SelectedIndex
        {
            get
            {
                // Yields the first checked widget, or -1 when none is checked or there are no
                // widgets.
                int result = -1;

                for (int i = 0; i < Widgets.Count; i++)
                {
                    if ((Widgets[i] as PdfRadioButtonWidget).Checked)
                    {
                        result = i;
                        break;
                    }
                }

                return result;
            }

            set
            {
                // The valid range is -1 to Count - 1: with 3 widgets that is -1 to 2, and with no
                // widgets only -1 passes.
                if (value < -1 || value > Widgets.Count - 1)
                {
                    throw new System.ArgumentOutOfRangeException("SelectedIndex", "SelectedIndex is out of range.");
                }

                // -1 unchecks every widget through Checked.
                if (value == -1)
                {
                    Checked = false;
                    return;
                }

                (Widgets[value] as PdfRadioButtonWidget).Checked = true;
            }
        }

        internal string SelectedExportValue
        {
            get
            {
                if (SelectedIndex != -1)
                {
                    // Null means nothing is selected, unlike GetFieldValue, which gives an empty
                    // string.
                    return ((Widgets[SelectedIndex]) as PdfCheckWidget).ExportValue;
                }

                return null;
            }

            set
            {
                // Null and "Off" clear the selection; any other value selects the first widget
                // whose export value matches.
                if (value == null || value == "Off")
                {
                    SelectedIndex = -1;
                    return;
                }

                bool exists = false;

                for (int i = 0; i < Widgets.Count; i++)
                {
                    if (((Widgets[i]) as PdfCheckWidget).ExportValue == value)
                    {
                        SelectedIndex = i;
                        exists = true;
                        break;
                    }
                }

                if (exists == false)
                {
                    // An unmatched non-empty value throws, while an empty string clears the
                    // selection like "Off".
                    if (value != string.Empty)
                    {
                        throw new System.ArgumentOutOfRangeException("SelectedValue", "Field \"" + Name + "\" does not contain the value \"" + value + "\"");
                    }
                    else
                    {
                        SelectedIndex = -1;
                        return;
                    }
                }
            }
        }

        public bool Checked
        {
            get
            {
                bool result = false;

                for (int i = 0; i < Widgets.Count; i++)
                {
                    var @field = (Widgets[i] as PdfRadioButtonWidget);
                    // True when any widget is checked.
                    result = result || @field.Checked;
                }

                return result;
            }

            set
            {
                // Applies one value to every widget, so true checks all of them rather than one.
                for (int i = 0; i < Widgets.Count; i++)
                {
                    (Widgets[i] as PdfRadioButtonWidget).Checked = value;
                }
            }
        }

        protected override object GetFieldValue()
        {
            for (int i = 0; i < Widgets.Count; i++)
            {
                var field = Widgets[i] as PdfRadioButtonWidget;

                if (field.Checked)
                {
                    return field.ExportValue;
                }
            }

            // An empty string when no widget is checked.
            return "";
        }

        protected override void SetFieldValue(object value)
        {
            if (value == null)
            {
                Checked = false;
                return;
            }

            // A bool goes to Checked, so true checks every widget instead of selecting one.
            if (value.GetType() == typeof(bool))
            {
                Checked = (bool)value;
                return;
            }

            var v = value.ToString();

            // Any other value first clears all widgets, then checks the first one whose export
            // value matches. An unmatched value leaves the group cleared without throwing.
            Checked = false;

            for (int i = 0; i < Widgets.Count; i++)
            {
                var field = Widgets[i] as PdfRadioButtonWidget;

                if (field.ExportValue == v)
                {
                    field.Checked = true;
                    return;
                }
            }
        }

        protected override void SetFieldDefaultValue(object value)
        {
            // The default is stored as a name, with an empty name for null; a leading slash is
            // added where missing.
            var strVal = value != null ? value.ToString() : "";

            // "Yes" is stored as /Yes, "/Yes" stays /Yes, and null becomes a bare slash.
            FieldDictionary[Core.PdfNames.DV] = new Core.Cos.PdfCosName(strVal.StartsWith("/") ? strVal : "/" + strVal);
        }

        internal override void ApplyFieldFlags(NetCore.FdfField context)
        {
            var read = ReadOnly;

            ReadOnly = false;

            // An empty FDF value leaves the selection unchanged; "/Yes" is stripped to "Yes"
            // before matching.
            if (context.Value.Length > 0)
            {
                var i = context.Value.StartsWith("/") ? 1 : 0;
                SelectedExportValue = context.Value.Substring(i);
            }

            // ReadOnly is restored before base.ApplyFieldFlags applies the imported flags.
            ReadOnly = read;

            base.ApplyFieldFlags(context);

            // long.MaxValue marks an absent flag value. The first field takes priority; otherwise
            // the later fields are applied in order, the second only setting the bit and the last
            // only clearing it.
            if (context.FieldFlags != long.MaxValue)
            {
                NoToggleToOff = (context.FieldFlags & 16384L) == 16384L;
            }
            else
            {
                if (context.SetFieldFlags != long.MaxValue && (context.SetFieldFlags & 16384L) == 16384L)
                {
                    NoToggleToOff = true;
                }

                if (context.ClearFieldFlags != long.MaxValue && (context.ClearFieldFlags & 16384L) == 16384L)
                {
                    NoToggleToOff = false;
                }
            }
        }

        internal override void ApplyImportedValue(NetCore.XfdfField data)
        {
            var ro = ReadOnly;

            ReadOnly = false;

            // ReadOnly is lifted and then restored here as well; a value that no widget exports
            // throws from SelectedExportValue.
            SelectedExportValue = data.Value;

            ReadOnly = ro;
        }
    }
}
