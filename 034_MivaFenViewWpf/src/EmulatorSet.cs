/*
 * Command that recolors one aspect of an annotation from a parameter of the form "Aspect;Color",
 * where Aspect is FillColor, BorderColor or FontColor. Execute parses the color, then routes to a
 * setter that switches on the underlying annotation's Type. Each setter casts the visual wrapper
 * to the class that owns the matching property. Annotation types a setter does not list are left
 * unchanged, and an unknown aspect does nothing once the color has been parsed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.Annotations;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.View;
using MivaFen.View.Annotations;
using MivaFen.View.Content;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
	class EmulatorSet : ICommand
	{
		PdfVisualAnnotation _annotation;

		public event EventHandler CanExecuteChanged;

		public EmulatorSet(PdfVisualAnnotation annotation)
		{
			this._annotation = annotation;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// The color text is anything WPF's ColorConverter accepts, e.g. "FillColor;#FF0000"
			// gives R=255, G=0, B=0. The alpha channel is not carried into the PDF color.
			string[] parameters = (parameter as string).Split(';');
			Color color = (Color)ColorConverter.ConvertFromString(parameters[1]);
			PdfRgbColor rpdfColor = new PdfRgbColor(color.R, color.G, color.B);

			switch (parameters[0])
			{
				case "FillColor":
					SetFillColor(rpdfColor);
					break;
				case "BorderColor":
					SetBorderColor(rpdfColor);
					break;
				case "FontColor":
					SetFontColor(rpdfColor);
					break;
			}
		}

		/// <summary>
		/// Only FreeText annotations have a text color here; every other type ignores FontColor.
		/// </summary>
		private void SetFontColor(PdfRgbColor color)
		{
			switch (_annotation.Annotation.Type)
			{
				case PdfAnnotationType.FreeText:
					((PdfVisualFreeTextAnnotation)_annotation).TextColor = color;
					break;
			}
		}

		/// <summary>
		/// Several annotation types share one visual class: Polygon, Polyline and Highlight are
		/// handled as polyline annotations, and Square and Squiggly as square annotations. Text and
		/// file attachment icons take OutlineColor, and widgets take BorderColor.
		/// </summary>
		private void SetBorderColor(PdfRgbColor color)
		{
			switch (_annotation.Annotation.Type)
			{
				case PdfAnnotationType.Circle:
					PdfVisualCircleAnnotation circle = (PdfVisualCircleAnnotation)_annotation;
					circle.Border = ApplyBorderColor(circle.Border, color);
					break;
				case PdfAnnotationType.FileAttachment:
					((PdfVisualFileAttachmentAnnotation)_annotation).OutlineColor = color;
					break;
				case PdfAnnotationType.Ink:
					PdfVisualInkAnnotation ink = (PdfVisualInkAnnotation)_annotation;
					ink.Ink = ApplyBorderColor(ink.Ink, color);
					break;
				case PdfAnnotationType.Line:
					PdfVisualLineAnnotation line = (PdfVisualLineAnnotation)_annotation;
					line.Line = ApplyBorderColor(line.Line, color);
					break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.Highlight:
					PdfVisualPolylineAnnotation polyline = (PdfVisualPolylineAnnotation)_annotation;
					polyline.Border = ApplyBorderColor(polyline.Border, color);
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.Squiggly:
					PdfVisualSquareAnnotation square = (PdfVisualSquareAnnotation)_annotation;
					square.Border = ApplyBorderColor(square.Border, color);
					break;
				case PdfAnnotationType.Text:
					((PdfVisualTextAnnotation)_annotation).OutlineColor = color;
					break;
				case PdfAnnotationType.Widget:
					((PdfVisualFieldWidget)_annotation).BorderColor = color;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Fill maps to InteriorColor for shape, line and icon annotations and to BackgroundColor
		/// for form widgets. Ink is not listed, so a fill request on an ink annotation has no
		/// effect.
		/// </summary>
		private void SetFillColor(PdfRgbColor color)
		{
			switch (_annotation.Annotation.Type)
			{
				case PdfAnnotationType.Circle:
					((PdfVisualCircleAnnotation)_annotation).InteriorColor = color;
					break;
				case PdfAnnotationType.FileAttachment:
					((PdfVisualFileAttachmentAnnotation)_annotation).InteriorColor = color;
					break;
				case PdfAnnotationType.Line:
					((PdfVisualLineAnnotation)_annotation).InteriorColor = color;
					break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.Highlight:
					((PdfVisualPolylineAnnotation)_annotation).InteriorColor = color;
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.Squiggly:
					((PdfVisualSquareAnnotation)_annotation).InteriorColor = color;
					break;
				case PdfAnnotationType.Text:
					((PdfVisualTextAnnotation)_annotation).InteriorColor = color;
					break;
				case PdfAnnotationType.Widget:
					((PdfVisualFieldWidget)_annotation).BackgroundColor = color;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Creates a border when the annotation has none, sets its color and returns it. Callers
		/// assign the result back, so a newly created border ends up on the annotation.
		/// </summary>
		private PdfAnnotationBorder ApplyBorderColor(PdfAnnotationBorder line, PdfColor color)
		{
			if (line == null)
			{
				line = new PdfAnnotationBorder();
			}
			line.Color = color;
			return line;
		}
	}
}
