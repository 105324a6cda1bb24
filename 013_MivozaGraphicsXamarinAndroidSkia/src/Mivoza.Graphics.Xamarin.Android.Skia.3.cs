/*
 * Rasterizes PDF shadings directly into pixel buffers, one routine family per shading form.
 * EditImage handles the two-dimensional form: it maps every device pixel back into shading space
 * and evaluates the shading there. RemoveDomain (axial) and IncreaseAssistant (radial) reduce each
 * pixel to one parameter t and look up a colour in a 256-entry table built once per call.
 * BatchBuildDisk (free-form) and GenerateDockingPane (lattice) read mesh vertices through a
 * PathCollection and pass each triangle to FillTriangle, which fills scanlines and interpolates
 * vertex colours. Each routine has three overloads: strip surfaces with int or byte rows, and flat
 * surfaces addressed as row * width + column.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Static rasterizing routines only, with no instance state. The three overloads of each
	/// routine differ only in pixel addressing and byte order. A change to the geometry or colour
	/// logic must be repeated in all three.
	/// </summary>
	internal class EditorHelper
	{
		/// <summary>
		/// Number of entries in the colour lookup tables built by the axial and radial routines.
		/// Each table is lastWrapper * 4 = 1024 bytes, so valid indices run from 0 to 255. Computed
		/// indices at or above this value count as past the end of the gradient.
		/// </summary>
		internal const int lastWrapper = 256;

		public EditorHelper()
		{
		}

		/// <summary>
		/// Builds the transform that EditImage uses to carry device pixels back into shading space.
		/// It inverts the device matrix and the shading's own Matrix entry separately, then
		/// multiplies them together. When the Matrix entry is missing, the default-constructed
		/// matrix is used instead.
		/// </summary>
		private static PdfMatrix GetInverseMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			// Matrix is optional in the shading dictionary; the as-cast also yields null when the
			// entry has the wrong type.
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			// Both inverses are taken on copies, so neither the caller's matrix nor the shading's
			// Matrix is changed.
			inverseMatrix.Multiply(inverseShadingMatrix, true);
			return inverseMatrix;
		}

		/// <summary>
		/// Tests whether the scanline at integer row crosses the edge from (startX, startY) to
		/// (endX, endY). On success it writes the crossing's x through the ref parameter; on
		/// failure x is left as it was.
		/// </summary>
		private static bool IntersectScanline(int row, double startX, double startY, double endX, double endY, ref double x)
		{
			// A horizontal edge never crosses a scanline on its own; its end points are picked up
			// by the neighbouring edges.
			if (startY == endY)
			{
				return false;
			}
			if (startY < endY)
			{
				// The y range is half-open [min, max). A row through a vertex shared by two edges
				// therefore counts for only one of them, so FillTriangle sees two crossings, not
				// three.
				if (row < startY || row >= endY)
				{
					return false;
				}
			}
			else if (row < endY || row >= startY)
			{
				return false;
			}
			// Linear interpolation along the edge. For an edge from (0,0) to (10,10), row 5 gives
			// x = 0 + 10 * 5 / 10 = 5.
			x = startX + (endX - startX) * (row - startY) / (endY - startY);
			return true;
		}

		/// <summary>
		/// Two-dimensional shading onto a strip surface with int rows. For each pixel it applies
		/// the inverse transform, skips the pixel if the point falls outside Domain, and otherwise
		/// evaluates the shading at (x, y). It then writes one packed ARGB int.
		/// </summary>
		internal static void EditImage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}

			// Without a Domain entry the shading covers the unit square [0 1 0 1], read as xmin,
			// xmax, ymin, ymax.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			// Four numbers are needed for the rectangle; a shorter array makes the call draw
			// nothing.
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
					// TransformPoint overwrites x and y in place, so both start as the pixel's
					// integer column and row every iteration.
					inverseMatrix.TransformPoint(ref x, ref y);
					// Pixels that map outside the Domain rectangle keep whatever the surface
					// already holds.
					if ((x < minX) || (x > maxX) || (y < minY) || (y > maxY))
					{
						continue;
					}
					point[0] = x;
					point[1] = y;
					// CalculateColor returns components in the shading's colour space;
					// ConvertToRgb turns them into bytes at the start of rgba.
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, options);
					// Packs alpha, red, green and blue into one int. For example, alpha 255 with
					// rgb (255, 0, 0) gives 0xFFFF0000, which is a negative int; the alpha shift
					// is unchecked, so no overflow exception is thrown.
					bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
				}
			}
		}

		/// <summary>
		/// Same sampling as the int-strip overload, but each row is a byte array holding four bytes
		/// per pixel in R, G, B, A order.
		/// </summary>
		internal static void EditImage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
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
			double[] color;
			byte[] rgba = new byte[4];
			// Alpha is stored once, before the loop, because each pixel's conversion refills the
			// colour bytes starting at offset 0.
			rgba[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					if ((x < minX) || (x > maxX) || (y < minY) || (y > maxY))
					{
						continue;
					}
					point[0] = x;
					point[1] = y;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, options);
					// Buffer.BlockCopy offsets count bytes, so column << 2 (column * 4) selects
					// the pixel's four bytes within the row.
					System.Buffer.BlockCopy(rgba, 0, bitmap[row], column << 2, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading onto an int-strip surface. Every pixel is projected onto the segment from
		/// (x0, y0) to (x1, y1) to get t. The value t * 255 picks an entry in a precomputed colour
		/// table. Extend decides whether pixels before the start or past the end are painted.
		/// </summary>
		internal static void RemoveDomain(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords needs at least x0 y0 x1 y1; otherwise nothing is drawn.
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
			// Domain maps t onto the shading function's input range; it defaults to [0, 1] and
			// needs two numbers to override.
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
			// Squared axis length, used to normalise the projection so that t runs from 0 at (x0,
			// y0) to 1 at (x1, y1).
			double lengthSquared = dx * dx + dy * dy;
			// Pixels are mapped back with the inverse device matrix only; the shading's Matrix
			// entry is not applied here.
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			int[][] bitmap = surface.Bitmap;
			// Table bytes are laid out B, G, R, A. Copied into an int, on a little-endian
			// platform, each entry reads as the same (alpha << 24) | (red << 16) | (green << 8) |
			// blue value that EditImage builds by shifting.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			// Samples the shading function at 256 evenly spaced inputs. With Domain [0, 1], entry
			// 128 uses input 128 * 1 / 256 + 0 = 0.5, and entry 255 uses 0.99609375.
			for (int index = 0; index < EditorHelper.lastWrapper; index++)
			{
				input[0] = index * (domainEnd - domainStart) / EditorHelper.lastWrapper + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, options);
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

					// Dot product of (pixel - start) with the axis, divided by its squared length.
					// With Coords (0, 0, 100, 0), a pixel that maps to x = 50 gives t = 2500 /
					// 10000 = 0.5 and colorIndex 127.
					double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
					// The cast truncates toward zero, so a small negative t such as -0.002 still
					// yields index 0 and is painted without consulting Extend.
					int colorIndex = (int)(t * 255);
					// Before the start: painted with the first entry only when Extend[0] is set;
					// otherwise the pixel is skipped.
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						colorIndex = 0;
					}
					else if (colorIndex >= EditorHelper.lastWrapper)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						colorIndex = 255;
					}
					// Copies one four-byte table entry into the pixel. Byte offsets let the same
					// call address an int row, where column << 2 bytes is exactly column ints.
					System.Buffer.BlockCopy(colorTable, colorIndex << 2, bitmap[row], column << 2, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading onto a byte-strip surface; identical to the int-strip overload except that
		/// table entries are stored R, G, B, A.
		/// </summary>
		internal static void RemoveDomain(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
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

			// Byte rows take colour bytes in R, G, B, A order, unlike the B, G, R, A order used
			// for int rows.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < EditorHelper.lastWrapper; index++)
			{
				input[0] = index * (domainEnd - domainStart) / EditorHelper.lastWrapper + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, options);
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

					double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
					int colorIndex = (int)(t * 255);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						colorIndex = 0;
					}
					else if (colorIndex >= EditorHelper.lastWrapper)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						colorIndex = 255;
					}
					System.Buffer.BlockCopy(colorTable, colorIndex << 2, bitmap[row], column << 2, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading onto an int-strip surface. Circles are interpolated between (x0, y0, r0)
		/// and (x1, y1, r1) by t, and each pixel takes the t of a circle passing through it. The
		/// table lookup and Extend handling then follow the axial routine.
		/// </summary>
		internal static void IncreaseAssistant(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords must hold six numbers: x0 y0 r0 x1 y1 r1.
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
			// A point p lies on circle t when |p - c(t)|^2 = r(t)^2. Expanding gives quadA*t^2 +
			// quadB*t + quadC = 0. Here quadA = |c1 - c0|^2 - (r1 - r0)^2, which does not depend
			// on the pixel, so it is computed once.
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			// Marks the case where the end circle lies wholly inside the start circle: r0 > r1 and
			// the centre distance is less than r0 - r1. The root choice below depends on it.
			bool endInsideStart = false;
			if (r0 > r1)
			{
				// The centre distance is truncated to an int before the comparison. A distance of
				// 2.9 is compared as 2.
				int distance = (int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (distance < r0 - r1)
				{
					endInsideStart = true;
				}

			}

			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < EditorHelper.lastWrapper; index++)
			{
				input[0] = index * (domainEnd - domainStart) / EditorHelper.lastWrapper + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, options);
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

					// quadB = -2((p - c0)·(c1 - c0) + r0(r1 - r0)) and quadC = |p - c0|^2 - r0^2,
					// the per-pixel coefficients of the circle equation.
					double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double t;
					// When quadA is zero the equation is linear in t, with the single solution t =
					// -quadC / quadB.
					if (quadA == 0)
					{
						t = -quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						// A negative discriminant means no interpolated circle passes through this
						// pixel, so it is left unpainted.
						if (discriminant < 0)
						{
							continue;
						}

						double root = System.Math.Sqrt(discriminant);
						double lowerT, upperT;
						// Orders the two roots so that lowerT <= upperT; dividing by a negative 2
						// * quadA swaps them.
						if (quadA > 0)
						{
							lowerT = (-quadB - root) / (2 * quadA);
							upperT = (-quadB + root) / (2 * quadA);
						}
						else
						{
							upperT = (-quadB - root) / (2 * quadA);
							lowerT = (-quadB + root) / (2 * quadA);
						}

						// With the end circle inside the start circle, the smaller root is used
						// whenever it is not before the start or the start is extended. Otherwise
						// the larger root is used.
						if (endInsideStart)
						{
							if ((lowerT >= 0) || shading.Extend[0])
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
							// In the usual case the larger root is preferred when it does not pass
							// the end or the end is extended; otherwise the smaller root is used.
							if ((upperT <= 1) || shading.Extend[1])
							{
								t = upperT;
							}
							else
							{
								t = lowerT;
							}
						}
						// A t whose interpolated radius r0 + t(r1 - r0) is negative does not
						// correspond to a real circle, so the pixel is skipped.
						if ((r0 + t * (r1 - r0) < 0))
						{
							continue;
						}
					}

					// Same index mapping as the axial routine: t = 0.5 gives 127 and t = 1.0 gives
					// 255. Values below 0 or at 256 and above go to the Extend checks.
					int colorIndex = (int)(t * 255);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						colorIndex = 0;
					}

					if (colorIndex >= EditorHelper.lastWrapper)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						colorIndex = 255;
					}
					// Copies the four bytes of the chosen table entry into the pixel.
					System.Buffer.BlockCopy(colorTable, colorIndex << 2, bitmap[row], column << 2, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading onto a byte-strip surface, with table entries in R, G, B, A order; the
		/// geometry matches the int-strip overload.
		/// </summary>
		internal static void IncreaseAssistant(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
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
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			bool endInsideStart = false;
			if (r0 > r1)
			{
				int distance = (int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (distance < r0 - r1)
				{
					endInsideStart = true;
				}
			}

			// R, G, B, A order for byte rows.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < EditorHelper.lastWrapper; index++)
			{
				input[0] = index * (domainEnd - domainStart) / EditorHelper.lastWrapper + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, options);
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

					double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double t;
					if (quadA == 0)
					{
						t = -quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0)
						{
							continue;
						}

						double root = System.Math.Sqrt(discriminant);
						double lowerT, upperT;
						if (quadA > 0)
						{
							lowerT = (-quadB - root) / (2 * quadA);
							upperT = (-quadB + root) / (2 * quadA);
						}
						else
						{
							upperT = (-quadB - root) / (2 * quadA);
							lowerT = (-quadB + root) / (2 * quadA);
						}

						// Same root selection as the int-strip overload; the two must stay in
						// step.
						if (endInsideStart)
						{
							if ((lowerT >= 0) || shading.Extend[0])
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
							if ((upperT <= 1) || shading.Extend[1])
							{
								t = upperT;
							}
							else
							{
								t = lowerT;
							}
						}

						if ((r0 + t * (r1 - r0) < 0))
						{
							continue;
						}
					}

					int colorIndex = (int)(t * 255);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						colorIndex = 0;
					}

					if (colorIndex >= EditorHelper.lastWrapper)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						colorIndex = 255;
					}
					System.Buffer.BlockCopy(colorTable, colorIndex << 2, bitmap[row], column << 2, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh onto an int-strip surface. The reader yields one vertex at a
		/// time together with an edge flag. The flag decides whether the vertex starts a new
		/// triangle or extends the previous one, and every triangle formed is filled at once.
		/// </summary>
		internal static void BatchBuildDisk(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
		{
			PathCollection reader = new PathCollection();
			// CloseXmlFile prepares the reader from the shading; on failure nothing is drawn.
			if (!reader.CloseXmlFile(shading))
			{
				return;
			}

			MenuResolver[] triangle = { new MenuResolver(), new MenuResolver(), new MenuResolver() };

			// Reading continues until the reader reports that no data remains.
			while (!reader.ViewPartition)
			{
				MenuResolver vertex = new MenuResolver();
				int edgeFlag = reader.ViewPage(vertex, matrix, options);
				// Flag 0 starts a fresh triangle: this vertex plus the next two, which are read
				// into the existing triangle[1] and triangle[2] objects in place.
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ViewPage(triangle[index], matrix, options);
					}
				}
				else
				{
					// Flags other than 0 reuse an edge. With previous vertices (a, b, c), flag 1
					// forms (b, c, v) and any other flag forms (a, c, v).
					if (edgeFlag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				// Each newly formed triangle is filled immediately; nothing is buffered between
				// triangles.
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Free-form mesh onto a byte-strip surface; the vertex handling matches the int-strip
		/// overload.
		/// </summary>
		internal static void BatchBuildDisk(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
		{
			PathCollection reader = new PathCollection();
			if (!reader.CloseXmlFile(shading))
			{
				return;
			}

			MenuResolver[] triangle = { new MenuResolver(), new MenuResolver(), new MenuResolver() };

			while (!reader.ViewPartition)
			{
				MenuResolver vertex = new MenuResolver();
				int edgeFlag = reader.ViewPage(vertex, matrix, options);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ViewPage(triangle[index], matrix, options);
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
		/// Lattice mesh onto an int-strip surface. Vertices come in rows of VerticesPerRow. Each
		/// pair of neighbouring rows forms a band of quadrilateral cells, and each cell is filled
		/// as two triangles.
		/// </summary>
		internal static void GenerateDockingPane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// A lattice needs at least two vertices per row. The upper limit keeps verticesPerRow
			// * 2 from overflowing int; a missing entry reads as 0 and is rejected.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			PathCollection reader = new PathCollection();
			if (!reader.CloseXmlFile(shading))
			{
				return;
			}

			// Room for exactly two rows. They are used alternately, so memory stays fixed however
			// many rows the mesh has.
			var vertices = new MenuResolver[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new MenuResolver();
			}

			// The first row goes into slots 0 to verticesPerRow - 1; if it cannot be read, nothing
			// is drawn.
			if (!reader.PublishVector(vertices, 0, verticesPerRow, matrix, options))
			{
				return;
			}

			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				// The row being read always overwrites the older of the two. With three vertices
				// per row, the first pass reads into slots 3..5, and the next pass reads into
				// 0..2.
				int nextOffset = (1 - currentRow) * verticesPerRow;
				// The loop ends only when a row cannot be read; a partly read final row is not
				// drawn.
				if (!reader.PublishVector(vertices, nextOffset, verticesPerRow, matrix, options))
				{
					return;
				}

				MenuResolver[] triangle = new MenuResolver[3];
				// Cell between columns c - 1 and c. The first triangle is (cur[c], next[c-1],
				// cur[c-1]); the second keeps the first two vertices and swaps the third for
				// next[c].
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				// Swaps the roles of the two halves, so the row just read becomes the current row.
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Lattice mesh onto a byte-strip surface; the row handling matches the int-strip overload.
		/// </summary>
		internal static void GenerateDockingPane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			PathCollection reader = new PathCollection();
			if (!reader.CloseXmlFile(shading))
			{
				return;
			}

			var vertices = new MenuResolver[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new MenuResolver();
			}

			if (!reader.PublishVector(vertices, 0, verticesPerRow, matrix, options))
			{
				return;
			}

			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.PublishVector(vertices, nextOffset, verticesPerRow, matrix, options))
				{
					return;
				}

				MenuResolver[] triangle = new MenuResolver[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Fills one triangle on an int-strip surface, one scanline at a time. The code uses each
		/// vertex's lastWrapper and managerID as x and y, and versionID, handlerPosition and
		/// lastQuery as colour components. Those components are scaled by 255 when written, so a
		/// value of 1 becomes byte 255.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, MenuResolver[] triangle)
		{
			// Finds the vertical extent of the triangle from the three managerID values.
			double minY = triangle[0].managerID;
			double maxY = triangle[0].managerID;
			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].managerID)
				{
					minY = triangle[index].managerID;
				}

				if (maxY < triangle[index].managerID)
				{
					maxY = triangle[index].managerID;
				}
			}

			// A triangle with no height covers no scanline, so it is skipped; this also keeps the
			// interpolation below from dividing by zero.
			if (minY == maxY)
			{
				return;
			}

			// Rows span from floor(minY) to ceil(maxY), clamped at 0. For minY = -2.5 and maxY =
			// 3.2, rows 0 to 4 are visited.
			int firstRow = (int)System.Math.Floor(minY);
			int lastRow = (int)System.Math.Ceiling(maxY);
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

			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			// Rows past the bottom of the surface are never visited.
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				// count collects the edges crossed by this row; the crossings go into edgeX,
				// edgeRed, edgeGreen and edgeBlue at the same index.
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					MenuResolver start = triangle[edge];
					MenuResolver end = triangle[(edge + 1) % 3];
					bool crosses = IntersectScanline(row, start.lastWrapper, start.managerID, end.lastWrapper, end.managerID, ref edgeX[count]);
					if (crosses)
					{
						// Each colour component is interpolated along the crossed edge in
						// proportion to how far the row lies between the edge's end y values.
						edgeRed[count] = start.versionID + (end.versionID - start.versionID) * (row - start.managerID) / (end.managerID - start.managerID);
						edgeGreen[count] = start.handlerPosition + (end.handlerPosition - start.handlerPosition) * (row - start.managerID) / (end.managerID - start.managerID);
						edgeBlue[count] = start.lastQuery + (end.lastQuery - start.lastQuery) * (row - start.managerID) / (end.managerID - start.managerID);
						count++;
					}
				}

				// Only a row crossed by exactly two edges is filled; rows with any other count
				// draw nothing.
				if (count == 2)
				{
					int left;
					int right;
					int leftEdge;
					int rightEdge;
					// Orders the two crossings so that left is the floor of the smaller x and
					// right is the ceiling of the larger.
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}

					// Clamps the span to the surface width while keeping the unclamped left for
					// the colour offset below.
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

					// Per-column colour change across the span. With red going from 0 to 1 over
					// ten columns, redStep is 0.1.
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);

					// Starts the colour at the clamped first column, so a span that begins left of
					// the surface still has the right colour at column 0.
					double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
					double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;
					for (int column = startColumn; column < endColumn; column++)
					{
						// The step is added before each write, so the first pixel written already
						// has one step applied.
						red += redStep;
						green += greenStep;
						blue += blueStep;
						// Adding 0.5 before the byte cast rounds to nearest: 0.5 * 255 + 0.5 =
						// 128.0, giving 128.
						pixel[redIndex] = (byte)(red * 255 + .5);
						pixel[greenIndex] = (byte)(green * 255 + .5);
						pixel[blueIndex] = (byte)(blue * 255 + .5);
						// Byte offset column << 2 addresses the int pixel within the row; the
						// pixel bytes are B, G, R, A.
						System.Buffer.BlockCopy(pixel, 0, bitmap[row], column << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Triangle fill for byte-strip surfaces, with pixel bytes in R, G, B, A order; the
		/// scanline and colour logic match the int-strip overload.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, MenuResolver[] triangle)
		{
			double minY = triangle[0].managerID;
			double maxY = triangle[0].managerID;
			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].managerID)
				{
					minY = triangle[index].managerID;
				}

				if (maxY < triangle[index].managerID)
				{
					maxY = triangle[index].managerID;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int firstRow = (int)System.Math.Floor(minY);
			int lastRow = (int)System.Math.Ceiling(maxY);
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

			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					MenuResolver start = triangle[edge];
					MenuResolver end = triangle[(edge + 1) % 3];
					bool crosses = IntersectScanline(row, start.lastWrapper, start.managerID, end.lastWrapper, end.managerID, ref edgeX[count]);
					if (crosses)
					{
						edgeRed[count] = start.versionID + (end.versionID - start.versionID) * (row - start.managerID) / (end.managerID - start.managerID);
						edgeGreen[count] = start.handlerPosition + (end.handlerPosition - start.handlerPosition) * (row - start.managerID) / (end.managerID - start.managerID);
						edgeBlue[count] = start.lastQuery + (end.lastQuery - start.lastQuery) * (row - start.managerID) / (end.managerID - start.managerID);
						count++;
					}
				}

				if (count == 2)
				{
					int left;
					int right;
					int leftEdge;
					int rightEdge;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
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
						pixel[redIndex] = (byte)(red * 255 + .5);
						pixel[greenIndex] = (byte)(green * 255 + .5);
						pixel[blueIndex] = (byte)(blue * 255 + .5);
						System.Buffer.BlockCopy(pixel, 0, bitmap[row], column << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Two-dimensional shading onto a flat surface. It finds the concrete surface type and then
		/// runs the same per-pixel sampling with a single array indexed row * width + column. A
		/// surface of neither known type is left untouched.
		/// </summary>
		internal static void EditImage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfMatrix inverseMatrix = GetInverseMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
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
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			// An int surface stores one packed ARGB int per pixel.
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if ((x < minX) || (x > maxX) || (y < minY) || (y > maxY))
						{
							continue;
						}
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, options);
						// Flat indexing: row 2, column 5 on a 100-wide surface is element 205.
						bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
				return;
			}

			// A byte surface stores four bytes per pixel, so the element index is multiplied by 4
			// to give a byte offset.
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] bitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if ((x < minX) || (x > maxX) || (y < minY) || (y > maxY))
						{
							continue;
						}
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, options);
						System.Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial shading onto a flat surface. Besides the pixel addressing, it differs from the
		/// strip overloads only in choosing the byte order at run time from the surface type.
		/// </summary>
		internal static void RemoveDomain(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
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

			// Held as Array so one Buffer.BlockCopy call serves both int[] and byte[] bitmaps; its
			// offsets count bytes in either case.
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

			// When the surface is neither int nor byte, bitmap stays null, and no table is built
			// and no pixel drawn.
			if (bitmap != null)
			{
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int index = 0; index < EditorHelper.lastWrapper; index++)
				{
					input[0] = index * (domainEnd - domainStart) / EditorHelper.lastWrapper + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, options);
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

						double t = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
						int colorIndex = (int)(t * 255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							colorIndex = 0;
						}
						else if (colorIndex >= EditorHelper.lastWrapper)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							colorIndex = 255;
						}
						// Byte offset (row * width + column) * 4 addresses one pixel in either an
						// int or a byte bitmap.
						System.Buffer.BlockCopy(colorTable, colorIndex << 2, bitmap, (row * width + column) << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading onto a flat surface. The geometry and root selection repeat the strip
		/// overloads; only the byte order and the addressing depend on the surface type.
		/// </summary>
		internal static void IncreaseAssistant(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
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
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			bool endInsideStart = false;
			if (r0 > r1)
			{
				int distance = (int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (distance < r0 - r1)
				{
					endInsideStart = true;
				}
			}
			// The byte layout is chosen here once; the table is then built in that layout, so
			// lookups copy bytes unchanged.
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

			// An unknown surface type leaves bitmap null, and the call draws nothing.
			if (bitmap != null)
			{
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int index = 0; index < EditorHelper.lastWrapper; index++)
				{
					input[0] = index * (domainEnd - domainStart) / EditorHelper.lastWrapper + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, options);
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

						double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

						double t;
						if (quadA == 0)
						{
							t = -quadC / quadB;
						}
						else
						{
							double discriminant = quadB * quadB - 4 * quadA * quadC;
							if (discriminant < 0)
							{
								continue;
							}

							double root = System.Math.Sqrt(discriminant);
							double lowerT, upperT;
							if (quadA > 0)
							{
								lowerT = (-quadB - root) / (2 * quadA);
								upperT = (-quadB + root) / (2 * quadA);
							}
							else
							{
								upperT = (-quadB - root) / (2 * quadA);
								lowerT = (-quadB + root) / (2 * quadA);
							}

							if (endInsideStart)
							{
								if ((lowerT >= 0) || shading.Extend[0])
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
								if ((upperT <= 1) || shading.Extend[1])
								{
									t = upperT;
								}
								else
								{
									t = lowerT;
								}
							}
							if ((r0 + t * (r1 - r0) < 0))
							{
								continue;
							}
						}

						int colorIndex = (int)(t * 255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							colorIndex = 0;
						}

						if (colorIndex >= EditorHelper.lastWrapper)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							colorIndex = 255;
						}
						// Four bytes per pixel at offset (row * width + column) * 4, whichever
						// array type bitmap holds.
						System.Buffer.BlockCopy(colorTable, colorIndex << 2, bitmap, (row * width + column) << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form mesh onto a flat surface; vertex handling is identical to the strip overloads,
		/// and only FillTriangle differs.
		/// </summary>
		internal static void BatchBuildDisk(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
		{
			PathCollection reader = new PathCollection();
			if (!reader.CloseXmlFile(shading))
			{
				return;
			}

			MenuResolver[] triangle = { new MenuResolver(), new MenuResolver(), new MenuResolver() };

			while (!reader.ViewPartition)
			{
				MenuResolver vertex = new MenuResolver();
				int edgeFlag = reader.ViewPage(vertex, matrix, options);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ViewPage(triangle[index], matrix, options);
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
		/// Lattice mesh onto a flat surface; row buffering and cell splitting match the strip
		/// overloads.
		/// </summary>
		internal static void GenerateDockingPane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			PathCollection reader = new PathCollection();
			if (!reader.CloseXmlFile(shading))
			{
				return;
			}

			var vertices = new MenuResolver[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new MenuResolver();
			}

			if (!reader.PublishVector(vertices, 0, verticesPerRow, matrix, options))
			{
				return;
			}

			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.PublishVector(vertices, nextOffset, verticesPerRow, matrix, options))
				{
					return;
				}

				MenuResolver[] triangle = new MenuResolver[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Triangle fill for flat surfaces, choosing the byte order from the surface type; the
		/// scanline and interpolation logic match the strip overloads.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, MenuResolver[] triangle)
		{
			double minY = triangle[0].managerID;
			double maxY = triangle[0].managerID;
			for (int index = 1; index < 3; index++)
			{
				if (minY > triangle[index].managerID)
				{
					minY = triangle[index].managerID;
				}

				if (maxY < triangle[index].managerID)
				{
					maxY = triangle[index].managerID;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int firstRow = (int)System.Math.Floor(minY);
			int lastRow = (int)System.Math.Ceiling(maxY);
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
			// Array lets one BlockCopy write into either int[] or byte[] storage.
			Array bitmap = null;
			var redIndex = 0;
			var greenIndex = 0;
			var blueIndex = 0;
			var alphaIndex = 0;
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
			// Alpha is set after the layout is chosen, because alphaIndex is only known at that
			// point.
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					MenuResolver start = triangle[edge];
					MenuResolver end = triangle[(edge + 1) % 3];
					bool crosses = IntersectScanline(row, start.lastWrapper, start.managerID, end.lastWrapper, end.managerID, ref edgeX[count]);
					if (crosses)
					{
						edgeRed[count] = start.versionID + (end.versionID - start.versionID) * (row - start.managerID) / (end.managerID - start.managerID);
						edgeGreen[count] = start.handlerPosition + (end.handlerPosition - start.handlerPosition) * (row - start.managerID) / (end.managerID - start.managerID);
						edgeBlue[count] = start.lastQuery + (end.lastQuery - start.lastQuery) * (row - start.managerID) / (end.managerID - start.managerID);
						count++;
					}
				}

				if (count == 2)
				{
					int left;
					int right;
					int leftEdge;
					int rightEdge;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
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
						pixel[redIndex] = (byte)(red * 255 + .5);
						pixel[greenIndex] = (byte)(green * 255 + .5);
						pixel[blueIndex] = (byte)(blue * 255 + .5);
						// Writes the four pixel bytes at (row * width + column) * 4, the same flat
						// addressing used by the other flat-surface routines.
						System.Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) << 2, 4);
					}
				}
			}
		}
	}
}
