/*
 * Converts a GraphicPath linked list into a frozen WPF Path whose geometry has one figure per
 * move-to. ShowSymbol walks the items once, transforms every point through the given matrix and
 * appends line and Bezier segments to the current figure. At each move-to it calls AllocateCommand
 * to decide whether that figure is closed. The static tables map small integer indexes to WPF
 * line-join, line-cap and fill-rule values.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class PaneTree
    {
        /// <summary>
        /// Indexes 0, 1 and 2 map to Miter, Round and Bevel; an index outside 0..2 throws
        /// IndexOutOfRangeException, and the cap table below works the same way.
        /// </summary>
        internal static PenLineJoin[] fontToken = new PenLineJoin[] { PenLineJoin.Miter, PenLineJoin.Round, PenLineJoin.Bevel };
        internal static PenLineCap[] nextNode = new PenLineCap[] { PenLineCap.Flat, PenLineCap.Round, PenLineCap.Square };
        /// <summary>
        /// Index 0 is EvenOdd and 1 is Nonzero.
        /// </summary>
        internal static FillRule[] currentData = new FillRule[] { FillRule.EvenOdd, FillRule.Nonzero };

        /// <summary>
        /// Each figure is closed or left open based on whether its own subpath holds a Close
        /// command; a Close in a later subpath does not affect an earlier figure.
        /// </summary>
        internal static Path ShowSymbol(GraphicPath graphicPath, PdfMatrix matrix, bool isStroked, bool isFilled, FillRule fillRule)
        {
            // lastX and lastY hold the last end point already transformed to output space, so the
            // type 4 curve can reuse it without transforming it again.
            double lastX = 0;
            double lastY = 0;
            double x1, y1, x2, y2, x3, y3;

            var data = new Path();

            var geometry = new PathGeometry();
            geometry.FillRule = fillRule;

            System.Windows.Media.PathFigure figure = null;

            GraphicPathItem item = graphicPath.Start;
            // Each move-to below computes it for its own subpath before setting IsClosed.
            GraphicPathItem closeItem;

            while (item != null)
            {
                // Commands 0 (Stop) and 6 (Close) have no case and move straight on to the next
                // item; a Close only takes effect through IsClosed, set at the preceding move-to.
                switch (item.ItemCommand)
                {
                    case 1: // move to
                        x1 = item.Points[0];
                        y1 = item.Points[1];

                        matrix.TransformPoint(ref x1, ref y1);

                        figure = new PathFigure();
                        geometry.Figures.Add(figure);

                        figure.StartPoint = new System.Windows.Point(x1, y1);

                        // IsClosed is fixed when the figure starts, using the Close search over
                        // this subpath.
                        closeItem = AllocateCommand(item);
                        figure.IsClosed = closeItem != null;
                        figure.IsFilled = isFilled;

                        lastX = x1;
                        lastY = y1;
                        break;

                    // Segments are added to figure, so the path must begin with a move-to; a
                    // line-to or curve first would find figure null and throw
                    // NullReferenceException.
                    case 2: // line to
                        x1 = item.Points[0];
                        y1 = item.Points[1];

                        matrix.TransformPoint(ref x1, ref y1);

                        var lineSegment = new LineSegment(new System.Windows.Point(x1, y1), isStroked);
                        lineSegment.IsSmoothJoin = true;
                        figure.Segments.Add(lineSegment);

                        lastX = x1;
                        lastY = y1;
                        break;

                    case 3: // curve to
                        x1 = item.Points[0];
                        y1 = item.Points[1];

                        matrix.TransformPoint(ref x1, ref y1);

                        x2 = item.Points[2];
                        y2 = item.Points[3];

                        matrix.TransformPoint(ref x2, ref y2);

                        x3 = item.Points[4];
                        y3 = item.Points[5];

                        matrix.TransformPoint(ref x3, ref y3);

                        var bezierSegment = new BezierSegment(new System.Windows.Point(x1, y1), new System.Windows.Point(x2, y2), new System.Windows.Point(x3, y3), isStroked);
                        bezierSegment.IsSmoothJoin = true;
                        figure.Segments.Add(bezierSegment);

                        lastX = x3;
                        lastY = y3;
                        break;

                    // The first control point is the current point. After a line to (10,20), this
                    // curve uses (10,20) and (x1,y1) as control points and ends at (x2,y2).
                    case 4: // curve to, copy current point
                        x1 = item.Points[0];
                        y1 = item.Points[1];

                        matrix.TransformPoint(ref x1, ref y1);

                        x2 = item.Points[2];
                        y2 = item.Points[3];

                        matrix.TransformPoint(ref x2, ref y2);

                        var bezierSegment1 = new BezierSegment(new System.Windows.Point(lastX, lastY), new System.Windows.Point(x1, y1), new System.Windows.Point(x2, y2), isStroked);
                        bezierSegment1.IsSmoothJoin = true;
                        figure.Segments.Add(bezierSegment1);

                        lastX = x2;
                        lastY = y2;
                        break;

                    // Here the second control point equals the end point, so (x2,y2) is passed
                    // twice.
                    case 5: // curve to, copy final point
                        x1 = item.Points[0];
                        y1 = item.Points[1];

                        matrix.TransformPoint(ref x1, ref y1);

                        x2 = item.Points[2];
                        y2 = item.Points[3];

                        matrix.TransformPoint(ref x2, ref y2);

                        var bezierSegment2 = new BezierSegment(new System.Windows.Point(x1, y1), new System.Windows.Point(x2, y2), new System.Windows.Point(x2, y2), isStroked);
                        bezierSegment2.IsSmoothJoin = true;
                        figure.Segments.Add(bezierSegment2);

                        lastX = x2;
                        lastY = y2;
                        break;
                }

                item = item.Next;
            }

            // Freezing makes the geometry read-only and lets it be used from threads other than
            // the one that created it.
            geometry.Freeze();
            // Only Data is set; brushes and pen settings on the returned Path are left to the
            // caller.
            data.Data = geometry;

            return data;
        }

        /// <summary>
        /// Returns the first Close item from the given one up to the next move-to, or null if none
        /// exists. A path made of exactly move-to, line-to, close also returns null, so that single
        /// segment is drawn as an open line rather than a closed figure.
        /// </summary>
        private static GraphicPathItem AllocateCommand(GraphicPathItem item)
        {
            GraphicPathItem closeItem = null;

            // This shortcut applies only when these three items are the whole remaining list,
            // because Next.Next.Next must be null.
            if (item != null &&
                item.ItemCommand == GraphicPathItemCommand.MoveTo &&
                item.Next != null && item.Next.ItemCommand == GraphicPathItemCommand.LineTo &&
                item.Next.Next != null && item.Next.Next.ItemCommand == GraphicPathItemCommand.Close && item.Next.Next.Next == null)
            {
                return null;
            }

            // The current item is tested for Close before stepping, so the starting move-to never
            // ends the scan; the next move-to does.
            while (item != null)
            {
                if (item.ItemCommand == GraphicPathItemCommand.Close)
                {
                    closeItem = item;
                    break;
                }

                item = item.Next;

                if (item != null && item.ItemCommand == GraphicPathItemCommand.MoveTo)
                {
                    break;
                }
            }

            return closeItem;
        }
    }
}
