/*
 * Handles the geometry of a line annotation. LoadDirectory tests whether the line crosses a
 * selection rectangle, and OrderPlugin narrows the base hit test by the point's distance from the
 * line. Two 12-pixel handles centred on the endpoints serve ProcessConnection, DisableGroup and
 * the selected-state drawing. Positions convert between page and view through colorID, and Join
 * and DisposeContext are added as an offset to view positions. ViewDialog returns 255 when the
 * annotation is unlocked and 0 when it is locked.
 */
using MivaFen.Graphics;
using System.Drawing;
using MivaFen.Annotations;
using System;

namespace MivaFen.View.Win
{
    internal class ToolbarAttribute: MenuInvoker
    {
        internal ToolbarAttribute(MivaFen.View.Annotations.PdfVisualLineAnnotation annotation, VectorSet owner): base(annotation, owner)
        {
        }
        
        protected override int ViewDialog()
        {
            if (!previousGenerator.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }
        
        internal override bool LoadDirectory(Rectangle selection)
        {
            // The edges derived below treat Top as the smaller Y and Bottom as the larger.
            PdfVisualRectangle visualRect = colorID.DetachTeltanex(selection);
            double left = visualRect.Left;
            double top = visualRect.Top;
            double right = visualRect.Left + visualRect.Width;
            double bottom = visualRect.Top + visualRect.Height;
            PdfPoint start = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).StartPoint;
            PdfPoint end = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).EndPoint;
            // Quick reject: if both endpoints lie on the same outer side of the rectangle (left,
            // above, right or below), the segment cannot cross it.
            if (start.X <= left && end.X <= left || (start.Y <= top && end.Y <= top || (start.X >= right && end.X >= right || start.Y >= bottom && end.Y >= bottom)))
            {
                return false;
            }
            // For a non-vertical line, the infinite line through the endpoints is tested against
            // each of the four edges, widened by half the stroke width times 1.41. Example: start
            // (0,0), end (10,10), a rectangle with left 2, top 3, right 4, bottom 5, and width 2
            // give slope 1 and tolerance 1.41. The line meets the left edge at y 2, which lies
            // inside 1.59..6.41, so the result is true.
            if (Math.Abs(end.X - start.X) > 1e-05)
            {
                double slope = (end.Y - start.Y) / (end.X - start.X);
                double tolerance = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).Line.Width / 2d * 1.41;
                double y = slope * (left - start.X) + start.Y;
                if (y > top - tolerance && y < bottom + tolerance)
                {
                    return true;
                }
                y = slope * (right - start.X) + start.Y;
                if (y > top - tolerance && y < bottom + tolerance)
                {
                    return true;
                }
                // With a slope of 0, this division yields an infinity or NaN instead of throwing,
                // and the comparisons then fail. Horizontal lines therefore depend on the left and
                // right edge tests.
                double x = (top - start.Y) / slope + start.X;
                if (x > left - tolerance && x < right + tolerance)
                {
                    return true;
                }
                x = (bottom - start.Y) / slope + start.X;
                if (x > left - tolerance && x < right + tolerance)
                {
                    return true;
                }
                return false;
            }
            // A near-vertical line that passed the reject test lies within the rectangle's X span
            // and either spans or enters its Y range, so it is treated as crossing.
            return true;
        }
        
        internal override bool OrderPlugin(int x, int y)
        {
            // Only a base hit is narrowed further; a base miss returns false with no more tests.
            bool hit = base.OrderPlugin(x, y);
            if (hit)
            {
                // The screen point is mapped into page space so it can be compared with the
                // endpoints.
                PdfPoint point = colorID.DeleteStore(x, y);
                PdfPoint start = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).StartPoint;
                PdfPoint end = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).EndPoint;
                double width = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).Line.Width;
                bool vertical;
                // Ordering the endpoints by X lets the start.X..end.X span checks below work
                // whichever way the line was drawn.
                if (start.X > end.X)
                {
                    double temp = start.X;
                    start.X = end.X;
                    end.X = temp;
                    temp = start.Y;
                    start.Y = end.Y;
                    end.Y = temp;
                }
                // For lines within 1 unit of horizontal or vertical, only the long axis is
                // checked, because their bounding box is too thin to contain a nearby point.
                bool horizontal = Math.Abs(start.Y - end.Y) < 1d;
                vertical = Math.Abs(start.X - end.X) < 1d;
                // A point outside the relevant span misses, even when it is close to the extended
                // line.
                if (horizontal && (point.X >= start.X && point.X <= end.X) || (vertical && (point.Y >= Math.Min(start.Y, end.Y) && point.Y <= Math.Max(start.Y, end.Y)) || point.X >= start.X && point.X <= end.X && point.Y >= Math.Min(start.Y, end.Y) && point.Y <= Math.Max(start.Y, end.Y)))
                {
                    // The perpendicular distance from the line y = slope·x + intercept must be at
                    // most width + 2. Example: start (0,0), end (10,0), width 1 and point (5,2)
                    // make a horizontal line with X in span, and the distance is |0 − 2 + 0| / 1 =
                    // 2, which is within 3, so it is a hit.
                    if (Math.Abs(end.X - start.X) > 1e-05)
                    {
                        double slope = (start.Y - end.Y) / (start.X - end.X);
                        double intercept = start.Y - slope * start.X;
                        hit = Math.Abs(slope * point.X - point.Y + intercept) / Math.Sqrt(slope * slope + 1d) <= width + 2d;
                    }
                    else
                    {
                        // For a near-vertical line, the horizontal offset alone is the distance.
                        hit = Math.Abs(point.X - start.X) <= width + 2d;
                    }
                }
                else
                {
                    hit = false;
                }
            }
            return hit;
        }
        
        private bool IsOverHandle(int x, int y, PdfPoint point)
        {
            // The handle is a 12×12 square centred on the endpoint's view position plus the
            // Join/DisposeContext offset. Example: location (100,50), Join 10 and DisposeContext
            // 20 give a square covering x 104..115 and y 64..75, because Rectangle.Contains
            // excludes the right and bottom edges.
            Point location = colorID.InsertAction(point.X, point.Y);
            Rectangle handle = new Rectangle(colorID.Join + location.X - 6, colorID.DisposeContext + location.Y - 6, 12, 12);
            return handle.Contains(x, y);
        }
        
        internal override CommandSet ProcessConnection(int x, int y, Rectangle bounds)
        {
            // The start handle is checked first. Either handle gives lockEnabled; anywhere else
            // gives nodeDisposed.
            if (IsOverHandle(x, y, ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).StartPoint) || IsOverHandle(x, y, ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).EndPoint))
            {
                return CommandSet.lockEnabled;
            }
            return CommandSet.nodeDisposed;
        }
        
        internal override QueueEventArgs DisableGroup(object state)
        {
            // state must be a boxed Point; any other value throws when it is unboxed.
            Point location = (Point)state;
            // Index 0 selects the start handle. Any other location, including one over neither
            // handle, gives 1, the end handle.
            int handleIndex = !IsOverHandle(location.X, location.Y, ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).StartPoint) ? 1 : 0;
            MenuItemSet result = new MenuItemSet(childGenerator, this);
            PdfPoint start = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).StartPoint;
            PdfPoint end = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).EndPoint;
            // Both endpoints go into the result as float view positions, with the same offset
            // IsOverHandle uses, in start-then-end order to match the index above.
            PointF startLocation = colorID.PrintGroup(start.X, start.Y);
            startLocation.X = startLocation.X + colorID.Join;
            startLocation.Y = startLocation.Y + colorID.DisposeContext;
            PointF endLocation = colorID.PrintGroup(end.X, end.Y);
            endLocation.X = endLocation.X + colorID.Join;
            endLocation.Y = endLocation.Y + colorID.DisposeContext;
            object[] args = new object[2];
            args[0] = handleIndex;
            args[1] = new PointF[]{startLocation, endLocation};
            result.ConnectCondition(args);
            return result;
        }
        
        protected override void UnregisterFunction(System.Drawing.Graphics graphics, bool selected)
        {
            // Nothing is drawn unless the annotation is selected.
            NodeHelper helper = childGenerator.UnregisterForm(0);
            if (selected)
            {
                // The brush sits on the appearance only for the two NavigateToolbox calls. It is
                // cleared before the using block disposes it, so the appearance is not left
                // holding a disposed brush.
                using (SolidBrush brush = helper.ClearAspect(childGenerator.AnnotationSelectionRectangleAppearance))
                {
                    childGenerator.AnnotationSelectionRectangleAppearance.ExitGroup = brush;
                    PdfPoint start = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).StartPoint;
                    Point startLocation = colorID.InsertAction(start.X, start.Y);
                    helper.NavigateToolbox(graphics, colorID.Join + startLocation.X, colorID.DisposeContext + startLocation.Y, childGenerator.AnnotationSelectionRectangleAppearance);
                    PdfPoint end = ((MivaFen.View.Annotations.PdfVisualLineAnnotation)previousGenerator).EndPoint;
                    Point endLocation = colorID.InsertAction(end.X, end.Y);
                    helper.NavigateToolbox(graphics, colorID.Join + endLocation.X, colorID.DisposeContext + endLocation.Y, childGenerator.AnnotationSelectionRectangleAppearance);
                    childGenerator.AnnotationSelectionRectangleAppearance.ExitGroup = null;
                }
            }
        }
    }
}
