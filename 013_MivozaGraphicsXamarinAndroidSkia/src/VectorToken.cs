/*
 * Rasterizes shadings into rendering surfaces, pixel by pixel or scanline by scanline. There are
 * four kinds of shading. A function of both coordinates is evaluated per pixel. Axial and radial
 * blends look up a 256-entry colour table that is built once per call. Triangle meshes, either a
 * free stream of triangles or a lattice of rows, are filled by interpolating corner colours along
 * scanlines. Each kind exists three times: for surfaces made of int rows (bytes B, G, R, A), for
 * surfaces made of byte rows (R, G, B, A), and for surfaces with one flat buffer chosen by a type
 * test. The blends map each pixel back through the inverse of the given matrix, while the mesh
 * kinds pass the matrix to the vertex reads and fill in surface pixel coordinates.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Holds no instance state: apart from the empty constructor every member is static, and every
	/// buffer is a local, so calls share only the constant below.
	/// </summary>
	internal class VectorToken
	{
		/// <summary>
		/// Number of entries in the colour tables built by the axial and radial rasterizers; a
		/// table holds this many four-byte pixels, and a computed index at or above it counts as
		/// past the end of the blend.
		/// </summary>
		internal const int versionCache = 256;

		public VectorToken()
		{

		}

		/// <summary>
		/// Builds the transform from surface pixels back to the shading's space from the inverse of
		/// the given matrix and the inverse of the shading dictionary's own Matrix entry. That
		/// entry is read only when it is an array, taking its first six numbers in order; otherwise
		/// the default-constructed matrix is used. Invert is applied to new PdfMatrix instances
		/// built from the inputs, not to the inputs themselves.
		/// </summary>
		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();

			if (shading.CosShading[PdfNames.Matrix] is PdfCosArray matrixArray)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();

			inverseMatrix.Multiply(inverseShadingMatrix, true);

			return inverseMatrix;
		}

		/// <summary>
		/// Finds where the horizontal line at row y crosses the segment (x0,y0)-(x1,y1), writing
		/// the x value into x. Horizontal segments never report a crossing, which keeps the
		/// division below away from zero. The lower end row counts as inside and the upper one does
		/// not, so a row through a shared vertex matches only one of the two edges meeting there.
		/// </summary>
		private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1)
				return false;

			// Both branches apply the same half-open range, whichever end of the edge is listed
			// first.
			if (y0 < y1)
			{
				if (y < y0 || y >= y1)
					return false;
			}
			else
			{
				if (y < y1 || y >= y0)
					return false;
			}

			// Example: edge (10,0)-(20,10) on row 4 gives x = 10 + 10 × 4 / 10 = 14; row 10 is the
			// upper end and has already returned false.
			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Paints a shading whose colour is a function of both coordinates. Each pixel's column and
		/// row are mapped through the inverse transform, tested against the Domain rectangle, and
		/// passed to CalculateColor as a two-element array. No colour table is used because the
		/// input has two dimensions. Output goes to int rows as 0xAARRGGBB values.
		/// </summary>
		internal static void ReduceOutline(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);

			if (inverseMatrix == null)
				return;

			// Domain is read as xmin, xmax, ymin, ymax; a missing or non-array entry falls back to
			// the unit square. Example: Domain [0 2 0 1] and a pixel mapping to (1.5, 1.2) is
			// skipped because 1.2 exceeds ymax.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			// Fewer than four numbers cannot bound both axes, so nothing is painted.
			if (domain.Length < 4)
				return;

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			// The input array and the rgb buffer are allocated once and reused for every pixel;
			// CalculateColor receives the same array each time with new contents.
			double[] coordinates = new double[2];
			double[] color;

			byte[] rgb = new byte[4];
			// In this overload the packed value below takes alpha from the argument, so only the
			// first three bytes of rgb matter after conversion.
			rgb[3] = (byte)alpha;

			int[][] bitmap = surface.Bitmap;

			for (int m = 0; m < height; ++m)
			{
				for (int n = 0; n < width; ++n)
				{
					double x = n;
					double y = m;

					inverseMatrix.TransformPoint(ref x, ref y);

					// Pixels outside the Domain rectangle keep what the surface already held; the
					// bounds are inclusive, so a point exactly on xmax is painted.
					if (x < xMin || x > xMax || y < yMin || y > yMax)
						continue;

					coordinates[0] = x;
					coordinates[1] = y;

					color = shading.CalculateColor(coordinates);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

					// Packs alpha, red, green and blue into one int, high byte first: alpha 255
					// with rgb (16, 32, 64) gives 0xFF102040.
					bitmap[m][n] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}

		/// <summary>
		/// Same mapping and Domain test as the int-row overload, but each row is a byte array
		/// holding four bytes per pixel in R, G, B, A order.
		/// </summary>
		internal static void ReduceOutline(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);

			if (inverseMatrix == null)
				return;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
				return;

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] coordinates = new double[2];
			double[] color;

			byte[] rgb = new byte[4];
			// Byte 3 is set to alpha once and travels with every pixel as the fourth byte of the
			// four-byte copy below.
			rgb[3] = (byte)alpha;

			byte[][] bitmap = surface.Bitmap;

			for (int m = 0; m < height; ++m)
			{
				for (int n = 0; n < width; ++n)
				{
					double x = n;
					double y = m;

					inverseMatrix.TransformPoint(ref x, ref y);

					if (x < xMin || x > xMax || y < yMin || y > yMax)
						continue;

					coordinates[0] = x;
					coordinates[1] = y;

					color = shading.CalculateColor(coordinates);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

					// Pixel n starts at byte n × 4 of its row; for n = 10 the copy writes bytes 40
					// to 43.
					Buffer.BlockCopy(rgb, 0, bitmap[m], n * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints an axial blend between the points (x0, y0) and (x1, y1) of Coords. Colours for
		/// 256 evenly spaced parameters across Domain are computed once into a table. Each pixel is
		/// then projected onto the axis, turned into a table index, and copied as four bytes.
		/// Beyond either end a pixel is painted with the end entry only when the matching Extend
		/// flag is set; otherwise it is left untouched.
		/// </summary>
		internal static void ConnectServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// Coords needs four numbers, the start and end points; anything shorter leaves the
			// surface as it is.
			if (coords == null || coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			// Domain supplies t0 and t1 only when it has at least two numbers; otherwise the blend
			// runs from 0 to 1.
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			// Squared axis length, the divisor that scales the projection so the start point gives
			// 0 and the end point gives 1.
			double lengthSquared = dx * dx + dy * dy;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			// Pixels map back through the inverse of the matrix alone; unlike the function-based
			// path, no Matrix entry of the shading is applied here.
			inverseMatrix.Invert();

			int[][] bitmap = surface.Bitmap;

			// Blue, green, red and alpha sit at bytes 0 to 3, so on a little-endian machine the
			// four bytes read as the same 0xAARRGGBB int that ReduceOutline packs with shifts.
			int alphaOffset = 3;
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;

			double[] parameter = new double[1];
			double[] color;

			byte[] colorTable = new byte[VectorToken.versionCache * 4];
			byte[] rgb = new byte[3];

			for (int m = 0; m < VectorToken.versionCache; ++m)
			{
				// Entry m holds the colour at t0 + (t1 − t0) × m / 256; with Domain [0 1], entry 0
				// is t = 0, entry 128 is t = 0.5 and entry 255 is t ≈ 0.996.
				parameter[0] = (t1 - t0) * m / 256.0 + t0;

				color = shading.CalculateColor(parameter);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

				// Every entry carries the same alpha, so the copy below sets colour and opacity in
				// one four-byte block.
				colorTable[4 * m + alphaOffset] = (byte)alpha;
				colorTable[4 * m + redOffset] = rgb[0];
				colorTable[4 * m + greenOffset] = rgb[1];
				colorTable[4 * m + blueOffset] = rgb[2];
			}

			for (int rowIndex = 0; rowIndex < height; ++rowIndex)
			{
				for (int columnIndex = 0; columnIndex < width; ++columnIndex)
				{
					double x = columnIndex;
					double y = rowIndex;

					inverseMatrix.TransformPoint(ref x, ref y);

					// Projects the shading-space point onto the axis as the dot product with the
					// axis vector over its squared length. Example: axis (0,0)-(100,0) and point
					// (25, 7) give 2500 / 10000 = 0.25.
					double position = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;

					// Scales the projection to a table slot: 0.25 × 255 = 63.75 truncates to 63,
					// and a point at the end of the axis gives 255.
					int index = (int)(position * 255.0);

					if (index < 0)
					{
						// Before the start point the pixel is skipped unless Extend[0] asks for
						// the first entry to continue outward.
						if (!shading.Extend[0])
							continue;

						index = 0;
					}
					else if (index >= VectorToken.versionCache)
					{
						// Past the last table slot, Extend[1] decides between skipping the pixel
						// and repeating entry 255.
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					// Buffer.BlockCopy counts in bytes, so the four table bytes for column c land
					// at byte c × 4 of the int row.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[rowIndex], columnIndex * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same axial blend as the int-row overload; only the table byte order differs, R, G, B, A
		/// here to match rows of plain bytes.
		/// </summary>
		internal static void ConnectServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			// Red first and alpha last, so the table bytes are copied into the byte rows in the
			// order they are stored.
			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] parameter = new double[1];
			double[] color;

			byte[] colorTable = new byte[VectorToken.versionCache * 4];
			byte[] rgb = new byte[3];

			for (int m = 0; m < VectorToken.versionCache; ++m)
			{
				parameter[0] = (t1 - t0) * m / 256.0 + t0;

				color = shading.CalculateColor(parameter);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

				colorTable[4 * m + alphaOffset] = (byte)alpha;
				colorTable[4 * m + redOffset] = rgb[0];
				colorTable[4 * m + greenOffset] = rgb[1];
				colorTable[4 * m + blueOffset] = rgb[2];
			}

			for (int rowIndex = 0; rowIndex < height; ++rowIndex)
			{
				for (int columnIndex = 0; columnIndex < width; ++columnIndex)
				{
					double x = columnIndex;
					double y = rowIndex;

					inverseMatrix.TransformPoint(ref x, ref y);

					double position = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;

					int index = (int)(position * 255.0);

					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;

						index = 0;
					}
					else if (index >= VectorToken.versionCache)
					{
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					Buffer.BlockCopy(colorTable, index * 4, bitmap[rowIndex], columnIndex * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a radial blend between the circles (x0, y0, r0) and (x1, y1, r1) of Coords. For
		/// each pixel it solves a quadratic for the parameter t whose interpolated circle passes
		/// through the pixel. It then picks one root by the circles' nesting and the Extend flags
		/// and looks up a 256-entry table built as in the axial path.
		/// </summary>
		internal static void ChangePage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// Six numbers are needed, the centre and radius of each circle.
			if (coords == null || coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			// Coefficient of t² in |p − c(t)|² = r(t)², where the centre c(t) and radius r(t) move
			// linearly from the first circle to the second. It depends only on the circles, so it
			// is computed once. Example: concentric circles with radii 0 and 100 give A = 0 −
			// 10000 = −10000.
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			// Set when the second circle lies wholly inside the first, that is when r0 exceeds r1
			// by more than the distance between the centres; the distance is truncated to a whole
			// number before the comparison.
			bool endCircleInside = false;

			if (r0 > r1)
			{
				int distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

				if (distance < r0 - r1)
				{
					endCircleInside = true;
				}
			}

			int alphaOffset;
			int redOffset;
			int greenOffset;
			int blueOffset;

			int[][] bitmap = surface.Bitmap;

			alphaOffset = 3;
			redOffset = 2;
			greenOffset = 1;
			blueOffset = 0;

			double[] parameter = new double[1];
			double[] color;

			byte[] colorTable = new byte[VectorToken.versionCache * 4];
			byte[] rgb = new byte[3];

			for (int m = 0; m < VectorToken.versionCache; ++m)
			{
				parameter[0] = (t1 - t0) * m / 256.0 + t0;

				color = shading.CalculateColor(parameter);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

				colorTable[4 * m + alphaOffset] = (byte)alpha;
				colorTable[4 * m + redOffset] = rgb[0];
				colorTable[4 * m + greenOffset] = rgb[1];
				colorTable[4 * m + blueOffset] = rgb[2];
			}

			for (int rowIndex = 0; rowIndex < height; ++rowIndex)
			{
				for (int columnIndex = 0; columnIndex < width; ++columnIndex)
				{
					double x = columnIndex;
					double y = rowIndex;

					inverseMatrix.TransformPoint(ref x, ref y);

					// Linear and constant coefficients for this pixel: B = −2((p − c0)·(c1 − c0) +
					// r0(r1 − r0)) and C = |p − c0|² − r0². In the concentric example the point
					// (50, 0) gives B = 0 and C = 2500.
					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double t;

					// When A is zero the equation is linear, so t = −C / B without a root choice
					// or a radius check.
					if (quadraticA == 0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;

						// A negative discriminant means no circle of the family passes through
						// this pixel, so it is left untouched.
						if (discriminant < 0)
							continue;

						double root = Math.Sqrt(discriminant);

						double root1, root2;

						// Orders the pair so that root1 ≤ root2 whatever the sign of A, because
						// dividing by a negative 2A reverses the two numerators. In the example
						// the discriminant is 10⁸ and A < 0, so root1 = −0.5 and root2 = 0.5.
						if (quadraticA > 0)
						{
							root1 = (-quadraticB - root) / (2.0 * quadraticA);
							root2 = (-quadraticB + root) / (2.0 * quadraticA);
						}
						else
						{
							root2 = (-quadraticB - root) / (2.0 * quadraticA);
							root1 = (-quadraticB + root) / (2.0 * quadraticA);
						}

						// With the end circle nested inside, the smaller root is taken if it is
						// not negative or if Extend[0] is set; otherwise the larger root is taken.
						if (endCircleInside)
						{
							if (root1 >= 0 || shading.Extend[0])
							{
								t = root1;
							}
							else
							{
								t = root2;
							}
						}
						else
						{
							// Otherwise the larger root is taken if it is at most 1 or if
							// Extend[1] is set, else the smaller; the example picks t = 0.5.
							if (root2 <= 1.0 || shading.Extend[1])
							{
								t = root2;
							}
							else
							{
								t = root1;
							}
						}

						// A root that gives a negative radius leaves the pixel unpainted; at t =
						// 0.5 the example radius is 0 + 0.5 × 100 = 50.
						if (r0 + t * (r1 - r0) < 0)
							continue;
					}

					// t = 0.5 gives slot 127; out-of-range slots then follow the same Extend rules
					// as the axial blend.
					int index = (int)(t * 255.0);

					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;

						index = 0;
					}

					// This is a separate if, not an else, but an index reset to 0 above cannot
					// meet it.
					if (index >= VectorToken.versionCache)
					{
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					Buffer.BlockCopy(colorTable, index * 4, bitmap[rowIndex], columnIndex * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same radial solve as the int-row overload, writing R, G, B, A bytes into rows of plain
		/// bytes.
		/// </summary>
		internal static void ChangePage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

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

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			bool endCircleInside = false;

			if (r0 > r1)
			{
				int distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

				if (distance < r0 - r1)
				{
					endCircleInside = true;
				}
			}

			int redOffset;
			int greenOffset;
			int blueOffset;
			int alphaOffset;

			byte[][] bitmap = surface.Bitmap;

			redOffset = 0;
			greenOffset = 1;
			blueOffset = 2;
			alphaOffset = 3;

			double[] parameter = new double[1];
			double[] color;

			byte[] colorTable = new byte[VectorToken.versionCache * 4];
			byte[] rgb = new byte[3];

			for (int m = 0; m < VectorToken.versionCache; ++m)
			{
				parameter[0] = (t1 - t0) * m / 256.0 + t0;

				color = shading.CalculateColor(parameter);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

				colorTable[4 * m + alphaOffset] = (byte)alpha;
				colorTable[4 * m + redOffset] = rgb[0];
				colorTable[4 * m + greenOffset] = rgb[1];
				colorTable[4 * m + blueOffset] = rgb[2];
			}

			for (int rowIndex = 0; rowIndex < height; ++rowIndex)
			{
				for (int columnIndex = 0; columnIndex < width; ++columnIndex)
				{
					double x = columnIndex;
					double y = rowIndex;

					inverseMatrix.TransformPoint(ref x, ref y);

					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double t;

					if (quadraticA == 0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;

						if (discriminant < 0)
							continue;

						double root = Math.Sqrt(discriminant);

						double root1, root2;

						if (quadraticA > 0)
						{
							root1 = (-quadraticB - root) / (2.0 * quadraticA);
							root2 = (-quadraticB + root) / (2.0 * quadraticA);
						}
						else
						{
							root2 = (-quadraticB - root) / (2.0 * quadraticA);
							root1 = (-quadraticB + root) / (2.0 * quadraticA);
						}

						if (endCircleInside)
						{
							if (root1 >= 0 || shading.Extend[0])
							{
								t = root1;
							}
							else
							{
								t = root2;
							}
						}
						else
						{
							if (root2 <= 1.0 || shading.Extend[1])
							{
								t = root2;
							}
							else
							{
								t = root1;
							}
						}

						if (r0 + t * (r1 - r0) < 0)
							continue;
					}

					int index = (int)(t * 255.0);

					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;

						index = 0;
					}

					if (index >= VectorToken.versionCache)
					{
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					Buffer.BlockCopy(colorTable, index * 4, bitmap[rowIndex], columnIndex * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a free-form triangle mesh read vertex by vertex from the shading's stream. Each
		/// read returns a flag. Flag 0 starts a new triangle from that vertex and two more reads.
		/// Any other flag reuses two vertices of the previous triangle and adds the new one. The
		/// triangle is filled on every pass of the loop.
		/// </summary>
		internal static void EditComponent(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			StreamTable mesh = new StreamTable();

			// SplitXmlFile prepares the mesh from the shading; when it returns false nothing is
			// drawn.
			if (!mesh.SplitXmlFile(shading))
				return;

			TemplateInvoker[] vertices = { new TemplateInvoker(), new TemplateInvoker(), new TemplateInvoker() };

			// CloneDomain is tested before each vertex read, and the loop runs while it is false;
			// only the flag of the first read in a pass is inspected.
			while (!mesh.CloneDomain)
			{
				// A fresh vertex object for each read, because the array below keeps references to
				// vertices of the previous triangle.
				TemplateInvoker vertex = new TemplateInvoker();

				int flag = mesh.ReduceIcon(vertex, matrix, renderingIntent);

				if (flag == 0)
				{
					vertices[0] = vertex;

					// The two remaining corners are read into the objects already in slots 1 and
					// 2, overwriting them in place.
					for (int index = 1; index < 3; ++index)
					{
						mesh.ReduceIcon(vertices[index], matrix, renderingIntent);
					}
				}
				else
				{
					// Flag 1 keeps the previous second and third vertices, and any other nonzero
					// flag keeps the first and third; the new vertex always becomes third.
					// Example: previous (A, B, C) and new D give (B, C, D) for flag 1 and (A, C,
					// D) for flag 2.
					if (flag == 1)
					{
						vertices[0] = vertices[1];
					}

					vertices[1] = vertices[2];

					vertices[2] = vertex;
				}

				FillTriangle(surface, alpha, vertices);
			}
		}

		/// <summary>
		/// Same triangle-stream handling as the int-row overload, filling rows of R, G, B, A bytes.
		/// </summary>
		internal static void EditComponent(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			StreamTable mesh = new StreamTable();

			if (!mesh.SplitXmlFile(shading))
				return;

			TemplateInvoker[] vertices = { new TemplateInvoker(), new TemplateInvoker(), new TemplateInvoker() };

			while (!mesh.CloneDomain)
			{
				TemplateInvoker vertex = new TemplateInvoker();

				int flag = mesh.ReduceIcon(vertex, matrix, renderingIntent);

				if (flag == 0)
				{
					vertices[0] = vertex;

					for (int index = 1; index < 3; ++index)
					{
						mesh.ReduceIcon(vertices[index], matrix, renderingIntent);
					}
				}
				else
				{
					if (flag == 1)
					{
						vertices[0] = vertices[1];
					}

					vertices[1] = vertices[2];

					vertices[2] = vertex;
				}

				FillTriangle(surface, alpha, vertices);
			}
		}

		/// <summary>
		/// Paints a lattice mesh of rows holding VerticesPerRow vertices each. Each pair of
		/// neighbouring rows forms quadrilaterals, which are split into two triangles and filled.
		/// Only two rows are kept, in one buffer whose halves swap roles as current and next row.
		/// </summary>
		internal static void PrintDockingPane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// A row needs at least two vertices to bound a cell; a missing key reads as 0 and also
			// stops here.
			if (verticesPerRow < 2)
				return;

			StreamTable mesh = new StreamTable();

			if (!mesh.SplitXmlFile(shading))
				return;

			// Returns a two-row buffer with the first row read, or null if that read failed or the
			// row length is too large.
			TemplateInvoker[] vertices = ReadFirstRows(mesh, verticesPerRow, matrix, renderingIntent);

			if (vertices == null)
				return;

			int rowToggle = 0;

			while (true)
			{
				// rowToggle picks the half that holds the row already read. Example with 3
				// vertices per row: toggle 0 gives current 0..2 and next 3..5, and toggle 1 swaps
				// them.
				int currentRow = rowToggle * verticesPerRow;
				int nextRow = (1 - rowToggle) * verticesPerRow;

				// A failed read ends drawing; triangles already filled stay on the surface.
				if (!mesh.ViewLine(vertices, nextRow, verticesPerRow, matrix, renderingIntent))
					return;

				// One triangle array is reused for every cell; FillTriangle only reads the three
				// references.
				var triangle = new TemplateInvoker[3];

				// For cell k, the first triangle is (current k, next k − 1, current k − 1), and
				// the second replaces its third corner with next k, so the two share the diagonal
				// from current k to next k − 1.
				for (int k = 1; k < verticesPerRow; ++k)
				{
					triangle[0] = vertices[currentRow + k];
					triangle[1] = vertices[nextRow + k - 1];
					triangle[2] = vertices[currentRow + k - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextRow + k];

					FillTriangle(surface, alpha, triangle);
				}

				// The row just read becomes the current row, and the older half is overwritten by
				// the next read.
				rowToggle = 1 - rowToggle;
			}
		}

		/// <summary>
		/// Same lattice walk as the int-row overload, for rows of bytes.
		/// </summary>
		internal static void PrintDockingPane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2)
				return;

			StreamTable mesh = new StreamTable();

			if (!mesh.SplitXmlFile(shading))
				return;

			TemplateInvoker[] vertices = ReadFirstRows(mesh, verticesPerRow, matrix, renderingIntent);

			if (vertices == null)
				return;

			int rowToggle = 0;

			while (true)
			{
				int currentRow = rowToggle * verticesPerRow;
				int nextRow = (1 - rowToggle) * verticesPerRow;

				if (!mesh.ViewLine(vertices, nextRow, verticesPerRow, matrix, renderingIntent))
					return;

				var triangle = new TemplateInvoker[3];

				for (int k = 1; k < verticesPerRow; ++k)
				{
					triangle[0] = vertices[currentRow + k];
					triangle[1] = vertices[nextRow + k - 1];
					triangle[2] = vertices[currentRow + k - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextRow + k];

					FillTriangle(surface, alpha, triangle);
				}

				rowToggle = 1 - rowToggle;
			}
		}

		/// <summary>
		/// Fills one triangle scanline by scanline with colours interpolated from its corners. On
		/// each whole-numbered row it finds where the row crosses the edges and interpolates the
		/// corner colours to those crossings. It then steps the colour linearly across the columns
		/// between them. Vertex fields are read as x (versionCache), y (currentHandler) and red,
		/// green, blue (activeTimer, optionsCount, sessionSet), with components scaled so that 1.0
		/// becomes 255.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, TemplateInvoker[] vertices)
		{
			double minY = vertices[0].currentHandler;
			double maxY = vertices[0].currentHandler;

			for (int i = 1; i < 3; ++i)
			{
				if (minY > vertices[i].currentHandler)
					minY = vertices[i].currentHandler;

				if (maxY < vertices[i].currentHandler)
					maxY = vertices[i].currentHandler;
			}

			// Corners that all share one y leave no height to fill.
			if (minY == maxY)
				return;

			// Rows run from the floor of the lowest y to the ceiling of the highest; a triangle
			// from y 2.4 to 7.2 visits rows 2 to 8 before clipping.
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);

			if (startRow < 0)
				startRow = 0;

			int width = surface.Width;

			int height = surface.Height;

			byte[] pixel = new byte[4];

			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];

			int alphaOffset = 3;
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;

			int[][] bitmap = surface.Bitmap;

			pixel[alphaOffset] = (byte)alpha;

			// After clipping, a triangle wholly above or below the surface leaves startRow past
			// endRow, so the row loop does not run.
			if (endRow >= height)
				endRow = height - 1;

			for (int row = startRow; row <= endRow; ++row)
			{
				int count = 0;

				for (int j = 0; j < 3; ++j)
				{
					TemplateInvoker start = vertices[j];
					TemplateInvoker end = vertices[(j + 1) % 3];

					// IntersectEdge writes the crossing x straight into the next free slot; count
					// advances only on a hit, so slots 0 and 1 hold the crossings in edge order.
					bool intersects = IntersectEdge(row, start.versionCache, start.currentHandler, end.versionCache, end.currentHandler, ref edgeX[count]);

					if (intersects)
					{
						// Each channel is interpolated along the edge by the same fraction as x.
						// Example: an edge from y 0 with red 0.2 to y 10 with red 0.8 gives 0.2 +
						// 0.6 × 4 / 10 = 0.44 on row 4.
						edgeRed[count] = start.activeTimer + (end.activeTimer - start.activeTimer) * (row - start.currentHandler) / (end.currentHandler - start.currentHandler);
						edgeGreen[count] = start.optionsCount + (end.optionsCount - start.optionsCount) * (row - start.currentHandler) / (end.currentHandler - start.currentHandler);
						edgeBlue[count] = start.sessionSet + (end.sessionSet - start.sessionSet) * (row - start.currentHandler) / (end.currentHandler - start.currentHandler);

						count++;
					}
				}

				// Only rows that cross exactly two edges are filled.
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;


					// Sorts the crossings so that left is the smaller x rounded down and right the
					// larger rounded up; leftIndex and rightIndex keep each crossing's colours
					// with it.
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

					// The span is clipped to the surface width, while the colour steps below still
					// use the unclipped span so the gradient does not shift.
					if (startColumn < 0)
						startColumn = 0;

					if (endColumn > width)
						endColumn = width;

					// Per-column colour step. Example: crossings at 2.3 and 7.6 give left 2 and
					// right 8, so red going from 0.2 to 0.8 steps by 0.6 / 6 = 0.1. When left
					// equals right the steps are not finite, but startColumn then is not below
					// endColumn and no column is written.
					double deltaRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double deltaGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double deltaBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);

					// Colour at the first painted column: the left crossing's colour advanced by
					// the clipped columns, so left −3 with startColumn 0 adds 3 steps.
					var red = edgeRed[leftIndex] + (startColumn - left) * deltaRed;
					var green = edgeGreen[leftIndex] + (startColumn - left) * deltaGreen;
					var blue = edgeBlue[leftIndex] + (startColumn - left) * deltaBlue;

					for (int m = startColumn; m < endColumn; ++m)
					{
						red += deltaRed;
						green += deltaGreen;
						blue += deltaBlue;

						// Converts a 0..1 component to a byte with rounding: 0.5 × 255 + 0.5 =
						// 128.0, which casts to 128.
						pixel[redOffset] = (byte)(red * 255.0 + .5);
						pixel[greenOffset] = (byte)(green * 255.0 + .5);
						pixel[blueOffset] = (byte)(blue * 255.0 + .5);

						// Copies all four bytes, including the alpha set once before the loop;
						// column m starts at byte m × 4 of the int row.
						Buffer.BlockCopy(pixel, 0, bitmap[row], m * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same scanline fill as the int-row overload; only the byte order differs, with R, G, B, A
		/// written into rows of plain bytes.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, TemplateInvoker[] vertices)
		{
			double minY = vertices[0].currentHandler;
			double maxY = vertices[0].currentHandler;

			for (int i = 1; i < 3; ++i)
			{
				if (minY > vertices[i].currentHandler)
					minY = vertices[i].currentHandler;

				if (maxY < vertices[i].currentHandler)
					maxY = vertices[i].currentHandler;
			}

			if (minY == maxY)
				return;

			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);

			if (startRow < 0)
				startRow = 0;

			int width = surface.Width;

			int height = surface.Height;

			byte[] pixel = new byte[4];

			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];

			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;

			byte[][] bitmap = surface.Bitmap;

			pixel[alphaOffset] = (byte)alpha;

			if (endRow >= height)
				endRow = height - 1;

			for (int row = startRow; row <= endRow; ++row)
			{
				int count = 0;

				for (int j = 0; j < 3; ++j)
				{
					TemplateInvoker start = vertices[j];
					TemplateInvoker end = vertices[(j + 1) % 3];

					bool intersects = IntersectEdge(row, start.versionCache, start.currentHandler, end.versionCache, end.currentHandler, ref edgeX[count]);

					if (intersects)
					{
						edgeRed[count] = start.activeTimer + (end.activeTimer - start.activeTimer) * (row - start.currentHandler) / (end.currentHandler - start.currentHandler);
						edgeGreen[count] = start.optionsCount + (end.optionsCount - start.optionsCount) * (row - start.currentHandler) / (end.currentHandler - start.currentHandler);
						edgeBlue[count] = start.sessionSet + (end.sessionSet - start.sessionSet) * (row - start.currentHandler) / (end.currentHandler - start.currentHandler);

						count++;
					}
				}

				// A row level with the largest vertex y meets none of the edges, because each edge
				// excludes its upper end, so nothing is painted on it.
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
						startColumn = 0;

					if (endColumn > width)
						endColumn = width;

					double deltaRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double deltaGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double deltaBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);

					var red = edgeRed[leftIndex] + (startColumn - left) * deltaRed;
					var green = edgeGreen[leftIndex] + (startColumn - left) * deltaGreen;
					var blue = edgeBlue[leftIndex] + (startColumn - left) * deltaBlue;


					for (int m = startColumn; m < endColumn; ++m)
					{
						red += deltaRed;
						green += deltaGreen;
						blue += deltaBlue;

						pixel[redOffset] = (byte)(red * 255.0 + .5);
						pixel[greenOffset] = (byte)(green * 255.0 + .5);
						pixel[blueOffset] = (byte)(blue * 255.0 + .5);

						Buffer.BlockCopy(pixel, 0, bitmap[row], m * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same function-based fill as the strip overloads, for a surface holding one flat buffer.
		/// The buffer type decides the write: one int per pixel for PdfIntRenderingSurface, four
		/// bytes per pixel for PdfByteRenderingSurface, and nothing for any other surface type.
		/// </summary>
		internal static void ReduceOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);

			if (inverseMatrix == null)
				return;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
				return;

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] coordinates = new double[2];
			double[] color;

			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;

			if (surface is PdfIntRenderingSurface intRenderingSurface)
			{
				var bitmap = intRenderingSurface.Bitmap;

				for (int m = 0; m < height; ++m)
				{
					for (int n = 0; n < width; ++n)
					{
						double x = n;
						double y = m;

						inverseMatrix.TransformPoint(ref x, ref y);

						if (x < xMin || x > xMax || y < yMin || y > yMax)
							continue;

						coordinates[0] = x;
						coordinates[1] = y;

						color = shading.CalculateColor(coordinates);

						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

						// The flat index for row m, column n is m × width + n; on a 100-wide
						// surface, pixel (3, 2) is element 203.
						bitmap[m * width + n] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
			}
			else if (surface is PdfByteRenderingSurface byteRenderingSurface)
			{
				var bitmap = byteRenderingSurface.Bitmap;

				for (int m = 0; m < height; ++m)
				{
					for (int n = 0; n < width; ++n)
					{
						double x = n;
						double y = m;

						inverseMatrix.TransformPoint(ref x, ref y);

						if (x < xMin || x > xMax || y < yMin || y > yMax)
							continue;

						coordinates[0] = x;
						coordinates[1] = y;

						color = shading.CalculateColor(coordinates);

						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

						// The byte offset is four times the flat pixel index; pixel (3, 2) on a
						// 100-wide surface starts at byte 812.
						Buffer.BlockCopy(rgb, 0, bitmap, (m * width + n) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial blend for single-buffer surfaces: the buffer and byte offsets are picked by
		/// surface type, and table entries are copied into the flat buffer at four bytes per pixel.
		/// </summary>
		internal static void ConnectServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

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

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			// Stays null for surface types other than the two tested below, and the whole fill is
			// then skipped.
			Array bitmap = null;

			int alphaOffset = 0;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;

			if (surface is PdfIntRenderingSurface intRenderingSurface)
			{
				bitmap = intRenderingSurface.Bitmap;

				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else if (surface is PdfByteRenderingSurface byteRenderingSurface)
			{
				redOffset = 0;
				greenOffset = 1;
				blueOffset = 2;
				alphaOffset = 3;

				bitmap = byteRenderingSurface.Bitmap;
			}

			if (bitmap != null)
			{
				double[] parameter = new double[1];
				double[] color;

				byte[] colorTable = new byte[VectorToken.versionCache * 4];
				byte[] rgb = new byte[3];

				for (int m = 0; m < VectorToken.versionCache; ++m)
				{
					parameter[0] = (t1 - t0) * m / 256.0 + t0;

					color = shading.CalculateColor(parameter);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

					colorTable[4 * m + alphaOffset] = (byte)alpha;
					colorTable[4 * m + redOffset] = rgb[0];
					colorTable[4 * m + greenOffset] = rgb[1];
					colorTable[4 * m + blueOffset] = rgb[2];
				}

				for (int rowIndex = 0; rowIndex < height; ++rowIndex)
				{
					for (int columnIndex = 0; columnIndex < width; ++columnIndex)
					{
						double x = columnIndex;
						double y = rowIndex;

						inverseMatrix.TransformPoint(ref x, ref y);

						double position = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;

						int index = (int)(position * 255.0);

						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;

							index = 0;
						}
						else if (index >= VectorToken.versionCache)
						{
							if (!shading.Extend[1])
								continue;

							index = 255;
						}

						// Buffer.BlockCopy takes byte offsets into either buffer type, so this one
						// call serves both the int and the byte buffers.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (rowIndex * width + columnIndex) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial blend for single-buffer surfaces, with the same root choice and Extend rules as
		/// the strip overloads and the buffer chosen by surface type.
		/// </summary>
		internal static void ChangePage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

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

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			bool endCircleInside = false;

			if (r0 > r1)
			{
				int distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

				if (distance < r0 - r1)
				{
					endCircleInside = true;
				}
			}

			Array bitmap = null;

			int alphaOffset = 0;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;

			if (surface is PdfIntRenderingSurface intRenderingSurface)
			{
				bitmap = intRenderingSurface.Bitmap;

				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else if (surface is PdfByteRenderingSurface byteRenderingSurface)
			{
				redOffset = 0;
				greenOffset = 1;
				blueOffset = 2;
				alphaOffset = 3;

				bitmap = byteRenderingSurface.Bitmap;
			}

			if (bitmap != null)
			{
				double[] parameter = new double[1];
				double[] color;

				byte[] colorTable = new byte[VectorToken.versionCache * 4];
				byte[] rgb = new byte[3];

				for (int m = 0; m < VectorToken.versionCache; ++m)
				{
					parameter[0] = (t1 - t0) * m / 256.0 + t0;

					color = shading.CalculateColor(parameter);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);

					colorTable[4 * m + alphaOffset] = (byte)alpha;
					colorTable[4 * m + redOffset] = rgb[0];
					colorTable[4 * m + greenOffset] = rgb[1];
					colorTable[4 * m + blueOffset] = rgb[2];
				}

				for (int rowIndex = 0; rowIndex < height; ++rowIndex)
				{
					for (int columnIndex = 0; columnIndex < width; ++columnIndex)
					{
						double x = columnIndex;
						double y = rowIndex;

						inverseMatrix.TransformPoint(ref x, ref y);

						double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

						double t;

						if (quadraticA == 0)
						{
							t = -quadraticC / quadraticB;
						}
						else
						{
							double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;

							if (discriminant < 0)
								continue;

							double root = Math.Sqrt(discriminant);

							double root1, root2;

							if (quadraticA > 0)
							{
								root1 = (-quadraticB - root) / (2.0 * quadraticA);
								root2 = (-quadraticB + root) / (2.0 * quadraticA);
							}
							else
							{
								root2 = (-quadraticB - root) / (2.0 * quadraticA);
								root1 = (-quadraticB + root) / (2.0 * quadraticA);
							}

							// Root selection matches the strip overloads: the nested case prefers
							// the smaller root, and the other case prefers the larger.
							if (endCircleInside)
							{
								if (root1 >= 0 || shading.Extend[0])
								{
									t = root1;
								}
								else
								{
									t = root2;
								}
							}
							else
							{
								if (root2 <= 1.0 || shading.Extend[1])
								{
									t = root2;
								}
								else
								{
									t = root1;
								}
							}

							if (r0 + t * (r1 - r0) < 0)
								continue;
						}

						int index = (int)(t * 255.0);

						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;

							index = 0;
						}

						if (index >= VectorToken.versionCache)
						{
							if (!shading.Extend[1])
								continue;

							index = 255;
						}

						// The offset is (row × width + column) × 4 bytes, the same formula for int
						// and byte buffers because both hold four bytes per pixel.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (rowIndex * width + columnIndex) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle stream for single-buffer surfaces, with the same flag handling as the
		/// strip overloads.
		/// </summary>
		internal static void EditComponent(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			StreamTable mesh = new StreamTable();

			if (!mesh.SplitXmlFile(shading))
				return;

			TemplateInvoker[] vertices = { new TemplateInvoker(), new TemplateInvoker(), new TemplateInvoker() };

			while (!mesh.CloneDomain)
			{
				TemplateInvoker vertex = new TemplateInvoker();

				int flag = mesh.ReduceIcon(vertex, matrix, renderingIntent);

				if (flag == 0)
				{
					vertices[0] = vertex;

					for (int index = 1; index < 3; ++index)
					{
						mesh.ReduceIcon(vertices[index], matrix, renderingIntent);
					}
				}
				else
				{
					if (flag == 1)
					{
						vertices[0] = vertices[1];
					}

					vertices[1] = vertices[2];

					vertices[2] = vertex;
				}

				FillTriangle(surface, alpha, vertices);
			}
		}

		/// <summary>
		/// Lattice walk for single-buffer surfaces; rows are read and split into triangles as in
		/// the strip overloads.
		/// </summary>
		internal static void PrintDockingPane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2)
				return;

			StreamTable mesh = new StreamTable();

			if (!mesh.SplitXmlFile(shading))
				return;

			TemplateInvoker[] vertices = ReadFirstRows(mesh, verticesPerRow, matrix, renderingIntent);

			if (vertices == null)
				return;

			int rowToggle = 0;

			while (true)
			{
				int currentRow = rowToggle * verticesPerRow;
				int nextRow = (1 - rowToggle) * verticesPerRow;

				if (!mesh.ViewLine(vertices, nextRow, verticesPerRow, matrix, renderingIntent))
					return;

				var triangle = new TemplateInvoker[3];

				for (int k = 1; k < verticesPerRow; ++k)
				{
					triangle[0] = vertices[currentRow + k];
					triangle[1] = vertices[nextRow + k - 1];
					triangle[2] = vertices[currentRow + k - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextRow + k];

					FillTriangle(surface, alpha, triangle);
				}

				rowToggle = 1 - rowToggle;
			}
		}

		/// <summary>
		/// Reads the first lattice row into a buffer of two rows; the caller reads each next row
		/// into the other half. The buffer grows by doubling, starting at no more than 1024
		/// entries. Example: 600 vertices per row gives a total of 1200; the first read fills 600
		/// of 1024 entries, then the array grows to 1200 and the new entries are left unread.
		/// </summary>
		private static TemplateInvoker[] ReadFirstRows(StreamTable mesh, int verticesPerRow, PdfMatrix matrix, int renderingIntent)
		{
			// Keeps verticesPerRow × 2 within int range; longer rows give null, and the caller
			// draws nothing.
			if (verticesPerRow > int.MaxValue / 2)
				return null;

			int total = verticesPerRow * 2;
			TemplateInvoker[] vertices = new TemplateInvoker[Math.Min(total, 1024)];
			int read = 0;

			while (true)
			{
				// Each newly added slot gets its own vertex object before any read, so ViewLine is
				// never handed a null entry.
				for (int i = read; i < vertices.Length; i++)
				{
					vertices[i] = new TemplateInvoker();
				}

				// Reads only while the first row is incomplete, and never past its end, because
				// the count is min(length, verticesPerRow) − read. Example: with 1500 per row,
				// 1024 vertices fill the first array; after growth to 2048, 476 more bring the
				// total to 1500; the growth to 3000 then reads nothing.
				if (read < verticesPerRow && !mesh.ViewLine(vertices, read, Math.Min(vertices.Length, verticesPerRow) - read, matrix, renderingIntent))
					return null;

				read = vertices.Length;

				if (read == total)
					return vertices;

				// Growth doubles but stops at the two-row total; the long product keeps the
				// doubling itself from overflowing.
				Array.Resize(ref vertices, (int)Math.Min((long)read * 2, total));
			}
		}

		/// <summary>
		/// Scanline triangle fill for single-buffer surfaces; buffer and byte order come from the
		/// surface type, and each pixel goes to byte (row × width + column) × 4.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, TemplateInvoker[] vertices)
		{
			double minY = vertices[0].currentHandler;
			double maxY = vertices[0].currentHandler;

			for (int i = 1; i < 3; ++i)
			{
				if (minY > vertices[i].currentHandler)
					minY = vertices[i].currentHandler;

				if (maxY < vertices[i].currentHandler)
					maxY = vertices[i].currentHandler;
			}

			if (minY == maxY)
				return;

			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);

			if (startRow < 0)
				startRow = 0;

			int width = surface.Width;

			int height = surface.Height;

			byte[] pixel = new byte[4];

			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];

			Array bitmap = null;

			int alphaOffset = 0;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;

			if (surface is PdfIntRenderingSurface intRenderingSurface)
			{
				bitmap = intRenderingSurface.Bitmap;

				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else if (surface is PdfByteRenderingSurface byteRenderingSurface)
			{
				redOffset = 0;
				greenOffset = 1;
				blueOffset = 2;
				alphaOffset = 3;

				bitmap = byteRenderingSurface.Bitmap;
			}

			// Alpha goes into its slot once; the column loop rewrites only the three colour bytes.
			pixel[alphaOffset] = (byte)alpha;

			if (endRow >= height)
				endRow = height - 1;

			for (int row = startRow; row <= endRow; ++row)
			{
				int count = 0;

				for (int j = 0; j < 3; ++j)
				{
					TemplateInvoker start = vertices[j];
					TemplateInvoker end = vertices[(j + 1) % 3];

					bool intersects = IntersectEdge(row, start.versionCache, start.currentHandler, end.versionCache, end.currentHandler, ref edgeX[count]);

					if (intersects)
					{
						edgeRed[count] = start.activeTimer + (end.activeTimer - start.activeTimer) * (row - start.currentHandler) / (end.currentHandler - start.currentHandler);
						edgeGreen[count] = start.optionsCount + (end.optionsCount - start.optionsCount) * (row - start.currentHandler) / (end.currentHandler - start.currentHandler);
						edgeBlue[count] = start.sessionSet + (end.sessionSet - start.sessionSet) * (row - start.currentHandler) / (end.currentHandler - start.currentHandler);

						count++;
					}
				}

				// Colours and crossings are handled exactly as in the strip overloads; only the
				// write offset differs.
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
						startColumn = 0;

					if (endColumn > width)
						endColumn = width;

					double deltaRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					double deltaGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					double deltaBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);

					var red = edgeRed[leftIndex] + (startColumn - left) * deltaRed;
					var green = edgeGreen[leftIndex] + (startColumn - left) * deltaGreen;
					var blue = edgeBlue[leftIndex] + (startColumn - left) * deltaBlue;

					for (int m = startColumn; m < endColumn; ++m)
					{
						red += deltaRed;
						green += deltaGreen;
						blue += deltaBlue;

						pixel[redOffset] = (byte)(red * 255.0 + .5);
						pixel[greenOffset] = (byte)(green * 255.0 + .5);
						pixel[blueOffset] = (byte)(blue * 255.0 + .5);

						// On a 100-wide surface, column 5 of row 2 starts at byte (200 + 5) × 4 =
						// 820.
						Buffer.BlockCopy(pixel, 0, bitmap, (row * width + m) * 4, 4);
					}
				}
			}
		}
	}
}
