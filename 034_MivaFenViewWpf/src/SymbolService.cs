/*
 * Command that sets an annotation's opacity from a numeric string parameter. It dispatches on the
 * underlying annotation's Type to the visual class that carries the Opacity property.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	class SymbolService : ICommand
	{
		PdfVisualAnnotation _annotation;
		public event EventHandler CanExecuteChanged;

		public SymbolService(PdfVisualAnnotation annotation)
		{
			this._annotation = annotation;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Parsing uses the invariant culture, so "0.5" yields 0.5 even where the current
			// culture writes decimals with a comma. The value is assigned as parsed, with no
			// clamping to a range.
			double param = double.Parse(parameter as string, CultureInfo.InvariantCulture);
			// Polygon, Polyline and Highlight share the polyline class, and Square and Squiggly
			// share the square class. Types not listed, such as FreeText or Widget, keep their
			// opacity.
			switch (_annotation.Annotation.Type)
			{
				case PdfAnnotationType.Circle:
					(_annotation as PdfVisualCircleAnnotation).Opacity = param;
					break;
				case PdfAnnotationType.FileAttachment:
					(_annotation as PdfVisualFileAttachmentAnnotation).Opacity = param;
					break;
				case PdfAnnotationType.Ink:
					(_annotation as PdfVisualInkAnnotation).Opacity = param;
					break;
				case PdfAnnotationType.Line:
					(_annotation as PdfVisualLineAnnotation).Opacity = param;
					break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.Highlight:
					(_annotation as PdfVisualPolylineAnnotation).Opacity = param;
					break;
				case PdfAnnotationType.RubberStamp:
					(_annotation as PdfVisualRubberStampAnnotation).Opacity = param;
					break;
				case PdfAnnotationType.Text:
					(_annotation as PdfVisualTextAnnotation).Opacity = param;
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.Squiggly:
					(_annotation as PdfVisualSquareAnnotation).Opacity = param;
					break;
				default:
					break;
			}
		}
	}
}
