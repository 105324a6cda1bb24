/*
 * Sets the border width of one visual annotation from a numeric command parameter. Execute parses
 * the width and picks the border object by annotation type. UpdateBorder then writes only the
 * width into that object, keeping any style, dash pattern or color already there. Form-field
 * widgets take the width directly on the widget.
 */
using System.Windows.Controls;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
  using System;
  using System.Windows.Input;
  using MivaFen.Annotations;
  using MivaFen.Graphics;
  using MivaFen.View.Annotations;

  internal class EditorQueue : ICommand
  {
    public EditorQueue(PdfVisualAnnotation annotation)
    {
      this.annotation = annotation;
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // The parameter must be a string holding an integer, so "3" gives width 3. A non-string
      // parameter becomes null, and null or non-numeric text makes int.Parse throw before anything
      // changes.
      int borderWidth = int.Parse(parameter as string);

      // Types with no case here, including Link and FreeText, keep their width.
      switch(annotation.Annotation.Type)
      {
        case PdfAnnotationType.Circle:
        {
          PdfVisualCircleAnnotation annotation = this.annotation as PdfVisualCircleAnnotation;

          annotation.Border = UpdateBorder(annotation.Border, borderWidth);
        }
        break;

        case PdfAnnotationType.Ink:
        {
          PdfVisualInkAnnotation annotation = this.annotation as PdfVisualInkAnnotation;

          annotation.Ink = UpdateBorder(annotation.Ink, borderWidth);
        }
        break;

        case PdfAnnotationType.Line:
        {
          PdfVisualLineAnnotation annotation = this.annotation as PdfVisualLineAnnotation;

          annotation.Line = UpdateBorder(annotation.Line, borderWidth);
        }
        break;

        case PdfAnnotationType.Polygon:
        case PdfAnnotationType.PolyLine:
        case PdfAnnotationType.Highlight:
        {
          PdfVisualPolylineAnnotation annotation = this.annotation as PdfVisualPolylineAnnotation;

          annotation.Border = UpdateBorder(annotation.Border, borderWidth);
        }
        break;

        case PdfAnnotationType.Square:
        case PdfAnnotationType.Underline:
        {
          PdfVisualSquareAnnotation annotation = this.annotation as PdfVisualSquareAnnotation;

          annotation.Border = UpdateBorder(annotation.Border, borderWidth);
        }
        break;

        case PdfAnnotationType.FieldWidget:
        {
          // Widgets have no border object in this path, so the integer width goes straight to
          // BorderWidth.
          PdfVisualFieldWidget annotation = this.annotation as PdfVisualFieldWidget;

          annotation.BorderWidth = borderWidth;
        }
        break;
      }
    }

    /// <summary>
    /// A missing border is created, so the width always has somewhere to go. Execute assigns the
    /// result back, which attaches a newly created border. Only Width is written here.
    /// </summary>
    private PdfAnnotationBorder UpdateBorder(PdfAnnotationBorder result, double borderWidth)
    {
      if(result == null)
      {
        result = new PdfAnnotationBorder();
      }

      result.Width = borderWidth;

      return result;
    }

    private PdfVisualAnnotation annotation;

  } // class EditorQueue
  
} // namespace MivaFen.View.Wpf
