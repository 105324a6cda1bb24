/*
 * Command that parses the parameter as an invariant-culture number and writes it to the Opacity of
 * the annotation. The annotation's type chooses which visual class it is cast to.
 */
using System;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using System.Globalization;

namespace MivaFen.View.Wpf
{
	internal class LineQueue : ICommand
	{
		private PdfVisualAnnotation _annotation;

		public LineQueue(PdfVisualAnnotation annotation)
			{
			_annotation = annotation;
			}

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
			{
			return true;
			}

        public void Execute(object parameter)
			{
			// Example: "0.5" parses to 0.5 even where the local culture uses a comma decimal
			// separator; no range is enforced here.
			double opacity = double.Parse((string)parameter, CultureInfo.InvariantCulture);

			// The cast must match the annotation's real visual class, or it throws
			// InvalidCastException.
			switch (this._annotation.Annotation.Type)
				{
				case PdfAnnotationType.FileAttachment:
					{
					((PdfVisualFileAttachmentAnnotation)this._annotation).Opacity = opacity;
					}
					break;
				case PdfAnnotationType.Text:
					{
					((PdfVisualTextAnnotation)this._annotation).Opacity = opacity;
					}
					break;
				case PdfAnnotationType.Circle:
					{
					((PdfVisualCircleAnnotation)this._annotation).Opacity = opacity;
					}
					break;
				// Plain and straight squares share PdfVisualSquareAnnotation.
				case PdfAnnotationType.Square:
				case PdfAnnotationType.StraightSquare:
					{
					((PdfVisualSquareAnnotation)this._annotation).Opacity = opacity;
					}
					break;
				case PdfAnnotationType.Ink:
					{
					((PdfVisualInkAnnotation)this._annotation).Opacity = opacity;
					}
					break;
				case PdfAnnotationType.Line:
					{
					((PdfVisualLineAnnotation)this._annotation).Opacity = opacity;
					}
					break;
				case PdfAnnotationType.RubberStamp:
					{
					((PdfVisualRubberStampAnnotation)this._annotation).Opacity = opacity;
					}
					break;
				// Polygon, Polyline and StraightPolygon all share PdfVisualPolylineAnnotation.
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
                case PdfAnnotationType.StraightPolygon:
					{
					((PdfVisualPolylineAnnotation)this._annotation).Opacity = opacity;
					}
					// Any annotation type not listed keeps its opacity unchanged.
					break;
				}
			}

		#endregion
		}
	}
