/*
 * Wraps a line annotation. Style and endpoint setters write to the model and raise
 * AnnotationsChanged, while ApplyMove translates the stored line when its visual rectangle is
 * moved. ApplyMove shifts both endpoints by the change in the rectangle's left and top, converts
 * them to standard page coordinates through the owning page, and writes them into the L array. It
 * then rebuilds Rect as the endpoints' bounding box padded by five line widths on every side,
 * writing the dictionary directly and raising no change itself.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.View.Wpf;
namespace MivaFen.View.Annotations
{
    public class PdfVisualLineAnnotation : PdfVisualMarkupAnnotation
    {
        private PdfLineAnnotation lineAnnotation;

        public PdfVisualLineAnnotation(PdfLineAnnotation annotation) : base(annotation)
        {
            lineAnnotation = annotation;
            requiresUpdatedAppearanceOnSizeChange = true;
        }

        public PdfColor InteriorColor
        {
            get
            {
                return lineAnnotation.InteriorColor;
            }
            set
            {
                lineAnnotation.InteriorColor = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfAnnotationBorder Line
        {
            get
            {
                return lineAnnotation.Line;
            }
            set
            {
                lineAnnotation.Line = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfLineEndSymbol StartLineSymbol
        {
            get
            {
                return lineAnnotation.StartLineSymbol;
            }
            set
            {
                lineAnnotation.StartLineSymbol = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfLineEndSymbol EndLineSymbol
        {
            get
            {
                return lineAnnotation.EndLineSymbol;
            }
            set
            {
                lineAnnotation.EndLineSymbol = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfPoint StartPoint
        {
            get
            {
                return lineAnnotation.StartPoint;
            }
            set
            {
                lineAnnotation.StartPoint = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfPoint EndPoint
        {
            get
            {
                return lineAnnotation.EndPoint;
            }
            set
            {
                lineAnnotation.EndPoint = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        internal override void ApplyMove(PdfVisualRectangle oldRectangle, PdfVisualRectangle newRectangle)
        {
            // Only Left and Top are compared, so a move is a pure translation; a size difference
            // between the two rectangles does not stretch the line.
            double offsetLeft = newRectangle.Left - oldRectangle.Left;
            double offsetTop = newRectangle.Top - oldRectangle.Top;
            PdfPoint startPoint = StartPoint;
            startPoint.X += offsetLeft;
            startPoint.Y += offsetTop;
            PdfPoint endPoint = EndPoint;
            endPoint.X += offsetLeft;
            endPoint.Y += offsetTop;
            // Endpoints are shifted in visual coordinates first, since the offsets come from
            // visual rectangles, and are converted to standard coordinates only afterwards.
            startPoint = visualPage.Page.ConvertVisualPointToStandardPoint(startPoint);
            endPoint = visualPage.Page.ConvertVisualPointToStandardPoint(endPoint);
            // Expects the dictionary to already hold an L array of at least four entries, laid out
            // as start X, start Y, end X, end Y.
            PdfCosArray lArray = lineAnnotation.CosDictionary[PdfNames.L] as PdfCosArray;
            lArray[0] = new PdfCosNumber(startPoint.X);
            lArray[1] = new PdfCosNumber(startPoint.Y);
            lArray[2] = new PdfCosNumber(endPoint.X);
            lArray[3] = new PdfCosNumber(endPoint.Y);
            // Width is read from the Line border before Rect is rebuilt; a zero width leaves Rect
            // as the bare bounding box.
            double lineWidth = Line.Width;
            // Worked example: start (10, 20), end (110, 70) and line width 2 give padding 10 and
            // Rect [0, 10, 120, 80].
            lineAnnotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[]
            {
                Math.Min(endPoint.X, startPoint.X) - 5.0 * lineWidth,
                Math.Min(endPoint.Y, startPoint.Y) - 5.0 * lineWidth,
                Math.Max(endPoint.X, startPoint.X) + 5.0 * lineWidth,
                Math.Max(endPoint.Y, startPoint.Y) + 5.0 * lineWidth
            });
        }
    }
}
