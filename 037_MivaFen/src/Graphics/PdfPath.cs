using System;
using MivaFen.Core;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Defines an object that can be used to fill or stroke the path.
	/// </summary>
	public class PdfPath
	{
		/// <summary>
		/// Bounds grow as points are added; until the first point they hold an inverted range, so
		/// an empty path yields a rectangle with negative width and height.
		/// </summary>
		private double minX;
		private double minY;
		private double maxX;
		private double maxY;

		private PdfBlockStream streamCore;

		private PdfPoint currentPointInternal;
		private PdfPoint firstPointInternal;
		private PdfPoint lastPointInternal;

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfPath"/> class.
		/// </summary>
		public PdfPath()
		{
			streamCore = new PdfBlockStream();

			currentPointInternal = new PdfPoint();
			firstPointInternal = new PdfPoint();
			lastPointInternal = null;

			// MaxValue for the minimums and MinValue for the maximums lets the first adjusted
			// point set all four bounds at once.
			minX = minY = Double.MaxValue;
			maxX = maxY = Double.MinValue;
		}

		/// <summary>
		/// Gets the stream.
		/// </summary>
		/// <returns>
		/// The stream.
		/// </returns>
		internal PdfBlockStream Stream
		{
			get
			{
				return streamCore;
			}
		}

		/// <summary>
		/// Gets the current point internal.
		/// </summary>
		/// <returns>
		/// The current point internal.
		/// </returns>
		internal PdfPoint CurrentPointInternal
		{
			get
			{
				return currentPointInternal;
			}
		}

		/// <summary>
		/// Gets the bounding rectangle internal.
		/// </summary>
		/// <returns>
		/// The bounding rectangle internal.
		/// </returns>
		internal PdfVisualRectangle BoundingRectangleInternal
		{
			get
			{
				// Width and height are derived from the extremes, e.g. points (2, 3) and (10, 7)
				// give a rectangle at (2, 3) sized 8 by 4.
				return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
			}
		}

		/// <summary>
		/// Adjusts the bounding rectangle.
		/// </summary>
		/// <param name="x">
		/// The x.
		/// </param>
		/// <param name="y">
		/// The y.
		/// </param>
		void AdjustBoundingRectangle(double x, double y)
		{
			// The four tests are independent rather than else-if, because the first point must
			// update both a minimum and a maximum on each axis.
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
		/// Equivalent to the "^" PDF operator.
		/// </summary>
		/// <param name="path">
		/// The path.
		/// </param>
		public void AddPath(PdfPath path)
		{
			// Only the other path's stream content is appended; its bounds and current point are
			// not merged into this path.
			path.Stream.WriteTo(streamCore);
		}

		/// <summary>
		/// Begins a new subpath at the point (x, y).
		/// </summary>
		/// <param name="x">
		/// The x.
		/// </param>
		/// <param name="y">
		/// The y.
		/// </param>
		public void StartSubpath(double x, double y)
		{
			currentPointInternal.X = x;
			currentPointInternal.Y = y;

			firstPointInternal.X = x;
			firstPointInternal.Y = y;

			PathManager.ListActivator(streamCore, x, y);

			// A new subpath clears the reflected control point so a following smooth curve starts
			// from the current point instead.
			lastPointInternal = null;

			AdjustBoundingRectangle(x, y);
		}

		/// <summary>
		/// Begins a new subpath at an offset relative to the current point.
		/// </summary>
		/// <param name="x">
		/// The x offset.
		/// </param>
		/// <param name="y">
		/// The y offset.
		/// </param>
		internal void MoveToRelative(double x, double y)
		{
			// Relative moves accumulate on the current point, so the offset is applied before the
			// new first point is recorded.
			currentPointInternal.X += x;
			currentPointInternal.Y += y;

			firstPointInternal.X = currentPointInternal.X;
			firstPointInternal.Y = currentPointInternal.Y;

			PathManager.ListActivator(streamCore, currentPointInternal.X, currentPointInternal.Y);

			lastPointInternal = null;

			AdjustBoundingRectangle(currentPointInternal.X, currentPointInternal.Y);
		}

		/// <summary>
		/// Appends a straight line segment from the current point to the point (x, y).
		/// </summary>
		/// <param name="x">
		/// The x.
		/// </param>
		/// <param name="y">
		/// The y.
		/// </param>
		public void AddLineTo(double x, double y)
		{
			currentPointInternal.X = x;
			currentPointInternal.Y = y;

			PathManager.CopyEmulator(streamCore, x, y);

			// A straight segment breaks curve smoothness, so the reflected control point is
			// cleared.
			lastPointInternal = null;

			AdjustBoundingRectangle(currentPointInternal.X, currentPointInternal.Y);
		}

		/// <summary>
		/// Appends a straight line segment to an offset relative to the current point.
		/// </summary>
		/// <param name="x">
		/// The x offset.
		/// </param>
		/// <param name="y">
		/// The y offset.
		/// </param>
		internal void AddLineToRelative(double x, double y)
		{
			currentPointInternal.X += x;
			currentPointInternal.Y += y;

			PathManager.CopyEmulator(streamCore, currentPointInternal.X, currentPointInternal.Y);

			lastPointInternal = null;

			AdjustBoundingRectangle(currentPointInternal.X, currentPointInternal.Y);
		}

		/// <summary>
		/// Appends straight line segments from the current point, to point[0], from point[0] to point[1], etc.
		/// </summary>
		/// <param name="points">
		/// The points.
		/// </param>
		public void AddPolyLineTo(PdfPoint[] points)
		{
			if (points == null)
			{
				throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(76123), MemoryInfo.BatchBuildMethod(76136));
			}

			// An empty array writes nothing but then fails when reading the last point below.
			for (int i = 0; i < points.Length; ++i)
			{
				PathManager.CopyEmulator(streamCore, points[i].X, points[i].Y);
				AdjustBoundingRectangle(points[i].X, points[i].Y);
			}

			// The current point becomes the last array element only after every segment has been
			// written.
			currentPointInternal.X = points[points.Length - 1].X;
			currentPointInternal.Y = points[points.Length - 1].Y;

			lastPointInternal = null;
		}

		/// <summary>
		/// Adds a polygon.
		/// </summary>
		/// <param name="points">
		/// The points.
		/// </param>
		public void AddPolygon(PdfPoint[] points)
		{
			if ((points == null) || (points.Length == 0))
			{
				throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(76123), MemoryInfo.BatchBuildMethod(76181));
			}

			// The first point opens a new subpath and is added to the bounds like the points
			// from index 1 on.
			PathManager.ListActivator(streamCore, points[0].X, points[0].Y);
			AdjustBoundingRectangle(points[0].X, points[0].Y);

			for (int i = 1; i < points.Length; ++i)
			{
				PathManager.CopyEmulator(streamCore, points[i].X, points[i].Y);
				AdjustBoundingRectangle(points[i].X, points[i].Y);
			}

			// The polygon is closed after the last point, but the current point is set to that
			// last point and the first point kept by StartSubpath is not updated.
			PathManager.SortConnection(streamCore);

			currentPointInternal.X = points[points.Length - 1].X;
			currentPointInternal.Y = points[points.Length - 1].Y;

			lastPointInternal = null;
		}

		/// <summary>
		/// Adds an arc.
		/// </summary>
		/// <param name="left">
		/// The left.
		/// </param>
		/// <param name="top">
		/// The top.
		/// </param>
		/// <param name="width">
		/// The width.
		/// </param>
		/// <param name="height">
		/// The height.
		/// </param>
		/// <param name="startAngle">
		/// The start angle.
		/// </param>
		/// <param name="sweepAngle">
		/// The sweep angle.
		/// </param>
		public void AddArc(double left, double top, double width, double height, double startAngle, double sweepAngle)
		{
			PathManager.BuildAssembly(streamCore, left, top, width, height, startAngle, sweepAngle, 0, 0, false);

			// Arc bounds use the whole enclosing rectangle rather than the swept part, so they may
			// be larger than the drawn curve. The current point is not updated here.
			AdjustBoundingRectangle(left, top);
			AdjustBoundingRectangle(left + width, top + height);
		}

		/// <summary>
		/// Adds an arc.
		/// </summary>
		/// <param name="left">
		/// The left.
		/// </param>
		/// <param name="top">
		/// The top.
		/// </param>
		/// <param name="width">
		/// The width.
		/// </param>
		/// <param name="height">
		/// The height.
		/// </param>
		/// <param name="startAngle">
		/// The start angle.
		/// </param>
		/// <param name="sweepAngle">
		/// The sweep angle.
		/// </param>
		/// <param name="fromCurrentPoint">
		/// The from current point.
		/// </param>
		public void AddArcFromCurrentPoint(double left, double top, double width, double height, double startAngle, double sweepAngle, bool fromCurrentPoint)
		{
			PathManager.OrderTeltanex(streamCore, left, top, width, height, startAngle, sweepAngle, 0, fromCurrentPoint);

			AdjustBoundingRectangle(left, top);
			AdjustBoundingRectangle(left + width, top + height);
		}

		/// <summary>
		/// Adds a rectangle.
		/// </summary>
		/// <param name="left">
		/// The left.
		/// </param>
		/// <param name="top">
		/// The top.
		/// </param>
		/// <param name="width">
		/// The width.
		/// </param>
		/// <param name="height">
		/// The height.
		/// </param>
		public void AddRectangle(double left, double top, double width, double height)
		{
			PathManager.BuildRegistry(streamCore, left, top, width, height, 0);

			AdjustBoundingRectangle(left, top);
			AdjustBoundingRectangle(left + width, top + height);
		}

		/// <summary>
		/// Adds a round rectangle.
		/// </summary>
		/// <param name="left">
		/// The left.
		/// </param>
		/// <param name="top">
		/// The top.
		/// </param>
		/// <param name="width">
		/// The width.
		/// </param>
		/// <param name="height">
		/// The height.
		/// </param>
		/// <param name="ellipseWidth">
		/// The ellipse width.
		/// </param>
		/// <param name="ellipseHeight">
		/// The ellipse height.
		/// </param>
		public void AddRoundRectangle(double left, double top, double width, double height, double ellipseWidth, double ellipseHeight)
		{
			// Bounds use the outer rectangle; the corner radii never extend past it.
			PathManager.FindNetwork(streamCore, left, top, width, height, ellipseWidth, ellipseHeight, 0);

			AdjustBoundingRectangle(left, top);
			AdjustBoundingRectangle(left + width, top + height);
		}

		/// <summary>
		/// Appends a Bezier curve from the current point to the (x3, y3) point.
		/// </summary>
		/// <param name="x1">
		/// The x1.
		/// </param>
		/// <param name="y1">
		/// The y1.
		/// </param>
		/// <param name="x2">
		/// The x2.
		/// </param>
		/// <param name="y2">
		/// The y2.
		/// </param>
		/// <param name="x3">
		/// The x3.
		/// </param>
		/// <param name="y3">
		/// The y3.
		/// </param>
		public void AddBezierTo(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			PathManager.RebuildOptions(streamCore, x1, y1, x2, y2, x3, y3);

			currentPointInternal.X = x3;
			currentPointInternal.Y = y3;

			// The stored point is the second control point mirrored through the end point, e.g.
			// control (4, 4) and end (6, 5) give (8, 6); smooth curves use it as their first
			// control point.
			lastPointInternal = new PdfPoint(x3 + (x3 - x2), y3 + (y3 - y2));

			// Bounds include the control points, which contain the curve, so the rectangle may be
			// wider than the drawn curve.
			AdjustBoundingRectangle(x1, y1);
			AdjustBoundingRectangle(x2, y2);
			AdjustBoundingRectangle(x3, y3);
		}

		/// <summary>
		/// Appends a Bezier curve whose points are offsets relative to the current point.
		/// </summary>
		/// <param name="x1">
		/// The x1.
		/// </param>
		/// <param name="y1">
		/// Y1.
		/// </param>
		/// <param name="x2">
		/// The x2.
		/// </param>
		/// <param name="y2">
		/// The y2.
		/// </param>
		/// <param name="x3">
		/// The x3.
		/// </param>
		/// <param name="y3">
		/// The y3.
		/// </param>
		internal void AddBezierToRelative(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			AddBezierTo(currentPointInternal.X + x1, currentPointInternal.Y + y1, currentPointInternal.X + x2, currentPointInternal.Y + y2, currentPointInternal.X + x3, currentPointInternal.Y + y3);
		}

		/// <summary>
		/// Appends a smooth Bezier curve whose first control point is the reflection of the previous control point.
		/// </summary>
		/// <param name="x2">
		/// The x of the second control point.
		/// </param>
		/// <param name="y2">
		/// The y of the second control point.
		/// </param>
		/// <param name="x3">
		/// The x of the end point.
		/// </param>
		/// <param name="y3">
		/// The y of the end point.
		/// </param>
		internal void AddSmoothBezierTo(double x2, double y2, double x3, double y3)
		{
			// With no preceding curve the first control point falls back to the current point.
			if (lastPointInternal != null)
			{
				PathManager.RebuildOptions(streamCore, lastPointInternal.X, lastPointInternal.Y, x2, y2, x3, y3);
				AdjustBoundingRectangle(lastPointInternal.X, lastPointInternal.Y);
			}
			else
			{
				PathManager.RebuildOptions(streamCore, currentPointInternal.X, currentPointInternal.Y, x2, y2, x3, y3);
				AdjustBoundingRectangle(currentPointInternal.X, currentPointInternal.Y);
			}

			AdjustBoundingRectangle(x2, y2);
			AdjustBoundingRectangle(x3, y3);

			currentPointInternal.X = x3;
			currentPointInternal.Y = y3;

			lastPointInternal = new PdfPoint(x3 + (x3 - x2), y3 + (y3 - y2));
		}

		/// <summary>
		/// Appends a smooth Bezier curve whose points are offsets relative to the current point.
		/// </summary>
		/// <param name="x2">
		/// The x offset of the second control point.
		/// </param>
		/// <param name="y2">
		/// The y offset of the second control point.
		/// </param>
		/// <param name="x3">
		/// The x offset of the end point.
		/// </param>
		/// <param name="y3">
		/// The y offset of the end point.
		/// </param>
		internal void AddSmoothBezierToRelative(double x2, double y2, double x3, double y3)
		{
			AddSmoothBezierTo(currentPointInternal.X + x2, currentPointInternal.Y + y2, currentPointInternal.X + x3, currentPointInternal.Y + y3);
		}

		/// <summary>
		/// Appends a quadratic Bezier curve from the current point to the point (x2, y2).
		/// </summary>
		/// <param name="x1">
		/// The x of the control point.
		/// </param>
		/// <param name="y1">
		/// The y of the control point.
		/// </param>
		/// <param name="x2">
		/// The x of the end point.
		/// </param>
		/// <param name="y2">
		/// The y of the end point.
		/// </param>
		internal void AddQuadraticBezierTo(double x1, double y1, double x2, double y2)
		{
			// Converts the quadratic control point to two cubic control points at two thirds of
			// the way from each end point, e.g. start 0, control 3, end 6 give 2 and 4.
			var p0x = (x1 * 2 + currentPointInternal.X) / 3;
			var p0y = (y1 * 2 + currentPointInternal.Y) / 3;
			var p1x = (x1 * 2 + x2) / 3;
			var p1y = (y1 * 2 + y2) / 3;

			PathManager.RebuildOptions(streamCore, p0x, p0y, p1x, p1y, x2, y2);

			currentPointInternal.X = x2;
			currentPointInternal.Y = y2;

			AdjustBoundingRectangle(p0x, p0y);
			AdjustBoundingRectangle(p1x, p1y);
			AdjustBoundingRectangle(x2, y2);

			// Unlike the cubic case this mirrors the quadratic control point itself, so a
			// following smooth quadratic or cubic curve uses that reflection.
			lastPointInternal = new PdfPoint(x2 + (x2 - x1), y2 + (y2 - y1));
		}

		/// <summary>
		/// Appends a quadratic Bezier curve whose points are offsets relative to the current point.
		/// </summary>
		/// <param name="x1">
		/// The x1.
		/// </param>
		/// <param name="y1">
		/// The y1.
		/// </param>
		/// <param name="x2">
		/// The x2.
		/// </param>
		/// <param name="y2">
		/// The y2.
		/// </param>
		internal void AddQuadraticBezierToRelative(double x1, double y1, double x2, double y2)
		{
			AddQuadraticBezierTo(currentPointInternal.X + x1, currentPointInternal.Y + y1, currentPointInternal.X + x2, currentPointInternal.Y + y2);
		}

		/// <summary>
		/// Appends a smooth quadratic Bezier curve whose control point is the reflection of the previous control point.
		/// </summary>
		/// <param name="x">
		/// The x.
		/// </param>
		/// <param name="y">
		/// The y.
		/// </param>
		internal void AddSmoothQuadraticBezierTo(double x, double y)
		{
			// Without a preceding curve the control point equals the current point, so the curve
			// is a straight line.
			if (lastPointInternal != null)
			{
				AddQuadraticBezierTo(lastPointInternal.X, lastPointInternal.Y, x, y);
			}
			else
			{
				AddQuadraticBezierTo(currentPointInternal.X, currentPointInternal.Y, x, y);
			}
		}

		/// <summary>
		/// Appends a smooth quadratic Bezier curve to an offset relative to the current point.
		/// </summary>
		/// <param name="x1">
		/// The x1.
		/// </param>
		/// <param name="y1">
		/// The y1.
		/// </param>
		internal void AddSmoothQuadraticBezierToRelative(double x1, double y1)
		{
			AddSmoothQuadraticBezierTo(currentPointInternal.X + x1, currentPointInternal.Y + y1);
		}

		/// <summary>
		/// Appends a cubic Bézier curve from the current point point to point[0], using point[1] and point[2] as the control points.
		/// </summary>
		/// <param name="points">
		/// The points.
		/// </param>
		public void AddPolyBezierTo(PdfPoint[] points)
		{
			if (points == null)
			{
				throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(76123), MemoryInfo.BatchBuildMethod(76136));
			}

			// Points are consumed three at a time; a length that is not a multiple of three makes
			// the loop read past the end of the array.
			if (points.Length < 3)
			{
				throw new ArgumentException(MemoryInfo.BatchBuildMethod(76123), MemoryInfo.BatchBuildMethod(76244));
			}

			for (int i = 0; i < points.Length; i += 3)
			{
				AddBezierTo(points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y, points[i + 2].X, points[i + 2].Y);
			}
		}

		/// <summary>
		/// Adds an ellipse.
		/// </summary>
		/// <param name="left">
		/// The left.
		/// </param>
		/// <param name="top">
		/// The top.
		/// </param>
		/// <param name="width">
		/// The width.
		/// </param>
		/// <param name="height">
		/// The height.
		/// </param>
		public void AddEllipse(double left, double top, double width, double height)
		{
			PathManager.BatchBuildDomain(streamCore, left, top, width, height, 0);

			AdjustBoundingRectangle(left, top);
			AdjustBoundingRectangle(left + width, top + height);
		}

		/// <summary>
		/// Closes the current subpath.
		/// </summary>
		public void CloseSubpath()
		{
			// Returning to the subpath's first point keeps later relative operations measured from
			// where the subpath began.
			currentPointInternal.X = firstPointInternal.X;
			currentPointInternal.Y = firstPointInternal.Y;

			PathManager.SortConnection(streamCore);
		}
	}
}
