/*
 * A WPF command that sets the opacity of the wrapped visual annotation from a string command
 * parameter. Execute parses the parameter with the invariant culture, so "0.5" reads as one half
 * on any locale. It then uses the underlying annotation's type to pick the concrete visual class
 * to cast to before setting Opacity.
 */
namespace MivaFen.View.Wpf
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Input;
    using MivaFen.Annotations;
    using MivaFen.View;
    using MivaFen.View.Annotations;

    internal class ConfigStream : ICommand
    {
        private PdfVisualAnnotation annotation;
        public ConfigStream(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        #region ICommand Members

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Parsing throws if the parameter is null or not a number, and no range check is done
            // here, so the parsed value goes straight to the annotation.
            var opacity = double.Parse(parameter as string, CultureInfo.InvariantCulture);

            // Annotation types not listed here fall through and leave the opacity unchanged.
            switch (annotation.Annotation.Type)
            {
                case PdfAnnotationType.Circle:
                    (annotation as Annotations.PdfVisualCircleAnnotation).Opacity = opacity;
                    break;
                case PdfAnnotationType.FileAttachment:
                    (annotation as Annotations.PdfVisualFileAttachmentAnnotation).Opacity = opacity;
                    break;
                case PdfAnnotationType.Ink:
                    (annotation as Annotations.PdfVisualInkAnnotation).Opacity = opacity;
                    break;
                case PdfAnnotationType.Line:
                    (annotation as Annotations.PdfVisualLineAnnotation).Opacity = opacity;
                    break;
                // Polygon, polyline and highlight annotations all share the polyline visual class,
                // so the three labels share one cast.
                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.PolyLine:
                case PdfAnnotationType.Highlight:
                    (annotation as Annotations.PdfVisualPolylineAnnotation).Opacity = opacity;
                    break;
                case PdfAnnotationType.RubberStamp:
                    (annotation as Annotations.PdfVisualRubberStampAnnotation).Opacity = opacity;
                    break;
                // Square and underline annotations are both handled through the square visual
                // class.
                case PdfAnnotationType.Square:
                case PdfAnnotationType.Underline:
                    (annotation as Annotations.PdfVisualSquareAnnotation).Opacity = opacity;
                    break;
                case PdfAnnotationType.Text:
                    (annotation as PdfVisualTextAnnotation).Opacity = opacity;
                    break;
            }
        }
        #endregion
    }
}
