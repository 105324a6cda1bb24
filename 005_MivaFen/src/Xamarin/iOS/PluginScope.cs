/*
 * Holds no state and does two kinds of work: plane geometry and writing to a Stream. The geometry
 * covers rotating a point about a pivot in a y-down frame, page-rotation matrices, clipping a
 * polygon to an axis-aligned rectangle, and splitting an elliptical arc into cubic Bézier pieces
 * of at most 90 degrees. The writers pass numbers to ActivitySite.LoadConfig and string tokens,
 * mostly from ActivatorInfo.CheckClient with a fixed key, to ActivitySite.AttachDevice. Shape
 * writers compute outline points, rotate them about the shape origin with CheckClient, and emit
 * them through small primitives: RebuildResource and SortView take one pair, ProcessBitmap two
 * pairs, TestControl three pairs, and DeployRegistry none. The only thing shared is the caller's
 * Stream, so output order is exactly call order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Provides helper functions to generate PDF content streams.
	/// </summary>
	internal class PluginScope
	{
		#region Internal Methods

		/// <summary>
		/// Calculate new coordinates of point (X0,Y0) if it is rotated around point (X,Y) on the angle specified.
		/// </summary>
		/// <param name="x">The x coordinate of the rotation center.</param>
		/// <param name="y">The y coordinate of the rotation center.</param>
		/// <param name="x0">The x coordinate of the point.</param>
		/// <param name="y0">The y coordinate of the point.</param>
		/// <param name="angle">The angle on which to rotate.</param>
		/// <param name="x1">The x coordinate of the new point.</param>
		/// <param name="y1">The y coordinate of the new point.</param>
		internal static void CheckClient(double x, double y, double x0, double y0, double angle, out double x1, out double y1)
		{
			x1 = x0;
			y1 = y0;

			// distance between the center and the point
			var d = Math.Sqrt((x0 - x) * (x0 - x) + (y0 - y) * (y0 - y)); 

			// angle of the point around the center, in degrees
			var pointAngle = Math.Atan2(y - y0, x0 - x) * 180 / Math.PI;
			// The y difference is taken as y − y0, so y grows downward and the angle opens toward
			// smaller y. Example: centre (0,0), point (10,0) and angle 90 give pointAngle 0 + 90 =
			// 90.
			pointAngle += angle;

			// The minus on y matches the flipped Atan2 argument. Continuing the example, x1 =
			// 10·cos 90° ≈ 0 and y1 = −10, so (10,0) moves to (0,−10). A point equal to the centre
			// has d = 0 and comes back as the centre.
			x1 = x + d * Math.Cos(pointAngle * Math.PI / 180);
			y1 = y - d * Math.Sin(pointAngle * Math.PI / 180);
		}

		/// <summary>
		/// Calculates rotation angle.
		/// </summary>
		/// <param name="matrix">A matrix to use.</param>
		/// <returns>The rotation angle.</returns>
		internal static double AttachDevice(double[] matrix)
		{
			// The six values go to PdfMatrix, and the returned angle is whatever its AddMemory
			// computes.
			var t = new PdfMatrix(matrix);

			return t.AddMemory();
		}

        /// <summary>
        /// Builds a six-value matrix that moves the source rectangle {x0, y0, x1, y1} to the origin
        /// for a page rotation. Read in the PDF a b c d e f convention, x' = a·x + c·y + e and y' =
        /// b·x + d·y + f.
        /// </summary>
        internal static double[] LoadConfig(double[] srcRect, int rotate)
		{
			double[] matrix = null;

			// Only 0, 90, 180 and 270 are matched; any other value, including −90 or 360, returns
			// null.
			switch(rotate)
			{
				case 0:
					// Plain translation. Example: srcRect {10,20,110,220} gives {1,0,0,1,−10,−20},
					// so the corner (10,20) lands on (0,0).
					matrix = new double[] { 1, 0, 0, 1, -srcRect[0], -srcRect[1] };
					break;
				case 90:
					// x' = −y + srcRect[3] and y' = x − srcRect[0]. With srcRect {10,20,110,220},
					// (10,220) maps to (0,0) and (110,20) maps to (200,100), so width and height
					// swap.
					matrix = new double[] { 0, 1, -1, 0, srcRect[3], -srcRect[0] };
					break;
				case 180:
					// x' = −x + srcRect[2] and y' = −y + srcRect[3], so the corner (srcRect[2],
					// srcRect[3]) maps to (0,0).
					matrix = new double[] { -1, 0, 0, -1, srcRect[2], srcRect[3]};
					break;
				case 270:
					// x' = y − srcRect[1] and y' = −x + srcRect[2], so the corner (srcRect[2],
					// srcRect[1]) maps to (0,0).
					matrix = new double[] { 0, -1, 1, 0, -srcRect[1], srcRect[2] };
					break;
			}

			return matrix;
		}

        /// <summary>
        /// Checks if all the points in the array belongs to rectangle.
        /// </summary>
        /// <param name="rect">A rectangle to use.</param>
        /// <param name="points">An array of points to test.</param>
        /// <returns>True if all the points belongs to the specified rectangle; false othewise.</returns>
        internal static bool OrderPage(PdfStandardRectangle rect, PdfPoint[] points)
		{
			// Starts true, so an empty points array returns true.
			bool ok = true;

			for (int i = 0; i < points.Length; i++){
				// Once ok is false, && skips IsPointInRectangle for the remaining points, but the
				// loop still runs to the end.
				ok = ok && rect.IsPointInRectangle(points[i]);
			}

			return ok;
		}

        internal static bool TestPage(PdfStandardRectangle rect, PdfPoint[] points)
		{
			// True when the rectangle's own OrderPage returns a non-empty array for these points.
			return rect.OrderPage(points).Length != 0;
		}

        /// <summary>
        /// Clips the closed polygon to an axis-aligned rectangle, treating rect[0] as the low
        /// corner and rect[1] as the high corner. rect must hold at least two points, and the
        /// polygon is implicitly closed from its last point back to its first.
        /// </summary>
        internal static PdfPoint[] JoinMenu(PdfPoint[] rect, PdfPoint[] points)
		{
			// Clipping runs one bound at a time: Y ≤ rect[1].Y, then X ≤ rect[1].X, then Y ≥
			// rect[0].Y, then X ≥ rect[0].X. Each stage consumes the previous output, so an empty
			// polygon stays empty. Copying into a new list leaves the caller's array unmodified.
			var tempPath = AddMemory(rect[1].Y, new List<PdfPoint>(points));
			tempPath = ClearDockingPane(rect[1].X, tempPath);
			tempPath = ExtractTreeNode(rect[0].Y, tempPath);
			tempPath = SplitControl(rect[0].X, tempPath);

			return tempPath.ToArray();
		}

		/// <summary>
		/// Keeps the part of the polygon with Y ≤ value by walking each edge p1→p2. Example: square
		/// (0,0),(10,0),(10,10),(0,10) with value 5 gives (0,0),(10,0),(10,5),(0,5).
		/// </summary>
		private static List<PdfPoint> AddMemory(double value, List<PdfPoint> points)
		{
			var result = new List<PdfPoint>();

            var i = 0;

            while (i < points.Count)
            {
				var p1 = points[i];
				// The last point pairs with the first, so the closing edge is also clipped.
				var p2 = i == points.Count - 1 ? points[0] : points[i + 1];

				// Points exactly on the bound count as inside and are kept.
				if (p1.Y <= value) {
					result.Add (p1);
				}

				// Only a strict crossing adds an intersection. An edge that merely touches the
				// bound adds nothing, which avoids duplicating a vertex that was already kept.
				if ((p1.Y < value && p2.Y > value) || (p1.Y > value && p2.Y < value)) {
					// A vertical edge has no finite slope, so its crossing point is built directly
					// instead of through FormatPackage.
					if (p1.X == p2.X) {
						result.Add (new PdfPoint(p1.X, value));
					} else {
						var p = FormatPackage(value, p1, p2);
						result.Add (p);
					}
				}

                i++;
			}
 
			return result;
		}

		/// <summary>
		/// Same walk as AddMemory, but it keeps the part with X ≤ value and cuts edges with
		/// vertical lines.
		/// </summary>
		private static List<PdfPoint> ClearDockingPane(double value, List<PdfPoint> points)
		{
            var result = new List<PdfPoint>();

			for (var i = 0; i < points.Count; i++) {
				var p1 = points [i];
				var p2 = i == points.Count - 1 ? points [0] : points [i + 1];

				if (p1.X <= value) {
					result.Add (p1);
				}

				if ((p1.X < value && p2.X > value) || (p1.X > value && p2.X < value)) {
					// A horizontal edge crosses at its own Y, which needs no slope.
					if (p1.Y == p2.Y) {
						result.Add (new PdfPoint (value, p1.Y));
					} else {
						var p = JoinToolbar(value, p1, p2);
						result.Add (p);
					}
				}
			}
 
			return result;

		}
        /// <summary>
        /// Keeps the part with Y ≥ value. The crossing test is the same strict two-sided check as
        /// in AddMemory, with its halves swapped.
        /// </summary>
        private static List<PdfPoint> ExtractTreeNode(double value, List<PdfPoint> points)
		{
			var result = new List<PdfPoint>();

			for (var i = 0; i < points.Count; i++) {
				var p1 = points[i];
				var p2 = i == points.Count - 1 ? points[0] : points[i + 1];

				if (p1.Y >= value) {
					result.Add (p1);
				}

				if ((p1.Y > value && p2.Y < value) || (p1.Y < value && p2.Y > value)) {
					if (p1.X == p2.X) {
						result.Add (new PdfPoint (p1.X, value));
					} else {
						var p = FormatPackage(value, p1, p2);
						result.Add (p);
					}
				}
			}

			return result;
		}
        /// <summary>
        /// Keeps the part with X ≥ value and finishes the clip against the rectangle's low X bound.
        /// </summary>
        private static List<PdfPoint> SplitControl(double value, List<PdfPoint> points)
		{
            var result = new List<PdfPoint>();

            var i = 0;

            while (i < points.Count)
            {
				var p1 = points[i];
				var p2 = i == points.Count - 1 ? points[0] : points[i + 1];

				if (p1.X >= value) {
					result.Add (p1);
				}

				if ((p1.X < value && p2.X > value) || (p1.X > value && p2.X < value)) {
					if (p1.Y == p2.Y) {
						result.Add (new PdfPoint (value, p1.Y));
					} else {
						var p = JoinToolbar(value, p1, p2);
						result.Add (p);
					}
				}

                i++;
			}

			return result;
		}

		/// <summary>
		/// Point where segment p1p2 meets the vertical line X = value. Callers reach it only when
		/// the edge strictly crosses value in X, so p2.X − p1.X is never zero here.
		/// </summary>
		private static PdfPoint JoinToolbar(double value, PdfPoint p1, PdfPoint p2)
		{
			double k, b;

			BatchBuildVector(p1, p2, out k, out b);

			return new PdfPoint(){X = value, Y = k * value + b };
		}

		/// <summary>
		/// Point where segment p1p2 meets the horizontal line Y = value. Callers exclude vertical
		/// edges, and the strict Y crossing makes k non-zero. Example: p1 (0,2) and p2 (4,10) give
		/// k = 2 and b = 2, so value 6 yields (2,6).
		/// </summary>
		private static PdfPoint FormatPackage(double value, PdfPoint p1, PdfPoint p2)
		{
			double k, b;

			BatchBuildVector(p1, p2, out k, out b);

			return new PdfPoint(){ X = (value - b) / k, Y = value };
		}

		/// <summary>
		/// Computes the line y = k·x + b through both points. Example: (0,2) and (4,10) give k =
		/// 8/4 = 2 and b = (2·4 − 10·0)/4 = 2.
		/// </summary>
		private static void BatchBuildVector(PdfPoint p1, PdfPoint p2, out double k, out double b)
		{
			k = (p2.Y - p1.Y) / (p2.X - p1.X);
			b = (p1.Y * p2.X - p2.Y * p1.X) / (p2.X - p1.X);
		}

        /// <summary>
        /// Returns Bézier control data for an arc of the ellipse whose bounding box starts at (xc,
        /// yc) with full size rx by ry, running from startAngle across angleExt degrees. Each piece
        /// uses eight values: start point, two control points and end point.
        /// </summary>
        internal static double[] ClearClient(double xc, double yc, double rx, double ry, double startAngle, double angleExt)
		{
			double angle;
			int num;

			// Sweeps over 90 degrees are split evenly. Example: 200 gives num = ceil(2.22) = 3
			// pieces of 66.67 degrees each, while exactly 90 stays a single piece.
			if (Math.Abs(angleExt) > 90) 
			{
				num = (int) Math.Ceiling(Math.Abs(angleExt) / 90);
				angle = angleExt / num;
			}else
			{
				angle = angleExt;
				num = 1;
			}

			var positions = new double[num * 8];

			// rx and ry are full box sizes, so the radii are half of them.
			var rx2 = rx / 2;
			var ry2 = ry / 2;

			// phi is half the piece angle, in radians.
			var phi = (angle * Math.PI / 360);
			// The handle length is k = 4/3·(1 − cos phi)/sin phi. For a 90-degree piece, phi = π/4
			// gives about 0.5523; taking Abs keeps k positive for negative sweeps.
			var k = Math.Abs(1.3333333333333333D * (1 - Math.Cos(phi)) / Math.Sin(phi));

			for (var i = 0; i < num; i++) {
				// The centre is the box corner plus half the size. That makes (xc, yc) the box
				// corner, not the centre.
				var xc1 = xc + rx / 2;
				var yc1 = yc + ry / 2;
				var alpha = ((startAngle + i * angle) * Math.PI / 180);
				var beta = ((startAngle + (i + 1) * angle) * Math.PI / 180);
				var cosAlpha = Math.Cos(alpha);
				var cosBeta = Math.Cos(beta);
				var sinAlpha = Math.Sin(alpha);
				var sinBeta = Math.Sin(beta);
				// Handles point along the travel direction, so their sign flips with a negative
				// sweep. Example: box (0,0,20,10), start 0 and sweep 90 give (20,5), (20,2.24),
				// (15.52,0), (10,0), with y decreasing as the angle grows.
				if (angle > 0) {
					positions [8 * i + 0] = xc1 + rx2 * cosAlpha;
					positions [8 * i + 1] = yc1 - ry2 * sinAlpha;
					positions [8 * i + 2] = xc1 + rx2 * (cosAlpha - k * sinAlpha);
					positions [8 * i + 3] = yc1 - ry2 * (sinAlpha + k * cosAlpha);
					positions [8 * i + 4] = xc1 + rx2 * (cosBeta + k * sinBeta);
					positions [8 * i + 5] = yc1 - ry2 * (sinBeta - k * cosBeta);
					positions [8 * i + 6] = xc1 + rx2 * cosBeta;
					positions [8 * i + 7] = yc1 - ry2 * sinBeta;
				} else {
					positions [8 * i + 0] = xc1 + rx2 * cosAlpha;
					positions [8 * i + 1] = yc1 - ry2 * sinAlpha;
					positions [8 * i + 2] = xc1 + rx2 * (cosAlpha + k * sinAlpha);
					positions [8 * i + 3] = yc1 - ry2 * (sinAlpha - k * cosAlpha);
					positions [8 * i + 4] = xc1 + rx2 * (cosBeta - k * sinBeta);
					positions [8 * i + 5] = yc1 - ry2 * (sinBeta + k * cosBeta);
					positions [8 * i + 6] = xc1 + rx2 * cosBeta;
					positions [8 * i + 7] = yc1 - ry2 * sinBeta;
				}
			}

			return positions;
		}
        /// <summary>
        /// Emits a fixed token sequence with one corner of the box, where the corner depends on
        /// rotate. Any rotate other than 0, 90, 180, 270 or −90 writes nothing.
        /// </summary>
        internal static void DeployToolbar(Stream dataStorage, double x1, double y1, double x2, double y2, int rotate)
		{
			if (rotate == 0)
			{
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24663));
				// The corner used is (x1,y2) here, then (x1,y1) for 90, (x2,y1) for 180 and
				// (x2,y2) for 270.
				ActivitySite.LoadConfig(dataStorage, new double[] { x1, y2});
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24680));
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24687));
			}

			if (rotate == 90)
			{
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24663));
				ActivitySite.LoadConfig(dataStorage, new double[] { x1, y1});
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24680));
				// The 90 and 270 branches add one extra keyed token before the last one; the 180
				// branch has three tokens in total.
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24720));
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24687));
			}

			if (rotate == 180)
			{
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24663));
				ActivitySite.LoadConfig(dataStorage, new double[] { x2, y1});
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24680));
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24753));
			}

			// −90 is accepted as an alias of 270.
			if (rotate == 270 || rotate == -90)
			{
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24663));
				ActivitySite.LoadConfig(dataStorage, new double[] { x2, y2});
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24680));
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24786));
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24687));
			}
		}
        internal static void PublishProject(Stream dataStorage, double rotationAngle)
		{
			// Each writer in this group passes its number or numbers first and its keyed token
			// after.
			ActivitySite.LoadConfig(dataStorage, new double[] { rotationAngle });
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24819));
		}
        internal static void PublishTemplate(Stream dataStorage, double lineWidth)
		{
			ActivitySite.LoadConfig(dataStorage, new double[] { lineWidth });
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24824));
		}
        internal static void CloseMenuItem(Stream dataStorage, int lineCap)
		{
			ActivitySite.LoadConfig(dataStorage, new double[] { lineCap});
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24829));
		}
        internal static void RegisterActivity(Stream dataStorage, int lineJoin)
		{
			ActivitySite.LoadConfig(dataStorage, new double[] { lineJoin});
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24834));
		}
		internal static void DisconnectClient(Stream dataStorage, double[] dashPattern, double dashPhase)
		{
			// A null pattern writes a single token. Otherwise the output is a token, the pattern
			// values, a token, the phase and a final token, in that order.
			if (dashPattern == null)
			{
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24839));
			}else
			{
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24854));
				ActivitySite.LoadConfig(dataStorage, dashPattern);
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24857));
				ActivitySite.LoadConfig(dataStorage, new double[] { dashPhase});
				ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24862));
			}
		}
        internal static void SplitQueue(Stream dataStorage, double xa, double ya, double xb, double yb, double xc, double yc)
		{
			// Six numbers followed by the same keyed token that DeployToolbar and ReducePartition
			// use after their numbers.
			ActivitySite.LoadConfig(dataStorage, new double[] {xa,ya,xb,yb,xc,yc});
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24680));
		}
        internal static void SelectDevice(Stream dataStorage, string fontResourceName)
		{
			// The resource name goes out as its own string before the keyed token, a shape
			// CopyForm, OpenAssistant and ToggleAssistant share.
			ActivitySite.AttachDevice(dataStorage, fontResourceName);
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24867));
		}
        internal static void SortPane(Stream dataStorage)
		{
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24876));
		}
        internal static void ChangeView(Stream dataStorage)
		{
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24658));
		}
        internal static void ListEditor(Stream dataStorage)
		{
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24881));
		}
        internal static void EnableDatabase(Stream dataStorage)
		{
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24890));
		}
        internal static void CopyForm(Stream dataStorage, string name)
		{
			ActivitySite.AttachDevice(dataStorage, name);
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24901));
		}
        internal static void OpenAssistant(Stream dataStorage, string name)
		{
			ActivitySite.AttachDevice(dataStorage, name);
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24910));
		}
        internal static void ReplaceVector(Stream dataStorage, PdfColorSpace colorSpace, double[] color, int fill, int strokeing)
        {
			// Color components go out together with fill and strokeing, then a token made from the
			// color space's OpenAssistant string plus a key.
			ActivitySite.LoadConfig(dataStorage, color, fill, strokeing);
			ActivitySite.AttachDevice(dataStorage, colorSpace.OpenAssistant + ActivatorInfo.CheckClient(24919));
        }
        internal static void AddMenuItem(Stream dataStorage, PdfColorSpace colorSpace, string name, double[] color, int fill, int strokeing)
		{
			// Color and name are both optional. A non-null name is followed by the key 18657
			// token, the same suffix used after font and XObject names, and the closing token is
			// always written.
			if (color != null)
			{
				ActivitySite.LoadConfig(dataStorage, color, fill, strokeing);
			}

			if (name != null)
			{
				ActivitySite.AttachDevice(dataStorage, name + ActivatorInfo.CheckClient(18657));
			}

			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24922));
		}
        internal static void SaveSelection(Stream dataStorage, PdfColorSpace colorSpace, double[] color, int fill, int strokeing)
		{
			ActivitySite.LoadConfig(dataStorage, color, fill, strokeing);
			// Same as ReplaceVector, but the token prefix comes from the color space's
			// ReplaceVector string.
			ActivitySite.AttachDevice(dataStorage, colorSpace.ReplaceVector + ActivatorInfo.CheckClient(24919));
		}
        internal static void CleanActivity(Stream dataStorage, PdfColorSpace colorSpace, string name, double[] color, int fill, int strokeing)
		{
			// Mirrors AddMenuItem and differs only in the final keyed token.
			if (color != null)
			{
				ActivitySite.LoadConfig(dataStorage, color, fill, strokeing);
			}

			if (name != null)
			{
				ActivitySite.AttachDevice(dataStorage, name + ActivatorInfo.CheckClient(18657));
			}

			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24931));
		}
        internal static void ViewSelection(Stream dataStorage)
		{
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24940));
		}
        internal static void UncheckMethod(Stream dataStorage)
		{
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24945));
		}
        internal static void ReplaceProject(Stream dataStorage)
		{
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24950));
		}
        internal static void ReduceDevice(Stream dataStorage)
		{
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24957));
		}
        internal static void HideDatabase(Stream dataStorage)
		{
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24962));
		}
        internal static void ViewDrive(Stream dataStorage)
		{
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24969));
		}
        internal static void ToggleAssistant(Stream dataStorage, string name)
		{
			ActivitySite.AttachDevice(dataStorage, name);
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24974));
		}
        internal static void DeployRegistry(Stream dataStorage)
		{
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24983));
		}
        /// <summary>
        /// Two-coordinate writer; the shape builders below use it once per outline to open the
        /// first point.
        /// </summary>
        internal static void RebuildResource(Stream dataStorage, double xf, double yf)
		{
			ActivitySite.LoadConfig(dataStorage, new double[] { xf, yf});
			
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24988));
		}
        /// <summary>
        /// Two-coordinate writer that the shape builders call for each straight segment after the
        /// first point.
        /// </summary>
        internal static void SortView(Stream dataStorage, double x, double y)
		{
			ActivitySite.LoadConfig(dataStorage, new double[] { x, y});
			
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24993));
		}
        /// <summary>
        /// Three coordinate pairs. The shape builders pass two Bézier handles and an end point
        /// here.
        /// </summary>
        internal static void TestControl(Stream dataStorage, double xa, double ya, double xb, double yb, double xc, double yc)
		{
			ActivitySite.LoadConfig(dataStorage, new double[] { xa, ya, xb, yb, xc, yc});

			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24998));
		}
        /// <summary>
        /// Four numbers, passed the same way as in ProcessBitmap but followed by a different key.
        /// </summary>
        internal static void ShowPartition(Stream dataStorage, double xa, double ya, double xb, double yb)
		{
			ActivitySite.LoadConfig(dataStorage, new double[] { xa, ya, xb, yb});
			
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25003));
		}
        /// <summary>
        /// Two coordinate pairs. FreeTreeNode passes a rectangle corner and the point after it.
        /// </summary>
        internal static void ProcessBitmap(Stream dataStorage, double xa, double ya, double xb, double yb)
		{
			ActivitySite.LoadConfig(dataStorage, new double[] { xa, ya, xb, yb});
			
			ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25008));
		}
        internal static void EnableEmulator(Stream dataStorage, double x, double y, double xb, double yb)
		{
			// A two-point segment: first point through RebuildResource, second through SortView.
			PluginScope.RebuildResource(dataStorage, x, y);
			PluginScope.SortView(dataStorage, xb, yb);
		}
        /// <summary>
        /// Writes a rectangle rotated by rotationAngle about its corner (x, y). Example: (0,0,10,5)
        /// at angle 0 yields (0,0), (10,0), (10,5), (0,5), then DeployRegistry.
        /// </summary>
        internal static void ClearRegistry(Stream dataStorage, double x, double y, double width, double height, double rotationAngle)
		{
			double x1, y1;

			// The pivot corner itself is never rotated, because rotating a point onto itself
			// returns it unchanged.
			PluginScope.CheckClient(x, y, x + width, y, rotationAngle, out x1, out y1);

			double x2, y2;

			PluginScope.CheckClient(x, y, x + width, y + height, rotationAngle, out x2, out y2);

			double x3, y3;

			PluginScope.CheckClient(x, y, x, y + height, rotationAngle, out x3, out y3);
			
			PluginScope.RebuildResource(dataStorage, x, y);
			PluginScope.SortView(dataStorage, x1, y1);
			PluginScope.SortView(dataStorage, x2, y2);
			PluginScope.SortView(dataStorage, x3, y3);
			PluginScope.DeployRegistry(dataStorage);
		}
        /// <summary>
        /// Outlines a rectangle whose corners are replaced by two-pair ProcessBitmap pieces. Each
        /// piece goes from a point inset by half the corner size, through the true corner, to the
        /// next inset point.
        /// </summary>
        internal static void FreeTreeNode(Stream dataStorage, double x, double y, double width, double height, double cornerWidth, double cornerHeight, double rotationAngle)
        {
            var x1 = x;
            var y1 = y;

            var x2 = x + width;
            var y2 = y;

            var x3 = x + width;
            var y3 = y + height;

            var x4 = x;
            var y4 = y + height;

            // Inset points are taken from the unrotated corners, so they must all be computed
            // before the CheckClient calls below overwrite x2…y4.
            var x5 = x1 + cornerWidth / 2;
            var y5 = y1;
            var x6 = x2 - cornerWidth / 2;
            var y6 = y2;

            var x7 = x2;
            var y7 = y2 + cornerHeight / 2;
            var x8 = x3;
            var y8 = y3 - cornerHeight / 2;

            var x9 = x3 - cornerWidth / 2;
            var y9 = y3;
            var x10 = x4 + cornerWidth / 2;
            var y10 = y4;

            var x11 = x4;
            var y11 = y4 - cornerHeight / 2;
            var x12 = x1;
            var y12 = y1 + cornerHeight / 2;

            // (x1, y1) is the pivot and stays as it is.
            PluginScope.CheckClient(x, y, x2, y2, rotationAngle, out x2, out y2);
            PluginScope.CheckClient(x, y, x3, y3, rotationAngle, out x3, out y3);
            PluginScope.CheckClient(x, y, x4, y4, rotationAngle, out x4, out y4);
            PluginScope.CheckClient(x, y, x5, y5, rotationAngle, out x5, out y5);
            PluginScope.CheckClient(x, y, x6, y6, rotationAngle, out x6, out y6);
            PluginScope.CheckClient(x, y, x7, y7, rotationAngle, out x7, out y7);
            PluginScope.CheckClient(x, y, x8, y8, rotationAngle, out x8, out y8);
            PluginScope.CheckClient(x, y, x9, y9, rotationAngle, out x9, out y9);
            PluginScope.CheckClient(x, y, x10, y10, rotationAngle, out x10, out y10);
            PluginScope.CheckClient(x, y, x11, y11, rotationAngle, out x11, out y11);
            PluginScope.CheckClient(x, y, x12, y12, rotationAngle, out x12, out y12);

            // The outline starts at the inset point on the first edge. It alternates straight runs
            // and corner pieces, and the last piece returns to (x5, y5) through the pivot corner.
            PluginScope.RebuildResource(dataStorage, x5, y5);
            PluginScope.SortView(dataStorage, x6, y6);
            PluginScope.ProcessBitmap(dataStorage, x2, y2, x7, y7);
            PluginScope.SortView(dataStorage, x8, y8);
            PluginScope.ProcessBitmap(dataStorage, x3, y3, x9, y9);
            PluginScope.SortView(dataStorage, x10, y10);
            PluginScope.ProcessBitmap(dataStorage, x4, y4, x11, y11);
            PluginScope.SortView(dataStorage, x12, y12);
            PluginScope.ProcessBitmap(dataStorage, x1, y1, x5, y5);
        }
        /// <summary>
        /// Outlines a rounded rectangle with cubic corners. Each corner has radii cornerWidth/2 and
        /// cornerHeight/2, and its handles sit k = 0.55 of a radius from the tangent points.
        /// </summary>
        internal static void RegisterTreeNode(Stream dataStorage, double x, double y, double width, double height, double cornerWidth, double cornerHeight, double rotationAngle)
		{
			double k = 0.55;
			var rx2 = cornerWidth / 2;
			var ry2 = cornerHeight / 2;

			// Example: (0,0,100,50) with corner 20 by 10 gives rx2 = 10 and ry2 = 5. The outline
			// starts at (10,0), the edge runs to (90,0), and the first corner uses (95.5,0),
			// (100,2.25), (100,5).
			var x1 = x + rx2;
			var y1 = y;
			var x2 = x + width - rx2;
			var y2 = y;
			var x3 = x2 + k * rx2;
			var y3 = y;
			var x4 = x + width;
			var y4 = y + ry2 - k * ry2;
			var x5 = x + width;
			var y5 = y + ry2;
			var x6 = x + width;
			var y6 = y + height - ry2;
			var x7 = x + width;
			var y7 = y6 + k * ry2;
			var x8 = x + width - rx2 + k * rx2;
			var y8 = y + height;
			var x9 = x + width - rx2;
			var y9 = y + height;
			var x10 = x + rx2;
			var y10 = y + height;
			var x11 = x10 - k * rx2;
			var y11 = y + height;
			var x12 = x;
			var y12 = y + height - ry2 + k * ry2;
			var x13 = x;
			var y13 = y + height - ry2;
			var x14 = x;
			var y14 = y + ry2;
			var x15 = x;
			var y15 = y + ry2 - k * ry2;
			var x16 = x + rx2 - k * rx2;
			var y16 = y;
			// Point 17 copies point 1 before rotation, so the last curve ends exactly where the
			// outline started.
			var x17 = x1;
			var y17 = y1;

			PluginScope.CheckClient(x, y, x1, y1, rotationAngle, out x1, out y1);
			PluginScope.CheckClient(x, y, x2, y2, rotationAngle, out x2, out y2);
			PluginScope.CheckClient(x, y, x3, y3, rotationAngle, out x3, out y3);
			PluginScope.CheckClient(x, y, x4, y4, rotationAngle, out x4, out y4);
			PluginScope.CheckClient(x, y, x5, y5, rotationAngle, out x5, out y5);
			PluginScope.CheckClient(x, y, x6, y6, rotationAngle, out x6, out y6);
			PluginScope.CheckClient(x, y, x7, y7, rotationAngle, out x7, out y7);
			PluginScope.CheckClient(x, y, x8, y8, rotationAngle, out x8, out y8);
			PluginScope.CheckClient(x, y, x9, y9, rotationAngle, out x9, out y9);
			PluginScope.CheckClient(x, y, x10, y10, rotationAngle, out x10, out y10);
			PluginScope.CheckClient(x, y, x11, y11, rotationAngle, out x11, out y11);
			PluginScope.CheckClient(x, y, x12, y12, rotationAngle, out x12, out y12);
			PluginScope.CheckClient(x, y, x13, y13, rotationAngle, out x13, out y13);
			PluginScope.CheckClient(x, y, x14, y14, rotationAngle, out x14, out y14);
			PluginScope.CheckClient(x, y, x15, y15, rotationAngle, out x15, out y15);
			PluginScope.CheckClient(x, y, x16, y16, rotationAngle, out x16, out y16);
			PluginScope.CheckClient(x, y, x17, y17, rotationAngle, out x17, out y17);

			// Four straight edges alternate with four TestControl corners. Each corner call takes
			// handle, handle, end.
			PluginScope.RebuildResource(dataStorage, x1, y1);
			PluginScope.SortView(dataStorage, x2, y2);
			PluginScope.TestControl(dataStorage, x3, y3, x4, y4, x5, y5);
			PluginScope.SortView(dataStorage, x6, y6);
			PluginScope.TestControl(dataStorage, x7, y7, x8, y8, x9, y9);
			PluginScope.SortView(dataStorage, x10, y10);
			PluginScope.TestControl(dataStorage, x11, y11, x12, y12, x13, y13);
			PluginScope.SortView(dataStorage, x14, y14);
			PluginScope.TestControl(dataStorage, x15, y15, x16, y16, x17, y17);
		}

        /// <summary>
        /// pts is a flat x,y list opened at its first pair with a segment to each later pair, then
        /// DeployRegistry. It needs an even length of at least 2, or pts[t + 1] runs past the end.
        /// </summary>
        internal static void BatchBuildOptions(Stream dataStorage, double[] pts)
		{
			PluginScope.RebuildResource(dataStorage, pts[0], pts[1]);

			for (int t = 2; t < pts.Length; t = t + 2){
				PluginScope.SortView(dataStorage, pts[t], pts[t + 1]);
			}

			PluginScope.DeployRegistry(dataStorage);
		}

        internal static void ShowNetwork(Stream dataStorage, double[][] points)
		{
			// Each inner array becomes a separate sub-path through BatchBuildOptions, in array
			// order.
			for (int i = 0; i < points.Length; i++){
				PluginScope.BatchBuildOptions(dataStorage, points[i]);
			}
		}

		/// <summary>
		/// Outlines the ellipse in the box (x, y, width, height) with four cubic quarters and
		/// handle factor 0.55. It starts at the right middle and passes the bottom, left and top
		/// middles in turn.
		/// </summary>
		internal static void DeployDialog(Stream dataStorage, double x, double y, double width, double height, double rotationAngle)
        {
            var k = 0.55;
            var rx2 = width / 2;
            var ry2 = height / 2;

            var x1 = x + width;
            var y1 = y + ry2;
            var x2 = x + width;
            var y2 = y + ry2 + k * ry2;
            var x3 = x + rx2 + k * rx2;
            var y3 = y + height;
            var x4 = x + rx2;
            var y4 = y + height;
            var x5 = x + rx2 - k * rx2;
            var y5 = y + height;
            var x6 = x;
            var y6 = y + ry2 + k * ry2;
            var x7 = x;
            var y7 = y + ry2;
            var x8 = x;
            var y8 = y + ry2 - k * ry2;
            var x9 = x + rx2 - k * rx2;
            var y9 = y;
            var x10 = x + rx2;
            var y10 = y;
            var x11 = x + rx2 + k * rx2;
            var y11 = y;
            var x12 = x + width;
            var y12 = y + ry2 - k * ry2;
            var x13 = x + width;
            // Point 13 equals point 1, so the fourth curve closes the ellipse.
            var y13 = y + ry2;

            PluginScope.CheckClient(x, y, x1, y1, rotationAngle, out x1, out y1);
            PluginScope.CheckClient(x, y, x2, y2, rotationAngle, out x2, out y2);
            PluginScope.CheckClient(x, y, x3, y3, rotationAngle, out x3, out y3);
            PluginScope.CheckClient(x, y, x4, y4, rotationAngle, out x4, out y4);
            PluginScope.CheckClient(x, y, x5, y5, rotationAngle, out x5, out y5);
            PluginScope.CheckClient(x, y, x6, y6, rotationAngle, out x6, out y6);
            PluginScope.CheckClient(x, y, x7, y7, rotationAngle, out x7, out y7);
            PluginScope.CheckClient(x, y, x8, y8, rotationAngle, out x8, out y8);
            PluginScope.CheckClient(x, y, x9, y9, rotationAngle, out x9, out y9);
            PluginScope.CheckClient(x, y, x10, y10, rotationAngle, out x10, out y10);
            PluginScope.CheckClient(x, y, x11, y11, rotationAngle, out x11, out y11);
            PluginScope.CheckClient(x, y, x12, y12, rotationAngle, out x12, out y12);
            PluginScope.CheckClient(x, y, x13, y13, rotationAngle, out x13, out y13);

			PluginScope.RebuildResource(dataStorage, x1, y1);
            PluginScope.TestControl(dataStorage, x2, y2, x3, y3, x4, y4);
            PluginScope.TestControl(dataStorage, x5, y5, x6, y6, x7, y7);
            PluginScope.TestControl(dataStorage, x8, y8, x9, y9, x10, y10);
            PluginScope.TestControl(dataStorage, x11, y11, x12, y12, x13, y13);
        }
        /// <summary>
        /// Writes an elliptical arc in the same pieces as ClearClient, with every point rotated
        /// about (x, y). mode picks how the path opens and whether DeployRegistry follows.
        /// </summary>
        internal static void UnregisterProcess(Stream dataStorage, double x, double y, double width, double height, double startAngle, double angleExt, double rotationAngle, int mode, bool draw)
        {
            double angle;
            int num;

            if (Math.Abs(angleExt) > 90)
            {
                num = (int)Math.Ceiling(Math.Abs(angleExt) / 90);
                angle = angleExt / num;
            }
            else
            {
                angle = angleExt;
                num = 1;
            }

            var rx2 = width / 2;
            var ry2 = height / 2;

            var phi = (angle * Math.PI / 360);
            var k = Math.Abs(1.3333333333333333D * (1 - Math.Cos(phi)) / Math.Sin(phi));

            var first = true;
            double[] pos = null;

            for (var i = 0; i < num; i++)
            {
                // Recomputed from x and y in every iteration, because the rotation below
                // overwrites xc1 and yc1 in place.
                var xc1 = x + width / 2;
                var yc1 = y + height / 2;
                var alpha = ((startAngle + i * angle) * Math.PI / 180);
                var beta = ((startAngle + (i + 1) * angle) * Math.PI / 180);
                var cosAlpha = Math.Cos(alpha);
                var cosBeta = Math.Cos(beta);
                var sinAlpha = Math.Sin(alpha);
                var sinBeta = Math.Sin(beta);
                if (angle > 0)
                {
                    pos = new double[]
                    {
                        xc1 + rx2 * cosAlpha,
                        yc1 - ry2 * sinAlpha,
                        xc1 + rx2 * (cosAlpha - k * sinAlpha),
                        yc1 - ry2 * (sinAlpha + k * cosAlpha),
                        xc1 + rx2 * (cosBeta + k * sinBeta),
                        yc1 - ry2 * (sinBeta - k * cosBeta),
                        xc1 + rx2 * cosBeta,
                        yc1 - ry2 * sinBeta
                    };
                }
                else
                {
                    pos = new double[]
                    {
                        xc1 + rx2 * cosAlpha,
                        yc1 - ry2 * sinAlpha,
                        xc1 + rx2 * (cosAlpha + k * sinAlpha),
						yc1 - ry2 * (sinAlpha - k * cosAlpha),
						xc1 + rx2 * (cosBeta - k * sinBeta),
						yc1 - ry2 * (sinBeta + k * cosBeta),
						xc1 + rx2 * cosBeta,
						yc1 - ry2 * sinBeta
					};
				}

				PluginScope.CheckClient (x, y, xc1, yc1, rotationAngle, out xc1, out yc1);
                PluginScope.CheckClient(x, y, pos[0], pos[1], rotationAngle, out pos[0], out pos[1]);
                PluginScope.CheckClient(x, y, pos[2], pos[3], rotationAngle, out pos[2], out pos[3]);
                PluginScope.CheckClient(x, y, pos[4], pos[5], rotationAngle, out pos[4], out pos[5]);
                PluginScope.CheckClient(x, y, pos[6], pos[7], rotationAngle, out pos[6], out pos[7]);

                if (first)
                {
                    // Only on the first piece: modes 0 and 2 open at the arc start, and mode 3
                    // with draw joins it to the current point through SortView. Mode 1 opens at
                    // the centre and runs a segment to the arc start. Any other mode writes no
                    // opening point.
                    switch (mode)
                    {
                        case 0:
                        case 2:
                        case 3:

                            if (mode == 3 & draw){
                                PluginScope.SortView(dataStorage, pos[0], pos[1]);
                            }else{
                                PluginScope.RebuildResource(dataStorage, pos[0], pos[1]);
                            }

                            break;
                        case 1:
                            PluginScope.RebuildResource(dataStorage, xc1, yc1);
                            PluginScope.SortView(dataStorage, pos[0], pos[1]);
                            break;
                    }

                    first = false;
                }

                // Every piece, including the first, ends with its two handles and end point. The
                // opening call above supplies the piece's start point.
                PluginScope.TestControl(dataStorage, pos[2], pos[3], pos[4], pos[5], pos[6], pos[7]);
            }

			// & binds tighter than ||, so this reads mode 1, mode 2, or (mode 3 and draw). Mode 0
			// never reaches DeployRegistry.
			if (mode == 1 || mode == 2 || mode == 3 & draw){
				PluginScope.DeployRegistry(dataStorage);
			}
        }

        /// <summary>
        /// Writes the same arc as UnregisterProcess but traversed backwards, from its end to its
        /// start.
        /// </summary>
        internal static void AddDrive(Stream dataStorage, double x, double y, double width, double height, double startAngle, double angleExt, double rotationAngle, bool onlyWithClipping)
        {
            double angle;
            int num;

            if (Math.Abs(angleExt) > 90)
            {
                num = (int)Math.Ceiling(Math.Abs(angleExt) / 90);
                angle = angleExt / num;
            }
            else
            {
                angle = angleExt;
                num = 1;
            }

            var rx2 = width / 2;
            var ry2 = height / 2;

            var phi = (angle * Math.PI / 360);
            var k = Math.Abs(1.3333333333333333D * (1 - Math.Cos(phi)) / Math.Sin(phi));

            var p = new List<double>();
            var first = true;
            double[] pos = null;

            for (var i = 0; i < num; i++)
            {
                var xc1 = x + width / 2;
                var yc1 = y + height / 2;
                var alpha = ((startAngle + i * angle) * Math.PI / 180);
                var beta = ((startAngle + (i + 1) * angle) * Math.PI / 180);
                var cosAlpha = Math.Cos(alpha);
                var cosBeta = Math.Cos(beta);
                var sinAlpha = Math.Sin(alpha);
                var sinBeta = Math.Sin(beta);
                if (angle > 0)
                {
                    pos = new double[]
                    {
                        xc1 + rx2 * cosAlpha,
                        yc1 - ry2 * sinAlpha,
                        xc1 + rx2 * (cosAlpha - k * sinAlpha),
                        yc1 - ry2 * (sinAlpha + k * cosAlpha),
                        xc1 + rx2 * (cosBeta + k * sinBeta),
                        yc1 - ry2 * (sinBeta - k * cosBeta),
                        xc1 + rx2 * cosBeta,
                        yc1 - ry2 * sinBeta
                    };
                }
                else
                {
                    pos = new double[]
                    {
                        xc1 + rx2 * cosAlpha,
                        yc1 - ry2 * sinAlpha,
                        xc1 + rx2 * (cosAlpha + k * sinAlpha),
                        yc1 - ry2 * (sinAlpha - k * cosAlpha),
                        xc1 + rx2 * (cosBeta - k * sinBeta),
                        yc1 - ry2 * (sinBeta + k * cosBeta),
                        xc1 + rx2 * cosBeta,
                        yc1 - ry2 * sinBeta
                    };
                }

                PluginScope.CheckClient(x, y, xc1, yc1, rotationAngle, out xc1, out yc1);
                PluginScope.CheckClient(x, y, pos[0], pos[1], rotationAngle, out pos[0], out pos[1]);
                PluginScope.CheckClient(x, y, pos[2], pos[3], rotationAngle, out pos[2], out pos[3]);
                PluginScope.CheckClient(x, y, pos[4], pos[5], rotationAngle, out pos[4], out pos[5]);
                PluginScope.CheckClient(x, y, pos[6], pos[7], rotationAngle, out pos[6], out pos[7]);

                if (first)
                {
                    // Values are stored y before x. After the Reverse below, they read x,y from
                    // the last end point back to the first start point, with each piece's handles
                    // also reversed.
                    p.Add(pos[1]);
                    p.Add(pos[0]);
                    first = false;
                }

                p.Add(pos[3]);
                p.Add(pos[2]);
                p.Add(pos[5]);
                p.Add(pos[4]);
                p.Add(pos[7]);
                p.Add(pos[6]);
            }

            if (onlyWithClipping)
            {
                // Before the Reverse, the last two values are the arc's final end point. Dropping
                // them leaves no opening point, so the curves continue from whatever point the
                // stream already has.
                p.RemoveRange(p.Count - 2, 2);
            }

            p.Reverse();

            var startIndex = 0;


            if (!onlyWithClipping)
            {
                // C# evaluates arguments left to right, so this reads p[0] then p[1] and leaves
                // startIndex at 2.
                PluginScope.RebuildResource(dataStorage, p[startIndex++], p[startIndex++]);
            }


			// The remaining values come in groups of six, each holding handle, handle and end
			// point, one group per piece.
			while (startIndex < p.Count) 
			{
				PluginScope.TestControl (dataStorage, p [startIndex], p [startIndex + 1], p [startIndex + 2], p [startIndex + 3], p [startIndex + 4], p [startIndex + 5]);
				startIndex = startIndex + 6;
			}
        }
        internal static void CheckPane(Stream dataStorage, double x, double y, double xa, double ya, double xb, double yb, double xc, double yc)
        {
            // An opening point followed by one curve.
            PluginScope.RebuildResource(dataStorage, x, y);
            PluginScope.TestControl(dataStorage, xa, ya, xb, yb, xc, yc);
        }
        internal static void EnableStub(Stream dataStorage, double[] values)
        {
            // Opens at values[0..1], then takes six values per curve and ends with DeployRegistry.
            // The length after the first two values must be a multiple of 6.
            PluginScope.RebuildResource(dataStorage, values[0], values[1]);

            for (int t = 2; t < values.Length; t = t + 6)
            {
                PluginScope.TestControl(dataStorage, values[t], values[t + 1], values[t + 2], values[t + 3], values[t + 4], values[t + 5]);
            }

            PluginScope.DeployRegistry(dataStorage);
        }
        /// <summary>
        /// Writes a named item placed by two matrices: first a rotation about an origin, then a
        /// scale whose signs come from dr and fr. Example: angle 0 with fr = dr = 1 places the
        /// origin at (cx, cy + height) with scale (sx, −sy).
        /// </summary>
        internal static void ReducePartition(Stream dataStorage, string name, double cx, double cy, double width, double height, double rotationAngle, double sx, double sy, int fr, int dr, bool spike)
        {
            // The angle is negated for the matrix below. The CheckClient calls pass
            // −rotationAngle, which is the caller's original angle.
            rotationAngle = -rotationAngle;
            var sin = Math.Sin(Math.PI * rotationAngle / 180);
            var cos = Math.Cos(Math.PI * rotationAngle / 180);
            var x = cx - height * sin;
            var y = cy + height * cos;

            // fr and dr of −1 each move the origin to a different box corner. Both −1 use (cx +
            // width, cy) rotated, only fr −1 uses (cx, cy), and only dr −1 uses (cx + width, cy +
            // height) rotated.
            if ((fr == -1) && (dr == -1))
            {
                PluginScope.CheckClient(cx, cy, cx + width, cy, -rotationAngle, out x, out y);
            }
            else if ((fr == -1))
            {
                x = cx;
                y = cy;
            }
            else if ((dr == -1))
            {
                PluginScope.CheckClient(cx, cy, cx + width, cy + height, -rotationAngle, out x, out y);
            }
            
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24876));

			// When spike is set, four extra calls go out before the matrices, using the key 15258
			// name and a gray color space with value 0.
			if (spike) 
			{
				PluginScope.OpenAssistant(dataStorage, ActivatorInfo.CheckClient(15258));
				PluginScope.SaveSelection(dataStorage, new PdfGrayColorSpace(), new double[]{0}, 0, 1);
				PluginScope.CopyForm(dataStorage, ActivatorInfo.CheckClient(15258));
				PluginScope.ReplaceVector(dataStorage, new PdfGrayColorSpace(), new double[]{0}, 0, 1);
			}

            ActivitySite.LoadConfig(dataStorage, new double[] { cos, sin, -sin, cos, x, y});
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24680));

            // Multiplying by dr and fr flips the scale signs. With fr = −1 the vertical scale
            // becomes +sy.
            ActivitySite.LoadConfig(dataStorage, new double[] { sx * dr, 0, 0, -sy * fr, 0, 0 });
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(24680));
            ActivitySite.AttachDevice(dataStorage, name + ActivatorInfo.CheckClient(25013));
        }
        internal static void LoadContext(Stream dataStorage, byte[] buffer, string fontResourceName, double fontSize, int mode, double leading, double scale, double x, double y, double rotationAngle)
        {
            // Order is fixed: placement and text state, then the font, then the bytes, then the
            // closing token.
            ClearProcess(dataStorage, mode, leading, scale, x, y, rotationAngle);
            CleanAction(dataStorage, fontResourceName, fontSize);
            CheckForm(dataStorage, buffer);
            JoinComponent(dataStorage);
        }
        internal static void ClearProcess(Stream dataStorage, int mode, double leading, double scale, double x, double y, double rotationAngle)
        {
            rotationAngle = -rotationAngle;

            var s = Math.Sin(Math.PI * rotationAngle / 180);
            var c = Math.Cos(Math.PI * rotationAngle / 180);

            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25026));
            // With angle 0 this is {1, 0, 0, −1, x, y}, which flips y at the given point.
            ActivitySite.LoadConfig(dataStorage, new double[] { c, s, s, -c, x, y });
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25033));

            // mode is written as its integer text followed directly by the token.
            ActivitySite.AttachDevice(dataStorage, mode.ToString() + ActivatorInfo.CheckClient(25040));
            PluginScope.IncreaseTextFile(dataStorage, leading);
            PluginScope.BatchBuildStream(dataStorage, scale);
        }
		internal static void TogglePane(Stream dataStorage, int number)
        {
            // This is the only writer that sends whole numbers, a long array, to
            // ActivitySite.OrderPage.
            ActivitySite.OrderPage(dataStorage, new long[] { number });
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25049));
        }
        internal static void CheckForm(Stream dataStorage, byte[] data)
        {
            CheckForm(dataStorage, data, data.Length);
        }

        internal static void CheckForm(Stream dataStorage, byte[] data, int dataLength)
        {
            // The byte 0x5B is written straight to the stream, followed by the raw data, with no
            // escaping. dataLength must not exceed data.Length or Stream.Write throws.
            dataStorage.WriteByte(0x5B);
            dataStorage.Write(data, 0, dataLength);
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25056));
        }
        internal static void ExitPackage(Stream dataStorage, double mode)
        {
            ActivitySite.LoadConfig(dataStorage, new double[] { mode });
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25067));
        }
        internal static void CloseView(Stream dataStorage, double charSpace, double wordSpace)
        {
            ActivitySite.LoadConfig(dataStorage, new double[] {charSpace, wordSpace});
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25074));
        }
        internal static void CleanAction(Stream dataStorage, string fontResourceName, double size)
        {
            // The font name carries the key 18657 suffix, then the size and the closing token
            // follow.
            ActivitySite.AttachDevice(dataStorage, fontResourceName + ActivatorInfo.CheckClient(18657));
            ActivitySite.LoadConfig(dataStorage, new double[] { size});
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25081));
        }
        internal static void JoinComponent(Stream dataStorage)
        {
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25088));
        }
        internal static void IncreaseTextFile(Stream dataStorage, double leading)
        {
            ActivitySite.LoadConfig(dataStorage, new double[]{leading});
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25095));
        }
        internal static void BatchBuildStream(Stream dataStorage, double scale)
        {
            ActivitySite.LoadConfig(dataStorage, new double[]{scale});
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25102));
        }
        internal static void ReplaceLine(Stream dataStorage, string str)
        {
            // The string goes to DirectoryAttribute.TestPage together with a flag saying whether
            // it starts with the key 131 prefix.
            var res = DirectoryAttribute.TestPage(str, str.StartsWith(ActivatorInfo.CheckClient(131)));
            ActivitySite.AttachDevice(dataStorage, res + ActivatorInfo.CheckClient(25109));
        }
        internal static void ReplaceLine(Stream dataStorage, string xobjectResourceName, PdfCosDictionary form)
        {
            var res = DirectoryAttribute.TestPage(xobjectResourceName, xobjectResourceName.StartsWith(ActivatorInfo.CheckClient(131)));
            ActivitySite.AttachDevice(dataStorage, res + ActivatorInfo.CheckClient(18657));
			// The dictionary is written through an ActivityCollection wrapped around the same
			// stream, so it lands between the name and the closing token.
			var wrapper = new ActivityCollection(0, dataStorage, new ConfigEditor(), false);
            form.RebuildResource(wrapper, 0);
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25120));
        }
        internal static void DisconnectBitmap(Stream dataStorage, string xobjectResourceName)
        {
            // Prefix, name and suffix are joined into one string before being passed on.
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25131) + xobjectResourceName + ActivatorInfo.CheckClient(25120));
        }
        internal static void UnregisterPane(Stream dataStorage)
        {
            ActivitySite.AttachDevice(dataStorage, ActivatorInfo.CheckClient(25140));
        }
        #endregion
    }
}
