/*
 * Applies a color chosen in the UI to one visual annotation. Execute splits its string parameter
 * into a command name and a color, then turns the color into a PDF RGB color. It compares the
 * command name with three configured parameter values to choose between the fill, outline and text
 * color groups. Within that group, the annotation's PDF type decides which property of the visual
 * class receives the color, and types with no case there are left unchanged.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace MivaFen.View.Wpf.Commands
{
    internal class SetColorCommand : ICommand
    {
        public SetColorCommand(PdfVisualAnnotation annotation)
        {
            _annotation = annotation;
        }

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// The parameter must hold a command name, a semicolon and a color string that the WPF
			// ColorConverter accepts, such as a named color or a hex value. Without a semicolon,
			// reading s[1] throws, and an unknown color string makes the converter throw.
			string[] s = ((string)parameter).Split(new char[] { ';' });
			Color c = (Color)ColorConverter.ConvertFromString(s[1]);
			// Only the red, green and blue bytes are carried over, so any alpha in the color
			// string is dropped.
			PdfRgbColor pdfc = new PdfRgbColor(c.R, c.G, c.B);

			string command = s[0];
			// The first group sets the inside color, except that form field widgets take it as
			// their background color.
			if (command == ConfigStub.GetParam(8687))
			{
				// Each case casts with as and relies on the visual object's class matching its
				// Annotation.Type.
				switch (_annotation.Annotation.Type)
				{
					case PdfAnnotationType.Circle:
						PdfVisualCircleAnnotation circleAnnotation = _annotation as PdfVisualCircleAnnotation;
						circleAnnotation.InteriorColor = pdfc;
						break;
					case PdfAnnotationType.FileAttachment:
						PdfVisualFileAttachmentAnnotation fileAnnotation = _annotation as PdfVisualFileAttachmentAnnotation;
						fileAnnotation.InteriorColor = pdfc;
						break;
					case PdfAnnotationType.Line:
						PdfVisualLineAnnotation lineAnnotation = _annotation as PdfVisualLineAnnotation;
						lineAnnotation.InteriorColor = pdfc;
						break;
					case PdfAnnotationType.CloudPolygon:
					case PdfAnnotationType.Polygon:
					case PdfAnnotationType.Polyline:
						PdfVisualPolylineAnnotation polylineAnnotation = _annotation as PdfVisualPolylineAnnotation;
						polylineAnnotation.InteriorColor = pdfc;
						break;
					case PdfAnnotationType.Square:
					case PdfAnnotationType.CloudSquare:
						PdfVisualSquareAnnotation squareAnnotation = _annotation as PdfVisualSquareAnnotation;
						squareAnnotation.InteriorColor = pdfc;
						break;
					case PdfAnnotationType.Text:
						PdfVisualTextAnnotation textAnnotation = _annotation as PdfVisualTextAnnotation;
						textAnnotation.InteriorColor = pdfc;
						break;
					case PdfAnnotationType.Widget:
						PdfVisualFieldWidget fieldWidget = _annotation as PdfVisualFieldWidget;
						fieldWidget.BackgroundColor = pdfc;
						break;
				}
			}
			else if (command == ConfigStub.GetParam(8696))
			{
				switch (_annotation.Annotation.Type)
				{
					case PdfAnnotationType.Circle:
						PdfVisualCircleAnnotation circleAnnotation = _annotation as PdfVisualCircleAnnotation;
						circleAnnotation.Border = UpdateBorderColor(circleAnnotation.Border, pdfc);
						break;
					case PdfAnnotationType.FileAttachment:
						PdfVisualFileAttachmentAnnotation fileAnnotation = _annotation as PdfVisualFileAttachmentAnnotation;
						fileAnnotation.OutlineColor = pdfc;
						break;
					case PdfAnnotationType.Ink:
						PdfVisualInkAnnotation inkAnnotation = _annotation as PdfVisualInkAnnotation;
						// Ink and Line are border objects as well, so they go through the same
						// helper as Border.
						inkAnnotation.Ink = UpdateBorderColor(inkAnnotation.Ink, pdfc);
						break;
					case PdfAnnotationType.Line:
						PdfVisualLineAnnotation lineAnnotation = _annotation as PdfVisualLineAnnotation;
						lineAnnotation.Line = UpdateBorderColor(lineAnnotation.Line, pdfc);
						break;
					case PdfAnnotationType.CloudPolygon:
					case PdfAnnotationType.Polygon:
					case PdfAnnotationType.Polyline:
						PdfVisualPolylineAnnotation polylineAnnotation = _annotation as PdfVisualPolylineAnnotation;
						polylineAnnotation.Border = UpdateBorderColor(polylineAnnotation.Border, pdfc);
						break;
					case PdfAnnotationType.Square:
					case PdfAnnotationType.CloudSquare:
						PdfVisualSquareAnnotation squareAnnotation = _annotation as PdfVisualSquareAnnotation;
						squareAnnotation.Border = UpdateBorderColor(squareAnnotation.Border, pdfc);
						break;
					case PdfAnnotationType.Text:
						PdfVisualTextAnnotation textAnnotation = _annotation as PdfVisualTextAnnotation;
						textAnnotation.OutlineColor = pdfc;
						break;
					case PdfAnnotationType.Widget:
						PdfVisualFieldWidget fieldWidget = _annotation as PdfVisualFieldWidget;
						fieldWidget.BorderColor = pdfc;
						break;
				}
			}
			else if (command == ConfigStub.GetParam(8711))
			{
				switch (_annotation.Annotation.Type)
				{
					case PdfAnnotationType.FreeText:
						PdfVisualFreeTextAnnotation freeTextAnnotation = _annotation as PdfVisualFreeTextAnnotation;
						freeTextAnnotation.TextColor = pdfc;
						break;
				}
			}
        }

        /// <summary>
        /// Returns the same border with its color replaced, or a newly constructed border carrying
        /// the color when none was set. Callers assign the result back so that a newly created
        /// border gets attached to the annotation.
        /// </summary>
        private PdfAnnotationBorder UpdateBorderColor(PdfAnnotationBorder pdfAnnotationBorder, PdfColor pdfColor)
        {
            if (pdfAnnotationBorder == null)
            {
                pdfAnnotationBorder = new PdfAnnotationBorder();
            }

            pdfAnnotationBorder.Color = pdfColor;
            return pdfAnnotationBorder;
        }

        private PdfVisualAnnotation _annotation;
    }
}
