namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents radio button widget.
    /// </summary>
    public class PdfVisualRadioButtonWidget : PdfVisualCheckWidget
    {
        public PdfVisualRadioButtonWidget(MivaFen.Forms.PdfRadioButtonWidget fieldWidget)
            : base(fieldWidget)
        {
        }

        /// <summary>
        /// Gets underlying radio button widget.
        /// </summary>
        public MivaFen.Forms.PdfRadioButtonWidget RadioButtonWidget
        {
            get
            {
                return this.annotation as MivaFen.Forms.PdfRadioButtonWidget;
            }
        }

        /// <summary>
        /// Gets or sets check state.
        /// </summary>
        public override bool Checked
        {
            get
            {
                return this.CheckWidget.Checked;
            }
            set
            {
                MivaFen.Forms.PdfRadioButtonField radioButtonField = this.CheckWidget.Field as MivaFen.Forms.PdfRadioButtonField;
                // Returns early when checking a widget that is already checked, or unchecking one
                // whose field keeps one button on at all times (NoToggleToOff).
                if (this.CheckWidget.Checked && (value || radioButtonField.NoToggleToOff))
                {
                    return;
                }

                if (value)
                {
                    
                    MivaFen.Annotations.PdfAnnotation selectedAnnotation = null;

                    // -1 means no widget is selected, so there is no previous widget to refresh.
                    if (radioButtonField.SelectedIndex != -1)
                    {
                        // The previous selection is read before checking this widget, because
                        // checking changes SelectedIndex.
                        selectedAnnotation = radioButtonField.Widgets[radioButtonField.SelectedIndex];
                    }
                    	
                    this.CheckWidget.Checked = true;
                    this.RaiseChange(Wpf.DocumentChangeType.FieldStateChanged, null);

                    if (selectedAnnotation != null)
                    {
                        this.RaiseChange(selectedAnnotation, Wpf.DocumentChangeType.FieldStateChanged, null);
                    }
                }
                else
                {
                    this.CheckWidget.Checked = false;
                    this.RaiseChange(Wpf.DocumentChangeType.FieldStateChanged, null);
                }
            }
        }
    }
}
