/*
 * Sets the border or stroke width of one visual annotation from a command parameter string, so "3"
 * becomes width 3. Execute switches on the model's annotation type to choose the visual subclass
 * and the property that holds its border. It passes that border through SetBorderWidth, which
 * creates a border when none exists. Field widgets take the integer directly. Annotation types not
 * listed in the switch are left unchanged.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using global::MivaFen.Annotations;
    using global::MivaFen.View.Annotations;
    using global::MivaFen.View.Forms;

    internal class AnnotationBorderWidthCommand : System.Windows.Input.ICommand
    {
        /// <summary>
        /// The annotation.
        /// </summary>
        private PdfVisualAnnotation annotation;

        public AnnotationBorderWidthCommand(PdfVisualAnnotation annotation)
        {
            // The annotation is fixed at construction, so each command instance edits only that
            // one annotation.
            this.annotation = annotation;
        }

        /// <summary>Occurs when can execute changed.</summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>The can execute.</summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>The execute.</summary>
        public void Execute(object parameter)
        {
            // The parameter must be integer text: int.Parse throws on null or on text such as
            // "1.5".
            var width = int.Parse(parameter as string);

            switch (this.annotation.Annotation.Type)
            {
                case PdfAnnotationType.Circle:

                    var opacityCircle = this.annotation as PdfVisualCircleAnnotation;
                    // The border is assigned back so that the property setter runs, even when the
                    // existing border object was changed in place.
                    opacityCircle.Border = this.SetBorderWidth(opacityCircle.Border, width);
                    break;
                case PdfAnnotationType.Ink:
                    var inkCircle = this.annotation as PdfVisualInkAnnotation;
                    inkCircle.Ink = this.SetBorderWidth(inkCircle.Ink, width);
                    break;
                case PdfAnnotationType.Line:
                    var lineCircle = this.annotation as PdfVisualLineAnnotation;
                    lineCircle.Line = this.SetBorderWidth(lineCircle.Line, width);
                    break;
                // Three type values share the polyline visual class, so all three edit its Border
                // the same way.
                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.PolyLine:
                case PdfAnnotationType.Polyline2:
                    var polyLine = this.annotation as PdfVisualPolylineAnnotation;
                    polyLine.Border = this.SetBorderWidth(polyLine.Border, width);
                    break;
                case PdfAnnotationType.Square:
                case PdfAnnotationType.Square2:
                    var square = this.annotation as PdfVisualSquareAnnotation;
                    square.Border = this.SetBorderWidth(square.Border, width);
                    break;
                // Widgets skip SetBorderWidth and store the integer width straight on the field
                // widget.
                case PdfAnnotationType.Widget:
                    (this.annotation as PdfVisualFieldWidget).BorderWidth = width;
                    break;
            }
        }

        /// <summary>
        /// Reuses the given border when there is one, so its other settings survive, and creates a
        /// fresh border only for null. Returns the border so the caller can assign it back.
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
