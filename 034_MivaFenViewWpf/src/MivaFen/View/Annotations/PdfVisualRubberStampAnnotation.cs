/*
 * Wraps a rubber stamp annotation. Changing StampName can change the stamp's rectangle, so the
 * setter captures the old VisualRectangle, assigns the name, and hands the old and new rectangles
 * to SetVisualRectangle as an AnnotationsResized change. Assigning an unchanged name does nothing,
 * and Color raises AnnotationsChanged.
 */
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Wpf;
namespace MivaFen.View.Annotations
{
    public class PdfVisualRubberStampAnnotation : PdfVisualMarkupAnnotation
    {
        private PdfRubberStampAnnotation rubberStampAnnotation;

        public PdfVisualRubberStampAnnotation(PdfRubberStampAnnotation annotation) : base(annotation)
        {
            rubberStampAnnotation = annotation;
            // Sets the inherited flags opposite to the other wrappers alongside it: false for the
            // appearance flag and true for proportional resize.
            requiresUpdatedAppearanceOnSizeChange = false;
            supportsProportionalResize = true;
        }

        public string StampName
        {
            get
            {
                return rubberStampAnnotation.StampName;
            }
            set
            {
                if (value != StampName)
                {
                    PdfVisualRectangle previousRectangle = rubberStampAnnotation.VisualRectangle;
                    rubberStampAnnotation.StampName = value;
                    SetVisualRectangle(previousRectangle, rubberStampAnnotation.VisualRectangle, DocumentChangeType.AnnotationsResized);
                }
            }
        }

        public PdfColor Color
        {
            get
            {
                return rubberStampAnnotation.Color;
            }
            set
            {
                rubberStampAnnotation.Color = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }
    }
}
