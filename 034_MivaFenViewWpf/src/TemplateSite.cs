/*
 * Applies a color to one visual annotation from a command parameter of the form "property;color".
 * Execute converts the color part into a PdfRgbColor, then compares the property part with three
 * ShowStub strings. The first sets interior or background colors, the second sets border or
 * outline colors, and the third sets the text color of free-text annotations. Border colors go
 * through UpdateBorder, which creates a border when none exists. A property string that matches
 * none of the three changes nothing.
 */
namespace MivaFen.View.Wpf
{
  using System;
  using System.Windows.Input;
  using System.Windows.Media;
  using MivaFen.Annotations;
  using MivaFen.Graphics;
  using MivaFen.View.Annotations;
  using MivaFen.View.Forms;

  internal class TemplateSite : ICommand
  {
    public TemplateSite(PdfVisualAnnotation annotation)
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
      // Splitting on ';' puts the property name at index 0 and the color at index 1; any extra
      // segments are ignored. A parameter with no ';' has no index 1, so the next line throws
      // IndexOutOfRangeException. A non-string parameter is null and throws here.
      string[] properties = (parameter as string).Split(new[] { ';' });

      // ColorConverter reads WPF color strings, so "#FF0000" gives R=255, G=0, B=0 and then
      // PdfRgbColor(255, 0, 0); alpha is dropped. The color is parsed before the property is
      // checked, so a bad color string throws even when the property matches nothing.
      Color color = (Color)ColorConverter.ConvertFromString(properties[1]);
      PdfRgbColor pdfColor = new PdfRgbColor(color.R, color.G, color.B);

      string property = properties[0];

      // Interior color is set for shapes, text and file-attachment annotations, while widgets use
      // BackgroundColor. Ink and Link have no case here and stay unchanged.
      if(property == ActionList.ShowStub(9026))
      {
        switch(annotation.Annotation.Type)
        {
          case PdfAnnotationType.Circle:
          {
            PdfVisualCircleAnnotation annotation = this.annotation as PdfVisualCircleAnnotation;
            annotation.InteriorColor = pdfColor;
          }
          break;

          case PdfAnnotationType.FileAttachment:
          {
            PdfVisualFileAttachmentAnnotation annotation = this.annotation as PdfVisualFileAttachmentAnnotation;
            annotation.InteriorColor = pdfColor;
          }
          break;

          case PdfAnnotationType.Line:
          {
            PdfVisualLineAnnotation annotation = this.annotation as PdfVisualLineAnnotation;
            annotation.InteriorColor = pdfColor;
          }
          break;

          case PdfAnnotationType.Polygon:
          case PdfAnnotationType.PolyLine:
          case PdfAnnotationType.Highlight:
          {
            PdfVisualPolylineAnnotation annotation = this.annotation as PdfVisualPolylineAnnotation;
            annotation.InteriorColor = pdfColor;
          }
          break;

          case PdfAnnotationType.Square:
          case PdfAnnotationType.Underline:
          {
            PdfVisualSquareAnnotation annotation = this.annotation as PdfVisualSquareAnnotation;
            annotation.InteriorColor = pdfColor;
          }
          break;

          case PdfAnnotationType.Text:
          {
            PdfVisualTextAnnotation annotation = this.annotation as PdfVisualTextAnnotation;
            annotation.InteriorColor = pdfColor;
          }
          break;

          case PdfAnnotationType.FieldWidget:
          {
            PdfVisualFieldWidget widget = this.annotation as PdfVisualFieldWidget;
            widget.BackgroundColor = pdfColor;
          }
          break;
        }
      }
      else if(property == ActionList.ShowStub(9035))
      {
        // Shapes, ink and lines keep this color in their border objects. File-attachment and text
        // annotations use OutlineColor, and widgets use BorderColor.
        switch(annotation.Annotation.Type)
        {
          case PdfAnnotationType.Circle:
          {
            PdfVisualCircleAnnotation annotation = this.annotation as PdfVisualCircleAnnotation;

            annotation.Border = UpdateBorder(annotation.Border, pdfColor);
          }
          break;

          case PdfAnnotationType.FileAttachment:
          {
            PdfVisualFileAttachmentAnnotation annotation = this.annotation as PdfVisualFileAttachmentAnnotation;
            annotation.OutlineColor = pdfColor;
          }
          break;

          case PdfAnnotationType.Ink:
          {
            PdfVisualInkAnnotation annotation = this.annotation as PdfVisualInkAnnotation;

            annotation.Ink = UpdateBorder(annotation.Ink, pdfColor);
          }
          break;

          case PdfAnnotationType.Line:
          {
            PdfVisualLineAnnotation annotation = this.annotation as PdfVisualLineAnnotation;

            annotation.Line = UpdateBorder(annotation.Line, pdfColor);
          }
          break;

          case PdfAnnotationType.Polygon:
          case PdfAnnotationType.PolyLine:
          case PdfAnnotationType.Highlight:
          {
            PdfVisualPolylineAnnotation annotation = this.annotation as PdfVisualPolylineAnnotation;

            annotation.Border = UpdateBorder(annotation.Border, pdfColor);
          }
          break;

          case PdfAnnotationType.Square:
          case PdfAnnotationType.Underline:
          {
            PdfVisualSquareAnnotation annotation = this.annotation as PdfVisualSquareAnnotation;

            annotation.Border = UpdateBorder(annotation.Border, pdfColor);
          }
          break;

          case PdfAnnotationType.Text:
          {
            PdfVisualTextAnnotation annotation = this.annotation as PdfVisualTextAnnotation;
            annotation.OutlineColor = pdfColor;
          }
          break;

          case PdfAnnotationType.FieldWidget:
          {
            PdfVisualFieldWidget widget = this.annotation as PdfVisualFieldWidget;
            widget.BorderColor = pdfColor;
          }
          break;
        }
      }
      else if(property == ActionList.ShowStub(9050))
      {
        // Only free-text annotations take this property; every other type ignores it.
        if(annotation.Annotation.Type == PdfAnnotationType.FreeText)
        {
          PdfVisualFreeTextAnnotation textAnnotation = this.annotation as PdfVisualFreeTextAnnotation;
          textAnnotation.TextColor = pdfColor;
        }
      }
    }

    /// <summary>
    /// Sets only Color, keeping width, style and dash pattern. Execute assigns the returned border
    /// back, so a newly created one gets attached.
    /// </summary>
    private PdfAnnotationBorder UpdateBorder(PdfAnnotationBorder result, PdfColor color)
    {
      if(result == null)
      {
        result = new PdfAnnotationBorder();
      }

      result.Color = color;

      return result;
    }

    /// <summary>
    /// This is the annotation passed to the constructor; each Execute call reads its type and
    /// writes to it.
    /// </summary>
    private PdfVisualAnnotation annotation;

  } // class TemplateSite

} // namespace MivaFen.View.Wpf
