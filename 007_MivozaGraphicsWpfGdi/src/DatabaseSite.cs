/*
 * Rasterizes shading dictionaries into pixel bitmaps. Each device pixel is mapped back into the
 * shading's space and filled only when it falls inside the shading's geometry. Every shading form
 * has three overloads that share one algorithm and differ only in pixel storage: strip surfaces
 * with one int array per row, strip surfaces with one byte array per row, and flat surfaces
 * holding a single int or byte array indexed as row * width + column. Two-coordinate shadings are
 * evaluated once per pixel; axial and radial shadings precompute a 256-entry colour table and
 * index it with a parameter t; mesh shadings read vertices through NetworkList and pass each
 * triangle to FillTriangle. Pixels the shading does not cover keep whatever the surface already
 * held.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Wpf.Gdi
{
	/// <summary>
	/// Holds only static fill routines; the empty constructor creates no state.
	/// </summary>
	internal class DatabaseSite
	{
		/// <summary>
		/// Entry count of the axial and radial colour tables. Each entry takes four bytes, so the
		/// tables are 1024 bytes long and table indices are clamped to 0..255.
		/// </summary>
		internal const int ColorTableSize = 256;

		public DatabaseSite()
		{
		}

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's own coordinates,
		/// which LoadDeployment then tests against Domain. It inverts the device transform and also
		/// inverts the shading's optional Matrix entry, read as six numbers in the order a b c d e
		/// f. It then multiplies the two inverses together. When Matrix is absent, the
		/// default-constructed PdfMatrix is inverted in its place.
		/// </summary>
		private static PdfMatrix GetInverseMatrix(GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (null != matrixArray)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
			shadingInverse.Invert();
			inverse.Multiply(shadingInverse, true);
			return inverse;
		}

		/// <summary>
		/// Finds where the horizontal line y = row crosses the edge from (startX, startY) to (endX,
		/// endY), writes that x into intersectionX and returns true. Both endpoints count as on the
		/// edge, so a row passing exactly through a vertex hits every edge that meets there.
		/// Example: for edge (0,0)-(10,10) and row 4, x = 0 + 10 * (4 - 0) / (10 - 0) = 4.
		/// </summary>
		private static bool IntersectScanline(int row, double startX, double startY, double endX, double endY, ref double intersectionX)
		{
			// A horizontal edge has no single crossing, and the division below would be by zero,
			// so it is reported as a miss.
			if (startY == endY)
			{
				return false;
			}
			// The row is accepted only between the lower and upper y, whichever endpoint holds
			// each, so edges may run in either direction.
			if (startY < endY)
			{
				if (row < startY || row > endY)
				{
					return false;
				}
			}
			else if (row < endY || row > startY)
			{
				return false;
			}
			intersectionX = startX + (endX - startX) * (row - startY) / (endY - startY);
			return true;
		}

		/// <summary>
		/// Fills an int-strip surface from a shading that takes two coordinates. Each pixel
		/// (column, row) is mapped through the inverse matrix and tested against Domain. When it
		/// lies inside, the shading colour is computed, converted to RGB, and stored as one int:
		/// alpha in the top byte, then red, green and blue.
		/// </summary>
		internal static void LoadDeployment(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			PdfMatrix inverse = DatabaseSite.GetInverseMatrix(shading, matrix);
			if (null == inverse)
			{
				return;
			}
			// Domain must hold at least four numbers, read as x minimum, x maximum, y minimum and
			// y maximum; with fewer entries nothing is drawn.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null == domain || domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			// point and rgba are allocated once and reused for every pixel rather than per pixel.
			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			// rgba[3] carries the caller's alpha and is set once, before any pixel is converted.
			rgba[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					// The bounds are inclusive, so a point lying exactly on minX or maxX is still
					// drawn.
					if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOption);
						// Example: alpha 255 with RGB bytes 16, 32, 64 packs to 0xFF102040, one
						// int per column in the row array.
						bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}

		/// <summary>
		/// Byte-strip counterpart of the method above, with the same mapping and domain test. Here
		/// each pixel takes four consecutive bytes in its row array, in the order red, green, blue,
		/// alpha.
		/// </summary>
		internal static void LoadDeployment(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			PdfMatrix inverse = DatabaseSite.GetInverseMatrix(shading, matrix);
			if (null == inverse)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null == domain || domain.Length < 4)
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
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOption);
						// Bytes 0 to 2 hold the converted colour and byte 3 the alpha set before
						// the loop; column * 4 is the pixel's first byte in the row.
						Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Fills an int-strip surface with a gradient along the axis from (startX, startY) to
		/// (endX, endY), read from Coords. Each pixel is projected onto the axis to give t: 0 at
		/// the start point and 1 at the end point. t selects one of 256 precomputed colours. Pixels
		/// before the start or past the end are painted only when the matching Extend flag is set.
		/// </summary>
		internal static void SearchPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords must hold four numbers, x0 y0 x1 y1; otherwise nothing is drawn.
			if (null == coords || coords.Length < 4)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			// The parameter range defaults to 0..1 when Domain is absent or has fewer than two
			// entries; only its first two entries are used.
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double deltaX = endX - startX;
			double deltaY = endY - startY;
			// The dot product of (point - start) with the axis is divided by this squared length,
			// so the result is the projection as a fraction of the axis length.
			double lengthSquared = deltaX * deltaX + deltaY * deltaY;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			int[][] bitmap = surface.Bitmap;
			// An int surface stores each pixel's bytes as blue, green, red, alpha. Read as a
			// little-endian int, these four bytes give the same alpha-high packing that
			// LoadDeployment writes.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			double[] color;
			// The table holds 256 entries of four bytes each, in the surface's byte order, so a
			// single block copy writes a whole pixel.
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < DatabaseSite.ColorTableSize; i++)
			{
				// Entry i samples the domain at domainStart + (domainEnd - domainStart) * i / 256.
				// For Domain [0 1], entry 128 uses 0.5 and entry 255 uses about 0.996.
				input[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					// Example: for axis (0,0)-(100,0) and mapped point (25,40), the projection is
					// 25 * 100 / 10000 = 0.25, and 0.25 * 255 = 63.75 truncates to index 63. The
					// cast truncates toward zero, so fractions between -1/255 and 0 still give
					// index 0.
					int index = (int)(((x - startX) * deltaX + (y - startY) * deltaY) / lengthSquared * 255);
					// Points before the start are painted with the first table colour only when
					// Extend[0] is set; otherwise the pixel is left untouched.
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= DatabaseSite.ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// BlockCopy counts in bytes, so offset column * 4 reaches the column-th int of
					// the row, and the four table bytes form that one int.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-strip counterpart of the axial fill. Only the byte order in the colour table
		/// differs: red, green, blue, alpha, matching the byte layout the surface stores.
		/// </summary>
		internal static void SearchPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (null == coords || coords.Length < 4)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double deltaX = endX - startX;
			double deltaY = endY - startY;
			double lengthSquared = deltaX * deltaX + deltaY * deltaY;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < DatabaseSite.ColorTableSize; i++)
			{
				input[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					int index = (int)(((x - startX) * deltaX + (y - startY) * deltaY) / lengthSquared * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= DatabaseSite.ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// Each pixel takes four bytes of the row array, so its first byte is at column
					// * 4.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Fills an int-strip surface with a radial gradient between a start circle and an end
		/// circle. For each pixel it looks for a t such that the pixel lies on the circle with
		/// centre s + t(e - s) and radius r0 + t(r1 - r0). Squaring that distance condition gives A
		/// t² + B t + C = 0. A depends only on the two circles; B and C also depend on the pixel.
		/// </summary>
		internal static void UpdateComponent(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords must hold six numbers, x0 y0 r0 x1 y1 r1.
			if (null == coords || coords.Length < 6)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double startRadius = coords.GetElementAsNumber(2);
			double endX = coords.GetElementAsNumber(3);
			double endY = coords.GetElementAsNumber(4);
			double endRadius = coords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			// A = |e - s|² - (r1 - r0)². It is zero when the distance between centres equals the
			// difference in radii, and then the equation becomes linear.
			double coefficientA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// Marks an end circle that lies wholly inside the start circle; root choice below then
			// favours the smaller t. The centre distance is truncated to an int first. Example:
			// centres 3 apart with r0 = 10 and r1 = 2 gives 3 < 8, so the flag is true.
			bool endInsideStart = false;
			if (startRadius > endRadius && (int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
			{
				endInsideStart = true;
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
			for (int i = 0; i < DatabaseSite.ColorTableSize; i++)
			{
				input[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					// B = -2((p - s)·(e - s) + r0(r1 - r0)) and C = |p - s|² - r0², with p the
					// pixel mapped into shading space.
					double coefficientB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
					double coefficientC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
					double t;
					// With A zero, B t + C = 0 is solved directly for t.
					if (coefficientA == 0)
					{
						t = -coefficientC / coefficientB;
					}
					else
					{
						double discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;
						// A negative discriminant means no circle of the family passes through the
						// pixel, so the pixel is left untouched.
						if (discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double lowerT;
						double upperT;
						// Dividing by a negative 2A reverses the order of the two roots, so the
						// assignments swap to keep lowerT <= upperT.
						if (coefficientA > 0)
						{
							lowerT = (-coefficientB - root) / (2 * coefficientA);
							upperT = (-coefficientB + root) / (2 * coefficientA);
						}
						else
						{
							upperT = (-coefficientB - root) / (2 * coefficientA);
							lowerT = (-coefficientB + root) / (2 * coefficientA);
						}
						// With the end circle inside the start circle, the smaller root is used
						// when it is not before the start or Extend[0] allows it; otherwise the
						// larger root is used.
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
						else if (upperT <= 1 || shading.Extend[1])
						{
							t = upperT;
						}
						else
						{
							t = lowerT;
						}
						// A t whose interpolated radius is negative describes no real circle, so
						// the pixel is skipped.
						if (startRadius + t * (endRadius - startRadius) < 0)
						{
							continue;
						}
					}
					// t becomes a table index as in the axial fill. Example: t = 0.5 gives
					// (int)127.5 = 127.
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					// After a low index has been clamped to 0 this test is false, so running it
					// unconditionally changes nothing.
					if (index >= DatabaseSite.ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-strip counterpart of the radial fill: the same root solving and root choice, with
		/// table bytes ordered red, green, blue, alpha.
		/// </summary>
		internal static void UpdateComponent(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (null == coords || coords.Length < 6)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double startRadius = coords.GetElementAsNumber(2);
			double endX = coords.GetElementAsNumber(3);
			double endY = coords.GetElementAsNumber(4);
			double endRadius = coords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double coefficientA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool endInsideStart = false;
			if (startRadius > endRadius && (int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
			{
				endInsideStart = true;
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < DatabaseSite.ColorTableSize; i++)
			{
				input[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					double coefficientB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
					double coefficientC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
					double t;
					if (coefficientA == 0)
					{
						t = -coefficientC / coefficientB;
					}
					else
					{
						double discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;
						if (discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double lowerT;
						double upperT;
						if (coefficientA > 0)
						{
							lowerT = (-coefficientB - root) / (2 * coefficientA);
							upperT = (-coefficientB + root) / (2 * coefficientA);
						}
						else
						{
							upperT = (-coefficientB - root) / (2 * coefficientA);
							lowerT = (-coefficientB + root) / (2 * coefficientA);
						}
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
						else if (upperT <= 1 || shading.Extend[1])
						{
							t = upperT;
						}
						else
						{
							t = lowerT;
						}
						if (startRadius + t * (endRadius - startRadius) < 0)
						{
							continue;
						}
					}
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= DatabaseSite.ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// The pixel's four bytes start at column * 4 in its row array.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Fills an int-strip surface from a free-form triangle mesh. reader.InsertMethod prepares
		/// reading from the shading; if it returns false nothing is drawn. Reading continues until
		/// reader.ListDevice is true. Each pass reads one vertex with its flag, forms a triangle
		/// from it and fills that triangle straight away.
		/// </summary>
		internal static void IncreaseIcon(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			NetworkList reader = new NetworkList();
			if (!reader.InsertMethod(shading))
			{
				return;
			}
			// Three placeholder vertices make the shifts below valid even when the first flag read
			// is not zero.
			PageScope[] triangle = new PageScope[] { new PageScope(), new PageScope(), new PageScope() };
			while (!reader.ListDevice)
			{
				PageScope vertex = new PageScope();
				int edgeFlag = reader.SearchNetwork(vertex, matrix, conversionOption);
				if (edgeFlag == 0)
				{
					// A zero flag starts a fresh triangle, and the next two vertices are read into
					// the existing triangle[1] and triangle[2]. Filling them in place is possible
					// because the previous triangle has already been drawn.
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.SearchNetwork(triangle[i], matrix, conversionOption);
					}
				}
				else
				{
					// Example: with triangle (A, B, C) and a new vertex D, flag 1 gives (B, C, D)
					// and any other nonzero flag gives (A, C, D), so each new triangle shares one
					// edge with the last.
					if (edgeFlag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				DatabaseSite.FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Byte-strip counterpart of the free-form mesh fill; the vertex and flag handling are the
		/// same.
		/// </summary>
		internal static void IncreaseIcon(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			NetworkList reader = new NetworkList();
			if (!reader.InsertMethod(shading))
			{
				return;
			}
			PageScope[] triangle = new PageScope[] { new PageScope(), new PageScope(), new PageScope() };
			while (!reader.ListDevice)
			{
				PageScope vertex = new PageScope();
				int edgeFlag = reader.SearchNetwork(vertex, matrix, conversionOption);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.SearchNetwork(triangle[i], matrix, conversionOption);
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
				DatabaseSite.FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Fills an int-strip surface from a lattice mesh whose vertices arrive row by row,
		/// VerticesPerRow to a row. Two rows are kept at once in the two halves of rows. Each newly
		/// read row is paired with the row before it and the cells between them are split into
		/// triangles.
		/// </summary>
		internal static void TestSelection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// Fewer than two vertices per row form no cell. The upper limit keeps verticesPerRow *
			// 2 from overflowing int.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			NetworkList reader = new NetworkList();
			if (!reader.InsertMethod(shading))
			{
				return;
			}
			PageScope[] rows = new PageScope[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new PageScope();
			}
			// The first row goes into the first half; if it cannot be read, nothing is drawn.
			if (!reader.ToggleDevice(rows, 0, verticesPerRow, matrix, conversionOption))
			{
				return;
			}
			int current = 0;
			while (true)
			{
				// current names the half holding the previous row. The next row is read into the
				// other half, overwriting the row before the previous one.
				int currentStart = current * verticesPerRow;
				int nextStart = (1 - current) * verticesPerRow;
				if (!reader.ToggleDevice(rows, nextStart, verticesPerRow, matrix, conversionOption))
				{
					break;
				}
				PageScope[] triangle = new PageScope[3];
				// Each cell between columns j - 1 and j is split along the diagonal from
				// rows[currentStart + j] to rows[nextStart + j - 1] into two triangles. Example:
				// three vertices per row give two cells and four triangles for each pair of rows.
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentStart + j];
					triangle[1] = rows[nextStart + j - 1];
					triangle[2] = rows[currentStart + j - 1];
					DatabaseSite.FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextStart + j];
					DatabaseSite.FillTriangle(surface, alpha, triangle);
				}
				// The row just read becomes the previous row for the next pass.
				current = 1 - current;
			}
		}

		/// <summary>
		/// Byte-strip counterpart of the lattice fill; the row buffering and triangle split are the
		/// same.
		/// </summary>
		internal static void TestSelection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			NetworkList reader = new NetworkList();
			if (!reader.InsertMethod(shading))
			{
				return;
			}
			PageScope[] rows = new PageScope[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new PageScope();
			}
			if (!reader.ToggleDevice(rows, 0, verticesPerRow, matrix, conversionOption))
			{
				return;
			}
			int current = 0;
			while (true)
			{
				int currentStart = current * verticesPerRow;
				int nextStart = (1 - current) * verticesPerRow;
				if (!reader.ToggleDevice(rows, nextStart, verticesPerRow, matrix, conversionOption))
				{
					break;
				}
				PageScope[] triangle = new PageScope[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentStart + j];
					triangle[1] = rows[nextStart + j - 1];
					triangle[2] = rows[currentStart + j - 1];
					DatabaseSite.FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextStart + j];
					DatabaseSite.FillTriangle(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		/// <summary>
		/// Fills one triangle on an int-strip surface with colours blended between its vertices,
		/// one scanline at a time. Each vertex is read with currentUri as y and activeVersion as x.
		/// valuesLength, rootLine and addressDisposed are its red, green and blue, which are scaled
		/// by 255 before the byte cast and so are expected between 0 and 1. Colour is interpolated
		/// first along each edge and then across each row.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, PageScope[] vertices)
		{
			double minY = vertices[0].currentUri;
			double maxY = vertices[0].currentUri;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].currentUri)
				{
					minY = vertices[i].currentUri;
				}
				if (maxY < vertices[i].currentUri)
				{
					maxY = vertices[i].currentUri;
				}
			}
			// A triangle whose vertices share one y covers no row and is skipped.
			if (minY == maxY)
			{
				return;
			}
			// Rows run from floor(minY) through ceil(maxY), clipped to 0 and height - 1.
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
			for (int row = startRow; row <= endRow; row++)
			{
				// Counts the edges crossing this row. The colour at each crossing uses the same
				// fraction along the edge as its x.
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					PageScope start = vertices[edge];
					PageScope end = vertices[(edge + 1) % 3];
					if (DatabaseSite.IntersectScanline(row, start.activeVersion, start.currentUri, end.activeVersion, end.currentUri, ref edgeX[count]))
					{
						edgeRed[count] = start.valuesLength + (end.valuesLength - start.valuesLength) * (row - start.currentUri) / (end.currentUri - start.currentUri);
						edgeGreen[count] = start.rootLine + (end.rootLine - start.rootLine) * (row - start.currentUri) / (end.currentUri - start.currentUri);
						edgeBlue[count] = start.addressDisposed + (end.addressDisposed - start.addressDisposed) * (row - start.currentUri) / (end.currentUri - start.currentUri);
						count++;
					}
				}
				// Only rows with exactly two crossings are filled. A row through a vertex can
				// report three, and such a row is left as it is.
				if (count == 2)
				{
					int left;
					int right;
					int first;
					int second;
					// Orders the crossings left to right; first and second record which crossing's
					// colour belongs at the left end of the span.
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						first = 0;
						second = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						first = 1;
						second = 0;
					}
					int spanStart = left;
					int spanEnd = right;
					// Clips the span to 0..width. The starting colour is advanced by spanStart -
					// left steps, so a clipped span keeps the same gradient.
					if (spanStart < 0)
					{
						spanStart = 0;
					}
					if (spanEnd > width)
					{
						spanEnd = width;
					}
					// Per-pixel colour step. Example: red 0 at left = 10 and 1 at right = 20 gives
					// a step of 0.1.
					double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
					double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
					double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
					double red = edgeRed[first] + (spanStart - left) * redStep;
					double green = edgeGreen[first] + (spanStart - left) * greenStep;
					double blue = edgeBlue[first] + (spanStart - left) * blueStep;
					for (int column = spanStart; column < spanEnd; column++)
					{
						// The colour advances before each write, so the first pixel written
						// carries the left colour plus one step.
						red += redStep;
						green += greenStep;
						blue += blueStep;
						// Adding 0.5 before the byte cast rounds to nearest: 0.5 * 255 + 0.5 =
						// 128.
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						// column * 4 is a byte offset, so the four pixel bytes form the column-th
						// int of the row.
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte-strip counterpart of FillTriangle. It uses the same scanline and interpolation
		/// steps and writes bytes in the order red, green, blue, alpha.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, PageScope[] vertices)
		{
			double minY = vertices[0].currentUri;
			double maxY = vertices[0].currentUri;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].currentUri)
				{
					minY = vertices[i].currentUri;
				}
				if (maxY < vertices[i].currentUri)
				{
					maxY = vertices[i].currentUri;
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
					PageScope start = vertices[edge];
					PageScope end = vertices[(edge + 1) % 3];
					if (DatabaseSite.IntersectScanline(row, start.activeVersion, start.currentUri, end.activeVersion, end.currentUri, ref edgeX[count]))
					{
						edgeRed[count] = start.valuesLength + (end.valuesLength - start.valuesLength) * (row - start.currentUri) / (end.currentUri - start.currentUri);
						edgeGreen[count] = start.rootLine + (end.rootLine - start.rootLine) * (row - start.currentUri) / (end.currentUri - start.currentUri);
						edgeBlue[count] = start.addressDisposed + (end.addressDisposed - start.addressDisposed) * (row - start.currentUri) / (end.currentUri - start.currentUri);
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int first;
					int second;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						first = 0;
						second = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						first = 1;
						second = 0;
					}
					int spanStart = left;
					int spanEnd = right;
					if (spanStart < 0)
					{
						spanStart = 0;
					}
					if (spanEnd > width)
					{
						spanEnd = width;
					}
					double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
					double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
					double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
					double red = edgeRed[first] + (spanStart - left) * redStep;
					double green = edgeGreen[first] + (spanStart - left) * greenStep;
					double blue = edgeBlue[first] + (spanStart - left) * blueStep;
					for (int column = spanStart; column < spanEnd; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						// The pixel starts at byte column * 4 of its row array.
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface form of the two-coordinate fill. It writes packed ints into an int surface,
		/// or RGBA bytes into a byte surface, at pixel index row * width + column. A surface of any
		/// other kind is left unchanged.
		/// </summary>
		internal static void LoadDeployment(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			PdfMatrix inverse = DatabaseSite.GetInverseMatrix(shading, matrix);
			if (null == inverse)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null == domain || domain.Length < 4)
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
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (null != intSurface)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
						{
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOption);
							// The flat array stores rows one after another, so row * width +
							// column reaches the pixel.
							bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
				return;
			}
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (null != byteSurface)
			{
				byte[] bitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
						{
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionOption);
							// In the byte array each pixel is four bytes, so the offset is the
							// pixel index times 4.
							Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface form of the axial fill. It picks the bitmap and the byte order from the
		/// surface type. bitmap stays null for any other surface, and then nothing is drawn.
		/// </summary>
		internal static void SearchPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (null == coords || coords.Length < 4)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double deltaX = endX - startX;
			double deltaY = endY - startY;
			double lengthSquared = deltaX * deltaX + deltaY * deltaY;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// Holding the bitmap as Array lets one byte-counted BlockCopy serve both an int[] and
			// a byte[], because in both a pixel occupies four bytes.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (null != intSurface)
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
				if (null != byteSurface)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if (null != bitmap)
			{
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < DatabaseSite.ColorTableSize; i++)
				{
					input[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						int index = (int)(((x - startX) * deltaX + (y - startY) * deltaY) / lengthSquared * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else if (index >= DatabaseSite.ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						// (row * width + column) * 4 is the pixel's first byte in either array
						// type.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface form of the radial fill. The root solving and root choice are the same as
		/// for the strip surfaces, and the bitmap and byte order are chosen by surface type.
		/// </summary>
		internal static void UpdateComponent(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (null == coords || coords.Length < 6)
			{
				return;
			}
			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double startRadius = coords.GetElementAsNumber(2);
			double endX = coords.GetElementAsNumber(3);
			double endY = coords.GetElementAsNumber(4);
			double endRadius = coords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (null != domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double coefficientA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool endInsideStart = false;
			if (startRadius > endRadius && (int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
			{
				endInsideStart = true;
			}
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (null != intSurface)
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
				if (null != byteSurface)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if (null != bitmap)
			{
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < DatabaseSite.ColorTableSize; i++)
				{
					input[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						double coefficientB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
						double coefficientC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
						double t;
						if (coefficientA == 0)
						{
							t = -coefficientC / coefficientB;
						}
						else
						{
							double discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;
							if (discriminant < 0)
							{
								continue;
							}
							double root = Math.Sqrt(discriminant);
							double lowerT;
							double upperT;
							if (coefficientA > 0)
							{
								lowerT = (-coefficientB - root) / (2 * coefficientA);
								upperT = (-coefficientB + root) / (2 * coefficientA);
							}
							else
							{
								upperT = (-coefficientB - root) / (2 * coefficientA);
								lowerT = (-coefficientB + root) / (2 * coefficientA);
							}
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
							else if (upperT <= 1 || shading.Extend[1])
							{
								t = upperT;
							}
							else
							{
								t = lowerT;
							}
							if (startRadius + t * (endRadius - startRadius) < 0)
							{
								continue;
							}
						}
						int index = (int)(t * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						if (index >= DatabaseSite.ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						// The same byte offset serves int and byte bitmaps, since both use four
						// bytes per pixel.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface form of the free-form mesh fill; it builds triangles from the vertex flags
		/// exactly as the strip forms do.
		/// </summary>
		internal static void IncreaseIcon(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			NetworkList reader = new NetworkList();
			if (!reader.InsertMethod(shading))
			{
				return;
			}
			PageScope[] triangle = new PageScope[] { new PageScope(), new PageScope(), new PageScope() };
			while (!reader.ListDevice)
			{
				PageScope vertex = new PageScope();
				int edgeFlag = reader.SearchNetwork(vertex, matrix, conversionOption);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.SearchNetwork(triangle[i], matrix, conversionOption);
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
				DatabaseSite.FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Flat-surface form of the lattice fill, with the same two-row buffer and two triangles
		/// per cell.
		/// </summary>
		internal static void TestSelection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionOption)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			NetworkList reader = new NetworkList();
			if (!reader.InsertMethod(shading))
			{
				return;
			}
			PageScope[] rows = new PageScope[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new PageScope();
			}
			if (!reader.ToggleDevice(rows, 0, verticesPerRow, matrix, conversionOption))
			{
				return;
			}
			int current = 0;
			while (true)
			{
				int currentStart = current * verticesPerRow;
				int nextStart = (1 - current) * verticesPerRow;
				if (!reader.ToggleDevice(rows, nextStart, verticesPerRow, matrix, conversionOption))
				{
					break;
				}
				PageScope[] triangle = new PageScope[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentStart + j];
					triangle[1] = rows[nextStart + j - 1];
					triangle[2] = rows[currentStart + j - 1];
					DatabaseSite.FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextStart + j];
					DatabaseSite.FillTriangle(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		/// <summary>
		/// Flat-surface form of FillTriangle. It picks the array and the byte order from the
		/// surface type, then runs the same scanline interpolation and writes each pixel at byte
		/// (row * width + column) * 4.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, PageScope[] vertices)
		{
			double minY = vertices[0].currentUri;
			double maxY = vertices[0].currentUri;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].currentUri)
				{
					minY = vertices[i].currentUri;
				}
				if (maxY < vertices[i].currentUri)
				{
					maxY = vertices[i].currentUri;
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
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (null != intSurface)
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
				if (null != byteSurface)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			// Every pixel of the triangle gets the caller's alpha; its byte position depends on
			// the surface type chosen above.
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
					PageScope start = vertices[edge];
					PageScope end = vertices[(edge + 1) % 3];
					if (DatabaseSite.IntersectScanline(row, start.activeVersion, start.currentUri, end.activeVersion, end.currentUri, ref edgeX[count]))
					{
						edgeRed[count] = start.valuesLength + (end.valuesLength - start.valuesLength) * (row - start.currentUri) / (end.currentUri - start.currentUri);
						edgeGreen[count] = start.rootLine + (end.rootLine - start.rootLine) * (row - start.currentUri) / (end.currentUri - start.currentUri);
						edgeBlue[count] = start.addressDisposed + (end.addressDisposed - start.addressDisposed) * (row - start.currentUri) / (end.currentUri - start.currentUri);
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int first;
					int second;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						first = 0;
						second = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						first = 1;
						second = 0;
					}
					int spanStart = left;
					int spanEnd = right;
					if (spanStart < 0)
					{
						spanStart = 0;
					}
					if (spanEnd > width)
					{
						spanEnd = width;
					}
					double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
					double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
					double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
					double red = edgeRed[first] + (spanStart - left) * redStep;
					double green = edgeGreen[first] + (spanStart - left) * greenStep;
					double blue = edgeBlue[first] + (spanStart - left) * blueStep;
					for (int column = spanStart; column < spanEnd; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						// Four bytes per pixel in either array type, so this offset reaches the
						// pixel whether the bitmap is int[] or byte[].
						Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}
	}
}
