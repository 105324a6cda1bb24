/*
 * Command that parses its parameter as an opacity and applies it to the bound annotation, choosing
 * the visual class by the annotation's type.
 */
using System;
using System.Windows.Input;
using System.Globalization;

namespace MivaFen.View.Wpf
{
    internal class MemoryProvider : ICommand
    {
        private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
        public MemoryProvider(global::MivaFen.View.Annotations.PdfVisualAnnotation annotationArg)
        {
            annotation = annotationArg;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Parsing uses the invariant culture, so a parameter such as "0.5" reads as one half
            // whatever the user's locale is.
            double opacity = double.Parse(parameter as string, CultureInfo.InvariantCulture);

            // Each annotation type maps to the visual class whose Opacity is set. Polygon,
            // polyline and advanced polygon share the polyline class, square and advanced text box
            // share the square class, and a type without a case leaves the annotation unchanged.
            switch (annotation.Annotation.Type)
            {
                // Each cast relies on the reported type, so the annotation is expected to be the
                // visual class that matches it.
                case global::MivaFen.Annotations.PdfAnnotationType.Circle:
                    (annotation as global::MivaFen.View.Annotations.PdfVisualCircleAnnotation).Opacity = opacity;
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.FileAttachment:
                    (annotation as global::MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation).Opacity = opacity;
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.Ink:
                    (annotation as global::MivaFen.View.Annotations.PdfVisualInkAnnotation).Opacity = opacity;
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.Line:
                    (annotation as global::MivaFen.View.Annotations.PdfVisualLineAnnotation).Opacity = opacity;
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.Polygon:
                case global::MivaFen.Annotations.PdfAnnotationType.Polyline:
                case global::MivaFen.Annotations.PdfAnnotationType.Pdf20AdvancedPolygon:
                    (annotation as global::MivaFen.View.Annotations.PdfVisualPolylineAnnotation).Opacity = opacity;
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.RubberStamp:
                    (annotation as global::MivaFen.View.Annotations.PdfVisualRubberStampAnnotation).Opacity = opacity;
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.Square:
                case global::MivaFen.Annotations.PdfAnnotationType.Pdf20AdvancedTextBox:
                    (annotation as global::MivaFen.View.Annotations.PdfVisualSquareAnnotation).Opacity = opacity;
                    break;
                case global::MivaFen.Annotations.PdfAnnotationType.Text:
                    (annotation as global::MivaFen.View.Annotations.PdfVisualTextAnnotation).Opacity = opacity;
                    break;
            }
        }

        #endregion
    }
}
