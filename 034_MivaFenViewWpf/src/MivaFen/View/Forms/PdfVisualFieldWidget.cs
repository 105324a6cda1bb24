/*
 * Wraps a form field widget annotation for the visual layer and links it back to its owning visual
 * field. Create picks a subclass from the type of the widget's field, falls back to this base
 * class for any other type, and records the owner. The style properties read and write straight
 * through to the underlying widget and then raise an AnnotationsChanged notification through
 * RaiseChange.
 */
namespace MivaFen.View.Forms
{
    using System;

    /// <summary>
    /// Represents form field widget annotation.
    /// </summary>
    public class PdfVisualFieldWidget : Annotations.PdfVisualAnnotation
    {
        /// <summary>
        /// Owning visual field; set by Create or through the internal setter of VisualField.
        /// </summary>
        PdfVisualField m_visualField;

        internal PdfVisualFieldWidget(MivaFen.Forms.PdfFieldWidget fieldWidget)
            : base(fieldWidget)
        {
            // Subclasses that chain to this constructor, such as the text box, list box, push
            // button and signature widgets, get the same flag.
            this.requiresUpdatedAppearanceOnSizeChange = true;
        }

        /// <summary>
        /// Gets underlying field widget.
        /// </summary>
        public MivaFen.Forms.PdfFieldWidget Widget
        {
            get
            {
                // Cast with as, so it yields null rather than throwing when the stored annotation
                // is of another type; every style property below goes through it.
                return this.annotation as MivaFen.Forms.PdfFieldWidget;
            }
        }

        /// <summary>
        /// Gets field to which this widget belongs.
        /// </summary>
        public PdfVisualField VisualField
        {
            get
            {
                return m_visualField;
            }
            // Only code in this assembly can change the owner.
            internal set
            {
                m_visualField = value;
            }
        }

        /// <summary>
        /// Gets or sets background color of this widget.
        /// </summary>
        public Graphics.PdfColor BackgroundColor
        {
            get
            {
                return this.Widget.BackgroundColor;
            }
            set
            {
                this.Widget.BackgroundColor = value;
                // Called after the value is stored, so the new color is in place when
                // RaiseChange runs; the same order is used in every style setter below.
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Gets or sets border color of this widget.
        /// </summary>
        public Graphics.PdfColor BorderColor
        {
            get
            {
                return this.Widget.BorderColor;
            }
            set
            {
                this.Widget.BorderColor = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Gets or sets border width of this widget.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                return this.Widget.BorderWidth;
            }
            set
            {
                this.Widget.BorderWidth = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Gets or sets annotation border style.
        /// </summary>
        public MivaFen.Annotations.PdfAnnotationBorderStyle BorderStyle
        {
            get
            {
                return this.Widget.BorderStyle;
            }
            set
            {
                this.Widget.BorderStyle = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

		/// <summary>
        /// Gets or sets dash pattern when annotation border style is dashed.
        /// </summary>
        public double[] BorderDashPattern
        {
            get
            {
                return this.Widget.BorderDashPattern;
            }
            set
            {
                this.Widget.BorderDashPattern = value;
                this.RaiseChange(Wpf.DocumentChangeType.AnnotationsChanged, null);
            }
        }

        /// <summary>
        /// Dispatches on widget.Field.Type; each case casts the widget with as, so a widget whose
        /// class does not match its field type reaches the subclass constructor as null.
        /// </summary>
        internal static PdfVisualFieldWidget Create(PdfVisualField visualField, MivaFen.Forms.PdfFieldWidget widget)
        {
            PdfVisualFieldWidget visualFieldWidget = null;
            // For example, a field of type ListBox yields a PdfVisualListBoxWidget wrapping the
            // widget as a PdfListBoxWidget.
            switch (widget.Field.Type)
            {
                case MivaFen.Forms.PdfFieldType.TextBox:
                    {
                        visualFieldWidget = new PdfVisualTextBoxWidget(widget as MivaFen.Forms.PdfTextBoxWidget);
                        break;
                    }
                case MivaFen.Forms.PdfFieldType.CheckBox:
                    {
                        visualFieldWidget = new PdfVisualCheckBoxWidget(widget as MivaFen.Forms.PdfCheckBoxWidget);
                        break;
                    }
                case MivaFen.Forms.PdfFieldType.RadioButton:
                    {
                        visualFieldWidget = new PdfVisualRadioButtonWidget(widget as MivaFen.Forms.PdfRadioButtonWidget);
                        break;
                    }
                case MivaFen.Forms.PdfFieldType.ComboBox:
                    {
                        visualFieldWidget = new PdfVisualComboBoxWidget(widget as MivaFen.Forms.PdfComboBoxWidget);
                        break;
                    }
                case MivaFen.Forms.PdfFieldType.ListBox:
                    {
                        visualFieldWidget = new PdfVisualListBoxWidget(widget as MivaFen.Forms.PdfListBoxWidget);
                        break;
                    }
                case MivaFen.Forms.PdfFieldType.PushButton:
                    {
                        visualFieldWidget = new PdfVisualPushButtonWidget(widget as MivaFen.Forms.PdfPushButtonWidget);
                        break;
                    }
                case MivaFen.Forms.PdfFieldType.Signature:
                    {
                        visualFieldWidget = new PdfVisualSignatureWidget(widget as MivaFen.Forms.PdfSignatureWidget);
                        break;
                    }
                // Any other field type gets a plain PdfVisualFieldWidget, so every path returns a
                // new, non-null widget.
                default:
                    {
                        visualFieldWidget = new PdfVisualFieldWidget(widget);
                        break;
                    }
            }
            // The owner is set here rather than in the constructors, which take only the widget.
            visualFieldWidget.m_visualField = visualField;
            return visualFieldWidget;
        }
    }
}
