/*
 * Adds line-annotation geometry to the XmlFileSerializer base. This covers intersection with a
 * visible rectangle, a distance-based hit test along the stroke, 12-pixel grab handles at both
 * endpoints, and drawing those handles. Points move between the line's coordinate space and
 * drawing coordinates through cancelList, with PrintOptions and ShowActivity added as offsets
 * wherever drawing positions are produced. SelectProcess, FormatCondition and the handle drawing
 * all use the same endpoint positions, so a handle is hit exactly where it is drawn.
 */
using System;
using System.Drawing;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class SolutionType : XmlFileSerializer
    {
        internal SolutionType(PdfVisualLineAnnotation visualAnnotation, DeviceDesigner doc)
            : base(visualAnnotation, doc)
        {
        }

        protected override int UnregisterProcess()
        {
            if (!nextNames.Annotation.Locked)
            {
                return 255;
            }

            return 0;
        }

        internal override bool AddReference(System.Drawing.Rectangle visBounds)
        {
            // Converts visBounds into the same space as StartPoint and EndPoint so the two can be
            // compared.
            PdfVisualRectangle visRect = cancelList.IncreaseCommand(visBounds);

            double minX = visRect.Left;
            double minY = visRect.Top;
            double maxX = visRect.Left + visRect.Width;
            double maxY = visRect.Top + visRect.Height;

            PdfPoint pt1 = (nextNames as PdfVisualLineAnnotation).StartPoint;
            PdfPoint pt2 = (nextNames as PdfVisualLineAnnotation).EndPoint;

            // Rejects the line when both endpoints lie beyond the same edge, for example both X ≤
            // minX, because such a segment cannot cross the box. Passing this test does not
            // guarantee a crossing, so the edge checks follow.
            if (pt1.X <= minX && pt2.X <= minX ||
                pt1.Y <= minY && pt2.Y <= minY ||
                pt1.X >= maxX && pt2.X >= maxX ||
                pt1.Y >= maxY && pt2.Y >= maxY)
            {
                return false;
            }

            // A near-vertical line (|dx| ≤ 0.00001) skips the slope, which would divide by almost
            // zero. It counts as intersecting because the test above already put its X strictly
            // inside the box and its Y span across it.
            if (Math.Abs(pt2.X - pt1.X) > 0.00001)
            {
                double slope = (pt2.Y - pt1.Y) / (pt2.X - pt1.X);
                // The tolerance is half the stroke width times 1.41 (about √2), so a wide stroke
                // whose centre line just misses still counts. For example, width 4 gives 2.82.
                double lineWidth = (nextNames as PdfVisualLineAnnotation).Line.Width / 2 * 1.41;

                // The first check evaluates the infinite line at x = minX. For example, slope 1
                // through (0,0) with minX 5 gives Y 5, a hit if minY − tol < 5 < maxY + tol.
                double Y = slope * (minX - pt1.X) + pt1.Y;

                if (Y > (minY - lineWidth) && Y < (maxY + lineWidth))
                {
                    return true;
                }

                Y = slope * (maxX - pt1.X) + pt1.Y;

                if (Y > (minY - lineWidth) && Y < (maxY + lineWidth))
                {
                    return true;
                }

                // For a horizontal line (slope 0) this division gives infinity or NaN, which fails
                // both comparisons. Such lines are decided by the two X-edge checks above.
                double X = (minY - pt1.Y) / slope + pt1.X;

                if (X > (minX - lineWidth) && X < (maxX + lineWidth))
                {
                    return true;
                }

                X = (maxY - pt1.Y) / slope + pt1.X;

                if (X > (minX - lineWidth) && X < (maxX + lineWidth))
                {
                    return true;
                }

                return false;
            }
            else
            {
                return true;
            }
        }

        internal override bool PrintAddin(int x, int y)
        {
            // The segment test runs only when the base reports a hit, so it can narrow a hit but
            // never create one.
            Boolean hit = base.PrintAddin(x, y);

            if (hit)
            {
                PdfPoint p = cancelList.ClonePackage(x, y);

                PdfPoint pt1 = (nextNames as PdfVisualLineAnnotation).StartPoint;
                PdfPoint pt2 = (nextNames as PdfVisualLineAnnotation).EndPoint;
                double lineWidth = (nextNames as PdfVisualLineAnnotation).Line.Width;

                // Orders the endpoints by X so the range checks below can rely on pt1.X ≤ pt2.X. Y
                // is swapped too, to keep each point intact.
                if (pt1.X > pt2.X)
                {
                    double value = pt1.X;
                    pt1.X = pt2.X;
                    pt2.X = value;

                    value = pt1.Y;
                    pt1.Y = pt2.Y;
                    pt2.Y = value;
                }

                // A difference under 1 unit counts as horizontal or vertical. For those lines only
                // the range along the line is checked, and any other line requires p to lie inside
                // the segment's bounding box.
                bool isHorizontal = Math.Abs(pt1.Y - pt2.Y) < 1;
                bool isVertical = Math.Abs(pt1.X - pt2.X) < 1;

                if ((isHorizontal && p.X >= pt1.X && p.X <= pt2.X) ||
                    (isVertical && p.Y >= Math.Min(pt1.Y, pt2.Y) && p.Y <= Math.Max(pt1.Y, pt2.Y)) ||
                    (p.X >= pt1.X && p.X <= pt2.X && p.Y >= Math.Min(pt1.Y, pt2.Y) && p.Y <= Math.Max(pt1.Y, pt2.Y)))
                {
                    if (Math.Abs(pt2.X - pt1.X) > 0.00001)
                    {
                        // The distance from p to y = kx + b is |k·p.X − p.Y + b| / √(k²+1). For
                        // example, k = 1, b = 0 and p = (3,0) give about 2.12, a hit when
                        // lineWidth + 2 ≥ 2.12.
                        double k = (pt1.Y - pt2.Y) / (double)(pt1.X - pt2.X);
                        double b = pt1.Y - (k * pt1.X);
                        hit = (Math.Abs(k * p.X - p.Y + b) / Math.Sqrt(k * k + 1) <= (lineWidth + 2));
                    }
                    else
                    {
                        // For a vertical line only the horizontal distance matters, with the same
                        // lineWidth + 2 allowance.
                        hit = (Math.Abs(p.X - pt1.X) <= (lineWidth + 2));
                    }
                }
                else
                {
                    hit = false;
                }
            }

            return hit;
        }

        /// <summary>
        /// Tests whether (x,y) falls in a 12×12 box centred on the endpoint's drawing position. For
        /// example, an endpoint at (100,50) with zero offsets accepts x 94–105 and y 44–55, since
        /// Rectangle.Contains excludes the right and bottom edges.
        /// </summary>
        private bool IsOverEndPoint(int x, int y, PdfPoint endPoint)
        {
            Point pt = cancelList.ToggleAssembly(endPoint.X, endPoint.Y);

            Rectangle visBounds = new Rectangle(
                cancelList.PrintOptions + pt.X - 6,
                cancelList.ShowActivity + pt.Y - 6, 12, 12);

            return visBounds.Contains(x, y);
        }

        internal override RegistryContext SelectProcess(int x, int y, System.Drawing.Rectangle commandArgs)
        {
            if (IsOverEndPoint(x, y, (nextNames as PdfVisualLineAnnotation).StartPoint)
                || IsOverEndPoint(x, y, (nextNames as PdfVisualLineAnnotation).EndPoint))
            {
                return RegistryContext.wrapperCount;
            }
            else
            {
                return RegistryContext.lastFont;
            }
        }

        internal override AssistantEditor FormatCondition(object data)
        {
            // data must be a boxed Point, or the cast throws.
            Point clickPoint = (Point)data;
            // Index 0 means the start handle and 1 covers everything else, including a click on
            // neither handle. Where the two handles overlap, the start handle wins.
            int index = IsOverEndPoint(clickPoint.X, clickPoint.Y, (nextNames as PdfVisualLineAnnotation).StartPoint) ? 0 : 1;
            ConditionToken assistant = new ConditionToken(handlerHandle as PdfDocumentView, this);

            PdfPoint pdfPoint1 = (nextNames as PdfVisualLineAnnotation).StartPoint;
            PdfPoint pdfPoint2 = (nextNames as PdfVisualLineAnnotation).EndPoint;

            // The endpoints are converted with the same offsets IsOverEndPoint uses, so the
            // assistant starts from where the handles appear on screen.
            PointF startPoint = cancelList.ReduceToolbar(pdfPoint1.X, pdfPoint1.Y);
            startPoint.X += cancelList.PrintOptions;
            startPoint.Y += cancelList.ShowActivity;

            PointF endPoint = cancelList.ReduceToolbar(pdfPoint2.X, pdfPoint2.Y);
            endPoint.X += cancelList.PrintOptions;
            endPoint.Y += cancelList.ShowActivity;

            assistant.EnableDevice(new object[] { index, new PointF[] { startPoint, endPoint } });
            return assistant;
        }

        protected override void ExtractCommand(System.Drawing.Graphics graphics, Boolean handle)
        {
            PdfDocumentView doc = (PdfDocumentView)this.handlerHandle;

            DialogToken adorner = (DialogToken)doc.GetAnnotationResizeAdorner(0);

            // Handles are drawn only when handle is true; otherwise nothing is painted here.
            if (handle)
            {
                using (SolidBrush brush = adorner.AttachStream(doc.AnnotationSelectionRectangleAppearance))
                {
                    // The adorner's brush is placed on the shared appearance only for the two
                    // DisconnectFile calls.
                    doc.AnnotationSelectionRectangleAppearance.SelectSolution = brush;

                    PdfPoint pt1 = (nextNames as PdfVisualLineAnnotation).StartPoint;
                    Point point = cancelList.ToggleAssembly(pt1.X, pt1.Y);
                    adorner.DisconnectFile(graphics, cancelList.PrintOptions + point.X, cancelList.ShowActivity + point.Y, doc.AnnotationSelectionRectangleAppearance);

                    PdfPoint pt2 = (nextNames as PdfVisualLineAnnotation).EndPoint;
                    point = cancelList.ToggleAssembly(pt2.X, pt2.Y);
                    adorner.DisconnectFile(graphics, cancelList.PrintOptions + point.X, cancelList.ShowActivity + point.Y, doc.AnnotationSelectionRectangleAppearance);

                    // Cleared inside the using block so the shared appearance is not left
                    // referring to the brush after it is disposed.
                    doc.AnnotationSelectionRectangleAppearance.SelectSolution = null;

                }
            }
        }
    }
}
