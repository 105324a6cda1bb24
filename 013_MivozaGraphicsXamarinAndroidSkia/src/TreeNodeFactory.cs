/*
 * Rasterizes PDF-style smooth shadings into device-space rendering surfaces, with one group of
 * static methods per shading kind: a function sampled over a two-dimensional domain
 * (TestSolution), axial and radial gradients (UpdateMenuItem, OpenBitmap), and triangle meshes
 * read either as a free-form stream (DeleteAction) or as a lattice of rows (InsertResource). Each
 * kind has three overloads: a strip surface of packed int pixels, a strip surface of byte pixels,
 * and a plain PdfRenderingSurface whose flat int or byte bitmap is found by a type test. The
 * gradient methods map each device pixel back through the inverted transform into shading space.
 * The mesh methods receive vertices that are already transformed and scan-convert each triangle in
 * FillTriangle, which gets its edge crossings from IntersectScanline. Int surfaces receive bytes
 * in blue, green, red, alpha order and byte surfaces in red, green, blue, alpha order, and pixels
 * a shading does not cover are left as they were.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Holds only static drawing routines. The instance constructor does nothing and no state is
    /// kept between calls, so every call builds its own palettes, buffers and readers.
    /// </summary>
    internal class TreeNodeFactory
    {
        /// <summary>
        /// Number of entries in the colour palette that the axial and radial methods build; each
        /// entry takes four bytes, which is why their palettes are 1024 bytes long.
        /// </summary>
        internal const int userDataList = 256;

        public TreeNodeFactory()
		{
		}

        /// <summary>
        /// Builds the matrix that takes a device pixel back into shading space: the inverse of the
        /// device transform combined with the inverse of the shading's own Matrix entry. When that
        /// entry is missing or is not an array, a fresh PdfMatrix is used in its place.
        /// </summary>
        private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[MivaFen.Core.PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				// The six numbers are passed to the PdfMatrix constructor in array order.
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			// The transform is copied before Invert so that the caller's matrix is not changed in
			// place.
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			shadingMatrix = new PdfMatrix(shadingMatrix);
			shadingMatrix.Invert();
			inverse.Multiply(shadingMatrix, true);
			return inverse;
		}

        /// <summary>
        /// Finds where the scanline y = scanY crosses the edge from (x0, y0) to (x1, y1) and writes
        /// that x into the ref parameter. The edge's y range is half-open, with the lower end
        /// included and the upper end excluded, so a vertex shared by two edges is counted once and
        /// a scanline through a triangle normally gives exactly two crossings. Horizontal edges
        /// never count. Example: edge (0,0)-(10,10) with scanY 4 gives x = 0 + 10 * 4 / 10 = 4,
        /// while scanY 10 returns false.
        /// </summary>
        private static bool IntersectScanline(int scanY, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1)
			{
				return false;
			}
			if (y0 < y1)
			{
				if (scanY < y0 || scanY >= y1)
				{
					return false;
				}
			}
			else
			{
				if (scanY < y1 || scanY >= y0)
				{
					return false;
				}
			}
			// Linear interpolation along the edge. y1 - y0 is non-zero here because equal ends
			// already returned false.
			x = x0 + (x1 - x0) * (double)(scanY - y0) / (double)(y1 - y0);
			return true;
		}

        /// <summary>
        /// Paints a function shading on an int strip surface. Every pixel of every row is mapped
        /// through the inverse matrix, and when the mapped point lands inside Domain the pixel gets
        /// the colour the shading function computes for that point. The colour is packed as alpha,
        /// red, green and blue from high bits to low bits, and pixels that map outside Domain are
        /// not written.
        /// </summary>
        internal static void TestSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PdfMatrix inverse = TreeNodeFactory.GetInverseShadingMatrix(shading, transform);
			if (inverse == null)
			{
				return;
			}
			// Domain is read as xmin, xmax, ymin, ymax. When it is absent, the unit square from 0
			// to 1 on both axes is used, and an array shorter than four draws nothing.
			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			// point and rgba are allocated once and reused for every pixel, so the shading
			// function and the colour conversion see the same buffers on each call.
			double[] point = new double[2];
			byte[] rgba = new byte[4];
			// Set once before the loop. The packed int below takes alpha from the parameter and
			// only the three colour bytes from rgba.
			rgba[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					// Pixels are sampled at their integer corner coordinates, not at their
					// centres.
					double x = (double)column;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					// The bounds are inclusive at both ends, so a point exactly on the domain edge
					// is painted.
					if (!(x < minX) && !(x > maxX))
					{
						if (!(y < minY) && !(y > maxY))
						{
							point[0] = x;
							point[1] = y;
							double[] color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorFlags);
							// Example: alpha 255 with rgba 10, 20, 30 packs to the bit pattern
							// 0xFF0A141E, with red in bits 16 to 23 and blue in the low byte.
							bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
			}
		}

		/// <summary>
		/// Same as the int strip version, except that each pixel is four bytes in the row array,
		/// copied from rgba in red, green, blue, alpha order.
		/// </summary>
		internal static void TestSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PdfMatrix inverse = TreeNodeFactory.GetInverseShadingMatrix(shading, transform);
			if (inverse == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					if (!(x < minX) && !(x > maxX))
					{
						if (!(y < minY) && !(y > maxY))
						{
							point[0] = x;
							point[1] = y;
							double[] color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorFlags);
							// Buffer.BlockCopy offsets are in bytes, so column * 4 is the pixel's
							// first byte. All four bytes of rgba are copied, including the alpha
							// byte set before the loop.
							Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Paints an axial gradient on an int strip surface. Coords gives the axis from (x0, y0) to
		/// (x1, y1), and each pixel is mapped into shading space and projected onto that axis to
		/// get t, with 0 at the start and 1 at the end. Colours are not computed per pixel: a
		/// 256-entry palette samples the shading function across Domain once, and each pixel copies
		/// the entry its t selects. Extend decides whether pixels before the start or past the end
		/// take the first or last entry, or are left untouched.
		/// </summary>
		internal static void UpdateMenuItem(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			// Default parameter range, used when Domain is absent or has fewer than two numbers.
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// Squared axis length, the divisor of the projection below; using the square means the
			// projection needs no square root.
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			int[][] bitmap = surface.Bitmap;
			// Byte positions within a palette entry for an int surface: blue first and alpha last.
			// Copying the four bytes into an int element then gives alpha in the high byte and
			// blue in the low byte on a little-endian platform, the same layout TestSolution
			// builds by shifting.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			// Palette entry n uses the function input t0 + (t1 - t0) * n / 256. With Domain 0 to
			// 1, entry 0 samples 0, entry 128 samples 0.5 and entry 255 samples about 0.996.
			for (int entry = 0; entry < TreeNodeFactory.userDataList; entry++)
			{
				input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);
				palette[4 * entry + alphaIndex] = (byte)alpha;
				palette[4 * entry + redIndex] = rgb[0];
				palette[4 * entry + greenIndex] = rgb[1];
				palette[4 * entry + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					// Scalar projection of the pixel onto the axis, divided by the squared length
					// so that the start maps to 0 and the end to 1. Example: axis (0,0) to (100,0)
					// and a pixel mapped to (50, 30) give t = 5000 / 10000 = 0.5, which becomes
					// index 127.
					double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
					// The cast truncates toward zero, so t between 0 and 1 gives indices 0 to 255,
					// and index 256 needs t of at least 256/255.
					int index = (int)(t * 255.0);
					if (index < 0)
					{
						// Extend[0] governs the area before the start point: when false the pixel
						// is skipped, and when true it takes the first palette entry.
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else
					{
						if (index >= 256)
						{
							// Extend[1] does the same past the end point, clamping to the last
							// entry.
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
					}
					// Copies one four-byte palette entry into the int row. The destination offset
					// is in bytes, so column * 4 addresses the int at index column.
					Buffer.BlockCopy(palette, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same axial gradient on a byte strip surface; the only difference is that palette entries
		/// are laid out red, green, blue, alpha to match the byte rows.
		/// </summary>
		internal static void UpdateMenuItem(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			// Byte order of a palette entry for byte surfaces, matching what TestSolution writes
			// to them.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			for (int entry = 0; entry < TreeNodeFactory.userDataList; entry++)
			{
				input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);
				palette[4 * entry + alphaIndex] = (byte)alpha;
				palette[4 * entry + redIndex] = rgb[0];
				palette[4 * entry + greenIndex] = rgb[1];
				palette[4 * entry + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
					int index = (int)(t * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else
					{
						if (index >= 256)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
					}
					Buffer.BlockCopy(palette, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a radial gradient on an int strip surface. Coords gives a start circle (x0, y0,
		/// r0) and an end circle (x1, y1, r1). For each pixel the code solves for the t whose
		/// interpolated circle passes through the mapped point, then picks one of the two roots
		/// according to Extend and to whether the start circle encloses the end, and copies the
		/// palette entry for that t. Pixels with no real solution, with a negative interpolated
		/// radius, or outside the range Extend allows are left untouched.
		/// </summary>
		internal static void OpenBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			// Coefficient a of a t^2 + b t + c = 0, which holds when point p lies on the circle
			// centred at c0 + t(c1 - c0) with radius r0 + t(r1 - r0). It depends only on the two
			// circles, so it is computed once; when it is zero the equation is linear.
			double quadratic = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			// True when the start circle is larger and its centre distance leaves the end circle
			// wholly inside it. The root choice below then favours the smaller t instead of the
			// larger one.
			bool startContainsEnd = false;
			if (r0 > r1)
			{
				// The distance is truncated to an int before the comparison. Example: centres 3
				// and 4 apart give 5, and r0 10 with r1 2 then gives 5 < 8, so the start circle
				// encloses the end circle.
				int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (centerDistance < r0 - r1)
				{
					startContainsEnd = true;
				}
			}
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			for (int entry = 0; entry < TreeNodeFactory.userDataList; entry++)
			{
				input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);
				palette[4 * entry + alphaIndex] = (byte)alpha;
				palette[4 * entry + redIndex] = rgb[0];
				palette[4 * entry + greenIndex] = rgb[1];
				palette[4 * entry + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					// Coefficient b, built from (p - c0) projected onto the centre offset plus the
					// radius term. It depends on the pixel, so it is recomputed here.
					double linear = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					// Coefficient c: the squared distance from the start centre minus the squared
					// start radius, which is negative when the point is inside the start circle.
					double constant = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					if (quadratic == 0.0)
					{
						// With a zero quadratic term, the single root of b t + c = 0 is taken
						// directly, and the radius test below is not applied.
						t = -constant / linear;
					}
					else
					{
						double discriminant = linear * linear - 4 * quadratic * constant;
						// No real root means no circle of the family passes through the point, so
						// the pixel is not painted.
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double tLow;
						double tHigh;
						// For a > 0 the minus branch gives the smaller root. For a < 0 the
						// division flips the order, so the roots are swapped to keep tLow the
						// smaller one.
						if (quadratic > 0.0)
						{
							tLow = (-linear - root) / (2 * quadratic);
							tHigh = (-linear + root) / (2 * quadratic);
						}
						else
						{
							tHigh = (-linear - root) / (2 * quadratic);
							tLow = (-linear + root) / (2 * quadratic);
						}
						// When the start circle encloses the end, the smaller root is used if it
						// is non-negative or Extend[0] allows values before the start; otherwise
						// the larger root is used. In the other case the larger root is used if it
						// does not pass 1 or Extend[1] allows it; otherwise the smaller. Example:
						// concentric circles at the origin with r0 0 and r1 100 and a pixel at
						// (50, 0) give a = -10000, b = 0, c = 2500 and roots 0.5 and -0.5, and t =
						// 0.5 is chosen.
						if (startContainsEnd)
						{
							if (tLow >= 0.0 || shading.Extend[0])
							{
								t = tLow;
							}
							else
							{
								t = tHigh;
							}
						}
						else
						{
							if (tHigh <= 1.0 || shading.Extend[1])
							{
								t = tHigh;
							}
							else
							{
								t = tLow;
							}
						}
						// A negative interpolated radius is not a circle, so the pixel is left
						// untouched. In the example above, r = 0 + 0.5 * 100 = 50, and the pixel
						// gets palette entry 127.
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					// Uses the same truncating index and Extend clamping as the axial methods,
					// here written as two separate tests.
					int index = (int)(t * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(palette, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same radial gradient on a byte strip surface, with palette entries in red, green, blue,
		/// alpha order.
		/// </summary>
		internal static void OpenBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double quadratic = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			bool startContainsEnd = false;
			if (r0 > r1)
			{
				int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (centerDistance < r0 - r1)
				{
					startContainsEnd = true;
				}
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			for (int entry = 0; entry < TreeNodeFactory.userDataList; entry++)
			{
				input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);
				palette[4 * entry + alphaIndex] = (byte)alpha;
				palette[4 * entry + redIndex] = rgb[0];
				palette[4 * entry + greenIndex] = rgb[1];
				palette[4 * entry + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					double linear = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double constant = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					if (quadratic == 0.0)
					{
						t = -constant / linear;
					}
					else
					{
						double discriminant = linear * linear - 4 * quadratic * constant;
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double tLow;
						double tHigh;
						if (quadratic > 0.0)
						{
							tLow = (-linear - root) / (2 * quadratic);
							tHigh = (-linear + root) / (2 * quadratic);
						}
						else
						{
							tHigh = (-linear - root) / (2 * quadratic);
							tLow = (-linear + root) / (2 * quadratic);
						}
						if (startContainsEnd)
						{
							if (tLow >= 0.0 || shading.Extend[0])
							{
								t = tLow;
							}
							else
							{
								t = tHigh;
							}
						}
						else
						{
							if (tHigh <= 1.0 || shading.Extend[1])
							{
								t = tHigh;
							}
							else
							{
								t = tLow;
							}
						}
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					int index = (int)(t * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(palette, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a free-form triangle mesh on an int strip surface. A PartitionConverter is
		/// prepared from the shading by ToggleDialog, and if that returns false nothing is drawn.
		/// Each loop reads one vertex, passing the transform and colour flags, together with an int
		/// flag. FillTriangle is called once per loop, so every vertex read after the first
		/// triangle produces a triangle of its own.
		/// </summary>
		internal static void DeleteAction(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PartitionConverter reader = new PartitionConverter();
			if (!reader.ToggleDialog(shading))
			{
				return;
			}
			// Seeded with blank vertices so that the flag 1 and flag 2 branches always have three
			// entries to shift, even if the stream does not start with flag 0.
			MenuItemStream[] triangle = new MenuItemStream[3];
			for (int i = 0; i < 3; i++)
			{
				triangle[i] = new MenuItemStream();
			}
			while (!reader.JoinStore)
			{
				MenuItemStream vertex = new MenuItemStream();
				int edgeFlag = reader.UnregisterPlugin(vertex, transform, colorFlags);
				// Flag 0 starts a fresh triangle from this vertex plus two more, which are read
				// into the existing triangle[1] and triangle[2] objects. The flags returned for
				// those two reads are not used.
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.UnregisterPlugin(triangle[i], transform, colorFlags);
					}
				}
				else
				{
					// Flag 1 keeps the last two vertices and adds the new one, giving (old 1, old
					// 2, new). Any other flag keeps the first and last, giving (old 0, old 2,
					// new). Example: after triangle A, B, C, flag 1 with vertex D draws B, C, D
					// and flag 2 draws A, C, D.
					if (edgeFlag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Same triangle stream on a byte strip surface; only the FillTriangle overload differs.
		/// </summary>
		internal static void DeleteAction(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PartitionConverter reader = new PartitionConverter();
			if (!reader.ToggleDialog(shading))
			{
				return;
			}
			MenuItemStream[] triangle = new MenuItemStream[3];
			for (int i = 0; i < 3; i++)
			{
				triangle[i] = new MenuItemStream();
			}
			while (!reader.JoinStore)
			{
				MenuItemStream vertex = new MenuItemStream();
				int edgeFlag = reader.UnregisterPlugin(vertex, transform, colorFlags);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.UnregisterPlugin(triangle[i], transform, colorFlags);
					}
				}
				else
				{
					if (edgeFlag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Draws a lattice mesh on an int strip surface. VerticesPerRow, read from the shading and
		/// truncated to an int, must be at least 2. Vertices arrive one row at a time, and each
		/// pair of neighbouring rows is split into quads that are filled as two triangles each.
		/// </summary>
		internal static void InsertResource(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}
			PartitionConverter reader = new PartitionConverter();
			if (!reader.ToggleDialog(shading))
			{
				return;
			}
			// Two rows of vertices share one array: indices 0 to VerticesPerRow - 1 and
			// VerticesPerRow to 2 * VerticesPerRow - 1. The two halves alternate between current
			// row and next row, so only two rows are held at once.
			MenuItemStream[] rows = new MenuItemStream[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new MenuItemStream();
			}
			// The first row goes into the lower half. If ChangePlugin returns false for it,
			// nothing is drawn.
			if (!reader.ChangePlugin(rows, 0, verticesPerRow, transform, colorFlags))
			{
				return;
			}
			// Each pass reads the next row into the half that is not current, fills the band
			// between the two rows, then swaps roles, so the following read overwrites the row
			// just finished. The loop ends when ChangePlugin returns false. Example with
			// VerticesPerRow 3: rows go into 0..2, then 3..5, then 0..2 again.
			for (int current = 0; reader.ChangePlugin(rows, (1 - current) * verticesPerRow, verticesPerRow, transform, colorFlags); current = 1 - current)
			{
				int currentStart = current * verticesPerRow;
				int nextStart = (1 - current) * verticesPerRow;
				MenuItemStream[] triangle = new MenuItemStream[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					// The quad between columns i - 1 and i is split along the diagonal from
					// current[i] to next[i - 1]. The first triangle is (current[i], next[i - 1],
					// current[i - 1]), and the second is the same two vertices with next[i].
					triangle[0] = rows[currentStart + i];
					triangle[1] = rows[nextStart + i - 1];
					triangle[2] = rows[currentStart + i - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextStart + i];
					FillTriangle(surface, alpha, triangle);
				}
			}
		}

		/// <summary>
		/// Same lattice drawing on a byte strip surface; only the FillTriangle overload differs.
		/// </summary>
		internal static void InsertResource(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}
			PartitionConverter reader = new PartitionConverter();
			if (!reader.ToggleDialog(shading))
			{
				return;
			}
			MenuItemStream[] rows = new MenuItemStream[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new MenuItemStream();
			}
			if (!reader.ChangePlugin(rows, 0, verticesPerRow, transform, colorFlags))
			{
				return;
			}
			for (int current = 0; reader.ChangePlugin(rows, (1 - current) * verticesPerRow, verticesPerRow, transform, colorFlags); current = 1 - current)
			{
				int currentStart = current * verticesPerRow;
				int nextStart = (1 - current) * verticesPerRow;
				MenuItemStream[] triangle = new MenuItemStream[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = rows[currentStart + i];
					triangle[1] = rows[nextStart + i - 1];
					triangle[2] = rows[currentStart + i - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextStart + i];
					FillTriangle(surface, alpha, triangle);
				}
			}
		}

		/// <summary>
		/// Scan-converts one smoothly shaded triangle into an int strip surface. The code uses each
		/// vertex's currentNode as its device y and userDataList as its device x, and uses
		/// addressCache, captionEnabled and previousWrapper as red, green and blue values that are
		/// scaled by 255 on output. For each covered row the three edges are tested; when exactly
		/// two cross, the colours at the crossings are interpolated and stepped across the span
		/// between them.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, MenuItemStream[] vertices)
		{
			double minY = vertices[0].currentNode;
			double maxY = vertices[0].currentNode;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].currentNode)
				{
					minY = vertices[i].currentNode;
				}
				if (maxY < vertices[i].currentNode)
				{
					maxY = vertices[i].currentNode;
				}
			}
			// A triangle whose three vertices share one y covers no scanline, so it is skipped.
			if (minY == maxY)
			{
				return;
			}
			// Rows are widened outward to whole pixels and then clamped to the surface: firstRow
			// to at least 0 and lastRow to at most height - 1.
			int firstRow = (int)Math.Floor(minY);
			int lastRow = (int)Math.Ceiling(maxY);
			if (firstRow < 0)
			{
				firstRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			int[][] bitmap = surface.Bitmap;
			pixel[3] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					MenuItemStream start = vertices[i];
					MenuItemStream end = vertices[(i + 1) % 3];
					// The fraction (row - y_start) / (y_end - y_start) used for x is applied to
					// each colour channel too, so colour varies linearly along the edge. The
					// divisor is non-zero because IntersectScanline rejects horizontal edges.
					if (TreeNodeFactory.IntersectScanline(row, start.userDataList, start.currentNode, end.userDataList, end.currentNode, ref edgeX[count]))
					{
						edgeRed[count] = start.addressCache + (end.addressCache - start.addressCache) * (double)(row - start.currentNode) / (end.currentNode - start.currentNode);
						edgeGreen[count] = start.captionEnabled + (end.captionEnabled - start.captionEnabled) * (double)(row - start.currentNode) / (end.currentNode - start.currentNode);
						edgeBlue[count] = start.previousWrapper + (end.previousWrapper - start.previousWrapper) * (double)(row - start.currentNode) / (end.currentNode - start.currentNode);
						count++;
					}
				}
				// Rows where the edges do not give exactly two crossings are skipped.
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;
					// The crossings are ordered so that left is the floor of the smaller x and
					// right the ceiling of the larger, with leftIndex and rightIndex pointing to
					// the matching colours.
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					// The span is clipped to columns 0 through width - 1; endColumn is exclusive.
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					// The per-column colour change is taken over the unclipped span width, so
					// clipping does not change the gradient's slope.
					double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (double)(right - left);
					double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (double)(right - left);
					double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (double)(right - left);
					// When the span starts left of column 0, the starting colour is advanced past
					// the skipped columns, so visible pixels keep the colours they would otherwise
					// have had.
					double red = edgeRed[leftIndex] + (double)(startColumn - left) * redStep;
					double green = edgeGreen[leftIndex] + (double)(startColumn - left) * greenStep;
					double blue = edgeBlue[leftIndex] + (double)(startColumn - left) * blueStep;
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						// Values become bytes by scaling to 255 and rounding half up; for example,
						// 0.5 becomes 128. On int surfaces the memory order is blue, green, red,
						// alpha.
						pixel[2] = (byte)(red * 255.0 + 0.5);
						pixel[1] = (byte)(green * 255.0 + 0.5);
						pixel[0] = (byte)(blue * 255.0 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same triangle scan conversion for a byte strip surface, writing red, green, blue, alpha.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, MenuItemStream[] vertices)
		{
			double minY = vertices[0].currentNode;
			double maxY = vertices[0].currentNode;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].currentNode)
				{
					minY = vertices[i].currentNode;
				}
				if (maxY < vertices[i].currentNode)
				{
					maxY = vertices[i].currentNode;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int firstRow = (int)Math.Floor(minY);
			int lastRow = (int)Math.Ceiling(maxY);
			if (firstRow < 0)
			{
				firstRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			byte[][] bitmap = surface.Bitmap;
			pixel[3] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					MenuItemStream start = vertices[i];
					MenuItemStream end = vertices[(i + 1) % 3];
					if (TreeNodeFactory.IntersectScanline(row, start.userDataList, start.currentNode, end.userDataList, end.currentNode, ref edgeX[count]))
					{
						edgeRed[count] = start.addressCache + (end.addressCache - start.addressCache) * (double)(row - start.currentNode) / (end.currentNode - start.currentNode);
						edgeGreen[count] = start.captionEnabled + (end.captionEnabled - start.captionEnabled) * (double)(row - start.currentNode) / (end.currentNode - start.currentNode);
						edgeBlue[count] = start.previousWrapper + (end.previousWrapper - start.previousWrapper) * (double)(row - start.currentNode) / (end.currentNode - start.currentNode);
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (double)(right - left);
					double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (double)(right - left);
					double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (double)(right - left);
					double red = edgeRed[leftIndex] + (double)(startColumn - left) * redStep;
					double green = edgeGreen[leftIndex] + (double)(startColumn - left) * greenStep;
					double blue = edgeBlue[leftIndex] + (double)(startColumn - left) * blueStep;
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						// Byte surfaces take red first, matching the palettes used by the other
						// byte overloads.
						pixel[0] = (byte)(red * 255.0 + 0.5);
						pixel[1] = (byte)(green * 255.0 + 0.5);
						pixel[2] = (byte)(blue * 255.0 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function shading for a plain PdfRenderingSurface. The bitmap is one flat array addressed
		/// as row * width + column, and the concrete surface type decides the pixel format: packed
		/// ints for PdfIntRenderingSurface, four bytes per pixel for PdfByteRenderingSurface. A
		/// surface of neither type is left unchanged.
		/// </summary>
		internal static void TestSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PdfMatrix inverse = TreeNodeFactory.GetInverseShadingMatrix(shading, transform);
			if (inverse == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			// Int surfaces are tried first and return after drawing, so the byte branch runs only
			// for other surface types.
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] intBitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = (double)column;
						double y = (double)row;
						inverse.TransformPoint(ref x, ref y);
						if (!(x < minX) && !(x > maxX))
						{
							if (!(y < minY) && !(y > maxY))
							{
								point[0] = x;
								point[1] = y;
								double[] color = shading.CalculateColor(point);
								shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorFlags);
								// Example: on a surface 200 pixels wide, the pixel at column 5,
								// row 3 is element 3 * 200 + 5 = 605.
								intBitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
							}
						}
					}
				}
				return;
			}
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] byteBitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = (double)column;
						double y = (double)row;
						inverse.TransformPoint(ref x, ref y);
						if (!(x < minX) && !(x > maxX))
						{
							if (!(y < minY) && !(y > maxY))
							{
								point[0] = x;
								point[1] = y;
								double[] color = shading.CalculateColor(point);
								shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorFlags);
								// The byte offset is four times the flat pixel index; for example,
								// pixel 605 starts at byte 2420.
								Buffer.BlockCopy(rgba, 0, byteBitmap, (row * width + column) * 4, 4);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial gradient for a plain PdfRenderingSurface. The bitmap is held as an untyped Array
		/// so that one loop serves both flat int and flat byte bitmaps, with the palette byte order
		/// chosen by the surface type.
		/// </summary>
		internal static void UpdateMenuItem(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			// Stays null for surfaces that are neither int nor byte, and in that case the method
			// draws nothing.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if (bitmap != null)
			{
				double[] input = new double[1];
				byte[] palette = new byte[1024];
				byte[] rgb = new byte[3];
				for (int entry = 0; entry < TreeNodeFactory.userDataList; entry++)
				{
					input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
					double[] color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);
					palette[4 * entry + alphaIndex] = (byte)alpha;
					palette[4 * entry + redIndex] = rgb[0];
					palette[4 * entry + greenIndex] = rgb[1];
					palette[4 * entry + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = (double)column;
						double y = (double)row;
						inverse.TransformPoint(ref x, ref y);
						double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
						int index = (int)(t * 255.0);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else
						{
							if (index >= 256)
							{
								if (!shading.Extend[1])
								{
									continue;
								}
								index = 255;
							}
						}
						// Buffer.BlockCopy works on any primitive array with byte offsets, so the
						// same call fills an int bitmap or a byte bitmap. The offset (row * width
						// + column) * 4 is the pixel's first byte in either.
						Buffer.BlockCopy(palette, index * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial gradient for a plain PdfRenderingSurface, using the same root selection as the
		/// strip versions and the flat, untyped bitmap of the axial version.
		/// </summary>
		internal static void OpenBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double quadratic = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			bool startContainsEnd = false;
			if (r0 > r1)
			{
				int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (centerDistance < r0 - r1)
				{
					startContainsEnd = true;
				}
			}
			// Only the palette byte order differs between the two surface types. A null bitmap
			// means no supported surface, and nothing is drawn.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if (bitmap != null)
			{
				double[] input = new double[1];
				byte[] palette = new byte[1024];
				byte[] rgb = new byte[3];
				for (int entry = 0; entry < TreeNodeFactory.userDataList; entry++)
				{
					input[0] = (t1 - t0) * (double)entry / 256.0 + t0;
					double[] color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorFlags);
					palette[4 * entry + alphaIndex] = (byte)alpha;
					palette[4 * entry + redIndex] = rgb[0];
					palette[4 * entry + greenIndex] = rgb[1];
					palette[4 * entry + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = (double)column;
						double y = (double)row;
						inverse.TransformPoint(ref x, ref y);
						double linear = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double constant = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double t;
						if (quadratic == 0.0)
						{
							t = -constant / linear;
						}
						else
						{
							double discriminant = linear * linear - 4 * quadratic * constant;
							if (discriminant < 0.0)
							{
								continue;
							}
							double root = Math.Sqrt(discriminant);
							double tLow;
							double tHigh;
							if (quadratic > 0.0)
							{
								tLow = (-linear - root) / (2 * quadratic);
								tHigh = (-linear + root) / (2 * quadratic);
							}
							else
							{
								tHigh = (-linear - root) / (2 * quadratic);
								tLow = (-linear + root) / (2 * quadratic);
							}
							if (startContainsEnd)
							{
								if (tLow >= 0.0 || shading.Extend[0])
								{
									t = tLow;
								}
								else
								{
									t = tHigh;
								}
							}
							else
							{
								if (tHigh <= 1.0 || shading.Extend[1])
								{
									t = tHigh;
								}
								else
								{
									t = tLow;
								}
							}
							if (r0 + t * (r1 - r0) < 0.0)
							{
								continue;
							}
						}
						int index = (int)(t * 255.0);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						if (index >= 256)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						// Same flat byte offset as in the axial version.
						Buffer.BlockCopy(palette, index * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Triangle stream for a plain PdfRenderingSurface; the vertex reading and reuse are the
		/// same as in the strip overloads.
		/// </summary>
		internal static void DeleteAction(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			PartitionConverter reader = new PartitionConverter();
			if (!reader.ToggleDialog(shading))
			{
				return;
			}
			MenuItemStream[] triangle = new MenuItemStream[3];
			for (int i = 0; i < 3; i++)
			{
				triangle[i] = new MenuItemStream();
			}
			while (!reader.JoinStore)
			{
				MenuItemStream vertex = new MenuItemStream();
				int edgeFlag = reader.UnregisterPlugin(vertex, transform, colorFlags);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.UnregisterPlugin(triangle[i], transform, colorFlags);
					}
				}
				else
				{
					if (edgeFlag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice mesh for a plain PdfRenderingSurface, with the same two-row alternation as the
		/// strip overloads.
		/// </summary>
		internal static void InsertResource(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}
			PartitionConverter reader = new PartitionConverter();
			if (!reader.ToggleDialog(shading))
			{
				return;
			}
			MenuItemStream[] rows = new MenuItemStream[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new MenuItemStream();
			}
			if (!reader.ChangePlugin(rows, 0, verticesPerRow, transform, colorFlags))
			{
				return;
			}
			for (int current = 0; reader.ChangePlugin(rows, (1 - current) * verticesPerRow, verticesPerRow, transform, colorFlags); current = 1 - current)
			{
				int currentStart = current * verticesPerRow;
				int nextStart = (1 - current) * verticesPerRow;
				MenuItemStream[] triangle = new MenuItemStream[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = rows[currentStart + i];
					triangle[1] = rows[nextStart + i - 1];
					triangle[2] = rows[currentStart + i - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextStart + i];
					FillTriangle(surface, alpha, triangle);
				}
			}
		}

		/// <summary>
		/// Triangle scan conversion for a plain PdfRenderingSurface. It writes through the flat,
		/// untyped bitmap, and the channel positions inside each four-byte pixel come from the
		/// surface type.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, MenuItemStream[] vertices)
		{
			double minY = vertices[0].currentNode;
			double maxY = vertices[0].currentNode;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].currentNode)
				{
					minY = vertices[i].currentNode;
				}
				if (maxY < vertices[i].currentNode)
				{
					maxY = vertices[i].currentNode;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int firstRow = (int)Math.Floor(minY);
			int lastRow = (int)Math.Ceiling(maxY);
			if (firstRow < 0)
			{
				firstRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			// The alpha byte's position depends on the surface type chosen above, so it can only
			// be set after that choice.
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					MenuItemStream start = vertices[i];
					MenuItemStream end = vertices[(i + 1) % 3];
					if (TreeNodeFactory.IntersectScanline(row, start.userDataList, start.currentNode, end.userDataList, end.currentNode, ref edgeX[count]))
					{
						edgeRed[count] = start.addressCache + (end.addressCache - start.addressCache) * (double)(row - start.currentNode) / (end.currentNode - start.currentNode);
						edgeGreen[count] = start.captionEnabled + (end.captionEnabled - start.captionEnabled) * (double)(row - start.currentNode) / (end.currentNode - start.currentNode);
						edgeBlue[count] = start.previousWrapper + (end.previousWrapper - start.previousWrapper) * (double)(row - start.currentNode) / (end.currentNode - start.currentNode);
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					int startColumn = left;
					int endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (double)(right - left);
					double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (double)(right - left);
					double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (double)(right - left);
					double red = edgeRed[leftIndex] + (double)(startColumn - left) * redStep;
					double green = edgeGreen[leftIndex] + (double)(startColumn - left) * greenStep;
					double blue = edgeBlue[leftIndex] + (double)(startColumn - left) * blueStep;
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						// Channel positions come from the indices chosen above: blue, green, red,
						// alpha in memory for int bitmaps, and red, green, blue, alpha for byte
						// bitmaps.
						pixel[redIndex] = (byte)(red * 255.0 + 0.5);
						pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
						// Flat addressing: the pixel's first byte is (row * width + column) * 4 in
						// either bitmap type.
						Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}
	}
}
