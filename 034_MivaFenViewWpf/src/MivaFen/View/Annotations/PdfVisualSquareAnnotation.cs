/*
 * Wraps a square annotation, forwarding interior colour and border to the model. Each setter
 * stores the value first and then raises AnnotationsChanged with null data, even when the value is
 * unchanged.
 */
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Wpf;
namespace MivaFen.View.Annotations
{
    public class PdfVisualSquareAnnotation : PdfVisualMarkupAnnotation
    {
        /// <summary>
        /// Typed reference to the same model object given to the base constructor.
        /// </summary>
        private PdfSquareAnnotation squareAnnotation;

        public PdfVisualSquareAnnotation(PdfSquareAnnotation annotation) : base(annotation)
        {
            squareAnnotation = annotation;
            // Inherited flag, set true as in most of the sibling wrappers.
            requiresUpdatedAppearanceOnSizeChange = true;
        }

        public PdfColor InteriorColor
        {
            get
            {
                return squareAnnotation.InteriorColor;
            }
            set
            {
                squareAnnotation.InteriorColor = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfAnnotationBorder Border
        {
            get
            {
                return squareAnnotation.Border;
            }
            set
            {
                squareAnnotation.Border = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }
    }
}
