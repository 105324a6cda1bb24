/*
 * Applies a color chosen in the context menu to one annotation. The parameter holds a target
 * identifier and a color, separated by a semicolon. WPF's ColorConverter parses the color part,
 * and its red, green and blue bytes become a PdfRgbColor. The identifier selects one of three
 * branches. The first sets interior colors, or BackgroundColor on widgets. The second sets stroke
 * colors: through a border object for shapes, ink and lines, through OutlineColor on
 * file-attachment and text annotations, or through BorderColor on widgets. The third sets the text
 * color of free-text annotations. Types not handled by the selected branch are left unchanged.
 */
using System;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
  internal class SetColorCommand : ICommand
  {
    private PdfVisualAnnotation mAnnotation;

    public SetColorCommand(PdfVisualAnnotation annotation) { this.mAnnotation = annotation; }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // For a parameter made of an identifier followed by ";#FF0000", pars[1] is "#FF0000". A
      // parameter with no semicolon makes pars[1] throw IndexOutOfRangeException, and a null
      // parameter throws NullReferenceException on Split.
      string[] pars = (parameter as string).Split(';');
      System.Windows.Media.Color uiColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(pars[1]);
      // Only R, G and B are kept, so #80FF0000 gives the same PdfRgbColor(255, 0, 0) as opaque
      // red. The context menu model has a separate opacity command.
      PdfRgbColor color = new PdfRgbColor(uiColor.R, uiColor.G, uiColor.B);
      string id = pars[0];

      // The color is parsed before the identifier is checked, so even an identifier that matches
      // no branch needs a valid color string.
      if (id == DockingPaneScope.BatchBuildMethod(9741))
      {
        switch (this.mAnnotation.Annotation.Type)
        {
          case PdfAnnotationType.Circle:
            PdfVisualCircleAnnotation circle = this.mAnnotation as PdfVisualCircleAnnotation;
            circle.InteriorColor = color;
            break;
          case PdfAnnotationType.FileAttachment:
            PdfVisualFileAttachmentAnnotation attachment = this.mAnnotation as PdfVisualFileAttachmentAnnotation;
            attachment.InteriorColor = color;
            break;
          case PdfAnnotationType.Line:
            PdfVisualLineAnnotation line = this.mAnnotation as PdfVisualLineAnnotation;
            line.InteriorColor = color;
            break;
          case PdfAnnotationType.Polygon:
          case PdfAnnotationType.Polyline:
          case PdfAnnotationType.CloudPolygon:
            PdfVisualPolylineAnnotation polyline = this.mAnnotation as PdfVisualPolylineAnnotation;
            polyline.InteriorColor = color;
            break;
          case PdfAnnotationType.Square:
          case PdfAnnotationType.CloudSquare:
            PdfVisualSquareAnnotation square = this.mAnnotation as PdfVisualSquareAnnotation;
            square.InteriorColor = color;
            break;
          case PdfAnnotationType.Text:
            PdfVisualTextAnnotation text = this.mAnnotation as PdfVisualTextAnnotation;
            text.InteriorColor = color;
            break;
          case PdfAnnotationType.Widget:
            PdfVisualFieldWidget widget = this.mAnnotation as PdfVisualFieldWidget;
            widget.BackgroundColor = color;
            break;
        }
      }
      else if (id == DockingPaneScope.BatchBuildMethod(9750))
      {
        switch (this.mAnnotation.Annotation.Type)
        {
          case PdfAnnotationType.Circle:
            PdfVisualCircleAnnotation circle = this.mAnnotation as PdfVisualCircleAnnotation;
            // Circle, ink, line, polygon, polyline and square types keep their stroke color inside
            // a border object, so UpdateBorderColor is used and its result is written back.
            circle.Border = UpdateBorderColor(circle.Border, color);
            break;
          case PdfAnnotationType.FileAttachment:
            PdfVisualFileAttachmentAnnotation attachment = this.mAnnotation as PdfVisualFileAttachmentAnnotation;
            attachment.OutlineColor = color;
            break;
          case PdfAnnotationType.Ink:
            PdfVisualInkAnnotation ink = this.mAnnotation as PdfVisualInkAnnotation;
            ink.Ink = UpdateBorderColor(ink.Ink, color);
            break;
          case PdfAnnotationType.Line:
            PdfVisualLineAnnotation line = this.mAnnotation as PdfVisualLineAnnotation;
            line.Line = UpdateBorderColor(line.Line, color);
            break;
          case PdfAnnotationType.Polygon:
          case PdfAnnotationType.Polyline:
          case PdfAnnotationType.CloudPolygon:
            PdfVisualPolylineAnnotation polyline = this.mAnnotation as PdfVisualPolylineAnnotation;
            polyline.Border = UpdateBorderColor(polyline.Border, color);
            break;
          case PdfAnnotationType.Square:
          case PdfAnnotationType.CloudSquare:
            PdfVisualSquareAnnotation square = this.mAnnotation as PdfVisualSquareAnnotation;
            square.Border = UpdateBorderColor(square.Border, color);
            break;
          case PdfAnnotationType.Text:
            PdfVisualTextAnnotation text = this.mAnnotation as PdfVisualTextAnnotation;
            text.OutlineColor = color;
            break;
          case PdfAnnotationType.Widget:
            PdfVisualFieldWidget widget = this.mAnnotation as PdfVisualFieldWidget;
            widget.BorderColor = color;
            break;
        }
      } 
      else if(id == DockingPaneScope.BatchBuildMethod(9765))
      {
        // Only free-text annotations are changed in this branch. Every other type ignores it.
        if (this.mAnnotation.Annotation.Type == PdfAnnotationType.FreeText)
        {
          PdfVisualFreeTextAnnotation freeText = this.mAnnotation as PdfVisualFreeTextAnnotation;
          freeText.TextColor = color;
        }
      }
    }

    /// <summary>
    /// Creates a default border when none exists, sets only its Color, and returns it. The width,
    /// style and dash pattern of an existing border are kept.
    /// </summary>
    private PdfAnnotationBorder UpdateBorderColor(PdfAnnotationBorder border, PdfColor color)
    {
      if (border == null)
      {
        border = new PdfAnnotationBorder();
      }
      border.Color = color;

      return border;
    }
  }
}
