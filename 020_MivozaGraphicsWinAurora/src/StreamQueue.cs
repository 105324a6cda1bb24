/*
 * Turns shading dictionaries into pixels. Function-based shadings evaluate the shading's colour
 * function at each pixel. Axial and radial shadings look each pixel up in a 256-entry colour
 * table. Triangle and lattice meshes are cut into triangles, and a scanline filler shades each one
 * with colours interpolated from its corners. Each drawing routine has three overloads, for strip
 * surfaces with int rows, strip surfaces with byte rows, and flat int or byte surfaces; the bodies
 * differ mainly in pixel addressing and channel order. Every routine maps device pixels back into
 * shading space through an inverted matrix, and mesh routines read vertices from a DomainContext
 * that must first accept the shading in TestToolbar.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class StreamQueue
	{
		/// <summary>
		/// Size of every colour table: entries 0 to 255, four bytes each, 1024 bytes in all. An
		/// axial or radial index must stay below this value before Extend[1] is consulted, and it
		/// is also the largest starting capacity ReadVertices allocates.
		/// </summary>
		internal const int userDataCollection = 256;

		/// <summary>
		/// Holds no state: every drawing member is static, so calls share nothing and need no
		/// particular order.
		/// </summary>
		public StreamQueue()
		{
		}

		/// <summary>
		/// Builds the matrix that takes a device pixel back into shading space. When the shading
		/// has a Matrix entry, it is read as six numbers; otherwise the default-constructed matrix
		/// is used. The given matrix and the shading matrix are each inverted on a fresh PdfMatrix
		/// built from them, and the two inverses are then combined through Multiply.
		/// </summary>
		private static PdfMatrix UpdateGroup(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			// Only an array value counts; a Matrix entry of any other type is dropped by the
			// as-cast, and the default matrix stays in place.
			PdfCosArray matrixArray = shading.CosShading[
				MivaFen.Core.PdfNames.Matrix]
				as PdfCosArray;

			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(
					matrixArray.GetElementAsNumber(0), 
					matrixArray.GetElementAsNumber(1), 
					matrixArray.GetElementAsNumber(2), 
					matrixArray.GetElementAsNumber(3), 
					matrixArray.GetElementAsNumber(4), 
					matrixArray.GetElementAsNumber(5));
			}

			// The forward matrices take shading space to the device, so the pixel loops need the
			// inverse to follow each pixel the other way before testing it against Domain.
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
			shadingInverse.Invert();

			inverse.Multiply(shadingInverse, true);
			return inverse;
		}

		/// <summary>
		/// Finds where the horizontal line at row y crosses the edge from (startX, startY) to
		/// (endX, endY), writing the crossing into x. Horizontal edges return false, because their
		/// crossing is undefined and a zero divisor would follow. The y range includes the lower end
		/// and excludes the upper one, so a row through a triangle's middle vertex reports that
		/// vertex for only one of the two edges meeting there. Example: edge (0,0)-(10,10) at
		/// y = 4 gives x = 4.
		/// </summary>
		private static bool JoinSymbol(int y, double startX, double startY, double endX, double endY, ref double x)
		{
			if (startY == endY)
			{
				return false;
			}

			if (startY < endY)
			{
				if (y < startY || y >= endY)
				{
					return false;
				}
			}
			else if (y < endY || y >= startY)
			{
				return false;
			}

			// Linear interpolation along the edge. For edge (10,0)-(0,10) at y = 4 this gives 10 +
			// (-10 * 4) / 10 = 6.
			x = startX + ((endX - startX) * (y - startY)) / (endY - startY);
			return true;
		}

		/// <summary>
		/// Makes room for count mesh vertices and reads the first readCount of them; the rest are
		/// left for the caller to fill. The buffer starts at no more than 256 entries and doubles, so
		/// a huge vertex count in a damaged stream does not allocate everything up front. Example:
		/// count 1000 grows 256, 512, 1000. Returns null when count exceeds int.MaxValue or when
		/// any read fails.
		/// </summary>
		private static OptionsInvoker[] ReadVertices(DomainContext reader, long count, long readCount, PdfMatrix matrix, int conversionMode)
		{
			// The element count must fit an int array index; a larger value ends the read with
			// null, which every caller treats as nothing to draw.
			if (count > int.MaxValue)
			{
				return null;
			}

			OptionsInvoker[] vertices = new OptionsInvoker[Math.Min(count, (long)StreamQueue.userDataCollection)];
			int read = 0;
			while (read < count)
			{
				if (read == vertices.Length)
				{
					Array.Resize(ref vertices, (int)Math.Min(count, (long)vertices.Length * 2));
				}
				// Every slot added by the resize gets its own object. OrderReference can then fill
				// slots in place, and slots past readCount are still non-null when the caller
				// fills them later.
				for (int i = read; i < vertices.Length; i++)
				{
					vertices[i] = new OptionsInvoker();
				}
				// Reads only the part of the newly added range that lies below readCount. Example:
				// count 1000, readCount 500. The first pass reads 256 vertices, and the second
				// reads min(500, 512) - 256 = 244. The third pass starts with read at 512, reads
				// nothing and only allocates up to 1000.
				if (read < readCount && !reader.OrderReference(vertices, read, (int)Math.Min(readCount, vertices.Length) - read, matrix, conversionMode))
				{
					return null;
				}
				// Every slot up to the current length now exists, read or not, so the next pass
				// either grows the buffer or ends the loop.
				read = vertices.Length;
			}
			return vertices;
		}

		/// <summary>
		/// Function-based shading on a packed-int strip surface. Each pixel is mapped into shading
		/// space and coloured only when it lies inside Domain [xmin xmax ymin ymax]. A missing
		/// Domain means [0 1 0 1]; with fewer than four Domain numbers nothing is drawn.
		/// </summary>
		internal static void CheckStub(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			// Device-to-shading mapping; see UpdateGroup for how the shading's Matrix entry is
			// folded in.
			PdfMatrix inverse = UpdateGroup(shading, matrix);
			if (inverse == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[
				MivaFen.Core.PdfNames.Domain]
				as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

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

			int[][] bitmap = surface.Bitmap;

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					// Each pixel is sampled at its integer corner, not its centre, so column 0,
					// row 0 maps the device point (0, 0).
					inverse.TransformPoint(ref x, ref y);

					// Because the test is written with negated comparisons, points on the Domain
					// boundary are kept: an x equal to minX or maxX is drawn.
					if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
					{
						point[0] = x;
						point[1] = y;
						// The two-element point array is reused for every pixel. CalculateColor
						// receives the shading-space coordinates, and its components are converted
						// to RGB bytes at the start of rgba.
						double[] color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
						// Packs alpha into the top byte, then red, green and blue. Example: alpha
						// 255 with rgb (10, 20, 30) gives the bit pattern 0xFF0A141E. Pixels
						// outside Domain keep whatever the surface already held.
						bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}

		/// <summary>
		/// Same sampling as the int overload, but each pixel is four bytes in a byte row, written
		/// in R, G, B, A order.
		/// </summary>
		internal static void CheckStub(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix inverse = UpdateGroup(shading, matrix);

			if (inverse == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[
				MivaFen.Core.PdfNames.Domain]
				as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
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
			// Alpha is placed in rgba once. Per pixel, ConvertToRgb writes the colour bytes from
			// offset 0, and the block copy carries all four bytes into the row.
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
						double[] color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
						// column * 4 is a byte offset: pixel 5 starts at byte 20 of the row.
						Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial shading on a packed-int strip surface. Each pixel is projected onto the axis that
		/// Coords gives from (x0, y0) to (x1, y1). The projection fraction picks one of 256
		/// precomputed colours, and points before the start or past the end are drawn only when the
		/// matching Extend flag is set. Coords with fewer than four numbers draw nothing, and a
		/// Domain with fewer than two numbers leaves the default [0 1].
		/// </summary>
		internal static void UnregisterDirectory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[
				MivaFen.Core.PdfNames.Coords]
				as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[
				MivaFen.Core.PdfNames.Domain]
				as PdfCosArray;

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
			// dx, dy and lengthSquared are fixed for the whole shading, so the per-pixel work is
			// one dot product and one division.
			double dx = endX - startX;
			double dy = endY - startY;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			var bitmap = surface.Bitmap;
			// The table stores each entry in blue, green, red, alpha byte order. Copied into an
			// int with BlockCopy on a little-endian machine, this puts alpha in the top byte and
			// blue in the lowest, the same layout CheckStub packs by shifting.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			// Builds the colour table once. Entry i is the shading colour at domainStart +
			// (domainEnd - domainStart) * i / 256. With Domain [0 1], entry 128 samples 0.5 and
			// entry 255 samples about 0.996, so the last entry stops one step short of domainEnd.
			for (int i = 0; i < StreamQueue.userDataCollection; i++)
			{
				input[0] = ((domainEnd - domainStart) * i) / 256 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
					// Scales the projection fraction to 0..255 and truncates toward zero. Example:
					// axis (0,0)-(100,0) and a pixel mapped to (50, 7) give (50 * 100 + 7 * 0) /
					// 10000 = 0.5, and 0.5 * 255 gives index 127. Because of the truncation,
					// fractions just below 0, down to -1/255, still give index 0 and are drawn
					// without consulting Extend[0].
					int index = (int)((((x - startX) * dx + (y - startY) * dy) / lengthSquared) * 255);

					// Before the start: skipped unless Extend[0] is set, otherwise clamped to the
					// first table entry.
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= StreamQueue.userDataCollection)
					{
						// Past the end, which begins at fraction 256/255: skipped unless Extend[1]
						// is set, otherwise clamped to the last entry.
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// Copies the four table bytes straight into the int row. Both offsets are in
					// bytes, so index * 4 and column * 4 each address one whole pixel.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading on a byte strip surface. It matches the int overload except that table
		/// entries are laid out R, G, B, A to match the byte row.
		/// </summary>
		internal static void UnregisterDirectory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[
				MivaFen.Core.PdfNames.Coords]
				as PdfCosArray;

			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;

			PdfCosArray domain = shading.CosShading[
				MivaFen.Core.PdfNames.Domain]
				as PdfCosArray;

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
			double dx = endX - startX;
			double dy = endY - startY;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			// R, G, B, A order, the same order the byte overload of CheckStub writes.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			var bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < StreamQueue.userDataCollection; i++)
			{
				input[0] = ((domainEnd - domainStart) * i) / 256 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
					// Same projection and truncation as the int overload; a skipped pixel keeps
					// whatever the surface already held.
					int index = (int)((((x - startX) * dx + (y - startY) * dy) / lengthSquared) * 255);

					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= StreamQueue.userDataCollection)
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
		/// Radial shading on a packed-int strip surface. Coords gives two circles, (x0, y0, r0) and
		/// (x1, y1, r1). For each pixel the code solves a quadratic for the t at which the circle
		/// interpolated between them passes through the pixel, then looks t up in a 256-entry
		/// colour table built as in UnregisterDirectory. Fewer than six Coords numbers draw
		/// nothing.
		/// </summary>
		internal static void TogglePage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[
				MivaFen.Core.PdfNames.Coords]
				as PdfCosArray;

			if (coords == null || coords.Length < 6)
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
			PdfCosArray domain = shading.CosShading[
				MivaFen.Core.PdfNames.Domain]
				as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			// quadA is the t-squared coefficient, |c0 - c1|^2 - (r0 - r1)^2. It does not depend on
			// the pixel, so it is computed once. It is zero when the centre distance equals the
			// radius difference, and the equation then becomes linear.
			double quadA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			// Set when the end circle lies within the start circle: r0 > r1 and the centre
			// distance, truncated to an int, is below r0 - r1. Example: circles (0,0,10) and
			// (3,0,2) give 3 < 8, so it is set.
			bool endInsideStart = false;
			if (startRadius > endRadius)
			{
				if ((int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
				{
					endInsideStart = true;
				}
			}

			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			var bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < StreamQueue.userDataCollection; i++)
			{
				input[0] = ((domainEnd - domainStart) * i) / 256 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
					// quadB and quadC complete quadA * t^2 + quadB * t + quadC = 0, which says
					// that the pixel lies on the circle interpolated at t between the two given
					// circles.
					double quadB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
					double quadC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
					double t;
					int index;

					// With no t-squared term, the single root is -quadC / quadB, and the
					// negative-radius test below is not applied to it.
					if (quadA == 0)
					{
						t = -quadC / quadB;
					}
					else
					{
						// Example: circles (0,0,0) and (0,0,10) with pixel (5,0) give quadA =
						// -100, quadB = 0 and quadC = 25. The discriminant is 10000 and its root
						// 100, so upperRoot = 0.5 and lowerRoot = -0.5. endInsideStart is false
						// and 0.5 <= 1, so t = 0.5 and the index is 127.
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						// A negative discriminant means no circle in the family passes through the
						// pixel, so the pixel is left unpainted.
						if (discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double lowerRoot;
						double upperRoot;

						// Dividing by a negative 2 * quadA flips the order of the two roots;
						// assigning them the other way round keeps lowerRoot <= upperRoot in both
						// branches.
						if (quadA > 0)
						{
							lowerRoot = (-quadB - root) / (2 * quadA);
							upperRoot = (-quadB + root) / (2 * quadA);
						}
						else
						{
							upperRoot = (-quadB - root) / (2 * quadA);
							lowerRoot = (-quadB + root) / (2 * quadA);
						}

						// When the end circle sits inside the start circle, the lower root wins if
						// it is non-negative or Extend[0] is set. Otherwise the upper root wins if
						// it is at most 1 or Extend[1] is set. In each case the other root is the
						// fallback.
						if (endInsideStart)
						{
							if (lowerRoot >= 0 || shading.Extend[0])
							{
								t = lowerRoot;
							}
							else
							{
								t = upperRoot;
							}
						}
						else if (upperRoot <= 1 || shading.Extend[1])
						{
							t = upperRoot;
						}
						else
						{
							t = lowerRoot;
						}

						// The chosen t must give a circle of non-negative radius, or the pixel is
						// skipped. Example: r0 = 5, r1 = 1 and t = 2 give 5 + 2 * (1 - 5) = -3.
						if (startRadius + t * (endRadius - startRadius) < 0)
						{
							continue;
						}
					}

					// t is already the fraction of the way from the first circle to the second, so
					// it scales to the table directly; t = 1 gives index 255.
					index = (int)(t * 255);
					// Extend handling matches UnregisterDirectory. A negative index needs
					// Extend[0] and clamps to 0; an index of 256 or more needs Extend[1] and
					// clamps to 255.
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}

					if (index >= StreamQueue.userDataCollection)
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
		/// Radial shading on a byte strip surface. Root solving and root choice match the int
		/// overload, and table entries are stored R, G, B, A.
		/// </summary>
		internal static void TogglePage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[
				MivaFen.Core.PdfNames.Coords]
				as PdfCosArray;

			if (coords == null || coords.Length < 6)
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

			PdfCosArray domain = shading.CosShading[
				MivaFen.Core.PdfNames.Domain]
				as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			double quadA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool endInsideStart = false;

			if (startRadius > endRadius)
			{
				if ((int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
				{
					endInsideStart = true;
				}
			}

			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			var bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < StreamQueue.userDataCollection; i++)
			{
				input[0] = ((domainEnd - domainStart) * i) / 256 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
					double quadB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
					double quadC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
					double t;
					int index;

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
						double root = Math.Sqrt(discriminant);
						double lowerRoot;
						double upperRoot;

						if (quadA > 0)
						{
							lowerRoot = (-quadB - root) / (2 * quadA);
							upperRoot = (-quadB + root) / (2 * quadA);
						}
						else
						{
							upperRoot = (-quadB - root) / (2 * quadA);
							lowerRoot = (-quadB + root) / (2 * quadA);
						}

						if (endInsideStart)
						{
							if (lowerRoot >= 0 || shading.Extend[0])
							{
								t = lowerRoot;
							}
							else
							{
								t = upperRoot;
							}
						}
						else if (upperRoot <= 1 || shading.Extend[1])
						{
							t = upperRoot;
						}
						else
						{
							t = lowerRoot;
						}

						if (startRadius + t * (endRadius - startRadius) < 0)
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
					if (index >= StreamQueue.userDataCollection)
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
		/// Free-form triangle mesh on a packed-int strip surface. Each reader call yields one
		/// vertex and its edge flag. Flag 0 starts a new triangle and reads two more vertices; any
		/// other flag keeps two corners of the previous triangle and adds the new vertex. Each
		/// triangle formed is drawn at once with ConnectGroup, and the loop runs until
		/// RebuildPackage becomes true.
		/// </summary>
		internal static void JoinSelection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			DomainContext reader = new DomainContext();
			// TestToolbar must accept the shading before any vertex is read; if it refuses,
			// nothing is drawn.
			if (!reader.TestToolbar(shading))
			{
				return;
			}

			OptionsInvoker[] triangle = new OptionsInvoker[] { new OptionsInvoker(), new OptionsInvoker(), new OptionsInvoker() };

			while (!reader.RebuildPackage)
			{
				// A new object per vertex matters: the slots are shifted by reference below, so
				// reading into a reused object would make two corners the same point.
				OptionsInvoker vertex = new OptionsInvoker();
				int edgeFlag = reader.AddFunction(vertex, matrix, conversionMode);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						// The two further corners are read into the objects already in slots 1 and
						// 2. No other slot refers to those objects, so overwriting them changes
						// only this triangle.
						reader.AddFunction(triangle[i], matrix, conversionMode);
					}
				}
				else
				{
					// Flag 1 keeps the edge between the previous second and third corners; any
					// other non-zero flag keeps the first and third corners. Example: previous
					// triangle (A, B, C) and new vertex D give (B, C, D) for flag 1 and (A, C, D)
					// for flag 2.
					if (edgeFlag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				// Each triangle is drawn as soon as it is formed and never stored, so memory use
				// does not grow with the size of the mesh.
				ConnectGroup(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Triangle mesh on a byte strip surface; vertex reading and edge-flag handling match the
		/// int overload.
		/// </summary>
		internal static void JoinSelection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			DomainContext reader = new DomainContext();

			if (!reader.TestToolbar(shading))
			{
				return;
			}

			OptionsInvoker[] triangle = new OptionsInvoker[] { new OptionsInvoker(), new OptionsInvoker(), new OptionsInvoker() };

			while (!reader.RebuildPackage)
			{
				OptionsInvoker vertex = new OptionsInvoker();
				int edgeFlag = reader.AddFunction(vertex, matrix, conversionMode);

				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.AddFunction(triangle[i], matrix, conversionMode);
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
				ConnectGroup(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice mesh on a packed-int strip surface. Vertices come in rows of VerticesPerRow, and
		/// two rows share one buffer. Each pair of adjacent rows is cut into two triangles per
		/// cell. After every row the buffer halves swap roles, so only two rows are held at a time,
		/// and drawing stops when a row can no longer be read.
		/// </summary>
		internal static void EditMethod(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			// A row needs at least two vertices to form a cell; a missing VerticesPerRow reads as
			// 0 and ends the method here.
			if (verticesPerRow < 2)
			{
				return;
			}

			DomainContext reader = new DomainContext();
			if (!reader.TestToolbar(shading))
			{
				return;
			}

			// Allocates room for two rows but reads only the first; the 2L keeps the product in
			// long arithmetic. The second half is filled inside the loop.
			OptionsInvoker[] vertices = ReadVertices(reader, verticesPerRow * 2L, verticesPerRow, matrix, conversionMode);
			if (vertices == null)
			{
				return;
			}

			int rowIndex = 0;
			while (true)
			{
				// rowIndex alternates between 0 and 1, so currentOffset and nextOffset swap
				// between 0 and verticesPerRow. Example: with verticesPerRow 3, the first row sits
				// at 0..2 and the second at 3..5. On the next pass the third row overwrites 0..2,
				// and 3..5 serves as the current row.
				int currentOffset = rowIndex * verticesPerRow;
				int nextOffset = (1 - rowIndex) * verticesPerRow;
				// A failed row read is the only way out of the loop.
				if (!reader.OrderReference(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
				{
					return;
				}

				OptionsInvoker[] triangle = new OptionsInvoker[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					// Cell j spans columns j - 1 and j of both rows. The first triangle is
					// (current j, next j - 1, current j - 1). The second reuses the first two
					// corners with next j, so the two triangles share the diagonal from current j
					// to next j - 1.
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					ConnectGroup(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + j];
					ConnectGroup(surface, alpha, triangle);
				}
				rowIndex = 1 - rowIndex;
			}
		}

		/// <summary>
		/// Lattice mesh on a byte strip surface; row buffering and cell splitting match the int
		/// overload.
		/// </summary>
		internal static void EditMethod(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}

			DomainContext reader = new DomainContext();
			if (!reader.TestToolbar(shading))
			{
				return;
			}

			OptionsInvoker[] vertices = ReadVertices(reader, verticesPerRow * 2L, verticesPerRow, matrix, conversionMode);
			if (vertices == null)
			{
				return;
			}

			int rowIndex = 0;
			while (true)
			{
				int currentOffset = rowIndex * verticesPerRow;
				int nextOffset = (1 - rowIndex) * verticesPerRow;
				if (!reader.OrderReference(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
				{
					return;
				}

				OptionsInvoker[] triangle = new OptionsInvoker[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					ConnectGroup(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + j];
					ConnectGroup(surface, alpha, triangle);
				}
				rowIndex = 1 - rowIndex;
			}
		}

		/// <summary>
		/// Fills one triangle on a packed-int strip surface, scanline by scanline, with colours
		/// interpolated from its corners. urlDisposed serves as a corner's y and userDataCollection
		/// as its x. valuesAvailable, captionSet and parentWrapper are red, green and blue on a
		/// 0-to-1 scale. JoinSymbol finds each row's edge crossings, and colours are interpolated
		/// down the edges, then across the span.
		/// </summary>
		private static void ConnectGroup(PdfStripRenderingSurface<int> surface, int alpha, OptionsInvoker[] triangle)
		{
			double minY = triangle[0].urlDisposed;
			double maxY = triangle[0].urlDisposed;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].urlDisposed)
				{
					minY = triangle[i].urlDisposed;
				}
				if (maxY < triangle[i].urlDisposed)
				{
					maxY = triangle[i].urlDisposed;
				}
			}

			// A triangle with all corners on one row has no height, so nothing is drawn.
			if (minY == maxY)
			{
				return;
			}

			// Rows run from floor(minY) to ceil(maxY), clamped to the surface, and the half-open
			// test in JoinSymbol decides which rows really cross the triangle. Example: corners
			// (0,0), (10,0), (0,10) give rows 0 to 10; rows 0 to 9 cross two edges each, and row
			// 10 crosses none.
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

			var bitmap = surface.Bitmap;
			pixel[3] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossings = 0;
				for (int k = 0; k < 3; k++)
				{
					OptionsInvoker start = triangle[k];
					OptionsInvoker end = triangle[(k + 1) % 3];
					// edgeX is indexed by crossings, so each hit lands in the next free slot; the
					// three-slot arrays leave room even if all three edges report a crossing.
					if (JoinSymbol(row, start.userDataCollection, start.urlDisposed, end.userDataCollection, end.urlDisposed, ref edgeX[crossings]))
					{
						// The colour at the crossing is interpolated along the edge by the same
						// fraction of its height that gives the x position. The divisor is
						// non-zero because JoinSymbol has already returned false for horizontal
						// edges.
						edgeRed[crossings] = start.valuesAvailable + ((end.valuesAvailable - start.valuesAvailable) * (row - start.urlDisposed)) / (end.urlDisposed - start.urlDisposed);
						edgeGreen[crossings] = start.captionSet + ((end.captionSet - start.captionSet) * (row - start.urlDisposed)) / (end.urlDisposed - start.urlDisposed);
						edgeBlue[crossings] = start.parentWrapper + ((end.parentWrapper - start.parentWrapper) * (row - start.urlDisposed)) / (end.urlDisposed - start.urlDisposed);
						crossings++;
					}
				}

				// Only rows with exactly two edge crossings are filled.
				if (crossings == 2)
				{
					int leftX;
					int rightX;
					int leftIndex;
					int rightIndex;
					// Orders the two crossings left to right and widens the span to whole pixels
					// by flooring the left end and ceiling the right end. Example: row 4 of the
					// triangle above has crossings at 6 and 0, giving leftX 0 and rightX 6, so
					// columns 0 to 5 are painted.
					if (edgeX[0] < edgeX[1])
					{
						leftX = (int)Math.Floor(edgeX[0]);
						rightX = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						leftX = (int)Math.Floor(edgeX[1]);
						rightX = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					int startX = leftX;
					int endX = rightX;
					if (startX < 0)
					{
						startX = 0;
					}
					if (endX > width)
					{
						endX = width;
					}
					// The per-column colour step is taken over the unclipped span width. The start
					// colour is advanced by startX - leftX steps, so clipping at the left edge
					// does not shift the gradient.
					double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (rightX - leftX);
					double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (rightX - leftX);
					double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (rightX - leftX);
					double red = edgeRed[leftIndex] + (startX - leftX) * stepRed;
					double green = edgeGreen[leftIndex] + (startX - leftX) * stepGreen;
					double blue = edgeBlue[leftIndex] + (startX - leftX) * stepBlue;

					for (int column = startX; column < endX; column++)
					{
						// Colours are stepped before each write, so column startX gets the left
						// colour plus one step.
						red += stepRed;
						green += stepGreen;
						blue += stepBlue;
						// Channels are scaled from 0..1 to bytes with rounding: 0.5 becomes
						// (byte)128.0 = 128. Bytes 2, 1 and 0 hold red, green and blue and byte 3
						// holds alpha, the same B, G, R, A layout the int-surface colour tables
						// use.
						pixel[2] = (byte)(red * 255 + 0.5);
						pixel[1] = (byte)(green * 255 + 0.5);
						pixel[0] = (byte)(blue * 255 + 0.5);
						// column * 4 is a byte offset into the int row, so it addresses exactly
						// one pixel.
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same scanline fill as the int overload, writing R, G, B, A bytes into byte rows.
		/// </summary>
		private static void ConnectGroup(PdfStripRenderingSurface<byte> surface, int alpha, OptionsInvoker[] triangle)
		{
			double minY = triangle[0].urlDisposed;
			double maxY = triangle[0].urlDisposed;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].urlDisposed)
				{
					minY = triangle[i].urlDisposed;
				}
				if (maxY < triangle[i].urlDisposed)
				{
					maxY = triangle[i].urlDisposed;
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
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			var bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossings = 0;
				for (int k = 0; k < 3; k++)
				{
					OptionsInvoker start = triangle[k];
					OptionsInvoker end = triangle[(k + 1) % 3];

					if (JoinSymbol(row, start.userDataCollection, start.urlDisposed, end.userDataCollection, end.urlDisposed, ref edgeX[crossings]))
					{
						edgeRed[crossings] = start.valuesAvailable + ((end.valuesAvailable - start.valuesAvailable) * (row - start.urlDisposed)) / (end.urlDisposed - start.urlDisposed);
						edgeGreen[crossings] = start.captionSet + ((end.captionSet - start.captionSet) * (row - start.urlDisposed)) / (end.urlDisposed - start.urlDisposed);
						edgeBlue[crossings] = start.parentWrapper + ((end.parentWrapper - start.parentWrapper) * (row - start.urlDisposed)) / (end.urlDisposed - start.urlDisposed);
						crossings++;
					}
				}

				if (crossings == 2)
				{
					int leftX;
					int rightX;
					int leftIndex;
					int rightIndex;
					if (edgeX[0] < edgeX[1])
					{
						leftX = (int)Math.Floor(edgeX[0]);
						rightX = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						leftX = (int)Math.Floor(edgeX[1]);
						rightX = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					int startX = leftX;
					int endX = rightX;
					if (startX < 0)
					{
						startX = 0;
					}
					if (endX > width)
					{
						endX = width;
					}

					double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (rightX - leftX);
					double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (rightX - leftX);
					double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (rightX - leftX);
					double red = edgeRed[leftIndex] + (startX - leftX) * stepRed;
					double green = edgeGreen[leftIndex] + (startX - leftX) * stepGreen;
					double blue = edgeBlue[leftIndex] + (startX - leftX) * stepBlue;

					for (int column = startX; column < endX; column++)
					{
						red += stepRed;
						green += stepGreen;
						blue += stepBlue;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading for a surface whose pixels lie in one flat array. The Domain and
		/// sampling rules match the strip overloads. The surface is tried first as an int surface,
		/// then as a byte surface, and a surface of neither kind is left untouched.
		/// </summary>
		internal static void CheckStub(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix inverse = UpdateGroup(shading, matrix);
			if (inverse == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[
				MivaFen.Core.PdfNames.Domain]
				as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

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
						inverse.TransformPoint(ref x, ref y);

						if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
						{
							point[0] = x;
							point[1] = y;
							double[] color = shading.CalculateColor(point);

							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
							// Flat addressing puts pixel (column, row) at row * width + column.
							// Example: with width 100, pixel (3, 2) is element 203.
							bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
				return;
			}

			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

			if (byteSurface != null)
			{
				var bitmap = byteSurface.Bitmap;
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
							double[] color = shading.CalculateColor(point);

							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
							// The byte offset is four times the pixel index, so element 203 starts
							// at byte 812.
							Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading on a flat int or byte surface. Channel order follows the surface kind, B,
		/// G, R, A for int and R, G, B, A for byte. A surface of neither kind is left unpainted,
		/// and the table and projection match the strip overloads.
		/// </summary>
		internal static void UnregisterDirectory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[
				MivaFen.Core.PdfNames.Coords]
				as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[
				MivaFen.Core.PdfNames.Domain] 
				as PdfCosArray;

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
			double dx = endX - startX;
			double dy = endY - startY;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			// Typed as Array so one BlockCopy call serves both int[] and byte[] buffers, with
			// offsets always counted in bytes.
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
				for (int i = 0; i < StreamQueue.userDataCollection; i++)
				{
					input[0] = ((domainEnd - domainStart) * i) / 256 + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
						int index = (int)((((x - startX) * dx + (y - startY) * dy) / lengthSquared) * 255);

						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else if (index >= StreamQueue.userDataCollection)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}

						// (row * width + column) * 4 is the pixel's byte offset in both buffer
						// types, because an int pixel is four bytes.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading on a flat int or byte surface. Root solving and Extend rules match the
		/// strip overloads, and only channel order and addressing differ.
		/// </summary>
		internal static void TogglePage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[
				MivaFen.Core.PdfNames.Coords]
				as PdfCosArray;

			if (coords == null || coords.Length < 6)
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
			PdfCosArray domain = shading.CosShading[
				MivaFen.Core.PdfNames.Domain]
				as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			double quadA = (startX - endX) * (startX - endX) + (startY - endY) * (startY - endY) - (startRadius - endRadius) * (startRadius - endRadius);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool endInsideStart = false;
			if (startRadius > endRadius)
			{
				if ((int)Math.Sqrt((startX - endX) * (startX - endX) + (startY - endY) * (startY - endY)) < startRadius - endRadius)
				{
					endInsideStart = true;
				}
			}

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
				for (int i = 0; i < StreamQueue.userDataCollection; i++)
				{
					input[0] = ((domainEnd - domainStart) * i) / 256 + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
						double quadB = -2 * ((x - startX) * (endX - startX) + (y - startY) * (endY - startY) + startRadius * (endRadius - startRadius));
						double quadC = (x - startX) * (x - startX) + (y - startY) * (y - startY) - startRadius * startRadius;
						double t;
						int index;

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

							double root = Math.Sqrt(discriminant);
							double lowerRoot;
							double upperRoot;

							if (quadA > 0)
							{
								lowerRoot = (-quadB - root) / (2 * quadA);
								upperRoot = (-quadB + root) / (2 * quadA);
							}
							else
							{
								upperRoot = (-quadB - root) / (2 * quadA);
								lowerRoot = (-quadB + root) / (2 * quadA);
							}

							if (endInsideStart)
							{
								if (lowerRoot >= 0 || shading.Extend[0])
								{
									t = lowerRoot;
								}
								else
								{
									t = upperRoot;
								}
							}
							else if (upperRoot <= 1 || shading.Extend[1])
							{
								t = upperRoot;
							}
							else
							{
								t = lowerRoot;
							}

							if (startRadius + t * (endRadius - startRadius) < 0)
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

						if (index >= StreamQueue.userDataCollection)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}

						Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Triangle mesh on a flat surface, read and split exactly as in the strip overloads.
		/// </summary>
		internal static void JoinSelection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			DomainContext reader = new DomainContext();

			if (!reader.TestToolbar(shading))
			{
				return;
			}

			OptionsInvoker[] triangle = new OptionsInvoker[] { new OptionsInvoker(), new OptionsInvoker(), new OptionsInvoker() };

			while (!reader.RebuildPackage)
			{
				OptionsInvoker vertex = new OptionsInvoker();
				int edgeFlag = reader.AddFunction(vertex, matrix, conversionMode);

				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.AddFunction(triangle[i], matrix, conversionMode);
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
				ConnectGroup(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice mesh on a flat surface, buffered two rows at a time as in the strip overloads.
		/// </summary>
		internal static void EditMethod(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}

			DomainContext reader = new DomainContext();
			if (!reader.TestToolbar(shading))
			{
				return;
			}

			OptionsInvoker[] vertices = ReadVertices(reader, verticesPerRow * 2L, verticesPerRow, matrix, conversionMode);
			if (vertices == null)
			{
				return;
			}

			int rowIndex = 0;
			while (true)
			{
				int currentOffset = rowIndex * verticesPerRow;
				int nextOffset = (1 - rowIndex) * verticesPerRow;
				if (!reader.OrderReference(vertices, nextOffset, verticesPerRow, matrix, conversionMode))
				{
					return;
				}

				OptionsInvoker[] triangle = new OptionsInvoker[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					ConnectGroup(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + j];
					ConnectGroup(surface, alpha, triangle);
				}
				rowIndex = 1 - rowIndex;
			}
		}

		/// <summary>
		/// Scanline fill for a flat int or byte surface. Channel order follows the surface kind as
		/// in UnregisterDirectory, and pixels are addressed by the byte offset (row * width +
		/// column) * 4.
		/// </summary>
		private static void ConnectGroup(PdfRenderingSurface surface, int alpha, OptionsInvoker[] triangle)
		{
			double minY = triangle[0].urlDisposed;
			double maxY = triangle[0].urlDisposed;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].urlDisposed)
				{
					minY = triangle[i].urlDisposed;
				}
				if (maxY < triangle[i].urlDisposed)
				{
					maxY = triangle[i].urlDisposed;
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

			// Alpha is placed once; only the three colour bytes change from column to column.
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}	

			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossings = 0;
				for (int k = 0; k < 3; k++)
				{
					OptionsInvoker start = triangle[k];
					OptionsInvoker end = triangle[(k + 1) % 3];

					if (JoinSymbol(row, start.userDataCollection, start.urlDisposed, end.userDataCollection, end.urlDisposed, ref edgeX[crossings]))
					{
						edgeRed[crossings] = start.valuesAvailable + ((end.valuesAvailable - start.valuesAvailable) * (row - start.urlDisposed)) / (end.urlDisposed - start.urlDisposed);
						edgeGreen[crossings] = start.captionSet + ((end.captionSet - start.captionSet) * (row - start.urlDisposed)) / (end.urlDisposed - start.urlDisposed);
						edgeBlue[crossings] = start.parentWrapper + ((end.parentWrapper - start.parentWrapper) * (row - start.urlDisposed)) / (end.urlDisposed - start.urlDisposed);
						crossings++;
					}
				}

				if (crossings == 2)
				{
					int leftX;
					int rightX;
					int leftIndex;
					int rightIndex;
					if (edgeX[0] < edgeX[1])
					{
						leftX = (int)Math.Floor(edgeX[0]);
						rightX = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						leftX = (int)Math.Floor(edgeX[1]);
						rightX = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					int startX = leftX;
					int endX = rightX;
					if (startX < 0)
					{
						startX = 0;
					}
					if (endX > width)
					{
						endX = width;
					}

					double stepRed = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (rightX - leftX);
					double stepGreen = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (rightX - leftX);
					double stepBlue = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (rightX - leftX);
					double red = edgeRed[leftIndex] + (startX - leftX) * stepRed;
					double green = edgeGreen[leftIndex] + (startX - leftX) * stepGreen;
					double blue = edgeBlue[leftIndex] + (startX - leftX) * stepBlue;

					for (int column = startX; column < endX; column++)
					{
						red += stepRed;
						green += stepGreen;
						blue += stepBlue;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}
	}
}
