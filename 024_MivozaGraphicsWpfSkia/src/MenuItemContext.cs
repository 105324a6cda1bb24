/*
 * Rasterizes PDF-style shadings into pixel buffers in one of two ways: by mapping each device
 * pixel back into shading space and working out its color there, or by scan-converting triangles
 * read from a mesh. DisposeMemory evaluates a two-input color function at every pixel inside the
 * Domain rectangle. CloseDomain and SelectDatabase each reduce a pixel to one parameter, either
 * its projection onto an axis or the circle that passes through it, and look the color up in a
 * 256-entry table built once per call. PublishPartition and QuoteEmulator pull vertices from a
 * SolutionList and pass triangles to FillTriangle, which interpolates three color channels across
 * each scanline span. Every entry point has three overloads: strip surfaces whose rows are packed
 * ints, strip surfaces whose rows are bytes, and flat surfaces resolved at run time to the int or
 * byte kind.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
	using System;

	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

	/// <summary>
	/// Holds only static members and has no state of its own, so nothing is shared between calls
	/// apart from the uriInitialized constant.
	/// </summary>
	internal class MenuItemContext
	{
		/// <summary>
		/// Base size for precalculating colors along with the specified alpha value.
		/// </summary>
		internal const int uriInitialized = 256;

		#region Public Constructors

		public MenuItemContext()
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Builds the matrix that takes a device pixel back into shading space. The optional Matrix
		/// entry, read as six numbers, replaces the default-constructed matrix. The inverse of a
		/// matrix built from gctm is then combined with the inverse of that shading matrix, and the
		/// DisposeMemory overloads test the result against the Domain rectangle.
		/// </summary>
		private static PdfMatrix GetShadingTransform(GraphicShading shading, PdfMatrix gctm)
		{
			var matrix = new PdfMatrix();
			// The as-cast gives null when Matrix is missing or is not an array, and in that case
			// matrix keeps its default value.
			var cosMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (cosMatrix != null)
			{
				// set values from cos array
				matrix = new PdfMatrix(cosMatrix.GetElementAsNumber(0),
									   cosMatrix.GetElementAsNumber(1),
									   cosMatrix.GetElementAsNumber(2),
									   cosMatrix.GetElementAsNumber(3),
									   cosMatrix.GetElementAsNumber(4),
									   cosMatrix.GetElementAsNumber(5));
			}

			// The inverse direction is needed because the pixel loops start from device
			// coordinates and ask which shading point lands on each pixel.
			var new_gctm = new PdfMatrix(gctm);
			new_gctm.Invert();

			var ctm_inv_m = new PdfMatrix(matrix);
			ctm_inv_m.Invert();
			// Folding both inverses into one matrix means each pixel needs only a single
			// TransformPoint call.
			new_gctm.Multiply(ctm_inv_m, true);

			return new_gctm;
		}

		/// <summary>
		/// Finds where the horizontal line y = scanline crosses the edge from (startX, startY) to
		/// (endX, endY) and stores the result in x. It returns true only when the scanline lies in
		/// the half-open range that starts at the lower endpoint's y and stops just before the
		/// higher endpoint's y.
		/// </summary>
		private static bool IntersectEdge(int scanline, double startX, double startY, double endX, double endY, ref double x)
		{
			// Horizontal edges never report a crossing, and this check also keeps the division
			// below from ever having a zero denominator.
			if (startY == endY)
				return false;

			// Because the lower end is included and the upper end is excluded, a vertex that joins
			// a rising edge and a falling edge is counted once. The vertex with the smallest y is
			// counted by both of its edges, and the vertex with the largest y is counted by
			// neither.
			if (startY < endY)
			{
				if (scanline < startY || scanline >= endY)
					return false;
			}
			else
			{
				if (scanline < endY || scanline >= startY)
					return false;
			}

			// Interpolates linearly along the edge. For an edge from (0, 0) to (10, 10) and
			// scanline 5, x = 0 + 10 * 5 / 10 = 5, while scanline 10 is rejected by the tests
			// above.
			x = startX + (endX - startX) * (scanline - startY) / (endY - startY);
			return true;
		}

		/// <summary>
		/// Paints a function-based shading onto a strip surface of packed ints. Each pixel is taken
		/// into shading space and, when it falls inside the Domain rectangle, the shading's
		/// two-input color function is evaluated there and converted to RGB. No table is built,
		/// because the color depends on both coordinates, so every pixel costs one function call.
		/// </summary>
		internal static void DisposeMemory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var new_gctm = GetShadingTransform(shading, gctm);
			if (new_gctm == null)
				return;

			// set shading bounds from cos array
			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			// A Domain with fewer than four numbers ends the call with nothing painted.
			if (cosDomain.Length < 4)
				return;

			double x0 = cosDomain.GetElementAsNumber(0);
			double x1 = cosDomain.GetElementAsNumber(1);
			double y0 = cosDomain.GetElementAsNumber(2);
			double y1 = cosDomain.GetElementAsNumber(3);

			int surfaceWidth = surface.Width;
			int surfaceHeight = surface.Height;

			// The point, color and rgb buffers are allocated once and refilled for every pixel, so
			// the loop allocates nothing apart from what CalculateColor returns.
			var point = new double[2];
			double[] col;
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;

			var bitmap = surface.Bitmap;

			for (int iy = 0; iy < surfaceHeight; iy++)
			{
				for (int ix = 0; ix < surfaceWidth; ix++)
				{
					// Each pixel is sampled at its integer coordinates, with no half-pixel offset.
					double xx = ix;
					double yy = iy;
					new_gctm.TransformPoint(ref xx, ref yy);
										
					// The test is inclusive, so a point exactly on x1 or y1 is still painted.
					// Pixels that map outside the rectangle are left as they were, so whatever the
					// surface already held shows through.
					if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
					{
						continue;
					}

					point[0] = xx;
					point[1] = yy;

					col = shading.CalculateColor(point);
					// The bytes left in rgb[0], rgb[1] and rgb[2] are used as red, green and blue;
					// conversionMode is passed through unchanged.
					shading.ColorSpace.ConvertToRgb(col, 0, rgb, 0, conversionMode);

					// Packs alpha, red, green and blue from the high byte to the low byte. For
					// alpha 255 and RGB (255, 128, 0) the bit pattern is 0xFFFF8000; any alpha
					// above 127 sets the sign bit, so the int is negative.
					bitmap[iy][ix] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}

		/// <summary>
		/// Uses the same per-pixel sampling as the int strip overload, but each row is a byte array
		/// with four bytes per pixel, written in R, G, B, A order straight from the rgb buffer.
		/// </summary>
		internal static void DisposeMemory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var new_gctm = GetShadingTransform(shading, gctm);
			if (new_gctm == null)
				return;

			// set shading bounds from cos array
			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (cosDomain.Length < 4)
				return;

			double x0 = cosDomain.GetElementAsNumber(0);
			double x1 = cosDomain.GetElementAsNumber(1);
			double y0 = cosDomain.GetElementAsNumber(2);
			double y1 = cosDomain.GetElementAsNumber(3);

			int surfaceWidth = surface.Width;
			int surfaceHeight = surface.Height;

			var initial_point = new double[2];
			double[] col;
			byte[] rgb = new byte[4];
			// Alpha is stored once in rgb[3], and the four-byte copy below carries it along with
			// each converted color.
			rgb[3] = (byte)alpha;

			var bitmap = surface.Bitmap;

			for (int y = 0; y < surfaceHeight; y++)
			{
				for (int x = 0; x < surfaceWidth; x++)
				{
					double xx = x;
					double yy = y;
					new_gctm.TransformPoint(ref xx, ref yy);

					if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
						continue;

					initial_point[0] = xx;
					initial_point[1] = yy;

					col = shading.CalculateColor(initial_point);
					shading.ColorSpace.ConvertToRgb(col, 0, rgb, 0, conversionMode);

					// BlockCopy offsets are counted in bytes, so x * 4 addresses pixel x within
					// row y.
					Buffer.BlockCopy(rgb, 0, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints an axial shading. Coords gives the axis from (x0, y0) to (x1, y1), and Domain
		/// gives the parameter range t0..t1, which defaults to 0..1. The color function is sampled
		/// 256 times into a table; then each pixel is projected onto the axis in shading space and
		/// gets the matching table entry, with the Extend flags deciding what happens beyond either
		/// end.
		/// </summary>
		internal static void CloseDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// With fewer than four coordinates there is no axis, so nothing is painted.
			if (cosCoords == null || cosCoords.Length < 4)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double x1 = cosCoords.GetElementAsNumber(2);
			double y1 = cosCoords.GetElementAsNumber(3);

			// set defaults
			double t0 = 0;
			double t1 = 1;
			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				// A Domain with fewer than two numbers keeps the 0..1 default.
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			int surfaceWidth = surface.Width;
			int surfaceHeight = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			// This is the squared axis length, used as the divisor below so that the projection is
			// 0 at (x0, y0) and 1 at (x1, y1).
			double numerator = dx * dx + dy * dy;

			// Pixels are taken back to shading space through the inverse of a matrix built from
			// gctm.
			var inv_gctm = new PdfMatrix(gctm);
			inv_gctm.Invert();

			// These are the byte positions inside each 4-byte table entry: red at 2, green at 1,
			// blue at 0 and alpha at 3. On a little-endian machine these bytes read back as the
			// int (alpha << 24) | (red << 16) | (green << 8) | blue, the same packing the int
			// DisposeMemory writes.
			const int byteIndex0 = 2;
			const int byteIndex1 = 1;
			const int byteIndex2 = 0;
			const int byteIndex3 = 3;

			var bitmap = surface.Bitmap;

			var point = new double[1];
			byte[] colors = new byte[1024];
			byte[] colorBytes = new byte[3];

			for (int ic = 0; ic < uriInitialized; ++ic)
			{
				// Entry ic samples t = t0 + (t1 - t0) * ic / 256. With the default domain, entry 0
				// is t = 0, entry 128 is 0.5 and entry 255 is 255/256, about 0.996.
				point[0] = ((t1 - t0) * ic / uriInitialized) + t0;
				double[] color = shading.CalculateColor(point);
				// Color-space conversion happens once per table entry here, so the pixel loop
				// below does no conversion at all.
				shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, conversionMode);

				colors[4 * ic + byteIndex3] = (byte)alpha;
				colors[4 * ic + byteIndex0] = colorBytes[0];
				colors[4 * ic + byteIndex1] = colorBytes[1];
				colors[4 * ic + byteIndex2] = colorBytes[2];
			}

			for (int y = 0; y < surfaceHeight; y++)
			{
				for (int x = 0; x < surfaceWidth; x++)
				{
					double xx = x;
					double yy = y;
					inv_gctm.TransformPoint(ref xx, ref yy);

					// Computes the scalar projection onto the axis, scaled to 0..255 and truncated
					// toward zero. For an axis from (0, 0) to (100, 0) and a pixel mapped to (50,
					// 7): (50 * 100 + 7 * 0) / 10000 * 255 = 127.5, giving index 127. Truncation
					// also turns values between -1 and 0 into 0 instead of a negative index.
					int index = (int)((((xx - x0) * dx) + ((yy - y0) * dy)) / numerator * 255);
					// Before the start of the axis, a pixel is skipped unless Extend[0] continues
					// the first color. Past the end, where the projection is 256/255 or more,
					// Extend[1] clamps to entry 255; otherwise the pixel is left as it was.
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;

						index = 0;
					}
					else if (index >= uriInitialized)
					{
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					// Copies one ready 4-byte entry; the byte offset x * 4 lands on int element x
					// of the row.
					Buffer.BlockCopy(colors, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints an axial shading onto a strip byte surface. It matches the int overload except
		/// that table entries are laid out R, G, B, A so they can be copied straight into byte
		/// rows.
		/// </summary>
		internal static void CloseDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 4)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double x1 = cosCoords.GetElementAsNumber(2);
			double y1 = cosCoords.GetElementAsNumber(3);

			// set defaults
			double t0 = 0;
			double t1 = 1;
			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			int surfaceWidth = surface.Width;
			int surfaceHeight = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double numerator = dx * dx + dy * dy;

			var inv_gctm = new PdfMatrix(gctm);
			inv_gctm.Invert();

			// RGBA order, matching the byte rows that the byte DisposeMemory overload writes.
			const int byteIndex0 = 0;
			const int byteIndex1 = 1;
			const int byteIndex2 = 2;
			const int byteIndex3 = 3;

			var bitmap = surface.Bitmap;

			var initial_point = new double[1];
			byte[] colors = new byte[1024];
			byte[] colorBytes = new byte[3];
			for (int ic = 0; ic < uriInitialized; ++ic)
			{
				initial_point[0] = ((t1 - t0) * ic / uriInitialized) + t0;
				double[] color = shading.CalculateColor(initial_point);
				shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, conversionMode);

				colors[4 * ic + byteIndex3] = (byte)alpha;
				colors[4 * ic + byteIndex0] = colorBytes[0];
				colors[4 * ic + byteIndex1] = colorBytes[1];
				colors[4 * ic + byteIndex2] = colorBytes[2];
			}

			for (int y = 0; y < surfaceHeight; y++)
			{
				for (int x = 0; x < surfaceWidth; x++)
				{
					double xx = x;
					double yy = y;
					inv_gctm.TransformPoint(ref xx, ref yy);

					// Uses the same projection, truncation and Extend handling as the int strip
					// overload.
					int index = (int)((((xx - x0) * dx) + ((yy - y0) * dy)) / numerator * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;

						index = 0;
					}
					else if (index >= uriInitialized)
					{
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					// Here x * 4 is a plain byte offset into the row, four bytes per pixel.
					Buffer.BlockCopy(colors, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a radial shading between circle (x0, y0, r0) and circle (x1, y1, r1). For each
		/// pixel it solves a quadratic for the parameter t of the interpolated circle passing
		/// through the pixel, chooses a root using the Extend flags and whether the circles are
		/// nested, and copies the table entry for that t.
		/// </summary>
		internal static void SelectDatabase(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Six numbers are required: two centres and two radii.
			if (cosCoords == null || cosCoords.Length < 6)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double r0 = cosCoords.GetElementAsNumber(2);
			double x1 = cosCoords.GetElementAsNumber(3);
			double y1 = cosCoords.GetElementAsNumber(4);
			double r1 = cosCoords.GetElementAsNumber(5);

			// set defaults
			double t0 = 0;
			double t1 = 1;
			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			// This is the leading coefficient of a*t^2 + b*t + c = 0, which comes from requiring
			// |p - c(t)| = r(t), where c(t) = c0 + t * (c1 - c0) and r(t) = r0 + t * (r1 - r0). It
			// depends only on the two circles, so it is computed once per call. It is zero when
			// the centre distance equals the radius difference, which makes the equation linear.
			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int surfaceWidth = surface.Width;
			int surfaceHeight = surface.Height;

			var inv_gctm = new PdfMatrix(gctm);
			inv_gctm.Invert();

			bool swap = false;
			if (r0 > r1)
			{
				// Compares the centre distance, truncated to an int, with r0 - r1. For example,
				// centres 3 apart with r0 = 10 and r1 = 2 give 3 < 8, so swap becomes true and the
				// root choice below is reversed.
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					// the small circle is in the large one, we need reverse extend effect
					swap = true;
				}
			}

			// Same byte layout as the int axial overload, so a raw 4-byte copy yields the packed
			// ARGB int on a little-endian machine.
			const int byteIndex0 = 2;
			const int byteIndex1 = 1;
			const int byteIndex2 = 0;
			const int byteIndex3 = 3;

			var bitmap = surface.Bitmap;

			var initial_point = new double[1];
			byte[] colors = new byte[1024];
			byte[] colorBytes = new byte[3];

			for (int ic = 0; ic < uriInitialized; ++ic)
			{
				initial_point[0] = ((t1 - t0) * ic / uriInitialized) + t0;
				double[] color = shading.CalculateColor(initial_point);
				shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, conversionMode);

				colors[4 * ic + byteIndex3] = (byte)alpha;
				colors[4 * ic + byteIndex0] = colorBytes[0];
				colors[4 * ic + byteIndex1] = colorBytes[1];
				colors[4 * ic + byteIndex2] = colorBytes[2];
			}

			for (int y = 0; y < surfaceHeight; y++)
			{
				for (int x = 0; x < surfaceWidth; x++)
				{
					double xx = x;
					double yy = y;
					inv_gctm.TransformPoint(ref xx, ref yy);

					// This is the b term for this pixel: -2 * ((p - c0) · (c1 - c0) + r0 * (r1 -
					// r0)).
					double ba = -2 * ((xx - x0) * (x1 - x0) + (yy - y0) * (y1 - y0) + r0 * (r1 - r0));
					// This is the c term: the squared distance from the start centre minus r0
					// squared. It is negative when the pixel lies inside the start circle.
					double c = (xx - x0) * (xx - x0) + (yy - y0) * (yy - y0) - r0 * r0;
					double t;
					// With a zero leading coefficient, the single root -c / b is taken directly,
					// without the root choice or the negative-radius test that follow.
					if (a == 0)
					{
						t = -c / ba;
					}
					else
					{
						double delta = ba * ba - 4 * a * c;
						// A negative discriminant means no interpolated circle passes through this
						// pixel, so it is left unpainted.
						if (delta < 0)
							continue;

						double sqrt_d = Math.Sqrt(delta);
						double t0i;
						double t1i;

						// Both branches leave t1i as the larger root and t0i as the smaller,
						// because dividing by a negative 2a reverses their order.
						if (a > 0)
						{
							t0i = (-ba - sqrt_d) / (2 * a);
							t1i = (-ba + sqrt_d) / (2 * a);
						}
						else
						{
							t1i = (-ba - sqrt_d) / (2 * a);
							t0i = (-ba + sqrt_d) / (2 * a);
						}

						// Normally the larger root is kept when it is not past the end (t1i <= 1)
						// or when Extend[1] allows it, so the circle reached later in t covers an
						// earlier circle through the same pixel. When swap is set, the smaller
						// root is preferred instead, as long as it is not before the start or
						// Extend[0] allows it.
						if (swap)
						{
							if (t0i >= 0 || shading.Extend[0])
								t = t0i;
							else
								t = t1i;
						}
						else
						{
							if (t1i <= 1 || shading.Extend[1])
								t = t1i;
							else
								t = t0i;
						}

						// A circle with a negative radius at the chosen t does not exist, so the
						// pixel is skipped.
						if (r0 + t * (r1 - r0) < 0)
							continue;
					}

					// Example: concentric circles at (0, 0) with r0 = 0 and r1 = 100 give a =
					// -10000. A pixel mapped to (50, 0) has b = 0 and c = 2500, so the
					// discriminant is 100000000 and the roots are 0.5 and -0.5. The larger root,
					// 0.5, is kept, its radius of 50 is valid, and index = (int)(0.5 * 255) = 127.
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;

						index = 0;
					}
					// This is a separate if rather than an else, but a negative index has already
					// been reset to 0, so both branches cannot apply to the same pixel.
					if (index >= uriInitialized)
					{
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					Buffer.BlockCopy(colors, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading for strip byte surfaces. The root solving and selection are the same as
		/// in the int overload, and the table entries are in RGBA order.
		/// </summary>
		internal static void SelectDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 6)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double r0 = cosCoords.GetElementAsNumber(2);
			double x1 = cosCoords.GetElementAsNumber(3);
			double y1 = cosCoords.GetElementAsNumber(4);
			double r1 = cosCoords.GetElementAsNumber(5);

			// set defaults
			double t0 = 0;
			double t1 = 1;
			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int surfaceWidth = surface.Width;
			int surfaceHeight = surface.Height;

			var inv_gctm = new PdfMatrix(gctm);
			inv_gctm.Invert();

			bool swap = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					// the small circle is in the large one, we need reverse extend effect
					swap = true;
				}
			}

			// RGBA order so that entries copy straight into the byte rows.
			const int byteIndex0 = 0;
			const int byteIndex1 = 1;
			const int byteIndex2 = 2;
			const int byteIndex3 = 3;

			var bitmap = surface.Bitmap;

			var initial_point = new double[1];
			byte[] colors = new byte[1024];
			byte[] colorBytes = new byte[3];
			for (int ic = 0; ic < uriInitialized; ++ic)
			{
				initial_point[0] = ((t1 - t0) * ic / uriInitialized) + t0;
				double[] color = shading.CalculateColor(initial_point);
				shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, conversionMode);

				colors[4 * ic + byteIndex3] = (byte)alpha;
				colors[4 * ic + byteIndex0] = colorBytes[0];
				colors[4 * ic + byteIndex1] = colorBytes[1];
				colors[4 * ic + byteIndex2] = colorBytes[2];
			}

			for (int y = 0; y < surfaceHeight; y++)
			{
				for (int x = 0; x < surfaceWidth; x++)
				{
					double xx = x;
					double yy = y;
					inv_gctm.TransformPoint(ref xx, ref yy);

					double ba = -2 * ((xx - x0) * (x1 - x0) + (yy - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (xx - x0) * (xx - x0) + (yy - y0) * (yy - y0) - r0 * r0;
					double t;
					if (a == 0)
					{
						t = -c / ba;
					}
					else
					{
						double delta = ba * ba - 4 * a * c;
						if (delta < 0)
							continue;

						double sqrt_d = Math.Sqrt(delta);
						double t0i;
						double t1i;

						if (a > 0)
						{
							t0i = (-ba - sqrt_d) / (2 * a);
							t1i = (-ba + sqrt_d) / (2 * a);
						}
						else
						{
							t1i = (-ba - sqrt_d) / (2 * a);
							t0i = (-ba + sqrt_d) / (2 * a);
						}

						if (swap)
						{
							if (t0i >= 0 || shading.Extend[0])
								t = t0i;
							else
								t = t1i;
						}
						else
						{
							if (t1i <= 1 || shading.Extend[1])
								t = t1i;
							else
								t = t0i;
						}

						if (r0 + t * (r1 - r0) < 0)
							continue;
					}

					// Scales t by 255 as in the int overload, so t = 1 maps to entry 255.
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;

						index = 0;
					}
					if (index >= uriInitialized)
					{
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					// Byte offset x * 4 within row y, four bytes per pixel.
					Buffer.BlockCopy(colors, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a free-form triangle mesh. UnregisterTemplate prepares a SolutionList from the
		/// shading, and a false result means there is nothing to draw. Each UncheckAssembly call
		/// then fills one vertex and returns its flag, and each resulting triangle is drawn until
		/// JoinToolbar becomes true. FillTriangle uses vertex coordinates as pixel positions, so
		/// gctm is passed to UncheckAssembly rather than applied here.
		/// </summary>
		internal static void PublishPartition(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var meshSequence = new SolutionList();
			if (!meshSequence.UnregisterTemplate(shading))
				return;

			// Three fresh vertex objects are created so that even a first flag other than 0 has
			// corners to shift.
			var points = new[] { new WindowDesigner(), new WindowDesigner(), new WindowDesigner() };

			while (!meshSequence.JoinToolbar)
			{
				// A new object is needed for every read because, after a shift, earlier objects
				// are still referenced from points; refilling one of them would change a vertex
				// that is still in use.
				var new_point = new WindowDesigner();
				int comp_index = meshSequence.UncheckAssembly(new_point, gctm, conversionMode);
				// Flag 0 starts an unconnected triangle. The flagged vertex becomes corner 0, and
				// the next two reads refill the objects in slots 1 and 2, which the previous
				// triangle no longer needs because it has already been drawn.
				if (comp_index == 0)
				{
					// the flag is 0, we can't swap triangles
					points[0] = new_point;

					// get the other two points
					for (int i = 1; i < 3; i++)
					{
						int c = meshSequence.UncheckAssembly(points[i], gctm, conversionMode);
					}
				}
				else
				{
					// can swap triangles
					if (comp_index == 1)
					{
						points[0] = points[1];
					}

					// Together with the optional shift above, flag 1 turns the previous triangle
					// A, B, C into B, C, D, and any other nonzero flag turns it into A, C, D; the
					// new vertex D always goes into slot 2.
					points[1] = points[2];
					points[2] = new_point;
				}

				// Draws one triangle per loop pass; for flag 0 that is after all three corners
				// have been read.
				FillTriangle(surface, alpha, points);
			}
		}

		/// <summary>
		/// Free-form mesh walk for strip byte surfaces, identical to the int overload apart from
		/// the FillTriangle overload it calls.
		/// </summary>
		internal static void PublishPartition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var meshSequence = new SolutionList();
			if (!meshSequence.UnregisterTemplate(shading))
				return;

			var points = new[] { new WindowDesigner(), new WindowDesigner(), new WindowDesigner() };

			while (!meshSequence.JoinToolbar)
			{
				var new_point = new WindowDesigner();
				int comp_index = meshSequence.UncheckAssembly(new_point, gctm, conversionMode);
				if (comp_index == 0)
				{
					// the flag is 0, we can't swap triangles
					points[0] = new_point;

					// get the other two points
					for (int i = 1; i < 3; i++)
					{
						int c = meshSequence.UncheckAssembly(points[i], gctm, conversionMode);
					}
				}
				else
				{
					// can swap triangles
					if (comp_index == 1)
					{
						points[0] = points[1];
					}

					points[1] = points[2];
					points[2] = new_point;
				}

				FillTriangle(surface, alpha, points);
			}
		}

		/// <summary>
		/// Paints a lattice-form mesh. Vertices arrive in rows of VerticesPerRow, and every pair of
		/// consecutive rows is split into two triangles per cell. Only two rows are held at a time,
		/// in the two halves of points, and their roles alternate so that each row is read exactly
		/// once.
		/// </summary>
		internal static void QuoteEmulator(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			int vertices_per_row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// At least two vertices per row are needed to form a cell, and the upper limit keeps
			// vertices_per_row * 2 from overflowing int when points is sized.
			if (vertices_per_row < 2 || vertices_per_row > int.MaxValue / 2)
				return;

			var meshSequence = new SolutionList();
			if (!meshSequence.UnregisterTemplate(shading))
				return;

			// Slots 0..n-1 hold one row and slots n..2n-1 hold the other.
			var points = new WindowDesigner[vertices_per_row * 2];
			for (int i = 0; i < points.Length; i++)
				points[i] = new WindowDesigner();

			// get patches data
			if (!meshSequence.DeleteFunction(points, 0, vertices_per_row, gctm, conversionMode))
				return;

			int current_index = 0;
			// The loop ends only when DeleteFunction cannot supply another row, which is how the
			// end of the vertex data is detected.
			while (true)
			{
				// set point array reference offset
				int current_offset = current_index * vertices_per_row;
				// last_offset points at the half that the next read overwrites, so after the read
				// it holds the row that follows the current one.
				int last_offset = (1 - current_index) * vertices_per_row;

				// get one row of vertices
				if (!meshSequence.DeleteFunction(points, last_offset, vertices_per_row, gctm, conversionMode))
					return;

				var points3 = new WindowDesigner[3];
				for (int i = 1; i < vertices_per_row; i++)
				{
					// For cell i the triangles are (current[i], next[i-1], current[i-1]) and
					// (current[i], next[i-1], next[i]). With 3 vertices per row on the first pass
					// (current in slots 0..2, next in 3..5), this gives slot triangles (1, 3, 0),
					// (1, 3, 4), (2, 4, 1) and (2, 4, 5).
					points3[0] = points[current_offset + i];
					points3[1] = points[last_offset + i - 1];
					points3[2] = points[current_offset + i - 1];

					// FillTriangle reads the corners immediately, so points3 can be reused for the
					// second triangle of the cell.
					FillTriangle(surface, alpha, points3);

					points3[2] = points[last_offset + i];

					FillTriangle(surface, alpha, points3);
				}

				// Swaps the halves: the row just read becomes the current row, and the old current
				// half will be overwritten by the next read.
				current_index = 1 - current_index;
			}
		}
				
		/// <summary>
		/// Lattice-form mesh for strip byte surfaces, walking the rows and cells exactly as the int
		/// overload does.
		/// </summary>
		internal static void QuoteEmulator(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			int vertices_per_row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (vertices_per_row < 2 || vertices_per_row > int.MaxValue / 2)
				return;

			var meshSequence = new SolutionList();
			if (!meshSequence.UnregisterTemplate(shading))
				return;

			var points = new WindowDesigner[vertices_per_row * 2];
			for (int i = 0; i < points.Length; i++)
				points[i] = new WindowDesigner();

			// get patches data
			if (!meshSequence.DeleteFunction(points, 0, vertices_per_row, gctm, conversionMode))
				return;

			int current_index = 0;
			while (true)
			{
				// set point array reference offset
				int current_offset = current_index * vertices_per_row;
				int last_offset = (1 - current_index) * vertices_per_row;

				// get one row of vertices
				if (!meshSequence.DeleteFunction(points, last_offset, vertices_per_row, gctm, conversionMode))
					return;

				var points3 = new WindowDesigner[3];
				for (int i = 1; i < vertices_per_row; i++)
				{
					points3[0] = points[current_offset + i];
					points3[1] = points[last_offset + i - 1];
					points3[2] = points[current_offset + i - 1];

					FillTriangle(surface, alpha, points3);

					points3[2] = points[last_offset + i];

					FillTriangle(surface, alpha, points3);
				}

				current_index = 1 - current_index;
			}
		}

		/// <summary>
		/// Scan-converts one triangle into packed-int rows with Gouraud-style shading. On each
		/// scanline, IntersectEdge gives two edge crossings that bound a span. Each crossing
		/// carries three color channels interpolated along its edge, and those channels are then
		/// interpolated across the span and scaled from 0..1 to bytes. generatorDisposed serves as
		/// a vertex's y, uriInitialized as its x, and childVersion, previousCaption and
		/// activeSession as the three channels.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, WindowDesigner[] vertices)
		{
			double min_y = vertices[0].generatorDisposed, max_y = vertices[0].generatorDisposed;
			for (int i = 1; i < 3; i++)
			{
				if (min_y > vertices[i].generatorDisposed)
					min_y = vertices[i].generatorDisposed;
				if (max_y < vertices[i].generatorDisposed)
					max_y = vertices[i].generatorDisposed;
			}

			// When all corners share one y, every edge is horizontal and no scanline could cross
			// any of them.
			if (min_y == max_y)
				return;

			// Rows run from the floor of the lowest y, clamped at 0, up to the ceiling of the
			// highest y; corners at y 2.3, 5.0 and 7.6 give rows 2 through 8.
			int y0 = (int)Math.Floor(min_y);
			int y1 = (int)Math.Ceiling(max_y);
			if (y0 < 0) y0 = 0;

			int width = surface.Width;
			int height = surface.Height;

			// get rgba array
			byte[] rgba = new byte[4];

			var xis = new double[3];
			var update_area = new double[3];
			var xas = new double[3];
			var xads = new double[3];

			// Same packed-int byte layout as the table-based fills, so the first interpolated
			// channel lands in the red byte.
			const int byteIndex0 = 2;
			const int byteIndex1 = 1;
			const int byteIndex2 = 0;
			const int byteIndex3 = 3;

			int[][] bitmap = surface.Bitmap;
			
			// set alpha value in byte array
			rgba[byteIndex3] = (byte)alpha;

			// don't draw outside of image
			if (y1 >= height)
				y1 = height - 1;

			// Rows were clamped to height - 1 above; rows that fall outside every edge's half-open
			// range find no crossings and draw nothing.
			for (int y = y0; y <= y1; y++)
			{
				int lines = 0;
				for (int i = 0; i < 3; i++)
				{
					// intersect the scanline with the triangle edge
					var first = vertices[i];
					var second = vertices[(i + 1) % 3];

					// Crossings are stored in order of discovery in slots 0 and 1. Each channel
					// uses the same fraction along the edge as the x crossing, so color follows
					// the same linear path as position.
					if (IntersectEdge(y, first.uriInitialized, first.generatorDisposed, second.uriInitialized, second.generatorDisposed, ref xis[lines]))
					{
						xas[lines] = first.childVersion + (second.childVersion - first.childVersion) * (y - first.generatorDisposed) / (second.generatorDisposed - first.generatorDisposed);
						xads[lines] = first.previousCaption + (second.previousCaption - first.previousCaption) * (y - first.generatorDisposed) / (second.generatorDisposed - first.generatorDisposed);
						update_area[lines] = first.activeSession + (second.activeSession - first.activeSession) * (y - first.generatorDisposed) / (second.generatorDisposed - first.generatorDisposed);
						lines++;
					}
				}

				// Exactly two crossings make a span; any other count draws nothing on this row.
				if (lines == 2)
				{
					int left, right, lefti, righti;
					// Orders the crossings from left to right, and floor and ceiling widen the
					// span to whole pixels. For example, crossings at 3.4 and 7.2 give left 3 and
					// right 8, so pixels 3 through 7 are painted.
					if (xis[0] < xis[1])
					{
						left = (int)Math.Floor(xis[0]);
						right = (int)Math.Ceiling(xis[1]);
						lefti = 0; righti = 1;
					}
					else
					{
						left = (int)Math.Floor(xis[1]);
						right = (int)Math.Ceiling(xis[0]);
						lefti = 1; righti = 0;
					}

					int x0 = left;
					int x1 = right;
					// Clips to the surface; x1 is an exclusive bound, so it may equal width.
					if (x0 < 0) x0 = 0;
					if (x1 > width) x1 = width;

					// calculate per pixel increment values
					double dac = (xas[righti] - xas[lefti]) / (right - left);
					double dal = (xads[righti] - xads[lefti]) / (right - left);
					double dau = (update_area[righti] - update_area[lefti]) / (right - left);

					// offset of a, compute color directly
					double bb = xas[lefti] + (x0 - left) * dac;
					double ab = xads[lefti] + (x0 - left) * dal;
					double a = update_area[lefti] + (x0 - left) * dau;
					for (int x = x0; x < x1; x++)
					{
						bb += dac;
						ab += dal;
						a += dau;

						// color values
						rgba[byteIndex0] = (byte)((bb) * 255 + 0.5);
						rgba[byteIndex1] = (byte)((ab) * 255 + 0.5);
						rgba[byteIndex2] = (byte)((a) * 255 + 0.5);
						// Byte offset x * 4 reaches int element x of row y.
						Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Triangle fill for strip byte surfaces, identical to the int overload except that pixels
		/// are written in R, G, B, A order.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, WindowDesigner[] vertices)
		{
			double min_y = vertices[0].generatorDisposed, max_y = vertices[0].generatorDisposed;
			for (int i = 1; i < 3; i++)
			{
				if (min_y > vertices[i].generatorDisposed)
					min_y = vertices[i].generatorDisposed;
				if (max_y < vertices[i].generatorDisposed)
					max_y = vertices[i].generatorDisposed;
			}

			if (min_y == max_y)
				return;

			int y0 = (int)Math.Floor(min_y);
			int y1 = (int)Math.Ceiling(max_y);
			if (y0 < 0) y0 = 0;

			int width = surface.Width;
			int height = surface.Height;

			// get rgba array
			byte[] rgba = new byte[4];

			var xis = new double[3];
			var update_area = new double[3];
			var xas = new double[3];
			var xads = new double[3];

			const int byteIndex0 = 0;
			const int byteIndex1 = 1;
			const int byteIndex2 = 2;
			const int byteIndex3 = 3;

			byte[][] bitmap = surface.Bitmap;
			
			// set alpha value in byte array
			rgba[byteIndex3] = (byte)alpha;

			// don't draw outside of image
			if (y1 >= height)
				y1 = height - 1;

			for (int y = y0; y <= y1; y++)
			{
				int lines = 0;
				for (int i = 0; i < 3; i++)
				{
					// intersect the scanline with the triangle edge
					var first = vertices[i];
					var second = vertices[(i + 1) % 3];

					if (IntersectEdge(y, first.uriInitialized, first.generatorDisposed, second.uriInitialized, second.generatorDisposed, ref xis[lines]))
					{
						xas[lines] = first.childVersion + (second.childVersion - first.childVersion) * (y - first.generatorDisposed) / (second.generatorDisposed - first.generatorDisposed);
						xads[lines] = first.previousCaption + (second.previousCaption - first.previousCaption) * (y - first.generatorDisposed) / (second.generatorDisposed - first.generatorDisposed);
						update_area[lines] = first.activeSession + (second.activeSession - first.activeSession) * (y - first.generatorDisposed) / (second.generatorDisposed - first.generatorDisposed);
						lines++;
					}
				}

				if (lines == 2)
				{
					int left, right, lefti, righti;
					if (xis[0] < xis[1])
					{
						left = (int)Math.Floor(xis[0]);
						right = (int)Math.Ceiling(xis[1]);
						lefti = 0; righti = 1;
					}
					else
					{
						left = (int)Math.Floor(xis[1]);
						right = (int)Math.Ceiling(xis[0]);
						lefti = 1; righti = 0;
					}

					int x0 = left;
					int x1 = right;
					if (x0 < 0) x0 = 0;
					if (x1 > width) x1 = width;

					// calculate per pixel increment values
					double dac = (xas[righti] - xas[lefti]) / (right - left);
					double dal = (xads[righti] - xads[lefti]) / (right - left);
					double dau = (update_area[righti] - update_area[lefti]) / (right - left);

					// offset of a, compute color directly
					double bb = xas[lefti] + (x0 - left) * dac;
					double ab = xads[lefti] + (x0 - left) * dal;
					double a = update_area[lefti] + (x0 - left) * dau;
					for (int x = x0; x < x1; x++)
					{
						bb += dac;
						ab += dal;
						a += dau;

						// color values
						rgba[byteIndex0] = (byte)((bb) * 255 + 0.5);
						rgba[byteIndex1] = (byte)((ab) * 255 + 0.5);
						rgba[byteIndex2] = (byte)((a) * 255 + 0.5);
						// Byte offset x * 4 within row y, four bytes per pixel.
						Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface form of the function-based fill. The surface is tried as a
		/// PdfIntRenderingSurface and then as a PdfByteRenderingSurface, each holding one row-major
		/// array of width * height pixels; a surface of neither kind is left unpainted.
		/// </summary>
		internal static void DisposeMemory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var new_gctm = GetShadingTransform(shading, gctm);
			if (new_gctm == null)
				return;

			// set shading bounds from cos array
			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (cosDomain.Length < 4)
				return;

			double x0 = cosDomain.GetElementAsNumber(0);
			double x1 = cosDomain.GetElementAsNumber(1);
			double y0 = cosDomain.GetElementAsNumber(2);
			double y1 = cosDomain.GetElementAsNumber(3);

			int surfaceWidth = surface.Width;
			int surfaceHeight = surface.Height;

			var point = new double[2];
			double[] col;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;

			var intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				var bitmap = intSurface.Bitmap;

				for (int y = 0; y < surfaceHeight; y++)
				{
					for (int x = 0; x < surfaceWidth; x++)
					{
						double xx = x;
						double yy = y;
						new_gctm.TransformPoint(ref xx, ref yy);

						if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
						{
							continue;
						}

						point[0] = xx;
						point[1] = yy;

						col = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(col, 0, rgba, 0, conversionMode);

						// The row-major index y * surfaceWidth + x counts int elements, one per
						// pixel, and the packing matches the strip int overload.
						bitmap[y * surfaceWidth + x] = (alpha << 24) + (rgba[0] << 16) +
													   (rgba[1] << 8) + rgba[2];
					}
				}

				// Returning here stops the byte path below from also running for an int surface.
				return;
			}

			var byteSurface = surface as PdfByteRenderingSurface;

			if (byteSurface != null)
			{
				var bitmap = byteSurface.Bitmap;

				for (int y = 0; y < surfaceHeight; y++)
				{
					for (int x = 0; x < surfaceWidth; x++)
					{
						double xx = x;
						double yy = y;
						new_gctm.TransformPoint(ref xx, ref yy);

						if (xx < x0 || xx > x1 || yy < y0 || yy > y1)
						{
							continue;
						}

						point[0] = xx;
						point[1] = yy;

						col = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(col, 0, rgba, 0, conversionMode);

						// For the byte array, the same pixel index times 4 gives the byte offset.
						Buffer.BlockCopy(rgba, 0, bitmap, (y * surfaceWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial fill for flat surfaces. The byte positions within each table entry are chosen from
		/// the surface kind, and then the same projection and Extend handling as the strip
		/// overloads writes into a single row-major array.
		/// </summary>
		internal static void CloseDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 4)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double x1 = cosCoords.GetElementAsNumber(2);
			double y1 = cosCoords.GetElementAsNumber(3);

			// set defaults
			double t0 = 0;
			double t1 = 1;
			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			int surfaceWidth = surface.Width;
			int surfaceHeight = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double numerator = dx * dx + dy * dy;

			var inv_gctm = new PdfMatrix(gctm);
			inv_gctm.Invert();

			// bitmap stays null for an unrecognised surface, and the guard below then skips all
			// the work, including building the table.
			Array bitmap = null;
			int byteIndex0 = 0;
			int byteIndex1 = 0;
			int byteIndex2 = 0;
			int byteIndex3 = 0;

			var intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;

				byteIndex3 = 3;
				byteIndex0 = 2;
				byteIndex1 = 1;
				byteIndex2 = 0;
			}
			else
			{
				var byteSurface = surface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					byteIndex0 = 0;
					byteIndex1 = 1;
					byteIndex2 = 2;
					byteIndex3 = 3;

					bitmap = byteSurface.Bitmap;
				}
			}

			// Only reached with a known array, so the table and pixel loops below always have
			// somewhere to write.
			if (bitmap != null)
			{
				var initial_point = new double[1];
				byte[] colors = new byte[1024];
				byte[] colorBytes = new byte[3];
				for (int ic = 0; ic < uriInitialized; ++ic)
				{
					initial_point[0] = ((t1 - t0) * ic / uriInitialized) + t0;
					double[] color = shading.CalculateColor(initial_point);
					shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, conversionMode);

					colors[4 * ic + byteIndex3] = (byte)alpha;
					colors[4 * ic + byteIndex0] = colorBytes[0];
					colors[4 * ic + byteIndex1] = colorBytes[1];
					colors[4 * ic + byteIndex2] = colorBytes[2];
				}

				for (int y = 0; y < surfaceHeight; y++)
				{
					for (int x = 0; x < surfaceWidth; x++)
					{
						double xx = x;
						double yy = y;
						inv_gctm.TransformPoint(ref xx, ref yy);

						int index = (int)((((xx - x0) * dx) + ((yy - y0) * dy)) / numerator * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;

							index = 0;
						}
						else if (index >= uriInitialized)
						{
							if (!shading.Extend[1])
								continue;

							index = 255;
						}

						// bitmap is typed as Array so one BlockCopy serves both int[] and byte[];
						// the offset is in bytes either way, so (y * surfaceWidth + x) * 4
						// addresses the same pixel.
						Buffer.BlockCopy(colors, index * 4, bitmap, (y * surfaceWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial fill for flat surfaces. It uses the same quadratic, root choice and Extend
		/// handling as the strip overloads, with the byte layout chosen from the surface kind.
		/// </summary>
		internal static void SelectDatabase(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 6)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double r0 = cosCoords.GetElementAsNumber(2);
			double x1 = cosCoords.GetElementAsNumber(3);
			double y1 = cosCoords.GetElementAsNumber(4);
			double r1 = cosCoords.GetElementAsNumber(5);

			// set defaults
			double t0 = 0;
			double t1 = 1;
			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int surfaceWidth = surface.Width;
			int surfaceHeight = surface.Height;

			var inv_gctm = new PdfMatrix(gctm);
			inv_gctm.Invert();

			bool swap = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					// the small circle is in the large one, we need reverse extend effect
					swap = true;
				}
			}

			// bitmap stays null when the surface is neither int nor byte, and in that case nothing
			// is painted.
			Array bitmap = null;
			int byteIndex0 = 0;
			int byteIndex1 = 0;
			int byteIndex2 = 0;
			int byteIndex3 = 0;

			var intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;

				byteIndex3 = 3;
				byteIndex0 = 2;
				byteIndex1 = 1;
				byteIndex2 = 0;
			}
			else
			{
				var byteSurface = surface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					byteIndex0 = 0;
					byteIndex1 = 1;
					byteIndex2 = 2;
					byteIndex3 = 3;

					bitmap = byteSurface.Bitmap;
				}
			}

			if (bitmap != null)
			{
				var initial_point = new double[1];
				byte[] colors = new byte[1024];
				byte[] colorBytes = new byte[3];

				for (int ic = 0; ic < uriInitialized; ++ic)
				{
					initial_point[0] = ((t1 - t0) * ic / uriInitialized) + t0;
					double[] color = shading.CalculateColor(initial_point);
					shading.ColorSpace.ConvertToRgb(color, 0, colorBytes, 0, conversionMode);

					colors[4 * ic + byteIndex3] = (byte)alpha;
					colors[4 * ic + byteIndex0] = colorBytes[0];
					colors[4 * ic + byteIndex1] = colorBytes[1];
					colors[4 * ic + byteIndex2] = colorBytes[2];
				}

				for (int y = 0; y < surfaceHeight; y++)
				{
					for (int x = 0; x < surfaceWidth; x++)
					{
						double xx = x;
						double yy = y;
						inv_gctm.TransformPoint(ref xx, ref yy);

						double ba = -2 * ((xx - x0) * (x1 - x0) + (yy - y0) * (y1 - y0) + r0 * (r1 - r0));
						double c = (xx - x0) * (xx - x0) + (yy - y0) * (yy - y0) - r0 * r0;
						double t;
						if (a == 0)
						{
							t = -c / ba;
						}
						else
						{
							double delta = ba * ba - 4 * a * c;
							if (delta < 0)
								continue;

							double sqrt_d = Math.Sqrt(delta);
							double t0i;
							double t1i;

							if (a > 0)
							{
								t0i = (-ba - sqrt_d) / (2 * a);
								t1i = (-ba + sqrt_d) / (2 * a);
							}
							else
							{
								t1i = (-ba - sqrt_d) / (2 * a);
								t0i = (-ba + sqrt_d) / (2 * a);
							}

							if (swap)
							{
								if (t0i >= 0 || shading.Extend[0])
									t = t0i;
								else
									t = t1i;
							}
							else
							{
								if (t1i <= 1 || shading.Extend[1])
									t = t1i;
								else
									t = t0i;
							}

							if (r0 + t * (r1 - r0) < 0)
								continue;
						}

						int index = (int)(t * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;

							index = 0;
						}
						if (index >= uriInitialized)
						{
							if (!shading.Extend[1])
								continue;

							index = 255;
						}

						// The byte offset into the row-major array works for both array types, as
						// in the flat axial fill.
						Buffer.BlockCopy(colors, index * 4, bitmap, (y * surfaceWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same free-form mesh walk as the strip overloads, drawing through the flat-surface
		/// FillTriangle.
		/// </summary>
		internal static void PublishPartition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			var meshSequence = new SolutionList();
			if (!meshSequence.UnregisterTemplate(shading))
				return;

			var points = new[] { new WindowDesigner(), new WindowDesigner(), new WindowDesigner() };

			while (!meshSequence.JoinToolbar)
			{
				var new_point = new WindowDesigner();
				int comp_index = meshSequence.UncheckAssembly(new_point, gctm, conversionMode);
				if (comp_index == 0)
				{
					// the flag is 0, we can't swap triangles
					points[0] = new_point;

					// get the other two points
					for (int i = 1; i < 3; i++)
					{
						int c = meshSequence.UncheckAssembly(points[i], gctm, conversionMode);
					}
				}
				else
				{
					// can swap triangles
					if (comp_index == 1)
					{
						points[0] = points[1];
					}

					points[1] = points[2];
					points[2] = new_point;
				}

				FillTriangle(surface, alpha, points);
			}
		}

		/// <summary>
		/// Same two-row lattice walk as the strip overloads, drawing through the flat-surface
		/// FillTriangle.
		/// </summary>
		internal static void QuoteEmulator(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix gctm, int alpha, int conversionMode)
		{
			int vertices_per_row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (vertices_per_row < 2 || vertices_per_row > int.MaxValue / 2)
				return;

			var meshSequence = new SolutionList();
			if (!meshSequence.UnregisterTemplate(shading))
				return;

			var points = new WindowDesigner[vertices_per_row * 2];
			for (int i = 0; i < points.Length; i++)
				points[i] = new WindowDesigner();

			// get patches data
			if (!meshSequence.DeleteFunction(points, 0, vertices_per_row, gctm, conversionMode))
				return;

			int current_index = 0;
			while (true)
			{
				// set point array reference offset
				int current_offset = current_index * vertices_per_row;
				int last_offset = (1 - current_index) * vertices_per_row;

				// get one row of vertices
				if (!meshSequence.DeleteFunction(points, last_offset, vertices_per_row, gctm, conversionMode))
					return;

				var points3 = new WindowDesigner[3];
				for (int i = 1; i < vertices_per_row; i++)
				{
					points3[0] = points[current_offset + i];
					points3[1] = points[last_offset + i - 1];
					points3[2] = points[current_offset + i - 1];

					FillTriangle(surface, alpha, points3);

					points3[2] = points[last_offset + i];

					FillTriangle(surface, alpha, points3);
				}

				current_index = 1 - current_index;
			}
		}

		/// <summary>
		/// Flat-surface triangle fill with the same scanline and interpolation steps as the strip
		/// overloads. The byte order within each pixel entry depends on whether the surface holds
		/// ints or bytes.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, WindowDesigner[] vertices)
		{
			double min_y = vertices[0].generatorDisposed, max_y = vertices[0].generatorDisposed;
			for (int i = 1; i < 3; i++)
			{
				if (min_y > vertices[i].generatorDisposed)
					min_y = vertices[i].generatorDisposed;
				if (max_y < vertices[i].generatorDisposed)
					max_y = vertices[i].generatorDisposed;
			}

			if (min_y == max_y)
				return;

			int y0 = (int)Math.Floor(min_y);
			int y1 = (int)Math.Ceiling(max_y);
			if (y0 < 0) y0 = 0;

			int width = surface.Width;
			int height = surface.Height;

			// get rgba array
			byte[] rgba = new byte[4];

			var xis = new double[3];
			var update_area = new double[3];
			var xas = new double[3];
			var xads = new double[3];

			// The byte indices stay 0 and bitmap stays null until a surface kind is recognised
			// below.
			Array bitmap = null;
			int byteIndex0 = 0;
			int byteIndex1 = 0;
			int byteIndex2 = 0;
			int byteIndex3 = 0;

			var intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;

				byteIndex3 = 3;
				byteIndex0 = 2;
				byteIndex1 = 1;
				byteIndex2 = 0;
			}
			else
			{
				var byteSurface = surface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					byteIndex0 = 0;
					byteIndex1 = 1;
					byteIndex2 = 2;
					byteIndex3 = 3;

					bitmap = byteSurface.Bitmap;
				}
			}

			// set alpha value in byte array
			rgba[byteIndex3] = (byte)alpha;

			// don't draw outside of image
			if (y1 >= height)
				y1 = height - 1;

			for (int y = y0; y <= y1; y++)
			{
				int lines = 0;
				for (int i = 0; i < 3; i++)
				{
					// intersect the scanline with the triangle edge
					var first = vertices[i];
					var second = vertices[(i + 1) % 3];

					if (IntersectEdge(y, first.uriInitialized, first.generatorDisposed, second.uriInitialized, second.generatorDisposed, ref xis[lines]))
					{
						xas[lines] = first.childVersion + (second.childVersion - first.childVersion) * (y - first.generatorDisposed) / (second.generatorDisposed - first.generatorDisposed);
						xads[lines] = first.previousCaption + (second.previousCaption - first.previousCaption) * (y - first.generatorDisposed) / (second.generatorDisposed - first.generatorDisposed);
						update_area[lines] = first.activeSession + (second.activeSession - first.activeSession) * (y - first.generatorDisposed) / (second.generatorDisposed - first.generatorDisposed);
						lines++;
					}
				}

				if (lines == 2)
				{
					int left, right, lefti, righti;
					if (xis[0] < xis[1])
					{
						left = (int)Math.Floor(xis[0]);
						right = (int)Math.Ceiling(xis[1]);
						lefti = 0; righti = 1;
					}
					else
					{
						left = (int)Math.Floor(xis[1]);
						right = (int)Math.Ceiling(xis[0]);
						lefti = 1; righti = 0;
					}

					int x0 = left;
					int x1 = right;
					if (x0 < 0) x0 = 0;
					if (x1 > width) x1 = width;

					// calculate per pixel increment values
					double dac = (xas[righti] - xas[lefti]) / (right - left);
					double dal = (xads[righti] - xads[lefti]) / (right - left);
					double dau = (update_area[righti] - update_area[lefti]) / (right - left);

					// offset of a, compute color directly
					double bb = xas[lefti] + (x0 - left) * dac;
					double ab = xads[lefti] + (x0 - left) * dal;
					double a = update_area[lefti] + (x0 - left) * dau;
					for (int x = x0; x < x1; x++)
					{
						bb += dac;
						ab += dal;
						a += dau;

						// color values
						rgba[byteIndex0] = (byte)((bb) * 255 + 0.5);
						rgba[byteIndex1] = (byte)((ab) * 255 + 0.5);
						rgba[byteIndex2] = (byte)((a) * 255 + 0.5);
						// Offset (y * width + x) * 4 in the row-major array is a byte offset, so
						// it addresses the same pixel whether bitmap holds ints or bytes.
						Buffer.BlockCopy(rgba, 0, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		#endregion
	}
}
