/*
 * Page element for a line annotation whose hit tests use the segment between the annotation's
 * start and end points instead of its bounding box. Intersects and Contains test rectangles and
 * points against that segment. The endpoint handlers use IsNearEndPoint's 12-unit squares to start
 * a LineAnnotationCreator drag, and UpdateBounds writes the view's moved endpoints back to the
 * annotation.
 */
using System;
using System.Linq;
using MivaFen.View.Annotations;
using System.Windows;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class LineAnnotationElement : AnnotationElement
    {
        internal LineAnnotationElement(PdfVisualLineAnnotation annotation, PageContainer page) : base(annotation, page)
        {
        }

        /// <summary>
        /// The full handle mask 0xff applies unless the annotation is locked.
        /// </summary>
        internal override int GetResizableMask()
        {
            if (!visualAnnotation.Annotation.Locked)
            {
                return 0xff;
            }
            return 0;
        }

        internal override bool Intersects(Rect profile)
        {
            PdfVisualRectangle contentBox = page.ToPageRectangle(profile);

            double left = contentBox.Left;
            double right = contentBox.Left + contentBox.Width;

            double top = contentBox.Top;
            double bottom = contentBox.Top + contentBox.Height;

            PdfPoint startPoint = ((PdfVisualLineAnnotation)visualAnnotation).StartPoint;
            PdfPoint endPoint = ((PdfVisualLineAnnotation)visualAnnotation).EndPoint;

            // If both endpoints are at or past the same edge, the segment cannot enter the
            // rectangle. A segment lying exactly on an edge is rejected as well.
            if((startPoint.X <= left && endPoint.X <= left) ||
                (startPoint.Y <= top && endPoint.Y <= top) ||
                (startPoint.X >= right && endPoint.X >= right) ||
                (startPoint.Y >= bottom && endPoint.Y >= bottom))
            {
                return false;
            }

            // A near-vertical segment that passed the rejection has an X strictly between left and
            // right and a Y range reaching into the box, so it intersects.
            if (Math.Abs(endPoint.X - startPoint.X) > 0.00001)
            {
                double k = (endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X);
                // Half the stroke width times 1.41, roughly √2, widens every edge test.
                double thickness = ((PdfVisualLineAnnotation)visualAnnotation).Line.Width / 2d * 1.41;

                // This is the Y of the extended line at x = left, held in x. Example: start (0,0),
                // end (10,10), width 2, box left 2, right 4, top 5, bottom 7. That gives k = 1 and
                // Y = 2 here, which is outside 3.59..8.41. At the right edge Y = 4 falls inside,
                // so the rectangle intersects.
                double x = k * (left - startPoint.X) + startPoint.Y;
                if (x > top - thickness && x < bottom + thickness)
                {
                    return true;
                }
                
                x = k * (right - startPoint.X) + startPoint.Y;
                if (x > top - thickness && x < bottom + thickness)
                {
                    return true;
                }

                // This is the X at y = top, held in y. For a horizontal line k is 0, so the
                // division gives an infinite or NaN value and both comparisons fail.
                double y = (top - startPoint.Y) / k + startPoint.X;
                if (y > left - thickness && y < right + thickness)
                {
                    return true;
                }

                y = (bottom - startPoint.Y) / k + startPoint.X;
                if (y > left - thickness && y < right + thickness)
                {
                    return true;
                }

                return false;
            }

            return true;
        }


        /// <summary>
        /// Refines the base hit test: the point must lie within the segment's span and within the
        /// line width plus 2 of the line.
        /// </summary>
        internal override bool Contains(int posX, int posY)
        {
            var _flag = base.Contains(posX, posY);
            if (_flag == true)
            {
                var point = page.ToPagePoint(posX, posY);
                PdfPoint startPoint = ((PdfVisualLineAnnotation)visualAnnotation).StartPoint;
                PdfPoint endPoint = ((PdfVisualLineAnnotation)visualAnnotation).EndPoint;
                double thickness = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)visualAnnotation).Line.Width;
                bool sizeNotVisible, selectSizeNotAvailable;

                // Swaps whole points so that startPoint.X is the smaller X for the range checks
                // below.
                if (startPoint.X > endPoint.X)
                {
                    var temp = startPoint.X;
                    startPoint.X = endPoint.X;
                    endPoint.X = temp;
                    temp = startPoint.Y;
                    startPoint.Y = endPoint.Y;
                    endPoint.Y = temp;
                }

                // Segments under one unit tall or wide only need the point within their long
                // extent. All other segments need it inside their bounding box.
                sizeNotVisible = Math.Abs(startPoint.Y - endPoint.Y) < 1;
                selectSizeNotAvailable = Math.Abs(startPoint.X - endPoint.X) < 1;
                if (
                sizeNotVisible && point.X >= startPoint.X && point.X <= endPoint.X ||
                selectSizeNotAvailable && point.Y >= Math.Min(startPoint.Y, endPoint.Y) && point.Y <= Math.Max(startPoint.Y, endPoint.Y) ||
                point.X >= startPoint.X && point.X <= endPoint.X && point.Y >= Math.Min(startPoint.Y, endPoint.Y) && point.Y <= Math.Max(startPoint.Y, endPoint.Y))
                {
                    // Uses the distance |kx − y + b| / √(k²+1). Example: start (0,0), end (4,3),
                    // width 1 gives k = 0.75 and b = 0. Point (4,0) is then 3 / 1.25 = 2.4 from
                    // the line, which is within 1 + 2 = 3, so it is a hit.
                    if (Math.Abs(endPoint.X - startPoint.X) > 0.00001)
                    {
                        double k = (startPoint.Y - endPoint.Y) / (startPoint.X - endPoint.X);
                        double b = startPoint.Y - k * startPoint.X;

                        _flag = Math.Abs(k * point.X - point.Y + b) / Math.Sqrt(k * k + 1) <= thickness + 2;
                    }
                    else
                    {
                        _flag = Math.Abs(point.X - startPoint.X) <= thickness + 2;
                    }
                }
                else
                {
                    _flag = false;
                }
            }
            return _flag;
        }

        /// <summary>
        /// True when the point is within 6 units on each axis of the endpoint's pixel position,
        /// offset by the page's left and top.
        /// </summary>
        private bool IsNearEndPoint(double x, double y, MivaFen.Graphics.PdfPoint point)
        {
            var _point = page.ToPixelPoint(point.X, point.Y);
            Rect _rect = new Rect(page.Left + _point.X - 6, page.Top + _point.Y - 6, 12, 12);
            return _rect.Contains(x, y);
        }

        /// <summary>
        /// Bounds come from the given position and the view's size, both DPI-adjusted. The view's
        /// canvas endpoints, converted to page units, become the annotation's new points.
        /// </summary>
        internal override void UpdateBounds(double x, double y)
        {
            var lineView = view as LineAnnotationView;
            var start = page.View.ToPageUnits(lineView.CanvasStartPoint.X, lineView.CanvasStartPoint.Y);
            var end = page.View.ToPageUnits(lineView.CanvasEndPoint.X, lineView.CanvasEndPoint.Y);

            visualAnnotation.Marked = true;
            left = viewer.AdjustSizeWithScreenDpi(x);
            top = viewer.AdjustSizeWithScreenDpi(y);
            width = viewer.AdjustSizeWithScreenDpi(view.ActualWidth);
            height = viewer.AdjustSizeWithScreenDpi(view.ActualHeight);

            (visualAnnotation.Annotation as MivaFen.Annotations.PdfLineAnnotation).SetPoints(new PdfPoint(start.X, start.Y), new PdfPoint(end.X, end.Y));
        }

        internal override ResizeHandle HitTestHandle(int x, int y, Rect bounds)
        {
            if (IsNearEndPoint(x, y, ((PdfVisualLineAnnotation)visualAnnotation).StartPoint) ||
                IsNearEndPoint(x, y, ((PdfVisualLineAnnotation)visualAnnotation).EndPoint))
            {
                return ResizeHandle.timerID;
            }
            return ResizeHandle.uriMap;
        }

        /// <summary>
        /// Expects a boxed Point. Index 0 drags the start point only when the pointer is near it;
        /// any other position drags the end point (1).
        /// </summary>
        internal override InteractionAssistant FindNetwork(object param)
        {
            Point point = (Point)param;
            int num = (!IsNearEndPoint(point.X, point.Y, ((PdfVisualLineAnnotation)visualAnnotation).StartPoint)) ? 1 : 0;
            var query = new LineAnnotationCreator(viewer as PdfDocumentView, this);
            PdfPoint startPoint = ((PdfVisualLineAnnotation)visualAnnotation).StartPoint;
            PdfPoint endPoint = ((PdfVisualLineAnnotation)visualAnnotation).EndPoint;
            var start = page.ToPixelPoint(startPoint.X, startPoint.Y);
            var end = page.ToPixelPoint(endPoint.X, endPoint.Y);
            query.BeginEndPointDrag(new object[] { num, new Point[] { start, end } });
            return query;
        }

        /// <summary>
        /// Returns null when the viewer is not a PdfDocumentView or its handle style is not Round,
        /// Square or Diamond.
        /// </summary>
        internal override SelectionAdorner CreateSelectionAdorner(int resizableMask, bool skipFirstMouseUp)
        {
            var visual = base.view as LineAnnotationView;
            visual.InitEndPoints();
            SelectionAdorner handle = null;
            PdfDocumentView view = viewer as PdfDocumentView;
            if (view != null)
            {
                switch (view.ResizeHandleStyle)
                {
                    case ResizeHandleStyle.Round:
                        handle = new RoundHandlesLineSelectionAdorner(base.view as AnnotationView, resizableMask, skipFirstMouseUp);
                        break;
                    case ResizeHandleStyle.Square:
                        handle = new SquareHandlesLineSelectionAdorner(base.view as AnnotationView, resizableMask, skipFirstMouseUp);
                        break;
                    case ResizeHandleStyle.Diamond:
                        handle = new DiamondHandlesLineSelectionAdorner(base.view as AnnotationView, resizableMask, skipFirstMouseUp);
                        break;
                }
            }

            return handle;
        }

        internal override AnnotationView CreateView() => new LineAnnotationView(this);
    }
}
