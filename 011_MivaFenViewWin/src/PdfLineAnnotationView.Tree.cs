/*
 * VectorSettings fits a line annotation to the arrow tool. It sets opacity from the lock state,
 * tests the line against a selection rectangle and against a single point, and lets either end of
 * the line be dragged. Screen positions go through lastNode into page coordinates (CloseFunction,
 * ResolveSelection) or back to screen (CleanSelection, CleanFile), with HideStore and DeletePane
 * added as screen offsets. IsOverEndPoint is shared by InsertBuilder and EditBitmap, so the result
 * reported for a position and the end chosen for dragging come from the same handle box.
 */
using System;
using MivaFen.View.Forms;
using MivaFen.Annotations;
using System.Drawing;
using MivaFen.View.Annotations;
using MivaFen.Graphics;
using System.Drawing.Imaging;


namespace MivaFen.View.Win
{
    // represents the class that handles the PdfLineAnnotation moving with the arrow tool
    class VectorSettings : ToolboxTree
    {
        // initialize new instance of VectorSettings class
        internal VectorSettings(MivaFen.View.Annotations.PdfVisualLineAnnotation annotation, ActivatorStream pageHost)
            : base(annotation, pageHost)
        {
        }

        // returns the opacity, which depends on the lock state
        protected override int DeleteAddin()
        {
            // An unlocked line gets full opacity (0xFF) and a locked one gets 0.
            if (childVersion.Annotation.Locked == false)
            {
                return 0xFF;
            }

            return 0;
        }

        // tests whether the line crosses the selection rectangle
        internal override bool PublishEditor(System.Drawing.Rectangle selection)
        {
            // The screen selection is converted to page coordinates so that it can be compared
            // directly with the line's end points.
            PdfVisualRectangle pdfRectangle = lastNode.CloseFunction(selection);
            var left = pdfRectangle.Left;
            var top = pdfRectangle.Top;
            var right = pdfRectangle.Left + pdfRectangle.Width;
            // The bottom adds the converted page height, like the right edge, which uses the page
            // width.
            var bottom = pdfRectangle.Top + pdfRectangle.Height;

            PdfPoint startPoint = (childVersion as PdfVisualLineAnnotation).StartPoint;
            PdfPoint endPoint = (childVersion as PdfVisualLineAnnotation).EndPoint;

            // Quick rejection: when both ends lie on the outer side of the same edge, the segment
            // cannot reach the rectangle. For example, with left = 10 and end X values of 2 and 8,
            // the result is false.
            if ((startPoint.X <= left && endPoint.X <= left) || (startPoint.Y <= top && endPoint.Y <= top) ||
                 (startPoint.X >= right && endPoint.X >= right) || (startPoint.Y >= bottom && endPoint.Y >= bottom))
            {
                return false;
            }

            // A slope exists only for a line that is not vertical. A vertical line that passes the
            // rejection test above counts as crossing the rectangle.
            if (System.Math.Abs(endPoint.X - startPoint.X) > 0.00001)
            {
                double slope = (endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X);

                // The tolerance is half the line width times about √2, which widens each edge
                // range so that a thick line grazing a corner still counts. A width of 4 gives
                // 2.82.
                double tolerance = (childVersion as PdfVisualLineAnnotation).Line.Width / 2 * 1.41;

                // This is the Y at which the infinite line meets the left edge. A value inside
                // top..bottom, widened by the tolerance, means the line crosses that edge.
                double crossing = slope * (left - startPoint.X) + startPoint.Y;

                if (crossing > top - tolerance && crossing < bottom + tolerance)
                {
                    return true;
                }

                crossing = slope * (right - startPoint.X) + startPoint.Y;

                if (crossing > top - tolerance && crossing < bottom + tolerance)
                {
                    return true;
                }

                // The line equation is inverted to get the X where the line meets the top edge.
                // With slope 0 the division gives an infinite or NaN value, which fails both
                // comparisons, so a horizontal line depends on the side-edge tests.
                crossing = (top - startPoint.Y) / slope + startPoint.X;

                if (crossing > left - tolerance && crossing < right + tolerance)
                {
                    return true;
                }

                crossing = (bottom - startPoint.Y) / slope + startPoint.X;

                if (crossing > left - tolerance && crossing < right + tolerance)
                {
                    return true;
                }

                // None of the four edges is crossed within the tolerance.
                return false;
            }
            else
            {
                return true;
            }
        }

