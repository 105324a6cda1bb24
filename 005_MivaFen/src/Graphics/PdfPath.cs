using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Builds path operators into a stream while tracking the current point, the subpath start and
    /// the bounding box.
    /// </summary>
    public class PdfPath
    {
        #region fields

        double xMin;
        double yMin;
        double xMax;
        double yMax;

        PdfBlockStream objectsStream;
        PdfPoint prevPoint;
        PdfPoint startSubpath;
        /// <summary>
        /// This is the reflection of the last cubic's second control point, used by the smooth
        /// curve methods. It is null after any segment that isn't a curve.
        /// </summary>
        PdfPoint prevBezier2Point;

        #endregion fields

        #region .ctor

        public PdfPath()
        {
            objectsStream = new PdfBlockStream();

            prevPoint = new PdfPoint();
            startSubpath = new PdfPoint();
            prevBezier2Point = null;

            // The min and max start out inverted, so the first point sets all four. Until a point
            // is added, Bounds has a negative width and height.
            xMin = yMin = Double.MaxValue;
            xMax = yMax = Double.MinValue;
        }

        #endregion .ctor

        #region properties

        internal PdfBlockStream ObjectsStream
        {
            get { return objectsStream; }
        }

        internal PdfPoint CurrentPoint
        {
            get { return prevPoint; }
        }

        internal PdfVisualRectangle Bounds
        {
            // Bounds is built only from the points passed in, including control points and
            // rectangle corners, so it can be larger than the drawn curve.
            get { return (new PdfVisualRectangle(xMin, yMin, xMax - xMin, yMax - yMin)); }
        }

        #endregion properties

        #region methods

        void UpdateBounds(double x, double y)
        {
            if (x < xMin)
            {
                xMin = x;
            }
            if (y < yMin)
            {
                yMin = y;
            }
            if (x > xMax)
            {
                xMax = x;
            }
            if (y > yMax)
            {
                yMax = y;
            }
        }

        /// <summary>
        /// Only the operators are copied; this path's current point and bounds are not changed.
        /// </summary>
        public void AddPath(PdfPath path)
        {
            path.ObjectsStream.WriteTo(this.objectsStream);
        }

        /// <summary>
        /// Specifies a start of new subpath.
        /// </summary>
        /// <param name="x">The x-coordinate</param>
        /// <param name="y">The y-coordinate</param>
        public void StartSubpath(double x, double y)
        {
            this.prevPoint.X = x;
            this.prevPoint.Y = y;
            this.startSubpath.X = x;
            this.startSubpath.Y = y;
            FileManager.SelectVector(objectsStream, x, y);
            this.prevBezier2Point = null;
            UpdateBounds(x, y);
        }

        internal void StartSubpathRelative(double x, double y)
        {
            this.prevPoint.X += x;
            this.prevPoint.Y += y;
            // The relative move is added to the current point, and the result also becomes the
            // point that CloseSubpath returns to.
            this.startSubpath.X = this.prevPoint.X;
            this.startSubpath.Y = this.prevPoint.Y;
            FileManager.SelectVector(objectsStream, prevPoint.X, prevPoint.Y);
            this.prevBezier2Point = null;
            UpdateBounds(prevPoint.X, prevPoint.Y);
        }

        /// <summary>
        /// Appends a straight line segment from the current point to the specified point. If subpath
        /// doesn't each has current point new subpath is created and moveTo operator is applied.
        /// </summary>
        /// <param name="x">The x-coordinate</param>
        /// <param name="y">The y-coordinate</param>
        public void AddLineTo(double x, double y)
        {
            this.prevPoint.X = x;
            this.prevPoint.Y = y;
            FileManager.GenerateAspect(objectsStream, x, y);
            this.prevBezier2Point = null;
            UpdateBounds(prevPoint.X, prevPoint.Y);
        }

        internal void AddLineToRelative(double x, double y)
        {
            this.prevPoint.X += x;
            this.prevPoint.Y += y;
            FileManager.GenerateAspect(objectsStream, prevPoint.X, prevPoint.Y);
            this.prevBezier2Point = null;
            UpdateBounds(prevPoint.X, prevPoint.Y);
        }

        /// <summary>
        /// Appends a poly line sement to the path. If subpath doesn't each has current point new 
        /// subpath is created. Poly line consists of one or more straigt lines be default.
        /// </summary>
        /// <param name="points">The points of poly line</param>
        public void AddPolyLineTo(PdfPoint[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }

            // An empty array writes nothing but then throws IndexOutOfRangeException when the last
            // point is read below.
            for (int i = 0; i < points.Length; i++)
            {
                FileManager.GenerateAspect(objectsStream, points[i].X, points[i].Y);
                UpdateBounds(points[i].X, points[i].Y);
            }

            this.prevPoint.X = points[points.Length - 1].X;
            this.prevPoint.Y = points[points.Length - 1].Y;
            this.prevBezier2Point = null;

        }

        /// <summary>
        /// Adds a polygon to the path. Polygon begins new subpath moves current point to specified one,
        /// defines straight line form current point to specified one and closes subpath,
        /// returning current point to specified one.
        /// </summary>
        /// <param name="points">The points of polygon</param>
        public void AddPolygon(PdfPoint[] points)
        {
            if ((points == null) || (points.Length == 0))
            {
                throw new ArgumentNullException("points");
            }

            // The first vertex starts the subpath and is added to Bounds.
            FileManager.SelectVector(objectsStream, points[0].X, points[0].Y);
            UpdateBounds(points[0].X, points[0].Y);

            for (int i = 1; i < points.Length; i++)
            {
                FileManager.GenerateAspect(objectsStream, points[i].X, points[i].Y);
                UpdateBounds(points[i].X, points[i].Y);
            }

            FileManager.JoinProject(objectsStream);

            this.prevPoint.X = points[points.Length - 1].X;
            this.prevPoint.Y = points[points.Length - 1].Y;
            this.prevBezier2Point = null;
        }

        /// <summary>
        /// Adds an arc to the path. Current point is moved to a point at startAngle along the specified ellipse and the
        /// arc is traced to a point at endAngle.
        /// </summary>
        /// <param name="left">Horizontal coordinate of the left side of the rectangle defining the bounds of the ellipse</param>
        /// <param name="top">Vertical coordinate of the top side of the rectangle defining the bounds of the ellipse</param>
        /// <param name="width">The width of the ellipse</param>
        /// <param name="height">The height of the ellipse</param>
        /// <param name="startAngle">Angle (in degrees) measured in a clockwise direction from the x-axis, to the starting point of the arc</param>
        /// <param name="sweepAngle">Angle (in degrees) measured in a clockwise direction from the startAngle to sweep</param>
        public void AddArc(double left, double top, double width, double height, double startAngle, double sweepAngle)
        {
            // Arcs, rectangles and ellipses don't change prevPoint or the subpath start, so a
            // relative call made after one of them measures from the older point.
            FileManager.JoinQueue(objectsStream, left, top, width, height, startAngle, sweepAngle, 0, 0, false);

            // The bounds use the whole ellipse rectangle, whatever the sweep angle.
            UpdateBounds(left, top);
            UpdateBounds(left + width, top + height);
        }

        /// <summary>
        /// Adds an arc to the path. Current point is moved to a point at startAngle along the specified ellipse and the
        /// arc is traced to a point at endAngle.
        /// </summary>
        /// <param name="left">Horizontal coordinate of the left side of the rectangle defining the bounds of the ellipse</param>
        /// <param name="top">Vertical coordinate of the top side of the rectangle defining the bounds of the ellipse</param>
        /// <param name="width">The width of the ellipse</param>
        /// <param name="height">The height of the ellipse</param>
        /// <param name="startAngle">Angle (in degrees) measured in a clockwise direction from the x-axis, to the starting point of the arc</param>
        /// <param name="sweepAngle">Angle (in degrees) measured in a clockwise direction from the startAngle to sweep</param>
        /// <param name="fromCurrentPoint">True to add a line from the last point of the path to the starting point of the arc</param>
        public void AddArcFromCurrentPoint(double left, double top, double width, double height, double startAngle, double sweepAngle, bool fromCurrentPoint)
        {
            FileManager.SplitCommand(objectsStream, left, top, width, height, startAngle, sweepAngle, 0, fromCurrentPoint);

            UpdateBounds(left, top);
            UpdateBounds(left + width, top + height);
        }

        /// <summary>
        /// Adds a rectangle to the path.
        /// </summary>
        /// <param name="left">Horizontal coordinate of the left side of the rectangle</param>
        /// <param name="top">Vertical coordinate of the top side of the rectangle</param>
        /// <param name="width">The width of the rectangle</param>
        /// <param name="height">The height of the rectangle</param>
        public void AddRectangle(double left, double top, double width, double height)
        {
            FileManager.DeployEmulator(objectsStream, left, top, width, height, 0);

            UpdateBounds(left, top);
            UpdateBounds(left + width, top + height);
        }

        /// <summary>
        /// Adds a rounded rectangle to the path.
        /// </summary>
        /// <param name="left">Horizontal coordinate of the left side of the rectangle</param>
        /// <param name="top">Vertical coordinate of the top side of the rectangle</param>
        /// <param name="width">The width of the rectangle</param>
        /// <param name="height">The height of the rectangle</param>
        /// <param name="ellipseWidth">Ellipse with of rounded part of rectangle.</param>
        /// <param name="ellipseHeight">Ellipse height of rounded part of rectangle.</param>
        public void AddRoundRectangle(double left, double top, double width, double height, double ellipseWidth, double ellipseHeight)
        {
            FileManager.DisconnectSolution(objectsStream, left, top, width, height, ellipseWidth, ellipseHeight, 0);

            UpdateBounds(left, top);
            UpdateBounds(left + width, top + height);
        }

        /// <summary>
        /// Adds a bezier curve to the path. The curve is constructied using the current point of
        /// the path as the starting point of the Bezier curve and the three specified points as
        /// the control and end points of the Bezier curve.
        /// </summary>
        /// <param name="x1">The x-coordinate of the first control point of the Bezier curve</param>
        /// <param name="y1">The y-coordinate of the first control point of the Bezier curve</param>
        /// <param name="x2">The x-coordinate of the second control point of the Bezier curve</param>
        /// <param name="y2">The y-coordinate of the second control point of the Bezier curve</param>
        /// <param name="x3">The x-coordinate of the endpoint of the Bezier curve</param>
        /// <param name="y3">The y-coordinate of the endpoint of the Bezier curve</param>
        public void AddBezierTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            FileManager.BatchBuildImage(objectsStream, x1, y1, x2, y2, x3, y3);

            this.prevPoint.X = x3;
            this.prevPoint.Y = y3;
            // The reflected second control point; for x2=10 and x3=15 the next smooth curve's
            // first control point has X 20.
            this.prevBezier2Point = new PdfPoint(x3 + (x3 - x2), y3 + (y3 - y2));

            UpdateBounds(x1, y1);
            UpdateBounds(x2, y2);
            UpdateBounds(x3, y3);
        }

        internal void AddBezierToRelative(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            this.AddBezierTo(prevPoint.X + x1, prevPoint.Y + y1, prevPoint.X + x2, prevPoint.Y + y2, prevPoint.X + x3, prevPoint.Y + y3);
        }


        internal void AddSmoothBezierTo(double x2, double y2, double x3, double y3)
        {
            if (prevBezier2Point != null)
            {
                // The reflected point becomes the first control point; without a previous curve,
                // the current point is used instead.
                FileManager.BatchBuildImage(objectsStream, prevBezier2Point.X, prevBezier2Point.Y, x2, y2, x3, y3);
                UpdateBounds(prevBezier2Point.X, prevBezier2Point.Y);
            }
            else
            {
                FileManager.BatchBuildImage(objectsStream, prevPoint.X, prevPoint.Y, x2, y2, x3, y3);
                UpdateBounds(prevPoint.X, prevPoint.Y);
            }

            UpdateBounds(x2, y2);
            UpdateBounds(x3, y3);

            this.prevPoint.X = x3;
            this.prevPoint.Y = y3;
            this.prevBezier2Point = new PdfPoint(x3 + (x3 - x2), y3 + (y3 - y2));
        }

        internal void AddSmoothBezierToRelative(double x2, double y2, double x3, double y3)
        {
            this.AddSmoothBezierTo(prevPoint.X + x2, prevPoint.Y + y2, prevPoint.X + x3, prevPoint.Y + y3);
        }

        /// <summary>
        /// Turns a quadratic curve into a cubic. For a start of 0, control 3 and end 6, the cubic
        /// control points are 2 and 4.
        /// </summary>
        internal void AddQuadraticBezierTo(double x2, double y2, double x3, double y3)
        {
            double xq2 = (x2 * 2 + prevPoint.X) / 3;
            double yq2 = (y2 * 2 + prevPoint.Y) / 3;
            double xq3 = (x2 * 2 + x3) / 3;
            double yq3 = (y2 * 2 + y3) / 3;

            FileManager.BatchBuildImage(objectsStream, xq2, yq2, xq3, yq3, x3, y3);

            this.prevPoint.X = x3;
            this.prevPoint.Y = y3;

            UpdateBounds(xq2, yq2);
            UpdateBounds(xq3, yq3);
            UpdateBounds(x3, y3);
            // This reflects the quadratic control point, not a cubic one. The next smooth
            // quadratic uses it as its control point.
            this.prevBezier2Point = new PdfPoint(x3 + (x3 - x2), y3 + (y3 - y2));
        }

        internal void AddQuadraticBezierToRelative(double x2, double y2, double x3, double y3)
        {
            this.AddQuadraticBezierTo(prevPoint.X + x2, prevPoint.Y + y2, prevPoint.X + x3, prevPoint.Y + y3);
        }

        internal void AddSmoothQuadraticBezierTo(double x3, double y3)
        {
            if (prevBezier2Point != null)
            {
                this.AddQuadraticBezierTo(prevBezier2Point.X, prevBezier2Point.Y, x3, y3);
            }
            else
            {
                this.AddQuadraticBezierTo(prevPoint.X, prevPoint.Y, x3, y3);
            }
        }

        internal void AddSmoothQuadraticBezierToRelative(double x3, double y3)
        {
            this.AddSmoothQuadraticBezierTo(prevPoint.X + x3, prevPoint.Y + y3);
        }

        /// <summary>
        /// Adds multiple bezier curves to the path; the last point in each of the curves becomes the first point.
        /// </summary>
        /// <param name="points">
        /// Each additional bezier curve can be constructed using an additional set of three PdfPoints, 
        /// or alternatively using just the three points, because the starting point or current point of the new curve 
        /// is the same as the ending point of the previous curve. 
        /// </param>
        public void AddPolyBezierTo(PdfPoint[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }

            if (points.Length < 3)
            {
                throw new ArgumentException("points");
            }

            // The points are read in groups of three. A length that isn't a multiple of 3 throws
            // IndexOutOfRangeException on the last, partial group.
            for (int i = 0; i < points.Length; i += 3)
            {
                this.AddBezierTo(points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y, points[i + 2].X, points[i + 2].Y);
            }

        }

        /// <summary>
        /// Adds an ellipse to the path.
        /// </summary>
        /// <param name="left">Horizontal coordinate of the left side of the rectangle defining the bounds of the ellipse</param>
        /// <param name="top"> Vertical coordinate of the top side of the rectangle defining the bounds of the ellipse</param>
        /// <param name="width">The width of the ellipse</param>
        /// <param name="height">The height of the ellipse</param>
        public void AddEllipse(double left, double top, double width, double height)
        {
            FileManager.FindLine(objectsStream, left, top, width, height, 0);

            UpdateBounds(left, top);
            UpdateBounds(left + width, top + height);
        }

        /// <summary>
        /// Specifies that subpath should be closed. Subpath will have current point set to first point.
        /// </summary>
        public void CloseSubpath()
        {
            // This restores the start point from StartSubpath or StartSubpathRelative; AddPolygon
            // doesn't set that start point.
            this.prevPoint.X = startSubpath.X;
            this.prevPoint.Y = startSubpath.Y;
            FileManager.JoinProject(objectsStream);
        }

        #endregion methods 
    }
}
