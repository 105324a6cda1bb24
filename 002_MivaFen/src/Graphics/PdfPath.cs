using System;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a graphics path.
    /// </summary>
    public class PdfPath
    {
        /// <summary>
        /// Operators are appended to this stream in call order, so the order of path calls is the
        /// order the operators appear in the content.
        /// </summary>
        private MivaFen.Core.PdfBlockStream pathContent;
        private double minX, minY, maxX, maxY;
        private PdfPoint pdfCurrentPoint, pdfStartPoint;
        private PdfPoint pathControlPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPath"/> class.
        /// </summary>
        public PdfPath()
        {
            pathContent = new MivaFen.Core.PdfBlockStream();
            pdfCurrentPoint = new PdfPoint();
            pdfStartPoint = new PdfPoint();
            pathControlPoint = null;
            // Bounds start inverted so that the first point sets all four edges; if no point is
            // ever added, Bounds has negative width and height.
            minX = minY = double.MaxValue;
            maxX = maxY = double.MinValue;
        }

        internal MivaFen.Core.PdfBlockStream PathContent
        {
            get { return pathContent; }
        }

        internal PdfPoint CurrentPoint
        {
            get { return pdfCurrentPoint; }
        }

        internal PdfVisualRectangle Bounds
        {
            // Width and height come from the extremes, e.g. points (10,20) and (40,5) give a
            // rectangle at (10,5) of size 30 by 15.
            get { return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY); }
        }

        /// <summary>
        /// Each edge is tested on its own rather than with else-if, because the very first point
        /// must update both the minimum and the maximum.
        /// </summary>
        private void UpdateBounds(double x, double y)
        {
            if (x < minX)
            {
                minX = x;
            }
            if (y < minY)
            {
                minY = y;
            }
            if (x > maxX)
            {
                maxX = x;
            }
            if (y > maxY)
            {
                maxY = y;
            }
        }

        /// <summary>
        /// Marks the beginning of a new subpath.
        /// </summary>
        /// <param name="x">The x-coordinate of the start of the new subpath.</param>
        /// <param name="y">The y-coordinate of the start of the new subpath.</param>
        public void StartSubpath(double x, double y)
        {
            pdfCurrentPoint.X = x;
            pdfCurrentPoint.Y = y;
            pdfStartPoint.X = x;
            pdfStartPoint.Y = y;
            ContentOperatorWriter.MoveTo(pathContent, x, y);
            // Clearing the reflected control point means a following smooth curve starts its
            // tangent from the current point instead.
            pathControlPoint = null;
            UpdateBounds(x, y);
        }

        /// <summary>
        /// The new start is the current point shifted by the offsets, and it also becomes the point
        /// that CloseSubpath returns to.
        /// </summary>
        internal void RelativeStartSubpath(double dx, double dy)
        {
            pdfCurrentPoint.X += dx;
            pdfCurrentPoint.Y += dy;
            pdfStartPoint.X = pdfCurrentPoint.X;
            pdfStartPoint.Y = pdfCurrentPoint.Y;
            ContentOperatorWriter.MoveTo(pathContent, pdfCurrentPoint.X, pdfCurrentPoint.Y);
            pathControlPoint = null;
            UpdateBounds(pdfCurrentPoint.X, pdfCurrentPoint.Y);
        }

        /// <summary>
        /// Joins the last point to the specified point with a straight line.
        /// </summary>
        /// <param name="x">The x-coordinate of the end point.</param>
        /// <param name="y">The y-coordinate of the end point.</param>
        public void AddLineTo(double x, double y)
        {
            pdfCurrentPoint.X = x;
            pdfCurrentPoint.Y = y;
            ContentOperatorWriter.LineTo(pathContent, x, y);
            pathControlPoint = null;
            UpdateBounds(pdfCurrentPoint.X, pdfCurrentPoint.Y);
        }

        internal void RelativeLineTo(double dx, double dy)
        {
            pdfCurrentPoint.X += dx;
            pdfCurrentPoint.Y += dy;
            ContentOperatorWriter.LineTo(pathContent, pdfCurrentPoint.X, pdfCurrentPoint.Y);
            pathControlPoint = null;
            UpdateBounds(pdfCurrentPoint.X, pdfCurrentPoint.Y);
        }

        /// <summary>
        /// Joins the last point to each of the points specified by the <paramref name="points"/> argument in order with straight lines.
        /// </summary>
        /// <param name="points">An array containing a set of points defining path points.</param>
        public void AddPolyLineTo(PdfPoint[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points", "points cannot be null.");
            }

            // Each point gets a line segment in order; an empty array writes nothing and leaves
            // the current point where it was.
            for (int i = 0; i < points.Length; i++)
            {
                ContentOperatorWriter.LineTo(pathContent, points[i].X, points[i].Y);
                UpdateBounds(points[i].X, points[i].Y);
            }
            if (points.Length > 0)
            {
                pdfCurrentPoint.X = points[points.Length - 1].X;
                pdfCurrentPoint.Y = points[points.Length - 1].Y;
            }
            pathControlPoint = null;
        }

        /// <summary>
        /// Adds a closed polygon defined by the specified points.
        /// </summary>
        /// <param name="points">An array containing a set of points.</param>
        /// <exception cref="System.ArgumentNullException">points is null or empty.</exception>
        public void AddPolygon(PdfPoint[] points)
        {
            // An empty array is rejected because the first point is needed to start the subpath.
            if (points == null || points.Length == 0)
            {
                throw new ArgumentNullException("points", "points cannot be null or empty.");
            }
            ContentOperatorWriter.MoveTo(pathContent, points[0].X, points[0].Y);
            UpdateBounds(points[0].X, points[0].Y);
            for (int i = 1; i < points.Length; i++)
            {
                ContentOperatorWriter.LineTo(pathContent, points[i].X, points[i].Y);
                UpdateBounds(points[i].X, points[i].Y);
            }
            // The closing operator is written after the last line, so the polygon always ends
            // closed even though the current point is left at the last vertex.
            ContentOperatorWriter.ClosePath(pathContent);
            pdfCurrentPoint.X = points[points.Length - 1].X;
            pdfCurrentPoint.Y = points[points.Length - 1].Y;
            pathControlPoint = null;
        }

        /// <summary>
        /// Adds an elliptical arc to the current path.
        /// </summary>
        /// <param name="left">The x-coordinate of the top-left corner of the rectangle that defines the ellipse from which the arc is obtained.</param>
        /// <param name="top">The y-coordinate of the top-left corner of the rectangle that defines the ellipse from which the arc is obtained.</param>
        /// <param name="width">The width of the rectangle that defines the ellipse from which the arc is obtained.</param>
        /// <param name="height">The height of the rectangle that defines the ellipse from which the arc is obtained.</param>
        /// <param name="startAngle">The starting angle of the arc measured in degrees.</param>
        /// <param name="sweepAngle">The sweep angle of the arc measured in degrees.</param>
        public void AddArc(double left, double top, double width, double height, double startAngle, double sweepAngle)
        {
            ContentOperatorWriter.Arc(pathContent, left, top, width, height, startAngle, sweepAngle, 0d, 0);
            // Only the corners of the ellipse's bounding box are recorded, so the bounds cover the
            // whole ellipse even when the sweep draws only part of it.
            UpdateBounds(left, top);
            UpdateBounds(left + width, top + height);
        }

        /// <summary>
        /// Adds an elliptical arc, drawn from its end angle back to its start angle. With
        /// fromCurrentPoint it continues the current subpath with a line instead of starting a new
        /// one.
        /// </summary>
        public void AddArcFromCurrentPoint(double left, double top, double width, double height, double startAngle, double sweepAngle, bool fromCurrentPoint)
        {
            ContentOperatorWriter.Arc(pathContent, left, top, width, height, startAngle + sweepAngle, -sweepAngle, 0d, fromCurrentPoint ? 3 : 0);
            UpdateBounds(left, top);
            UpdateBounds(left + width, top + height);
        }

        /// <summary>
        /// Adds a rectangle to the current path.
        /// </summary>
        /// <param name="left">The x-coordinate of the left side of the rectangle.</param>
        /// <param name="top">The y-coordinate of the top side of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        public void AddRectangle(double left, double top, double width, double height)
        {
            ContentOperatorWriter.Rectangle(pathContent, left, top, width, height, 0d);
            UpdateBounds(left, top);
            UpdateBounds(left + width, top + height);
        }

        /// <summary>
        /// Adds a rounded rectangle to the current path.
        /// </summary>
        /// <param name="left">The x-coordinate of the left side of the rectangle.</param>
        /// <param name="top">The y-coordinate of the top side of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="ellipseWidth">The width of the ellipse used to draw the rounded corners.</param>
        /// <param name="ellipseHeight">The height of the ellipse used to draw the rounded corners.</param>
        public void AddRoundRectangle(double left, double top, double width, double height, double ellipseWidth, double ellipseHeight)
        {
            ContentOperatorWriter.RoundedRectangleWithYCurves(pathContent, left, top, width, height, ellipseWidth, ellipseHeight, 0d);
            UpdateBounds(left, top);
            UpdateBounds(left + width, top + height);
        }

        /// <summary>
        /// Adds a Bezier curve from the last point to the <paramref name="x3"/>, <paramref name="y3"/> point using <paramref name="x1"/>, <paramref name="y1"/> and <paramref name="x2"/>, <paramref name="y2"/> as the curve's control points.
        /// </summary>
        /// <param name="x1">The x-coordinate of the first control point of the curve.</param>
        /// <param name="y1">The y-coordinate of the first control point of the curve.</param>
        /// <param name="x2">The x-coordinate of the second control point of the curve.</param>
        /// <param name="y2">The y-coordinate of the second control point of the curve.</param>
        /// <param name="x3">The x-coordinate of the end point of the curve.</param>
        /// <param name="y3">The y-coordinate of the end point of the curve.</param>
        public void AddBezierTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ContentOperatorWriter.CurveTo(pathContent, x1, y1, x2, y2, x3, y3);
            pdfCurrentPoint.X = x3;
            pdfCurrentPoint.Y = y3;
            // The second control point is mirrored through the end point, e.g. x2=4 and x3=10 give
            // 16, so that a smooth curve can continue the tangent.
            pathControlPoint = new PdfPoint(x3 + (x3 - x2), y3 + (y3 - y2));
            // All three points are counted, and control points lie on the curve's hull, so the
            // bounds may be larger than the curve itself.
            UpdateBounds(x1, y1);
            UpdateBounds(x2, y2);
            UpdateBounds(x3, y3);
        }

        internal void RelativeBezierTo(double dx1, double dy1, double dx2, double dy2, double dx3, double dy3)
        {
            AddBezierTo(pdfCurrentPoint.X + dx1, pdfCurrentPoint.Y + dy1, pdfCurrentPoint.X + dx2, pdfCurrentPoint.Y + dy2, pdfCurrentPoint.X + dx3, pdfCurrentPoint.Y + dy3);
        }

        internal void SmoothBezierTo(double x2, double y2, double x3, double y3)
        {
            // With no previous curve, the first control point falls back to the current point,
            // which gives no incoming tangent.
            if (pathControlPoint != null)
            {
                ContentOperatorWriter.CurveTo(pathContent, pathControlPoint.X, pathControlPoint.Y, x2, y2, x3, y3);
                UpdateBounds(pathControlPoint.X, pathControlPoint.Y);
            }
            else
            {
                ContentOperatorWriter.CurveTo(pathContent, pdfCurrentPoint.X, pdfCurrentPoint.Y, x2, y2, x3, y3);
                UpdateBounds(pdfCurrentPoint.X, pdfCurrentPoint.Y);
            }
            UpdateBounds(x2, y2);
            UpdateBounds(x3, y3);
            pdfCurrentPoint.X = x3;
            pdfCurrentPoint.Y = y3;
            pathControlPoint = new PdfPoint(x3 + (x3 - x2), y3 + (y3 - y2));
        }

        internal void RelativeSmoothBezierTo(double dx2, double dy2, double dx3, double dy3)
        {
            SmoothBezierTo(pdfCurrentPoint.X + dx2, pdfCurrentPoint.Y + dy2, pdfCurrentPoint.X + dx3, pdfCurrentPoint.Y + dy3);
        }

        /// <summary>
        /// This raises a quadratic curve to a cubic one: each cubic control point lies two thirds
        /// of the way from an end point toward the quadratic control. For example, with a start of
        /// 0, a control of 3 and an end of 6, the control points are 2 and 4.
        /// </summary>
        internal void QuadraticBezierTo(double cx, double cy, double x, double y)
        {
            double ca = cx * 2 / 3 + pdfCurrentPoint.X * 1 / 3;
            double cb = cy * 2 / 3 + pdfCurrentPoint.Y * 1 / 3;
            double cc = cx * 2 / 3 + x * 1 / 3;
            double cd = cy * 2 / 3 + y * 1 / 3;
            ContentOperatorWriter.CurveTo(pathContent, ca, cb, cc, cd, x, y);
            pdfCurrentPoint.X = x;
            pdfCurrentPoint.Y = y;
            UpdateBounds(ca, cb);
            UpdateBounds(cc, cd);
            UpdateBounds(x, y);
            // The quadratic control itself is mirrored here, not the cubic one, so a smooth
            // quadratic curve continues the same parabola.
            pathControlPoint = new PdfPoint(x + (x - cx), y + (y - cy));
        }

        internal void RelativeQuadraticBezierTo(double dcx, double dcy, double dx, double dy)
        {
            QuadraticBezierTo(pdfCurrentPoint.X + dcx, pdfCurrentPoint.Y + dcy, pdfCurrentPoint.X + dx, pdfCurrentPoint.Y + dy);
        }

        internal void SmoothQuadraticBezierTo(double x, double y)
        {
            if (pathControlPoint != null)
            {
                QuadraticBezierTo(pathControlPoint.X, pathControlPoint.Y, x, y);
            }
            else
            {
                // With no earlier control point, the control equals the current point and the
                // curve degenerates to a straight line.
                QuadraticBezierTo(pdfCurrentPoint.X, pdfCurrentPoint.Y, x, y);
            }
        }

        internal void RelativeSmoothQuadraticBezierTo(double dx, double dy)
        {
            SmoothQuadraticBezierTo(pdfCurrentPoint.X + dx, pdfCurrentPoint.Y + dy);
        }

        /// <summary>
        /// Adds a cubic Bezier curve to the current path using the specified points as the curve's control points.
        /// </summary>
        /// <param name="points">An array of three points.</param>
        public void AddPolyBezierTo(PdfPoint[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points", "points cannot be null.");
            }
            if (points.Length < 3)
            {
                throw new ArgumentException("points", "points array must have at least 3 elements.");
            }

            // Points are taken three at a time; a trailing one or two points that do not make a
            // full triple are ignored.
            for (int i = 0; i + 2 < points.Length; i += 3)
            {
                AddBezierTo(points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y, points[i + 2].X, points[i + 2].Y);
            }
        }

        /// <summary>
        /// Adds an ellipse.
        /// </summary>
        /// <param name="left">The left coordinate of the rectangle that defines the ellipse.</param>
        /// <param name="top">The top coordinate of the rectangle that defines the ellipse.</param>
        /// <param name="width">The width of the rectangle that defines the ellipse.</param>
        /// <param name="height">The height of the rectangle that defines the ellipse.</param>
        public void AddEllipse(double left, double top, double width, double height)
        {
            ContentOperatorWriter.Ellipse(pathContent, left, top, width, height, 0d);
            UpdateBounds(left, top);
            UpdateBounds(left + width, top + height);
        }

        /// <summary>
        /// Closes the current subpath and moves the current point to the start point of the subpath.
        /// </summary>
        public void CloseSubpath()
        {
            // The current point is reset here, but the reflected control point is kept.
            pdfCurrentPoint.X = pdfStartPoint.X;
            pdfCurrentPoint.Y = pdfStartPoint.Y;
            ContentOperatorWriter.ClosePath(pathContent);
        }
    }
}