        // tests whether the given point lies on the line
        internal override bool CleanTreeNode(int x, int y)
        {
            // The base test acts as a gate, and only a point it accepts is measured against the
            // line itself.
            bool isHit = base.CleanTreeNode(x, y);

            if (isHit)
            {
                PdfPoint point = lastNode.ResolveSelection(x, y);

                PdfPoint startPoint = (childVersion as PdfVisualLineAnnotation).StartPoint;
                PdfPoint endPoint = (childVersion as PdfVisualLineAnnotation).EndPoint;

                double lineWidth = (childVersion as PdfVisualLineAnnotation).Line.Width;

                // The ends are ordered so that the start has the smaller X, which lets the X span
                // be checked as start..end.
                if (startPoint.X > endPoint.X)
                {
                    double temp = startPoint.X;
                    startPoint.X = endPoint.X;
                    endPoint.X = temp;

                    temp = startPoint.Y;
                    startPoint.Y = endPoint.Y;
                    endPoint.Y = temp;
                }

                // Ends less than 1 unit apart count as horizontal or vertical. For these, only the
                // X or Y span is checked, because their bounding box is nearly flat.
                bool isHorizontal = (System.Math.Abs(startPoint.Y - endPoint.Y) < 1) ? true : false;
                bool isVertical = (System.Math.Abs(startPoint.X - endPoint.X) < 1) ? true : false;

                // In every other case the point must lie inside the bounding box of the segment.
                if ((isHorizontal && (point.X >= startPoint.X && point.X <= endPoint.X)) ||
                    (isVertical && (point.Y >= System.Math.Min(startPoint.Y, endPoint.Y) &&
                                    point.Y <= System.Math.Max(startPoint.Y, endPoint.Y))) ||
                    (point.X >= startPoint.X && point.X <= endPoint.X &&
                     point.Y >= System.Math.Min(startPoint.Y, endPoint.Y) &&
                     point.Y <= System.Math.Max(startPoint.Y, endPoint.Y)))
                {
                    if (System.Math.Abs(endPoint.X - startPoint.X) > 0.00001)
                    {
                        // The distance from the point to the line is |m·x − y + b| / √(m²+1), and
                        // it is accepted within line width + 2. For the line from (0,0) to
                        // (10,10), m = 1 and b = 0, so the point (5,7) is |5 − 7| / √2 ≈ 1.41 away
                        // and hits at any width.
                        double slope = (startPoint.Y - endPoint.Y) / (double)(startPoint.X - endPoint.X);
                        double intercept = startPoint.Y - slope * startPoint.X;

                        isHit = System.Math.Abs(slope * point.X - point.Y + intercept) / Math.Sqrt(slope * slope + 1) <= (lineWidth + 2);
                    }
                    else
                    {
                        // A near-vertical line uses only the horizontal distance from the start X.
                        isHit = System.Math.Abs(point.X - startPoint.X) <= (lineWidth + 2);
                    }
                }
                else
                {
                    isHit = false;
                }
            }

            return isHit;
        }

        // tests whether the given point lies on the handle of a line end
        private bool IsOverEndPoint(int x, int y, PdfPoint endPoint)
        {
            // The handle is a 12×12 box centred on the end's screen position.
            Point screenPoint = lastNode.CleanSelection(endPoint.X, endPoint.Y);

            Rectangle handleBounds = new Rectangle(lastNode.HideStore + screenPoint.X - 6, lastNode.DeletePane + screenPoint.Y - 6, 12, 12);

            return handleBounds.Contains(x, y);
        }

        // the InsertBuilder method
        internal override TeltanexInfo InsertBuilder(int x, int y, Rectangle bounds)
        {
            // When the position is over either end handle the result is queryID, and otherwise it
            // is reasonSet.
            if (IsOverEndPoint(x, y, (childVersion as PdfVisualLineAnnotation).StartPoint) ||
                 IsOverEndPoint(x, y, (childVersion as PdfVisualLineAnnotation).EndPoint))
            {
                return TeltanexInfo.queryID;
            }
            else
            {
                return TeltanexInfo.reasonSet;
            }
        }

        // creates the tool that moves a line end
        internal override ComponentType EditBitmap(object state)
        {
            System.Drawing.Point location = (System.Drawing.Point)state;
            // The state is the mouse location. The index is 0 over the start handle and 1
            // otherwise, so any position not over the start selects the end point.
            int pointIndex = IsOverEndPoint(location.X, location.Y, (childVersion as PdfVisualLineAnnotation).StartPoint) ? 0 : 1;

            DomainProvider tool = new DomainProvider(valuesSet as PdfDocumentView, this);
            PdfPoint startPoint = (childVersion as PdfVisualLineAnnotation).StartPoint;
            PdfPoint endPoint = (childVersion as PdfVisualLineAnnotation).EndPoint;

            // Both ends are converted to float screen points with the same offsets the handles
            // use. They are then passed to the tool together with the index of the end to move.
            PointF screenStart = lastNode.CleanFile(startPoint.X, startPoint.Y);
            screenStart.X = screenStart.X + lastNode.HideStore;
            screenStart.Y = screenStart.Y + lastNode.DeletePane;

            PointF screenEnd = lastNode.CleanFile(endPoint.X, endPoint.Y);
            screenEnd.X = screenEnd.X + lastNode.HideStore;
            screenEnd.Y = screenEnd.Y + lastNode.DeletePane;

            tool.ConnectClient(pointIndex, new PointF[] { screenStart, screenEnd });

            return tool;
        }

        // draws the handles of the line ends
        protected override void TestNetwork(System.Drawing.Graphics graphics, bool isSelected)
        {
            PdfDocumentView view = valuesSet as PdfDocumentView;

            BitmapType adorner = (BitmapType)view.GetAnnotationResizeAdorner(0);

            if (isSelected == true)
            {
                // The brush is placed on the appearance only while both handles are drawn. It is
                // cleared before the using block disposes of it, so the appearance never holds a
                // disposed brush.
                using (System.Drawing.SolidBrush brush = adorner.GeneratePackage(view.AnnotationSelectionRectangleAppearance))
                {
                    view.AnnotationSelectionRectangleAppearance.SearchQueue = brush;

                    PdfPoint startPoint = (childVersion as PdfVisualLineAnnotation).StartPoint;
                    Point screenStart = lastNode.CleanSelection(startPoint.X, startPoint.Y);

                    adorner.DisconnectView(graphics, lastNode.HideStore + screenStart.X, lastNode.DeletePane + screenStart.Y, view.AnnotationSelectionRectangleAppearance);

                    PdfPoint endPoint = (childVersion as PdfVisualLineAnnotation).EndPoint;
                    Point screenEnd = lastNode.CleanSelection(endPoint.X, endPoint.Y);

                    adorner.DisconnectView(graphics, lastNode.HideStore + screenEnd.X, lastNode.DeletePane + screenEnd.Y, view.AnnotationSelectionRectangleAppearance);
                    view.AnnotationSelectionRectangleAppearance.SearchQueue = null;
                }
            }
        }
    }
}
