/*
 * Rasterizes PDF shadings pixel by pixel into 32-bit bitmaps: function-based, axial, radial,
 * free-form triangle meshes and lattice triangle meshes. Each shading has one overload for strip
 * surfaces, whose bitmaps are arrays of rows, and one for plain surfaces, whose bitmap is a single
 * array indexed row * width + column and may hold ints or bytes. Function, axial and radial
 * shadings map each device pixel back through the inverted matrix into shading space. Axial and
 * radial shadings first build a 256-entry colour table, so each pixel only needs a table index.
 * Mesh shadings read vertices through DomainInvoker and pass every triangle to FillTriangle, which
 * uses IntersectScanline to find each row's span and interpolates colour along the edges and
 * across the span.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
	class ShadingRasterizer
	{
		/// <summary>
		/// Number of entries in each axial and radial colour table; the tables are built with the
		/// same count written as 256 entries and 1024 bytes, four bytes per entry.
		/// </summary>
		internal const int ColorTableSize = 256;

		/// <summary>
		/// Builds the matrix that takes a device pixel into the shading's domain space: the inverse
		/// of the device matrix combined with the inverse of the shading dictionary's optional
		/// Matrix entry. When Matrix is absent, the default-constructed PdfMatrix is inverted
		/// instead. The result is a new object, so callers can transform points without changing
		/// matrix.
		/// </summary>
		private static PdfMatrix GetFunctionShadingTransform(GraphicShading shading,
			PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			// Matrix is read as six numbers; an entry of any other type leaves matrixArray null
			// and keeps the default matrix.
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0),
					matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2),
					matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4),
					matrixArray.GetElementAsNumber(5));
			}

			// Copied before inverting so the caller's matrix is not changed.
			PdfMatrix transform = new PdfMatrix(matrix);

			transform.Invert();

			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);

			inverseShadingMatrix.Invert();
			// After this multiplication, one TransformPoint call goes from a device pixel through
			// user space into shading space.
			transform.Multiply(inverseShadingMatrix, true);

			return transform;
		}

		/// <summary>
		/// Finds where the edge from (x0, y0) to (x1, y1) crosses the horizontal line y = scanline
		/// and writes that x into x; when there is no crossing it returns false and leaves x
		/// untouched. The y range is half-open, including the lower end and excluding the upper, so
		/// a vertex shared by two edges is counted on only one of them. For example, the edge (0,
		/// 0)–(10, 10) gives x = 5 for scanline 5 and no hit for scanline 10.
		/// </summary>
		private static bool IntersectScanline(int scanline, double x0,
			double y0, double x1, double y1,
			ref double x)
		{
			// A horizontal edge has no single crossing point, and skipping it also avoids dividing
			// by y1 - y0 = 0 below.
			if (y0 == y1)
			{
				return false;
			}

			if (y0 < y1)
			{
				if (scanline < y0 ||
					scanline >= y1)
				{
					return false;
				}
			}
			else
			{
				if (scanline < y1 ||
					scanline >= y0)
				{
					return false;
				}
			}

			// Linear interpolation along the edge by the fraction of the way from y0 to y1.
			x = x0 +
				(x1 - x0) * (scanline - y0) /
				(y1 - y0);

			return true;
		}

		#region render to strip surfaces

		/// <summary>
		/// Fills every pixel of an int strip surface whose shading-space point lies inside Domain
		/// with the colour the shading function returns for that point. Each pixel costs one
		/// CalculateColor call and one ConvertToRgb call; pixels outside Domain keep their old
		/// value. Each pixel is packed as one int: alpha in the top byte, then red, green and blue.
		/// </summary>
		internal static void RenderFunctionShading(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int conversionOptions)
		{
			PdfMatrix transform = GetFunctionShadingTransform(shading, matrix);

			if (transform == null)
			{
				return;
			}

			// Domain defaults to [0 1 0 1]; a Domain with fewer than four numbers stops the method
			// before anything is drawn.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			// The input, colour and rgba buffers are reused for every pixel, so the loop allocates
			// nothing per pixel beyond what CalculateColor returns.
			double[] input = new double[2];
			double[] color;
			byte[] rgba = new byte[4];

			rgba[3] = (byte)alpha;

			int[][] bitmap = surface.Bitmap;

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					// Each pixel is sampled at its corner (column, row), not at its centre.
					transform.TransformPoint(ref x, ref y);

					// The bounds are inclusive, so points lying exactly on the Domain edge are
					// still painted.
					if (x < xMin || x > xMax || y < yMin || y > yMax)
					{
						continue;
					}

					input[0] = x;
					input[1] = y;
					color = shading.CalculateColor(input);

					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOptions);

					// The alpha argument is used directly here; with alpha 255 the shift sets the
					// sign bit, which is how an ARGB value looks when held in an int.
					bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
				}
			}
		}

		/// <summary>
		/// Same function-based rasterization as the int overload, for strip surfaces that store
		/// each row as bytes, four per pixel. The rgba buffer is copied whole, so red, green and
		/// blue come from ConvertToRgb and byte 3 carries the alpha set before the loop.
		/// </summary>
		internal static void RenderFunctionShading(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			PdfMatrix transform = GetFunctionShadingTransform(shading, matrix);

			if (transform == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] input = new double[2];
			double[] color;
			byte[] rgba = new byte[4];

			rgba[3] = (byte)alpha;

			byte[][] bitmap = surface.Bitmap;

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					transform.TransformPoint(ref x, ref y);

					if (x < xMin || x > xMax || y < yMin || y > yMax)
					{
						continue;
					}

					input[0] = x;
					input[1] = y;
					color = shading.CalculateColor(input);

					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOptions);

					// BlockCopy offsets count bytes; column * 4 is the start of this pixel's four
					// bytes in the row.
					System.Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints an axial (linear) gradient between the two points given in Coords. Each pixel is
		/// projected onto the line from (x0, y0) to (x1, y1), and the fraction t of the way along
		/// it becomes a table index from 0 to 255. Extend decides whether pixels before the start
		/// or past the end are clamped to the end colours or skipped. Coords with fewer than four
		/// numbers draws nothing.
		/// </summary>
		internal static void RenderAxialShading(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int conversionOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			// Domain defaults to 0..1 and is read only when it has at least two numbers.
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// When both Coords points are equal the length is zero, and the double division below
			// yields infinity or NaN rather than throwing.
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);

			inverseMatrix.Invert();

			int[][] bitmap = surface.Bitmap;
			// These positions give B, G, R, A byte order in memory, which read as a little-endian
			// int is alpha << 24 | red << 16 | green << 8 | blue, the same packing the function
			// shading writes.
			const int alphaIndex = 3;
			const int redIndex = 2;
			const int greenIndex = 1;
			const int blueIndex = 0;
			double[] input = new double[1];

			double[] color;
			// 256 entries of four bytes each, laid out exactly like a pixel so one BlockCopy
			// writes a whole pixel.
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			// Samples the shading function once per entry so the per-pixel loop only does
			// arithmetic and a copy. Entry i uses domainStart + (domainEnd - domainStart) * i /
			// 256; with Domain 0..1, entry 128 is sampled at 0.5 and entry 255 at 255/256.
			for (int index = 0; index < 256; index++)
			{
				input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
				color = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);

				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					inverseMatrix.TransformPoint(ref x, ref y);

					// The dot product of the pixel's offset from (x0, y0) with the axis, divided
					// by the axis's squared length, gives t, which is then scaled by 255. Example:
					// axis (0, 0)–(100, 0) and a pixel mapped to (50, 20) give 5000 / 10000 = 0.5,
					// times 255 = 127.5, truncated to 127. Truncation toward zero means a t just
					// below zero, above -1/255, still yields 0 and is painted without checking
					// Extend.
					int position = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

					// Before the start point, the pixel is clamped to the first colour only when
					// Extend[0] is set; otherwise it is left untouched.
					if (position < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						position = 0;
					}
					else if (position >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						position = 255;
					}

					// Copies the four table bytes straight into the int row; BlockCopy counts
					// bytes, so column * 4 is the pixel's offset.
					System.Buffer.BlockCopy(colorTable, position * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial gradient for byte strip surfaces; it differs from the int overload only in the R,
		/// G, B, A byte order of the colour table and in copying into byte rows.
		/// </summary>
		internal static void RenderAxialShading(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);

			inverseMatrix.Invert();

			// Byte surfaces store red first and alpha last, unlike the B, G, R, A memory order of
			// int surfaces.
			const int redIndex = 0;
			const int greenIndex = 1;
			const int blueIndex = 2;
			const int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];

			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			for (int index = 0; index < 256; index++)
			{
				input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
				color = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);

				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					inverseMatrix.TransformPoint(ref x, ref y);

					// Same projection as in the int overload: the pixel's fraction along the axis,
					// scaled by 255 and truncated.
					int position = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

					if (position < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						position = 0;
					}
					else if (position >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						position = 255;
					}

					System.Buffer.BlockCopy(colorTable, position * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a radial gradient between a start circle (x0, y0, r0) and an end circle (x1, y1,
		/// r1). For each pixel it solves for the t at which the pixel lies on the interpolated
		/// circle with centre c0 + t(c1 - c0) and radius r0 + t(r1 - r0). It then picks one root
		/// based on the circles' geometry and Extend, and looks the colour up in a 256-entry table.
		/// Coords with fewer than six numbers draws nothing.
		/// </summary>
		internal static void RenderRadialShading(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int conversionOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			// Quadratic coefficient a = |c1 - c0|² - (r1 - r0)². It does not depend on the pixel,
			// so it is computed once. It is zero when one circle touches the other from inside,
			// and the equation then becomes linear.
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);

			inverseMatrix.Invert();

			// True when the end circle lies entirely inside the start circle, that is, when the
			// distance between the centres is less than r0 - r1. In that case the root choice
			// below prefers the smaller root instead of the larger.
			bool endInsideStart = false;

			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endInsideStart = true;
				}
			}

			const int redIndex = 2;
			const int greenIndex = 1;
			const int blueIndex = 0;
			const int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];

			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			// Same table build as for axial shading: entry i is sampled at domainStart +
			// (domainEnd - domainStart) * i / 256.
			for (int index = 0; index < 256; index++)
			{
				input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
				color = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);

				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					inverseMatrix.TransformPoint(ref x, ref y);

					// b and c of a t² + b t + c = 0, from expanding |p - c0 - t(c1 - c0)|² = (r0 +
					// t(r1 - r0))² for the pixel point p.
					double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					int position;

					// With a = 0 only b t + c = 0 remains, so t = -c / b.
					if (quadraticA == 0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

						// No real root means the pixel lies on none of the interpolated circles,
						// so it is left unpainted.
						if (discriminant < 0)
						{
							continue;
						}

						double root = Math.Sqrt(discriminant);
						double lowerT;
						double upperT;

						// Dividing by a negative 2a reverses the order of the two roots, so they
						// are swapped to keep lowerT ≤ upperT.
						if (quadraticA > 0)
						{
							lowerT = (-quadraticB - root) / (2 * quadraticA);
							upperT = (-quadraticB + root) / (2 * quadraticA);
						}
						else
						{
							upperT = (-quadraticB - root) / (2 * quadraticA);
							lowerT = (-quadraticB + root) / (2 * quadraticA);
						}

						// Normally the larger t is taken, since later circles cover earlier ones;
						// it gives way to the smaller root only when it lies past the end and
						// Extend[1] is off. When the end circle sits inside the start circle the
						// preference is reversed: lowerT is kept unless it is negative and
						// Extend[0] is off.
						if (endInsideStart)
						{
							if (lowerT >= 0 || shading.Extend[0])
							{
								t = lowerT;
							}
							else
							{
								t = upperT;
							}
						}
						else
						{
							if (upperT <= 1 || shading.Extend[1])
							{
								t = upperT;
							}
							else
							{
								t = lowerT;
							}
						}

						// A negative radius describes no circle, so the chosen t is rejected.
						// Example: concentric circles at the origin with r0 = 0 and r1 = 100 give
						// a = -10000. A pixel at distance 50 gives b = 0, c = 2500, discriminant
						// 10^8, upperT = 0.5 and lowerT = -0.5. So t = 0.5, the radius is 50 and
						// the table index is 127.
						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}

					// As for axial shading, t is scaled by 255 and truncated toward zero, then
					// clamped or skipped at either end according to Extend.
					position = (int)(t * 255);

					if (position < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						position = 0;
					}

					if (position >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						position = 255;
					}

					System.Buffer.BlockCopy(colorTable, position * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial gradient for byte strip surfaces; the root solving and root choice match the int
		/// overload, but the colour table uses R, G, B, A byte order and the copy targets byte
		/// rows.
		/// </summary>
		internal static void RenderRadialShading(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			// Pixel-independent coefficient a; when it is zero the equation becomes linear.
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);

			inverseMatrix.Invert();

			// Set when the end circle lies inside the start circle, which flips which root is
			// preferred.
			bool endInsideStart = false;

			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endInsideStart = true;
				}
			}

			const int redIndex = 0;
			const int greenIndex = 1;
			const int blueIndex = 2;
			const int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];

			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			for (int index = 0; index < 256; index++)
			{
				input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
				color = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);

				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					inverseMatrix.TransformPoint(ref x, ref y);

					// Per-pixel b and c of the quadratic in t.
					double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					int position;

					if (quadraticA == 0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

						if (discriminant < 0)
						{
							continue;
						}

						double root = Math.Sqrt(discriminant);
						double lowerT;
						double upperT;

						if (quadraticA > 0)
						{
							lowerT = (-quadraticB - root) / (2 * quadraticA);
							upperT = (-quadraticB + root) / (2 * quadraticA);
						}
						else
						{
							upperT = (-quadraticB - root) / (2 * quadraticA);
							lowerT = (-quadraticB + root) / (2 * quadraticA);
						}

						// Root choice: prefer the larger root unless it is past the end with
						// Extend[1] off; the preference is reversed when the end circle is inside
						// the start circle.
						if (endInsideStart)
						{
							if (lowerT >= 0 || shading.Extend[0])
							{
								t = lowerT;
							}
							else
							{
								t = upperT;
							}
						}
						else
						{
							if (upperT <= 1 || shading.Extend[1])
							{
								t = upperT;
							}
							else
							{
								t = lowerT;
							}
						}

						// A negative interpolated radius means no circle passes through this
						// pixel.
						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}

					// Index into the colour table, followed by the same Extend handling at both
					// ends.
					position = (int)(t * 255);

					if (position < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						position = 0;
					}

					if (position >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						position = 255;
					}

					System.Buffer.BlockCopy(colorTable, position * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a free-form triangle mesh read by DomainInvoker. Nothing is drawn when
		/// LoadDeployment rejects the shading; otherwise vertices are read one at a time until
		/// SplitTemplate becomes true, and the current triangle is filled after each read. The
		/// value HideDisk returns for the new vertex decides how the triangle is formed. 0 starts a
		/// fresh triangle and reads its other two vertices as well; 1 keeps the last two vertices
		/// and adds the new one; any other value keeps the first and last vertices and adds the new
		/// one.
		/// </summary>
		internal static void RenderFreeFormMeshShading(GraphicShading shading,
			PdfStripRenderingSurface<int> surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			DomainInvoker meshReader = new DomainInvoker();

			if (!meshReader.LoadDeployment(shading))
			{
				return;
			}

			// Three placeholder vertices, so the array never holds null before the first triangle
			// is built.
			ActivatorProvider[] triangle = new ActivatorProvider[]
			{
				new ActivatorProvider(),
				new ActivatorProvider(),
				new ActivatorProvider()
			};

			while (!meshReader.SplitTemplate)
			{
				// A new object is needed for each read because the previous vertex objects may
				// still be referenced by the triangle being shifted below.
				ActivatorProvider vertex = new ActivatorProvider();
				int flag = meshReader.HideDisk(vertex, matrix, conversionOptions);

				if (flag == 0)
				{
					triangle[0] = vertex;

					// The two extra reads fill the existing objects in triangle[1] and triangle[2]
					// in place; their return values are not examined.
					for (int index = 1; index < 3; index++)
					{
						meshReader.HideDisk(triangle[index], matrix, conversionOptions);
					}
				}
				else
				{
					// Example with previous triangle (A, B, C) and new vertex V: value 1 gives (B,
					// C, V), and any other nonzero value gives (A, C, V).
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
		/// Free-form mesh for byte strip surfaces; vertex reading and triangle assembly are the
		/// same as in the int overload.
		/// </summary>
		internal static void RenderFreeFormMeshShading(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			DomainInvoker meshReader = new DomainInvoker();

			if (!meshReader.LoadDeployment(shading))
			{
				return;
			}

			ActivatorProvider[] triangle = new ActivatorProvider[]
			{
				new ActivatorProvider(),
				new ActivatorProvider(),
				new ActivatorProvider()
			};

			while (!meshReader.SplitTemplate)
			{
				ActivatorProvider vertex = new ActivatorProvider();
				// The returned value chooses between a new triangle (0), sharing the last two
				// vertices (1), or sharing the first and last vertices (any other value).
				int flag = meshReader.HideDisk(vertex, matrix, conversionOptions);

				if (flag == 0)
				{
					triangle[0] = vertex;

					for (int index = 1; index < 3; index++)
					{
						meshReader.HideDisk(triangle[index], matrix, conversionOptions);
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

				// The triangle is filled after every vertex read, including the read that makes
				// SplitTemplate true.
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Draws a lattice mesh: rows of VerticesPerRow vertices, where each pair of adjacent rows
		/// forms a strip of quads, each split into two triangles. Only two rows are held at once,
		/// in a buffer of 2 × verticesPerRow vertices whose halves swap roles after every strip.
		/// The loop ends only when HideQueue fails to deliver a full row.
		/// </summary>
		internal static void RenderLatticeMeshShading(GraphicShading shading,
			PdfStripRenderingSurface<int> surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(
				PdfNames.VerticesPerRow, 0);

			// At least two vertices per row are needed to form a quad, and the upper limit keeps
			// verticesPerRow * 2 from overflowing int.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			DomainInvoker meshReader = new DomainInvoker();

			if (!meshReader.LoadDeployment(shading))
			{
				return;
			}

			ActivatorProvider[] vertices = new ActivatorProvider[verticesPerRow * 2];
			int bufferIndex;
			int previousRowOffset;
			int nextRowOffset;

			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ActivatorProvider();
			}

			// The first row must be read before any triangle can be formed; if this read fails,
			// nothing is drawn.
			if (!meshReader.HideQueue(vertices, 0, verticesPerRow, matrix, conversionOptions))
			{
				return;
			}

			bufferIndex = 0;

			while (true)
			{
				// bufferIndex selects the half that holds the row already read. Example with
				// verticesPerRow = 3: the first strip reads into indices 3..5 and uses 0..2 as the
				// previous row. The next strip reads into 0..2, overwriting the oldest row, and
				// uses 3..5 as the previous row.
				previousRowOffset = bufferIndex * verticesPerRow;
				nextRowOffset = (1 - bufferIndex) * verticesPerRow;

				if (!meshReader.HideQueue(vertices, nextRowOffset, verticesPerRow, matrix, conversionOptions))
				{
					return;
				}

				ActivatorProvider[] triangle = new ActivatorProvider[3];

				// For the quad between columns c - 1 and c, the first triangle is (prev[c], next[c
				// - 1], prev[c - 1]). The second replaces the last vertex with next[c], so
				// together they cover the quad along the diagonal prev[c]–next[c - 1].
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[previousRowOffset + column];
					triangle[1] = vertices[nextRowOffset + column - 1];
					triangle[2] = vertices[previousRowOffset + column - 1];

					// FillTriangle finishes reading the array before it returns, so reusing the
					// same three-slot array for the second triangle is harmless.
					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextRowOffset + column];

					FillTriangle(surface, alpha, triangle);
				}

				bufferIndex = 1 - bufferIndex;
			}
		}

		/// <summary>
		/// Lattice mesh for byte strip surfaces, with the same two-row buffering and quad splitting
		/// as the int overload.
		/// </summary>
		internal static void RenderLatticeMeshShading(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(
				PdfNames.VerticesPerRow, 0);

			// Needs at least two vertices per row, and the upper limit prevents overflow when the
			// count is doubled.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			DomainInvoker meshReader = new DomainInvoker();

			if (!meshReader.LoadDeployment(shading))
			{
				return;
			}

			ActivatorProvider[] vertices = new ActivatorProvider[verticesPerRow * 2];
			int bufferIndex;
			int previousRowOffset;
			int nextRowOffset;

			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ActivatorProvider();
			}

			if (!meshReader.HideQueue(vertices, 0, verticesPerRow, matrix, conversionOptions))
			{
				return;
			}

			bufferIndex = 0;

			while (true)
			{
				// The offsets of the two halves of the row buffer swap every strip.
				previousRowOffset = bufferIndex * verticesPerRow;
				nextRowOffset = (1 - bufferIndex) * verticesPerRow;

				if (!meshReader.HideQueue(vertices, nextRowOffset, verticesPerRow, matrix, conversionOptions))
				{
					return;
				}

				ActivatorProvider[] triangle = new ActivatorProvider[3];

				for (int column = 1; column < verticesPerRow; column++)
				{
					// Two triangles per quad, sharing the diagonal from prev[column] to
					// next[column - 1].
					triangle[0] = vertices[previousRowOffset + column];
					triangle[1] = vertices[nextRowOffset + column - 1];
					triangle[2] = vertices[previousRowOffset + column - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextRowOffset + column];

					FillTriangle(surface, alpha, triangle);
				}

				bufferIndex = 1 - bufferIndex;
			}
		}

		/// <summary>
		/// Scan-converts one Gouraud-shaded triangle onto an int strip surface. In each vertex,
		/// filterCount serves as the y coordinate, currentCaption as x, and filterInitialized,
		/// keywordsInstance and queryHeader as red, green and blue on a 0..1 scale. For each row it
		/// takes the two edge crossings from IntersectScanline and interpolates the colour at each
		/// crossing along its edge. It then interpolates linearly between the two crossings across
		/// the row.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface,
			int alpha, ActivatorProvider[] triangle)
		{
			double minY = triangle[0].filterCount;
			double maxY = triangle[0].filterCount;

			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].filterCount)
				{
					minY = triangle[index].filterCount;
				}

				if (maxY < triangle[index].filterCount)
				{
					maxY = triangle[index].filterCount;
				}
			}

			// A triangle with all three vertices on one row covers no area on any scanline.
			if (minY == maxY)
			{
				return;
			}

			// Rows run from floor(minY) to ceil(maxY), clamped to the surface, so a triangle
			// partly above or below the surface is clipped rather than skipped.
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
			const int redIndex = 2;
			const int greenIndex = 1;
			const int blueIndex = 0;
			const int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;

			pixel[alphaIndex] = (byte)alpha;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int row = firstRow; row <= lastRow; row++)
			{
				int edgeCount = 0;

				// Edges are taken in the order 0→1, 1→2, 2→0. Slots in edgeX and the colour arrays
				// are filled only for edges that are hit, so edgeCount is both the count and the
				// next free slot.
				for (int edge = 0; edge < 3; edge++)
				{
					ActivatorProvider start = triangle[edge];
					ActivatorProvider end = triangle[(edge + 1) % 3];

					if (IntersectScanline(row, start.currentCaption, start.filterCount, end.currentCaption,
						end.filterCount, ref edgeX[edgeCount]))
					{
						// The colour uses the same fraction (row - y_start) / (y_end - y_start) as
						// the crossing's x, so colour changes linearly along the edge.
						edgeRed[edgeCount] = start.filterInitialized +
							(end.filterInitialized - start.filterInitialized) * (row - start.filterCount) /
							(end.filterCount - start.filterCount);
						edgeGreen[edgeCount] = start.keywordsInstance +
							(end.keywordsInstance - start.keywordsInstance) * (row - start.filterCount) /
							(end.filterCount - start.filterCount);
						edgeBlue[edgeCount] = start.queryHeader + (end.queryHeader - start.queryHeader) * (row - start.filterCount) /
							(end.filterCount - start.filterCount);

						edgeCount++;
					}
				}

				// Rows that meet fewer than two edges have no span and are skipped.
				if (edgeCount == 2)
				{
					int left;
					int right;
					int leftEdge;
					int rightEdge;

					// Orders the two crossings left to right and remembers which slot holds which,
					// so the colour steps run from the left crossing to the right one.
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

					int startColumn = left;
					int endColumn = right;

					// Clipping changes only the range of columns drawn; the step and starting
					// colour below are still measured from the unclipped left edge, so visible
					// colours match those of the whole span.
					if (startColumn < 0)
					{
						startColumn = 0;
					}

					if (endColumn > width)
					{
						endColumn = width;
					}

					// Colour change per column across the span. Example: a left crossing at x = 10
					// with red 0.2 and a right crossing at x = 20 with red 0.7 give a step of
					// 0.05.
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
					double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;

					for (int column = startColumn; column < endColumn; column++)
					{
						// The colour is advanced before each write, so the pixel at startColumn
						// receives the value one step past the left edge.
						red += redStep;
						green += greenStep;
						blue += blueStep;

						// Scales a 0..1 component to a byte, rounding by adding 0.5 before
						// truncation; 0.5 becomes 128.
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						// Pixel bytes are in B, G, R, A order, which fills the int as alpha << 24
						// | red << 16 | green << 8 | blue on a little-endian machine.
						System.Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same triangle scan conversion for byte strip surfaces, writing R, G, B, A bytes into
		/// each row.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface,
			int alpha, ActivatorProvider[] triangle)
		{
			double minY = triangle[0].filterCount;
			double maxY = triangle[0].filterCount;

			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].filterCount)
				{
					minY = triangle[index].filterCount;
				}

				if (maxY < triangle[index].filterCount)
				{
					maxY = triangle[index].filterCount;
				}
			}

			// A flat triangle covers no scanline.
			if (minY == maxY)
			{
				return;
			}

			// The row range is clamped to the surface's rows.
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
			const int redIndex = 0;
			const int greenIndex = 1;
			const int blueIndex = 2;
			const int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;

			pixel[alphaIndex] = (byte)alpha;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int row = firstRow; row <= lastRow; row++)
			{
				int edgeCount = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					ActivatorProvider start = triangle[edge];
					ActivatorProvider end = triangle[(edge + 1) % 3];

					// Collects up to two crossings for this row, together with the colour at each.
					if (IntersectScanline(row, start.currentCaption, start.filterCount, end.currentCaption,
						end.filterCount, ref edgeX[edgeCount]))
					{
						// The colour along the edge uses the same fraction as the crossing's x.
						edgeRed[edgeCount] = start.filterInitialized +
							(end.filterInitialized - start.filterInitialized) * (row - start.filterCount) /
							(end.filterCount - start.filterCount);
						edgeGreen[edgeCount] = start.keywordsInstance + (end.keywordsInstance - start.keywordsInstance) *
							(row - start.filterCount) / (end.filterCount - start.filterCount);
						edgeBlue[edgeCount] = start.queryHeader +
							(end.queryHeader - start.queryHeader) * (row - start.filterCount) /
							(end.filterCount - start.filterCount);

						edgeCount++;
					}
				}

				// Only rows with exactly two crossings have a span to fill.
				if (edgeCount == 2)
				{
					int left;
					int right;
					int leftEdge;
					int rightEdge;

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

					int startColumn = left;
					int endColumn = right;

					if (startColumn < 0)
					{
						startColumn = 0;
					}

					// Columns past the right side are clipped; colour interpolation still starts
					// from the unclipped left edge.
					if (endColumn > width)
					{
						endColumn = width;
					}

					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
					double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;

					// Each pixel's colour is stepped once before it is written.
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						System.Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		#endregion

		#region render to other

		/// <summary>
		/// Function-based shading for plain surfaces, whose bitmap is one array of width × height
		/// pixels indexed row * width + column. Int and byte surfaces are handled in separate
		/// loops, and a surface of any other kind gets nothing drawn. The pixel test and colour
		/// evaluation are the same as for strip surfaces.
		/// </summary>
		internal static void RenderFunctionShading(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			PdfMatrix transform = GetFunctionShadingTransform(shading, matrix);

			if (transform == null)
			{
				return;
			}

			// Domain defaults to [0 1 0 1]; a Domain with fewer than four numbers draws nothing.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] input = new double[2];
			double[] color;
			byte[] rgba = new byte[4];

			rgba[3] = (byte)alpha;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			int[] intBitmap;
			int row;
			int column;
			double x;
			double y;

			if (intSurface != null)
			{
				intBitmap = intSurface.Bitmap;

				for (row = 0; row < height; row++)
				{
					for (column = 0; column < width; column++)
					{
						x = column;
						y = row;

						transform.TransformPoint(ref x, ref y);

						if (x < xMin || x > xMax || y < yMin || y > yMax)
						{
							continue;
						}

						input[0] = x;
						input[1] = y;
						color = shading.CalculateColor(input);

						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOptions);

						// Packed ARGB int written at the pixel's flat index.
						intBitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) +
							rgba[2];
					}
				}
			}
			else
			{
				// Reached only when the surface is not an int surface.
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					byte[] byteBitmap = byteSurface.Bitmap;

					for (int byteRow = 0; byteRow < height; byteRow++)
					{
						for (int byteColumn = 0; byteColumn < width; byteColumn++)
						{
							double byteX = byteColumn;
							double byteY = byteRow;

							transform.TransformPoint(ref byteX, ref byteY);

							if (byteX < xMin || byteX > xMax || byteY < yMin || byteY > yMax)
							{
								continue;
							}

							input[0] = byteX;
							input[1] = byteY;
							color = shading.CalculateColor(input);

							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOptions);

							// The pixel's byte offset in the flat byte array is (row * width +
							// column) * 4.
							System.Buffer.BlockCopy(rgba, 0, byteBitmap, (byteRow * width + byteColumn) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial gradient for plain surfaces. The surface's type chooses both the bitmap and the
		/// byte order of the colour table: B, G, R, A for int surfaces and R, G, B, A for byte
		/// surfaces, so a single BlockCopy per pixel works for either. Other surface types leave
		/// bitmap null, and nothing is drawn.
		/// </summary>
		internal static void RenderAxialShading(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);

			inverseMatrix.Invert();

			// Held as Array so the same BlockCopy call can target either int[] or byte[];
			// BlockCopy counts bytes for both.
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

				double[] color;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];

				// 256 entries sampled evenly from domainStart up to one step short of domainEnd.
				for (int index = 0; index < 256; index++)
				{
					input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
					color = shading.CalculateColor(input);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);

					colorTable[4 * index + alphaIndex] = (byte)alpha;
					colorTable[4 * index + redIndex] = rgb[0];
					colorTable[4 * index + greenIndex] = rgb[1];
					colorTable[4 * index + blueIndex] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;

						inverseMatrix.TransformPoint(ref x, ref y);

						// Fraction of the way along the axis, scaled to a table index; negative
						// values and values of 256 or more go to the Extend checks.
						int position = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);

						if (position < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							position = 0;
						}
						else if (position >= 256)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							position = 255;
						}

						// The byte offset (row * width + column) * 4 fits both bitmap kinds: four
						// bytes per int, or four byte entries per pixel.
						System.Buffer.BlockCopy(colorTable, position * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial gradient for plain surfaces, using the same quadratic solution and root choice as
		/// the strip overloads. The bitmap and the table's byte order are chosen from the surface
		/// type, and a surface that is neither int nor byte gets nothing drawn.
		/// </summary>
		internal static void RenderRadialShading(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			// When a is zero the quadratic degenerates to a linear equation.
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);

			inverseMatrix.Invert();

			// An end circle wholly inside the start circle flips the preferred root.
			bool endInsideStart = false;

			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endInsideStart = true;
				}
			}

			// Held as Array so the final BlockCopy serves int[] and byte[] alike.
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
				double[] color;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];

				for (int index = 0; index < 256; index++)
				{
					input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
					color = shading.CalculateColor(input);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOptions);

					colorTable[4 * index + alphaIndex] = (byte)alpha;
					colorTable[4 * index + redIndex] = rgb[0];
					colorTable[4 * index + greenIndex] = rgb[1];
					colorTable[4 * index + blueIndex] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;

						inverseMatrix.TransformPoint(ref x, ref y);

						// Pixel-dependent b and c for a t² + b t + c = 0.
						double quadraticB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double t;
						int position;

						if (quadraticA == 0)
						{
							t = -quadraticC / quadraticB;
						}
						else
						{
							double discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

							if (discriminant < 0)
							{
								continue;
							}

							double root = Math.Sqrt(discriminant);
							double lowerT;
							double upperT;

							// Keeps lowerT ≤ upperT whatever the sign of a.
							if (quadraticA > 0)
							{
								lowerT = (-quadraticB - root) / (2 * quadraticA);
								upperT = (-quadraticB + root) / (2 * quadraticA);
							}
							else
							{
								upperT = (-quadraticB - root) / (2 * quadraticA);
								lowerT = (-quadraticB + root) / (2 * quadraticA);
							}

							// Prefer the larger root unless it lies past the end with Extend[1]
							// off. When the end circle sits inside the start circle, prefer the
							// smaller root unless it is negative with Extend[0] off.
							if (endInsideStart)
							{
								if (lowerT >= 0 || shading.Extend[0])
								{
									t = lowerT;
								}
								else
								{
									t = upperT;
								}
							}
							else
							{
								if (upperT <= 1 || shading.Extend[1])
								{
									t = upperT;
								}
								else
								{
									t = lowerT;
								}
							}

							// A negative interpolated radius rejects this pixel.
							if (r0 + t * (r1 - r0) < 0)
							{
								continue;
							}
						}

						// Table index, with Extend clamping at either end.
						position = (int)(t * 255);

						if (position < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							position = 0;
						}

						if (position >= 256)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							position = 255;
						}

						// Flat byte offset, valid for either bitmap type.
						System.Buffer.BlockCopy(colorTable, position * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form mesh for plain surfaces; vertex reading and triangle assembly follow the strip
		/// overloads, and each triangle goes to the plain-surface FillTriangle.
		/// </summary>
		internal static void RenderFreeFormMeshShading(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			DomainInvoker meshReader = new DomainInvoker();

			if (!meshReader.LoadDeployment(shading))
			{
				return;
			}

			ActivatorProvider[] triangle = new ActivatorProvider[]
			{
				new ActivatorProvider(),
				new ActivatorProvider(),
				new ActivatorProvider()
			};

			while (!meshReader.SplitTemplate)
			{
				ActivatorProvider vertex = new ActivatorProvider();
				// 0 starts a new triangle with two further reads; 1 shares the last two vertices;
				// any other value shares the first and last vertices.
				int flag = meshReader.HideDisk(vertex, matrix, conversionOptions);

				if (flag == 0)
				{
					triangle[0] = vertex;

					for (int index = 1; index < 3; index++)
					{
						meshReader.HideDisk(triangle[index], matrix, conversionOptions);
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
		/// Lattice mesh for plain surfaces: two rows are buffered in one array, and each strip of
		/// quads is drawn as pairs of triangles until a row cannot be read.
		/// </summary>
		internal static void RenderLatticeMeshShading(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix,
			int alpha, int conversionOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(
				PdfNames.VerticesPerRow, 0);

			// Requires two or more vertices per row, and a count small enough that doubling it
			// cannot overflow.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			DomainInvoker meshReader = new DomainInvoker();

			if (!meshReader.LoadDeployment(shading))
			{
				return;
			}

			ActivatorProvider[] vertices = new ActivatorProvider[verticesPerRow * 2];
			int bufferIndex;
			int previousRowOffset;
			int nextRowOffset;

			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ActivatorProvider();
			}

			if (!meshReader.HideQueue(vertices, 0, verticesPerRow, matrix, conversionOptions))
			{
				return;
			}

			bufferIndex = 0;

			while (true)
			{
				// The halves of the buffer swap roles each strip, and the older row is overwritten
				// by the next read.
				previousRowOffset = bufferIndex * verticesPerRow;
				nextRowOffset = (1 - bufferIndex) * verticesPerRow;

				if (!meshReader.HideQueue(vertices, nextRowOffset, verticesPerRow, matrix, conversionOptions))
				{
					return;
				}

				ActivatorProvider[] triangle = new ActivatorProvider[3];

				for (int column = 1; column < verticesPerRow; column++)
				{
					// Triangles (prev[c], next[c-1], prev[c-1]) and (prev[c], next[c-1], next[c])
					// together cover one quad.
					triangle[0] = vertices[previousRowOffset + column];
					triangle[1] = vertices[nextRowOffset + column - 1];
					triangle[2] = vertices[previousRowOffset + column - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextRowOffset + column];

					FillTriangle(surface, alpha, triangle);
				}

				bufferIndex = 1 - bufferIndex;
			}
		}

		/// <summary>
		/// Triangle scan conversion for plain surfaces. It picks the bitmap and byte order from the
		/// surface type, then walks rows and columns exactly as the strip overloads do. Each pixel
		/// is written at the flat byte offset (row * width + column) * 4.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface,
			int alpha, ActivatorProvider[] triangle)
		{
			double minY = triangle[0].filterCount;
			double maxY = triangle[0].filterCount;

			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].filterCount)
				{
					minY = triangle[index].filterCount;
				}

				if (maxY < triangle[index].filterCount)
				{
					maxY = triangle[index].filterCount;
				}
			}

			// A triangle with zero height draws nothing.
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
			// The Array type lets the final BlockCopy take either int[] or byte[].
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

			// Alpha goes into byte 3 of the pixel for both surface kinds.
			pixel[alphaIndex] = (byte)alpha;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int row = firstRow; row <= lastRow; row++)
			{
				int edgeCount = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					ActivatorProvider start = triangle[edge];
					ActivatorProvider end = triangle[(edge + 1) % 3];

					// The half-open y range in IntersectScanline means a vertex shared by two
					// edges is counted on one of them only.
					if (IntersectScanline(row, start.currentCaption, start.filterCount, end.currentCaption,
						end.filterCount, ref edgeX[edgeCount]))
					{
						edgeRed[edgeCount] = start.filterInitialized +
							(end.filterInitialized - start.filterInitialized) * (row - start.filterCount) /
							(end.filterCount - start.filterCount);
						edgeGreen[edgeCount] = start.keywordsInstance + (end.keywordsInstance - start.keywordsInstance) *
							(row - start.filterCount) / (end.filterCount - start.filterCount);
						edgeBlue[edgeCount] = start.queryHeader +
							(end.queryHeader - start.queryHeader) * (row - start.filterCount) /
							(end.filterCount - start.filterCount);

						edgeCount++;
					}
				}

				if (edgeCount == 2)
				{
					int left;
					int right;
					int leftEdge;
					int rightEdge;

					// Finds the left and right crossings and keeps the slot of each for colour
					// interpolation.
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

					// Per-column colour step, measured over the unclipped span from left to right.
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
					double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;

					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						// Components on a 0..1 scale are converted to bytes with rounding.
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						// Flat byte offset of the pixel, valid for either bitmap kind.
						System.Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		#endregion
	}
}
