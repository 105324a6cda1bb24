/*
 * Command that sets the opacity of the current annotation from a parameter string. The value is
 * parsed once, then a switch on the annotation type picks the visual class whose Opacity property
 * is set. Any type not listed, such as a widget, is left unchanged.
 */
using System.Globalization;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class SolutionStream : ICommand
    {
        PdfVisualAnnotation annotation;
        public SolutionStream(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Parsing with the invariant culture keeps the period as the decimal separator on any
            // system locale, so "0.5" yields 0.5 even where a comma is the local separator; the
            // value is passed on without range checks.
            double parameterAsDouble = double.Parse(parameter as string, CultureInfo.InvariantCulture);
            switch (this.annotation.Annotation.Type)
            {
                case PdfAnnotationType.PdfAnnotationCircle:
                    (this.annotation as PdfVisualCircleAnnotation).Opacity = parameterAsDouble;
                    break;
                case PdfAnnotationType.PdfAnnotationFileAttachment:
                    (this.annotation as PdfVisualFileAttachmentAnnotation).Opacity = parameterAsDouble;
                    break;
                case PdfAnnotationType.PdfAnnotationInk:
                    (this.annotation as PdfVisualInkAnnotation).Opacity = parameterAsDouble;
                    break;
                case PdfAnnotationType.PdfAnnotationLine:
                    (this.annotation as PdfVisualLineAnnotation).Opacity = parameterAsDouble;
                    break;
                // These three annotation types share the polyline visual class.
                case PdfAnnotationType.PdfAnnotationPolyLine:
                case PdfAnnotationType.PdfAnnotationPolygon:
                case PdfAnnotationType.PdfAnnotationArrow:
                    (this.annotation as PdfVisualPolylineAnnotation).Opacity = parameterAsDouble;
                    break;
                case PdfAnnotationType.PdfAnnotationRubberStamp:
                    (this.annotation as PdfVisualRubberStampAnnotation).Opacity = parameterAsDouble;
                    break;
                // Square and squiggly annotations are both handled through the square visual
                // class.
                case PdfAnnotationType.PdfAnnotationSquare:
                case PdfAnnotationType.PdfAnnotationSquiggly:
                    (this.annotation as PdfVisualSquareAnnotation).Opacity = parameterAsDouble;
                    break;
                case PdfAnnotationType.PdfAnnotationText:
                    (this.annotation as PdfVisualTextAnnotation).Opacity = parameterAsDouble;
                    break;
            }
        }
    }
}
