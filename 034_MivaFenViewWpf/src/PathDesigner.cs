using System;
using System.Windows.Input;
using MivaFen;
using MivaFen.Annotations;

#if Platform_WPF

namespace MivaFen.View.Wpf
{
    internal class PathDesigner : ICommand
    {
        private MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation;
        public PathDesigner(MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation)
        {
            this.visualAnnotation = visualAnnotation;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            string token = parameter as string;
            switch (visualAnnotation.Annotation.Type)
            {
                case PdfAnnotationType.Circle:
                    var circleAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualCircleAnnotation;
                    circleAnnotation.Border = NavigateForm(circleAnnotation.Border, token);
                    break;
                case PdfAnnotationType.Ink:
                    var inkAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualInkAnnotation;
                    inkAnnotation.Ink = NavigateForm(inkAnnotation.Ink, token);
                    break;
                case PdfAnnotationType.Line:
                    var lineAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualLineAnnotation;
                    lineAnnotation.Line = NavigateForm(lineAnnotation.Line, token);
                    break;
                case PdfAnnotationType.Link:
                    var linkAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualLinkAnnotation;
                    linkAnnotation.Border = NavigateForm(linkAnnotation.Border, token);
                    break;
                case PdfAnnotationType.Polyline:
                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.CloudPolygon:
                    var polylineAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualPolylineAnnotation;
                    polylineAnnotation.Border = NavigateForm(polylineAnnotation.Border, token);
                    break;
                case PdfAnnotationType.Square:
                case PdfAnnotationType.CloudSquare:
                    var squareAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualSquareAnnotation;
                    squareAnnotation.Border = NavigateForm(squareAnnotation.Border, token);
                    break;
                case PdfAnnotationType.Form:
                    var widget = visualAnnotation as MivaFen.View.Forms.PdfVisualFieldWidget;
                    widget.BeginUpdate();
                    if (token == DirectorySet.TestPartition(6323))
                    {
                        widget.BorderStyle = PdfAnnotationBorderStyle.Solid;
                        widget.BorderDashPattern = null;
                    }
                    else if (token == DirectorySet.TestPartition(6334) || token == DirectorySet.TestPartition(6343) || token == DirectorySet.TestPartition(6358) || token == DirectorySet.TestPartition(6379))
                    {
                        widget.BorderStyle = PdfAnnotationBorderStyle.Dashed;
                        widget.BorderDashPattern = ConnectOptions(token, widget.BorderWidth);
                    }
                    widget.EndUpdate();
                    break;
                default:
                    break;
            }
        }
        PdfAnnotationBorder NavigateForm(PdfAnnotationBorder border, string style)
       {
            if (border == null)
            {
                border = new PdfAnnotationBorder();
            }

            if (style == DirectorySet.TestPartition(6323))
            {
                border.Style = PdfAnnotationBorderStyle.Solid;
                border.DashPattern = null;
            }
            else if (style == DirectorySet.TestPartition(6334) || style == DirectorySet.TestPartition(6343) || style == DirectorySet.TestPartition(6358) || style == DirectorySet.TestPartition(6379))
            {
                border.Style = PdfAnnotationBorderStyle.Dashed;
                border.DashPattern = ConnectOptions(style, border.Width);
            }
            return border;
        }
        double[] ConnectOptions(string style, double width)
        {
            double[] pattern = null;

            if (style == DirectorySet.TestPartition(6334))
            {
                pattern = new double[] { width * 3, width * 4 };
            }
            else if (style == DirectorySet.TestPartition(6343))
            {
                pattern = new double[] { width * 3, width * 2, 0.1, width * 2 };
            }
            else if (style == DirectorySet.TestPartition(6358))
            {
                pattern = new double[] { width * 3, width * 2, 0.1, width * 2, 0.1, width * 2 };
            }
            else if (style == DirectorySet.TestPartition(6379))
            {
                pattern = new double[] { 0.1, width * 2 };
            }
            return pattern;
        }
        #endregion
    }
} 
#endif
