using System;
using System.Windows.Input;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Graphics;

#if Platform_WPF

namespace MivaFen.View.Wpf
{
    internal class AssemblyService : ICommand
    {
        #region Private Fields

        private MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation;

        #endregion Private Fields

        #region Public Constructors

        public AssemblyService(MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation)
        {
            this.visualAnnotation = visualAnnotation;
        }

        #endregion Public Constructors

        #region Private Methods

        private PdfAnnotationBorder NavigateForm(PdfAnnotationBorder border, PdfColor color)
        {
            if (border == null)
            {
                border = new PdfAnnotationBorder();
            }

            border.Color = color;
            return border;
        }

        #endregion Private Methods

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            String[] parameterArray = (parameter as string).Split(';');

            System.Windows.Media.Color mediaColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(parameterArray[1]);
            var newColor = new PdfRgbColor(mediaColor.R, mediaColor.G, mediaColor.B);

            var command = parameterArray[0];
            if (command == DirectorySet.TestPartition(9020))
            {
                //Fill color
                switch (visualAnnotation.Annotation.Type)
                {

                    case PdfAnnotationType.Circle:
                        var circleAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualCircleAnnotation;
                        circleAnnotation.InteriorColor = newColor;
                        break;
                    case PdfAnnotationType.FileAttachment:
                        var fileAttachment = visualAnnotation as MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation;
                        fileAttachment.InteriorColor = newColor;
                        break;
                    case PdfAnnotationType.Line:
                        var lineAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualLineAnnotation;
                        lineAnnotation.InteriorColor = newColor;
                        break;
                    case PdfAnnotationType.Polyline:
                    case PdfAnnotationType.Polygon:
                    case PdfAnnotationType.CloudPolygon:
                        var polylineAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualPolylineAnnotation;
                        polylineAnnotation.InteriorColor = newColor;
                        break;
                    case PdfAnnotationType.Square:
                    case PdfAnnotationType.CloudSquare:
                        var squareAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualSquareAnnotation;
                        squareAnnotation.InteriorColor = newColor;
                        break;
                    case PdfAnnotationType.Text:
                        var textAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualTextAnnotation;
                        textAnnotation.InteriorColor = newColor;
                        break;
                    case PdfAnnotationType.Form:
                        var widget = visualAnnotation as MivaFen.View.Forms.PdfVisualFieldWidget;
                        widget.BackgroundColor = newColor;
                        break;
                    default:
                        break;
                }
            }
            else if (command == DirectorySet.TestPartition(9029))
            {
                //Border color
                switch (visualAnnotation.Annotation.Type)
                {
                    case PdfAnnotationType.Circle:
                        var circleAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualCircleAnnotation;
                        circleAnnotation.Border = NavigateForm(circleAnnotation.Border, newColor);
                        break;
                    case PdfAnnotationType.FileAttachment:
                        var fileAttachment = visualAnnotation as MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation;
                        fileAttachment.OutlineColor = newColor;
                        break;
                    case PdfAnnotationType.Ink:
                        var inkAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualInkAnnotation;
                        inkAnnotation.Ink = NavigateForm(inkAnnotation.Ink, newColor);
                        break;
                    case PdfAnnotationType.Line:
                        var lineAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualLineAnnotation;
                        lineAnnotation.Line = NavigateForm(lineAnnotation.Line, newColor);
                        break;
                    case PdfAnnotationType.Polyline:
                    case PdfAnnotationType.Polygon:
                    case PdfAnnotationType.CloudPolygon:
                        var polylineAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualPolylineAnnotation;
                        polylineAnnotation.Border = NavigateForm(polylineAnnotation.Border, newColor);
                        break;
                    case PdfAnnotationType.Square:
                    case PdfAnnotationType.CloudSquare:
                        var squareAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualSquareAnnotation;
                        squareAnnotation.Border = NavigateForm(squareAnnotation.Border, newColor);
                        break;
                    case PdfAnnotationType.Text:
                        var textAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualTextAnnotation;
                        textAnnotation.OutlineColor = newColor;
                        break;
                    case PdfAnnotationType.Form:
                        var widget = visualAnnotation as MivaFen.View.Forms.PdfVisualFieldWidget;
                        widget.BorderColor = newColor;
                        break;
                    default:
                        break;
                }
            }
            else if (command == DirectorySet.TestPartition(9044))
            {
                //Text color
                switch (visualAnnotation.Annotation.Type)
                {
                    case PdfAnnotationType.FreeText:
                        var freeTextAnnotation = visualAnnotation as MivaFen.View.Annotations.PdfVisualFreeTextAnnotation;
                        freeTextAnnotation.TextColor = newColor;
                        break;
                }
            }
        }

        #endregion
    }
} 
#endif
