/*
 * Command that sets the border or stroke width of the current annotation from a parameter string.
 * Execute parses the width, then switches on the annotation type to find the visual class and
 * border property that apply. SetBorderWidth supplies a border object when the annotation has
 * none. Types not listed in the switch are left unchanged.
 */
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
    internal class IconOptions : ICommand
    {
        PdfVisualAnnotation annotation;
        public IconOptions(PdfVisualAnnotation annotation)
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
            // int.Parse accepts only whole numbers, so "3" gives a width of 3.0, while text such
            // as "1.5" throws a FormatException before any annotation changes.
            double parameterAsDouble = int.Parse(parameter as string);

            switch (this.annotation.Annotation.Type)
            {
                case PdfAnnotationType.PdfAnnotationCircle:
                    PdfVisualCircleAnnotation circleAnnotation = this.annotation as PdfVisualCircleAnnotation;
                    circleAnnotation.Border = this.SetBorderWidth(circleAnnotation.Border, parameterAsDouble);
                    break;
                case PdfAnnotationType.PdfAnnotationInk:
                    PdfVisualInkAnnotation inkAnnotation = this.annotation as PdfVisualInkAnnotation;
                    inkAnnotation.Ink = this.SetBorderWidth(inkAnnotation.Ink, parameterAsDouble);
                    break;
                case PdfAnnotationType.PdfAnnotationLine:
                    PdfVisualLineAnnotation lineAnnotation = this.annotation as PdfVisualLineAnnotation;
                    lineAnnotation.Line = this.SetBorderWidth(lineAnnotation.Line, parameterAsDouble);
                    break;
                case PdfAnnotationType.PdfAnnotationPolyLine:
                // Polyline, polygon and arrow annotations share the polyline visual class and its
                // Border property.
                case PdfAnnotationType.PdfAnnotationPolygon:
                case PdfAnnotationType.PdfAnnotationArrow:
                    PdfVisualPolylineAnnotation polylineAnnotation = this.annotation as PdfVisualPolylineAnnotation;
                    polylineAnnotation.Border = this.SetBorderWidth(polylineAnnotation.Border, parameterAsDouble);
                    break;
                case PdfAnnotationType.PdfAnnotationSquare:
                case PdfAnnotationType.PdfAnnotationSquiggly:
                    PdfVisualSquareAnnotation squareAnnotation = this.annotation as PdfVisualSquareAnnotation;
                    squareAnnotation.Border = this.SetBorderWidth(squareAnnotation.Border, parameterAsDouble);
                    break;
                // Form widgets store a plain width value, so no border object is created for them.
                case PdfAnnotationType.PdfAnnotationWidget:
                    (this.annotation as PdfVisualFieldWidget).BorderWidth = parameterAsDouble;
                    break;
            }
        }

        /// <summary>
        /// Returns the given border with its width set, or a new border when null; callers assign
        /// the result back so that a newly created border is stored on the annotation.
        /// </summary>
        private PdfAnnotationBorder SetBorderWidth(PdfAnnotationBorder border, double width)
        {
            if (border == null)
            {
                border = new PdfAnnotationBorder();
            }

            border.Width = width;

            return border;
        }
    }
}
