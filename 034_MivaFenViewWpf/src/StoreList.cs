/*
 * Command that applies a border style name, given as the parameter, to one visual annotation. It
 * switches on the annotation's type, casts to the matching visual class and rewrites its
 * border-like property through ApplyBorderStyle; Ink and Line annotations use their Ink and Line
 * properties. Widgets get BorderStyle and BorderDashPattern set directly. Dashed, Dotted,
 * Underline and Hyphen all become a dashed style with a pattern from CreateDashPattern, and None
 * becomes solid with no pattern. Annotation types not listed are left untouched.
 */
using System;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
	internal class StoreList : ICommand
	{
		private MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation;

		public event EventHandler CanExecuteChanged;

		public StoreList(MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation)
		{
			this.visualAnnotation = visualAnnotation;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// A non-string parameter becomes null, which matches no style name, so borders keep
			// their style; only a missing border gets created.
			string borderStyle = parameter as string;
			switch (visualAnnotation.Annotation.Type)
			{
			case PdfAnnotationType.Circle:
			{
				MivaFen.View.Annotations.PdfVisualCircleAnnotation pdfVisualCircleAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualCircleAnnotation;
				// The result is assigned back because ApplyBorderStyle creates a new border object
				// when none exists.
				pdfVisualCircleAnnotation.Border = ApplyBorderStyle(pdfVisualCircleAnnotation.Border, borderStyle);
				break;
			}
			case PdfAnnotationType.Ink:
			{
				MivaFen.View.Annotations.PdfVisualInkAnnotation pdfVisualInkAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualInkAnnotation;
				pdfVisualInkAnnotation.Ink = ApplyBorderStyle(pdfVisualInkAnnotation.Ink, borderStyle);
				break;
			}
			case PdfAnnotationType.Line:
			{
				MivaFen.View.Annotations.PdfVisualLineAnnotation pdfVisualLineAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualLineAnnotation;
				pdfVisualLineAnnotation.Line = ApplyBorderStyle(pdfVisualLineAnnotation.Line, borderStyle);
				break;
			}
			case PdfAnnotationType.Link:
			{
				MivaFen.View.Annotations.PdfVisualLinkAnnotation pdfVisualLinkAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualLinkAnnotation;
				pdfVisualLinkAnnotation.Border = ApplyBorderStyle(pdfVisualLinkAnnotation.Border, borderStyle);
				break;
			}
			case PdfAnnotationType.Polyline:
			case PdfAnnotationType.Polygon:
			case PdfAnnotationType.CloudPolygon:
			{
				MivaFen.View.Annotations.PdfVisualPolylineAnnotation pdfVisualPolylineAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualPolylineAnnotation;
				pdfVisualPolylineAnnotation.Border = ApplyBorderStyle(pdfVisualPolylineAnnotation.Border, borderStyle);
				break;
			}
			case PdfAnnotationType.Square:
			case PdfAnnotationType.CloudSquare:
			{
				MivaFen.View.Annotations.PdfVisualSquareAnnotation pdfVisualSquareAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualSquareAnnotation;
				pdfVisualSquareAnnotation.Border = ApplyBorderStyle(pdfVisualSquareAnnotation.Border, borderStyle);
				break;
			}
			// Widgets hold style and dash pattern as separate properties, so both are set directly
			// between BeginUpdate and EndUpdate, with the pattern scaled by the widget's
			// BorderWidth.
			case PdfAnnotationType.Widget:
			{
				PdfVisualFieldWidget pdfVisualFieldWidget = visualAnnotation as PdfVisualFieldWidget;
				pdfVisualFieldWidget.BeginUpdate();
				switch (borderStyle)
				{
				case "None":
					pdfVisualFieldWidget.BorderStyle = PdfAnnotationBorderStyle.Solid;
					pdfVisualFieldWidget.BorderDashPattern = null;
					break;
				case "Dashed":
				case "Dotted":
				case "Underline":
				case "Hyphen":
					pdfVisualFieldWidget.BorderStyle = PdfAnnotationBorderStyle.Dashed;
					pdfVisualFieldWidget.BorderDashPattern = CreateDashPattern(borderStyle, pdfVisualFieldWidget.BorderWidth);
					break;
				}
				pdfVisualFieldWidget.EndUpdate();
				break;
			}
			}
		}

		/// <summary>
		/// An unknown style name returns the border unchanged, or a new default border if it was
		/// null.
		/// </summary>
		private PdfAnnotationBorder ApplyBorderStyle(PdfAnnotationBorder border, string borderStyle)
		{
			if (border == null)
			{
				border = new PdfAnnotationBorder();
			}
			switch (borderStyle)
			{
			case "None":
				border.Style = PdfAnnotationBorderStyle.Solid;
				border.DashPattern = null;
				break;
			case "Dashed":
			case "Dotted":
			case "Underline":
			case "Hyphen":
				border.Style = PdfAnnotationBorderStyle.Dashed;
				border.DashPattern = CreateDashPattern(borderStyle, border.Width);
				break;
			}
			return border;
		}

		/// <summary>
		/// Pattern lengths scale with the border width, apart from the fixed 0.1 entries. For width
		/// 2, Dashed gives {6, 8}, Dotted gives {6, 4, 0.1, 4}, Hyphen gives {6, 4, 0.1, 4, 0.1, 4}
		/// and Underline gives {0.1, 4}; any other name gives null.
		/// </summary>
		private double[] CreateDashPattern(string borderStyle, double width)
		{
			double[] result = null;
			switch (borderStyle)
			{
			case "Dashed":
				result = new double[2]
				{
					width * 3.0,
					width * 4.0
				};
				break;
			case "Dotted":
				result = new double[4]
				{
					width * 3.0,
					width * 2.0,
					0.1,
					width * 2.0
				};
				break;
			case "Hyphen":
				result = new double[6]
				{
					width * 3.0,
					width * 2.0,
					0.1,
					width * 2.0,
					0.1,
					width * 2.0
				};
				break;
			case "Underline":
				result = new double[2]
				{
					0.1,
					width * 2.0
				};
				break;
			}
			return result;
		}
	}
}
