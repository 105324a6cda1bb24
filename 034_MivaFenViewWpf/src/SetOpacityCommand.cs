/*
 * Parses an opacity value from the string parameter and applies it to the annotation. It casts to
 * the visual class that matches the annotation type, and types not listed are left unchanged.
 */
using System.Windows.Input;
using System.Globalization;

using MivaFen.View.Annotations;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
	internal class SetOpacityCommand : ICommand
	{
		PdfVisualAnnotation annotation;

        public SetOpacityCommand(PdfVisualAnnotation annotation)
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
			// Parsed with the invariant culture, so "0.5" reads as one half whatever the user's
			// locale. A non-numeric string makes double.Parse throw.
			double result = double.Parse(parameter as string, CultureInfo.InvariantCulture);

			switch (annotation.Annotation.Type)
			{
				case PdfAnnotationType.Circle:
					(annotation as PdfVisualCircleAnnotation).Opacity = result;
					break;
				case PdfAnnotationType.FileAttachment:
					(annotation as PdfVisualFileAttachmentAnnotation).Opacity = result;
					break;
				case PdfAnnotationType.Ink:
					(annotation as PdfVisualInkAnnotation).Opacity = result;
					break;
				case PdfAnnotationType.Line:
					(annotation as PdfVisualLineAnnotation).Opacity = result;
					break;
				// Polygon, polyline and cloud polygon annotations are all set through the polyline
				// visual class. Square and cloud square both go through the square class.
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.CloudPolygon:
					(annotation as PdfVisualPolylineAnnotation).Opacity = result;
					break;
				case PdfAnnotationType.RubberStamp:
					(annotation as PdfVisualRubberStampAnnotation).Opacity = result;
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.CloudSquare:
					(annotation as PdfVisualSquareAnnotation).Opacity = result;
					break;
				case PdfAnnotationType.Text:
					(annotation as PdfVisualTextAnnotation).Opacity = result;
					break;
				default:
					break;
			}
		}

		#endregion
	}
}
