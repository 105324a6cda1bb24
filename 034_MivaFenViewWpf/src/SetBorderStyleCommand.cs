/*
 * Applies a border style, chosen by the command parameter, to one annotation. Execute reads the
 * parameter as a style identifier and picks the property that holds the stroke by annotation type:
 * Border for circle, link, polygon, polyline and square types, Ink for ink, Line for line, and
 * BorderStyle plus BorderDashPattern for form-field widgets. UpdateBorderStyle and GetDashPattern
 * test the same five identifiers. One of them means solid with no dash pattern, and the other four
 * mean dashed with a pattern scaled by the current width. Annotation types not listed are left as
 * they are.
 */
using System;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
  internal class SetBorderStyleCommand: ICommand
  {
    private PdfVisualAnnotation mAnnotation;

    public SetBorderStyleCommand(PdfVisualAnnotation annotation) { this.mAnnotation = annotation; }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // The as cast gives null for a non-string parameter instead of throwing.
      string strategyId = parameter as string;

      switch (this.mAnnotation.Annotation.Type)
      {
        case PdfAnnotationType.Circle:
          PdfVisualCircleAnnotation circle = this.mAnnotation as PdfVisualCircleAnnotation;
          circle.Border = UpdateBorderStyle(circle.Border, strategyId);
          break;
        case PdfAnnotationType.Ink:
          PdfVisualInkAnnotation ink = this.mAnnotation as PdfVisualInkAnnotation;
          ink.Ink = UpdateBorderStyle(ink.Ink, strategyId);
          break;
        case PdfAnnotationType.Line:
          PdfVisualLineAnnotation line = this.mAnnotation as PdfVisualLineAnnotation;
          line.Line = UpdateBorderStyle(line.Line, strategyId);
          break;
        case PdfAnnotationType.Link:
          PdfVisualLinkAnnotation link = this.mAnnotation as PdfVisualLinkAnnotation;
          link.Border = UpdateBorderStyle(link.Border, strategyId);
          break;
        case PdfAnnotationType.Polygon:
        case PdfAnnotationType.Polyline:
        case PdfAnnotationType.CloudPolygon:
          PdfVisualPolylineAnnotation polyline = this.mAnnotation as PdfVisualPolylineAnnotation;
          polyline.Border = UpdateBorderStyle(polyline.Border, strategyId);
          break;
        case PdfAnnotationType.Square:
        case PdfAnnotationType.CloudSquare:
          PdfVisualSquareAnnotation square = this.mAnnotation as PdfVisualSquareAnnotation;
          square.Border = UpdateBorderStyle(square.Border, strategyId);
          break;
        case PdfAnnotationType.Widget:
          PdfVisualFieldWidget widget = this.mAnnotation as PdfVisualFieldWidget;
          // The widget's style and dash pattern are set between BeginUpdate and EndUpdate. The
          // pair is called even when the identifier matches neither branch.
          widget.BeginUpdate();
          if (strategyId == DockingPaneScope.BatchBuildMethod(6990))
          {
            widget.BorderStyle = PdfAnnotationBorderStyle.Solid;
            widget.BorderDashPattern = null;
          }
          else if (strategyId == DockingPaneScope.BatchBuildMethod(7001) || strategyId == DockingPaneScope.BatchBuildMethod(7010) || strategyId == DockingPaneScope.BatchBuildMethod(7025) || strategyId == DockingPaneScope.BatchBuildMethod(7046))
          {
            widget.BorderStyle = PdfAnnotationBorderStyle.Dashed;
            // The pattern is scaled by the widget's current BorderWidth. SetBorderWidthCommand
            // does not touch the pattern, so a later width change leaves the old dash lengths in
            // place.
            widget.BorderDashPattern = GetDashPattern(strategyId, widget.BorderWidth);
          }
          widget.EndUpdate();
          break;
      }
    }

    /// <summary>
    /// A null border is replaced by a new PdfAnnotationBorder before it is changed, which is why
    /// every caller assigns the result back. An identifier outside the five known ones changes
    /// nothing, but a null border still comes back as a new default one.
    /// </summary>
    private PdfAnnotationBorder UpdateBorderStyle(PdfAnnotationBorder border, string styleId)
    {
      border = border ?? new PdfAnnotationBorder();
      if(styleId == DockingPaneScope.BatchBuildMethod(6990))
      {
        border.Style = PdfAnnotationBorderStyle.Solid;
        // Clearing the pattern keeps dash lengths from an earlier dashed choice from staying on a
        // solid border.
        border.DashPattern = null;
      }
      else if (styleId == DockingPaneScope.BatchBuildMethod(7001) || styleId == DockingPaneScope.BatchBuildMethod(7010) || styleId == DockingPaneScope.BatchBuildMethod(7025) || styleId == DockingPaneScope.BatchBuildMethod(7046))
      {
        border.Style = PdfAnnotationBorderStyle.Dashed;
        border.DashPattern = GetDashPattern(styleId, border.Width);
      }
      return border;
    }

    /// <summary>
    /// Returns an array of alternating dash and gap lengths, most of them proportional to width.
    /// With width 2, the first identifier gives {6, 8} and the second gives {6, 4, 0.1, 4}. The
    /// fixed 0.1 entries stay the same at any width, and a width of 0 makes every scaled entry 0.
    /// An unknown identifier returns null.
    /// </summary>
    private double[] GetDashPattern(string styleId, double width)
    {
      double[] dashPattern = null;

      if (styleId == DockingPaneScope.BatchBuildMethod(7001)) dashPattern = new double[] { width * 3, width * 4 }; // dashed
      else if (styleId == DockingPaneScope.BatchBuildMethod(7010)) dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2 }; // dash dot
      else if (styleId == DockingPaneScope.BatchBuildMethod(7025)) dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2, 0.1, width * 2 }; // dash dot dot
      else if (styleId == DockingPaneScope.BatchBuildMethod(7046)) dashPattern = new double[] { 0.1, width * 2 }; // dotted
      
      return dashPattern;
    }
  }
}
