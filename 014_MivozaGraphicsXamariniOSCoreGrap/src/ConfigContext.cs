/*
 * Rasterizes shadings into pixel bitmaps in three ways. One kind of shading is evaluated at every
 * pixel as a function of a 2-D point. Axial and radial gradients look up a 256-entry color table
 * built once per call. Two triangle-mesh forms are filled one triangle at a time, with colors
 * blended across each triangle. The gradient methods invert the given matrix so each pixel can be
 * mapped back into shading space, and pixels outside the shading are left as they were. Every
 * drawing method has three overloads that differ only in the target: a strip surface of int rows,
 * one of byte rows, and a surface with one flat array of either kind. The mesh methods pull
 * vertices from a TeltanexType reader attached to the shading and pass each triangle to
 * FillTriangle, which gets its edge crossings from IntersectScanLine.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	/// <summary>
	/// Has only static members, so no state survives between calls; each call builds its own table
	/// and vertex buffers and changes only the surface bitmap passed in. nameInstance sets the
	/// color table length, but the 1024-byte tables and the literals 256.0 and 255 in the gradient
	/// methods assume it is 256, so these must all change together.
	/// </summary>
	internal class ConfigContext
	{
		/***** Maximal number of intermediate colors for shadings of type 2 and type 3. *****/
		internal const int nameInstance = 256;

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's own space. It
		/// inverts the render matrix, inverts the shading's Matrix entry, and combines the two with
		/// Multiply's second argument set to true. The function-based overloads pass every pixel
		/// through the result before testing it against Domain.
		/// </summary>
		private static PdfMatrix ComputePixelToDomainMatrix(GraphicShading shading, PdfMatrix renderMatrix)
		{
			// Kept when the dictionary has no Matrix entry, or when that entry is not an array.
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			// Invert is called for its effect on the instance, so it runs on a new matrix built
			// from renderMatrix rather than on the parameter.
			PdfMatrix result = new PdfMatrix(renderMatrix);
			result.Invert();
			PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
			inverseShading.Invert();
			result.Multiply(inverseShading, true);
			return result;
		}

		/// <summary>
		/// Finds where the horizontal line at row y crosses the edge (x1,y1)-(x2,y2). Horizontal
		/// edges return false, so a flat edge never adds a crossing. The lower end row counts as a
		/// hit and the upper one does not, so a middle vertex on the scan line is hit only once.
		/// </summary>
		private static bool IntersectScanLine(int y, double x1, double y1, double x2, double y2, ref double x)
		{
			// Besides keeping flat edges out, this test stops the division below from dividing by
			// zero.
			if (y1 == y2)
				return false;
			if (y1 < y2)
			{
				// Rising edge: the rows hit are y1 <= y < y2, so y1 = 2.5 and y2 = 6 give rows 3,
				// 4 and 5.
				if ((y < y1) || (y >= y2))
					return false;
			}
			else
			{
				// Falling edge: the same half-open range with the ends swapped, so the result does
				// not depend on which vertex is listed first.
				if ((y < y2) || (y >= y1))
					return false;
			}
			// Linear interpolation along the edge: for edge (0,0)-(10,20) and row 5, x = 0 + 10 ×
			// 5 / 20 = 2.5. The result goes out through ref so the caller can store it straight
			// into its crossing array.
			x = x1 + ((x2 - x1) * (y - y1) / (y2 - y1));
			return true;
		}

		/// <summary>
		/// Paints a shading whose color is a function of a point. Each pixel is taken into shading
		/// space, dropped if it lies outside the Domain rectangle, and otherwise colored by
		/// evaluating the shading there. There is no lookup table, so CalculateColor and
		/// ConvertToRgb run once for every covered pixel.
		/// </summary>
		internal static void NavigateFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix pixelMatrix = ComputePixelToDomainMatrix(shading, matrix);
			if (pixelMatrix == null)
				return;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			// Type 1 needs all four Domain bounds [xmin xmax ymin ymax]. A missing Domain is
			// [0 1 0 1]; a shorter array paints nothing.
			if (domain.Length < 4)
				return;

			// Domain is read as xmin, xmax, ymin, ymax, and the range test below includes both
			// ends.
			double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1), yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber(3);
			int width = surface.Width, height = surface.Height;
			// point is reused for every pixel, and color is replaced by each CalculateColor call.
			double[] point = new double[2], color;
			// Slot 3 holds alpha and is never reset in the loop; ConvertToRgb is given offset 0
			// and fills the color bytes from there.
			byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };
			// Jagged bitmap with one int array per row, indexed bitmap[row][col].
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					// The pixel's integer corner (col, row) is mapped, not its center, so pixel
					// (0,0) samples wherever device point (0,0) lands in shading space.
					double px = col, py = row;
					pixelMatrix.TransformPoint(ref px, ref py);
					// Pixels outside the Domain keep whatever the bitmap already held; nothing is
					// cleared.
					if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax))
						continue;
					point[0] = px; point[1] = py;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
					// Packs ARGB into one int: alpha 255, red 16, green 32, blue 48 gives
					// 0xFF102030. With alpha 128 or more the shift makes the int negative, but it
					// still carries the same bits.
					bitmap[row][col] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
				}
			}
		}

		/// <summary>
		/// Same sampling as the int strip overload; only the way the pixel is written differs.
		/// </summary>
		internal static void NavigateFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix pixelMatrix = ComputePixelToDomainMatrix(shading, matrix);
			if (pixelMatrix == null)
				return;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;

			double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1), yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber(3);
			int width = surface.Width, height = surface.Height;
			double[] point = new double[2], color;
			byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };
			// Byte rows hold four bytes per pixel, so column col starts at byte col × 4.
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double px = col, py = row;
					pixelMatrix.TransformPoint(ref px, ref py);
					if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax))
						continue;
					point[0] = px; point[1] = py;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
					// Copies all four rgba bytes: red, green and blue go first, then the alpha
					// held in slot 3.
					Buffer.BlockCopy(rgba, 0, bitmap[row], col * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws an axial gradient along the line from (p0x, p0y) to (p1x, p1y). Colors are sampled
		/// once into a 256-entry table, then each pixel is projected onto that line and the
		/// projection picks a table entry. Pixels before the start or past the end are left alone
		/// unless Extend carries the end color on.
		/// </summary>
		internal static void RebuildImage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Two end points need four numbers; with fewer numbers, or no array, nothing is drawn.
			if ((coords == null) || (coords.Length < 4))
				return;

			double p0x = coords.GetElementAsNumber(0), p0y = coords.GetElementAsNumber(1), p1x = coords.GetElementAsNumber(2), p1y = coords.GetElementAsNumber(3);
			// Parameter range used when Domain is missing or has fewer than two elements.
			double domain0 = 0, domain1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			int w = surface.Width, h = surface.Height;
			// den is the squared length of the axis, the divisor that turns a dot product into the
			// fraction s along it; with P0 = (0,0) and P1 = (100,0), den = 10000.
			double p1x_p0x = p1x - p0x, p1y_p0y = p1y - p0y, den = p1x_p0x * p1x_p0x + p1y_p0y * p1y_p0y;
			PdfMatrix mtx = new PdfMatrix(matrix);
			// Inverted so pixels can be mapped back into the space in which Coords are given.
			mtx.Invert();
			int[][] bitmap = surface.Bitmap;

			// With these byte positions, a four-byte table entry copied into an int on a
			// little-endian machine reads as alpha<<24 | red<<16 | green<<8 | blue. This is the
			// same packing the int NavigateFile overload builds with shifts.
			int aplhaInd = 3, redInd = 2, greenInd = 1, blueInd = 0;
			double[] t = new double[1];
			double[] c1;
			// nameInstance entries of four bytes each: 256 × 4 = 1024.
			byte[] map = new byte[1024];
			byte[] c2 = new byte[3];

			// Entry k holds the color at t = domain0 + (domain1 - domain0) × k / 256. With Domain
			// [0 1], entry 0 is t = 0, entry 128 is t = 0.5 and entry 255 is t ≈ 0.996, so t =
			// domain1 itself is never sampled.
			for (int t1 = 0; t1 < ConfigContext.nameInstance; t1++)
			{
				t[0] = (domain1 - domain0) * t1 / 256.0 + domain0;
				c1 = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(c1, 0, c2, 0, renderingIntent);

				map[4 * t1 + aplhaInd] = (byte)alpha;
				map[4 * t1 + redInd] = c2[0];
				map[4 * t1 + greenInd] = c2[1];
				map[4 * t1 + blueInd] = c2[2];
			}

			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					double tx = x, ty = y;
					mtx.TransformPoint(ref tx, ref ty);

					// Takes the projection fraction s times 255 and truncates toward zero. For
					// pixel (50, 7) on the axis above, s = 50 × 100 / 10000 = 0.5 and tind = 127.
					// Because the cast truncates, any s between -1/255 and 0 still gives 0 and
					// counts as inside.
					int tind = (int)(((tx - p0x) * p1x_p0x + (ty - p0y) * p1y_p0y) / den * 255);

					// Before the start point: the pixel is dropped unless Extend[0] is set, which
					// gives it the first table color.
					if (tind < 0)
					{
						if (!shading.Extend[0])
							continue;
						tind = 0;
					}
					else if (tind >= ConfigContext.nameInstance)
					{
						// Past the end: tind reaches 256 only for s of at least 256/255, so s
						// slightly above 1 still maps to entry 255. Extend[1] clamps to the last
						// entry; otherwise the pixel is skipped.
						if (!shading.Extend[1])
							continue;
						tind = 255;
					}
					// Copies one four-byte table entry into the int row; BlockCopy offsets count
					// bytes, so x × 4 lands on element x.
					Buffer.BlockCopy(map, tind * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same axial gradient as the int strip overload, with the table laid out to suit byte
		/// rows.
		/// </summary>
		internal static void RebuildImage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((coords == null) || (coords.Length < 4))
				return;

			double p0x = coords.GetElementAsNumber(0), p0y = coords.GetElementAsNumber(1), p1x = coords.GetElementAsNumber(2), p1y = coords.GetElementAsNumber(3);
			double domain0 = 0, domain1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			int w = surface.Width, h = surface.Height;
			double p1x_p0x = p1x - p0x, p1y_p0y = p1y - p0y, den = p1x_p0x * p1x_p0x + p1y_p0y * p1y_p0y;
			PdfMatrix mtx = new PdfMatrix(matrix);
			mtx.Invert();
			// Red comes first for byte rows, matching the RGBA order the byte NavigateFile
			// overload writes.
			int redInd = 0, greenInd = 1, blueInd = 2, aplhaInd = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] t = new double[1];
			double[] c1;
			byte[] map = new byte[1024];
			byte[] c2 = new byte[3];

			for (int t1 = 0; t1 < ConfigContext.nameInstance; t1++)
			{
				t[0] = (domain1 - domain0) * t1 / 256.0 + domain0;
				c1 = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(c1, 0, c2, 0, renderingIntent);

				map[4 * t1 + aplhaInd] = (byte)alpha;
				map[4 * t1 + redInd] = c2[0];
				map[4 * t1 + greenInd] = c2[1];
				map[4 * t1 + blueInd] = c2[2];
			}

			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					double tx = x, ty = y;
					mtx.TransformPoint(ref tx, ref ty);

					int tind = (int)(((tx - p0x) * p1x_p0x + (ty - p0y) * p1y_p0y) / den * 255);

					if (tind < 0)
					{
						if (!shading.Extend[0])
							continue;
						tind = 0;
					}
					else if (tind >= ConfigContext.nameInstance)
					{
						if (!shading.Extend[1])
							continue;
						tind = 255;
					}
					// Here x × 4 is the byte offset of pixel x in its row of four-byte pixels.
					Buffer.BlockCopy(map, tind * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a radial gradient between the circle (center0, radius0) and the circle (center1,
		/// radius1). For each pixel it solves for the parameter s of the interpolated circle that
		/// passes through the pixel. It then looks up the color for s in a 256-entry table built as
		/// for the axial gradient.
		/// </summary>
		internal static void FindMemory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Six numbers: x, y and radius of the start circle, then the same for the end circle.
			if ((coords == null) || (coords.Length < 6))
				return;

			double center0X, center0Y, center1X, center1Y, radius0, radius1;
			center0X = coords.GetElementAsNumber(0);
			center0Y = coords.GetElementAsNumber(1);
			radius0 = coords.GetElementAsNumber(2);
			center1X = coords.GetElementAsNumber(3);
			center1Y = coords.GetElementAsNumber(4);
			radius1 = coords.GetElementAsNumber(5);
			double domain0 = 0, domain1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			// p is the s² coefficient, |C1 - C0|² - (r1 - r0)², of |P - C(s)|² = r(s)², where C(s)
			// and r(s) move linearly from the start circle (s = 0) to the end circle (s = 1). It
			// is the same for every pixel. Concentric circles give a negative p: equal centers
			// with r0 = 0 and r1 = 100 give p = -10000.
			double p = (center0X - center1X) * (center0X - center1X) + (center0Y - center1Y) * (center0Y - center1Y) - (radius0 - radius1) * (radius0 - radius1);

			int w = surface.Width, h = surface.Height;
			PdfMatrix mtx = new PdfMatrix(matrix);
			mtx.Invert();
			bool isRadausIncReverce = false;

			// isRadausIncReverce is set when the start circle is larger and contains the end
			// circle. The center distance is truncated to int first, so r0 = 10, r1 = 3.5 and
			// distance 6.8 test 6 < 6.5 and come out true.
			if (radius0 > radius1)
				if ((int)(Math.Sqrt((center0X - center1X) * (center0X - center1X) + (center0Y - center1Y) * (center0Y - center1Y))) < radius0 - radius1)
					isRadausIncReverce = true;

			// Same table layout as the axial int overload.
			int alphaInd = 3, redInd = 2, greenInd = 1, blueInd = 0;
			int[][] bitmap = surface.Bitmap;
			double[] t = new double[1];
			double[] c1;
			byte[] map = new byte[1024];
			byte[] c2 = new byte[3];

			for (int t1 = 0; t1 < ConfigContext.nameInstance; t1++)
			{
				t[0] = (domain1 - domain0) * t1 / 256.0 + domain0;
				c1 = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(c1, 0, c2, 0, renderingIntent);

				map[4 * t1 + alphaInd] = (byte)alpha;
				map[4 * t1 + redInd] = c2[0];
				map[4 * t1 + greenInd] = c2[1];
				map[4 * t1 + blueInd] = c2[2];
			}

			for (int py = 0; py < h; py++)
			{
				for (int px = 0; px < w; px++)
				{
					double x = px, y = py;
					mtx.TransformPoint(ref x, ref y);

					// minusHalfB holds the linear coefficient b of p·s² + b·s + c = 0, equal to
					// -2((P - C0)·(C1 - C0) + r0(r1 - r0)), and the formulas below use it as b.
					double minusHalfB = -2 * ((x - center0X) * (center1X - center0X) + (y - center0Y) * (center1Y - center0Y) + radius0 * (radius1 - radius0));
					// c is |P - C0|² - r0², the constant term, which is zero when the pixel lies
					// on the start circle.
					double c = (x - center0X) * (x - center0X) + (y - center0Y) * (y - center0Y) - radius0 * radius0;
					double s;

					// With p = 0 the equation is linear, b·s + c = 0, so s = -c / b, and no
					// discriminant test applies.
					if (p == 0)
						s = -c / minusHalfB;
					else
					{
						// A negative discriminant means no circle in the family passes through the
						// pixel, so it stays unpainted.
						double discriminant = minusHalfB * minusHalfB - 4 * p * c;
						if (discriminant < 0)
							continue;
						double discriminantSqrt = Math.Sqrt(discriminant);
						double s1, s2;

						// Orders the roots so that s1 is the smaller and s2 the larger, because
						// dividing by a negative 2p flips which sign gives the bigger value. For
						// centers (0,0), r0 = 0, r1 = 100 and pixel (50,0): b = 0, c = 2500,
						// discriminant = 1e8, root 10000, so s2 = 0.5 and s1 = -0.5.
						if (p > 0)
						{
							s1 = (-minusHalfB - discriminantSqrt) / (2 * p);
							s2 = (-minusHalfB + discriminantSqrt) / (2 * p);
						}
						else
						{
							s2 = (-minusHalfB - discriminantSqrt) / (2 * p);
							s1 = (-minusHalfB + discriminantSqrt) / (2 * p);
						}

						// When the start circle encloses the end circle, the smaller root is kept
						// if it is not before the start or Extend[0] allows it; otherwise the
						// larger root is taken.
						if (isRadausIncReverce)
						{
							if ((s1 >= 0) || shading.Extend[0])
								s = s1;
							else
								s = s2;
						}
						else
						{
							// In the usual case the larger root wins where two circles pass
							// through the pixel, unless it lies past the end without Extend[1];
							// then the smaller root is used. In the example, s2 = 0.5 ≤ 1 is
							// chosen.
							if ((s2 <= 1) || shading.Extend[1])
								s = s2;
							else
								s = s1;
						}

						// Rejects an s whose interpolated radius is negative; for s = 0.5 above,
						// the radius is 0 + 0.5 × 100 = 50, so the pixel is kept.
						if (radius0 + s * (radius1 - radius0) < 0)
							continue;
					}

					// Quantizes as the axial gradient does: s = 0.5 gives tind 127. The two range
					// tests are separate ifs, but clamping sets 0 or 255, so at most one of them
					// changes tind.
					int tind = (int)(s * 255);
					if (tind < 0)
					{
						if (!shading.Extend[0])
							continue;
						tind = 0;
					}
					if (tind >= ConfigContext.nameInstance)
					{
						if (!shading.Extend[1])
							continue;
						tind = 255;
					}
					// One four-byte entry goes into the int row at element px.
					Buffer.BlockCopy(map, tind * 4, bitmap[py], px * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial gradient onto byte rows; the math and root choice are those of the int strip
		/// overload, and only the table byte order differs.
		/// </summary>
		internal static void FindMemory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((coords == null) || (coords.Length < 6))
				return;

			double center0X, center0Y, center1X, center1Y, radius0, radius1;
			center0X = coords.GetElementAsNumber(0);
			center0Y = coords.GetElementAsNumber(1);
			radius0 = coords.GetElementAsNumber(2);
			center1X = coords.GetElementAsNumber(3);
			center1Y = coords.GetElementAsNumber(4);
			radius1 = coords.GetElementAsNumber(5);
			double domain0 = 0, domain1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			double p = (center0X - center1X) * (center0X - center1X) + (center0Y - center1Y) * (center0Y - center1Y) - (radius0 - radius1) * (radius0 - radius1);

			int w = surface.Width, h = surface.Height;
			PdfMatrix mtx = new PdfMatrix(matrix);
			mtx.Invert();
			bool isRadausIncReverce = false;

			if (radius0 > radius1)
				if ((int)Math.Sqrt((center0X - center1X) * (center0X - center1X) + (center0Y - center1Y) * (center0Y - center1Y)) < radius0 - radius1)
					isRadausIncReverce = true;
			int redInd = 0, greenInd = 1, blueInd = 2, aplhaInd = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] t = new double[1];
			double[] c1;
			byte[] map = new byte[1024];
			byte[] c2 = new byte[3];

			for (int t1 = 0; t1 < ConfigContext.nameInstance; t1++)
			{
				t[0] = (domain1 - domain0) * t1 / 256.0 + domain0;
				c1 = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(c1, 0, c2, 0, renderingIntent);

				map[4 * t1 + aplhaInd] = (byte)alpha;
				map[4 * t1 + redInd] = c2[0];
				map[4 * t1 + greenInd] = c2[1];
				map[4 * t1 + blueInd] = c2[2];
			}

			for (int py = 0; py < h; py++)
			{
				for (int px = 0; px < w; px++)
				{
					double x = px, y = py;
					mtx.TransformPoint(ref x, ref y);

					double minusHalfB = -2 * ((x - center0X) * (center1X - center0X) + (y - center0Y) * (center1Y - center0Y) + radius0 * (radius1 - radius0));
					double c = (x - center0X) * (x - center0X) + (y - center0Y) * (y - center0Y) - radius0 * radius0;
					double s;

					if (p == 0)
						s = -c / minusHalfB;
					else
					{
						double discriminant = minusHalfB * minusHalfB - 4 * p * c;
						if (discriminant < 0)
							continue;
						double discriminantSqrt = Math.Sqrt(discriminant);
						double s1, s2;

						if (p > 0)
						{
							s1 = (-minusHalfB - discriminantSqrt) / (2 * p);
							s2 = (-minusHalfB + discriminantSqrt) / (2 * p);
						}
						else
						{
							s2 = (-minusHalfB - discriminantSqrt) / (2 * p);
							s1 = (-minusHalfB + discriminantSqrt) / (2 * p);
						}

						if (isRadausIncReverce)
						{
							if ((s1 >= 0) || shading.Extend[0])
								s = s1;
							else
								s = s2;
						}
						else
						{
							if ((s2 <= 1) || shading.Extend[1])
								s = s2;
							else
								s = s1;
						}

						if (radius0 + s * (radius1 - radius0) < 0)
							continue;
					}

					int tind = (int)(s * 255);
					if (tind < 0)
					{
						if (!shading.Extend[0])
							continue;
						tind = 0;
					}
					if (tind >= ConfigContext.nameInstance)
					{
						if (!shading.Extend[1])
							continue;
						tind = 255;
					}
					Buffer.BlockCopy(map, tind * 4, bitmap[py], px * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a mesh whose triangles arrive one vertex at a time from a TeltanexType reader,
		/// each vertex with a flag saying how it joins the previous triangle. The loop runs until
		/// the reader's DisableClient is true, and each pass fills one triangle.
		/// </summary>
		internal static void ReplaceProcess(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			TeltanexType reader = new TeltanexType();
			// If AttachLine fails, nothing is drawn.
			if (!reader.AttachLine(shading))
				return;

			// Three distinct placeholder vertices, so the first nonzero flags have objects to
			// shift.
			OptionsTree[] triangle = { new OptionsTree(), new OptionsTree(), new OptionsTree() };

			while (!reader.DisableClient)
			{
				OptionsTree vertex = new OptionsTree();
				// The reader fills vertex in place and returns its flag. FillTriangle applies no
				// transform or color conversion, so what the reader writes is used directly as
				// pixel position and color.
				int flag = reader.OpenQueue(vertex, matrix, renderingIntent);
				// Flag 0 starts a fresh triangle: this vertex plus the next two, which are read
				// into the existing objects in slots 1 and 2.
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
						reader.OpenQueue(triangle[index], matrix, renderingIntent);
				}
				else
				{
					// Flag 1 keeps the last two vertices and adds the new one; any other nonzero
					// flag keeps slot 0 and the last vertex. For slots A B C and new vertex D,
					// flag 1 gives B C D and flag 2 gives A C D.
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					// After every step the three slots refer to different objects, so the in-place
					// reads after a later flag 0 change only the two vertices they target.
					triangle[2] = vertex;
				}
				// Drawn at once; a triangle is not kept after the next vertex arrives.
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Same mesh walk as the int strip overload, drawing onto byte rows.
		/// </summary>
		internal static void ReplaceProcess(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			TeltanexType reader = new TeltanexType();
			if (!reader.AttachLine(shading))
				return;

			OptionsTree[] triangle = { new OptionsTree(), new OptionsTree(), new OptionsTree() };

			while (!reader.DisableClient)
			{
				OptionsTree vertex = new OptionsTree();
				int flag = reader.OpenQueue(vertex, matrix, renderingIntent);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
						reader.OpenQueue(triangle[index], matrix, renderingIntent);
				}
				else
				{
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Reads the first lattice row into a buffer of two rows, growing it by doubling from at
		/// most 64 entries; the caller reads each next row into the other half. This avoids
		/// allocating a huge array up front from an untrusted VerticesPerRow value before the
		/// stream proves it holds that many vertices. Returns null when the stream runs short.
		/// </summary>
		private static OptionsTree[] ReadLatticeRows(TeltanexType reader, int verticesPerRow, PdfMatrix matrix, int renderingIntent)
		{
			// Room for two rows; the callers require verticesPerRow ≤ int.MaxValue / 2, so this
			// product cannot overflow.
			int total = verticesPerRow * 2;
			OptionsTree[] vertices = new OptionsTree[Math.Min(total, 64)];
			int filled = 0;
			while (true)
			{
				// New slots get fresh objects so BatchBuildFile can fill them and so the second
				// half exists for the caller's next row.
				for (int index = filled; index < vertices.Length; index++)
					vertices[index] = new OptionsTree();
				// Only the first row is read; once filled reaches verticesPerRow, the remaining
				// slots just get fresh objects. For verticesPerRow = 100: read 64 into 64 slots,
				// grow to 128, read 36 more, grow to 200, add objects only, return.
				if (filled < verticesPerRow && !reader.BatchBuildFile(vertices, filled, Math.Min(vertices.Length, verticesPerRow) - filled, matrix, renderingIntent))
					return null;
				filled = vertices.Length;
				if (filled == total)
					return vertices;
				// Doubling is done in long and capped at total, so the last step lands exactly on
				// total and ends the loop.
				Array.Resize(ref vertices, (int)Math.Min(total, (long)filled * 2));
			}
		}

		/// <summary>
		/// Draws a lattice mesh. Rows of verticesPerRow vertices come from the reader one row at a
		/// time, and each pair of neighbouring rows is cut into two triangles per column gap. Only
		/// two rows are held at once, in the two halves of one array, which swap roles after each
		/// row.
		/// </summary>
		internal static void DisableReference(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// A missing VerticesPerRow reads as 0 and is refused along with every value under 2,
			// since a row needs two vertices to form a gap. The upper bound keeps 2 ×
			// verticesPerRow within int.
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2))
				return;
			TeltanexType reader = new TeltanexType();
			if (!reader.AttachLine(shading))
				return;
			// Reads the first row into half 0; null means the stream ended inside that row, so
			// nothing is drawn.
			OptionsTree[] vertices = ReadLatticeRows(reader, verticesPerRow, matrix, renderingIntent);
			int currentRow, currentStart, nextStart;
			if (vertices == null)
				return;
			currentRow = 0;
			while (true)
			{
				// currentRow picks the half that holds the latest complete row, and the new row
				// goes into the other half. For verticesPerRow = 3, row 0 sits at 0..2 and the
				// next row at 3..5, then the halves swap.
				currentStart = currentRow * verticesPerRow;
				nextStart = (1 - currentRow) * verticesPerRow;
				// This is the loop's only exit: the first row the reader cannot fill ends drawing,
				// and that partial row is not drawn.
				if (!reader.BatchBuildFile(vertices, nextStart, verticesPerRow, matrix, renderingIntent))
					return;
				OptionsTree[] triangle = new OptionsTree[3];
				for (int col = 1; col < verticesPerRow; col++)
				{
					// Two triangles per gap between columns col-1 and col. With rows a0 a1 a2 over
					// b0 b1 b2, col = 1 draws (a1, b0, a0) and then (a1, b0, b1).
					triangle[0] = vertices[currentStart + col];
					triangle[1] = vertices[nextStart + col - 1];
					triangle[2] = vertices[currentStart + col - 1];
					FillTriangle(surface, alpha, triangle);
					// Only the third vertex changes for the second triangle, which shares the
					// diagonal a[col]–b[col-1] with the first.
					triangle[2] = vertices[nextStart + col];
					FillTriangle(surface, alpha, triangle);
				}
				// The row just read becomes the current one, and the old current half is
				// overwritten on the next pass.
				currentRow = 1 - currentRow;
			}
		}

		internal static void DisableReference(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2))
				return;
			TeltanexType reader = new TeltanexType();
			if (!reader.AttachLine(shading))
				return;
			OptionsTree[] vertices = ReadLatticeRows(reader, verticesPerRow, matrix, renderingIntent);
			int currentRow, currentStart, nextStart;
			if (vertices == null)
				return;
			currentRow = 0;
			while (true)
			{
				currentStart = currentRow * verticesPerRow;
				nextStart = (1 - currentRow) * verticesPerRow;
				if (!reader.BatchBuildFile(vertices, nextStart, verticesPerRow, matrix, renderingIntent))
					return;
				OptionsTree[] triangle = new OptionsTree[3];
				for (int col = 1; col < verticesPerRow; col++)
				{
					triangle[0] = vertices[currentStart + col];
					triangle[1] = vertices[nextStart + col - 1];
					triangle[2] = vertices[currentStart + col - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextStart + col];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Fills one triangle scan line by scan line, blending colors linearly. For each pixel row
		/// it finds where the edges cross and blends the vertex colors down the crossed edges, then
		/// across the row between the two crossings. Each vertex supplies x as nameInstance and y
		/// as queryInstance, and red, green and blue as childFont, colorEnabled and rootCaption on
		/// a 0 to 1 scale, since they are multiplied by 255.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, OptionsTree[] vertices)
		{
			double minY = vertices[0].queryInstance, maxY = vertices[0].queryInstance;
			int x1, x2, startInd, endInd, inf, sup;
			byte[] map;
			int count, tmp1, tmp2;
			double[] x = new double[3], reds = new double[3], greens = new double[3], blues = new double[3];
			double px, dc, dd, de;
			int redInd, greenInd, blueInd, aplhaInd;
			int[][] bitmap;

			for (int intervalInd = 1; intervalInd < 3; intervalInd++)
			{
				if (minY > vertices[intervalInd].queryInstance)
					minY = vertices[intervalInd].queryInstance;
				if (maxY < vertices[intervalInd].queryInstance)
					maxY = vertices[intervalInd].queryInstance;
			}
			// A triangle whose vertices share one y has no height and covers no row.
			if (minY == maxY)
				return;

			// Rows run from the floor of the lowest y to the ceiling of the highest; a row outside
			// every edge's half-open range just gets no crossings.
			inf = (int)Math.Floor(minY);
			sup = (int)Math.Ceiling(maxY);
			// Rows above the bitmap are skipped, and with sup clamped to h - 1 below, i always
			// indexes a real row.
			if (inf < 0)
				inf = 0;

			int w = surface.Width, h = surface.Height;
			map = new byte[4];
			// Same ARGB byte positions as the int gradient tables; alpha is set once for every
			// pixel of this triangle.
			redInd = 2;
			greenInd = 1;
			blueInd = 0; 
			aplhaInd = 3;
			bitmap = surface.Bitmap;
			map[aplhaInd] = (byte)alpha;

			if (sup >= h)
				sup = h - 1;

			for (int i = inf; i <= sup; i++)
			{
				// count collects this row's crossings, and the row is painted only when there are
				// exactly two.
				count = 0;
				// Processing of each shaded triangle.
				for (int intervalInd = 0; intervalInd < 3; intervalInd++)
				{
					// Edges are taken around the triangle as 0→1, 1→2, 2→0.
					OptionsTree c1 = vertices[intervalInd], c2 = vertices[(intervalInd + 1) % 3];
					// Registerin of the point of the scan line that intersects the shaded triangle.
					if (!ConfigContext.IntersectScanLine(i, c1.nameInstance, c1.queryInstance, c2.nameInstance, c2.queryInstance, ref x[count]))
						continue;
					// Calculation of the red color component for the intersection point.
					reds[count] = c1.childFont + (c2.childFont - c1.childFont) * (i - c1.queryInstance) / (c2.queryInstance - c1.queryInstance);
					// Calculation of the green color component for the intersection point.
					greens[count] = c1.colorEnabled + (c2.colorEnabled - c1.colorEnabled) * (i - c1.queryInstance) / (c2.queryInstance - c1.queryInstance);
					// Calculation of the blue color component for the intersection point.
					blues[count] = c1.rootCaption + (c2.rootCaption - c1.rootCaption) * (i - c1.queryInstance) / (c2.queryInstance - c1.queryInstance);
					// Each crossing's color uses the same fraction (i - y1)/(y2 - y1) as its x, so
					// the color belongs to that crossing point.
					count++;
				}

				// The scan line intersects two sides of the triangle and shuld be shaded.
				if (count == 2)
				{
					// Orders the two crossings left to right and remembers which color belongs to
					// which end.
					if (x[0] < x[1])
					{
						// Widens the span outward to whole pixels: crossings 2.3 and 7.6 give x1 =
						// 2 and x2 = 8.
						x1 = (int)Math.Floor(x[0]);
						x2 = (int)Math.Ceiling(x[1]);
						startInd = 0;
						endInd = 1;
					}
					else
					{
						x1 = (int)Math.Floor(x[1]);
						x2 = (int)Math.Ceiling(x[0]);
						startInd = 1;
						endInd = 0;
					}
					tmp1 = x1;
					tmp2 = x2;
					// Clipping to the row [0, w) changes only the loop bounds; x1 and x2 stay
					// unclipped so the color steps keep the full span's slope.
					if (tmp1 < 0)
						tmp1 = 0;
					if (tmp2 > w)
						tmp2 = w;
					// Per-pixel color step over the unclipped span width. When x1 equals x2 the
					// step is not finite, but then the paint loop below does not run.
					dc = (reds[endInd] - reds[startInd]) / (x2 - x1);
					dd = (greens[endInd] - greens[startInd]) / (x2 - x1);
					de = (blues[endInd] - blues[startInd]) / (x2 - x1);
					// Moves the start color on by the columns cut off at the left: with x1 = -3
					// and tmp1 = 0, three steps are added.
					px = reds[startInd] + (tmp1 - x1) * dc;
					var py = greens[startInd] + (tmp1 - x1) * dd;
					var pz = blues[startInd] + (tmp1 - x1) * de;

					// Shading of the part of the scan line between before mentioned intersection points.
					for (int l = tmp1; l < tmp2; l++)
					{
						// Each step is taken before the write, so pixel l gets the start color
						// plus (l - x1 + 1) steps. With red going from 0 to 0.6 over x1 = 2, x2 =
						// 8, dc = 0.1, and pixel 2 gets 0.1 × 255 + 0.5, which becomes 26.
						px += dc;
						py += dd;
						pz += de;
						// Adding 0.5 before the byte cast rounds nonnegative values to the nearest
						// integer, since the cast drops the fraction.
						map[redInd] = (byte)(px * 255 + .5);
						map[greenInd] = (byte)(py * 255 + .5);
						map[blueInd] = (byte)(pz * 255 + .5);
						// Element l of int row i, at byte offset l × 4.
						Buffer.BlockCopy(map, 0, bitmap[i], l * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same scan-line fill as the int version, with RGBA byte order for byte rows.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, OptionsTree[] vertices)
		{
			double minY = vertices[0].queryInstance, maxY = vertices[0].queryInstance;
			int x1, x2, startInd, endInd, inf, sup;
			byte[] map = new byte[4];
			int count, tmp1, tmp2;
			double[] x = new double[3], reds = new double[3], greens = new double[3], blues = new double[3];
			double px, dc, dd, de;

			for (int intervalInd = 1; intervalInd < 3; intervalInd++)
			{
				if (minY > vertices[intervalInd].queryInstance)
					minY = vertices[intervalInd].queryInstance;
				if (maxY < vertices[intervalInd].queryInstance)
					maxY = vertices[intervalInd].queryInstance;
			}
			if (minY == maxY)
				return;

			inf = (int)Math.Floor(minY);
			sup = (int)Math.Ceiling(maxY);
			if (inf < 0)
				inf = 0;

			int w = surface.Width, h = surface.Height;
			int redInd = 0, greenInd = 1, blueInd = 2, aplhaInd = 3;
			byte[][] bitmap = surface.Bitmap;
			map[aplhaInd] = (byte)alpha;

			if (sup >= h)
				sup = h - 1;

			for (int i = inf; i <= sup; i++)
			{
				count = 0;
				//обработка каждого из сторон затеняемого треугольника
				for (int intervalInd = 0; intervalInd < 3; intervalInd++)
				{
					OptionsTree c1 = vertices[intervalInd], c2 = vertices[(intervalInd + 1) % 3];
					//нахождение точки сканирующей линии, пересекающей треугольник
					if (!ConfigContext.IntersectScanLine(i, c1.nameInstance, c1.queryInstance, c2.nameInstance, c2.queryInstance, ref x[count]))
						continue;
					//вычисление компоненты красного цвета в точке нахождения пересечения сканирующей линии со стороной фигуры
					reds[count] = c1.childFont + (c2.childFont - c1.childFont) * (i - c1.queryInstance) / (c2.queryInstance - c1.queryInstance);
					//вычисление компоненты зеленого цвета в точке нахождения пересечения сканирующей линии со стороной фигуры
					greens[count] = c1.colorEnabled + (c2.colorEnabled - c1.colorEnabled) * (i - c1.queryInstance) / (c2.queryInstance - c1.queryInstance);
					//вычисление компоненты синего цвета в точке нахождения пересечения сканирующей линии со стороной фигуры
					blues[count] = c1.rootCaption + (c2.rootCaption - c1.rootCaption) * (i - c1.queryInstance) / (c2.queryInstance - c1.queryInstance);
					count++;
				}

				//сканирующая линия пересекает две стороны треугольника и его необходимо затенить
				if (count == 2)
				{
					if (x[0] < x[1])
					{
						x1 = (int)Math.Floor(x[0]);
						x2 = (int)Math.Ceiling(x[1]);
						startInd = 0;
						endInd = 1;
					}
					else
					{
						x1 = (int)Math.Floor(x[1]);
						x2 = (int)Math.Ceiling(x[0]);
						startInd = 1;
						endInd = 0;
					}
					tmp1 = x1;
					tmp2 = x2;
					if (tmp1 < 0)
						tmp1 = 0;
					if (tmp2 > w)
						tmp2 = w;
					dc = (reds[endInd] - reds[startInd]) / (x2 - x1);
					dd = (greens[endInd] - greens[startInd]) / (x2 - x1);
					de = (blues[endInd] - blues[startInd]) / (x2 - x1);
					px = reds[startInd] + (tmp1 - x1) * dc;
					var py = greens[startInd] + (tmp1 - x1) * dd;
					var pz = blues[startInd] + (tmp1 - x1) * de;

					//затенение участка сканирующей линии от точки ее пересечения с первой из двух сторон треугольника
					//до точки ее пересечения с другой стороной
					for (int l = tmp1; l < tmp2; l++)
					{
						px += dc;
						py += dd;
						pz += de;
						map[redInd] = (byte)(px * 255 + .5);
						map[greenInd] = (byte)(py * 255 + .5);
						map[blueInd] = (byte)(pz * 255 + .5);
						// Byte offset l × 4 is the first of pixel l's four bytes.
						Buffer.BlockCopy(map, 0, bitmap[i], l * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading onto a surface with a single row-major bitmap, so pixel (col,
		/// row) is at index row × width + col. A surface that is neither the int kind nor the byte
		/// kind is left untouched.
		/// </summary>
		internal static void NavigateFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix pixelMatrix = ComputePixelToDomainMatrix(shading, matrix);
			if (pixelMatrix == null)
				return;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;

			double xMin = domain.GetElementAsNumber(0), xMax = domain.GetElementAsNumber(1), yMin = domain.GetElementAsNumber(2), yMax = domain.GetElementAsNumber(3);
			int width = surface.Width, height = surface.Height;
			double[] point = new double[2], color;
			byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double px = col, py = row;
						pixelMatrix.TransformPoint(ref px, ref py);
						if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax))
							continue;
						point[0] = px; point[1] = py;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
						// Same ARGB packing as the strip overload; at width 10, pixel (3, 2) is
						// element 23.
						bitmap[row * width + col] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
				return;
			}

			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] bitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double px = col, py = row;
						pixelMatrix.TransformPoint(ref px, ref py);
						if ((px < xMin) || (px > xMax) || (py < yMin) || (py > yMax))
							continue;
						point[0] = px; point[1] = py;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
						// Byte offset of that pixel is (row × width + col) × 4, for example 92 for
						// pixel (3, 2) at width 10.
						Buffer.BlockCopy(rgba, 0, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial gradient onto a flat bitmap; the int or byte kind is decided once, and one loop
		/// then serves both.
		/// </summary>
		internal static void RebuildImage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((coords == null) || (coords.Length < 4))
				return;

			double p0x = coords.GetElementAsNumber(0), p0y = coords.GetElementAsNumber(1), p1x = coords.GetElementAsNumber(2), p1y = coords.GetElementAsNumber(3);
			double domain0 = 0, domain1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domain0 = domain.GetElementAsNumber(0);
				domain1 = domain.GetElementAsNumber(1);
			}

			int w = surface.Width, h = surface.Height;
			double p1x_p0x = p1x - p0x, p1y_p0y = p1y - p0y, den = p1x_p0x * p1x_p0x + p1y_p0y * p1y_p0y;
			PdfMatrix mtx = new PdfMatrix(matrix);
			mtx.Invert();

			// Typed as Array so one BlockCopy call can target either int[] or byte[].
			Array bitmap = null;
			int aplhaInd = 0, redInd = 0, greenInd = 0, blueInd = 0;

            var intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                aplhaInd = 3; redInd = 2; greenInd = 1; blueInd = 0;
            }
            else
            {
                var byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redInd = 0; greenInd = 1; blueInd = 2; aplhaInd = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

			// bitmap stays null for any other surface kind, and then nothing is drawn.
			if (bitmap != null)
			{
				double[] t = new double[1];
				double[] c1;
				var map = new byte[1024];
				var c2 = new byte[3];

				for (int t1 = 0; t1 < ConfigContext.nameInstance; t1++)
				{
					t[0] = (domain1 - domain0) * t1 / 256.0 + domain0;
					c1 = shading.CalculateColor(t);
					shading.ColorSpace.ConvertToRgb(c1, 0, c2, 0, renderingIntent);

					map[4 * t1 + aplhaInd] = (byte)alpha;
					map[4 * t1 + redInd] = c2[0];
					map[4 * t1 + greenInd] = c2[1];
					map[4 * t1 + blueInd] = c2[2];
				}

				for (int y = 0; y < h; y++)
				{
					for (int x = 0; x < w; x++)
					{
						double tx = x, ty = y;
						mtx.TransformPoint(ref tx, ref ty);

						int tind = (int)(((tx - p0x) * p1x_p0x + (ty - p0y) * p1y_p0y) / den * 255);

						if (tind < 0)
						{
							if (!shading.Extend[0])
								continue;
							tind = 0;
						}
						else if (tind >= ConfigContext.nameInstance)
						{
							if (!shading.Extend[1])
								continue;
							tind = 255;
						}
						// BlockCopy counts bytes in both kinds of array and a pixel is four bytes
						// in each, so (y × w + x) × 4 addresses pixel (x, y) in an int[] and a
						// byte[] alike.
						Buffer.BlockCopy(map, tind * 4, bitmap, (y * w + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial gradient onto a flat bitmap; the root solving and Extend handling match the strip
		/// overloads.
		/// </summary>
		internal static void FindMemory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((coords == null) || (coords.Length < 6))
				return;

			double center0X, center0Y, center1X, center1Y, radius0, radius1;
			center0X = coords.GetElementAsNumber(0);
			center0Y = coords.GetElementAsNumber(1);
			radius0 = coords.GetElementAsNumber(2);
			center1X = coords.GetElementAsNumber(3);
			center1Y = coords.GetElementAsNumber(4);
			radius1 = coords.GetElementAsNumber(5);
			double domain0 = 0, domain1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			// Static coefficient for the quadratic equation process.
			double p = (center0X - center1X) * (center0X - center1X) + (center0Y - center1Y) * (center0Y - center1Y) - (radius0 - radius1) * (radius0 - radius1);

			int w = surface.Width, h = surface.Height;
			PdfMatrix mtx = new PdfMatrix(matrix);
			mtx.Invert();
			bool isRadausIncReverce = false;

			//dealing with a special case of concentric circles with inner radius greater then the outter one
			if (radius0 > radius1)
				if ((int)Math.Sqrt((center0X - center1X) * (center0X - center1X) + (center0Y - center1Y) * (center0Y - center1Y)) < radius0 - radius1)
					isRadausIncReverce = true;

			// Same surface dispatch as the flat axial overload, with byte positions chosen per
			// kind.
			Array bitmap = null;
			int alphaInd = 0, redInd = 0, greenInd = 0, blueInd = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaInd = 3; redInd = 2; greenInd = 1; blueInd = 0;
			}
			else
			{
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
				{
					redInd = 0; greenInd = 1; blueInd = 2; alphaInd = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			if (bitmap != null)
			{
				double[] t = new double[1];
				double[] c1;
				var map = new byte[1024];
				var c2 = new byte[3];

				for (int t1 = 0; t1 < ConfigContext.nameInstance; t1++)
				{
					t[0] = (domain1 - domain0) * t1 / 256.0 + domain0;
					c1 = shading.CalculateColor(t);
					shading.ColorSpace.ConvertToRgb(c1, 0, c2, 0, renderingIntent);

					map[4 * t1 + alphaInd] = (byte)alpha;
					map[4 * t1 + redInd] = c2[0];
					map[4 * t1 + greenInd] = c2[1];
					map[4 * t1 + blueInd] = c2[2];
				}

				for (int py = 0; py < h; py++)
				{
					for (int px = 0; px < w; px++)
					{
						double x = px, y = py;
						mtx.TransformPoint(ref x, ref y);

						double minusHalfB = -2 * ((x - center0X) * (center1X - center0X) + (y - center0Y) * (center1Y - center0Y) + radius0 * (radius1 - radius0));
						double c = (x - center0X) * (x - center0X) + (y - center0Y) * (y - center0Y) - radius0 * radius0;
						double s;

						if (p == 0)
							s = -c / minusHalfB;
						else
						{
							double discriminant = minusHalfB * minusHalfB - 4 * p * c;
							if (discriminant < 0)
								continue;
							double discriminantSqrt = Math.Sqrt(discriminant);
							double s1, s2;

							if (p > 0)
							{
								s1 = (-minusHalfB - discriminantSqrt) / (2 * p);
								s2 = (-minusHalfB + discriminantSqrt) / (2 * p);
							}
							else
							{
								s2 = (-minusHalfB - discriminantSqrt) / (2 * p);
								s1 = (-minusHalfB + discriminantSqrt) / (2 * p);
							}

							if (isRadausIncReverce)
							{
								if ((s1 >= 0) || shading.Extend[0])
									s = s1;
								else
									s = s2;
							}
							else
							{
								if ((s2 <= 1) || shading.Extend[1])
									s = s2;
								else
									s = s1;
							}

							if (radius0 + s * (radius1 - radius0) < 0)
								continue;
						}

						int tind = (int)(s * 255);
						if (tind < 0)
						{
							if (!shading.Extend[0])
								continue;
							tind = 0;
						}
						if (tind >= ConfigContext.nameInstance)
						{
							if (!shading.Extend[1])
								continue;
							tind = 255;
						}
						// Same byte-offset addressing as the flat axial overload, so one call
						// serves both array kinds.
						Buffer.BlockCopy(map, tind * 4, bitmap, (py * w + px) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same flag-driven mesh walk as the strip overloads, drawing through the flat-surface
		/// FillTriangle.
		/// </summary>
		internal static void ReplaceProcess(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			TeltanexType reader = new TeltanexType();
			if (!reader.AttachLine(shading))
				return;

			OptionsTree[] triangle = { new OptionsTree(), new OptionsTree(), new OptionsTree() };

			while (!reader.DisableClient)
			{
				OptionsTree vertex = new OptionsTree();
				int flag = reader.OpenQueue(vertex, matrix, renderingIntent);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
						reader.OpenQueue(triangle[index], matrix, renderingIntent);
				}
				else
				{
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Same two-row lattice walk as the strip overloads, drawing through the flat-surface
		/// FillTriangle.
		/// </summary>
		internal static void DisableReference(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2))
				return;
			TeltanexType reader = new TeltanexType();
			if (!reader.AttachLine(shading))
				return;
			OptionsTree[] vertices = ReadLatticeRows(reader, verticesPerRow, matrix, renderingIntent);
			int currentRow, currentStart, nextStart;
			if (vertices == null)
				return;
			currentRow = 0;
			while (true)
			{
				currentStart = currentRow * verticesPerRow;
				nextStart = (1 - currentRow) * verticesPerRow;
				if (!reader.BatchBuildFile(vertices, nextStart, verticesPerRow, matrix, renderingIntent))
					return;
				OptionsTree[] triangle = new OptionsTree[3];
				for (int col = 1; col < verticesPerRow; col++)
				{
					triangle[0] = vertices[currentStart + col];
					triangle[1] = vertices[nextStart + col - 1];
					triangle[2] = vertices[currentStart + col - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextStart + col];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scan-line fill for a flat bitmap, in which the surface kind sets only the byte order.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, OptionsTree[] vertices)
		{
			double minY = vertices[0].queryInstance, maxY = vertices[0].queryInstance;
			int x1, x2, startInd, endInd, inf, sup;
			byte[] map = new byte[4];
			int count, from, to;
			double[] x = new double[3], reds = new double[3], greens = new double[3], blues = new double[3];
			double px, dc, dd, de;

			for (int intervalInd = 1; intervalInd < 3; intervalInd++)
			{
				if (minY > vertices[intervalInd].queryInstance)
					minY = vertices[intervalInd].queryInstance;
				if (maxY < vertices[intervalInd].queryInstance)
					maxY = vertices[intervalInd].queryInstance;
			}
			if (minY == maxY)
				return;

			inf = (int)Math.Floor(minY);
			sup = (int)Math.Ceiling(maxY);
			if (inf < 0)
				inf = 0;

			int w = surface.Width, h = surface.Height;

			Array arr = null;
			int redInd = 0, greenInd = 0, blueInd = 0, aplhaInd = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                arr = intSurface.Bitmap;
                aplhaInd = 3; redInd = 2; greenInd = 1; blueInd = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redInd = 0; greenInd = 1; blueInd = 2; aplhaInd = 3;
                    arr = byteSurface.Bitmap;
                }
            }
			// Alpha goes into slot 3 for both surface kinds.
			map[aplhaInd] = (byte)alpha;

			if (sup >= h)
				sup = h - 1;

			for (int i = inf; i <= sup; i++)
			{
				count = 0;
				//обработка каждого из сторон затеняемого треугольника
				for (int intervalInd = 0; intervalInd < 3; intervalInd++)
				{
					OptionsTree c1 = vertices[intervalInd], c2 = vertices[(intervalInd + 1) % 3];
					//нахождение точки сканирующей линии, пересекающей треугольник
					if (!ConfigContext.IntersectScanLine(i, c1.nameInstance, c1.queryInstance, c2.nameInstance, c2.queryInstance, ref x[count]))
						continue;
					//вычисление компоненты красного цвета в точке нахождения пересечения сканирующей линии со стороной фигуры
					reds[count] = c1.childFont + (c2.childFont - c1.childFont) * (i - c1.queryInstance) / (c2.queryInstance - c1.queryInstance);
					//вычисление компоненты зеленого цвета в точке нахождения пересечения сканирующей линии со стороной фигуры
					greens[count] = c1.colorEnabled + (c2.colorEnabled - c1.colorEnabled) * (i - c1.queryInstance) / (c2.queryInstance - c1.queryInstance);
					//вычисление компоненты синего цвета в точке нахождения пересечения сканирующей линии со стороной фигуры
					blues[count] = c1.rootCaption + (c2.rootCaption - c1.rootCaption) * (i - c1.queryInstance) / (c2.queryInstance - c1.queryInstance);
					count++;
				}

				//сканирующая линия пересекает две стороны треугольника и его необходимо затенить
				if (count == 2)
				{
					if (x[0] < x[1])
					{
						x1 = (int)Math.Floor(x[0]);
						x2 = (int)Math.Ceiling(x[1]);
						startInd = 0;
						endInd = 1;
					}
					else
					{
						x1 = (int)Math.Floor(x[1]);
						x2 = (int)Math.Ceiling(x[0]);
						startInd = 1;
						endInd = 0;
					}
					from = x1;
					to = x2;
					if (from < 0)
						from = 0;
					if (to > w)
						to = w;
					dc = (reds[endInd] - reds[startInd]) / (x2 - x1);
					dd = (greens[endInd] - greens[startInd]) / (x2 - x1);
					de = (blues[endInd] - blues[startInd]) / (x2 - x1);
					px = reds[startInd] + (from - x1) * dc;
					var py = greens[startInd] + (from - x1) * dd;
					var pz = blues[startInd] + (from - x1) * de;

					//затенение участка сканирующей линии от точки ее пересечения с первой из двух сторон треугольника
					//до точки ее пересечения с другой стороной
					for (int l = from; l < to; l++)
					{
						px += dc;
						py += dd;
						pz += de;
						map[redInd] = (byte)(px * 255 + .5);
						map[greenInd] = (byte)(py * 255 + .5);
						map[blueInd] = (byte)(pz * 255 + .5);
						// Byte offset (i × w + l) × 4 addresses pixel l of row i in either kind of
						// array.
						Buffer.BlockCopy(map, 0, arr, (i * w + l) * 4, 4);
					}
				}
			}
		}
	}
}
