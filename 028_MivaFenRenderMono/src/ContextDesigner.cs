/*
 * Paints the shadings of a PDF-style graphics model into 32-bit pixel buffers. It handles five
 * shadings: one whose color is a two-input function over a rectangular Domain, an axial gradient
 * along a line, a radial gradient between two circles, a free-form triangle mesh, and a row-by-row
 * lattice mesh. Every drawing method has three overloads. One writes int rows of a strip surface,
 * one writes byte rows, and one writes a flat surface whose int or byte buffer is picked at
 * runtime. The pixel-based methods map each device pixel back through an inverted matrix into
 * shading space. The gradients look colors up in a 256-entry table built once per call. The mesh
 * methods decode vertices through SolutionEventArgs and pass each triangle to FillTriangle, which
 * fills it with interpolated color.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Mono {

	/// <summary>
	/// Holds no per-instance state; every working member is static, and the only value they share
	/// is the table-size constant.
	/// </summary>
	internal class ContextDesigner {
		/// <summary>
		/// Number of entries in the gradient color tables; the axial and radial methods clamp
		/// extended indices to 255, which assumes this stays 256.
		/// </summary>
		internal const int activeNode = 256;
		public ContextDesigner() {}
		/// <summary>
		/// Builds the map from device pixels back to shading space, so pixel loops can ask which
		/// shading point a pixel shows. Both the shading's own Matrix entry and the caller's matrix
		/// are inverted before being combined with Multiply, because the mapping runs backward from
		/// device space.
		/// </summary>
		private static PdfMatrix GetInverseMatrix(GraphicShading shading, PdfMatrix matrix) {
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			// Without a six-number Matrix array, the default-constructed PdfMatrix stands in for
			// the shading side.
			if (matrixArray != null)
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
			inverseShading.Invert();
			inverse.Multiply(inverseShading, true);
			return inverse;
		}
		/// <summary>
		/// Finds where the pixel row y crosses the segment from (startX,startY) to (endX,endY),
		/// writing x only when it returns true. Both endpoints count as hits, so a row through a
		/// vertex meets every non-horizontal edge touching it. Example: segment (0,0)-(10,20) at y
		/// = 5 gives x = 0 + 10 * 5 / 20 = 2.5.
		/// </summary>
		private static bool IntersectEdge(int y, double startX, double startY, double endX,
		double endY, ref double x) {
			// Horizontal segments are rejected, which also keeps the division below from having a
			// zero divisor.
			if (startY == endY)
				return false;
			// The range test compares against whichever endpoint is lower, so the edge direction
			// does not matter.
			if (startY < endY) {
				if (y < startY || y > endY)
					return false;
			}
			else {
				if (y < endY || y > startY)
					return false;
			}
			x = startX + (endX - startX) * (y - startY) / (endY -
				startY);
			return true;
		}
		/// <summary>
		/// Fills an int-per-pixel strip with a shading whose color is a function of two
		/// coordinates. Each pixel is mapped back through the inverse matrix. Points that land
		/// outside the Domain rectangle (xMin, xMax, yMin, yMax) are left untouched; the rest are
		/// evaluated by CalculateColor and converted to RGB. No color table is used, so
		/// CalculateColor runs once per covered pixel.
		/// </summary>
		internal static void RebuildTreeNode(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOptions)
		{
			PdfMatrix inverse = GetInverseMatrix(shading, matrix);
			if (null == inverse)
				return;
			// A missing Domain array defaults to the unit square, 0 to 1 on both axes.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (null == domain || domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1),
			yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber
			(3);
			int width = surface.Width, height = surface.Height;
			double[] input = {0, 0};
			double[] color;
			// Byte 3 is preset to the alpha so that the byte overload can copy all four bytes as
			// one pixel.
			byte[] rgba = {0, 0, 0, (byte)alpha};
			int[][] bitmap = surface.Bitmap;
			for (int y = 0;y < height;
			++y)
				for (int x = 0;x < width;
				++x)
				{
					// Pixel coordinates go in unshifted, so the sample point is the pixel's corner
					// rather than its center.
					double px = x, py = y;
					inverse.TransformPoint(ref px, ref py);
					if (px < xMin || px > xMax || py < yMin || py >
						yMax)
						continue;
					input[0] = px;
					input[1] = py;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOptions);
					// Packs the pixel as ARGB, with alpha in the top byte and then red, green and
					// blue. Example: alpha 255 and RGB (16,32,64) give 0xFF102040.
					bitmap[y][x] =
						(alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
				}
		}
		/// <summary>
		/// Uses the same algorithm as the int-strip overload, but each row is a byte array holding
		/// four bytes per pixel in R, G, B, A order.
		/// </summary>
		internal static void RebuildTreeNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOptions)
		{
			PdfMatrix inverse = GetInverseMatrix(shading, matrix);
			if (null == inverse)
				return;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (null == domain || domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1),
			yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber
			(3);
			int width = surface.Width, height = surface.Height;
			double[] input = {0, 0};
			double[] color;
			byte[] rgba = {0, 0, 0, (byte)alpha};
			byte[][] bitmap = surface.Bitmap;
			for (int y = 0;y < height;
			++y)
				for (int x = 0;x < width;
				++x)
				{
					double px = x, py = y;
					inverse.TransformPoint(ref px, ref py);
					if (px < xMin || px > xMax || py < yMin || py >
						yMax)
						continue;
					input[0] = px;
					input[1] = py;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOptions);
					// x * 4 is the byte offset of pixel x within its row.
					System.Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
				}
		}
#region Rebuild
#region Axial/Strip
		/// <summary>
		/// Draws a linear gradient along the axis from (x0,y0) to (x1,y1) given by Coords, with
		/// Domain giving the parameter range t0..t1 (default 0..1). Colors are sampled once into a
		/// 256-entry table. Each pixel then needs only one matrix transform and a dot product to
		/// pick its entry.
		/// </summary>
		internal static void EnableView(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOptions) {
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (null == coords || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), x1 = coords.GetElementAsNumber(2),
			y1 = coords.GetElementAsNumber(3), t0 = 0, t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain)
				if (domain.Length > 1) {
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			int width = surface.Width, height = surface.Height;
			// The axis vector and its squared length are fixed for the whole shading, so they are
			// computed once outside the pixel loop.
			double dx = x1 - x0, dy = y1 - y0, lengthSquared = dx * dx + dy * dy;
			// Only the caller's matrix is inverted here; no Matrix entry is read from the shading
			// dictionary.
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			int[][] bitmap = surface.Bitmap;
			// Table entries are laid out B, G, R, A. Copying those four bytes into an int on a
			// little-endian machine gives the same ARGB value that RebuildTreeNode packs by
			// shifting.
			const int alphaIndex = 3, redIndex = 2, greenIndex = 1, blueIndex = 0;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[4 * activeNode];
			byte[] rgb = new byte[3];
			for (int i = 0; i < activeNode;
			++i) {
				// Entry i samples t0 + (t1 - t0) * i / 256. With the default domain, entry 0 is t
				// = 0 and entry 255 is t = 255/256, just short of t1.
				input[0] = (t1 - t0) * i / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				colorTable[4 * i + alphaIndex] =
					(byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int y = 0;y < height; ++y)
				for (int x = 0; x < width;
				++x) {
					double px = x, py = y;
					inverse.TransformPoint(ref px, ref py);
					// Projects the pixel onto the axis, normalized so the start point is 0 and the
					// end point is 1, then scales by 255. Example: axis (0,0)-(100,0) and px = 50
					// give 50 * 100 / 10000 * 255 = 127.5, truncated to 127. The cast truncates
					// toward zero, so projections just below 0 (above -1/255) still land on entry
					// 0.
					int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
					// Before the start of the axis, the pixel takes the first entry only when
					// Extend[0] is set; otherwise it keeps its current value.
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					else
						if (index >= activeNode)
					{
						// Past the end of the axis, Extend[1] decides whether the pixel takes
						// entry 255 or is skipped.
						if (!shading.Extend[1])
							continue;
						index = 255;
					}
					// Copies one four-byte table entry. BlockCopy offsets are in bytes, so x * 4
					// in an int row is element x.
					System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
				}
		}
		/// <summary>
		/// Byte-row version of the int-strip axial gradient. Only the table layout differs: R, G,
		/// B, A, matching the byte order of a pixel in the row.
		/// </summary>
		internal static void EnableView(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (null == coords || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), x1 = coords.GetElementAsNumber(2),
			y1 = coords.GetElementAsNumber(3), t0 = 0, t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain)
				if (domain.Length > 1) {
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			int width = surface.Width, height = surface.Height;
			double dx = x1 - x0, dy = y1 - y0, lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			const int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[4 * activeNode];
			byte[] rgb = new byte[3];
			for (int i = 0; i < activeNode;
			++i) {
				input[0] = (t1 - t0) * i / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				colorTable[4 * i + alphaIndex] =
					(byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int y = 0;y < height; ++y)
				for (int x = 0; x < width;
				++x) {
					double px = x, py = y;
					inverse.TransformPoint(ref px, ref py);
					int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					else
						if (index >= activeNode)
					{
						if (!shading.Extend[1])
							continue;
						index = 255;
					}
					System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
				}
		}
#endregion
#region Radial/Strip
		/// <summary>
		/// Draws a gradient between two circles. For each pixel it solves for t such that the pixel
		/// lies on the circle with center (x0,y0) + t * ((x1,y1) - (x0,y0)) and radius r0 + t * (r1
		/// - r0). Expanding |p - c(t)|^2 = r(t)^2 gives A t^2 + B t + C = 0, where only B and C
		/// depend on the pixel. The chosen t then indexes a 256-entry table, as in the axial
		/// gradient.
		/// </summary>
		internal static void EnableTreeNode(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (null == coords || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), r0 = coords.GetElementAsNumber(2),
			x1 = coords.GetElementAsNumber(3), y1 = coords.GetElementAsNumber(4),
			r1 = coords.GetElementAsNumber(5), t0 = 0, t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain)
				if (domain.Length > 1) {
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			// A = |c1 - c0|^2 - (r1 - r0)^2 is the same for every pixel. It becomes zero when the
			// center distance equals the radius difference, and then the equation is linear.
			double quadA = (x0 - x1) * (x0 - x1)
			+ (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width, height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// True when the end circle lies inside the start circle: the radius shrinks and the
			// center distance, truncated to an int, is below r0 - r1. Example: centers (0,0) and
			// (3,0) with r0 = 10 and r1 = 2 give 3 < 8, so it is true. This decides which of the
			// two roots is preferred below.
			bool endInsideStart = false;
			if (r0 > r1)
				if ((int) System.Math.Sqrt((x0 - x1) * (x0 - x1) +
					(y0 - y1) * (y0 - y1)) < r0 - r1)
					endInsideStart = true;
			// Same B, G, R, A table layout as the int-strip axial gradient, so four copied bytes
			// form an ARGB int.
			const int redIndex = 2, greenIndex = 1, blueIndex = 0, alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[4 * activeNode];
			byte[] rgb = new byte[3];
			for (int i = 0; i < activeNode; ++i) {
				input[0] = (t1 - t0) * i / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int y = 0; y < height; ++y)
				for (int x = 0;x < width; ++x) {
					double px = x, py = y;
					inverse.TransformPoint(ref px, ref py);
					// B = -2((p - c0)·(c1 - c0) + r0(r1 - r0)) and C = |p - c0|^2 - r0^2, with p
					// being the pixel mapped into shading space.
					double quadB = -2 * ((px - x0) * (x1 - x0) + (py -
						y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (px - x0) * (px - x0) + (py -
						y0) * (py - y0) - r0 * r0;
					double t;
					// With A zero the equation is linear, giving t = -C / B. The negative-radius
					// test further down is not applied on this path.
					if (quadA == 0)
						t = -quadC / quadB;
					else {
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						// With no real root, no circle of the family passes through the pixel, so
						// the pixel stays unpainted.
						if (discriminant < 0)
							continue;
						double root = System.Math.Sqrt(discriminant);
						double tLow, tHigh;
						// Dividing by a negative A reverses the order of the two roots. The two
						// branches ensure tLow <= tHigh either way.
						if (quadA > 0) {
							tLow = (-quadB - root) / (2 * quadA);
							tHigh = (-quadB + root) / (2 * quadA);
						}
						else {
							tHigh = (-quadB - root) / (2 * quadA);
							tLow = (-quadB + root) / (2 * quadA);
						}
						// If the end circle is inside the start circle, the smaller root is used
						// while it is non-negative or the start is extended. Otherwise the larger
						// root is used while it is at most 1 or the end is extended. Failing that,
						// the other root is taken.
						if (endInsideStart) {
							if (tLow >= 0 || shading.Extend[0])
								t = tLow;
							else
								t = tHigh;
						}
						else {
							if (tHigh <= 1 || shading.Extend[1])
								t = tHigh;
							else
								t = tLow;
						}
						// A circle with negative radius is not drawn, so a t giving r0 + t(r1 -
						// r0) < 0 leaves the pixel unpainted.
						if (r0 + t * (r1 - r0) < 0)
							continue;
					}
					// Example: concentric circles at the origin with r0 = 0 and r1 = 100, pixel
					// (50,0). This gives A = -10000, B = 0, C = 2500, discriminant 1e8 and root
					// 1e4. Since A < 0, tHigh = 0.5 and tLow = -0.5. endInsideStart is false and
					// tHigh <= 1, so t = 0.5 and the index is 127.
					var index = (int)(t * 255);
					// Out-of-range t is handled as in the axial gradient: the pixel is extended to
					// entry 0 or 255, or skipped.
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					if (index >= activeNode)
					{
						if (!shading.Extend[1])
							continue;
						index = 255;
					}
					System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
				}
		}
		/// <summary>
		/// Byte-row version of the int-strip radial gradient. Only the R, G, B, A table layout and
		/// the byte[] rows differ.
		/// </summary>
		internal static void EnableTreeNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (null == coords || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), r0 = coords.GetElementAsNumber(2),
			x1 = coords.GetElementAsNumber(3), y1 = coords.GetElementAsNumber(4),
			r1 = coords.GetElementAsNumber(5), t0 = 0, t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain)
				if (domain.Length > 1) {
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			double quadA = (x0 - x1) * (x0 - x1)
			+ (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width, height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool endInsideStart = false;
			if (r0 > r1)
				if ((int) System.Math.Sqrt((x0 - x1) * (x0 - x1) +
					(y0 - y1) * (y0 - y1)) < r0 - r1)
					endInsideStart = true;
			const int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[4 * activeNode];
			byte[] rgb = new byte[3];
			for (int i = 0; i < activeNode; ++i) {
				input[0] = (t1 - t0) * i / 256.0 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int y = 0; y < height; ++y)
				for (int x = 0;x < width; ++x) {
					double px = x, py = y;
					inverse.TransformPoint(ref px, ref py);
					double quadB = -2 * ((px - x0) * (x1 - x0) + (py -
						y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (px - x0) * (px - x0) + (py -
						y0) * (py - y0) - r0 * r0;
					double t;
					if (quadA == 0)
						t = -quadC / quadB;
					else {
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0)
							continue;
						double root = System.Math.Sqrt(discriminant);
						double tLow, tHigh;
						if (quadA > 0) {
							tLow = (-quadB - root) / (2 * quadA);
							tHigh = (-quadB + root) / (2 * quadA);
						}
						else {
							tHigh = (-quadB - root) / (2 * quadA);
							tLow = (-quadB + root) / (2 * quadA);
						}
						if (endInsideStart) {
							if (tLow >= 0 || shading.Extend[0])
								t = tLow;
							else
								t = tHigh;
						}
						else {
							if (tHigh <= 1 || shading.Extend[1])
								t = tHigh;
							else
								t = tLow;
						}
						if (r0 + t * (r1 - r0) < 0)
							continue;
					}
					var index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					if (index >= activeNode)
					{
						if (!shading.Extend[1])
							continue;
						index = 255;
					}
					System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
				}
		}
#endregion
#region Triangle
		/// <summary>
		/// Draws a free-form triangle mesh. IncreasePartition prepares the SolutionEventArgs reader
		/// from the shading; if it returns false, nothing is drawn. Vertices are then read one at a
		/// time until InsertTemplate reports the end. Each read forms a triangle that is filled at
		/// once, so triangles sharing an edge reuse earlier vertices instead of reading them again.
		/// </summary>
		internal static void SearchReference(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOptions)
		{
			SolutionEventArgs reader = new SolutionEventArgs();
			if (!reader.IncreasePartition(shading))
				return;
			DeploymentList[] triangle = {
				new DeploymentList(),
				new DeploymentList(),
				new DeploymentList()
			};
			while (!reader.InsertTemplate) {
				DeploymentList vertex = new DeploymentList();
				// DetachToolbox fills vertex using matrix and the conversion options and returns
				// the flag that decides how the triangle is formed.
				int flag = reader.DetachToolbox(vertex, matrix, conversionOptions);
				// Flag 0 starts a fresh triangle made of this vertex and the next two read from
				// the stream.
				if (0 == flag) {
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
						flag = reader.DetachToolbox(triangle[i], matrix, conversionOptions);
				}
				else {
					// Flag 1 keeps old vertices 1 and 2 and adds the new one; any other flag keeps
					// old vertices 0 and 2. Example: triangle (A,B,C) and new vertex D become
					// (B,C,D) for flag 1 and (A,C,D) otherwise.
					if (1 == flag)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				// Each formed triangle is filled immediately in stream order, so later triangles
				// overwrite earlier ones where they overlap.
				FillTriangle(surface, alpha, triangle);
			}
		}
		/// <summary>
		/// Byte-row version of the int-strip triangle mesh; only the FillTriangle overload called
		/// differs.
		/// </summary>
		internal static void SearchReference(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOptions)
		{
			SolutionEventArgs reader = new SolutionEventArgs();
			if (!reader.IncreasePartition(shading))
				return;
			DeploymentList[] triangle = {
				new DeploymentList(),
				new DeploymentList(),
				new DeploymentList()
			};
			while (!reader.InsertTemplate) {
				DeploymentList vertex = new DeploymentList();
				int flag = reader.DetachToolbox(vertex, matrix, conversionOptions);
				if (0 == flag) {
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
						flag = reader.DetachToolbox(triangle[i], matrix, conversionOptions);
				}
				else {
					if (1 == flag)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}
#endregion
#region Quad
		/// <summary>
		/// Draws a lattice mesh. Vertices arrive in rows of VerticesPerRow, and each cell between
		/// two adjacent rows is split into two triangles. Only two rows are held at a time, in one
		/// array whose halves swap roles each pass.
		/// </summary>
		internal static void QuoteAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOptions) {
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// A cell needs at least two vertices per row, and the upper bound keeps 2 *
			// verticesPerRow from overflowing int. A missing VerticesPerRow reads as 0, so nothing
			// is drawn.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			SolutionEventArgs reader = new SolutionEventArgs();
			if (!reader.IncreasePartition(shading))
				return;
			var vertices = new DeploymentList[2 * verticesPerRow];
			var current = 0;
			for (var i = 0; i < vertices.Length; ++i)
				vertices[i] = new DeploymentList();
			// The first row goes into slots 0..verticesPerRow-1; if it cannot be read, there is
			// nothing to pair.
			if (!reader.ExtractDeployment(vertices, 0, verticesPerRow, matrix, conversionOptions))
				return;
			// The loop has no exit condition of its own and ends only when ExtractDeployment
			// cannot supply another row. current alternates between 0 and 1, so the row just read
			// becomes the current row and the older half is overwritten. Example with
			// verticesPerRow = 3: the first pass reads into slots 3..5 and pairs them with 0..2;
			// the second reads into 0..2 and pairs them with 3..5.
			for (;;current = 1 - current)
			{
				int currentRow = current * verticesPerRow, nextRow = (1 - current) * verticesPerRow;
				if (!reader.ExtractDeployment(vertices, nextRow, verticesPerRow, matrix, conversionOptions))
					return;
				DeploymentList[] triangle = new DeploymentList[3];
				// The cell between columns i-1 and i is split along the diagonal from current[i]
				// to next[i-1]. The first triangle adds current[i-1]; the second keeps those two
				// corners and swaps in next[i].
				for (int i = 1;i < verticesPerRow;
				++i) {
					triangle[0] = vertices[currentRow + i];
					triangle[1] = vertices[nextRow + i - 1];
					triangle[2] = vertices[currentRow + i - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRow + i];
					FillTriangle(surface, alpha, triangle);
				}
			}
		}
		/// <summary>
		/// Byte-row version of the int-strip lattice mesh, with the same two-row handling.
		/// </summary>
		internal static void QuoteAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOptions) {
			var verticesPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			SolutionEventArgs reader = new SolutionEventArgs();
			if (!reader.IncreasePartition(shading))
				return;
			var vertices = new DeploymentList[2 * verticesPerRow];
			var current = 0;
			for (var i = 0; i < vertices.Length; ++i)
				vertices[i] = new DeploymentList();
			if (!reader.ExtractDeployment(vertices, 0, verticesPerRow, matrix, conversionOptions))
				return;
			for (;;current = 1 - current)
			{
				int currentRow = current * verticesPerRow, nextRow = (1 - current) * verticesPerRow;
				if (!reader.ExtractDeployment(vertices, nextRow, verticesPerRow, matrix, conversionOptions))
					return;
				DeploymentList[] triangle = new DeploymentList[3];
				for (int i = 1;i < verticesPerRow;
				++i) {
					triangle[0] = vertices[currentRow + i];
					triangle[1] = vertices[nextRow + i - 1];
					triangle[2] = vertices[currentRow + i - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRow + i];
					FillTriangle(surface, alpha, triangle);
				}
			}
		}
		/// <summary>
		/// Scanline fill with Gouraud-style color. For each pixel row crossing the triangle,
		/// IntersectEdge finds the two edge crossings. Vertex colors are interpolated along those
		/// edges and then linearly across the span between them. Vertices supply x as activeNode
		/// and y as sessionEnabled, and red, green and blue as syncObjectID, currentWrapper and
		/// firstTimer. Colors are scaled by 255 on output, so they are expected in 0..1.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DeploymentList[] triangle) {
			double yMin = triangle[0].sessionEnabled, yMax = triangle[0].sessionEnabled;
			for (int i = 1; i < 3; i++) {
				if (yMin > triangle[i].sessionEnabled)
					yMin = triangle[i].sessionEnabled;
				if (yMax < triangle[i].sessionEnabled)
					yMax = triangle[i].sessionEnabled;
			}
			// When all three vertices share one y, the triangle has no rows to fill.
			if (yMin == yMax)
				return;
			// Rows run from floor(yMin) to ceil(yMax), clamped to the surface. An edge whose y
			// range misses a row simply adds no crossing.
			var firstRow = (int)System.Math.Floor(yMin);
			var lastRow = (int)System.Math.Ceiling(yMax);
			if (firstRow < 0)
				firstRow = 0;
			int width = surface.Width, height = surface.Height;
			byte[] pixel = {0, 0, 0, (byte)alpha};
			double[] edgeX = new double[3], edgeRed = new double[3], edgeGreen = new double[3], edgeBlue = new double[3];
			const int redIndex = 2, greenIndex = 1, blueIndex = 0;
			int[][] bitmap = surface.Bitmap;
			// Clamping keeps bitmap[y] in range. If firstRow already lies past the last row, the
			// loop does not run.
			if (lastRow >= height)
				lastRow = height - 1;
			for (int y = firstRow;y <= lastRow; ++y) {
				int count = 0;
				// Edges are visited in the order 0-1, 1-2, 2-0, and each hit's x and colors are
				// stored in the next free slot.
				for (int i = 0;i < 3; i++) {
					DeploymentList start = triangle[i], end = triangle[(i + 1) % 3];
					if (IntersectEdge(y, start.activeNode, start.sessionEnabled, end.activeNode,
						end.sessionEnabled, ref edgeX[count])) {
						// The crossing color blends the edge's endpoint colors by how far y lies
						// along the edge. The divisor is nonzero because IntersectEdge already
						// rejected horizontal edges.
						edgeRed[count] = start.syncObjectID + (end.syncObjectID - start.syncObjectID)
						* (y - start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						edgeGreen[count] = start.currentWrapper + (end.currentWrapper -
							start.currentWrapper) * (y - start.sessionEnabled) / (end.sessionEnabled -
							start.sessionEnabled);
						edgeBlue[count] = start.firstTimer + (end.firstTimer - start.firstTimer) * (y -
							start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						count++;
					}
				}
				// Only rows with exactly two crossings are drawn. A row passing exactly through
				// the middle vertex meets all three edges, because IntersectEdge counts endpoints,
				// so that row is skipped.
				if (2 != count)
					continue;
				int left, right, leftEdge, rightEdge;
				// Orders the two crossings so that leftEdge and rightEdge refer to the smaller and
				// larger x. The span is widened outward to whole pixels with floor and ceiling.
				if (edgeX[0] < edgeX[1]) {
					left = (int)System.Math.Floor(edgeX[0]);
					right = (int)System.Math.Ceiling(edgeX[1]);
					leftEdge = 0;
					rightEdge = 1;
				}
				else {
					left = (int)System.Math.Floor(edgeX[1]);
					right = (int)System.Math.Ceiling(edgeX[0]);
					leftEdge = 1;
					rightEdge = 0;
				}
				// Clipping moves only startX and endX. left and right keep the unclipped span, so
				// the color ramp stays anchored to the true edges. Example: left = -10 clipped to
				// startX = 0 starts the color ten steps in.
				var startX = left;
				var endX = right;
				if (startX < 0)
					startX = 0;
				if (endX > width)
					endX = width;
				// Per-pixel color change across the span. When left equals right the steps are not
				// finite, but startX is then never below endX, so the loop below does not run.
				double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left), greenStep = (edgeGreen[rightEdge]
				- edgeGreen[leftEdge]) / (right - left), blueStep = (edgeBlue[rightEdge] -
				edgeBlue[leftEdge]) / (right - left);
				double red = edgeRed[leftEdge] + (startX - left) * redStep, green = edgeGreen[leftEdge]
					+ (startX - left) * greenStep, blue = edgeBlue[leftEdge] + (startX - left) * blueStep;
				// Each color is advanced by one step before its pixel is written.
				for (int x = startX;x < endX; ++x) {
					red += redStep;
					green += greenStep;
					blue += blueStep;
					// Converts 0..1 to a byte with rounding: 0.5 gives 128.
					pixel[redIndex] = (byte)(red * 255 + 0.5);
					pixel[greenIndex] = (byte)(green * 255 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255 + 0.5);
					// Writes B, G, R, A bytes into int element x, the same packing the gradient
					// tables use.
					System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
				}
			}
		}
		/// <summary>
		/// Byte-row version of the int-strip FillTriangle. Channels are in R, G, B, A order, and x
		/// * 4 is the byte offset in the row.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DeploymentList[] triangle) {
			double yMin = triangle[0].sessionEnabled, yMax = triangle[0].sessionEnabled;
			for (int i = 1; i < 3; i++) {
				if (yMin > triangle[i].sessionEnabled)
					yMin = triangle[i].sessionEnabled;
				if (yMax < triangle[i].sessionEnabled)
					yMax = triangle[i].sessionEnabled;
			}
			if (yMin == yMax)
				return;
			var firstRow = (int)System.Math.Floor(yMin);
			var lastRow = (int)System.Math.Ceiling(yMax);
			if (firstRow < 0)
				firstRow = 0;
			int width = surface.Width, height = surface.Height;
			byte[] pixel = {0, 0, 0, (byte)alpha};
			double[] edgeX = new double[3], edgeRed = new double[3], edgeGreen = new double[3], edgeBlue = new double[3];
			const int redIndex = 0, greenIndex = 1, blueIndex = 2;
			byte[][] bitmap = surface.Bitmap;
			if (lastRow >= height)
				lastRow = height - 1;
			for (int y = firstRow;y <= lastRow; ++y) {
				int count = 0;
				for (int i = 0;i < 3; i++) {
					DeploymentList start = triangle[i], end = triangle[(i + 1) % 3];
					if (IntersectEdge(y, start.activeNode, start.sessionEnabled, end.activeNode,
						end.sessionEnabled, ref edgeX[count])) {
						edgeRed[count] = start.syncObjectID + (end.syncObjectID - start.syncObjectID)
						* (y - start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						edgeGreen[count] = start.currentWrapper + (end.currentWrapper -
							start.currentWrapper) * (y - start.sessionEnabled) / (end.sessionEnabled -
							start.sessionEnabled);
						edgeBlue[count] = start.firstTimer + (end.firstTimer - start.firstTimer) * (y -
							start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						count++;
					}
				}
				if (2 != count)
					continue;
				int left, right, leftEdge, rightEdge;
				if (edgeX[0] < edgeX[1]) {
					left = (int)System.Math.Floor(edgeX[0]);
					right = (int)System.Math.Ceiling(edgeX[1]);
					leftEdge = 0;
					rightEdge = 1;
				}
				else {
					left = (int)System.Math.Floor(edgeX[1]);
					right = (int)System.Math.Ceiling(edgeX[0]);
					leftEdge = 1;
					rightEdge = 0;
				}
				var startX = left;
				var endX = right;
				if (startX < 0)
					startX = 0;
				if (endX > width)
					endX = width;
				double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left), greenStep = (edgeGreen[rightEdge]
				- edgeGreen[leftEdge]) / (right - left), blueStep = (edgeBlue[rightEdge] -
				edgeBlue[leftEdge]) / (right - left);
				double red = edgeRed[leftEdge] + (startX - left) * redStep, green = edgeGreen[leftEdge]
					+ (startX - left) * greenStep, blue = edgeBlue[leftEdge] + (startX - left) * blueStep;
				for (int x = startX;x < endX; ++x) {
					red += redStep;
					green += greenStep;
					blue += blueStep;
					pixel[redIndex] = (byte)(red * 255 + 0.5);
					pixel[greenIndex] = (byte)(green * 255 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255 + 0.5);
					System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
				}
			}
		}
#endregion
		/// <summary>
		/// Flat-surface version of the two-input function shading. The surface type is tested at
		/// runtime, and the bitmap is a single row-major array. If the surface is neither an int
		/// nor a byte surface, nothing is drawn.
		/// </summary>
		internal static void RebuildTreeNode(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOptions)
		{
			PdfMatrix inverse = GetInverseMatrix(shading, matrix);
			if (null == inverse)
				return;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (null == domain || domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1),
			yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber
			(3);
			int width = surface.Width, height = surface.Height;
			double[] input = {0, 0};
			double[] color;
			byte[] rgba = {0, 0, 0, (byte)alpha};

			var intSurface = surface as PdfIntRenderingSurface;
			
			// ARGB
			if (null != intSurface) {
				int[] bitmap = intSurface.Bitmap;
				for (int y = 0;y < height;
				++y)
					for (int x = 0;x < width;
					++x)
					{
						double px = x, py = y;
						inverse.TransformPoint(ref px, ref py);
						if (px < xMin || px > xMax || py < yMin ||
							py > yMax)
							continue;
						input[0] = px;
						input[1] = py;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOptions);
						// Pixel (x, y) is element y * width + x of the flat int buffer, packed as
						// ARGB as in the strip version.
						bitmap[y * width + x] = (alpha << 24)
						+ (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				return;
			}

			var byteSurface = surface as PdfByteRenderingSurface;
			if (null != byteSurface) {
				byte[] bitmap = byteSurface.Bitmap;
				for (int y = 0; y < height;
				++y)
					for (int x = 0; x < width;
					++x) {
						double px = x, py = y;
						inverse.TransformPoint(ref px, ref py);
						if (px < xMin || px > xMax || py < yMin ||
							py > yMax)
							continue;
						input[0] = px;
						input[1] = py;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOptions);
						// Four bytes per pixel, so pixel (x, y) starts at byte (y * width + x) *
						// 4.
						System.Buffer.BlockCopy(rgba, 0, bitmap, (y * width + x) * 4, 4);
					}
			}
		}
		/// <summary>
		/// Flat-surface axial gradient. The channel layout is chosen by surface type, so one pixel
		/// loop serves both buffer kinds. A surface of neither type leaves bitmap null, and nothing
		/// is drawn.
		/// </summary>
		internal static void EnableView(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOptions) {
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (null == coords || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), x1 = coords.GetElementAsNumber(2),
			y1 = coords.GetElementAsNumber(3), t0 = 0, t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain)
				if (domain.Length > 1) {
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			int width = surface.Width, height = surface.Height;
			double dx = x1 - x0, dy = y1 - y0, lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			Array bitmap = null;
			// Channel indices start at 0 and are set only for a recognized surface: B, G, R, A for
			// int surfaces and R, G, B, A for byte surfaces.
			int blueIndex = 0, redIndex = 0, greenIndex = 0, alphaIndex = 0;
			var intSurface = surface as PdfIntRenderingSurface;
			if (null != intSurface) {
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else {
				var byteSurface = surface as PdfByteRenderingSurface;
				if (null != byteSurface) {
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if (null != bitmap) {
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[4 * activeNode];
				byte[] rgb = new byte[3];
				for (int i = 0; i < activeNode;
				++i) {
					input[0] = (t1 - t0) * i / 256.0 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
					colorTable[4 * i + alphaIndex] =
						(byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int y = 0;y < height; ++y)
					for (int x = 0; x < width;
					++x) {
						double px = x, py = y;
						inverse.TransformPoint(ref px, ref py);
						int index = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;
							index = 0;
						}
						else
							if (index >= activeNode)
						{
							if (!shading.Extend[1])
								continue;
							index = 255;
						}
						// BlockCopy treats the untyped Array in byte offsets, so (y * width + x) *
						// 4 addresses pixel (x, y) in both int and byte buffers.
						System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width +
							x) * 4, 4);
					}
			}
		}
		/// <summary>
		/// Flat-surface radial gradient. Root solving and the extend rules match the strip
		/// overloads; only buffer selection and addressing differ.
		/// </summary>
		internal static void EnableTreeNode(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (null == coords || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0), y0 = coords.GetElementAsNumber(1), r0 = coords.GetElementAsNumber(2),
			x1 = coords.GetElementAsNumber(3), y1 = coords.GetElementAsNumber(4),
			r1 = coords.GetElementAsNumber(5), t0 = 0, t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain)
				if (domain.Length > 1) {
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			double quadA = (x0 - x1) * (x0 - x1)
			+ (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width, height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool endInsideStart = false;
			if (r0 > r1)
				if ((int) System.Math.Sqrt((x0 - x1) * (x0 - x1) +
					(y0 - y1) * (y0 - y1)) < r0 - r1)
					endInsideStart = true;
			// Stays null unless the surface is one of the two known kinds, which skips all drawing
			// below.
			Array bitmap = null;
			int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;
			var intSurface = surface as PdfIntRenderingSurface;
			if (null != intSurface) {
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else {
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (null != byteSurface) {
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if (null != bitmap) {
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[4 * activeNode];
				byte[] rgb = new byte[3];
				for (int i = 0; i < activeNode; ++i) {
					input[0] = (t1 - t0) * i / 256.0 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int y = 0; y < height; ++y)
					for (int x = 0;x < width; ++x) {
						double px = x, py = y;
						inverse.TransformPoint(ref px, ref py);
						double quadB = -2 * ((px - x0) * (x1 - x0) + (py -
							y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadC = (px - x0) * (px - x0) + (py -
							y0) * (py - y0) - r0 * r0;
						double t;
						if (quadA == 0)
							t = -quadC / quadB;
						else {
							double discriminant = quadB * quadB - 4 * quadA * quadC;
							if (discriminant < 0)
								continue;
							double root = System.Math.Sqrt(discriminant);
							double tLow, tHigh;
							if (quadA > 0) {
								tLow = (-quadB - root) / (2 * quadA);
								tHigh = (-quadB + root) / (2 * quadA);
							}
							else {
								tHigh = (-quadB - root) / (2 * quadA);
								tLow = (-quadB + root) / (2 * quadA);
							}
							if (endInsideStart) {
								if (tLow >= 0 || shading.Extend[0])
									t = tLow;
								else
									t = tHigh;
							}
							else {
								if (tHigh <= 1 || shading.Extend[1])
									t = tHigh;
								else
									t = tLow;
							}
							if (r0 + t * (r1 - r0) < 0)
								continue;
						}
						var index = (int)(t * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;
							index = 0;
						}
						if (index >= activeNode)
						{
							if (!shading.Extend[1])
								continue;
							index = 255;
						}
						System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width +
							x) * 4, 4);
					}
			}
		}
		/// <summary>
		/// Flat-surface triangle mesh. Vertex decoding and edge reuse follow the strip overloads,
		/// and each triangle goes to the flat FillTriangle.
		/// </summary>
		internal static void SearchReference(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOptions)
		{
			SolutionEventArgs reader = new SolutionEventArgs();
			if (!reader.IncreasePartition(shading))
				return;
			DeploymentList[] triangle = {
				new DeploymentList(),
				new DeploymentList(),
				new DeploymentList()
			};
			while (!reader.InsertTemplate) {
				DeploymentList vertex = new DeploymentList();
				int flag = reader.DetachToolbox(vertex, matrix, conversionOptions);
				if (0 == flag) {
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
						flag = reader.DetachToolbox(triangle[i], matrix, conversionOptions);
				}
				else {
					if (1 == flag)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}
		/// <summary>
		/// Flat-surface lattice mesh, with the same two-row swap and cell splitting as the strip
		/// overloads.
		/// </summary>
		internal static void QuoteAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOptions) {
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			SolutionEventArgs reader = new SolutionEventArgs();
			if (!reader.IncreasePartition(shading))
				return;
			var vertices = new DeploymentList[2 * verticesPerRow];
			var current = 0;
			for (var i = 0; i < vertices.Length; ++i)
				vertices[i] = new DeploymentList();
			if (!reader.ExtractDeployment(vertices, 0, verticesPerRow, matrix, conversionOptions))
				return;
			for (;;current = 1 - current)
			{
				int currentRow = current * verticesPerRow, nextRow = (1 - current) * verticesPerRow;
				if (!reader.ExtractDeployment(vertices, nextRow, verticesPerRow, matrix, conversionOptions))
					return;
				DeploymentList[] triangle = new DeploymentList[3];
				for (int i = 1;i < verticesPerRow;
				++i) {
					triangle[0] = vertices[currentRow + i];
					triangle[1] = vertices[nextRow + i - 1];
					triangle[2] = vertices[currentRow + i - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRow + i];
					FillTriangle(surface, alpha, triangle);
				}
			}
		}

		/// <summary>
		/// Flat-surface scanline fill. The surface type picks the buffer and channel order before
		/// any row is drawn; the interpolation matches the strip overloads.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, DeploymentList[] triangle) {
			double yMin = triangle[0].sessionEnabled, yMax = triangle[0].sessionEnabled;
			for (int i = 1; i < 3; i++) {
				if (yMin > triangle[i].sessionEnabled)
					yMin = triangle[i].sessionEnabled;
				if (yMax < triangle[i].sessionEnabled)
					yMax = triangle[i].sessionEnabled;
			}
			if (yMin == yMax)
				return;
			var firstRow = (int)System.Math.Floor(yMin);
			var lastRow = (int)System.Math.Ceiling(yMax);
			if (firstRow < 0)
				firstRow = 0;
			int width = surface.Width, height = surface.Height;
			byte[] pixel = {0, 0, 0, (byte)alpha};
			double[] edgeX = new double[3], edgeRed = new double[3], edgeGreen = new double[3], edgeBlue = new double[3];
			Array bitmap = null;
			int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;
			var intSurface = surface as PdfIntRenderingSurface;
			if (null != intSurface) {
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else {
				var byteSurface = surface as PdfByteRenderingSurface;
				if (null != byteSurface) {
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			// Alpha goes to the index chosen above, which is 3 for both surface kinds.
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
				lastRow = height - 1;
			for (int y = firstRow;y <= lastRow; ++y) {
				int count = 0;
				for (int i = 0;i < 3; i++) {
					DeploymentList start = triangle[i], end = triangle[(i + 1) % 3];
					if (IntersectEdge(y, start.activeNode, start.sessionEnabled, end.activeNode,
						end.sessionEnabled, ref edgeX[count])) {
						edgeRed[count] = start.syncObjectID + (end.syncObjectID - start.syncObjectID)
						* (y - start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						edgeGreen[count] = start.currentWrapper + (end.currentWrapper - start.currentWrapper)
						* (y - start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						edgeBlue[count] = start.firstTimer + (end.firstTimer - start.firstTimer) * (y -
							start.sessionEnabled) / (end.sessionEnabled - start.sessionEnabled);
						count++;
					}
				}
				if (2 != count)
					continue;
				int left, right, leftEdge, rightEdge;
				if (edgeX[0] < edgeX[1]) {
					left = (int)System.Math.Floor(edgeX[0]);
					right = (int)System.Math.Ceiling(edgeX[1]);
					leftEdge = 0;
					rightEdge = 1;
				}
				else {
					left = (int)System.Math.Floor(edgeX[1]);
					right = (int)System.Math.Ceiling(edgeX[0]);
					leftEdge = 1;
					rightEdge = 0;
				}
				var startX = left;
				var endX = right;
				if (startX < 0)
					startX = 0;
				if (endX > width)
					endX = width;
				double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left), greenStep = (edgeGreen[rightEdge]
				- edgeGreen[leftEdge]) / (right - left), blueStep = (edgeBlue[rightEdge] -
				edgeBlue[leftEdge]) / (right - left);
				double red = edgeRed[leftEdge] + (startX - left) * redStep, green = edgeGreen[leftEdge]
					+ (startX - left) * greenStep, blue = edgeBlue[leftEdge] + (startX - left) * blueStep;
				for (int x = startX;x < endX; ++x) {
					red += redStep;
					green += greenStep;
					blue += blueStep;
					pixel[redIndex] = (byte)(red * 255 + 0.5);
					pixel[greenIndex] = (byte)(green * 255 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255 + 0.5);
					// (y * width + x) * 4 is the byte offset of pixel (x, y) in either buffer
					// kind.
					System.Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) *
						4, 4);
				}
			}
		}
#endregion
	}
}
