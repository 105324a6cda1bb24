/*
 * Adds push button presentation settings to a field widget, each read and written on the
 * underlying PdfPushButtonWidget. Every setter except HighlightMode raises AnnotationsChanged
 * after storing its value, so caption, icon and alignment changes are reported to the document
 * while a new highlight mode is not.
 */
namespace MivaFen.View.Forms
{
	/// <summary>
    /// Represents push button widget.
    /// </summary>
    public class PdfVisualPushButtonWidget : PdfVisualFieldWidget
    {
        /// <summary>
        /// Create builds this for fields of type PushButton; the widget is handed on to the base
        /// constructor.
        /// </summary>
        public PdfVisualPushButtonWidget(MivaFen.Forms.PdfPushButtonWidget fieldWidget)
            : base(fieldWidget)
        {
        }

        /// <summary>
        /// Gets underlying push button field widget.
        /// </summary>
        public MivaFen.Forms.PdfPushButtonWidget PushButtonWidget
        {
            get
            {
                // Cast with as, so it yields null if the stored annotation is not a push button
                // widget.
                return this.annotation as MivaFen.Forms.PdfPushButtonWidget;
            }
        }

        /// <summary>
        /// Gets or sets highlight mode.
        /// </summary>
        public MivaFen.Forms.PdfPushButtonHighlightMode HighlightMode
        {
            get
            {
                return this.PushButtonWidget.HighlightMode;
            }
            set
            {
                // Stored without a RaiseChange call, unlike the other setters here.
                this.PushButtonWidget.HighlightMode = value;
            }
        }

        /// <summary>
        /// Gets or sets caption.
        /// </summary>
        public string Caption
        {
            get
            {
                return this.PushButtonWidget.Caption;
            }
            set
            {
                // PdfVisualPushButtonField.Caption forwards to this setter on its first widget, so
                // a field-level caption change is notified from here.
                this.PushButtonWidget.Caption = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Gets or sets icon.
        /// </summary>
        public MivaFen.Graphics.PdfFormXObject Icon
        {
            get
            {
                return this.PushButtonWidget.Icon;
            }
            set
            {
                // The new icon is stored before the change is raised, matching the order of the
                // other setters.
                this.PushButtonWidget.Icon = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Gets or sets icon size.
        /// </summary>
        public MivaFen.Graphics.PdfSize IconSize
        {
            get
            {
                return this.PushButtonWidget.IconSize;
            }
            set
            {
                this.PushButtonWidget.IconSize = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Gets or sets icon layout.
        /// </summary>
        public MivaFen.Forms.PdfPushButtonIconLayout IconLayout
        {
            get
            {
                return this.PushButtonWidget.IconLayout;
            }
            set
            {
                this.PushButtonWidget.IconLayout = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

		/// <summary>
        /// Gets or sets horizontal align.
        /// </summary>
        public MivaFen.Graphics.PdfStringHorizontalAlign Align
        {
            get
            {
                return this.PushButtonWidget.Align;
            }
            set
            {
                this.PushButtonWidget.Align = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }
    }
}
