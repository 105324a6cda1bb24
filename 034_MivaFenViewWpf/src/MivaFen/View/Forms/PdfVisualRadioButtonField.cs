namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents radio button field.
    /// </summary>
    public class PdfVisualRadioButtonField : PdfVisualField
    {
        public PdfVisualRadioButtonField(MivaFen.Forms.PdfRadioButtonField field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets underlying radio button field.
        /// </summary>
        public MivaFen.Forms.PdfRadioButtonField RadioButtonField
        {
            get
            {
                return (MivaFen.Forms.PdfRadioButtonField)this.field;
            }
        }

        /// <summary>
        /// Gets or sets checked flag.
        /// </summary>
        public bool Checked
        {
            get
            {
                return this.RadioButtonField.Checked;
            }
            set
            {
                this.RadioButtonField.Checked = value;
                this.RaiseChange(Wpf.DocumentChangeType.FieldStateChanged, null);
            }
        }

        /// <summary>
        /// Gets or sets index of selected item.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this.RadioButtonField.SelectedIndex;
            }
            set
            {
                this.RadioButtonField.SelectedIndex = value;
                this.RaiseChange(Wpf.DocumentChangeType.FieldStateChanged, null);
            }
        }

        /// <summary>
        /// Gets or sets no toggle to off flag.
        /// </summary>
        public bool NoToggleToOff
        {
            get
            {
                return this.RadioButtonField.NoToggleToOff;
            }
            // NoToggleToOff and RadiosInUnison only store the flag and do not trigger a refresh.
            set
            {
                this.RadioButtonField.NoToggleToOff = value;
            }
        }

        /// <summary>
        /// Gets or sets radio in unison flag.
        /// </summary>
        public bool RadiosInUnison
        {
            get
            {
                return this.RadioButtonField.RadiosInUnison;
            }
            set
            {
                this.RadioButtonField.RadiosInUnison = value;
            }
        }
    }
}
