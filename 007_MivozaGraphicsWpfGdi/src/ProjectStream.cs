/*
 * Rasterises shadings straight into the pixel arrays of rendering surfaces, with one overload per
 * surface kind: strip surfaces whose int or byte rows form jagged arrays, and whole surfaces whose
 * int or byte bitmap is one flat array. Each entry point maps device pixels back into shading
 * space through an inverted transform. It then evaluates the shading colour per pixel, or reads it
 * from a 256-entry table built once per call, or fills triangles decoded by a ResourceSet reader.
 * The mesh paths pass each triangle to FillTriangle, which scans it row by row with IntersectEdge
 * and blends the vertex colours linearly. No state is kept between calls: every method builds its
 * own matrix, table and buffers.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace Mivoza.Graphics.Wpf.Gdi
{
	// Draws shadings pixel by pixel directly into the bitmaps of rendering surfaces.
	// Function-based, axial, radial and triangle mesh shadings are handled here.
	internal class ProjectStream
	{
		/// <summary>
		/// Number of entries in the colour tables of the axial and radial paths. With four bytes
		/// per entry those tables take 1024 bytes, and any computed index outside 0 to 255 is
		/// either clamped to an end entry or skipped, depending on the Extend flags.
		/// </summary>
		internal const int queryToken = 256;

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's own space. It
		/// inverts the drawing transform and the shading's Matrix entry and multiplies the two
		/// inverses. When Matrix is absent or not an array, a default-constructed matrix is
		/// inverted instead. The function-based paths test the mapped point against Domain, so both
		/// inversions must succeed for their rectangle test to make sense.
		/// </summary>
		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix shadingMatrix = new();
			if (shading.CosShading[PdfNames.Matrix] is PdfCosArray matrixArray)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix inverse = new(transform);
			inverse.Invert();
			PdfMatrix shadingInverse = new(shadingMatrix);
			shadingInverse.Invert();
			inverse.Multiply(shadingInverse, true);
			return inverse;
		}

		/// <summary>
		/// Finds where the edge from (x1, y1) to (x2, y2) crosses the horizontal line y = scanLine
		/// and stores that x through the ref argument. For the edge (10, 0) to (0, 20) and scanLine
		/// 5, x = 10 + (-10 * 5 / 20) = 7.5.
		/// </summary>
		private static bool IntersectEdge(int scanLine, double x1, double y1, double x2, double y2, ref double x)
		{
			// Horizontal edges never report a crossing. This also keeps the division below away
			// from a zero denominator.
			if (y1 == y2)
			{
				return false;
			}
			// Both end rows count as inside the edge, so a scanline passing exactly through a
			// vertex matches every edge that meets there.
			if (y1 < y2)
			{
				if (scanLine < y1 || scanLine > y2)
				{
					return false;
				}
			}
			else if (scanLine < y2 || scanLine > y1)
			{
				return false;
			}

			// Linear interpolation by the fraction of the way from y1 to y2. For the edge (0, 0)
			// to (10, 10), scanLine 4 gives x = 4.
			x = x1 + ((x2 - x1) * (scanLine - y1) / (y2 - y1));
			return true;
		}

		/// <summary>
		/// Evaluates the shading's two-input colour function at every pixel of an int strip
		/// surface. Pixels whose mapped point falls outside the Domain rectangle are left as they
		/// were. The method returns without drawing when Domain is not an array or has fewer than
		/// four numbers.
		/// </summary>
		internal static void SaveQueue(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
			if (inverse == null)
			{
				return;
			}
			// Domain is read as xMin, xMax, yMin, yMax in that order. The per-pixel test below
			// uses it as an inclusive rectangle in shading space.
			if (shading.CosShading[PdfNames.Domain] is not PdfCosArray domain || domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width, height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgb = new byte[4];
			// The fourth byte gets alpha once, before the loop. The int path below packs alpha
			// from the argument itself rather than from this byte.
			rgb[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					// The pixel's integer column and row, its corner rather than its centre, are
					// mapped back into shading space.
					inverse.TransformPoint(ref x, ref y);
					if (x < xMin || x > xMax || y < yMin || y > yMax)
					{
						continue;
					}

					point[0] = x;
					point[1] = y;
					// The same two-element point array is reused for every pixel, so no allocation
					// happens inside the loop.
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
					// Packs alpha, red, green and blue from high byte to low. For alpha 255 and
					// rgb 255, 128, 0 the entry becomes 0xFF FF 80 00; alpha 255 sets the sign
					// bit, which the addition tolerates.
					bitmap[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}

		/// <summary>
		/// Same per-pixel evaluation as the int strip overload. Here each row is a byte array with
		/// four bytes per pixel, in red, green, blue, alpha order.
		/// </summary>
		internal static void SaveQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
			if (inverse == null)
			{
				return;
			}
			if (shading.CosShading[PdfNames.Domain] is not PdfCosArray domain || domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width, height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					if (x < xMin || x > xMax || y < yMin || y > yMax)
					{
						continue;
					}

					point[0] = x;
					point[1] = y;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
					// Copies the four bytes of rgb, alpha last, to byte offset column * 4 of the
					// row; for example, column 10 starts at byte 40.
					Buffer.BlockCopy(rgb, 0, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a shading along the Coords line from (x0, y0) to (x1, y1) on an int strip
		/// surface. Each pixel is projected onto that line, and the fraction along it selects one
		/// of 256 precomputed colours. Pixels before the start or after the end take the end colour
		/// only when the matching Extend flag is set. Returns without drawing when Coords is not an
		/// array of at least four numbers.
		/// </summary>
		internal static void InsertAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			if (shading.CosShading[PdfNames.Coords] is not PdfCosArray coords || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			// The colour function's input range defaults to 0 to 1. Domain replaces it only when
			// Domain is an array with at least two numbers.
			double t0 = 0, t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			int width = surface.Width, height = surface.Height;
			double dx = x1 - x0, dy = y1 - y0;
			// Squared axis length; dividing a dot product by it gives the fraction along the axis.
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new(transform);
			inverse.Invert();
			int[][] bitmap = surface.Bitmap;
			// Byte slots for an int pixel: blue lowest, alpha highest. Copying four table bytes
			// into an int then gives the packed alpha, red, green, blue form on a little-endian
			// machine.
			int alphaIndex = 3, redIndex = 2, greenIndex = 1, blueIndex = 0;
			double[] input = new double[1];
			double[] color;
			byte[] lookup = new byte[1024];
			byte[] rgb = new byte[3];
			// Entry step gets the colour for t0 + (t1 - t0) * step / 256. With Domain 0 to 1, step
			// 128 uses t = 0.5 and step 255 uses about 0.996. This means the function is called
			// 256 times per call rather than once per pixel.
			for (int step = 0; step < ProjectStream.queryToken; step++)
			{
				input[0] = (t1 - t0) * step / 256 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				lookup[(4 * step) + alphaIndex] = (byte)alpha;
				lookup[(4 * step) + redIndex] = rgb[0];
				lookup[(4 * step) + greenIndex] = rgb[1];
				lookup[(4 * step) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					// The fraction along the axis is scaled by 255 and truncated toward zero. With
					// Coords 0 0 100 0, the point (50, 10) gives 50 * 100 / 10000 = 0.5, so index
					// 127, while (-10, 0) gives -25. Fractions between -1/255 and 0 truncate to 0
					// and use the first entry.
					int index = (int)(((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared) * 255);
					// Before the start: the pixel gets entry 0 only when Extend[0] is set,
					// otherwise it is left unpainted.
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= ProjectStream.queryToken)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// Buffer.BlockCopy counts offsets in bytes even for int arrays, so column * 4
					// addresses the whole int for that column.
					Buffer.BlockCopy(lookup, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same axial rasterisation as the int strip overload. Only the byte order in the table and
		/// the row type differ.
		/// </summary>
		internal static void InsertAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			if (shading.CosShading[PdfNames.Coords] is not PdfCosArray coords || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0, t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			int width = surface.Width, height = surface.Height;
			double dx = x1 - x0, dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new(transform);
			inverse.Invert();
			// Byte surfaces store red, green, blue, alpha in that order, so the table is built in
			// that order too.
			int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] lookup = new byte[1024];
			byte[] rgb = new byte[3];
			for (int step = 0; step < ProjectStream.queryToken; step++)
			{
				input[0] = (t1 - t0) * step / 256 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				lookup[(4 * step) + alphaIndex] = (byte)alpha;
				lookup[(4 * step) + redIndex] = rgb[0];
				lookup[(4 * step) + greenIndex] = rgb[1];
				lookup[(4 * step) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					// The same projection and truncation as the int strip overload, so both
					// surface kinds pick identical table entries.
					int index = (int)(((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared) * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= ProjectStream.queryToken)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// The row offset is again column * 4, four bytes per pixel.
					Buffer.BlockCopy(lookup, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a shading between two circles on an int strip surface; Coords gives (x0, y0, r0)
		/// and (x1, y1, r1). For each pixel it solves for t such that the pixel lies on the circle
		/// whose centre and radius are interpolated by t. It picks one root and uses t * 255 to
		/// choose from the 256-entry colour table. Returns without drawing when Coords has fewer
		/// than six numbers.
		/// </summary>
		internal static void EnableFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			if (shading.CosShading[PdfNames.Coords] is not PdfCosArray coords || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0, t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			// Coefficient of t squared: the squared centre distance minus the squared radius
			// difference. It is zero when one circle touches the other from inside, and the
			// equation below then becomes linear.
			double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
			int width = surface.Width, height = surface.Height;
			PdfMatrix inverse = new(transform);
			inverse.Invert();
			// Set when the end circle lies wholly inside the start circle: r0 > r1 and the centre
			// distance, truncated to an integer, is below r0 - r1. A distance of 4.9 truncates to
			// 4, so r0 - r1 = 4.5 already counts as inside.
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
				{
					endCircleInside = true;
				}
			}

			// Int surfaces again use blue, green, red, alpha byte slots so that block copies land
			// in packed form.
			int redIndex = 2, greenIndex = 1, blueIndex = 0, alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] lookup = new byte[1024];
			byte[] rgb = new byte[3];
			// Table built exactly as in the axial path: entry step holds the colour for t0 + (t1 -
			// t0) * step / 256.
			for (int step = 0; step < ProjectStream.queryToken; step++)
			{
				input[0] = (t1 - t0) * step / 256 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				lookup[(4 * step) + alphaIndex] = (byte)alpha;
				lookup[(4 * step) + redIndex] = rgb[0];
				lookup[(4 * step) + greenIndex] = rgb[1];
				lookup[(4 * step) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					// Linear and constant terms of A t^2 + B t + C = 0. They come from expanding
					// |p - c(t)|^2 = r(t)^2, with c(t) = (x0, y0) + t (x1 - x0, y1 - y0) and r(t)
					// = r0 + t (r1 - r0).
					double quadB = -2 * ((((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0))) + (r0 * (r1 - r0)));
					double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);
					double t;
					int index;
					// With no squared term, the only root is -C / B.
					if (quadA == 0)
					{
						t = -quadC / quadB;
					}
					else
					{
						double discriminant = (quadB * quadB) - (4 * quadA * quadC);
						// No real root means no circle of the family passes through this pixel, so
						// it stays unpainted.
						if (discriminant < 0)
						{
							continue;
						}

						double root = Math.Sqrt(discriminant);
						double tLow, tHigh;
						// The roots are ordered so that tLow <= tHigh whatever the sign of A,
						// because dividing by a negative 2A swaps them.
						if (quadA > 0)
						{
							tLow = (-quadB - root) / (2 * quadA);
							tHigh = (-quadB + root) / (2 * quadA);
						}
						else
						{
							tHigh = (-quadB - root) / (2 * quadA);
							tLow = (-quadB + root) / (2 * quadA);
						}
						// With the end circle inside, the smaller root wins unless it is negative
						// and the start is not extended. Otherwise the larger root wins unless it
						// exceeds 1 without Extend[1]. Concentric circles with r0 = 0 and r1 = 100
						// give A = -10000 and B = 0; the pixel (50, 0) gives C = 2500 and root
						// 10000, so tHigh = 0.5, tLow = -0.5 and t = 0.5, which selects index 127.
						if (endCircleInside)
						{
							if (tLow >= 0 || shading.Extend[0])
							{
								t = tLow;
							}
							else
							{
								t = tHigh;
							}
						}
						else if (tHigh <= 1 || shading.Extend[1])
						{
							t = tHigh;
						}
						else
						{
							t = tLow;
						}
						// A root that needs a negative radius matches no real circle, so the pixel
						// is skipped.
						if (r0 + (t * (r1 - r0)) < 0)
						{
							continue;
						}
					}
					// t is scaled and truncated as in the axial path. Out-of-range indices are
					// then clamped or skipped according to the Extend flags.
					index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= ProjectStream.queryToken)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(lookup, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same circle-pair rasterisation as the int strip overload, writing red, green, blue,
		/// alpha into byte rows.
		/// </summary>
		internal static void EnableFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			if (shading.CosShading[PdfNames.Coords] is not PdfCosArray coords || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0, t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
			int width = surface.Width, height = surface.Height;
			PdfMatrix inverse = new(transform);
			inverse.Invert();
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
				{
					endCircleInside = true;
				}
			}

			// Byte layout for this surface kind, used both to build the table and by the block
			// copies.
			int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] lookup = new byte[1024];
			byte[] rgb = new byte[3];
			for (int step = 0; step < ProjectStream.queryToken; step++)
			{
				input[0] = (t1 - t0) * step / 256 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
				lookup[(4 * step) + alphaIndex] = (byte)alpha;
				lookup[(4 * step) + redIndex] = rgb[0];
				lookup[(4 * step) + greenIndex] = rgb[1];
				lookup[(4 * step) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					// Recomputed per pixel because B and C depend on the mapped point; A and the
					// inside test depend only on Coords and are computed once.
					double quadB = -2 * ((((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0))) + (r0 * (r1 - r0)));
					double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);
					double t;
					int index;
					if (quadA == 0)
					{
						t = -quadC / quadB;
					}
					else
					{
						double discriminant = (quadB * quadB) - (4 * quadA * quadC);
						if (discriminant < 0)
						{
							continue;
						}

						double root = Math.Sqrt(discriminant);
						double tLow, tHigh;
						if (quadA > 0)
						{
							tLow = (-quadB - root) / (2 * quadA);
							tHigh = (-quadB + root) / (2 * quadA);
						}
						else
						{
							tHigh = (-quadB - root) / (2 * quadA);
							tLow = (-quadB + root) / (2 * quadA);
						}
						if (endCircleInside)
						{
							if (tLow >= 0 || shading.Extend[0])
							{
								t = tLow;
							}
							else
							{
								t = tHigh;
							}
						}
						else if (tHigh <= 1 || shading.Extend[1])
						{
							t = tHigh;
						}
						else
						{
							t = tLow;
						}
						// Same radius check as the int strip overload: a root with a negative
						// interpolated radius leaves the pixel unpainted.
						if (r0 + (t * (r1 - r0)) < 0)
						{
							continue;
						}
					}
					index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= ProjectStream.queryToken)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(lookup, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Fills a triangle mesh whose vertices come one at a time from a ResourceSet reader. A
		/// vertex with flag 0 starts a new triangle, and the next two vertices are read into slots
		/// 1 and 2. Any other flag joins the new vertex to two vertices of the previous triangle.
		/// Each resulting triangle is filled at once, until the reader's ConnectFile becomes true.
		/// Nothing is drawn when DisconnectAspect rejects the shading.
		/// </summary>
		internal static void ListVector(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			ResourceSet reader = new();
			if (!reader.DisconnectAspect(shading))
			{
				return;
			}
			// The slots start with fresh objects so that slots 1 and 2 can be filled in place when
			// the first flag is 0.
			MemoryResolver[] triangle = new MemoryResolver[3] { new MemoryResolver(), new MemoryResolver(), new MemoryResolver() };
			while (!reader.ConnectFile)
			{
				MemoryResolver vertex = new();
				// The transform goes to the reader, and FillTriangle uses the returned vertex
				// coordinates directly as pixel positions.
				int flag = reader.NavigateIcon(vertex, transform, conversionOptions);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.NavigateIcon(triangle[index], transform, conversionOptions);
					}
				}
				else
				{
					// With triangle (a, b, c) and new vertex d: flag 1 gives (b, c, d), and any
					// other non-zero flag gives (a, c, d).
					if (flag == 1)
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
		/// Same mesh decoding as the int strip overload; only the surface passed to FillTriangle
		/// differs.
		/// </summary>
		internal static void ListVector(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			ResourceSet reader = new();
			if (!reader.DisconnectAspect(shading))
			{
				return;
			}
			MemoryResolver[] triangle = new MemoryResolver[3] { new MemoryResolver(), new MemoryResolver(), new MemoryResolver() };
			while (!reader.ConnectFile)
			{
				MemoryResolver vertex = new();
				int flag = reader.NavigateIcon(vertex, transform, conversionOptions);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.NavigateIcon(triangle[index], transform, conversionOptions);
					}
				}
				else
				{
					if (flag == 1)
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
		/// Fills a mesh laid out as rows of VerticesPerRow vertices. Two rows are held at once,
		/// each pair of neighbouring rows forms a strip of cells, and every cell is split into two
		/// triangles. The method returns as soon as RemoveDevice cannot supply the next full row.
		/// </summary>
		internal static void DetachTeltanex(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// At least two vertices per row are needed to form a cell, and the upper bound keeps
			// verticesPerRow * 2 within an int. A missing entry reads as 0 and fails the check;
			// NaN fails too, since both comparisons are false.
			if (!(verticesPerRowValue >= 2 && verticesPerRowValue <= int.MaxValue / 2))
			{
				return;
			}
			int verticesPerRow = (int)verticesPerRowValue;
			ResourceSet reader = new();
			if (!reader.DisconnectAspect(shading))
			{
				return;
			}
			// Two rows of slots used as a ring: one half holds the older row, and the other half
			// receives the next row.
			MemoryResolver[] vertices = new MemoryResolver[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new MemoryResolver();
			}
			if (!reader.RemoveDevice(vertices, 0, verticesPerRow, transform, conversionOptions))
			{
				return;
			}
			// With 3 vertices per row, the first row fills slots 0 to 2. The first pass reads into
			// 3 to 5, and the next pass reads into 0 to 2 again.
			int rowSlot = 0, previousRow, nextRow;
			for (; ; )
			{
				previousRow = rowSlot * verticesPerRow;
				nextRow = (1 - rowSlot) * verticesPerRow;
				if (!reader.RemoveDevice(vertices, nextRow, verticesPerRow, transform, conversionOptions))
				{
					return;
				}
				MemoryResolver[] triangle = new MemoryResolver[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					// For the cell between columns c - 1 and c, the first triangle is
					// (previous[c], next[c - 1], previous[c - 1]). Slot 2 is then swapped for
					// next[c], giving (previous[c], next[c - 1], next[c]); the two triangles share
					// the diagonal from previous[c] to next[c - 1].
					triangle[0] = vertices[previousRow + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[(previousRow + column) - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRow + column];
					FillTriangle(surface, alpha, triangle);
				}
				// The row just read becomes the previous row, so the older row's slots are
				// overwritten next.
				rowSlot = 1 - rowSlot;
			}
		}

		/// <summary>
		/// Same row-by-row mesh filling as the int strip overload, drawing into byte rows.
		/// </summary>
		internal static void DetachTeltanex(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (!(verticesPerRowValue >= 2 && verticesPerRowValue <= int.MaxValue / 2))
			{
				return;
			}
			int verticesPerRow = (int)verticesPerRowValue;
			ResourceSet reader = new();
			if (!reader.DisconnectAspect(shading))
			{
				return;
			}
			MemoryResolver[] vertices = new MemoryResolver[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new MemoryResolver();
			}
			if (!reader.RemoveDevice(vertices, 0, verticesPerRow, transform, conversionOptions))
			{
				return;
			}
			int rowSlot = 0, previousRow, nextRow;
			for (; ; )
			{
				previousRow = rowSlot * verticesPerRow;
				nextRow = (1 - rowSlot) * verticesPerRow;
				if (!reader.RemoveDevice(vertices, nextRow, verticesPerRow, transform, conversionOptions))
				{
					return;
				}
				MemoryResolver[] triangle = new MemoryResolver[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[previousRow + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[(previousRow + column) - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRow + column];
					FillTriangle(surface, alpha, triangle);
				}
				rowSlot = 1 - rowSlot;
			}
		}

		/// <summary>
		/// Scan-converts one triangle into an int strip surface, blending the vertex colours
		/// linearly. Positions are read from queryToken as x and dataInitialized as y. The colour
		/// components currentNames, nextTimer and activeValues are written as red, green and blue.
		/// For each row, x and colour are interpolated along the edges to the two crossings, then
		/// across the span between them.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, MemoryResolver[] triangle)
		{
			double minY = triangle[0].dataInitialized;
			double maxY = triangle[0].dataInitialized;
			for (int vertex = 1; vertex < 3; vertex++)
			{
				if (minY > triangle[vertex].dataInitialized)
				{
					minY = triangle[vertex].dataInitialized;
				}
				if (maxY < triangle[vertex].dataInitialized)
				{
					maxY = triangle[vertex].dataInitialized;
				}
			}
			// A triangle of zero height covers no row and is skipped.
			if (minY == maxY)
			{
				return;
			}
			// Rows run from the floor of the top to the ceiling of the bottom, clamped to the
			// surface. For example, y from 2.4 to 7.6 scans rows 2 to 8.
			int firstRow = (int)Math.Floor(minY), lastRow = (int)Math.Ceiling(maxY);
			if (firstRow < 0)
			{
				firstRow = 0;
			}

			int width = surface.Width, height = surface.Height;
			byte[] pixel = new byte[4];
			// There is room for three crossings because all three edges can report one on the same
			// row, for instance at a vertex. A span is filled only when exactly two crossings were
			// found.
			double[] edgeX = new double[3], edgeRed = new double[3], edgeGreen = new double[3], edgeBlue = new double[3];
			int redIndex = 2, greenIndex = 1, blueIndex = 0, alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossings = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					MemoryResolver start = triangle[edge], end = triangle[(edge + 1) % 3];
					if (IntersectEdge(row, start.queryToken, start.dataInitialized, end.queryToken, end.dataInitialized, ref edgeX[crossings]))
					{
						// The fraction (row - start y) / (end y - start y), the same one
						// IntersectEdge used for x, interpolates each colour component along the
						// edge.
						edgeRed[crossings] = start.currentNames + ((end.currentNames - start.currentNames) * (row - start.dataInitialized) / (end.dataInitialized - start.dataInitialized));
						edgeGreen[crossings] = start.nextTimer + ((end.nextTimer - start.nextTimer) * (row - start.dataInitialized) / (end.dataInitialized - start.dataInitialized));
						edgeBlue[crossings] = start.activeValues + ((end.activeValues - start.activeValues) * (row - start.dataInitialized) / (end.dataInitialized - start.dataInitialized));
						crossings++;
					}
				}

				if (crossings == 2)
				{
					int left, right, leftEdge, rightEdge;
					// Orders the two crossings so the span runs left to right, remembering which
					// edge's colours belong to which end.
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					// The span is clipped to the surface, and columns run from startColumn up to
					// but excluding endColumn. Crossings at x = 10.3 and 20.7 give left 10 and
					// right 21, so columns 10 to 20 are filled.
					int startColumn = left, endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					// The colour changes by a fixed step per column across the unclipped span. The
					// start value skips any columns cut off on the left, so clipping does not
					// shift the gradient.
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left), greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left), blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left), red = edgeRed[leftEdge] + ((startColumn - left) * redStep), green = edgeGreen[leftEdge] + ((startColumn - left) * greenStep), blue = edgeBlue[leftEdge] + ((startColumn - left) * blueStep);
					for (int column = startColumn; column < endColumn; column++)
					{
						// The step is added before each write, so column c receives the left
						// colour plus (c - left + 1) steps.
						red += redStep;
						green += greenStep;
						blue += blueStep;
						// Components are fractions scaled to 0 to 255 and rounded half up: 0.5
						// becomes 127.5 + 0.5 = 128.
						pixel[redIndex] = (byte)((red * 255) + 0.5);
						pixel[greenIndex] = (byte)((green * 255) + 0.5);
						pixel[blueIndex] = (byte)((blue * 255) + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same scan conversion as the int strip version, writing red, green, blue, alpha bytes.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, MemoryResolver[] triangle)
		{
			double minY = triangle[0].dataInitialized;
			double maxY = triangle[0].dataInitialized;
			for (int vertex = 1; vertex < 3; vertex++)
			{
				if (minY > triangle[vertex].dataInitialized)
				{
					minY = triangle[vertex].dataInitialized;
				}
				if (maxY < triangle[vertex].dataInitialized)
				{
					maxY = triangle[vertex].dataInitialized;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int firstRow = (int)Math.Floor(minY), lastRow = (int)Math.Ceiling(maxY);
			if (firstRow < 0)
			{
				firstRow = 0;
			}

			int width = surface.Width, height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3], edgeRed = new double[3], edgeGreen = new double[3], edgeBlue = new double[3];
			// The byte layout puts red first, unlike the int version above.
			int redIndex = 0, greenIndex = 1, blueIndex = 2, alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossings = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					MemoryResolver start = triangle[edge], end = triangle[(edge + 1) % 3];
					if (IntersectEdge(row, start.queryToken, start.dataInitialized, end.queryToken, end.dataInitialized, ref edgeX[crossings]))
					{
						edgeRed[crossings] = start.currentNames + ((end.currentNames - start.currentNames) * (row - start.dataInitialized) / (end.dataInitialized - start.dataInitialized));
						edgeGreen[crossings] = start.nextTimer + ((end.nextTimer - start.nextTimer) * (row - start.dataInitialized) / (end.dataInitialized - start.dataInitialized));
						edgeBlue[crossings] = start.activeValues + ((end.activeValues - start.activeValues) * (row - start.dataInitialized) / (end.dataInitialized - start.dataInitialized));
						crossings++;
					}
				}

				if (crossings == 2)
				{
					int left, right, leftEdge, rightEdge;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					int startColumn = left, endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left), greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left), blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left), red = edgeRed[leftEdge] + ((startColumn - left) * redStep), green = edgeGreen[leftEdge] + ((startColumn - left) * greenStep), blue = edgeBlue[leftEdge] + ((startColumn - left) * blueStep);
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)((red * 255) + 0.5);
						pixel[greenIndex] = (byte)((green * 255) + 0.5);
						pixel[blueIndex] = (byte)((blue * 255) + 0.5);
						// Each pixel's four bytes go to offset column * 4 of the byte row.
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-shading path for whole surfaces. The bitmap is one flat array indexed by row *
		/// width + column, and the concrete surface type decides the pixel form. A surface that is
		/// neither the int nor the byte kind is left untouched.
		/// </summary>
		internal static void SaveQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, transform);
			if (inverse == null)
			{
				return;
			}
			if (shading.CosShading[PdfNames.Domain] is not PdfCosArray domain || domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width, height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						if (x < xMin || x > xMax || y < yMin || y > yMax)
						{
							continue;
						}

						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
						// With width 200, the pixel at row 3, column 5 is entry 605.
						bitmap[(row * width) + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
			}
			else if (surface is PdfByteRenderingSurface byteSurface)
			{
				byte[] bitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						if (x < xMin || x > xMax || y < yMin || y > yMax)
						{
							continue;
						}

						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
						// A byte bitmap needs four bytes per pixel, so the same pixel index is
						// multiplied by 4.
						Buffer.BlockCopy(rgb, 0, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial path for whole surfaces. The byte order is chosen from the surface type, and the
		/// bitmap is held as System.Array so that one loop with Buffer.BlockCopy serves both int
		/// and byte arrays.
		/// </summary>
		internal static void InsertAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			if (shading.CosShading[PdfNames.Coords] is not PdfCosArray coords || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0, t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			int width = surface.Width, height = surface.Height;
			double dx = x1 - x0, dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new(transform);
			inverse.Invert();
			System.Array bitmap = null;
			int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface byteSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				bitmap = byteSurface.Bitmap;
			}

			// A surface of any other kind leaves bitmap null, and nothing is drawn.
			if (bitmap != null)
			{
				double[] input = new double[1];
				double[] color;
				byte[] lookup = new byte[1024];
				byte[] rgb = new byte[3];
				for (int step = 0; step < ProjectStream.queryToken; step++)
				{
					input[0] = (t1 - t0) * step / 256 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
					lookup[(4 * step) + alphaIndex] = (byte)alpha;
					lookup[(4 * step) + redIndex] = rgb[0];
					lookup[(4 * step) + greenIndex] = rgb[1];
					lookup[(4 * step) + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						int index = (int)(((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared) * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else if (index >= ProjectStream.queryToken)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						// The byte offset ((row * width) + column) * 4 works for both array types,
						// since an int pixel also spans four bytes.
						Buffer.BlockCopy(lookup, index * 4, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial path for whole surfaces. It selects roots the same way as the strip overloads and
		/// addresses the flat array the same way as the axial whole-surface path.
		/// </summary>
		internal static void EnableFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			if (shading.CosShading[PdfNames.Coords] is not PdfCosArray coords || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0, t1 = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
			int width = surface.Width, height = surface.Height;
			PdfMatrix inverse = new(transform);
			inverse.Invert();
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
				{
					endCircleInside = true;
				}
			}
			// As in the axial path, an unmatched surface type leaves bitmap null and skips all
			// drawing.
			System.Array bitmap = null;
			int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface byteSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				bitmap = byteSurface.Bitmap;
			}
			if (bitmap != null)
			{
				double[] input = new double[1];
				double[] color;
				byte[] lookup = new byte[1024];
				byte[] rgb = new byte[3];
				for (int step = 0; step < ProjectStream.queryToken; step++)
				{
					input[0] = (t1 - t0) * step / 256 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);
					lookup[(4 * step) + alphaIndex] = (byte)alpha;
					lookup[(4 * step) + redIndex] = rgb[0];
					lookup[(4 * step) + greenIndex] = rgb[1];
					lookup[(4 * step) + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						double quadB = -2 * ((((x - x0) * (x1 - x0)) + ((y - y0) * (y1 - y0))) + (r0 * (r1 - r0)));
						double quadC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);
						double t;
						int index;
						if (quadA == 0)
						{
							t = -quadC / quadB;
						}
						else
						{
							double discriminant = (quadB * quadB) - (4 * quadA * quadC);
							if (discriminant < 0)
							{
								continue;
							}

							double root = Math.Sqrt(discriminant);
							double tLow, tHigh;
							if (quadA > 0)
							{
								tLow = (-quadB - root) / (2 * quadA);
								tHigh = (-quadB + root) / (2 * quadA);
							}
							else
							{
								tHigh = (-quadB - root) / (2 * quadA);
								tLow = (-quadB + root) / (2 * quadA);
							}
							if (endCircleInside)
							{
								if (tLow >= 0 || shading.Extend[0])
								{
									t = tLow;
								}
								else
								{
									t = tHigh;
								}
							}
							else if (tHigh <= 1 || shading.Extend[1])
							{
								t = tHigh;
							}
							else
							{
								t = tLow;
							}
							if (r0 + (t * (r1 - r0)) < 0)
							{
								continue;
							}
						}
						// Scaling and clamping match the strip overloads, so whole and strip
						// surfaces pick the same table entries.
						index = (int)(t * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						if (index >= ProjectStream.queryToken)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						// Flat byte offset of the pixel, valid for int and byte bitmaps alike.
						Buffer.BlockCopy(lookup, index * 4, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same mesh decoding and flag handling as the strip overloads, filling into a whole
		/// surface.
		/// </summary>
		internal static void ListVector(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			ResourceSet reader = new();
			if (!reader.DisconnectAspect(shading))
			{
				return;
			}
			MemoryResolver[] triangle = new MemoryResolver[3] { new MemoryResolver(), new MemoryResolver(), new MemoryResolver() };
			while (!reader.ConnectFile)
			{
				MemoryResolver vertex = new();
				int flag = reader.NavigateIcon(vertex, transform, conversionOptions);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.NavigateIcon(triangle[index], transform, conversionOptions);
					}
				}
				else
				{
					if (flag == 1)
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
		/// Same two-row ring of vertex slots as the strip overloads, filling each cell of the whole
		/// surface as two triangles.
		/// </summary>
		internal static void DetachTeltanex(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (!(verticesPerRowValue >= 2 && verticesPerRowValue <= int.MaxValue / 2))
			{
				return;
			}
			int verticesPerRow = (int)verticesPerRowValue;
			ResourceSet reader = new();
			if (!reader.DisconnectAspect(shading))
			{
				return;
			}
			MemoryResolver[] vertices = new MemoryResolver[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new MemoryResolver();
			}
			if (!reader.RemoveDevice(vertices, 0, verticesPerRow, transform, conversionOptions))
			{
				return;
			}
			int rowSlot = 0, previousRow, nextRow;
			for (; ; )
			{
				previousRow = rowSlot * verticesPerRow;
				nextRow = (1 - rowSlot) * verticesPerRow;
				if (!reader.RemoveDevice(vertices, nextRow, verticesPerRow, transform, conversionOptions))
				{
					return;
				}
				MemoryResolver[] triangle = new MemoryResolver[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[previousRow + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[(previousRow + column) - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRow + column];
					FillTriangle(surface, alpha, triangle);
				}
				rowSlot = 1 - rowSlot;
			}
		}

		/// <summary>
		/// Scan conversion as in the strip versions, but it writes through the flat bitmap and
		/// picks the byte order from the surface type.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, MemoryResolver[] triangle)
		{
			double minY = triangle[0].dataInitialized;
			double maxY = triangle[0].dataInitialized;
			for (int vertex = 1; vertex < 3; vertex++)
			{
				if (minY > triangle[vertex].dataInitialized)
				{
					minY = triangle[vertex].dataInitialized;
				}
				if (maxY < triangle[vertex].dataInitialized)
				{
					maxY = triangle[vertex].dataInitialized;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int firstRow = (int)Math.Floor(minY), lastRow = (int)Math.Ceiling(maxY);
			if (firstRow < 0)
			{
				firstRow = 0;
			}

			int width = surface.Width, height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3], edgeRed = new double[3], edgeGreen = new double[3], edgeBlue = new double[3];
			System.Array bitmap = null;
			int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface byteSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				bitmap = byteSurface.Bitmap;
			}
			// The alpha slot is 3 in both layouts, so this holds whichever surface type was
			// matched.
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossings = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					MemoryResolver start = triangle[edge], end = triangle[(edge + 1) % 3];
					if (IntersectEdge(row, start.queryToken, start.dataInitialized, end.queryToken, end.dataInitialized, ref edgeX[crossings]))
					{
						edgeRed[crossings] = start.currentNames + ((end.currentNames - start.currentNames) * (row - start.dataInitialized) / (end.dataInitialized - start.dataInitialized));
						edgeGreen[crossings] = start.nextTimer + ((end.nextTimer - start.nextTimer) * (row - start.dataInitialized) / (end.dataInitialized - start.dataInitialized));
						edgeBlue[crossings] = start.activeValues + ((end.activeValues - start.activeValues) * (row - start.dataInitialized) / (end.dataInitialized - start.dataInitialized));
						crossings++;
					}
				}
				if (crossings == 2)
				{
					int left, right, leftEdge, rightEdge;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					int startColumn = left, endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left), greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left), blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left), red = edgeRed[leftEdge] + ((startColumn - left) * redStep), green = edgeGreen[leftEdge] + ((startColumn - left) * greenStep), blue = edgeBlue[leftEdge] + ((startColumn - left) * blueStep);
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)((red * 255) + 0.5);
						pixel[greenIndex] = (byte)((green * 255) + 0.5);
						pixel[blueIndex] = (byte)((blue * 255) + 0.5);
						// Flat byte offset ((row * width) + column) * 4. The row is already
						// clamped to the surface height above, and the column to its width.
						Buffer.BlockCopy(pixel, 0, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}
	}
}
