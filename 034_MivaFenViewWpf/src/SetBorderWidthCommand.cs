/*
 * Sets the stroke width of one annotation from the command parameter. Execute parses the parameter
 * as an integer and routes it by annotation type: to the Border, Ink or Line property, or to
 * BorderWidth on a form-field widget. UpdateBorderWidth creates a default border when none exists
 * and changes only its Width. Link annotations and unlisted types are left unchanged, and an
 * existing dash pattern keeps the lengths computed from the old width.
 */
using System;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
  internal class SetBorderWidthCommand: ICommand
  {
    private PdfVisualAnnotation mAnnotation;

    public SetBorderWidthCommand(PdfVisualAnnotation annotation) { this.mAnnotation = annotation; }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // int.Parse needs an integer string such as "3". A null or non-string parameter throws
      // ArgumentNullException, and text such as "1.5" throws FormatException.
      int borderWidth = int.Parse(parameter as string);

      switch (this.mAnnotation.Annotation.Type)
      {
        case PdfAnnotationType.Circle:
          PdfVisualCircleAnnotation circle = this.mAnnotation as PdfVisualCircleAnnotation;
          circle.Border = UpdateBorderWidth(circle.Border, borderWidth);
          break;
        case PdfAnnotationType.Ink:
          PdfVisualInkAnnotation ink = this.mAnnotation as PdfVisualInkAnnotation;
          ink.Ink = UpdateBorderWidth(ink.Ink, borderWidth);
          break;
        case PdfAnnotationType.Line:
          PdfVisualLineAnnotation line = this.mAnnotation as PdfVisualLineAnnotation;
          line.Line = UpdateBorderWidth(line.Line, borderWidth);
          break;
        case PdfAnnotationType.Polygon:
        case PdfAnnotationType.Polyline:
        case PdfAnnotationType.CloudPolygon:
          PdfVisualPolylineAnnotation polyline = this.mAnnotation as PdfVisualPolylineAnnotation;
          polyline.Border = UpdateBorderWidth(polyline.Border, borderWidth);
          break;
        case PdfAnnotationType.Square:
        case PdfAnnotationType.CloudSquare:
          PdfVisualSquareAnnotation square = this.mAnnotation as PdfVisualSquareAnnotation;
          square.Border = UpdateBorderWidth(square.Border, borderWidth);
          break;
        case PdfAnnotationType.Widget:
          PdfVisualFieldWidget widget = this.mAnnotation as PdfVisualFieldWidget;
          widget.BorderWidth = borderWidth;
          break;
      }
    }

    /// <summary>
    /// The int width widens to double here. Callers assign the returned object back because a new
    /// border may have been created.
    /// </summary>
    private PdfAnnotationBorder UpdateBorderWidth(PdfAnnotationBorder border, double width)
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
