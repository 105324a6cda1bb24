/*
 * Draws shaded fills into 32-bit pixel buffers. CopyAddin fills a rectangular domain from a
 * two-input color function, ProcessSelection draws an axial gradient between two points, and
 * ShowCondition draws a gradient between two circles. ProcessAssistant draws free-form triangle
 * meshes and PublishComponent draws lattice meshes. Each entry point exists three times: for a
 * strip surface with int rows, for a strip surface with byte rows, and for a general
 * PdfRenderingSurface whose flat int or byte array is indexed row * width + column. The gradient
 * methods map every device pixel back through the inverted matrix to find its color. The mesh
 * methods read vertices through a DialogFactory and pass each triangle to FillTriangle, which
 * scan-converts it with colors interpolated between the vertices.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// Holds only static drawing routines plus one shared constant. None of the routines keeps
	/// state between calls, so any of them can be called in any order for each shading.
	/// </summary>
	internal class MenuItemSettings
	{
		/// <summary>
		/// Number of entries in the precomputed gradient color table. Each entry takes 4 bytes, so
		/// the colorTable buffers are 256 * 4 = 1024 bytes. A computed index must fall in 0..255
		/// before it is used, or the pixel is either clamped or skipped according to Extend.
		/// </summary>
		internal const int logPosition = 256;
		public MenuItemSettings()
		{
		}
		/// <summary>
		/// Builds the matrix that takes a device pixel back into shading space. It inverts the
		/// device matrix, and also inverts the shading's own Matrix entry when one is present.
		/// Without that entry, the shading matrix stays a default-constructed PdfMatrix.
		/// </summary>
		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				// The six array elements are read in order as the matrix coefficients. Fewer than
				// six elements in the entry are not checked here.
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// The shading matrix is copied before Invert so the local shadingMatrix itself is left
			// unchanged.
			PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
			shadingInverse.Invert();
			// The combined result is the single transform that CopyAddin applies to every pixel.
			// The order of the two inverses therefore decides where the function's domain lands on
			// the surface.
			inverse.Multiply(shadingInverse, true);
			return inverse;
		}
		/// <summary>
		/// Returns the lattice row length, or 0 when it is unusable. The caller treats 0 as "draw
		/// nothing". NaN and values below 2 are rejected because a row needs at least two vertices
		/// to form a quad. Values above int.MaxValue / 2 are rejected so that verticesPerRow * 2
		/// cannot overflow when the two-row buffer is allocated. A fractional value such as 3.7 is
		/// truncated to 3.
		/// </summary>
		private static int ReadVerticesPerRow(GraphicShading shading)
		{
			double value = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0d);
			if (double.IsNaN(value) || value < 2d || value > int.MaxValue / 2)
			{
				return 0;
			}
			return (int)value;
		}
		/// <summary>
		/// Finds where scanline y crosses the edge from (x1, y1) to (x2, y2), writing the crossing
		/// into x only on success. Horizontal edges never count. The test covers the half-open
		/// range [lower y, upper y), so a vertex shared by two edges is counted once. This keeps
		/// the crossing count per row at exactly two for a triangle. For example, the edge
		/// (0,0)-(20,10) at y = 5 gives x = 0 + 20 * 5 / 10 = 10.
		/// </summary>
		private static bool IntersectEdge(int y, double x1, double y1, double x2, double y2, ref double x)
		{
			if (y1 == y2)
			{
				return false;
			}
			// Both branches reject y outside the edge's span and, where the edge is descending,
			// swap which endpoint is treated as the lower one.
			if (y1 < y2)
			{
				if (y < y1 || y >= y2)
				{
					return false;
				}
			}
			else if (y < y2 || y >= y1)
			{
				return false;
			}
			// Linear interpolation of x along the edge. The divisor cannot be zero here because
			// equal y values returned earlier.
			x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);
			return true;
		}

		/// <summary>
		/// Fills every pixel whose shading-space position lies inside Domain [xMin xMax yMin yMax]
		/// with the color the shading function returns there. Pixels outside the domain are left
		/// untouched, so whatever was drawn before shows through. This version writes packed ARGB
		/// ints into a strip surface's jagged rows.
		/// </summary>
		internal static void CopyAddin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
			{
				return;
			}
			// When Domain is absent, the unit square [0 1 0 1] is used. A Domain with fewer than
			// four numbers aborts the whole fill.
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
			// Alpha is fixed for the whole fill and set once, outside the pixel loop.
			rgba[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					// Maps the pixel's device coordinates back into the function's input space
					// using the combined inverse from GetInverseShadingMatrix.
					inverse.TransformPoint(ref x, ref y);
					// Written as negated comparisons so that a NaN coordinate fails every test and
					// the pixel is still accepted rather than rejected.
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						input[0] = x;
						input[1] = y;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
						// Packs alpha, red, green and blue into one int from the high byte down.
						// For example, alpha 255 and RGB (16, 32, 48) become 0xFF102030 once
						// wrapped to int.
						bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}
		/// <summary>
		/// Same function-based fill as the int overload, but writes four bytes per pixel in red,
		/// green, blue, alpha order into a strip surface whose rows are byte arrays.
		/// </summary>
		internal static void CopyAddin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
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
					inverse.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						input[0] = x;
						input[1] = y;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
						// Copies the converted RGB bytes plus the preset alpha byte straight into
						// the row at byte offset column * 4.
						Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Draws an axial gradient along the segment from (x0, y0) to (x1, y1) on an int strip
		/// surface. A 256-entry color table is built once. Each pixel is then projected onto the
		/// segment to choose a table entry, so the color function is evaluated 256 times instead of
		/// once per pixel. A missing Coords entry, or one with fewer than four numbers, draws
		/// nothing.
		/// </summary>
		internal static void ProcessSelection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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
			double t0 = 0d;
			double t1 = 1d;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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
			// Squared segment length, used to normalize the projection. When both points coincide
			// this is zero, and the division in the pixel loop yields infinity or NaN instead of
			// throwing.
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			int[][] bitmap = surface.Bitmap;
			// Byte positions within each 4-byte table entry. For int pixels, blue goes in byte 0
			// and alpha in byte 3. On a little-endian machine this reads back as the same
			// 0xAARRGGBB value that CopyAddin packs.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < logPosition; index++)
			{
				// Table entry index samples the Domain range [t0, t1] at index / 256. For example,
				// with Domain [0 1], entry 128 uses t = 0.5 and entry 255 uses 255/256.
				input[0] = (t1 - t0) * index / 256d + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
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
					inverse.TransformPoint(ref x, ref y);
					// Scalar projection of the pixel onto the segment, scaled to a table index.
					// For a segment from (0,0) to (100,0) and a pixel that maps to (50, 7), the
					// value is (50 * 100 + 0) / 10000 * 255 = 127.5, which truncates to 127.
					int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255d);
					// Before the segment start, the pixel is either skipped or painted with the
					// first color, depending on Extend[0]. Past the end, Extend[1] likewise
					// decides between skipping and painting with entry 255.
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					else if (colorIndex >= logPosition)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					// Copies one 4-byte table entry to the pixel. For an int row, the byte offset
					// column * 4 addresses the same pixel as index column.
					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}
		/// <summary>
		/// Axial gradient on a byte strip surface. The logic matches the int overload; only the
		/// table's byte order changes to red, green, blue, alpha.
		/// </summary>
		internal static void ProcessSelection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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
			double t0 = 0d;
			double t1 = 1d;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// Byte order for byte surfaces is plain RGBA, unlike the BGRA layout used for int
			// surfaces.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < logPosition; index++)
			{
				input[0] = (t1 - t0) * index / 256d + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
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
					inverse.TransformPoint(ref x, ref y);
					// Same projection-to-index mapping as the int overload. For example, a pixel a
					// quarter of the way along the segment gets index 63.
					int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255d);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					else if (colorIndex >= logPosition)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					// Each pixel of a byte row occupies four consecutive bytes starting at column
					// * 4.
					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a gradient between the circle (x0, y0, r0) and the circle (x1, y1, r1) on an int
		/// strip surface. For each pixel it solves A t² + B t + C = 0 for the parameter t of the
		/// interpolated circle passing through that pixel. That circle has center c0 + t (c1 - c0)
		/// and radius r0 + t (r1 - r0), and t then selects an entry from the 256-entry color table.
		/// Coords with fewer than six numbers draws nothing.
		/// </summary>
		internal static void ShowCondition(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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
			double t0 = 0d;
			double t1 = 1d;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			// Quadratic coefficient A is independent of the pixel, so it is computed once. It is
			// the squared center distance minus the squared radius difference. For concentric
			// circles with r0 = 0 and r1 = 100, A = 0 - 10000 = -10000.
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool innerCircle = false;
			// Flags the case where the end circle lies strictly inside the start circle. This
			// happens when r0 > r1 and the truncated center distance is below r0 - r1. For
			// example, (0,0,100) and (10,0,10) give 10 < 90. In that case the smaller root is
			// preferred when choosing t.
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				{
					innerCircle = true;
				}
			}
			// Int surfaces get BGRA byte order in the table, matching the packed ARGB ints written
			// by CopyAddin.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < logPosition; index++)
			{
				input[0] = (t1 - t0) * index / 256d + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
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
					inverse.TransformPoint(ref x, ref y);
					// Per-pixel coefficients B and C come from expanding |p - c(t)|² = r(t)². For
					// the concentric example above, the pixel (50, 0) gives B = 0 and C = 2500.
					double quadraticB = -2d * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					int colorIndex;
					// When A is zero the equation is linear, so t = -C / B. For example, (0,0,0)
					// and (10,0,10) give A = 100 - 100 = 0.
					if (quadraticA == 0d)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						// A negative discriminant means no interpolated circle passes through the
						// pixel, so the pixel is left untouched.
						double discriminant = quadraticB * quadraticB - 4d * quadraticA * quadraticC;
						if (discriminant < 0d)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double lowT, highT;
						// Orders the two roots so that lowT <= highT regardless of A's sign. For
						// the example, the discriminant is 0 + 4 * 10000 * 2500 = 1e8 and the root
						// is 10000. Because A < 0, highT = -10000 / -20000 = 0.5 and lowT = -0.5.
						if (quadraticA > 0d)
						{
							lowT = (-quadraticB - root) / (2d * quadraticA);
							highT = (-quadraticB + root) / (2d * quadraticA);
						}
						else
						{
							highT = (-quadraticB - root) / (2d * quadraticA);
							lowT = (-quadraticB + root) / (2d * quadraticA);
						}
						// Normally the larger t wins, so that later circles paint over earlier
						// ones. The smaller root is used only when the larger root lies past 1 and
						// Extend[1] is off. With an inner end circle the preference flips to the
						// smaller root unless it is negative and Extend[0] is off.
						if (innerCircle)
						{
							if (lowT >= 0d || shading.Extend[0])
							{
								t = lowT;
							}
							else
							{
								t = highT;
							}
						}
						else if (highT <= 1d || shading.Extend[1])
						{
							t = highT;
						}
						else
						{
							t = lowT;
						}
						// Discards solutions whose interpolated radius is negative. In the
						// example, r0 + 0.5 * 100 = 50, so the pixel is kept.
						if (r0 + t * (r1 - r0) < 0d)
						{
							continue;
						}
					}
					// Scales t in [0, 1] to a table index; t = 0.5 gives 127. Out-of-range indices
					// are then clamped to 0 or 255, or the pixel is skipped, according to Extend.
					colorIndex = (int)(t * 255d);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					// A separate if rather than else-if. An index just clamped to 0 cannot reach
					// 256, so the second test never undoes the first.
					if (colorIndex >= logPosition)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					// Writes the chosen 4-byte BGRA table entry over the int pixel at this column.
					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}
		/// <summary>
		/// Two-circle gradient on a byte strip surface. The math and root selection match the int
		/// overload; only the table is stored as RGBA and the target rows are byte arrays.
		/// </summary>
		internal static void ShowCondition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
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
			double t0 = 0d;
			double t1 = 1d;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			// Domain needs at least two numbers; otherwise the table spans the default t range [0,
			// 1].
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool innerCircle = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				{
					innerCircle = true;
				}
			}
			// RGBA layout for byte surfaces, so red lands in the pixel's first byte.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < logPosition; index++)
			{
				input[0] = (t1 - t0) * index / 256d + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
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
					inverse.TransformPoint(ref x, ref y);
					double quadraticB = -2d * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					int colorIndex;
					if (quadraticA == 0d)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4d * quadraticA * quadraticC;
						if (discriminant < 0d)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double lowT, highT;
						if (quadraticA > 0d)
						{
							lowT = (-quadraticB - root) / (2d * quadraticA);
							highT = (-quadraticB + root) / (2d * quadraticA);
						}
						else
						{
							highT = (-quadraticB - root) / (2d * quadraticA);
							lowT = (-quadraticB + root) / (2d * quadraticA);
						}
						if (innerCircle)
						{
							if (lowT >= 0d || shading.Extend[0])
							{
								t = lowT;
							}
							else
							{
								t = highT;
							}
						}
						else if (highT <= 1d || shading.Extend[1])
						{
							t = highT;
						}
						else
						{
							t = lowT;
						}
						if (r0 + t * (r1 - r0) < 0d)
						{
							continue;
						}
					}
					colorIndex = (int)(t * 255d);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					if (colorIndex >= logPosition)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					// Copies the chosen RGBA entry into the byte row at offset column * 4.
					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a free-form triangle mesh on an int strip surface. The reader is initialized from
		/// the shading and then yields one vertex at a time until reader.ClearDisk becomes true.
		/// Each vertex's flag decides whether it starts a fresh triangle or continues a strip or
		/// fan from the previous triangle. Every resulting triangle is filled immediately.
		/// </summary>
		internal static void ProcessAssistant(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			DialogFactory reader = new DialogFactory();
			// When UpdateWindow returns false, nothing is drawn.
			if (!reader.UpdateWindow(shading))
			{
				return;
			}
			// Three placeholder vertices make the array usable before the first vertex is read.
			ImageTable[] triangle = new ImageTable[]
			{
					new ImageTable(),
					new ImageTable(),
					new ImageTable()
			};
			while (!reader.ClearDisk)
			{
				// A new object for every vertex is needed because triangle slots are reassigned by
				// reference. Reusing one instance would make several slots alias the same vertex.
				ImageTable vertex = new ImageTable();
				// The vertex is read using the device matrix and rendering intent, so vertices
				// arrive already in the form FillTriangle rasterizes.
				int flag = reader.CleanBuilder(vertex, matrix, renderingIntent);
				// Flag 0 starts a new triangle and reads two more vertices directly into slots 1
				// and 2, ignoring those reads' flags.
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.CleanBuilder(triangle[index], matrix, renderingIntent);
					}
				}
				else
				{
					// Flag 1 drops the oldest vertex, giving the triangle (previous 1, previous 2,
					// new). Any other non-zero flag keeps slot 0 and gives (previous 0, previous
					// 2, new).
					if (flag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				// Filled as soon as it is formed; no triangle is kept once the next vertex
				// arrives.
				FillTriangle(surface, alpha, triangle);
			}
		}
		/// <summary>
		/// Free-form mesh on a byte strip surface. The vertex sequencing is identical to the int
		/// overload; only the FillTriangle overload differs.
		/// </summary>
		internal static void ProcessAssistant(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			DialogFactory reader = new DialogFactory();
			if (!reader.UpdateWindow(shading))
			{
				return;
			}
			ImageTable[] triangle = new ImageTable[]
			{
					new ImageTable(),
					new ImageTable(),
					new ImageTable()
			};
			while (!reader.ClearDisk)
			{
				ImageTable vertex = new ImageTable();
				// Returned flag selects how the triangle is formed: 0 for a fresh triangle, 1 to
				// share the last two vertices, anything else to share the first and last.
				int flag = reader.CleanBuilder(vertex, matrix, renderingIntent);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.CleanBuilder(triangle[index], matrix, renderingIntent);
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
		/// Draws a lattice mesh on an int strip surface. Vertices arrive row by row, verticesPerRow
		/// at a time. Each pair of consecutive rows is split into quads, and every quad is filled
		/// as two triangles. Only two rows are ever kept, so memory stays at verticesPerRow * 2
		/// vertices however many rows the mesh has.
		/// </summary>
		internal static void PublishComponent(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// A value below 2, including the 0 returned for invalid input, aborts before any
			// vertex is read.
			int verticesPerRow = ReadVerticesPerRow(shading);
			if (verticesPerRow < 2)
			{
				return;
			}
			DialogFactory reader = new DialogFactory();
			if (!reader.UpdateWindow(shading))
			{
				return;
			}
			// Two-row ping-pong buffer. Indices 0..n-1 hold one row and n..2n-1 the other.
			ImageTable[] vertices = new ImageTable[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ImageTable();
			}
			// At least one full row must be read before any triangle can be formed.
			if (!reader.BuildResource(vertices, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}
			// Selects which half of the buffer holds the row already read. The other half receives
			// the next row.
			int current = 0;
			while (true)
			{
				// For example, with verticesPerRow = 3 and current = 0, currentRow = 0 and nextRow
				// = 3. After the swap, current = 1, so currentRow = 3 and the new row overwrites
				// indices 0..2.
				int currentRow = current * verticesPerRow;
				int nextRow = (1 - current) * verticesPerRow;
				if (!reader.BuildResource(vertices, nextRow, verticesPerRow, matrix, renderingIntent))
				{
					break;
				}
				ImageTable[] triangle = new ImageTable[3];
				// For each quad between columns c-1 and c, the first triangle is (top c, bottom
				// c-1, top c-1). With n = 3 and c = 1, that is (v[1], v[3], v[0]).
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentRow + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[currentRow + column - 1];
					FillTriangle(surface, alpha, triangle);
					// The second triangle reuses the shared diagonal and swaps in bottom c, giving
					// (v[1], v[3], v[4]) for c = 1.
					triangle[2] = vertices[nextRow + column];
					FillTriangle(surface, alpha, triangle);
				}
				// Swaps buffer halves so the row just read becomes the top row. The loop ends only
				// when BuildResource fails to supply another row.
				current = 1 - current;
			}
		}
		/// <summary>
		/// Lattice mesh on a byte strip surface. The row buffering and triangle split are identical
		/// to the int overload.
		/// </summary>
		internal static void PublishComponent(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = ReadVerticesPerRow(shading);
			if (verticesPerRow < 2)
			{
				return;
			}
			DialogFactory reader = new DialogFactory();
			if (!reader.UpdateWindow(shading))
			{
				return;
			}
			ImageTable[] vertices = new ImageTable[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ImageTable();
			}
			if (!reader.BuildResource(vertices, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}
			int current = 0;
			while (true)
			{
				int currentRow = current * verticesPerRow;
				int nextRow = (1 - current) * verticesPerRow;
				// A failed read ends drawing. A partially read last row is never triangulated.
				if (!reader.BuildResource(vertices, nextRow, verticesPerRow, matrix, renderingIntent))
				{
					break;
				}
				ImageTable[] triangle = new ImageTable[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentRow + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[currentRow + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRow + column];
					FillTriangle(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		/// <summary>
		/// Scan-converts one triangle into an int strip surface. For each pixel row it finds the
		/// two edge crossings and interpolates the three vertex color channels along those edges.
		/// It then steps linearly across the span between them. Vertices supply x in logPosition, y
		/// in managerInitialized, and channel values in pathHeader, firstWindow and lockMap, which
		/// are scaled by 255 when written.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ImageTable[] triangle)
		{
			double minY = triangle[0].managerInitialized;
			double maxY = triangle[0].managerInitialized;
			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].managerInitialized)
				{
					minY = triangle[index].managerInitialized;
				}
				if (maxY < triangle[index].managerInitialized)
				{
					maxY = triangle[index].managerInitialized;
				}
			}
			// A triangle with all three vertices on one y is flat and covers no scanline.
			if (minY == maxY)
			{
				return;
			}
			// The row range is widened outward to whole pixels and clipped to the surface. Rows
			// above 0 or at or below height are never visited.
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			// One reusable 4-byte pixel buffer. Alpha is fixed, and only the color bytes change
			// per column.
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			// BGRA byte order for int rows, matching the other int-surface writers.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			// The vertical range is inclusive of endRow. Rows that do not cross two edges simply
			// draw nothing.
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ImageTable start = triangle[edge];
					ImageTable end = triangle[(edge + 1) % 3];
					// Edges are taken in order 0→1, 1→2, 2→0. The crossing x is written into edgeX
					// at the next free slot only when the row actually crosses that edge.
					if (IntersectEdge(row, start.logPosition, start.managerInitialized, end.logPosition, end.managerInitialized, ref edgeX[count]))
					{
						// The color channel at the crossing is interpolated by the same fraction
						// of the edge's height as x. Halfway up an edge from 0.2 to 0.6 gives 0.4.
						edgeRed[count] = start.pathHeader + (end.pathHeader - start.pathHeader) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						edgeGreen[count] = start.firstWindow + (end.firstWindow - start.firstWindow) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						edgeBlue[count] = start.lockMap + (end.lockMap - start.lockMap) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						count++;
					}
				}
				// Exactly two crossings are required. Because IntersectEdge uses half-open ranges,
				// a row through a vertex is counted on one edge only.
				if (count == 2)
				{
					int left, right, leftEdge, rightEdge;
					// Sorts the two crossings. leftEdge and rightEdge remember which interpolated
					// colors belong to which side.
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
					// The span runs from floor(left) up to, but not including, ceil(right),
					// clipped to [0, width). For example, crossings at 2.3 and 7.6 cover columns
					// 2..7.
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
					// Per-column color increment across the full unclipped span. When the span is
					// clipped on the left, the starting color is advanced by the skipped columns.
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
						// Channel values are expected in 0..1. They are scaled to 0..255 and
						// rounded by adding 0.5 before truncation, so 0.5 becomes 128.
						pixel[redIndex] = (byte)(red * 255d + 0.5);
						pixel[greenIndex] = (byte)(green * 255d + 0.5);
						pixel[blueIndex] = (byte)(blue * 255d + 0.5);
						// Writes the four bytes into the int row. Byte offset column * 4 is the
						// same pixel as int index column.
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}
		/// <summary>
		/// Triangle scan conversion for a byte strip surface. It is identical to the int overload
		/// except that pixels are written as RGBA bytes.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ImageTable[] triangle)
		{
			double minY = triangle[0].managerInitialized;
			double maxY = triangle[0].managerInitialized;
			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].managerInitialized)
				{
					minY = triangle[index].managerInitialized;
				}
				if (maxY < triangle[index].managerInitialized)
				{
					maxY = triangle[index].managerInitialized;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			// RGBA byte order for byte rows.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ImageTable start = triangle[edge];
					ImageTable end = triangle[(edge + 1) % 3];
					if (IntersectEdge(row, start.logPosition, start.managerInitialized, end.logPosition, end.managerInitialized, ref edgeX[count]))
					{
						edgeRed[count] = start.pathHeader + (end.pathHeader - start.pathHeader) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						edgeGreen[count] = start.firstWindow + (end.firstWindow - start.firstWindow) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						edgeBlue[count] = start.lockMap + (end.lockMap - start.lockMap) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						count++;
					}
				}
				if (count == 2)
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
						pixel[redIndex] = (byte)(red * 255d + 0.5);
						pixel[greenIndex] = (byte)(green * 255d + 0.5);
						pixel[blueIndex] = (byte)(blue * 255d + 0.5);
						// Each pixel occupies bytes column * 4 through column * 4 + 3 of the row.
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based fill for a general surface. The surface is tested for an int or a byte
		/// backing array, and both cases use one flat array indexed row * width + column. A surface
		/// of neither kind is left unchanged.
		/// </summary>
		internal static void CopyAddin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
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
			// When the surface is an int surface, its branch packs ARGB ints and returns before
			// the byte test.
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] intBitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							input[0] = x;
							input[1] = y;
							color = shading.CalculateColor(input);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
							// Flat-array index. For example, row 2, column 5 on a 100-pixel-wide
							// surface is element 205.
							intBitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
				return;
			}
			// Byte surfaces store four bytes per pixel in RGBA order.
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] byteBitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							input[0] = x;
							input[1] = y;
							color = shading.CalculateColor(input);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
							// Byte offset is the flat pixel index times four, so row 2, column 5
							// at width 100 starts at byte 820.
							Buffer.BlockCopy(rgba, 0, byteBitmap, (row * width + column) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial gradient for a general surface. The chosen backing array and byte order come from
		/// the surface type, and the projection, table lookup and Extend handling match the strip
		/// overloads. An unrecognized surface draws nothing.
		/// </summary>
		internal static void ProcessSelection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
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
			double t0 = 0d;
			double t1 = 1d;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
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
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// Held as Array so one Buffer.BlockCopy call can target either int[] or byte[]. Both
			// cases address the array by byte offset.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			// Int surfaces get BGRA table entries and byte surfaces RGBA. The index variables stay
			// zero when neither cast succeeds.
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
			// When no backing array was found, even the color table is skipped.
			if (bitmap != null)
			{
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int index = 0; index < logPosition; index++)
				{
					input[0] = (t1 - t0) * index / 256d + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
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
						inverse.TransformPoint(ref x, ref y);
						int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255d);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							colorIndex = 0;
						}
						else if (colorIndex >= logPosition)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							colorIndex = 255;
						}
						// Byte offset into the flat array is (row * width + column) * 4, whichever
						// element type the array has.
						Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Two-circle gradient for a general surface. The quadratic solve, root choice and Extend
		/// handling match the strip overloads, while pixels go to one flat int or byte array. An
		/// unrecognized surface draws nothing.
		/// </summary>
		internal static void ShowCondition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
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
			double t0 = 0d;
			double t1 = 1d;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool innerCircle = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				{
					innerCircle = true;
				}
			}
			// Holds whichever backing array the surface type provides, so the shared pixel loop
			// can write through Buffer.BlockCopy.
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
				for (int index = 0; index < logPosition; index++)
				{
					input[0] = (t1 - t0) * index / 256d + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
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
						inverse.TransformPoint(ref x, ref y);
						double quadraticB = -2d * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double t;
						int colorIndex;
						if (quadraticA == 0d)
						{
							t = -quadraticC / quadraticB;
						}
						else
						{
							double discriminant = quadraticB * quadraticB - 4d * quadraticA * quadraticC;
							if (discriminant < 0d)
							{
								continue;
							}
							double root = Math.Sqrt(discriminant);
							double lowT, highT;
							if (quadraticA > 0d)
							{
								lowT = (-quadraticB - root) / (2d * quadraticA);
								highT = (-quadraticB + root) / (2d * quadraticA);
							}
							else
							{
								highT = (-quadraticB - root) / (2d * quadraticA);
								lowT = (-quadraticB + root) / (2d * quadraticA);
							}
							if (innerCircle)
							{
								if (lowT >= 0d || shading.Extend[0])
								{
									t = lowT;
								}
								else
								{
									t = highT;
								}
							}
							else if (highT <= 1d || shading.Extend[1])
							{
								t = highT;
							}
							else
							{
								t = lowT;
							}
							if (r0 + t * (r1 - r0) < 0d)
							{
								continue;
							}
						}
						colorIndex = (int)(t * 255d);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							colorIndex = 0;
						}
						if (colorIndex >= logPosition)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							colorIndex = 255;
						}
						// Writes the selected table entry at the pixel's flat byte offset.
						Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh for a general surface. Vertex sequencing is the same as in the
		/// strip overloads, and triangles go to the flat-array FillTriangle.
		/// </summary>
		internal static void ProcessAssistant(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			DialogFactory reader = new DialogFactory();
			if (!reader.UpdateWindow(shading))
			{
				return;
			}
			ImageTable[] triangle = new ImageTable[]
			{
					new ImageTable(),
					new ImageTable(),
					new ImageTable()
			};
			while (!reader.ClearDisk)
			{
				ImageTable vertex = new ImageTable();
				int flag = reader.CleanBuilder(vertex, matrix, renderingIntent);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.CleanBuilder(triangle[index], matrix, renderingIntent);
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
		/// Lattice mesh for a general surface. It uses the same two-row ping-pong buffer and two
		/// triangles per quad as the strip overloads.
		/// </summary>
		internal static void PublishComponent(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = ReadVerticesPerRow(shading);
			if (verticesPerRow < 2)
			{
				return;
			}
			DialogFactory reader = new DialogFactory();
			if (!reader.UpdateWindow(shading))
			{
				return;
			}
			ImageTable[] vertices = new ImageTable[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ImageTable();
			}
			if (!reader.BuildResource(vertices, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}
			int current = 0;
			while (true)
			{
				int currentRow = current * verticesPerRow;
				int nextRow = (1 - current) * verticesPerRow;
				if (!reader.BuildResource(vertices, nextRow, verticesPerRow, matrix, renderingIntent))
				{
					break;
				}
				ImageTable[] triangle = new ImageTable[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentRow + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[currentRow + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRow + column];
					FillTriangle(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		/// <summary>
		/// Triangle scan conversion for a general surface. The row range, edge crossings and color
		/// stepping match the strip overloads, but writes go to one flat array chosen by surface
		/// type.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ImageTable[] triangle)
		{
			double minY = triangle[0].managerInitialized;
			double maxY = triangle[0].managerInitialized;
			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].managerInitialized)
				{
					minY = triangle[index].managerInitialized;
				}
				if (maxY < triangle[index].managerInitialized)
				{
					maxY = triangle[index].managerInitialized;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			// Backing array and byte order are resolved once per triangle, not once per pixel.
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
			// Alpha is placed after the byte order is known. With an unrecognized surface all
			// indices are 0, so the color bytes later overwrite this slot.
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ImageTable start = triangle[edge];
					ImageTable end = triangle[(edge + 1) % 3];
					if (IntersectEdge(row, start.logPosition, start.managerInitialized, end.logPosition, end.managerInitialized, ref edgeX[count]))
					{
						edgeRed[count] = start.pathHeader + (end.pathHeader - start.pathHeader) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						edgeGreen[count] = start.firstWindow + (end.firstWindow - start.firstWindow) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						edgeBlue[count] = start.lockMap + (end.lockMap - start.lockMap) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						count++;
					}
				}
				if (count == 2)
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
						pixel[redIndex] = (byte)(red * 255d + 0.5);
						pixel[greenIndex] = (byte)(green * 255d + 0.5);
						pixel[blueIndex] = (byte)(blue * 255d + 0.5);
						// Flat byte offset (row * width + column) * 4 addresses the pixel in
						// either an int or a byte backing array.
						Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

	}
}
