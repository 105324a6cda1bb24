/*
 * Applies a border line style, chosen by a string command parameter, to one visual annotation.
 * Execute switches on the annotation's type, casts it to the matching visual class and passes that
 * class's border-like property through CreateBorder. CreateBorder sets Solid or Dashed and builds
 * the dash array through CreateDashPattern. Widgets instead set their own BorderStyle and
 * BorderDashPattern between BeginUpdate and EndUpdate. The same five lookup strings decide the
 * outcome in both paths.
 */
using System;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class ConfigTree : ICommand
    {
        private MivaFen.View.Annotations.PdfVisualAnnotation annotation;
        public ConfigTree(MivaFen.View.Annotations.PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Annotation types not listed in the switch are left unchanged.
        /// </summary>
        public void Execute(object parameter)
        {
            var style = parameter as string;

            switch (annotation.Annotation.Type)
            {
                case MivaFen.Annotations.PdfAnnotationType.Circle:
                    {
                        var circle = annotation as MivaFen.View.Annotations.PdfVisualCircleAnnotation;
                        // The returned border is assigned back, so a border that CreateBorder
                        // created because none existed is attached to the annotation.
                        circle.Border = CreateBorder(circle.Border, style);
                    }
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Ink:
                    {
                        var ink = annotation as MivaFen.View.Annotations.PdfVisualInkAnnotation;
                        // Ink and line annotations keep their stroke in Ink and Line rather than
                        // Border, but it is the same border type and is styled the same way.
                        ink.Ink = CreateBorder(ink.Ink, style);
                    }
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Line:
                    {
                        var line = annotation as MivaFen.View.Annotations.PdfVisualLineAnnotation;
                        line.Line = CreateBorder(line.Line, style);
                    }
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Link:
                    {
                        var link = annotation as MivaFen.View.Annotations.PdfVisualLinkAnnotation;
                        link.Border = CreateBorder(link.Border, style);
                    }
                    break;
                // Three polygon and polyline types share one visual class here.
                case MivaFen.Annotations.PdfAnnotationType.Polygon:
                case MivaFen.Annotations.PdfAnnotationType.PolyLine:
                case MivaFen.Annotations.PdfAnnotationType.PolyLinePolygon:
                    {
                        var polyline = annotation as MivaFen.View.Annotations.PdfVisualPolylineAnnotation;
                        polyline.Border = CreateBorder(polyline.Border, style);
                    }
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Square:
                case MivaFen.Annotations.PdfAnnotationType.Rectangle:
                    {
                        var square = annotation as MivaFen.View.Annotations.PdfVisualSquareAnnotation;
                        square.Border = CreateBorder(square.Border, style);
                    }
                    break;
                case MivaFen.Annotations.PdfAnnotationType.Widget:
                    {
                        var widget = annotation as MivaFen.View.Forms.PdfVisualFieldWidget;
                        // Both property changes are bracketed by BeginUpdate and EndUpdate; a
                        // style matching neither branch still makes both calls and changes
                        // nothing.
                        widget.BeginUpdate();

                        if (style == PackageInvoker.SearchEditor(7063))
                        {
                            widget.BorderStyle = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                            // Clearing the dash pattern for solid keeps an earlier dashed pattern
                            // from staying set.
                            widget.BorderDashPattern = null;
                        }
                        else if (style == PackageInvoker.SearchEditor(7074) || style == PackageInvoker.SearchEditor(7083) || style == PackageInvoker.SearchEditor(7098) || style == PackageInvoker.SearchEditor(7119))
                        {
                            widget.BorderStyle = MivaFen.Annotations.PdfAnnotationBorderStyle.Dashed;
                            widget.BorderDashPattern = CreateDashPattern(style, widget.BorderWidth);
                        }

                        widget.EndUpdate();
                    }
                    break;
            }
        }
        /// <summary>
        /// Creates a default border when the annotation has none, then updates it in place and
        /// returns it; a style matching none of the five strings leaves its style and dash pattern
        /// as they were.
        /// </summary>
        private MivaFen.Annotations.PdfAnnotationBorder CreateBorder(MivaFen.Annotations.PdfAnnotationBorder border, string style)
        {
            if (border == null)
            {
                border = new MivaFen.Annotations.PdfAnnotationBorder();
            }

            if (style == PackageInvoker.SearchEditor(7063))
            {
                border.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Solid;
                border.DashPattern = null;
            }
            else if (style == PackageInvoker.SearchEditor(7074) || style == PackageInvoker.SearchEditor(7083) || style == PackageInvoker.SearchEditor(7098) || style == PackageInvoker.SearchEditor(7119))
            {
                border.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Dashed;
                border.DashPattern = CreateDashPattern(style, border.Width);
            }

            return border;
        }
        /// <summary>
        /// Scales dashes and gaps by the stroke width so patterns keep their proportions at any
        /// width, while the fixed 0.1 entries stay short at every width. For width 2 the first
        /// pattern is {6, 8} and the last {0.1, 4}. An unmatched style returns null.
        /// </summary>
        private double[] CreateDashPattern(string style, double width)
        {
            double[] dashPattern = null;

            if (style == PackageInvoker.SearchEditor(7074)) 
            {
                dashPattern = new double[] { width * 3, width * 4 };
            }
            else if (style == PackageInvoker.SearchEditor(7083)) 
            {
                dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2 };
            }
            else if (style == PackageInvoker.SearchEditor(7098))
            {
                dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2, 0.1, width * 2 };
            }
            else if (style == PackageInvoker.SearchEditor(7119))
            {
                dashPattern = new double[] { 0.1, width * 2 };
            }

            return dashPattern;
        }
    }
}
