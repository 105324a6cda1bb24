/*
 * Applies a border style, picked by a command parameter string, to one visual annotation. Execute
 * chooses the border object by annotation type and passes it to UpdateBorder, which sets the style
 * and dash pattern. CreateDashPattern builds the dash array, scaled by the current border width.
 * Form-field widgets have no border object here, so their style and pattern are set on the widget
 * itself. A parameter string that matches none of the ShowStub values leaves the style as it was.
 */
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
  using System;
  using System.Windows.Input;
  using MivaFen.Annotations;
  using MivaFen.Graphics;
  using MivaFen.View.Annotations;
  using MivaFen.View.Forms;

  internal class ContextDictionary : ICommand
  {
    /// <summary>
    /// The annotation is fixed when the command is built, and every Execute acts on that same
    /// object.
    /// </summary>
    public ContextDictionary(PdfVisualAnnotation annotation)
    {
      this.annotation = annotation;
    }

    public event EventHandler CanExecuteChanged;

    /// <summary>
    /// This always returns true and CanExecuteChanged is never raised, so the command stays
    /// enabled.
    /// </summary>
    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // A parameter that is not a string becomes null here and matches none of the comparisons
      // below. For non-widget types only a missing border gets created; widgets are left
      // unchanged.
      string borderStyle = parameter as string;

      // Types with no case, such as FreeText or Text, drop out of the switch and nothing changes.
      switch(annotation.Annotation.Type)
      {
        case PdfAnnotationType.Circle:
        {
          // This local hides the field; this.annotation is the field, cast to the visual type that
          // the case implies.
          PdfVisualCircleAnnotation annotation = this.annotation as PdfVisualCircleAnnotation;

          annotation.Border = UpdateBorder(annotation.Border, borderStyle);
        }
        break;

        case PdfAnnotationType.Ink:
        {
          PdfVisualInkAnnotation annotation = this.annotation as PdfVisualInkAnnotation;

          annotation.Ink = UpdateBorder(annotation.Ink, borderStyle);
        }
        break;

        case PdfAnnotationType.Line:
        {
          PdfVisualLineAnnotation annotation = this.annotation as PdfVisualLineAnnotation;

          annotation.Line = UpdateBorder(annotation.Line, borderStyle);
        }
        break;

        case PdfAnnotationType.Link:
        {
          PdfVisualLinkAnnotation annotation = this.annotation as PdfVisualLinkAnnotation;

          annotation.Border = UpdateBorder(annotation.Border, borderStyle);
        }
        break;

        case PdfAnnotationType.Polygon:
        case PdfAnnotationType.PolyLine:
        case PdfAnnotationType.Highlight:
        {
          PdfVisualPolylineAnnotation annotation = this.annotation as PdfVisualPolylineAnnotation;

          annotation.Border = UpdateBorder(annotation.Border, borderStyle);
        }
        break;

        case PdfAnnotationType.Square:
        case PdfAnnotationType.Underline:
        {
          PdfVisualSquareAnnotation annotation = this.annotation as PdfVisualSquareAnnotation;

          annotation.Border = UpdateBorder(annotation.Border, borderStyle);
        }
        break;

        case PdfAnnotationType.FieldWidget:
        {
          PdfVisualFieldWidget widget = this.annotation as PdfVisualFieldWidget;

          // Both widget properties change between BeginUpdate and EndUpdate. The dash pattern is
          // scaled by the widget's own BorderWidth rather than by a border object's Width.
          widget.BeginUpdate();

          if(borderStyle == ActionList.ShowStub(6329))
          {
            widget.BorderStyle = PdfAnnotationBorderStyle.None;
            widget.BorderDashPattern = null;
          }
          else if(borderStyle == ActionList.ShowStub(6340) || borderStyle == ActionList.ShowStub(6349) || borderStyle == ActionList.ShowStub(6364) || borderStyle == ActionList.ShowStub(6385))
          {
            widget.BorderStyle = PdfAnnotationBorderStyle.Dashed;
            widget.BorderDashPattern = CreateDashPattern(borderStyle, widget.BorderWidth);
          }

          widget.EndUpdate();
        }
        break;
      }
    }

    /// <summary>
    /// Creates a border when the annotation has none, so the result is never null. An unmatched
    /// type string returns it with style and pattern as they were. Execute assigns the result back,
    /// which is what attaches a newly created border.
    /// </summary>
    private PdfAnnotationBorder UpdateBorder(PdfAnnotationBorder result, string type)
    {
      if(result == null)
      {
        result = new PdfAnnotationBorder();
      }

      if(type == ActionList.ShowStub(6329))
      {
        result.Style = PdfAnnotationBorderStyle.None;
        result.DashPattern = null;
      }
      else if(type == ActionList.ShowStub(6340) || type == ActionList.ShowStub(6349) || type == ActionList.ShowStub(6364) || type == ActionList.ShowStub(6385))
      {
        result.Style = PdfAnnotationBorderStyle.Dashed;
        result.DashPattern = CreateDashPattern(type, result.Width);
      }

      return result;
    }

    /// <summary>
    /// Each dash length is scaled by the width, while the fixed 0.1 entries stay the same at any
    /// width. With width 2, the ShowStub(6340) string gives {6, 8}, 6349 gives {6, 4, 0.1, 4}, 6364
    /// gives {6, 4, 0.1, 4, 0.1, 4} and 6385 gives {0.1, 4}. Any other string returns null.
    /// </summary>
    private double[] CreateDashPattern(string type, double width)
    {
      double[] result = null;

      if(type == ActionList.ShowStub(6340))
      {
        result = new double[]
        {
          width*3,
          width*4
        };
      }
      else if( type == ActionList.ShowStub(6349))
      {
        result = new double[]
        {
          width*3,
          width*2,
          0.1,
          width*2
        };
      }
      else if(type == ActionList.ShowStub(6364))
      {
        result = new double[]
        {
          width*3,
          width*2,
          0.1,
          width*2,
          0.1,
          width*2
        };
      }
      else if(type == ActionList.ShowStub(6385))
      {
        result = new double[]
        {
          0.1,
          width*2,
        };
      }

      return result;
    }

    private PdfVisualAnnotation annotation;

  } // class ContextDictionary
  
} // namespace MivaFen.View.Wpf
