/*
 * Rasterizes PDF shadings into 32-bit pixel surfaces. Function-based shadings are evaluated at
 * every pixel; axial and radial shadings are first sampled into a 256-entry color table and then
 * looked up per pixel; triangle meshes are read vertex by vertex and filled by a shared scanline
 * routine that interpolates color. Each shading kind has three overloads: one for row-indexed int
 * strips, one for row-indexed byte strips, and one for a generic surface that dispatches on
 * PdfIntRenderingSurface or PdfByteRenderingSurface and indexes a flat array. Every fill maps each
 * device pixel back through the inverse of transform before evaluating the shading, and pixels
 * outside the Domain or past a non-extended end keep their old contents. Int targets receive
 * opacity, red, green and blue from the high byte down, while byte targets receive red, green,
 * blue and opacity in byte order.
 */
using System;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Holds no state apart from the lockHeader constant; every drawing method is static and
	/// allocates its own table and pixel buffers on each call.
	/// </summary>
	internal class ActivatorCollection
	{
		/// <summary>
		/// Number of entries in the axial and radial color tables. An index at or above it lies
		/// past the end of the gradient and is drawn only when Extend[1] is set.
		/// </summary>
		internal const int lockHeader = 256;
		public ActivatorCollection()
		{
		}

		/// <summary>
		/// Builds the mapping from device pixels into the function domain. The shading's optional
		/// Matrix array replaces the default-constructed matrix, both it and a copy of transform
		/// are inverted, and the two inverses are combined by Multiply; ProcessToolbar runs each
		/// pixel through the result.
		/// </summary>
		private static PdfMatrix GetPixelToDomainMatrix(GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix matrix = new PdfMatrix();
			PdfCosArray matrixArr = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArr != null) {
				// The six array elements are read in order as the matrix coefficients; a Matrix
				// entry that is not an array keeps the default matrix.
				matrix = new PdfMatrix(matrixArr.GetElementAsNumber(0), matrixArr.GetElementAsNumber(1), matrixArr.GetElementAsNumber(2), matrixArr.GetElementAsNumber(3), matrixArr.GetElementAsNumber(4), matrixArr.GetElementAsNumber(5));
			}

			// Inverts copies, so the caller's transform and the shading's own matrix stay
			// unchanged.
			PdfMatrix invMatrix = new PdfMatrix(transform);
			invMatrix.Invert();

			PdfMatrix invMatrix2 = new PdfMatrix(matrix);
			invMatrix2.Invert();

			invMatrix.Multiply(invMatrix2, true);
			return invMatrix;
		}

		/// <summary>
		/// Finds where the horizontal row y crosses the edge from (x0, y0) to (x1, y1) and writes
		/// the crossing into x. Horizontal edges never match. The row range is half-open (lower end
		/// included, upper end excluded), so a vertex shared by two edges counts for only one of
		/// them. Example: edge (0,0)-(10,10) at y = 5 gives x = 0 + 10 * 5 / 10 = 5; at y = 10 it
		/// returns false.
		/// </summary>
		private static bool IntersectScanline(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1)
				return false;
			if (y0 < y1) {
				if (y < y0 || y >= y1)
					return false;
			} else {
				if (y < y1 || y >= y0)
					return false;
			}

			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Fills a function-based shading into an int strip. Every pixel is carried into domain
		/// space and tested against the Domain rectangle [x0 x1 y0 y1]. Inside it, the shading
		/// function is evaluated at that point and converted to RGB; outside it, the pixel keeps
		/// its previous contents. This costs one function evaluation per covered pixel, whereas the
		/// axial and radial fills use table lookups.
		/// </summary>
		internal static void ProcessToolbar(GraphicShading shading, PdfStripRenderingSurface<int> target, PdfMatrix transform, int opacity, int colorMode)
		{
			PdfMatrix matrix = GetPixelToDomainMatrix(shading, transform);
			if (matrix == null)
				return;
			// Without a Domain entry the unit square [0 1 0 1] is used; a shorter array stops
			// drawing because all four bounds are needed.
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domainArray.Length < 4)
				return;

			double x0, x1, y0, y1;
			x0 = domainArray.GetElementAsNumber(0);
			x1 = domainArray.GetElementAsNumber(1);
			y0 = domainArray.GetElementAsNumber(2);
			y1 = domainArray.GetElementAsNumber(3);

			int rWidth, rHeight;
			rWidth = target.Width;
			rHeight = target.Height;

			double[] args = new double[2];
			double[] pixelColor;


			const int alpha = 3;
			const int blue = 2;
			const int green = 1;
			const int red = 0;

			// ConvertToRgb writes the red, green and blue entries (0 to 2) for each pixel; the
			// packed int below takes opacity straight from the argument.
			byte[] bits32 = new byte[4];
			bits32[alpha] = (byte)opacity;
			var bitmap = target.Bitmap;
			for (int y = 0; y < rHeight; y++) {
				for (int x = 0; x < rWidth; x++) {
					double xd = x;
					double yd = y;
					// Pixels are sampled at their integer column and row, with no half-pixel
					// offset.
					matrix.TransformPoint(ref xd, ref yd);
					if (xd >= x0 && xd <= x1 && yd >= y0 && yd <= y1) {
						args[0] = xd;
						args[1] = yd;

						pixelColor = shading.CalculateColor(args);
						shading.ColorSpace.ConvertToRgb(pixelColor, 0, bits32, 0, colorMode);

						// Packs opacity, red, green and blue from the high byte down. For opacity
						// 255 and RGB (255, 128, 0) this gives 0xFFFF8000, which is a negative
						// int.
						int dat = (opacity << 24) + ((int)bits32[red] << 16) + ((int)bits32[green] << 8) + (int)bits32[blue];
						// Strip bitmaps are indexed by row first, then by column.
						bitmap[y][x] = dat;
					}
				}
			}
		}

		/// <summary>
		/// Same traversal as the int strip overload, but each covered pixel is copied as four raw
		/// bytes in red, green, blue, opacity order.
		/// </summary>
		internal static void ProcessToolbar(GraphicShading shading, PdfStripRenderingSurface<byte> target, PdfMatrix transform, int opacity, int colorMode)
		{
			PdfMatrix matrix = GetPixelToDomainMatrix(shading, transform);
			if (matrix == null)
				return;
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domainArray.Length < 4)
				return;

			double x0, x1, y0, y1;
			x0 = domainArray.GetElementAsNumber(0);
			x1 = domainArray.GetElementAsNumber(1);
			y0 = domainArray.GetElementAsNumber(2);
			y1 = domainArray.GetElementAsNumber(3);

			int rWidth, rHeight;
			rWidth = target.Width;
			rHeight = target.Height;

			double[] args = new double[2];
			double[] pixelColor;


			const int alpha = 3;
			const int blue = 2;
			const int green = 1;
			const int red = 0;

			byte[] bits32 = new byte[4];
			// Byte 3 is set once here; per-pixel updates go through ConvertToRgb at offset 0.
			bits32[alpha] = (byte)opacity;
			var bitmap = target.Bitmap;
			for (int y = 0; y < rHeight; y++) {
				for (int x = 0; x < rWidth; x++) {
					double xd = x;
					double yd = y;
					matrix.TransformPoint(ref xd, ref yd);
					if (xd >= x0 && xd <= x1 && yd >= y0 && yd <= y1) {
						args[0] = xd;
						args[1] = yd;

						pixelColor = shading.CalculateColor(args);
						shading.ColorSpace.ConvertToRgb(pixelColor, 0, bits32, 0, colorMode);

						// Column x starts at byte x * 4 of row y.
						Buffer.BlockCopy(bits32, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Draws an axial shading into an int strip. Coords give the axis from (ax, ay) to (bx,
		/// by). Each pixel, mapped back through the inverse of transform, is projected onto that
		/// axis as t = ((p - a) · (b - a)) / |b - a|², so t is 0 at the start point and 1 at the
		/// end. Colors are precomputed into a 256-entry table over the Domain [x0 x1], and t is
		/// turned into a table index by scaling it by 255.
		/// </summary>
		internal static void FreeToolbar(GraphicShading shading, PdfStripRenderingSurface<int> target, PdfMatrix transform, int opacity, int colorMode)
		{
			if (!((shading.CosShading[PdfNames.Coords] is PdfCosArray domainArray) && domainArray.Length >= 4))
				return;

			double ax, ay, bx, by;
			ax = domainArray.GetElementAsNumber(0);
			ay = domainArray.GetElementAsNumber(1);
			bx = domainArray.GetElementAsNumber(2);
			by = domainArray.GetElementAsNumber(3);

			// Domain defaults to 0 to 1; an entry with fewer than two numbers keeps the default.
			double x0 = 0, x1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray pairsOfDomains && pairsOfDomains.Length > 1) {
				x0 = pairsOfDomains.GetElementAsNumber(0);
				x1 = pairsOfDomains.GetElementAsNumber(1);
			}

			int rWidth, rHeight;
			rWidth = target.Width;
			rHeight = target.Height;

			double dx, dy, denom;
			dx = bx - ax;
			dy = by - ay;
			// The squared axis length normalizes the projection; for a = (0,0) and b = (100,0) it
			// is 10000.
			denom = dx * dx + dy * dy;

			PdfMatrix iMatrix = new PdfMatrix(transform);
			iMatrix.Invert();

			var bitmap = target.Bitmap;

			const int alpha = 3;
			const int blue = 2;
			const int green = 1;
			const int red = 0;

			// generate lut
			double[] args = new double[1];
			double[] pixelColor;
			// Four bytes per table entry, laid out so that one BlockCopy writes a whole pixel.
			byte[] lutBuf = new byte[256 * 4];
			byte[] bits24 = new byte[3];
			for (int i = 0; i < ActivatorCollection.lockHeader; ++i) {
				// Entry i samples the function at x0 + (x1 - x0) * i / 256; with the default
				// domain, entry 128 is evaluated at 0.5.
				args[0] = (x1 - x0) * i / 256 + x0;
				pixelColor = shading.CalculateColor(args);
				shading.ColorSpace.ConvertToRgb(pixelColor, 0, bits24, 0, colorMode);

				lutBuf[4 * i + alpha] = (byte)opacity;
				// The converted color is stored in reverse into bytes 2, 1 and 0, with opacity in
				// byte 3. Once BlockCopy places these bytes into an int on a little-endian
				// platform, the value matches the opacity, red, green, blue packing used by
				// ProcessToolbar.
				lutBuf[4 * i + blue] = bits24[0];
				lutBuf[4 * i + green] = bits24[1];
				lutBuf[4 * i + red] = bits24[2];
			}

			// fill with lut color
			for (int y = 0; y < rHeight; y++) {
				for (int x = 0; x < rWidth; x++) {
					double xDouble = x;
					double yDouble = y;
					iMatrix.TransformPoint(ref xDouble, ref yDouble);
					// Example: with a = (0,0), b = (100,0) and a pixel mapping to (25, 10), t =
					// (25 * 100 + 10 * 0) / 10000 = 0.25, which truncates to index 63.
					double matchingValue = ((xDouble - ax) * dx + (yDouble - ay) * dy) / denom;

					// The cast truncates toward zero. A t just above -1/255 still lands on index
					// 0, so only t of -1/255 or less counts as before the start. At the other end,
					// t just below 256/255 still stays on entry 255.
					int gradientIndex = (int)(matchingValue * 255);
					if (gradientIndex < 0) {
						// Before the start, an unextended shading leaves the pixel untouched and
						// an extended one clamps to the first entry; after the end, the same rule
						// applies with Extend[1] and the last entry.
						if (shading.Extend[0] == false)
							continue;
						gradientIndex = 0;
					} else if (gradientIndex >= ActivatorCollection.lockHeader) {
						if (shading.Extend[1] == false)
							continue;
						gradientIndex = 255;
					}

					// BlockCopy counts bytes rather than ints, so x * 4 addresses column x of the
					// int row.
					Buffer.BlockCopy(lutBuf, gradientIndex * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte strip variant of the axial fill. Only the table layout differs: the converted color
		/// goes into bytes 0 to 2 and opacity into byte 3, matching the red, green, blue, opacity
		/// order of byte surfaces.
		/// </summary>
		internal static void FreeToolbar(GraphicShading shading, PdfStripRenderingSurface<byte> target, PdfMatrix transform, int opacity, int colorMode)
		{
			if (!((shading.CosShading[PdfNames.Coords] is PdfCosArray domainArray) && domainArray.Length >= 4))
				return;

			double ax, ay, bx, by;
			ax = domainArray.GetElementAsNumber(0);
			ay = domainArray.GetElementAsNumber(1);
			bx = domainArray.GetElementAsNumber(2);
			by = domainArray.GetElementAsNumber(3);

			double x0 = 0, x1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray pairsOfDomains) {
				if (pairsOfDomains.Length > 1) {
					x0 = pairsOfDomains.GetElementAsNumber(0);
					x1 = pairsOfDomains.GetElementAsNumber(1);
				}
			}

			int rWidth, rHeight;
			rWidth = target.Width;
			rHeight = target.Height;

			double dx, dy, denom;
			dx = bx - ax;
			dy = by - ay;
			denom = dx * dx + dy * dy;

			PdfMatrix iMatrix = new PdfMatrix(transform);
			iMatrix.Invert();

			const int blue = 0;
			const int green = 1;
			const int red = 2;
			const int alpha = 3;

			var bitmap = target.Bitmap;

			// generate lut
			double[] args = new double[1];
			double[] pixelColor;
			byte[] lutBuf = new byte[256 * 4];
			byte[] bits24 = new byte[3];
			for (int i = 0; i < ActivatorCollection.lockHeader; ++i) {
				args[0] = (x1 - x0) * i / 256 + x0;
				pixelColor = shading.CalculateColor(args);
				shading.ColorSpace.ConvertToRgb(pixelColor, 0, bits24, 0, colorMode);

				lutBuf[4 * i + alpha] = (byte)opacity;
				// The converted color lands unchanged in bytes 0, 1 and 2 here, unlike the
				// reversed order of the int overload.
				lutBuf[4 * i + blue] = bits24[0];
				lutBuf[4 * i + green] = bits24[1];
				lutBuf[4 * i + red] = bits24[2];
			}

			// fill with lut color
			for (int y = 0; y < rHeight; y++) {
				for (int x = 0; x < rWidth; x++) {
					double xDouble = x;
					double yDouble = y;
					iMatrix.TransformPoint(ref xDouble, ref yDouble);
					double matchingValue = ((xDouble - ax) * dx + (yDouble - ay) * dy) / denom;

					int gradientIndex = (int)(matchingValue * 255);
					if (gradientIndex < 0) {
						if (shading.Extend[0] == false)
							continue;
						gradientIndex = 0;
					} else if (gradientIndex >= ActivatorCollection.lockHeader) {
						if (shading.Extend[1] == false)
							continue;
						gradientIndex = 255;
					}

					// Column x starts at byte x * 4 of the byte row.
					Buffer.BlockCopy(lutBuf, gradientIndex * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a radial shading into an int strip. Coords hold a start circle (x0, y0, R0) and an
		/// end circle (x1, y1, R1). For each pixel p the code solves for t in |p - c(t)| = r(t),
		/// with center and radius interpolated linearly between the two circles; this expands to
		/// aCapacity·t² + aBelow·t + aAfter = 0. The chosen root is looked up in a 256-entry table
		/// sampled over the Domain [t0 t1].
		/// </summary>
		internal static void SelectDevice(GraphicShading shading, PdfStripRenderingSurface<int> target, PdfMatrix transform, int opacity, int colorMode)
		{
			//--- retrieve Coords---
			if (!((shading.CosShading[PdfNames.Coords] is PdfCosArray coordsArray) && coordsArray.Length >= 6))
				return;

			double x0, y0, R0, x1, y1, R1;
			x0 = coordsArray.GetElementAsNumber(0);
			y0 = coordsArray.GetElementAsNumber(1);
			R0 = coordsArray.GetElementAsNumber(2);
			x1 = coordsArray.GetElementAsNumber(3);
			y1 = coordsArray.GetElementAsNumber(4);
			R1 = coordsArray.GetElementAsNumber(5);

			//--- retrieve Domain ---
			double t0 = 0, t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domainArray && domainArray.Length > 1) {
				t0 = domainArray.GetElementAsNumber(0);
				t1 = domainArray.GetElementAsNumber(1);
			}

			// The quadratic coefficient |c1 - c0|² - (R1 - R0)² does not depend on the pixel. It
			// is zero when one circle touches the other from inside, which reduces the equation to
			// a linear one.
			double aCapacity = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (R0 - R1) * (R0 - R1);

			int rWidth = target.Width;
			int rHeight = target.Height;

			PdfMatrix iMatrix = new PdfMatrix(transform);
			iMatrix.Invert();

			bool drawAlways = false;
			if (R0 > R1) {
				// drawAlways is set only when R0 > R1 and the center distance, truncated to an
				// integer, is less than R0 - R1. It makes the root choice prefer the smaller t.
				int dAC = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (dAC < R0 - R1) {
					// big circle is outside the small circle
					drawAlways = true;
				}
			}

			const int blue = 2;
			const int green = 1;
			const int red = 0;
			const int alpha = 3;

			var bitmap = target.Bitmap;

			// generate lut
			double[] args = new double[1];
			double[] pixelColor;
			byte[] lutBuf = new byte[256 * 4];
			byte[] bits24 = new byte[3];
			for (int i = 0; i < ActivatorCollection.lockHeader; ++i) {
				// Sampled like the axial table: entry i is evaluated at t0 + (t1 - t0) * i / 256.
				args[0] = (t1 - t0) * i / 256 + t0;
				pixelColor = shading.CalculateColor(args);
				shading.ColorSpace.ConvertToRgb(pixelColor, 0, bits24, 0, colorMode);

				lutBuf[4 * i + alpha] = (byte)opacity;
				lutBuf[4 * i + blue] = bits24[0];
				lutBuf[4 * i + green] = bits24[1];
				lutBuf[4 * i + red] = bits24[2];
			}

			for (int y = 0; y < rHeight; y++) {
				for (int x = 0; x < rWidth; x++) {
					double xd = x;
					double yd = y;
					iMatrix.TransformPoint(ref xd, ref yd);
					// aBelow and aAfter are this pixel's linear and constant coefficients: -2((p -
					// c0)·(c1 - c0) + R0(R1 - R0)) and |p - c0|² - R0².
					double aBelow = -2 * ((xd - x0) * (x1 - x0) + (yd - y0) * (y1 - y0) + R0 * (R1 - R0));
					double aAfter = (xd - x0) * (xd - x0) + (yd - y0) * (yd - y0) - R0 * R0;

					double matchingValue;
					if (aCapacity == 0) {
						// Linear case: t = -aAfter / aBelow. This path skips the negative-radius
						// test below.
						matchingValue = -aAfter / aBelow;
					} else {
						// A negative discriminant means no interpolated circle passes through the
						// pixel, so the pixel is left untouched.
						double delta = aBelow * aBelow - 4 * aCapacity * aAfter;
						if (delta < 0) {
							continue;
						}

						double rootDelta = Math.Sqrt(delta);
						double n1, n2;
						// The assignments are swapped for a negative aCapacity because dividing by
						// it flips the order; this keeps n1 never greater than n2.
						if (aCapacity > 0) {
							n1 = (-aBelow - rootDelta) / (2 * aCapacity);
							n2 = (-aBelow + rootDelta) / (2 * aCapacity);
						} else {
							n2 = (-aBelow - rootDelta) / (2 * aCapacity);
							n1 = (-aBelow + rootDelta) / (2 * aCapacity);
						}

						// With drawAlways, n1 is taken when it is not negative or the start is
						// extended, otherwise n2. In the normal case the larger root n2, the
						// circle reached last, is taken while it is at most 1 or the end is
						// extended, otherwise n1.
						if (drawAlways) {
							if (n1 >= 0 || shading.Extend[0] == true)
								matchingValue = n1;
							else
								matchingValue = n2;
						} else {
							if (n2 <= 1 || shading.Extend[1] == true)
								matchingValue = n2;
							else
								matchingValue = n1;
						}

						// A negative interpolated radius at the chosen t is no circle, so the
						// pixel is skipped. Example: R0 = 10, R1 = 0 and t = 1.5 give 10 - 15 =
						// -5.
						if (R0 + matchingValue * (R1 - R0) < 0)
							continue;
					}

					// Concentric example: c0 = c1 = (0,0), R0 = 0, R1 = 100, pixel at (50, 0).
					// Then aCapacity = -10000, aBelow = 0 and aAfter = 2500, so delta = 1e8, n2 =
					// 0.5 and n1 = -0.5. n2 is chosen, the radius is 50, and the index is 127.
					int gradientIndex = (int)(matchingValue * 255);
					if (gradientIndex < 0) {
						if (shading.Extend[0] == false)
							continue;
						gradientIndex = 0;
					}
					// The start and end checks are separate ifs, but an index cannot be both
					// negative and at least 256, so at most one of them applies.
					if (gradientIndex >= ActivatorCollection.lockHeader) {
						if (shading.Extend[1] == false)
							continue;
						gradientIndex = 255;
					}

					// Copies the table entry for the chosen index into column x of row y.
					Buffer.BlockCopy(lutBuf, gradientIndex * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte strip variant of the radial fill. The geometry and root choice are identical; only
		/// the table stores bytes as red, green, blue, opacity.
		/// </summary>
		internal static void SelectDevice(GraphicShading shading, PdfStripRenderingSurface<byte> target, PdfMatrix transform, int opacity, int colorMode)
		{
			//--- retrieve Coords---
			if (!((shading.CosShading[PdfNames.Coords] is PdfCosArray coordsArray) && coordsArray.Length >= 6))
				return;

			double x0, y0, R0, x1, y1, R1;
			x0 = coordsArray.GetElementAsNumber(0);
			y0 = coordsArray.GetElementAsNumber(1);
			R0 = coordsArray.GetElementAsNumber(2);
			x1 = coordsArray.GetElementAsNumber(3);
			y1 = coordsArray.GetElementAsNumber(4);
			R1 = coordsArray.GetElementAsNumber(5);

			//--- retrieve Domain ---
			double t0 = 0, t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domainArray) {
				if (domainArray.Length > 1) {
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			double aCapacity = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (R0 - R1) * (R0 - R1);

			int rWidth = target.Width;
			int rHeight = target.Height;

			PdfMatrix iMatrix = new PdfMatrix(transform);
			iMatrix.Invert();

			bool drawAlways = false;
			if (R0 > R1) {
				int dAC = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (dAC < R0 - R1) {
					// big circle is outside the small circle
					drawAlways = true;
				}
			}

			const int blue = 0;
			const int green = 1;
			const int red = 2;
			const int alpha = 3;

			var bitmap = target.Bitmap;

			// generate lut
			double[] args = new double[1];
			double[] pixelColor;
			byte[] lutBuf = new byte[256 * 4];
			byte[] bits24 = new byte[3];
			for (int i = 0; i < ActivatorCollection.lockHeader; ++i) {
				args[0] = (t1 - t0) * i / 256 + t0;
				pixelColor = shading.CalculateColor(args);
				shading.ColorSpace.ConvertToRgb(pixelColor, 0, bits24, 0, colorMode);

				// The converted color lands in bytes 0 to 2 in the order ConvertToRgb wrote it,
				// with opacity after it.
				lutBuf[4 * i + alpha] = (byte)opacity;
				lutBuf[4 * i + blue] = bits24[0];
				lutBuf[4 * i + green] = bits24[1];
				lutBuf[4 * i + red] = bits24[2];
			}

			for (int y = 0; y < rHeight; y++) {
				for (int x = 0; x < rWidth; x++) {
					double xd = x;
					double yd = y;
					iMatrix.TransformPoint(ref xd, ref yd);
					double aBelow = -2 * ((xd - x0) * (x1 - x0) + (yd - y0) * (y1 - y0) + R0 * (R1 - R0));
					double aAfter = (xd - x0) * (xd - x0) + (yd - y0) * (yd - y0) - R0 * R0;

					double matchingValue;
					if (aCapacity == 0) {
						matchingValue = -aAfter / aBelow;
					} else {
						double delta = aBelow * aBelow - 4 * aCapacity * aAfter;
						if (delta < 0) {
							continue;
						}

						double rootDelta = Math.Sqrt(delta);
						double n1, n2;
						if (aCapacity > 0) {
							n1 = (-aBelow - rootDelta) / (2 * aCapacity);
							n2 = (-aBelow + rootDelta) / (2 * aCapacity);
						} else {
							n2 = (-aBelow - rootDelta) / (2 * aCapacity);
							n1 = (-aBelow + rootDelta) / (2 * aCapacity);
						}

						if (drawAlways) {
							if (n1 >= 0 || shading.Extend[0] == true)
								matchingValue = n1;
							else
								matchingValue = n2;
						} else {
							if (n2 <= 1 || shading.Extend[1] == true)
								matchingValue = n2;
							else
								matchingValue = n1;
						}

						if (R0 + matchingValue * (R1 - R0) < 0)
							continue;
					}

					int gradientIndex = (int)(matchingValue * 255);
					if (gradientIndex < 0) {
						if (shading.Extend[0] == false)
							continue;
						gradientIndex = 0;
					}
					if (gradientIndex >= ActivatorCollection.lockHeader) {
						if (shading.Extend[1] == false)
							continue;
						gradientIndex = 255;
					}

					// Column x starts at byte x * 4 of the byte row.
					Buffer.BlockCopy(lutBuf, gradientIndex * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a free-form triangle mesh into an int strip. LineDictionary is prepared from the
		/// shading by SearchPane. Vertices are then read one at a time by NavigateLine, which also
		/// receives transform and colorMode, until UncheckDevice becomes true. The value
		/// NavigateLine returns decides how each new vertex joins the previous triangle, and every
		/// pass of the loop draws one triangle.
		/// </summary>
		internal static void DisconnectBookmark(GraphicShading shading, PdfStripRenderingSurface<int> target, PdfMatrix transform, int opacity, int colorMode)
		{
			var divide = new LineDictionary();

			if (!divide.SearchPane(shading))
				return;

			// Holds the three corners of the current triangle; later vertices replace entries by
			// reference.
			TreeNodeStack[] point = new TreeNodeStack[3] { new TreeNodeStack(), new TreeNodeStack(), new TreeNodeStack() };
			while (!divide.UncheckDevice) {
				TreeNodeStack temp = new TreeNodeStack();
				int loc = divide.NavigateLine(temp, transform, colorMode);

				// A return of 0 starts a new triangle: this vertex becomes the first corner, and
				// two more vertices are read straight into the second and third slots.
				if (loc == 0) {
					point[0] = temp;
					for (int a = 1; a < 3; a++) {
						int b = divide.NavigateLine(point[a], transform, colorMode);
					}
				} else {
					// Otherwise the new vertex becomes the third corner. A return of 1 keeps the
					// previous second and third vertices, and any other value keeps the previous
					// first and third. Example: A B C read with 0, then D with 1 gives B C D, then
					// E with 2 gives B D E.
					if (loc == 1) {
						point[0] = point[1];
					}

					point[1] = point[2];
					point[2] = temp;
				}

				// Runs after every loop pass, including the one that read three vertices, so each
				// triangle is drawn exactly once.
				FillTriangle(target, opacity, point);
			}
		}

		/// <summary>
		/// Byte strip variant of the free-form mesh reader; the control flow is identical, and
		/// triangles are drawn through the byte FillTriangle.
		/// </summary>
		internal static void DisconnectBookmark(GraphicShading shading, PdfStripRenderingSurface<byte> target, PdfMatrix transform, int opacity, int colorMode)
		{
			var divide = new LineDictionary();

			if (!divide.SearchPane(shading))
				return;

			TreeNodeStack[] point = new TreeNodeStack[3] { new TreeNodeStack(), new TreeNodeStack(), new TreeNodeStack() };
			while (!divide.UncheckDevice) {
				TreeNodeStack temp = new TreeNodeStack();
				int loc = divide.NavigateLine(temp, transform, colorMode);

				if (loc == 0) {
					point[0] = temp;
					for (int a = 1; a < 3; a++) {
						int b = divide.NavigateLine(point[a], transform, colorMode);
					}
				} else {
					if (loc == 1) {
						point[0] = point[1];
					}

					point[1] = point[2];
					point[2] = temp;
				}

				FillTriangle(target, opacity, point);
			}
		}

		/// <summary>
		/// Draws a lattice mesh into an int strip. VerticesPerRow gives the row length. Two rows
		/// share one array and alternate roles, so the row just read is the lower edge of one band
		/// and the upper edge of the next. ShowOutline fills count vertices starting at a given
		/// slot, and a false return ends drawing.
		/// </summary>
		internal static void AddConfig(GraphicShading shading, PdfStripRenderingSurface<int> target, PdfMatrix transform, int opacity, int colorMode)
		{
			int count = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			// At least two vertices per row are needed to form a cell; the upper limit keeps count
			// * 2 from overflowing int.
			if (count < 2 || count > int.MaxValue / 2)
				return;

			var divide = new LineDictionary();

			if (!divide.SearchPane(shading))
				return;

			TreeNodeStack[] point = new TreeNodeStack[count * 2];
			for (int i = 0; i < point.Length; i++) {
				point[i] = new TreeNodeStack();
			}

			// The first row goes into slots 0 to count - 1; if it cannot be read, nothing is
			// drawn.
			if (!divide.ShowOutline(point, 0, count, transform, colorMode))
				return;
			int ix = 0, oldStart, newStart;

			while (true) {
				oldStart = ix * count;
				// ix selects which half holds the previous row. Example with count = 3: the first
				// pass reads into slots 3 to 5 under slots 0 to 2, and the next pass overwrites
				// slots 0 to 2 with the third row.
				newStart = (1 - ix) * count;

				if (!divide.ShowOutline(point, newStart, count, transform, colorMode))
					break;

				TreeNodeStack[] threePoint = new TreeNodeStack[3];
				// Each cell between columns y - 1 and y is split into two triangles along the
				// diagonal from old[y] to new[y - 1]: (old[y], new[y-1], old[y-1]) and (old[y],
				// new[y-1], new[y]).
				for (int y = 1; y < count; y++) {
					threePoint[0] = point[oldStart + y];
					threePoint[1] = point[newStart + y - 1];
					threePoint[2] = point[oldStart + y - 1];

					FillTriangle(target, opacity, threePoint);

					// Only the third corner changes. FillTriangle only reads the array, so one
					// three-slot array serves every cell.
					threePoint[2] = point[newStart + y];
					FillTriangle(target, opacity, threePoint);
				}

				// Swaps the halves, so the row just read becomes the previous row for the next
				// band.
				ix = 1 - ix;
			}
		}

		/// <summary>
		/// Byte strip variant of the lattice mesh fill; the row handling is identical, and
		/// triangles are drawn through the byte FillTriangle.
		/// </summary>
		internal static void AddConfig(GraphicShading shading, PdfStripRenderingSurface<byte> target, PdfMatrix transform, int opacity, int colorMode)
		{
			int count = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (count < 2 || count > int.MaxValue / 2)
				return;

			var divide = new LineDictionary();

			if (!divide.SearchPane(shading))
				return;

			TreeNodeStack[] point = new TreeNodeStack[count * 2];
			for (int i = 0; i < point.Length; i++) {
				point[i] = new TreeNodeStack();
			}

			if (!divide.ShowOutline(point, 0, count, transform, colorMode))
				return;
			int ix = 0, oldStart, newStart;

			while (true) {
				oldStart = ix * count;
				newStart = (1 - ix) * count;

				if (!divide.ShowOutline(point, newStart, count, transform, colorMode))
					break;

				TreeNodeStack[] threePoint = new TreeNodeStack[3];
				for (int y = 1; y < count; y++) {
					threePoint[0] = point[oldStart + y];
					threePoint[1] = point[newStart + y - 1];
					threePoint[2] = point[oldStart + y - 1];

					FillTriangle(target, opacity, threePoint);

					threePoint[2] = point[newStart + y];
					FillTriangle(target, opacity, threePoint);
				}

				ix = 1 - ix;
			}
		}

		/// <summary>
		/// Fills one triangle into an int strip by scanlines. Each vertex's lockHeader and
		/// lastVariable serve as x and y in pixels, and activeSession, session and
		/// containerDisposed are color components scaled by 255 on output. Colors are interpolated
		/// first along the edges and then across each span. Rows run from the floor of the lowest y
		/// to the ceiling of the highest, clipped to the strip, and a row is filled only when
		/// exactly two edges cross it.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> target, int opacity, TreeNodeStack[] vertices)
		{
			double minY = vertices[0].lastVariable, maxY = vertices[0].lastVariable;
			for (int i = 1; i < 3; i++) {
				if (minY > vertices[i].lastVariable) {
					minY = vertices[i].lastVariable;
				}
				if (maxY < vertices[i].lastVariable) {
					maxY = vertices[i].lastVariable;
				}
			}

			// When all vertices share one y the triangle has no area and every edge is horizontal,
			// so nothing is drawn.
			if (minY == maxY)
				return;

			int y0 = (int)Math.Floor(minY), y1 = (int)Math.Ceiling(maxY);
			if (y0 < 0)
				y0 = 0;
			int rWidth, rHeight;
			rWidth = target.Width;
			rHeight = target.Height;

			// Rows are clipped to 0 through rHeight - 1 here; columns are clipped later for each
			// span.
			if (y1 >= rHeight)
				y1 = rHeight - 1;
			byte[] bits32 = new byte[4];
			// Opacity is fixed for the whole triangle; only bytes 0 to 2 change per pixel.
			bits32[3] = (byte)opacity;

			double[] cx = new double[3], cr, cg, cb;
			cr = new double[3];
			cg = new double[3];
			cb = new double[3];

			const int alpha = 3;
			// Bytes are ordered blue, green, red, opacity so that, on a little-endian platform,
			// the copied int reads opacity, red, green, blue from the high byte down, matching
			// ProcessToolbar.
			const int blue = 0;
			const int green = 1;
			const int red = 2;

			var bitmap = target.Bitmap;

			for (int iy = y0; iy <= y1; iy++) {
				int pCount = 0;
				for (int node = 0; node < 3; node++) {
					var node1 = vertices[node];
					var node2 = vertices[(node + 1) % 3];
					// Edges are visited as 0-1, 1-2 and 2-0. Each crossing stores its x in cx and
					// its interpolated color in cr, cg and cb at the same position.
					bool result = IntersectScanline(iy, node1.lockHeader, node1.lastVariable, node2.lockHeader, node2.lastVariable, ref cx[pCount]);
					if (result) {
						// Color uses the same fraction (iy - y start) / (y end - y start) as x.
						// The denominator cannot be zero, because horizontal edges were already
						// rejected.
						cr[pCount] = node1.activeSession + (node2.activeSession - node1.activeSession) * (iy - node1.lastVariable) / (node2.lastVariable - node1.lastVariable);
						cg[pCount] = node1.session + (node2.session - node1.session) * (iy - node1.lastVariable) / (node2.lastVariable - node1.lastVariable);
						cb[pCount] = node1.containerDisposed + (node2.containerDisposed - node1.containerDisposed) * (iy - node1.lastVariable) / (node2.lastVariable - node1.lastVariable);
						pCount++;
					}
				}

				if (pCount == 2) {
					int x0, x1, i0, i1;
					// Orders the two crossings left to right and widens the span outward with
					// floor and ceiling; crossings at 3.2 and 7.6 give x0 = 3 and x1 = 8.
					if (cx[0] < cx[1]) {
						x0 = (int)Math.Floor(cx[0]); x1 = (int)Math.Ceiling(cx[1]);
						i0 = 0; i1 = 1;
					} else {
						x0 = (int)Math.Floor(cx[1]); x1 = (int)Math.Ceiling(cx[0]);
						i0 = 1; i1 = 0;
					}

					int dx0 = x0, dx1 = x1;
					if (dx0 < 0) {
						dx0 = 0;
					}
					// dx1 is exclusive, so clamping it to rWidth keeps the last written column at
					// rWidth - 1.
					if (dx1 > rWidth) {
						dx1 = rWidth;
					}
					// Per-column color steps are taken over the unclipped span, so clipping at the
					// left only advances the starting color by dx0 - x0 steps.
					double dr = (cr[i1] - cr[i0]) / (x1 - x0), dg = (cg[i1] - cg[i0]) / (x1 - x0), db = (cb[i1] - cb[i0]) / (x1 - x0);
					double nodeR = cr[i0] + (dx0 - x0) * dr, nodeG = cg[i0] + (dx0 - x0) * dg, nodeB = cb[i0] + (dx0 - x0) * db;
					for (int ix = dx0; ix < dx1; ix++) {
						// Colors advance before each write, so column dx0 receives the color one
						// step past the left crossing.
						nodeR += dr;
						nodeG += dg;
						nodeB += db;
						// Adding 0.5 before the cast rounds to nearest; a component of 0.5 becomes
						// 128.
						bits32[red] = (byte)(nodeR * 255 + 0.5);
						bits32[green] = (byte)(nodeG * 255 + 0.5);
						bits32[blue] = (byte)(nodeB * 255 + 0.5);
						// Writes four bytes at byte offset ix * 4 of row iy.
						Buffer.BlockCopy(bits32, 0, bitmap[iy], ix * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte strip version of the triangle fill. The geometry is identical, and bytes are
		/// written as red, green, blue, opacity.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> target, int opacity, TreeNodeStack[] vertices)
		{
			double minY = vertices[0].lastVariable, maxY = vertices[0].lastVariable;
			for (int i = 1; i < 3; i++) {
				if (minY > vertices[i].lastVariable) {
					minY = vertices[i].lastVariable;
				}
				if (maxY < vertices[i].lastVariable) {
					maxY = vertices[i].lastVariable;
				}
			}

			if (minY == maxY)
				return;

			int y0 = (int)Math.Floor(minY), y1 = (int)Math.Ceiling(maxY);
			if (y0 < 0)
				y0 = 0;
			int rWidth, rHeight;
			rWidth = target.Width;
			rHeight = target.Height;

			if (y1 >= rHeight)
				y1 = rHeight - 1;
			byte[] bits32 = new byte[4];
			bits32[3] = (byte)opacity;

			double[] cx = new double[3], cr, cg, cb;
			cr = new double[3];
			cg = new double[3];
			cb = new double[3];

			const int alpha = 3;
			const int blue = 2;
			const int green = 1;
			const int red = 0;

			var bitmap = target.Bitmap;

			for (int iy = y0; iy <= y1; iy++) {
				int pCount = 0;
				for (int node = 0; node < 3; node++) {
					var node1 = vertices[node];
					var node2 = vertices[(node + 1) % 3];
					var result = IntersectScanline(iy, node1.lockHeader, node1.lastVariable, node2.lockHeader, node2.lastVariable, ref cx[pCount]);
					if (result) {
						cr[pCount] = node1.activeSession + (node2.activeSession - node1.activeSession) * (iy - node1.lastVariable) / (node2.lastVariable - node1.lastVariable);
						cg[pCount] = node1.session + (node2.session - node1.session) * (iy - node1.lastVariable) / (node2.lastVariable - node1.lastVariable);
						cb[pCount] = node1.containerDisposed + (node2.containerDisposed - node1.containerDisposed) * (iy - node1.lastVariable) / (node2.lastVariable - node1.lastVariable);
						pCount++;
					}
				}

				if (pCount == 2) {
					int x0, x1, i0, i1;
					if (cx[0] < cx[1]) {
						x0 = (int)Math.Floor(cx[0]); x1 = (int)Math.Ceiling(cx[1]);
						i0 = 0; i1 = 1;
					} else {
						x0 = (int)Math.Floor(cx[1]); x1 = (int)Math.Ceiling(cx[0]);
						i0 = 1; i1 = 0;
					}

					int dx0 = x0, dx1 = x1;
					if (dx0 < 0) {
						dx0 = 0;
					}
					if (dx1 > rWidth) {
						dx1 = rWidth;
					}
					double dr = (cr[i1] - cr[i0]) / (x1 - x0), dg = (cg[i1] - cg[i0]) / (x1 - x0), db = (cb[i1] - cb[i0]) / (x1 - x0);
					double nodeR = cr[i0] + (dx0 - x0) * dr, nodeG = cg[i0] + (dx0 - x0) * dg, nodeB = cb[i0] + (dx0 - x0) * db;
					for (int ix = dx0; ix < dx1; ix++) {
						nodeR += dr;
						nodeG += dg;
						nodeB += db;
						bits32[red] = (byte)(nodeR * 255 + 0.5);
						bits32[green] = (byte)(nodeG * 255 + 0.5);
						bits32[blue] = (byte)(nodeB * 255 + 0.5);
						Buffer.BlockCopy(bits32, 0, bitmap[iy], ix * 4, 4);
					}
				}
			}
		}


		// Generic implementation based on PdfIntRenderingSurface and PdfByteRenderingSurface

		internal static void ProcessToolbar(GraphicShading shading, PdfRenderingSurface target, PdfMatrix transform, int opacity, int colorMode)
		{
			// Generic surface version of the function-based fill. It uses the same mapping and
			// Domain test, then picks the bitmap by the surface's concrete type; surfaces of any
			// other type receive nothing.
			PdfMatrix matrix = GetPixelToDomainMatrix(shading, transform);
			if (matrix == null)
				return;
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domainArray.Length < 4)
				return;

			double x0, x1, y0, y1;
			x0 = domainArray.GetElementAsNumber(0);
			x1 = domainArray.GetElementAsNumber(1);
			y0 = domainArray.GetElementAsNumber(2);
			y1 = domainArray.GetElementAsNumber(3);

			int rWidth, rHeight;
			rWidth = target.Width;
			rHeight = target.Height;

			double[] args = new double[2];
			double[] pixelColor;

			const int alpha = 3;
			const int blue = 2;
			const int green = 1;
			const int red = 0;

			byte[] bits32 = new byte[4];
			bits32[alpha] = (byte)opacity;
			// Int surfaces store one packed int per pixel in a flat array, with row y starting at
			// element y * rWidth.
			if (target is PdfIntRenderingSurface surface) {
				var bitmap = surface.Bitmap;
				for (int y = 0; y < rHeight; y++) {
					for (int x = 0; x < rWidth; x++) {
						double xd = x;
						double yd = y;
						matrix.TransformPoint(ref xd, ref yd);
						if (xd >= x0 && xd <= x1 && yd >= y0 && yd <= y1) {
							args[0] = xd;
							args[1] = yd;

							pixelColor = shading.CalculateColor(args);
							shading.ColorSpace.ConvertToRgb(pixelColor, 0, bits32, 0, colorMode);

							// Same packing as the strip overload: opacity, red, green, blue from
							// the high byte down.
							int dat = (opacity << 24) + ((int)bits32[red] << 16) + ((int)bits32[green] << 8) + (int)bits32[blue];
							bitmap[y * rWidth + x] = dat;
						}
					}
				}

			} else if (target is PdfByteRenderingSurface byteSurface) {
				// Byte surfaces use four bytes per pixel, so pixel (x, y) starts at byte (y *
				// rWidth + x) * 4.
				var bitmap = byteSurface.Bitmap;
				for (int y = 0; y < rHeight; y++) {
					for (int x = 0; x < rWidth; x++) {
						double xd = x;
						double yd = y;
						matrix.TransformPoint(ref xd, ref yd);
						if (xd >= x0 && xd <= x1 && yd >= y0 && yd <= y1) {
							args[0] = xd;
							args[1] = yd;

							pixelColor = shading.CalculateColor(args);
							shading.ColorSpace.ConvertToRgb(pixelColor, 0, bits32, 0, colorMode);

							Buffer.BlockCopy(bits32, 0, bitmap, (y * rWidth + x) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Generic surface version of the axial fill. The bitmap and channel positions are taken
		/// from the concrete surface type. One byte offset, (y * rWidth + x) * 4, serves both
		/// kinds, because a pixel is four bytes either way.
		/// </summary>
		internal static void FreeToolbar(GraphicShading shading, PdfRenderingSurface target, PdfMatrix transform, int opacity, int colorMode)
		{
			if (!((shading.CosShading[PdfNames.Coords] is PdfCosArray domainArray) && domainArray.Length >= 4))
				return;

			double ax, ay, bx, by;
			ax = domainArray.GetElementAsNumber(0);
			ay = domainArray.GetElementAsNumber(1);
			bx = domainArray.GetElementAsNumber(2);
			by = domainArray.GetElementAsNumber(3);

			double x0 = 0, x1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray pairsOfDomains) {
				if (pairsOfDomains.Length > 1) {
					x0 = pairsOfDomains.GetElementAsNumber(0);
					x1 = pairsOfDomains.GetElementAsNumber(1);
				}
			}

			int rWidth, rHeight;
			rWidth = target.Width;
			rHeight = target.Height;

			double dx, dy, denom;
			dx = bx - ax;
			dy = by - ay;
			denom = dx * dx + dy * dy;

			PdfMatrix iMatrix = new PdfMatrix(transform);
			iMatrix.Invert();

			// Stays null for any other surface type, in which case the table is never built and
			// nothing is drawn.
			Array data = null;

			int alpha = 0;
			int blue = 0;
			int green = 0;
			int red = 0;
			// The int surface gets the reversed table layout of the int strip, and the byte
			// surface gets red, green, blue, opacity, as in the strip overloads.
			if (target is PdfIntRenderingSurface intSurface) {
				data = intSurface.Bitmap;
				alpha = 3; blue = 2; green = 1; red = 0;
			} else if (target is PdfByteRenderingSurface byteSurface) {
				blue = 0; green = 1; red = 2; alpha = 3;
				data = byteSurface.Bitmap;
			}

			if (data != null) {
				// generate lut
				double[] args = new double[1];
				double[] pixelColor;
				byte[] lutBuf = new byte[256 * 4];
				byte[] bits24 = new byte[3];
				for (int i = 0; i < ActivatorCollection.lockHeader; ++i) {
					args[0] = (x1 - x0) * i / 256 + x0;
					pixelColor = shading.CalculateColor(args);
					shading.ColorSpace.ConvertToRgb(pixelColor, 0, bits24, 0, colorMode);

					lutBuf[4 * i + alpha] = (byte)opacity;
					lutBuf[4 * i + blue] = bits24[0];
					lutBuf[4 * i + green] = bits24[1];
					lutBuf[4 * i + red] = bits24[2];
				}

				// fill with lut color
				for (int y = 0; y < rHeight; y++) {
					for (int x = 0; x < rWidth; x++) {
						double xDouble = x;
						double yDouble = y;
						iMatrix.TransformPoint(ref xDouble, ref yDouble);
						double matchingValue = ((xDouble - ax) * dx + (yDouble - ay) * dy) / denom;

						int gradientIndex = (int)(matchingValue * 255);
						if (gradientIndex < 0) {
							if (shading.Extend[0] == false)
								continue;
							gradientIndex = 0;
						} else if (gradientIndex >= ActivatorCollection.lockHeader) {
							if (shading.Extend[1] == false)
								continue;
							gradientIndex = 255;
						}

						// Buffer.BlockCopy takes either array as Array and counts in bytes, so the
						// same call fills int and byte bitmaps.
						Buffer.BlockCopy(lutBuf, gradientIndex * 4, data, (y * rWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Generic surface version of the radial fill; the quadratic, the root choice and the
		/// extend rules are the same as in the strip overloads.
		/// </summary>
		internal static void SelectDevice(GraphicShading shading, PdfRenderingSurface target, PdfMatrix transform, int opacity, int colorMode)
		{
			//--- retrieve Coords---
			if (!((shading.CosShading[PdfNames.Coords] is PdfCosArray coordsArray) && coordsArray.Length >= 6))
				return;

			double x0, y0, R0, x1, y1, R1;
			x0 = coordsArray.GetElementAsNumber(0);
			y0 = coordsArray.GetElementAsNumber(1);
			R0 = coordsArray.GetElementAsNumber(2);
			x1 = coordsArray.GetElementAsNumber(3);
			y1 = coordsArray.GetElementAsNumber(4);
			R1 = coordsArray.GetElementAsNumber(5);

			//--- retrieve Domain ---
			double t0 = 0, t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domainArray) {
				if (domainArray.Length > 1) {
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			double aCapacity = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (R0 - R1) * (R0 - R1);

			int rWidth = target.Width;
			int rHeight = target.Height;

			PdfMatrix iMatrix = new PdfMatrix(transform);
			iMatrix.Invert();

			bool drawAlways = false;
			if (R0 > R1) {
				int dAC = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (dAC < R0 - R1) {
					// big circle is outside the small circle
					drawAlways = true;
				}
			}

			// Stays null for surfaces that are neither int nor byte, which skips all drawing.
			Array data = null;

			int alpha = 0;
			int blue = 0;
			int green = 0;
			int red = 0;
			if (target is PdfIntRenderingSurface intSurface) {
				data = intSurface.Bitmap;
				alpha = 3; blue = 2; green = 1; red = 0;
			} else if (target is PdfByteRenderingSurface byteSurface) {
				blue = 0; green = 1; red = 2; alpha = 3;
				data = byteSurface.Bitmap;
			}

			if (data != null) {
				// generate lut
				double[] args = new double[1];
				double[] pixelColor;
				byte[] lutBuf = new byte[256 * 4];
				byte[] bits24 = new byte[3];
				for (int i = 0; i < ActivatorCollection.lockHeader; ++i) {
					args[0] = (t1 - t0) * i / 256 + t0;
					pixelColor = shading.CalculateColor(args);
					shading.ColorSpace.ConvertToRgb(pixelColor, 0, bits24, 0, colorMode);

					lutBuf[4 * i + alpha] = (byte)opacity;
					lutBuf[4 * i + blue] = bits24[0];
					lutBuf[4 * i + green] = bits24[1];
					lutBuf[4 * i + red] = bits24[2];
				}

				for (int y = 0; y < rHeight; y++) {
					for (int x = 0; x < rWidth; x++) {
						double xd = x;
						double yd = y;
						iMatrix.TransformPoint(ref xd, ref yd);
						double aBelow = -2 * ((xd - x0) * (x1 - x0) + (yd - y0) * (y1 - y0) + R0 * (R1 - R0));
						double aAfter = (xd - x0) * (xd - x0) + (yd - y0) * (yd - y0) - R0 * R0;

						double matchingValue;
						if (aCapacity == 0) {
							matchingValue = -aAfter / aBelow;
						} else {
							double delta = aBelow * aBelow - 4 * aCapacity * aAfter;
							if (delta < 0) {
								continue;
							}

							double rootDelta = Math.Sqrt(delta);
							double n1, n2;
							if (aCapacity > 0) {
								n1 = (-aBelow - rootDelta) / (2 * aCapacity);
								n2 = (-aBelow + rootDelta) / (2 * aCapacity);
							} else {
								n2 = (-aBelow - rootDelta) / (2 * aCapacity);
								n1 = (-aBelow + rootDelta) / (2 * aCapacity);
							}

							if (drawAlways) {
								if (n1 >= 0 || shading.Extend[0] == true)
									matchingValue = n1;
								else
									matchingValue = n2;
							} else {
								if (n2 <= 1 || shading.Extend[1] == true)
									matchingValue = n2;
								else
									matchingValue = n1;
							}

							if (R0 + matchingValue * (R1 - R0) < 0)
								continue;
						}

						int gradientIndex = (int)(matchingValue * 255);
						if (gradientIndex < 0) {
							if (shading.Extend[0] == false)
								continue;
							gradientIndex = 0;
						}
						if (gradientIndex >= ActivatorCollection.lockHeader) {
							if (shading.Extend[1] == false)
								continue;
							gradientIndex = 255;
						}

						// Writes the chosen table entry at the pixel's flat byte offset.
						Buffer.BlockCopy(lutBuf, gradientIndex * 4, data, (y * rWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Generic surface version of the free-form mesh reader; it draws through the generic
		/// FillTriangle.
		/// </summary>
		internal static void DisconnectBookmark(GraphicShading shading, PdfRenderingSurface target, PdfMatrix transform, int opacity, int colorMode)
		{
			var divide = new LineDictionary();

			if (!divide.SearchPane(shading))
				return;

			TreeNodeStack[] point = new TreeNodeStack[3] { new TreeNodeStack(), new TreeNodeStack(), new TreeNodeStack() };
			while (!divide.UncheckDevice) {
				TreeNodeStack temp = new TreeNodeStack();
				int loc = divide.NavigateLine(temp, transform, colorMode);

				if (loc == 0) {
					point[0] = temp;
					for (int a = 1; a < 3; a++) {
						int b = divide.NavigateLine(point[a], transform, colorMode);
					}
				} else {
					if (loc == 1) {
						point[0] = point[1];
					}

					point[1] = point[2];
					point[2] = temp;
				}

				FillTriangle(target, opacity, point);
			}
		}

		/// <summary>
		/// Generic surface version of the lattice mesh fill; the two-row alternation and cell split
		/// are the same as in the strip overloads.
		/// </summary>
		internal static void AddConfig(GraphicShading shading, PdfRenderingSurface target, PdfMatrix transform, int opacity, int colorMode)
		{
			int count = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (count < 2 || count > int.MaxValue / 2)
				return;

			var divide = new LineDictionary();

			if (!divide.SearchPane(shading))
				return;

			TreeNodeStack[] point = new TreeNodeStack[count * 2];
			for (int i = 0; i < point.Length; i++) {
				point[i] = new TreeNodeStack();
			}

			if (!divide.ShowOutline(point, 0, count, transform, colorMode))
				return;
			int ix = 0, oldStart, newStart;

			while (true) {
				oldStart = ix * count;
				newStart = (1 - ix) * count;

				if (!divide.ShowOutline(point, newStart, count, transform, colorMode))
					break;

				TreeNodeStack[] threePoint = new TreeNodeStack[3];
				for (int y = 1; y < count; y++) {
					threePoint[0] = point[oldStart + y];
					threePoint[1] = point[newStart + y - 1];
					threePoint[2] = point[oldStart + y - 1];

					FillTriangle(target, opacity, threePoint);

					threePoint[2] = point[newStart + y];
					FillTriangle(target, opacity, threePoint);
				}

				ix = 1 - ix;
			}
		}

		/// <summary>
		/// Generic surface version of the triangle fill. The int surface gets blue, green, red,
		/// opacity bytes and the byte surface gets red, green, blue, opacity. Both are addressed at
		/// byte (iy * rWidth + ix) * 4 in a flat array.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface target, int opacity, TreeNodeStack[] vertices)
		{
			double minY = vertices[0].lastVariable, maxY = vertices[0].lastVariable;
			for (int i = 1; i < 3; i++) {
				if (minY > vertices[i].lastVariable) {
					minY = vertices[i].lastVariable;
				}
				if (maxY < vertices[i].lastVariable) {
					maxY = vertices[i].lastVariable;
				}
			}

			if (minY == maxY)
				return;

			int y0 = (int)Math.Floor(minY), y1 = (int)Math.Ceiling(maxY);
			if (y0 < 0)
				y0 = 0;
			int rWidth, rHeight;
			rWidth = target.Width;
			rHeight = target.Height;

			if (y1 >= rHeight)
				y1 = rHeight - 1;
			byte[] bits32 = new byte[4];
			bits32[3] = (byte)opacity;

			double[] cx = new double[3], cr, cg, cb;
			cr = new double[3];
			cg = new double[3];
			cb = new double[3];

			Array data = null;

			int alpha = 0;
			int blue = 0;
			int green = 0;
			int red = 0;
			if (target is PdfIntRenderingSurface intSurface) {
				data = intSurface.Bitmap;
				alpha = 3; blue = 0; green = 1; red = 2;
			} else if (target is PdfByteRenderingSurface byteSurface) {
				blue = 2; green = 1; red = 0; alpha = 3;
				data = byteSurface.Bitmap;
			}

			for (int iy = y0; iy <= y1; iy++) {
				int pCount = 0;
				for (int node = 0; node < 3; node++) {
					var node1 = vertices[node];
					var node2 = vertices[(node + 1) % 3];
					bool result = IntersectScanline(iy, node1.lockHeader, node1.lastVariable, node2.lockHeader, node2.lastVariable, ref cx[pCount]);
					if (result) {
						cr[pCount] = node1.activeSession + (node2.activeSession - node1.activeSession) * (iy - node1.lastVariable) / (node2.lastVariable - node1.lastVariable);
						cg[pCount] = node1.session + (node2.session - node1.session) * (iy - node1.lastVariable) / (node2.lastVariable - node1.lastVariable);
						cb[pCount] = node1.containerDisposed + (node2.containerDisposed - node1.containerDisposed) * (iy - node1.lastVariable) / (node2.lastVariable - node1.lastVariable);
						pCount++;
					}
				}

				if (pCount == 2) {
					int x0, x1, i0, i1;
					if (cx[0] < cx[1]) {
						x0 = (int)Math.Floor(cx[0]); x1 = (int)Math.Ceiling(cx[1]);
						i0 = 0; i1 = 1;
					} else {
						x0 = (int)Math.Floor(cx[1]); x1 = (int)Math.Ceiling(cx[0]);
						i0 = 1; i1 = 0;
					}

					int dx0 = x0, dx1 = x1;
					if (dx0 < 0) {
						dx0 = 0;
					}
					if (dx1 > rWidth) {
						dx1 = rWidth;
					}
					double dr = (cr[i1] - cr[i0]) / (x1 - x0), dg = (cg[i1] - cg[i0]) / (x1 - x0), db = (cb[i1] - cb[i0]) / (x1 - x0);
					double nodeR = cr[i0] + (dx0 - x0) * dr, nodeG = cg[i0] + (dx0 - x0) * dg, nodeB = cb[i0] + (dx0 - x0) * db;
					for (int ix = dx0; ix < dx1; ix++) {
						nodeR += dr;
						nodeG += dg;
						nodeB += db;
						bits32[red] = (byte)(nodeR * 255 + 0.5);
						bits32[green] = (byte)(nodeG * 255 + 0.5);
						bits32[blue] = (byte)(nodeB * 255 + 0.5);
						// The flat byte offset covers row iy and column ix for either bitmap type.
						Buffer.BlockCopy(bits32, 0, data, (iy * rWidth + ix) * 4, 4);
					}
				}
			}
		}
	}
}
