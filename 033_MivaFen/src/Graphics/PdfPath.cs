using System;

using MivaFen.Uwp;
using MivaFen.Core;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a path.
    /// </summary>
    public class PdfPath
    {
        /// <summary>
        /// Bounds start inverted, with min at MaxValue and max at MinValue, so the first point sets
        /// both. On an empty path ClearStub gives a negative or overflowing size.
        /// </summary>
        private double _minX;
        private double _minY;
        private double _maxX;
        private double _maxY;

        private PdfBlockStream _stream;
        private PdfPoint _currentPoint;
        private PdfPoint _startPoint;
        /// <summary>
        /// This is the reflected control point for the next smooth curve. It is null after any
        /// non-curve segment, and smooth curves then start from the current point.
        /// </summary>
        private PdfPoint _nextCubicBezierP1;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPath"/> class.
        /// </summary>
        public PdfPath()
        {
            _stream = new PdfBlockStream();
            _startPoint = new PdfPoint();
            _currentPoint = new PdfPoint();
            _nextCubicBezierP1 = null;

            _minX = _minY = double.MaxValue;
            _maxX = _maxY = double.MinValue;
        }

        /// <summary>
        /// Internal access to the underling data stream.
        /// </summary>
        internal PdfBlockStream Allocate
        {
            get
            {
                return _stream;
            }
        }

        internal PdfPoint RemoveProject
        {
            get
            {
                return _currentPoint;
            }
        }

        internal PdfVisualRectangle ClearStub
        {
            get
            {
                // Bounds are built only from the points passed in, including control points and
                // the corners of arc and ellipse boxes, so they can be larger than the drawn
                // shape.
                return new PdfVisualRectangle(_minX, _minY, _maxX - _minX, _maxY - _minY);
            }
        }

        private void SelectBitmap(double logicalX, double logicalY)
        {
            if (logicalX < _minX)
            {
                _minX = logicalX;
            }

            if (logicalY < _minY)
            {
                _minY = logicalY;
            }

            if (logicalX > _maxX)
            {
                _maxX = logicalX;
            }

            if (logicalY > _maxY)
            {
                _maxY = logicalY;
            }
        }

        /// <summary>
        /// Adds another path to this path.
        /// </summary>
        /// <param name="path">The path to add.</param>
        public void AddPath(PdfPath path)
        {
            // Only the path data is copied. This path's bounds, current point and start point stay
            // unchanged.
            path.Allocate.WriteTo(_stream);
        }

        /// <summary>
        /// Moves the current point without drawing anything.
        /// </summary>
        /// <param name="x">The X coordinate of new point.</param>
        /// <param name="y">The Y coordinate of new point.</param>
        public void StartSubpath(double x, double y)
        {
            _startPoint.X = x;
            _startPoint.Y = y;
            _currentPoint.X = x;
            _currentPoint.Y = y;

            SolutionCollection.ConnectDrive(_stream, x, y);

            _nextCubicBezierP1 = null;

            SelectBitmap(x, y);
        }

        /// <summary>
        /// This is a relative move: the offset is added to the current point, and the result
        /// becomes the new subpath start.
        /// </summary>
        internal void SelectLine(double x, double y)
        {
            _currentPoint.X += x;
            _currentPoint.Y += y;
            _startPoint.X = _currentPoint.X;
            _startPoint.Y = _currentPoint.Y;

            SolutionCollection.ConnectDrive(_stream, _currentPoint.X, _currentPoint.Y);

            _nextCubicBezierP1 = null;

            SelectBitmap(_currentPoint.X, _currentPoint.Y);
        }

        /// <summary>
        /// Appends a line segment from the current point and sets the current point to the endpoint.
        /// </summary>
        /// <param name="x">The X coordinate of the line segment end point.</param>
        /// <param name="y">The Y coordinate of the line segment end point.</param>
        public void AddLineTo(double x, double y)
        {
            _currentPoint.X = x;
            _currentPoint.Y = y;

            SolutionCollection.BatchBuildDatabase(_stream, x, y);

            _nextCubicBezierP1 = null;

            SelectBitmap(_currentPoint.X, _currentPoint.Y);
        }

        /// <summary>
        /// This is a relative line-to: the offset is added to the current point.
        /// </summary>
        internal void BatchBuildDrive(double x, double y)
        {
            _currentPoint.X += x;
            _currentPoint.Y += y;

            SolutionCollection.BatchBuildDatabase(_stream, _currentPoint.X, _currentPoint.Y);

            _nextCubicBezierP1 = null;

            SelectBitmap(_currentPoint.X, _currentPoint.Y);
        }

        /// <summary>
        /// Appends a connected sequence of line segments from the current point.
        /// </summary>
        /// <param name="points">The points that define the line segments.</param>
        public void AddPolyLineTo(PdfPoint[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points", "points cannot be null.");
            }

            // Each point is drawn as a line from the one before it. An empty array throws
            // IndexOutOfRangeException at the lines below, after nothing has been written.
            for (int i = 0; i < points.Length; i++)
            {
                SolutionCollection.BatchBuildDatabase(_stream, points[i].X, points[i].Y);
                SelectBitmap(points[i].X, points[i].Y);
            }

            _currentPoint.X = points[points.Length - 1].X;
            _currentPoint.Y = points[points.Length - 1].Y;

            _nextCubicBezierP1 = null;
        }

        /// <summary>
        /// Adds a polygon.
        /// </summary>
        /// <param name="points">The points.</param>
        public void AddPolygon(PdfPoint[] points)
        {
            if (points == null || points.Length == 0)
            {
                throw new ArgumentNullException("points", "points cannot be null or empty.");
            }

            SolutionCollection.ConnectDrive(_stream, points[0].X, points[0].Y);
            SelectBitmap(points[0].X, points[0].Y);

            for (int i = 1; i < points.Length; i++)
            {
                SolutionCollection.BatchBuildDatabase(_stream, points[i].X, points[i].Y);
                SelectBitmap(points[i].X, points[i].Y);
            }

            // The polygon is closed, but the current point is left at the last vertex and the
            // subpath start is not updated.
            SolutionCollection.CloneIcon(_stream);

            _currentPoint.X = points[points.Length - 1].X;
            _currentPoint.Y = points[points.Length - 1].Y;

            _nextCubicBezierP1 = null;
        }

        /// <summary>
        /// Appends an elliptical arc to the path.
        /// </summary>
        /// <param name="left">The x-coordinate of the upper-left corner of the object that defines the ellipse.</param>
        /// <param name="top">The y-coordinate of the upper-left corner of the object that defines the ellipse.</param>
        /// <param name="width">The width of the ellipse.</param>
        /// <param name="height">The height of the ellipse.</param>
        /// <param name="startAngle">The angle in degrees that measured counterclockwise to the start point.</param>
        /// <param name="sweepAngle">The size in degrees of the elliptic arc.</param>
        public void AddArc(double left, double top, double width, double height, double startAngle, double sweepAngle)
        {
            // The arc does not update the current point or the smooth-curve state.
            SolutionCollection.ResolveTemplate(_stream, left, top, width, height, startAngle, sweepAngle, 0, 0, false);

            SelectBitmap(left, top);
            SelectBitmap(left + width, top + height);
        }

        /// <summary>
        /// Appends an elliptical arc to the path from the current point.
        /// </summary>
        /// <param name="left">The x-coordinate of the upper-left corner of the object that defines the ellipse.</param>
        /// <param name="top">The y-coordinate of the upper-left corner of the object that defines the ellipse.</param>
        /// <param name="width">The width of the ellipse.</param>
        /// <param name="height">The height of the ellipse.</param>
        /// <param name="startAngle">The angle in degrees that measured counterclockwise to the start point.</param>
        /// <param name="sweepAngle">The size in degrees of the elliptic arc.</param>
        /// <param name="fromCurrentPoint">If set to <c>true</c> the arc is drawn from the current point.</param>
        public void AddArcFromCurrentPoint(double left, double top, double width, double height, double startAngle, double sweepAngle, bool fromCurrentPoint)
        {
            SolutionCollection.QuoteMenuItem(_stream, left, top, width, height, startAngle, sweepAngle, 0, fromCurrentPoint);

            SelectBitmap(left, top);
            SelectBitmap(left + width, top + height);
        }

        /// <summary>
        /// Adds a rectangle.
        /// </summary>
        /// <param name="left">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="top">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        public void AddRectangle(double left, double top, double width, double height)
        {
            SolutionCollection.CheckEditor(_stream, left, top, width, height, 0);

            SelectBitmap(left, top);
            SelectBitmap(left + width, top + height);
        }

        /// <summary>
        /// Adds a round rectangle.
        /// </summary>
        /// <param name="left">The x-coordinate of the upper-left corner of the round rectangle.</param>
        /// <param name="top">The y-coordinate of the upper-left corner of the round rectangle.</param>
        /// <param name="width">The width of the round rectangle.</param>
        /// <param name="height">The height of the round rectangle.</param>
        /// <param name="ellipseWidth">The ellipse width.</param>
        /// <param name="ellipseHeight">The ellipse height.</param>
        public void AddRoundRectangle(double left, double top, double width, double height, double ellipseWidth, double ellipseHeight)
        {
            SolutionCollection.ViewDialog(_stream, left, top, width, height, ellipseWidth, ellipseHeight, 0);

            SelectBitmap(left, top);
            SelectBitmap(left + width, top + height);
        }

        /// <summary>
        /// Appends a Bézier curve to the path from the current point.
        /// </summary>
        /// <param name="x1">The x-coordinate of the first control point.</param>
        /// <param name="y1">The y-coordinate of the first control point.</param>
        /// <param name="x2">The x-coordinate of the second control point.</param>
        /// <param name="y2">The y-coordinate of the second control point.</param>
        /// <param name="x3">The x-coordinate of the ending point.</param>
        /// <param name="y3">The y-coordinate of the ending point.</param>
        public void AddBezierTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            SolutionCollection.DisablePane(_stream, x1, y1, x2, y2, x3, y3);

            _currentPoint.X = x3;
            _currentPoint.Y = y3;

            // The reflection of the second control point through the end point, 2*p3 - p2. For
            // example, p2 = (4, 0) and p3 = (5, 0) give (6, 0).
            _nextCubicBezierP1 = new PdfPoint((x3 + (x3 - x2)), (y3 + (y3 - y2)));

            SelectBitmap(x1, y1);
            SelectBitmap(x2, y2);
            SelectBitmap(x3, y3);
        }

        internal void UnregisterStub(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // All three offsets are measured from the current point as it was before the curve.
            AddBezierTo(_currentPoint.X + x1, _currentPoint.Y + y1, _currentPoint.X + x2, _currentPoint.Y + y2, _currentPoint.X + x3, _currentPoint.Y + y3);
        }

        internal void ReduceComponent(double x2, double y2, double x3, double y3)
        {
            if (_nextCubicBezierP1 != null)
            {
                SolutionCollection.DisablePane(_stream, _nextCubicBezierP1.X, _nextCubicBezierP1.Y, x2, y2, x3, y3);

                SelectBitmap(_nextCubicBezierP1.X, _nextCubicBezierP1.Y);
            }
            else
            {
                SolutionCollection.DisablePane(_stream, _currentPoint.X, _currentPoint.Y, x2, y2, x3, y3);

                SelectBitmap(_currentPoint.X, _currentPoint.Y);
            }

            SelectBitmap(x2, y2);
            SelectBitmap(x3, y3);

            _currentPoint.X = x3;
            _currentPoint.Y = y3;

            // Set again here, so a chain of smooth curves keeps reflecting each previous second
            // control point.
            _nextCubicBezierP1 = new PdfPoint((x3 + (x3 - x2)), (y3 + (y3 - y2)));
        }

        internal void SortImage(double x2, double y2, double x3, double y3)
        {
            ReduceComponent(_currentPoint.X + x2, _currentPoint.Y + y2, _currentPoint.X + x3, _currentPoint.Y + y3);
        }

        internal void UncheckAssembly(double x1, double y1, double x2, double y2)
        {
            // Converts a quadratic curve to a cubic one. The control points sit at 2/3 of the way
            // toward the quadratic control point. For start (0, 0), control (3, 3) and end (6, 0),
            // this gives (2, 2) and (4, 2).
            double qx0 = ((x1 * 2) + _currentPoint.X) / 3;
            double qy0 = ((y1 * 2) + _currentPoint.Y) / 3;
            double qx1 = ((x1 * 2) + x2) / 3;
            double qy1 = ((y1 * 2) + y2) / 3;


            SolutionCollection.DisablePane(_stream, qx0, qy0, qx1, qy1, x2, y2);

            _currentPoint.X = x2;
            _currentPoint.Y = y2;
           
            SelectBitmap(qx0, qy0);
            SelectBitmap(qx1, qy1);
            SelectBitmap(x2, y2);

            // This stores the reflection of the quadratic control point, which ShowPlugin uses as
            // the next implicit quadratic control point. Cubic smooth curves reuse the same field.
            _nextCubicBezierP1 = new PdfPoint((x2 + (x2 - x1)), (y2 + (y2 - y1)));
        }

        internal void RebuildAssembly(double x1, double y1, double x2, double y2)
        {
            UncheckAssembly(_currentPoint.X + x1, _currentPoint.Y + y1, _currentPoint.X + x2, _currentPoint.Y + y2);
        }

        internal void ShowPlugin(double x2, double y2)
        {
            if (_nextCubicBezierP1 != null)
            {
                UncheckAssembly(_nextCubicBezierP1.X, _nextCubicBezierP1.Y, x2, y2);
            }
            else
            {
                UncheckAssembly(_currentPoint.X, _currentPoint.Y, x2, y2);
            }
        }

        internal void CleanServer(double x2, double y2)
        {
            ShowPlugin(_currentPoint.X + x2, _currentPoint.Y + y2);
        }

        /// <summary>
        /// Appends a Bézier curve from the current point to the points specified in the array, and updates the current point to the last point in the array.
        /// A sequence of three points defines a Bézier curve, where the last point of each Bézier curve serves as the starting point for the next Bézier curve.
        /// </summary>
        /// <param name="points">An array of PdfPoint structures that define the sequential set of points that will be drawn as a Bézier curve.</param>
        public void AddPolyBezierTo(PdfPoint[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points", "points cannot be null.");
            }

            if (points.Length < 3)
            {
                throw new ArgumentException("points array must have at least 3 elements.", "points");
            }

            // Points are taken in groups of three. If the length is not a multiple of 3, the last
            // group runs past the end of the array and throws after the earlier curves have been
            // written.
            for (int i = 0; i < points.Length; i += 3)
            {
                AddBezierTo(points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y, points[i + 2].X, points[i + 2].Y);
            }
        }

        /// <summary>
        /// Adds a ellipse.
        /// </summary>
        /// <param name="left">The x-coordinate of the upper-left corner of the ellipse bounds.</param>
        /// <param name="top">The y-coordinate of the upper-left corner of the ellipse bounds.</param>
        /// <param name="width">The width of the ellipse.</param>
        /// <param name="height">The height of the ellipse.</param>
        public void AddEllipse(double left, double top, double width, double height)
        {
            SolutionCollection.IncreaseAssistant(_stream, left, top, width, height, 0);

            SelectBitmap(left, top);
            SelectBitmap(left + width, top + height);
        }

        /// <summary>
        /// Closes the current subpath and moves the current point to the subpath start point.
        /// </summary>
        public void CloseSubpath()
        {
            // The subpath start is set by StartSubpath and SelectLine. AddPolygon does not set it.
            _currentPoint.X = _startPoint.X;
            _currentPoint.Y = _startPoint.Y;

            SolutionCollection.CloneIcon(_stream);
        }
    }
}
