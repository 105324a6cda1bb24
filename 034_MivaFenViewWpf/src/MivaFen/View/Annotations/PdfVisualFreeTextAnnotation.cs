/*
 * Exposes a free-text annotation's font, text direction, colours and border width to the viewer by
 * reading and writing straight through to the wrapped PdfFreeTextAnnotation. Every setter first
 * stores the value on the model and then calls the inherited RaiseChange with AnnotationsChanged
 * and no change data, so listeners are notified only after the new value is in place. No setter
 * compares against the current value, so assigning an unchanged value still raises a change.
 */
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.View.Wpf;

namespace MivaFen.View.Annotations
{
    public class PdfVisualFreeTextAnnotation : PdfVisualAnnotation
    {
        /// <summary>
        /// Same object handed to the base constructor, kept here with its concrete type so the
        /// properties need no casts.
        /// </summary>
        private PdfFreeTextAnnotation freeTextAnnotation;

        public PdfVisualFreeTextAnnotation(PdfFreeTextAnnotation annotation) : base(annotation)
        {
            freeTextAnnotation = annotation;
            // Inherited flag set true; among the annotation wrappers alongside this one, only the
            // rubber stamp sets it to false.
            requiresUpdatedAppearanceOnSizeChange = true;
        }

        public PdfFont AppearanceFont
        {
            get
            {
                return freeTextAnnotation.AppearanceFont;
            }
            set
            {
                freeTextAnnotation.AppearanceFont = value;
                // Getters keep no cached copy, so AppearanceFont and Font read back whatever the
                // model holds after this assignment.
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfTextDirection TextDirection
        {
            get
            {
                return freeTextAnnotation.TextDirection;
            }
            set
            {
                freeTextAnnotation.TextDirection = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfColor InteriorColor
        {
            get
            {
                return freeTextAnnotation.InteriorColor;
            }
            set
            {
                freeTextAnnotation.InteriorColor = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfColor BorderColor
        {
            get
            {
                return freeTextAnnotation.BorderColor;
            }
            set
            {
                freeTextAnnotation.BorderColor = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public double BorderWidth
        {
            get
            {
                return freeTextAnnotation.BorderWidth;
            }
            set
            {
                freeTextAnnotation.BorderWidth = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfFont Font
        {
            get
            {
                return freeTextAnnotation.Font;
            }
            set
            {
                freeTextAnnotation.Font = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfColor TextColor
        {
            get
            {
                return freeTextAnnotation.TextColor;
            }
            set
            {
                freeTextAnnotation.TextColor = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }
    }
}
