using MivaFen.View.Wpf;
using MivaFen.Forms;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;
using MivaFen.Annotations;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents a visual interface to a PdfCheckWidget.
    /// </summary>
    public class PdfVisualCheckWidget : PdfVisualFieldWidget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVisualCheckWidget"/> class with the associated <see cref="PdfFieldWidget"/>.
        /// </summary>
        /// <param name="fieldWidget">The <see cref="PdfFieldWidget"/> to be associated with this instance of <see cref="PdfVisualCheckWidget"/>.</param>
        public PdfVisualCheckWidget(PdfCheckWidget fieldWidget)
            : base(fieldWidget)
        {
        }

        /// <summary>
        /// Gets the associated <see cref="PdfCheckWidget"/> object.
        /// </summary>
        protected PdfCheckWidget CheckWidget
        {
            get { return this.annotation as PdfCheckWidget; }
        }

        /// <summary>
        /// Gets or sets the style of the check.
        /// </summary>
        public PdfCheckStyle CheckStyle
        {
            get { return CheckWidget.CheckStyle; }
            set
            {
                CheckWidget.CheckStyle = value;
                // A style change reports a different change kind than a change to the checked
                // state.
                this.RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Gets or sets the export value.
        /// </summary>
        public string ExportValue
        {
            get { return CheckWidget.ExportValue; }
            // The export value is set without telling the widget, so nothing redraws.
            set { CheckWidget.ExportValue = value; }
        }

        /// <summary>
        /// Gets or sets the active status.
        /// </summary>
        public virtual bool Checked
        {
            get 
            { 
                return CheckWidget.Checked; 
            }
            set
            {
                // The widget is told only when the value really changes, so setting the same value
                // twice does no redraw.
                if (CheckWidget.Checked != value)
                {
                    CheckWidget.Checked = value;
                    this.RaiseChange(DocumentChangeType.FieldStateChanged, null);
                }
            }
        }

        /// <summary>
        /// Checked state normal appearance.
        /// </summary>
        public PdfAnnotationAppearance CheckedStateNormalAppearance
        {
            get { return CheckWidget.CheckedStateNormalAppearance; }
            set
            {
                CheckWidget.CheckedStateNormalAppearance = value;
                this.RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Unchecked state normal appearance.
        /// </summary>
        public PdfAnnotationAppearance UncheckedStateNormalAppearance
        {
            get { return CheckWidget.UncheckedStateNormalAppearance; }
            set
            {
                CheckWidget.UncheckedStateNormalAppearance = value;
                this.RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }
    }
}
