/*
 * Sets the opacity of one visual annotation from a string parameter parsed as a double with the
 * invariant culture. Execute maps the model type to its visual subclass and assigns Opacity there.
 * Types outside the switch, such as widgets, are ignored. Unlike the border width command, this
 * one also covers file attachment, rubber stamp and text annotations.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Globalization;
    using global::MivaFen.Annotations;
    using global::MivaFen.View.Annotations;

    internal class AnnotationOpacityCommand : System.Windows.Input.ICommand
    {
        /// <summary>
        /// The annotation.
        /// </summary>
        private PdfVisualAnnotation annotation;

        public AnnotationOpacityCommand(PdfVisualAnnotation annotation)
        {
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
            // Invariant culture treats '.' as the decimal point on every system locale, so "0.5"
            // always yields 0.5. Null or non-numeric text throws before any annotation is touched.
            var hexValue = double.Parse(parameter as string, CultureInfo.InvariantCulture);

            // Each case casts to the visual subclass expected for that type. No range check is
            // applied, so the parsed value is stored exactly as given.
            switch (this.annotation.Annotation.Type)
            {
                case PdfAnnotationType.Circle:
                    var opacityCircle = this.annotation as PdfVisualCircleAnnotation;
                    opacityCircle.Opacity = hexValue;
                    break;
                case PdfAnnotationType.FileAttachment:
                    var fileAttSquare = this.annotation as PdfVisualFileAttachmentAnnotation;
                    fileAttSquare.Opacity = hexValue;
                    break;
                case PdfAnnotationType.Ink:
                    var inkCircle = this.annotation as PdfVisualInkAnnotation;
                    inkCircle.Opacity = hexValue;
                    break;
                case PdfAnnotationType.Line:
                    var lineCircle = this.annotation as PdfVisualLineAnnotation;
                    lineCircle.Opacity = hexValue;
                    break;
                // Polygon, PolyLine and Polyline2 all use the polyline visual class.
                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.PolyLine:
                case PdfAnnotationType.Polyline2:
                    var polyLine = this.annotation as PdfVisualPolylineAnnotation;
                    polyLine.Opacity = hexValue;
                    break;
                case PdfAnnotationType.RubberStamp:
                    var rubberStampSquare = this.annotation as PdfVisualRubberStampAnnotation;
                    rubberStampSquare.Opacity = hexValue;
                    break;
                // Both square type values use the same square visual class.
                case PdfAnnotationType.Square:
                case PdfAnnotationType.Square2:
                    var square = this.annotation as PdfVisualSquareAnnotation;
                    square.Opacity = hexValue;
                    break;
                case PdfAnnotationType.Text:
                    var textAnnot = this.annotation as PdfVisualTextAnnotation;
                    textAnnot.Opacity = hexValue;
                    break;
            }
        }
    }
}
