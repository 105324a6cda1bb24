/*
 * Command that sets a colour on an annotation from a parameter string of the form "target;color".
 * The colour token is parsed by WPF's ColorConverter, which accepts names or hex. Only its red,
 * green and blue values go into a PdfRgbColor. The target token ("fill", "outline" or "text")
 * picks a group of cases. Within it, the annotation's Type picks which concrete visual class to
 * cast to and which property to set. A target or type with no matching case leaves the annotation
 * unchanged.
 */
using MivaFen.Annotations;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace MivaFen.View.Wpf {
    /// <summary> 
    /// ICommand for AnnotationColorClickCommand 
    /// </summary> 
    class PageContext : ICommand {
        private MivaFen.View.Annotations.PdfVisualAnnotation _visual;
        public PageContext(MivaFen.View.Annotations.PdfVisualAnnotation visual) {
            _visual = visual;
        }
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) {
            return true;
        }
        public void Execute(object parameter) {
            // Example: "outline;#00FF00" splits into "outline" and "#00FF00"; any tokens after the
            // second are ignored.
            var tokens = (parameter as string).Split(';');
            var clr = (System.Windows.Media.Color)(System.Windows.Media.ColorConverter.ConvertFromString(tokens[1]));
            // Alpha is dropped here: "#8000FF00" gives the same PdfRgbColor as "#00FF00".
            var color = new MivaFen.Graphics.PdfRgbColor(clr.R, clr.G, clr.B);
            switch (tokens[0]) {
                // Sets InteriorColor for the listed markup types and BackgroundColor for widgets;
                // other types, such as Ink, are left unchanged.
                case "fill":
                    switch (_visual.Annotation.Type) {
                        case PdfAnnotationType.Circle:
                            (_visual as MivaFen.View.Annotations.PdfVisualCircleAnnotation).InteriorColor = color;
                            break;
                        case PdfAnnotationType.FileAttachment:
                            (_visual as MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation).InteriorColor = color;
                            break;
                        case PdfAnnotationType.Line:
                            (_visual as MivaFen.View.Annotations.PdfVisualLineAnnotation).InteriorColor = color;
                            break;
                        // All three types share the polyline visual class.
                        case PdfAnnotationType.PolyLine:
                        case PdfAnnotationType.Polygon:
                        case PdfAnnotationType.Cloud:
                            (_visual as MivaFen.View.Annotations.PdfVisualPolylineAnnotation).InteriorColor = color;
                            break;
                        case PdfAnnotationType.Square:
                        case PdfAnnotationType.StrikeOut:
                            (_visual as MivaFen.View.Annotations.PdfVisualSquareAnnotation).InteriorColor = color;
                            break;
                        case PdfAnnotationType.Text:
                            (_visual as MivaFen.View.Annotations.PdfVisualTextAnnotation).InteriorColor = color;
                            break;
                        case PdfAnnotationType.Widget:
                            (_visual as MivaFen.View.Forms.PdfVisualFieldWidget).BackgroundColor = color;
                            break;
                    }
                    break;
                // Types whose colour lives in a border object go through SetAnnotationBorder, so a
                // missing border is created; file attachment and text set OutlineColor directly,
                // and widgets set BorderColor.
                case "outline":
                    switch (_visual.Annotation.Type) {
                        case PdfAnnotationType.Circle:
                            var circle = (_visual as MivaFen.View.Annotations.PdfVisualCircleAnnotation);
                            // Writing the result back through the setter puts a newly created
                            // border in place; an existing border has already been changed in
                            // place by then.
                            circle.Border = SetAnnotationBorder(circle.Border, color);
                            break;
                        case PdfAnnotationType.FileAttachment:
                            (_visual as MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation).OutlineColor = color;
                            break;
                        case PdfAnnotationType.Ink:
                            var ink = (_visual as MivaFen.View.Annotations.PdfVisualInkAnnotation);
                            ink.Ink = SetAnnotationBorder(ink.Ink, color);
                            break;
                        case PdfAnnotationType.Line:
                            var line = (_visual as MivaFen.View.Annotations.PdfVisualLineAnnotation);
                            line.Line = SetAnnotationBorder(line.Line, color);
                            break;
                        case PdfAnnotationType.PolyLine:
                        case PdfAnnotationType.Polygon:
                        case PdfAnnotationType.Cloud:
                            var poly = (_visual as MivaFen.View.Annotations.PdfVisualPolylineAnnotation);
                            poly.Border = SetAnnotationBorder(poly.Border, color);
                            break;
                        case PdfAnnotationType.Square:
                        case PdfAnnotationType.StrikeOut:
                            var square = (_visual as MivaFen.View.Annotations.PdfVisualSquareAnnotation);
                            square.Border = SetAnnotationBorder(square.Border, color);
                            break;
                        case PdfAnnotationType.Text:
                            (_visual as MivaFen.View.Annotations.PdfVisualTextAnnotation).OutlineColor = color;
                            break;
                        case PdfAnnotationType.Widget:
                            (_visual as MivaFen.View.Forms.PdfVisualFieldWidget).BorderColor = color;
                            break;
                    }
                    break;
                // Text colour only applies to FreeText annotations; other types are ignored.
                case "text":
                    if (_visual.Annotation.Type == PdfAnnotationType.FreeText) {
                        (_visual as MivaFen.View.Annotations.PdfVisualFreeTextAnnotation).TextColor = color;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the given border with its Color replaced, or a new border with that colour when
        /// none exists.
        /// </summary>
        private MivaFen.Annotations.PdfAnnotationBorder SetAnnotationBorder(MivaFen.Annotations.PdfAnnotationBorder border, MivaFen.Graphics.PdfColor color) {

            if (border == null) {
                border = new Pdf.Annotations.PdfAnnotationBorder();
            }


            border.Color = color;            

            return border;
        }
    }
}
