/*
 * Builds operator text for graphics output and computes the geometry that this text needs. The
 * shape helpers work out corner, edge and Bézier control points, rotate each point about the
 * shape's anchor with CopyBitmap, and then emit the points through small writer methods.
 * CloseOutline takes the first point of each figure, HideOutline takes further vertices,
 * ClonePlugin takes three-point curve segments and EnablePlugin finishes a figure. Each writer
 * passes numeric operands to MemoryQueue.ReduceTeltanex and a string, obtained from
 * ViewQueue.UnregisterIcon for a constant number, to MemoryQueue.UnregisterIcon. A polygon clipper
 * runs a point list through four passes, one per rectangle side. Every method is static and keeps
 * no state, so only the order of calls on the given Stream sets the order of the output.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Writes content stream operators and computes geometry used for graphics output.
	/// </summary>
	class ControlToken
	{
		#region Methods / Internal / Static

		/// <summary>
		/// Calculate points on circle.
		/// </summary>
		/// <param name="x1">X coordinate of the start point.</param>
		/// <param name="y1">Y coordinate of the start point.</param>
		/// <param name="x2">X coordinate of the end point.</param>
		/// <param name="y2">Y coordinate of the end point.</param>
		/// <param name="rotation">The angle of rotation in degrees.</param>
		/// <param name="x3">X coordinate of the result point.</param>
		/// <param name="y3">Y coordinate of the result point.</param>
		internal static void CopyBitmap(double x1, double y1, double x2, double y2, double rotation, out double x3, out double y3)
		{
			x3 = x2;
			y3 = y2;

			double radius = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
			// The Y difference is taken as y1 - y2, so the angle grows as Y decreases. With
			// rotation 90, a point one unit to the right of (x1, y1) ends at (x1, y1 - 1). If the
			// two points coincide, radius is 0 and Atan2(0, 0) is 0, so the result is (x1, y1) for
			// any rotation.
			double angle = Math.Atan2(y1 - y2, x2 - x1) * 180 / Math.PI;

			angle += rotation;

			// Keeps the original distance from (x1, y1) and changes only the direction, so
			// rotating by 0 returns (x2, y2) up to rounding.
			x3 = x1 + radius * Math.Cos(angle * Math.PI / 180);
			y3 = y1 - radius * Math.Sin(angle * Math.PI / 180);
		}

		/// <summary>
		/// Gets the determinant of a given matrix.
		/// </summary>
		/// <param name="value">The transformation matrix.</param>
		/// <returns>The determinant of a given matrix.</returns>
		internal static double UnregisterIcon(double[] value)
		{
			// Delegates the whole calculation to Graphics.PdfMatrix.CleanDatabase. The expected
			// length of the array is decided by PdfMatrix and is not checked here.
			Graphics.PdfMatrix internalMatrix = new Graphics.PdfMatrix(value);

			return internalMatrix.CleanDatabase();
		}

		/// <summary>
		/// Gets rotation matrix on specified angle.
		/// </summary>
		/// <param name="rectangle">The rectangle which specifies bounds of a rotated object.</param>
		/// <param name="rotation">The angle of rotation.</param>
		/// <returns>Matrix that defines rotation on specified angle.</returns>
		internal static double[] ReduceTeltanex(double[] rectangle, int rotation)
		{
			// Only the four right angles produce a matrix. Any other value, including -90 or 360,
			// leaves this null and null is returned.
			double[] rotationMatrix = null;

			switch (rotation)
			{
				case 0:
					// The array reads as a, b, c, d, e, f. Rotation 0 only shifts the corner
					// (rectangle[0], rectangle[1]) to the origin.
					rotationMatrix = new double[] { 1, 0, 0, 1, -rectangle[0], -rectangle[1] };
					break;

				case 90:
					// Example: rectangle {10, 20, 110, 220} gives {0, 1, -1, 0, 220, -10}. The
					// point (x, y) maps to (220 - y, x - 10), so (10, 220) lands at (0, 0) and
					// (110, 20) at (200, 100).
					rotationMatrix = new double[] { 0, 1, -1, 0, rectangle[3], -rectangle[0] };
					break;

				case 180:
					rotationMatrix = new double[] { -1, 0, 0, -1, rectangle[2], rectangle[3] };
					break;

				case 270:
					rotationMatrix = new double[] { 0, -1, 1, 0, -rectangle[1], rectangle[2] };
					break;
			}

			return rotationMatrix;
		}

		/// <summary>
		/// Verify whether rectangle contains points.
		/// </summary>
		/// <param name="rectangle">The rectangle that must cover vector shape.</param>
		/// <param name="points">The array of points, which composes the shape.</param>
		/// <returns>True, if rectangle contains points; otherwise false.</returns>
		internal static bool ProcessToolbar(Graphics.PdfStandardRectangle rectangle, Graphics.PdfPoint[] points)
		{
			// Starts true, so an empty points array returns true. The && stops calling
			// IsPointInRectangle once a point falls outside, although the loop still runs to the
			// end.
			bool allPointsInRect = true;

			for (int index = 0; index < points.Length; index++)
			{
				allPointsInRect = allPointsInRect && rectangle.IsPointInRectangle(points[index]);
			}

			return allPointsInRect;
		}

		/// <summary>
		/// Verify whether rectangle intersects area that described by array of points.
		/// </summary>
		/// <param name="rectangle">The rectangle.</param>
		/// <param name="points">The array of points, which composes the shape.</param>
		/// <returns>True, if rectangle intersects by area.</returns>
		internal static bool FreeToolbar(Graphics.PdfStandardRectangle rectangle, Graphics.PdfPoint[] points)
		{
			// Any point that survives the rectangle's own clipping counts as overlap. An empty
			// result means the shape lies fully outside.
			Graphics.PdfPoint[] clippedPoints = rectangle.FreeToolbar(points);

			return clippedPoints.Length > 0;
		}

		/// <summary>
		/// Clips a polygon.
		/// </summary>
		/// <param name="rect">The rectangle to clip with.</param>
		/// <param name="points">The source polygon points.</param>
		/// <returns>The array of result polygon points.</returns>
		internal static Graphics.PdfPoint[] SelectDevice(Graphics.PdfPoint[] rect, Graphics.PdfPoint[] points)
		{
			// The keep conditions in the passes treat rect[1] as the upper bound and rect[0] as
			// the lower bound on both axes. Each pass clips the output of the pass before it, so
			// the order is max Y, max X, min Y, min X, and the result is the polygon inside all
			// four.
			var clippedPoints = DisconnectBookmark(rect[1].Y, new System.Collections.Generic.List<Graphics.PdfPoint>(points));

			clippedPoints = AddConfig(rect[1].X, clippedPoints);
			clippedPoints = CleanDatabase(rect[0].Y, clippedPoints);
			clippedPoints = ReplaceWindow(rect[0].X, clippedPoints);

			return clippedPoints.ToArray();
		}

		#endregion

		#region Methods / Private / Static

		/// <summary>
		/// One clipping pass that keeps the part of the closed polygon with Y &lt;= value. For each
		/// edge it keeps the start point if that point is inside, and adds the crossing point when
		/// the edge passes strictly from one side to the other. Points lying exactly on the line
		/// are kept, but they never produce a crossing because the comparisons are strict. Empty
		/// input gives empty output.
		/// </summary>
		private static System.Collections.Generic.List<Graphics.PdfPoint> DisconnectBookmark(double value, System.Collections.Generic.List<Graphics.PdfPoint> points)
		{
			System.Collections.Generic.List<Graphics.PdfPoint> clippedPoints = new System.Collections.Generic.List<Graphics.PdfPoint>();

			//clip top 
			for (int index = 0; index < points.Count; index++)
			{
				Graphics.PdfPoint segmentBegin = points[index];
				// The last point pairs with the first, so the closing edge of the polygon is
				// tested too.
				Graphics.PdfPoint segmentEnd = (index == points.Count - 1) ? points[0] : points[index + 1];

				if (segmentBegin.Y <= value)
				{
					clippedPoints.Add(segmentBegin);
				}
				// Example with value 5: the edge (0, 0)-(10, 10) keeps (0, 0) and adds (5, 5). The
				// closing edge (10, 10)-(0, 0) keeps nothing and adds (5, 5) again.
				if ((segmentBegin.Y < value && segmentEnd.Y > value) || (segmentBegin.Y > value && segmentEnd.Y < value))
				{
					// A vertical edge has no finite slope, so its crossing is built directly. This
					// also keeps the division in ProcessWindow from getting a zero X difference.
					if (segmentBegin.X == segmentEnd.X)
					{
						clippedPoints.Add(new Graphics.PdfPoint(segmentBegin.X, value));
					}
					else
					{
						Graphics.PdfPoint point = UpdatePlugin(value, segmentBegin, segmentEnd);

						clippedPoints.Add(point);
					}
				}
			}

			return clippedPoints;
		}

		/// <summary>
		/// Same pass as DisconnectBookmark, but it keeps X &lt;= value and finds crossings through
		/// LoadSelection, which gives the Y at the given X.
		/// </summary>
		private static System.Collections.Generic.List<Graphics.PdfPoint> AddConfig(double value, System.Collections.Generic.List<Graphics.PdfPoint> points)
		{
			System.Collections.Generic.List<Graphics.PdfPoint> clippedPoints = new System.Collections.Generic.List<Graphics.PdfPoint>();

			//clip right
			for (int index = 0; index < points.Count; index++)
			{
				Graphics.PdfPoint segmentBegin = points[index];

				Graphics.PdfPoint segmentEnd = (index == points.Count - 1) ? points[0] : points[index + 1];

				if (segmentBegin.X <= value)
				{
					clippedPoints.Add(segmentBegin);
				}

				if ((segmentBegin.X < value && segmentEnd.X > value) || (segmentBegin.X > value && segmentEnd.X < value))
				{
					// A horizontal edge crosses at its own Y, so no line equation is needed.
					if (segmentBegin.Y == segmentEnd.Y)
					{
						clippedPoints.Add(new Graphics.PdfPoint(value, segmentBegin.Y));
					}
					else
					{
						Graphics.PdfPoint point = LoadSelection(value, segmentBegin, segmentEnd);

						clippedPoints.Add(point);
					}
				}
			}

			return clippedPoints;
		}

		/// <summary>
		/// Pass that keeps Y &gt;= value. Apart from the direction of the keep test, it matches
		/// DisconnectBookmark.
		/// </summary>
		private static System.Collections.Generic.List<Graphics.PdfPoint> CleanDatabase(double value, System.Collections.Generic.List<Graphics.PdfPoint> points)
		{
			System.Collections.Generic.List<Graphics.PdfPoint> clippedPoints = new System.Collections.Generic.List<Graphics.PdfPoint>();

			//clip bottom 
			for (int index = 0; index < points.Count; index++)
			{
				Graphics.PdfPoint segmentBegin = points[index];

				Graphics.PdfPoint segmentEnd = (index == points.Count - 1) ? points[0] : points[index + 1];

				if (segmentBegin.Y >= value)
				{
					clippedPoints.Add(segmentBegin);
				}

				if ((segmentBegin.Y > value && segmentEnd.Y < value) || (segmentBegin.Y < value && segmentEnd.Y > value))
				{
					if (segmentBegin.X == segmentEnd.X)
					{
						clippedPoints.Add(new Graphics.PdfPoint(segmentBegin.X, value));
					}
					else
					{
						Graphics.PdfPoint point = UpdatePlugin(value, segmentBegin, segmentEnd);

						clippedPoints.Add(point);
					}
				}
			}

			return clippedPoints;
		}

		/// <summary>
		/// Pass that keeps X &gt;= value. Apart from the direction of the keep test, it matches
		/// AddConfig.
		/// </summary>
		private static System.Collections.Generic.List<Graphics.PdfPoint> ReplaceWindow(double value, System.Collections.Generic.List<Graphics.PdfPoint> points)
		{
			System.Collections.Generic.List<Graphics.PdfPoint> clippedPoints = new System.Collections.Generic.List<Graphics.PdfPoint>();

			//clip left
			for (int index = 0; index < points.Count; index++)
			{
				Graphics.PdfPoint segmentBegin = points[index];

				Graphics.PdfPoint segmentEnd = (index == points.Count - 1) ? points[0] : points[index + 1];

				if (segmentBegin.X >= value)
				{
					clippedPoints.Add(segmentBegin);
				}

				if ((segmentBegin.X < value && segmentEnd.X > value) || (segmentBegin.X > value && segmentEnd.X < value))
				{
					if (segmentBegin.Y == segmentEnd.Y)
					{
						clippedPoints.Add(new Graphics.PdfPoint(value, segmentBegin.Y));
					}
					else
					{
						Graphics.PdfPoint point = LoadSelection(value, segmentBegin, segmentEnd);

						clippedPoints.Add(point);
					}
				}
			}

			return clippedPoints;
		}

		/// <summary>
		/// Evaluates the edge's line y = k*x + b at x1. This is reached only when the edge's X
		/// values lie strictly on both sides of x1, so they differ and ProcessWindow divides by a
		/// nonzero amount.
		/// </summary>
		private static Graphics.PdfPoint LoadSelection(double x1, Graphics.PdfPoint point1, Graphics.PdfPoint point2)
		{
			double k;
			double b;

			ProcessWindow(point1, point2, out k, out b);

			Graphics.PdfPoint res = new Graphics.PdfPoint();
			res.X = x1;
			res.Y = k * x1 + b;

			return res;
		}

		/// <summary>
		/// Solves y1 = k*x + b for x. Callers reach this only when the edge's Y values lie on both
		/// sides of y1 and its X values differ, so k is finite and nonzero.
		/// </summary>
		private static Graphics.PdfPoint UpdatePlugin(double y1, Graphics.PdfPoint point1, Graphics.PdfPoint point2)
		{
			double k;
			double b;

			ProcessWindow(point1, point2, out k, out b);

			Graphics.PdfPoint res = new Graphics.PdfPoint();
			res.X = (y1 - b) / k;
			res.Y = y1;

			return res;
		}

		/// <summary>
		/// Slope and Y intercept of the line through the two points. Example: (0, 1) and (2, 5)
		/// give k = 4 / 2 = 2 and b = (1*2 - 5*0) / 2 = 1.
		/// </summary>
		private static void ProcessWindow(Graphics.PdfPoint point1, Graphics.PdfPoint point2, out double k, out double b)
		{
			k = (point2.Y - point1.Y) / (point2.X - point1.X);
			b = (point1.Y * point2.X - point2.Y * point1.X) / (point2.X - point1.X);
		}

		/// <summary>
		/// Gets parameters of each bezier curve that approximately resemble an arc.
		/// </summary>
		/// <param name="x">Specifying the x-coordinate of upper-left corner of ellipse.</param>
		/// <param name="y">Specifying the y-coordinate of the upper-left corner of ellipse.</param>
		/// <param name="width">Specifying the width of the ellipse. Value must be greater than zero.</param>
		/// <param name="height">Specifying the height of the ellipse. Value must be greater than zero.</param>
		/// <param name="sweep">The angle measured in degrees from the start point to the end point of the arc.</param>
		/// <param name="start">The angle measured in degrees from the zero degree axis to the start point of the arc.</param>
		/// <returns>The points of the bezier curves, eight values for each curve.</returns>
		internal static double[] CopyConnection(double x, double y, double width, double height, double start, double sweep)
		{
			double arcSweep;
			int arcCount;

			// Sweeps of at most 90 degrees, in either direction, become a single curve. Larger
			// sweeps split into equal pieces: 200 gives arcCount = Ceiling(2.22) = 3 pieces of
			// 66.67 degrees each.
			if (System.Math.Abs(sweep) <= 90)
			{
				arcSweep = sweep;
				arcCount = 1;
			}
			else
			{
				arcCount = (int)System.Math.Ceiling(System.Math.Abs(sweep) / 90);
				arcSweep = sweep / arcCount;
			}

			// Each curve takes eight doubles: start x, y, first control x, y, second control x, y,
			// end x, y.
			double[] paramBezierCurves = new double[arcCount * 8];

			double radiusX = width / 2;
			double radiusY = height / 2;

			// alpha is half of one piece in radians. bcp is the control-point length as a fraction
			// of the radius. For a 90-degree piece, alpha is 45 degrees and bcp = 4/3 * (1 -
			// 0.7071) / 0.7071 ≈ 0.5523. A sweep of 0 makes both terms 0, so bcp becomes NaN.
			double alpha = arcSweep * System.Math.PI / 360;
			double bcp = (System.Math.Abs((4d / 3d) * (1 - System.Math.Cos(alpha)) / System.Math.Sin(alpha)));

			for (int i = 0; i < arcCount; i++)
			{
				double cx = x + width / 2;
				double cy = y + height / 2;

				// Piece i runs from start + i*arcSweep to start + (i+1)*arcSweep, so consecutive
				// curves share an end point and a start point.
				double radStartAngle = (start + i * arcSweep) * System.Math.PI / 180;
				double radEndAngle = (start + (i + 1) * arcSweep) * System.Math.PI / 180;

				double cosStartAngle = System.Math.Cos(radStartAngle);
				double cosEndAngle = System.Math.Cos(radEndAngle);

				double sinStartAngle = System.Math.Sin(radStartAngle);
				double sinEndAngle = System.Math.Sin(radEndAngle);

				// bcp is an absolute value, so the signs of the control offsets are flipped here
				// to keep the handles pointing along the direction of travel.
				if (arcSweep > 0)
				{
					paramBezierCurves[8 * i] = cx + (radiusX) * cosStartAngle;
					// Y is subtracted, so larger angles move toward smaller Y. A start of 90 puts
					// the first point at (cx, cy - radiusY).
					paramBezierCurves[8 * i + 1] = cy - (radiusY) * sinStartAngle;
					paramBezierCurves[8 * i + 2] = cx + (radiusX) * (cosStartAngle - bcp * sinStartAngle);
					paramBezierCurves[8 * i + 3] = cy - (radiusY) * (sinStartAngle + bcp * cosStartAngle);
					paramBezierCurves[8 * i + 4] = cx + (radiusX) * (cosEndAngle + bcp * sinEndAngle);
					paramBezierCurves[8 * i + 5] = cy - (radiusY) * (sinEndAngle - bcp * cosEndAngle);
					paramBezierCurves[8 * i + 6] = cx + (radiusX) * (cosEndAngle);
					paramBezierCurves[8 * i + 7] = cy - (radiusY) * (sinEndAngle);
				}
				else
				{
					paramBezierCurves[8 * i] = cx + (radiusX) * cosStartAngle;
					paramBezierCurves[8 * i + 1] = cy - (radiusY) * sinStartAngle;
					paramBezierCurves[8 * i + 2] = cx + (radiusX) * (cosStartAngle + bcp * sinStartAngle);
					paramBezierCurves[8 * i + 3] = cy - (radiusY) * (sinStartAngle - bcp * cosStartAngle);
					paramBezierCurves[8 * i + 4] = cx + (radiusX) * (cosEndAngle - bcp * sinEndAngle);
					paramBezierCurves[8 * i + 5] = cy - (radiusY) * (sinEndAngle + bcp * cosEndAngle);
					paramBezierCurves[8 * i + 6] = cx + (radiusX) * (cosEndAngle);
					paramBezierCurves[8 * i + 7] = cy - (radiusY) * (sinEndAngle);
				}
			}

			return paramBezierCurves;
		}

		internal static void OrderComponent(Stream stream, double minx, double miny, double maxx, double maxy, int rotation)
		{
			// Each branch writes the same opening string, then one corner of the box chosen by
			// rotation, then fixed strings. Rotation 0 uses (minx, maxy), 90 uses (minx, miny),
			// 180 uses (maxx, miny) and 270 uses (maxx, maxy).
			if (rotation == 0)
			{
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24010));
				MemoryQueue.ReduceTeltanex(stream, new double[] { minx, maxy });
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24027));
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24034));
			}

			if (rotation == 90)
			{
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24010));
				MemoryQueue.ReduceTeltanex(stream, new double[] { minx, miny });
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24027));
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24067));
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24034));
			}

			if (rotation == 180)
			{
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24010));
				MemoryQueue.ReduceTeltanex(stream, new double[] { maxx, miny });
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24027));
				// Unlike the other three branches, the 180 branch ends after this string.
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24100));
			}

			// -90 is accepted as 270. Any rotation other than these five values writes nothing at
			// all.
			if (rotation == 270 || rotation == -90)
			{
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24010));
				MemoryQueue.ReduceTeltanex(stream, new double[] { maxx, maxy });
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24027));
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24133));
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24034));
			}
		}

		internal static void RebuildCondition(Stream stream, double value)
		{
			// A single number followed by a fixed string. UncheckDevice, SearchPane and
			// OrderContext follow the same pattern with different strings.
			MemoryQueue.ReduceTeltanex(stream, new double[] { value });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24166));
		}

		internal static void UncheckDevice(Stream stream, double value)
		{
			MemoryQueue.ReduceTeltanex(stream, new double[] { value });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24171));
		}

		internal static void SearchPane(Stream stream, int value)
		{
			// The int is widened to double, so it goes through the same number writer as the other
			// single-value methods.
			MemoryQueue.ReduceTeltanex(stream, new double[] { value });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24176));
		}

		internal static void OrderContext(Stream stream, int value)
		{
			MemoryQueue.ReduceTeltanex(stream, new double[] { value });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24181));
		}

		internal static void JoinConfig(Stream stream, double[] scale, double rotate)
		{
			// With no scale array, only one fixed string is written and the rotate value is
			// ignored.
			if (scale == null)
			{
				MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24186));
				return;
			}

			// Writes the scale values between two fixed strings, then rotate and its own string.
			// The length of scale is not checked.
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24201));
			MemoryQueue.ReduceTeltanex(stream, scale);
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24204));

			MemoryQueue.ReduceTeltanex(stream, new double[] { rotate });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24209));
		}

		internal static void TestResource(Stream stream, double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
			// Six numbers followed by the same string that follows each six-value matrix in
			// InsertPage.
			MemoryQueue.ReduceTeltanex(stream, new double[] { m11, m12, m21, m22, offsetX, offsetY });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24027));
		}

		internal static void NavigateLine(Stream stream, string op)
		{
			// The caller's op is written first and a fixed string follows it. PublishMenu,
			// ShowStream and PublishDirectory use the same two-step pattern.
			MemoryQueue.UnregisterIcon(stream, op);
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24214));
		}

		internal static void ShowOutline(Stream stream)
		{
			// InsertPage writes this same string before its matrices.
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24223));
		}

		internal static void ExtractResource(Stream stream)
		{
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24005));
		}

		internal static void ReplaceBookmark(Stream stream)
		{
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24228));
		}

		internal static void LoadTeltanex(Stream stream)
		{
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24237));
		}

		internal static void PublishMenu(Stream stream, string op)
		{
			MemoryQueue.UnregisterIcon(stream, op);
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24248));
		}

		internal static void ShowStream(Stream stream, string op)
		{
			MemoryQueue.UnregisterIcon(stream, op);
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24257));
		}

		internal static void FormatControl(Stream stream, Graphics.PdfColorSpace colorSpace, double[] components, int startValuesIndex, int valuesCount)
		{
			// Writes valuesCount entries of components starting at startValuesIndex. The text that
			// follows comes from the color space's ResolveMethod member. The ResolveMethod method
			// below writes the same suffix, but uses the CloneOptions member instead.
			MemoryQueue.ReduceTeltanex(stream, components, startValuesIndex, valuesCount);
			MemoryQueue.UnregisterIcon(stream, colorSpace.ResolveMethod + ViewQueue.UnregisterIcon(24266));
		}

		internal static void ConnectComponent(Stream stream, Graphics.PdfColorSpace colorSpace, string colorOperatorAlternate, double[] components, int startValuesIndex, int valuesCount)
		{
			// Null components skips the operands completely, so only strings are written.
			if (components != null)
			{
				MemoryQueue.ReduceTeltanex(stream, components, startValuesIndex, valuesCount);
			}
			if (colorOperatorAlternate != null)
			{
				// The same string is appended after a caller-supplied name in SortCommand and
				// DeployDrive.
				MemoryQueue.UnregisterIcon(stream, colorOperatorAlternate + ViewQueue.UnregisterIcon(17989));
			}
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24269));
		}

		internal static void ResolveMethod(Stream stream, Graphics.PdfColorSpace colorSpace, double[] components, int startValuesIndex, int valuesCount)
		{
			MemoryQueue.ReduceTeltanex(stream, components, startValuesIndex, valuesCount);
			// Mirrors FormatControl, but takes the text from the color space's CloneOptions
			// member.
			MemoryQueue.UnregisterIcon(stream, colorSpace.CloneOptions + ViewQueue.UnregisterIcon(24266));
		}

		internal static void CloneOptions(Stream stream, Graphics.PdfColorSpace colorSpace, string colorOperatorAlternate, double[] components, int startValuesIndex, int valuesCount)
		{
			// Mirrors ConnectComponent. Only the closing string differs.
			if (components != null)
			{
				MemoryQueue.ReduceTeltanex(stream, components, startValuesIndex, valuesCount);
			}
			if (colorOperatorAlternate != null)
			{
				MemoryQueue.UnregisterIcon(stream, colorOperatorAlternate + ViewQueue.UnregisterIcon(17989));
			}
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24278));
		}

		internal static void ListView(Stream stream)
		{
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24287));
		}

		internal static void ExtractTeltanex(Stream stream)
		{
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24292));
		}

		internal static void ClearServer(Stream stream)
		{
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24297));
		}

		internal static void ClearStream(Stream stream)
		{
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24304));
		}

		internal static void AddMenu(Stream stream)
		{
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24309));
		}

		internal static void ResolvePane(Stream stream)
		{
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24316));
		}

		internal static void PublishDirectory(Stream stream, string op)
		{
			MemoryQueue.UnregisterIcon(stream, op);
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24321));
		}

		internal static void EnablePlugin(Stream stream)
		{
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24330));
		}

		internal static void CloseOutline(Stream stream, double p1x, double p1y)
		{
			// Used throughout this class for the first point of every figure.
			MemoryQueue.ReduceTeltanex(stream, new double[] { p1x, p1y });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24335));
		}

		internal static void HideOutline(Stream stream, double p1x, double p1y)
		{
			// Used for every later vertex, after a CloseOutline call has started the figure.
			MemoryQueue.ReduceTeltanex(stream, new double[] { p1x, p1y });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24340));
		}

		internal static void ClonePlugin(Stream stream, double p1x, double p1y, double p2x, double p2y, double p3x, double p3y)
		{
			// Three points make one curve segment: two control points and then the end point.
			MemoryQueue.ReduceTeltanex(stream, new double[] { p1x, p1y, p2x, p2y, p3x, p3y });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24345));
		}

		internal static void UpdateBuilder(Stream stream, double p1x, double p1y, double p2x, double p2y)
		{
			// Four numbers, two points. AttachDrive uses CheckCommand, which has the same shape,
			// for its corner joins.
			MemoryQueue.ReduceTeltanex(stream, new double[] { p1x, p1y, p2x, p2y });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24350));
		}

		internal static void CheckCommand(Stream stream, double p1x, double p1y, double p2x, double p2y)
		{
			MemoryQueue.ReduceTeltanex(stream, new double[] { p1x, p1y, p2x, p2y });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24355));
		}

		internal static void DetachSymbol(Stream stream, double p1x, double p1y, double p2x, double p2y)
		{
			// A single two-point segment that is left open, with no finishing call.
			ControlToken.CloseOutline(stream, p1x, p1y);
			ControlToken.HideOutline(stream, p2x, p2y);
		}

		internal static void InsertDisk(Stream stream, double p1x, double p1y, double width, double height, double angle)
		{
			// Rotates the other three corners about p1, so p1 stays fixed. Example with angle 0,
			// p1 (0, 0), width 10 and height 5: the points are (10, 0), (10, 5) and (0, 5).
			double p2x;
			double p2y;
			ControlToken.CopyBitmap(p1x, p1y, p1x + width, p1y, angle, out p2x, out p2y);

			double p3x;
			double p3y;
			ControlToken.CopyBitmap(p1x, p1y, p1x + width, p1y + height, angle, out p3x, out p3y);

			double p4x;
			double p4y;
			ControlToken.CopyBitmap(p1x, p1y, p1x, p1y + height, angle, out p4x, out p4y);

			// Four vertices in order around the box, then EnablePlugin to finish the figure.
			ControlToken.CloseOutline(stream, p1x, p1y);
			ControlToken.HideOutline(stream, p2x, p2y);
			ControlToken.HideOutline(stream, p3x, p3y);
			ControlToken.HideOutline(stream, p4x, p4y);
			ControlToken.EnablePlugin(stream);
		}

		internal static void AttachDrive(Stream stream, double p1x, double p1y, double width, double height, double cornerWidth, double cornerHeight, double angle)
		{
			double pt1x = p1x;
			double pt1y = p1y;

			double pt2x = p1x + width;
			double pt2y = p1y;

			double pt3x = p1x + width;
			double pt3y = p1y + height;

			double pt4x = p1x;
			double pt4y = p1y + height;

			// Each edge is shortened by half of cornerWidth or cornerHeight at both ends. Example
			// with width 100 and cornerWidth 20: the edge at p1y runs from p1x + 10 to p1x + 90.
			double stTx = pt1x + (cornerWidth / 2);
			double stTy = pt1y;

			double rtTx = pt2x - (cornerWidth / 2);
			double rtTy = pt2y;

			double stRx = pt2x;
			double stRy = pt2y + (cornerHeight / 2);

			double rtRx = pt3x;
			double rtRy = pt3y - (cornerHeight / 2);

			double stBx = pt3x - (cornerWidth / 2);
			double stBy = pt3y;

			double rtBx = pt4x + (cornerWidth / 2);
			double rtBy = pt4y;

			double stLx = pt4x;
			double stLy = pt4y - (cornerHeight / 2);

			double rtLx = pt1x;
			double rtLy = pt1y + (cornerHeight / 2);

			// Every point is rotated about p1, the unrotated corner, so the whole outline turns as
			// one piece.
			ControlToken.CopyBitmap(p1x, p1y, pt2x, pt2y, angle, out pt2x, out pt2y);
			ControlToken.CopyBitmap(p1x, p1y, pt3x, pt3y, angle, out pt3x, out pt3y);
			ControlToken.CopyBitmap(p1x, p1y, pt4x, pt4y, angle, out pt4x, out pt4y);

			ControlToken.CopyBitmap(p1x, p1y, stTx, stTy, angle, out stTx, out stTy);
			ControlToken.CopyBitmap(p1x, p1y, rtTx, rtTy, angle, out rtTx, out rtTy);

			ControlToken.CopyBitmap(p1x, p1y, stRx, stRy, angle, out stRx, out stRy);
			ControlToken.CopyBitmap(p1x, p1y, rtRx, rtRy, angle, out rtRx, out rtRy);

			ControlToken.CopyBitmap(p1x, p1y, stBx, stBy, angle, out stBx, out stBy);
			ControlToken.CopyBitmap(p1x, p1y, rtBx, rtBy, angle, out rtBx, out rtBy);

			ControlToken.CopyBitmap(p1x, p1y, stLx, stLy, angle, out stLx, out stLy);
			ControlToken.CopyBitmap(p1x, p1y, rtLx, rtLy, angle, out rtLx, out rtLy);

			// Draws a straight edge, then joins it to the next edge with a four-number
			// CheckCommand that has the box corner as its first point and the next edge's start as
			// its second.
			ControlToken.CloseOutline(stream, stTx, stTy);
			ControlToken.HideOutline(stream, rtTx, rtTy);
			ControlToken.CheckCommand(stream, pt2x, pt2y, stRx, stRy);
			ControlToken.HideOutline(stream, rtRx, rtRy);
			ControlToken.CheckCommand(stream, pt3x, pt3y, stBx, stBy);
			ControlToken.HideOutline(stream, rtBx, rtBy);
			ControlToken.CheckCommand(stream, pt4x, pt4y, stLx, stLy);
			ControlToken.HideOutline(stream, rtLx, rtLy);
			// p1 is not rotated here because rotating about itself leaves it unchanged, so it
			// equals the rotated pt1.
			ControlToken.CheckCommand(stream, p1x, p1y, stTx, stTy);
		}

		internal static void GenerateFile(Stream stream, double p1x, double p1y, double width, double height, double cornerWidth, double cornerHeight, double angle)
		{
			// A fixed handle fraction of 0.55, close to the 0.5523 that CopyConnection computes
			// for a quarter arc.
			double bcp = 0.55;

			double r1x = cornerWidth / 2;
			double r1y = cornerHeight / 2;

			double pt1x = p1x + r1x;
			double pt1y = p1y;

			double pt2x = p1x + width - r1x;
			double pt2y = p1y;

			// Each rounded corner uses three points: a control point 0.55 * r1x along the edge, a
			// control point 0.55 * r1y along the next edge, and the end point where the next
			// straight edge starts.
			double cpt1x = p1x + width - r1x + bcp * r1x;
			double cpt1y = p1y;

			double cpt2x = p1x + width;
			double cpt2y = p1y + r1y - bcp * r1y;

			double cpt3x = p1x + width;
			double cpt3y = p1y + r1y;

			double pt3x = p1x + width;
			double pt3y = p1y + height - r1y;

			double cpt4x = p1x + width;
			double cpt4y = p1y + height - r1y + bcp * r1y;

			double cpt5x = p1x + width - r1x + bcp * r1x;
			double cpt5y = p1y + height;

			double cpt6x = p1x + width - r1x;
			double cpt6y = p1y + height;

			double pt4x = p1x + r1x;
			double pt4y = p1y + height;

			double cpt7x = p1x + r1x - bcp * r1x;
			double cpt7y = p1y + height;

			double cpt8x = p1x;
			double cpt8y = p1y + height - r1y + bcp * r1y;

			double cpt9x = p1x;
			double cpt9y = p1y + height - r1y;

			double pt5x = p1x;
			double pt5y = p1y + r1y;

			double cpt10x = p1x;
			double cpt10y = p1y + r1y - bcp * r1y;

			double cpt11x = p1x + r1x - bcp * r1x;
			double cpt11y = p1y;

			// A copy of the starting point, so the last corner curve ends exactly where the
			// outline began.
			double pt6x = pt1x;
			double pt6y = pt1y;

			ControlToken.CopyBitmap(p1x, p1y, pt1x, pt1y, angle, out pt1x, out pt1y);
			ControlToken.CopyBitmap(p1x, p1y, pt2x, pt2y, angle, out pt2x, out pt2y);
			ControlToken.CopyBitmap(p1x, p1y, cpt1x, cpt1y, angle, out cpt1x, out cpt1y);
			ControlToken.CopyBitmap(p1x, p1y, cpt2x, cpt2y, angle, out cpt2x, out cpt2y);
			ControlToken.CopyBitmap(p1x, p1y, cpt3x, cpt3y, angle, out cpt3x, out cpt3y);
			ControlToken.CopyBitmap(p1x, p1y, pt3x, pt3y, angle, out pt3x, out pt3y);
			ControlToken.CopyBitmap(p1x, p1y, cpt4x, cpt4y, angle, out cpt4x, out cpt4y);
			ControlToken.CopyBitmap(p1x, p1y, cpt5x, cpt5y, angle, out cpt5x, out cpt5y);
			ControlToken.CopyBitmap(p1x, p1y, cpt6x, cpt6y, angle, out cpt6x, out cpt6y);
			ControlToken.CopyBitmap(p1x, p1y, pt4x, pt4y, angle, out pt4x, out pt4y);
			ControlToken.CopyBitmap(p1x, p1y, cpt7x, cpt7y, angle, out cpt7x, out cpt7y);
			ControlToken.CopyBitmap(p1x, p1y, cpt8x, cpt8y, angle, out cpt8x, out cpt8y);
			ControlToken.CopyBitmap(p1x, p1y, cpt9x, cpt9y, angle, out cpt9x, out cpt9y);
			ControlToken.CopyBitmap(p1x, p1y, pt5x, pt5y, angle, out pt5x, out pt5y);
			ControlToken.CopyBitmap(p1x, p1y, cpt10x, cpt10y, angle, out cpt10x, out cpt10y);
			ControlToken.CopyBitmap(p1x, p1y, cpt11x, cpt11y, angle, out cpt11x, out cpt11y);
			ControlToken.CopyBitmap(p1x, p1y, pt6x, pt6y, angle, out pt6x, out pt6y);

			// The order is: edge at p1y, the corner at p1x + width, the edge at p1x + width, the
			// next corner, and so on around, ending at pt6.
			ControlToken.CloseOutline(stream, pt1x, pt1y);
			ControlToken.HideOutline(stream, pt2x, pt2y);
			ControlToken.ClonePlugin(stream, cpt1x, cpt1y, cpt2x, cpt2y, cpt3x, cpt3y);
			ControlToken.HideOutline(stream, pt3x, pt3y);
			ControlToken.ClonePlugin(stream, cpt4x, cpt4y, cpt5x, cpt5y, cpt6x, cpt6y);
			ControlToken.HideOutline(stream, pt4x, pt4y);
			ControlToken.ClonePlugin(stream, cpt7x, cpt7y, cpt8x, cpt8y, cpt9x, cpt9y);
			ControlToken.HideOutline(stream, pt5x, pt5y);
			ControlToken.ClonePlugin(stream, cpt10x, cpt10y, cpt11x, cpt11y, pt6x, pt6y);
		}

		internal static void EnableEditor(Stream stream, double[] p)
		{
			// p holds x, y pairs, so it needs an even length of at least 2. An odd length makes
			// p[i + 1] run past the end.
			ControlToken.CloseOutline(stream, p[0], p[1]);
			for (int i = 2; i < p.Length; i += 2)
			{
				ControlToken.HideOutline(stream, p[i], p[i + 1]);
			}
			ControlToken.EnablePlugin(stream);
		}

		internal static void ExitMenuItem(Stream stream, double[][] pp)
		{
			// Each inner array becomes its own finished polygon. An empty pp writes nothing.
			for (int i = 0; i < pp.Length; i++)
			{
				ControlToken.EnableEditor(stream, pp[i]);
			}
		}

		internal static void DisablePage(Stream stream, double p1x, double p1y, double width, double height, double rotation)
		{
			// Four quarter curves with handle fraction 0.55. Example with width 20 and height 10:
			// start (p1x + 20, p1y + 5), handles (p1x + 20, p1y + 7.75) and (p1x + 15.5, p1y +
			// 10), end (p1x + 10, p1y + 10).
			double bcp = 0.55;

			double r3x = width / 2;
			double r3y = height / 2;

			double ax0 = p1x + width;
			double ay0 = p1y + r3y;

			double bx0 = p1x + width;
			double by0 = p1y + r3y + bcp * r3y;

			double cx0 = p1x + r3x + bcp * r3x;
			double cy0 = p1y + height;

			double ax1 = p1x + r3x;
			double ay1 = p1y + height;

			double bx1 = p1x + r3x - bcp * r3x;
			double by1 = p1y + height;

			double cx1 = p1x;
			double cy1 = p1y + r3y + bcp * r3y;

			double ax2 = p1x;
			double ay2 = p1y + r3y;

			double bx2 = p1x;
			double by2 = p1y + r3y - bcp * r3y;

			double cx2 = p1x + r3x - bcp * r3x;
			double cy2 = p1y;

			double ax3 = p1x + r3x;
			double ay3 = p1y;

			double bx3 = p1x + r3x + bcp * r3x;
			double by3 = p1y;

			double cx3 = p1x + width;
			double cy3 = p1y + r3y - bcp * r3y;

			double ax4 = p1x + width;
			double ay4 = p1y + r3y;

			// Rotation is about p1, the bounding-box corner, not the ellipse center, so a rotated
			// ellipse also moves.
			ControlToken.CopyBitmap(p1x, p1y, ax0, ay0, rotation, out ax0, out ay0);
			ControlToken.CopyBitmap(p1x, p1y, bx0, by0, rotation, out bx0, out by0);
			ControlToken.CopyBitmap(p1x, p1y, cx0, cy0, rotation, out cx0, out cy0);
			ControlToken.CopyBitmap(p1x, p1y, ax1, ay1, rotation, out ax1, out ay1);
			ControlToken.CopyBitmap(p1x, p1y, bx1, by1, rotation, out bx1, out by1);
			ControlToken.CopyBitmap(p1x, p1y, cx1, cy1, rotation, out cx1, out cy1);
			ControlToken.CopyBitmap(p1x, p1y, ax2, ay2, rotation, out ax2, out ay2);
			ControlToken.CopyBitmap(p1x, p1y, bx2, by2, rotation, out bx2, out by2);
			ControlToken.CopyBitmap(p1x, p1y, cx2, cy2, rotation, out cx2, out cy2);
			ControlToken.CopyBitmap(p1x, p1y, ax3, ay3, rotation, out ax3, out ay3);
			ControlToken.CopyBitmap(p1x, p1y, bx3, by3, rotation, out bx3, out by3);
			ControlToken.CopyBitmap(p1x, p1y, cx3, cy3, rotation, out cx3, out cy3);
			ControlToken.CopyBitmap(p1x, p1y, ax4, ay4, rotation, out ax4, out ay4);

			// The last curve ends at ax4, ay4, which is the same point as the start. No finishing
			// call follows.
			ControlToken.CloseOutline(stream, ax0, ay0);
			ControlToken.ClonePlugin(stream, bx0, by0, cx0, cy0, ax1, ay1);
			ControlToken.ClonePlugin(stream, bx1, by1, cx1, cy1, ax2, ay2);
			ControlToken.ClonePlugin(stream, bx2, by2, cx2, cy2, ax3, ay3);
			ControlToken.ClonePlugin(stream, bx3, by3, cx3, cy3, ax4, ay4);
		}

		internal static void DisableDatabase(Stream stream, double p1x, double p1y, double width, double height, double startAngle, double sweepAngle, double angle, int curveKind, bool drawKind)
		{
			double arcSweep;
			int arcCount;

			// The arc split and the control-point maths match CopyConnection, but here each curve
			// is rotated and written at once instead of being returned.
			if (System.Math.Abs(sweepAngle) <= 90)
			{
				arcSweep = sweepAngle;
				arcCount = 1;
			}
			else
			{
				arcCount = (int)System.Math.Ceiling(System.Math.Abs(sweepAngle) / 90);
				arcSweep = sweepAngle / arcCount;
			}

			double radiusX = width / 2;
			double radiusY = height / 2;

			double alpha = arcSweep * System.Math.PI / 360;
			double bcp = (System.Math.Abs((4d / 3d) * (1 - System.Math.Cos(alpha)) / System.Math.Sin(alpha)));

			bool isFirstCurve = true;

			double[] points = null;

			for (int i = 0; i < arcCount; i++)
			{
				double cx = p1x + width / 2;
				double cy = p1y + height / 2;

				double radStartAngle = (startAngle + i * arcSweep) * System.Math.PI / 180;
				double radEndAngle = (startAngle + (i + 1) * arcSweep) * System.Math.PI / 180;

				double cosStartAngle = System.Math.Cos(radStartAngle);
				double cosEndAngle = System.Math.Cos(radEndAngle);

				double sinStartAngle = System.Math.Sin(radStartAngle);
				double sinEndAngle = System.Math.Sin(radEndAngle);

				if (arcSweep > 0)
				{
					points = new double[]{
						cx + (radiusX) * cosStartAngle,
						cy - (radiusY) * sinStartAngle,
						cx + (radiusX) * (cosStartAngle - bcp * sinStartAngle),
						cy - (radiusY) * (sinStartAngle + bcp * cosStartAngle),
						cx + (radiusX) * (cosEndAngle + bcp * sinEndAngle),
						cy - (radiusY) * (sinEndAngle - bcp * cosEndAngle),
						cx + (radiusX) * (cosEndAngle),
						cy - (radiusY) * (sinEndAngle)};
				}
				else
				{
					points = new double[]{
						cx + (radiusX) * cosStartAngle,
						cy - (radiusY) * sinStartAngle,
						cx + (radiusX) * (cosStartAngle + bcp * sinStartAngle),
						cy - (radiusY) * (sinStartAngle - bcp * cosStartAngle),
						cx + (radiusX) * (cosEndAngle - bcp * sinEndAngle),
						cy - (radiusY) * (sinEndAngle + bcp * cosEndAngle),
						cx + (radiusX) * (cosEndAngle),
						cy - (radiusY) * (sinEndAngle)};
				}

				// The center is rotated too, because curveKind 1 starts its figure there.
				ControlToken.CopyBitmap(p1x, p1y, cx, cy, angle, out cx, out cy);
				ControlToken.CopyBitmap(p1x, p1y, points[0], points[1], angle, out points[0], out points[1]);
				ControlToken.CopyBitmap(p1x, p1y, points[2], points[3], angle, out points[2], out points[3]);
				ControlToken.CopyBitmap(p1x, p1y, points[4], points[5], angle, out points[4], out points[5]);
				ControlToken.CopyBitmap(p1x, p1y, points[6], points[7], angle, out points[6], out points[7]);

				if (isFirstCurve)
				{
					// Kinds 0, 2 and 3 start the figure at the arc's first point. Kind 3 with
					// drawKind instead continues an existing figure through HideOutline. Kind 1
					// starts at the center and draws a straight edge to the arc, giving a wedge.
					// Any other kind writes only the curves.
					switch (curveKind)
					{
						case 0:
						case 2:
						case 3:
							if (curveKind == 3 & drawKind)
							{
								ControlToken.HideOutline(stream, points[0], points[1]);
							}
							else
							{
								ControlToken.CloseOutline(stream, points[0], points[1]);
							}
							break;
						case 1:
							ControlToken.CloseOutline(stream, cx, cy);
							ControlToken.HideOutline(stream, points[0], points[1]);
							break;
					}
					isFirstCurve = false;
				}

				ControlToken.ClonePlugin(stream, points[2], points[3], points[4], points[5], points[6], points[7]);
			}

			// == binds tighter than &, and & tighter than ||, so this reads kind 1, or kind 2, or
			// (kind 3 and drawKind).
			if (curveKind == 1 || curveKind == 2 || curveKind == 3 & drawKind)
			{
				ControlToken.EnablePlugin(stream);
			}
		}

		internal static void InsertMenuItem(Stream stream, double p1x, double p1y, double width, double height, double startAngle, double sweepAngle, double angle, bool drawKind)
		{
			double arcSweep;
			int arcCount;

			if (System.Math.Abs(sweepAngle) <= 90)
			{
				arcSweep = sweepAngle;
				arcCount = 1;
			}
			else
			{
				arcCount = (int)System.Math.Ceiling(System.Math.Abs(sweepAngle) / 90);
				arcSweep = sweepAngle / arcCount;
			}

			double radiusX = width / 2;
			double radiusY = height / 2;

			double alpha = arcSweep * System.Math.PI / 360;
			double bcp = (System.Math.Abs((4d / 3d) * (1 - System.Math.Cos(alpha)) / System.Math.Sin(alpha)));

			System.Collections.Generic.List<double> points = new System.Collections.Generic.List<double>();

			bool isFirstCurve = true;

			double[] curvePoints = null;

			for (int i = 0; i < arcCount; i++)
			{
				double cx = p1x + width / 2;
				double cy = p1y + height / 2;

				double radStartAngle = (startAngle + i * arcSweep) * System.Math.PI / 180;
				double radEndAngle = (startAngle + (i + 1) * arcSweep) * System.Math.PI / 180;

				double cosStartAngle = System.Math.Cos(radStartAngle);
				double cosEndAngle = System.Math.Cos(radEndAngle);

				double sinStartAngle = System.Math.Sin(radStartAngle);
				double sinEndAngle = System.Math.Sin(radEndAngle);

				if (arcSweep > 0)
				{
					curvePoints = new double[]{
						cx + (radiusX) * cosStartAngle,
						cy - (radiusY) * sinStartAngle,
						cx + (radiusX) * (cosStartAngle - bcp * sinStartAngle),
						cy - (radiusY) * (sinStartAngle + bcp * cosStartAngle),
						cx + (radiusX) * (cosEndAngle + bcp * sinEndAngle),
						cy - (radiusY) * (sinEndAngle - bcp * cosEndAngle),
						cx + (radiusX) * (cosEndAngle),
						cy - (radiusY) * (sinEndAngle)};
				}
				else
				{
					curvePoints = new double[]{
						cx + (radiusX) * cosStartAngle,
						cy - (radiusY) * sinStartAngle,
						cx + (radiusX) * (cosStartAngle + bcp * sinStartAngle),
						cy - (radiusY) * (sinStartAngle - bcp * cosStartAngle),
						cx + (radiusX) * (cosEndAngle - bcp * sinEndAngle),
						cy - (radiusY) * (sinEndAngle + bcp * cosEndAngle),
						cx + (radiusX) * (cosEndAngle),
						cy - (radiusY) * (sinEndAngle)};
				}

				ControlToken.CopyBitmap(p1x, p1y, cx, cy, angle, out cx, out cy);
				ControlToken.CopyBitmap(p1x, p1y, curvePoints[0], curvePoints[1], angle, out curvePoints[0], out curvePoints[1]);
				ControlToken.CopyBitmap(p1x, p1y, curvePoints[2], curvePoints[3], angle, out curvePoints[2], out curvePoints[3]);
				ControlToken.CopyBitmap(p1x, p1y, curvePoints[4], curvePoints[5], angle, out curvePoints[4], out curvePoints[5]);
				ControlToken.CopyBitmap(p1x, p1y, curvePoints[6], curvePoints[7], angle, out curvePoints[6], out curvePoints[7]);

				if (isFirstCurve)
				{
					// Y is added before X on purpose, so that after points.Reverse() below each
					// pair reads X, Y again while the point order is reversed.
					points.Add(curvePoints[1]);
					points.Add(curvePoints[0]);
					isFirstCurve = false;
				}

				points.Add(curvePoints[3]);
				points.Add(curvePoints[2]);

				points.Add(curvePoints[5]);
				points.Add(curvePoints[4]);

				points.Add(curvePoints[7]);
				points.Add(curvePoints[6]);

			}

			// With drawKind, the last end point is dropped. After the reverse that would have been
			// the starting point, so the curves continue from the stream's current point, which
			// must already be at the arc's end.
			if (drawKind == true)
			{
				points.RemoveRange(points.Count - 2, 2);
			}

			// Reversing runs the arc from its end back to its start. Example with two curves and
			// drawKind: the list y0 x0 … y5 x5 becomes x5 y5 … x0 y0, written as curves (p5, p4,
			// p3) and (p2, p1, p0).
			points.Reverse();

			int j = 0;

			if (drawKind == false)
			{
				// The operands are evaluated left to right, so this passes points[0] and then
				// points[1], leaving j at 2.
				ControlToken.CloseOutline(stream, points[j++], points[j++]);
			}
			while (j < points.Count)
			{
				ControlToken.ClonePlugin(stream, points[j], points[j + 1], points[j + 2], points[j + 3], points[j + 4], points[j + 5]);
				j += 6;
			}
		}

		internal static void QuotePackage(Stream stream, double p1x, double p1y, double p2x, double p2y, double p3x, double p3y, double p4x, double p4y)
		{
			// Starts at p1 and writes one curve through p2 and p3 to p4, with no finishing call.
			ControlToken.CloseOutline(stream, p1x, p1y);
			ControlToken.ClonePlugin(stream, p2x, p2y, p3x, p3y, p4x, p4y);
		}

		internal static void NavigateTreeNode(Stream stream, double[] p)
		{
			// p holds a start pair followed by groups of six values, so its length must be 2 + 6n.
			ControlToken.CloseOutline(stream, p[0], p[1]);
			for (int i = 2; i < p.Length; i += 6)
			{
				ControlToken.ClonePlugin(stream, p[i], p[i + 1], p[i + 2], p[i + 3], p[i + 4], p[i + 5]);
			}
			ControlToken.EnablePlugin(stream);
		}

		internal static void InsertPage(Stream stream, string objXObject, double x, double y, double width, double height, double angle, double scaleX, double scaleY, int flipY, int flipX, bool firstPage)
		{
			// The angle is negated before the sine and cosine are taken, which fixes the sign the
			// matrix below uses.
			angle = -angle;
			double sin = System.Math.Sin((System.Math.PI * angle) / 180.0);
			double cos = System.Math.Cos((System.Math.PI * angle) / 180.0);

			// By default the origin is the point reached by going height along the rotated Y axis
			// from (x, y). At angle 0 this is (x, y + height), to match the negative Y scale
			// below.
			double pt2x = x - height * sin;
			double pt2y = y + height * cos;

			// The flips move the origin to another corner. Both flips use (x + width, y), flipY
			// alone uses (x, y) and flipX alone uses (x + width, y + height), each rotated about
			// (x, y).
			if (flipY == -1 && flipX == -1)
			{
				ControlToken.CopyBitmap(x, y, x + width, y, -angle, out pt2x, out pt2y);
			}
			else if (flipY == -1)
			{
				pt2x = x;
				pt2y = y;
			}
			else if (flipX == -1)
			{
				ControlToken.CopyBitmap(x, y, x + width, y + height, -angle, out pt2x, out pt2y);
			}

			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24223));

			if (firstPage)
			{
				// Only for the first page: writes the fixed name string with both gray-color
				// writers at component value 0 before the matrices.
				ControlToken.ShowStream(stream, ViewQueue.UnregisterIcon(14590));
				ControlToken.ResolveMethod(stream, new Graphics.PdfGrayColorSpace(), new double[1], 0, 1);
				ControlToken.PublishMenu(stream, ViewQueue.UnregisterIcon(14590));
				ControlToken.FormatControl(stream, new Graphics.PdfGrayColorSpace(), new double[1], 0, 1);
			}

			// Rotation and translation come first, then a separate scale matrix, so the scaling is
			// applied in the rotated frame.
			MemoryQueue.ReduceTeltanex(stream, new double[] { cos, sin, -sin, cos, pt2x, pt2y });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24027));

			// flipX and flipY multiply the scales, so they are expected to be 1 or -1. Y is
			// negated, so at angle 0 with no flips the image extends from y + height down to y.
			MemoryQueue.ReduceTeltanex(stream, new double[] { scaleX * flipX, 0, 0, -scaleY * flipY, 0, 0 });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24027));
			// The caller's name is joined to a fixed string and written last, after both matrices
			// are in place.
			MemoryQueue.UnregisterIcon(stream, objXObject + ViewQueue.UnregisterIcon(24360));
		}

		internal static void RebuildXmlFile(Stream stream, byte[] content, string colorOperator, double width, int objectNumber, double x1, double y1, double x2, double y2, double x3)
		{
			// The order matters: the setup and matrix come first, then the color and width, then
			// the bracketed content, and finally the closing string.
			QuoteEditor(stream, objectNumber, x1, y1, x2, y2, x3);
			SortCommand(stream, colorOperator, width);
			ConnectMethod(stream, content);
			SplitXmlFile(stream);
		}

		internal static void QuoteEditor(Stream stream, int index, double x1, double y1, double x2, double y2, double x3)
		{
			double angle = -x3;
			// cosAngle takes Math.Sin and sinAngle takes Math.Cos, so the matrix is cos, sin, sin,
			// -cos of the negated angle. Example with x3 = 0: {1, 0, 0, -1, x2, y2}, a vertical
			// flip placed at (x2, y2).
			double cosAngle = System.Math.Sin((System.Math.PI * angle) / 180.0);
			double sinAngle = System.Math.Cos((System.Math.PI * angle) / 180.0);

			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24373));
			MemoryQueue.ReduceTeltanex(stream, new double[] { sinAngle, cosAngle, cosAngle, -sinAngle, x2, y2 });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24380));
			// The index is written as decimal text directly in front of a fixed string.
			MemoryQueue.UnregisterIcon(stream, index.ToString() + ViewQueue.UnregisterIcon(24387));
			// x1 and y1 are passed on as the single operands of ProcessStub and LoadDialog.
			ControlToken.ProcessStub(stream, x1);
			ControlToken.LoadDialog(stream, y1);
		}

		internal static void ClearMenu(Stream stream, int count)
		{
			// The count goes through MemoryQueue.ProcessToolbar as a long, not as a double like
			// the other operands.
			MemoryQueue.ProcessToolbar(stream, new long[] { count });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24396));
		}

		internal static void ConnectMethod(Stream stream, byte[] content)
		{
			// Writes the whole array.
			ConnectMethod(stream, content, content.Length);
		}

		internal static void ConnectMethod(Stream stream, byte[] content, int length)
		{
			// A literal '[' byte comes first, then the raw bytes, with no escaping done here. A
			// length greater than content.Length makes Stream.Write throw.
			stream.WriteByte((byte)'[');
			stream.Write(content, 0, length);
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24403));
		}

		internal static void OpenToolbox(Stream stream, double width)
		{
			// One number and a fixed string, the same pattern as RebuildCondition.
			MemoryQueue.ReduceTeltanex(stream, new double[] { width });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24414));
		}

		internal static void InsertSymbol(Stream stream, double p1x, double p1y)
		{
			// One point and a fixed string.
			MemoryQueue.ReduceTeltanex(stream, new double[] { p1x, p1y });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24421));
		}

		internal static void SortCommand(Stream stream, string op, double width)
		{
			// The caller's op plus the shared separator string, then the width and a closing
			// string. RebuildXmlFile places this between QuoteEditor and ConnectMethod.
			MemoryQueue.UnregisterIcon(stream, op + ViewQueue.UnregisterIcon(17989));
			MemoryQueue.ReduceTeltanex(stream, new double[] { width });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24428));
		}

		internal static void SplitXmlFile(Stream stream)
		{
			// Closing string for the sequence that RebuildXmlFile writes.
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24435));
		}

		internal static void ProcessStub(Stream stream, double width)
		{
			// Takes the x1 value from QuoteEditor.
			MemoryQueue.ReduceTeltanex(stream, new double[] { width });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24442));
		}

		internal static void LoadDialog(Stream stream, double height)
		{
			// Takes the y1 value from QuoteEditor.
			MemoryQueue.ReduceTeltanex(stream, new double[] { height });
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24449));
		}

		internal static void DeployDrive(Stream stream, string lastOp)
		{
			// Whether lastOp starts with a fixed prefix is passed to ToolboxStream.SelectDevice
			// together with lastOp. A null lastOp throws at StartsWith.
			string fontKeyName = ToolboxStream.SelectDevice(lastOp, lastOp.StartsWith(ViewQueue.UnregisterIcon(131)));
			MemoryQueue.UnregisterIcon(stream, fontKeyName + ViewQueue.UnregisterIcon(24456));
		}

		internal static void DeployDrive(Stream stream, string op, Core.Cos.PdfCosDictionary dictionary)
		{
			string fontKeyName = ToolboxStream.SelectDevice(op, op.StartsWith(ViewQueue.UnregisterIcon(131)));
			MemoryQueue.UnregisterIcon(stream, fontKeyName + ViewQueue.UnregisterIcon(17989));

			// The dictionary is written through an Assistant wrapped around the same stream, so
			// its output lands between the two strings written here.
			Assistant emptyStream = new Assistant(0, stream, new DialogService(), false);
			dictionary.UpdateBuilder(emptyStream, (long)0);
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24467));
		}

		internal static void SortProject(Stream stream, string namedState)
		{
			// The named state is placed between two fixed strings in a single write. The closing
			// string is the same one DeployDrive writes after its dictionary.
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24478) + namedState + ViewQueue.UnregisterIcon(24467));
		}

		internal static void UncheckReference(Stream stream)
		{
			// Writes one fixed string with no operands.
			MemoryQueue.UnregisterIcon(stream, ViewQueue.UnregisterIcon(24487));
		}
		#endregion
	}
}
