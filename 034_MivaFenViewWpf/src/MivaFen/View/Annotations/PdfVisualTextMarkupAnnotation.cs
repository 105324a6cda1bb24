/*
 * Wraps a text markup annotation and exposes its markup colour. The setter stores the colour, then
 * raises AnnotationsChanged with the model annotation as change data, where the sibling wrappers
 * pass null.
 */
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Wpf;

namespace MivaFen.View.Annotations
{
    public class PdfVisualTextMarkupAnnotation : PdfVisualMarkupAnnotation
    {
        private PdfTextMarkupAnnotation textMarkupAnnotation;

        public PdfVisualTextMarkupAnnotation(PdfTextMarkupAnnotation annotation) : base(annotation)
        {
            textMarkupAnnotation = annotation;
            requiresUpdatedAppearanceOnSizeChange = true;
        }

        public PdfColor TextMarkupColor
        {
            get
            {
                return textMarkupAnnotation.TextMarkupColor;
            }
            set
            {
                textMarkupAnnotation.TextMarkupColor = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, textMarkupAnnotation);
                return;
            }
        }
    }
}
