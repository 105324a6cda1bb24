/*
 * Paints PDF-style shadings into a pixel bitmap, one family of methods per shading kind:
 * function-driven fills (OpenXmlFile), axial fills (UpdateReference), radial fills (QuoteForm),
 * free triangle meshes (CleanAspect) and row lattices (FreeAssistant). Each kind has three
 * overloads: one for int rows, one for byte rows, and one for a flat surface whose pixel layout is
 * picked at run time. The fills map each device pixel back into shading space through an inverted
 * transform, and the axial and radial fills first build a 256-entry color table over the Domain.
 * The mesh methods read vertices through ConnectionSerializer and hand each triangle to
 * ExtractDisk, a scanline filler that uses LoadTextFile for edge crossings.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class CommandLayout
    {
		/// <summary>
		/// Size of the precomputed color tables in the axial and radial fills. Table slot i is
		/// sampled at Domain start plus i/256 of the Domain span, and pixel positions are scaled by
		/// 255, so t = 1 lands on the last slot, 255.
		/// </summary>
		internal const int dataAvailable = 256;

		public CommandLayout()
		{
		}

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's own coordinate
		/// space. It inverts the device transform and also inverts the shading's own Matrix entry,
		/// then multiplies the two together. The result is always a new object; callers never get
		/// null from it.
		/// </summary>
		private static PdfMatrix InsertForm(GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix matrix = new PdfMatrix();

			// The Matrix entry is optional. When it is absent or not an array, the
			// default-constructed matrix is used instead.
			PdfCosArray cosArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (cosArray != null)
			{
				matrix = new PdfMatrix(cosArray.GetElementAsNumber(0), cosArray.GetElementAsNumber(1), cosArray.GetElementAsNumber(2), cosArray.GetElementAsNumber(3), cosArray.GetElementAsNumber(4), cosArray.GetElementAsNumber(5));
			}

			// Copies are made before inverting, so the caller's transform and the parsed matrix
			// are left unchanged.
			PdfMatrix inverseMatrix = new PdfMatrix(transform);

			inverseMatrix.Invert();

			PdfMatrix invMatrix = new PdfMatrix(matrix);

			invMatrix.Invert();

			inverseMatrix.Multiply(invMatrix, true);

			return inverseMatrix;
		}

		/// <summary>
		/// Finds where a scanline crosses one triangle edge, writing the x into intersectionX and
		/// returning true on a hit. The edge's y span is treated as half-open, [lower y, upper y),
		/// so a vertex shared by two edges is counted once per scanline. For example, edge
		/// (0,0)-(10,10) with scanY 5 gives x 5, while scanY 10 returns false because the upper end
		/// is excluded.
		/// </summary>
		private static bool LoadTextFile(int scanY, double x1, double y1, double x2, double y2, ref double intersectionX)
		{
			// A horizontal edge never crosses a scanline on its own, and rejecting it here also
			// keeps the division below from dividing by zero.
			if (y1 == y2)
			{
				return false;
			}

			// Both branches apply the same half-open test, whichever endpoint is lower.
			if (y1 < y2)
			{
				if (scanY < y1 || scanY >= y2)
				{
					return false;
				}
			}
			else if (scanY < y2 || scanY >= y1)
			{
				return false;
			}

			// Linear interpolation along the edge. For an edge from (2,0) to (6,8) at scanY 4, x =
			// 2 + 4 * 4 / 8 = 4.
			intersectionX = x1 + (x2 - x1) * (scanY - y1) / (y2 - y1);
			return true;
		}

		/// <summary>
		/// Function-driven fill for int rows. Each pixel is mapped into the two-dimensional shading
		/// domain, the shading computes a color there, and the color is packed as alpha, red,
		/// green, blue from the high byte down. Pixels outside the domain rectangle are left
		/// untouched.
		/// </summary>
		internal static void OpenXmlFile(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfMatrix inverseMatrix = InsertForm(shading, transform);

			if (inverseMatrix == null)
			{
				return;
			}

			// With no Domain entry, the unit square [0 1 0 1] is used. An array with fewer than
			// four numbers stops the fill with nothing drawn.
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArray.Length < 4)
			{
				return;
			}

			double dMin = domainArray.GetElementAsNumber(0);
			double dMax = domainArray.GetElementAsNumber(1);
			double eMin = domainArray.GetElementAsNumber(2);
			double eMax = domainArray.GetElementAsNumber(3);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double[] tArray = new double[2];
			double[] colorArray;

			byte[] rgbValue = new byte[4];
			// The last slot is preset to alpha. Only the byte overload copies it out; this
			// overload shifts alpha into the packed int directly.
			rgbValue[3] = (byte)alpha;

			int[][] bitmap = (int[][])renderingSurface.Bitmap;

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double d = x;
					double e = y;

					// d and e start as the pixel's device coordinates and come back as the
					// matching shading-space point.
					inverseMatrix.TransformPoint(ref d, ref e);

					// The bounds are inclusive, so a point exactly on the domain edge is still
					// painted.
					if (d < dMin || d > dMax || e < eMin || e > eMax)
					{
						continue;
					}

					tArray[0] = d;
					tArray[1] = e;

					colorArray = shading.CalculateColor(tArray);

					shading.ColorSpace.ConvertToRgb(colorArray, 0, rgbValue, 0, conversionMode);

					// For example, alpha 255 with color (10,20,30) packs to 0xFF0A141E. With alpha
					// 128 or more the packed value is negative as an int, but the bit pattern is
					// the same.
					bitmap[y][x] = (alpha << 24) + (rgbValue[0] << 16) + (rgbValue[1] << 8) + rgbValue[2];
				}
			}
		}

		/// <summary>
		/// Byte-row twin of the function-driven fill. Each pixel takes four bytes in red, green,
		/// blue, alpha order at offset x * 4 in its row.
		/// </summary>
		internal static void OpenXmlFile(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfMatrix inverseMatrix = InsertForm(shading, transform);

			if (inverseMatrix == null)
			{
				return;
			}

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArray.Length < 4)
			{
				return;
			}

			double dMin = domainArray.GetElementAsNumber(0);
			double dMax = domainArray.GetElementAsNumber(1);
			double eMin = domainArray.GetElementAsNumber(2);
			double eMax = domainArray.GetElementAsNumber(3);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double[] tArray = new double[2];
			double[] colorArray;

			byte[] rgbValue = new byte[4];
			rgbValue[3] = (byte)alpha;

			byte[][] bitmap = (byte[][])renderingSurface.Bitmap;

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double d = x;
					double e = y;

					inverseMatrix.TransformPoint(ref d, ref e);

					if (d < dMin || d > dMax || e < eMin || e > eMax)
					{
						continue;
					}

					tArray[0] = d;
					tArray[1] = e;

					colorArray = shading.CalculateColor(tArray);

					shading.ColorSpace.ConvertToRgb(colorArray, 0, rgbValue, 0, conversionMode);

					// Copies all four bytes of rgbValue, so the preset alpha in slot 3 is written
					// together with the color.
					Buffer.BlockCopy(rgbValue, 0, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial fill for int rows. Each pixel is projected onto the axis from (c0x,c0y) to
		/// (c1x,c1y), the projection is scaled to a table index, and the precomputed color is
		/// copied in. Positions before the start or past the end are painted only when the matching
		/// Extend flag is set.
		/// </summary>
		internal static void UpdateReference(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
        {
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// Axial coordinates need four numbers. Anything shorter, or a missing entry, draws
			// nothing.
			if (coordsArray == null || (coordsArray.Length < 4))
			{
				return;
			}

			double c0x = coordsArray.GetElementAsNumber(0);
			double c0y = coordsArray.GetElementAsNumber(1);
			double c1x = coordsArray.GetElementAsNumber(2);
			double c1y = coordsArray.GetElementAsNumber(3);

			double domainMin = 0;
			double domainMax = 1;

			// Domain defaults to 0..1. Only its first two numbers are read, and an array with
			// fewer than two keeps the default.
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					domainMin = domainArray.GetElementAsNumber(0);
					domainMax = domainArray.GetElementAsNumber(1);
				}
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			// v and w form the axis vector, and r is its squared length, which is used to
			// normalise the projection.
			double v = c1x - c0x;
			double w = c1y - c0y;

			double r = v * v + w * w;

			// Unlike the function fill, only the device transform is inverted here; the shading's
			// own Matrix entry is not consulted.
			PdfMatrix inverseMatrix = new PdfMatrix(transform);

			inverseMatrix.Invert();

			int[][] bitmap = (int[][])renderingSurface.Bitmap;

			// This byte order in each table entry is blue, green, red, alpha. Copied into an int
			// on a little-endian machine, it reads as 0xAARRGGBB, the same packing the function
			// fill uses.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;

			double[] tArray = new double[1];
			double[] colorArray;

			byte[] colors = new byte[CommandLayout.dataAvailable * 4];
			byte[] rgbValue = new byte[3];

			// The table is built once, so the shading function is called 256 times rather than
			// once per pixel. With Domain [0,1], entry 128 is sampled at t = 0.5.
			for (int i = 0; i < CommandLayout.dataAvailable; ++i)
			{
				tArray[0] = (domainMax - domainMin) * i / 256.0 + domainMin;

				colorArray = shading.CalculateColor(tArray);

				shading.ColorSpace.ConvertToRgb(colorArray, 0, rgbValue, 0, conversionMode);

				colors[4 * i + alphaIndex] = (byte)alpha;
				colors[4 * i + redIndex] = rgbValue[0];
				colors[4 * i + greenIndex] = rgbValue[1];
				colors[4 * i + blueIndex] = rgbValue[2];
			}

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double d = x;
					double e = y;

					inverseMatrix.TransformPoint(ref d, ref e);

					// The projection is divided by the squared axis length and scaled by 255. With
					// the axis (0,0)-(100,0) and the point (50,0), this is 50 * 100 / 10000 * 255
					// = 127.5, which truncates to index 127.
					int index = (int)(((d - c0x) * v + (e - c0y) * w) / r * 255.0);

					// A negative index lies before the start point. It is either skipped or
					// clamped to the first color, depending on Extend[0].
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					else if (index >= CommandLayout.dataAvailable)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					// The offsets are in bytes. For an int row, byte x * 4 is exactly element x,
					// so one table entry fills one pixel.
					Buffer.BlockCopy(colors, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row twin of the axial fill. Only the channel order in the color table differs.
		/// </summary>
		internal static void UpdateReference(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || (coordsArray.Length < 4))
			{
				return;
			}

			double c0x = coordsArray.GetElementAsNumber(0);
			double c0y = coordsArray.GetElementAsNumber(1);
			double c1x = coordsArray.GetElementAsNumber(2);
			double c1y = coordsArray.GetElementAsNumber(3);

			double domainMin = 0;
			double domainMax = 1;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					domainMin = domainArray.GetElementAsNumber(0);
					domainMax = domainArray.GetElementAsNumber(1);
				}
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double v = c1x - c0x;
			double w = c1y - c0y;

			double r = v * v + w * w;

			PdfMatrix inverseMatrix = new PdfMatrix(transform);

			inverseMatrix.Invert();

			// Byte rows hold pixels in red, green, blue, alpha order, so the table entries are
			// built in that order and can be copied in unchanged.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = (byte[][])renderingSurface.Bitmap;

			double[] tArray = new double[1];
			double[] colorArray;

			byte[] colors = new byte[CommandLayout.dataAvailable * 4];
			byte[] rgbValue = new byte[3];

			for (int i = 0; i < CommandLayout.dataAvailable; ++i)
			{
				tArray[0] = (domainMax - domainMin) * i / 256.0 + domainMin;

				colorArray = shading.CalculateColor(tArray);

				shading.ColorSpace.ConvertToRgb(colorArray, 0, rgbValue, 0, conversionMode);

				colors[4 * i + alphaIndex] = (byte)alpha;
				colors[4 * i + redIndex] = rgbValue[0];
				colors[4 * i + greenIndex] = rgbValue[1];
				colors[4 * i + blueIndex] = rgbValue[2];
			}

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double d = x;
					double e = y;

					inverseMatrix.TransformPoint(ref d, ref e);

					int index = (int)(((d - c0x) * v + (e - c0y) * w) / r * 255.0);

					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					else if (index >= CommandLayout.dataAvailable)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					Buffer.BlockCopy(colors, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial fill for int rows. For each pixel it solves for the parameter t of the circle
		/// that passes through the point. The circles move from center (c0x,c0y) with radius r0 to
		/// (c1x,c1y) with radius r1. It then chooses one root, applies the Extend rules and copies
		/// the table color for t.
		/// </summary>
		internal static void QuoteForm(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
        {
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// Radial coordinates need six numbers: the start center and radius, then the end
			// center and radius.
			if (coordsArray == null || (coordsArray.Length < 6))
			{
				return;
			}

			double c0x = coordsArray.GetElementAsNumber(0);
			double c0y = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double c1x = coordsArray.GetElementAsNumber(3);
			double c1y = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double domainMin = 0;
			double domainMax = 1;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					domainMin = domainArray.GetElementAsNumber(0);
					domainMax = domainArray.GetElementAsNumber(1);
				}
			}

			// Quadratic coefficient of |p - c(t)|² = r(t)², where c(t) and r(t) move linearly from
			// the start circle to the end circle. It depends only on the circles, so it is
			// computed once. It is zero when the center distance equals the radius difference.
			double a = (c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y) - (r0 - r1) * (r0 - r1);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(transform);

			inverseMatrix.Invert();

			// Set when the end circle lies wholly inside the start circle, meaning the center
			// distance is below r0 - r1. In that case the smaller root is preferred. The distance
			// is truncated to an integer before the comparison, so 2.9 is treated as 2.
			bool mirrored = false;

			if (r0 > r1)
			{
				int dr = (int)Math.Sqrt((c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y));

				if (dr < (r0 - r1))
				{
					mirrored = true;
				}
			}

			// Same blue, green, red, alpha table layout as the axial int fill, so each entry
			// becomes an ARGB int when copied.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;

			int[][] bitmap = (int[][])renderingSurface.Bitmap;

			double[] tArray = new double[1];
			double[] colorArray;

			byte[] colors = new byte[CommandLayout.dataAvailable * 4];
			byte[] rgbValue = new byte[3];

			for (int i = 0; i < CommandLayout.dataAvailable; ++i)
			{
				tArray[0] = (domainMax - domainMin) * i / 256.0 + domainMin;

				colorArray = shading.CalculateColor(tArray);

				shading.ColorSpace.ConvertToRgb(colorArray, 0, rgbValue, 0, conversionMode);

				colors[4 * i + alphaIndex] = (byte)alpha;
				colors[4 * i + redIndex] = rgbValue[0];
				colors[4 * i + greenIndex] = rgbValue[1];
				colors[4 * i + blueIndex] = rgbValue[2];
			}

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double d = x;
					double e = y;

					inverseMatrix.TransformPoint(ref d, ref e);

					// Linear coefficient of the quadratic for this pixel, built from the offset of
					// p from the start center.
					double b = -2 * ((d - c0x) * (c1x - c0x) + (e - c0y) * (c1y - c0y) + r0 * (r1 - r0));

					// Constant term: the squared distance from p to the start center, minus r0
					// squared.
					double c = (d - c0x) * (d - c0x) + (e - c0y) * (e - c0y) - r0 * r0;

					double t;
					int index;

					// When a is zero the equation is linear, b·t + c = 0, so only one t exists.
					if (a == 0)
					{
						t = -c / b;
					}
					else
					{
						// A negative discriminant means no circle in the family passes through
						// this pixel, so the pixel is left untouched.
						double determinant = b * b - 4 * a * c;

						if (determinant < 0)
						{
							continue;
						}

						double sroot = Math.Sqrt(determinant);

						double s0;
						double s1;

						// The branches are ordered so that s1 is always the larger root, whatever
						// the sign of a. For example, with both centers at (0,0), r0 = 0, r1 = 100
						// and p = (50,0): a = -10000, b = 0, c = 2500, and the roots are s1 = 0.5
						// and s0 = -0.5.
						if (a > 0)
						{
							s0 = (-b - sroot) / (2 * a);
							s1 = (-b + sroot) / (2 * a);
						}
						else
						{
							s1 = (-b - sroot) / (2 * a);
							s0 = (-b + sroot) / (2 * a);
						}

						// In the mirrored case the smaller root is used, unless it falls before
						// the start and Extend[0] is off; then the larger root is used.
						if (mirrored)
						{
							if (s0 < 0 && !shading.Extend[0])
							{
								t = s1;
							}
							else
							{
								t = s0;
							}
						}
						else
						{
							if (s1 > 1 && !shading.Extend[1])
							{
								t = s0;
							}
							else
							{
								t = s1;
							}
						}

						// A root whose interpolated radius is negative does not describe a real
						// circle, so the pixel is skipped. In the example, the radius is 0 + 0.5 *
						// 100 = 50, so the pixel is kept.
						if ((r0 + t * (r1 - r0)) < 0)
						{
							continue;
						}
					}

					// t is scaled by 255 and does not use the Domain, because the table already
					// spans it. For example, t = 0.5 gives index 127.
					index = (int)(t * 255.0);

					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}

					// This is a separate check rather than an else branch. It only matters when
					// neither clamp above has already brought the index into range.
					if (index >= CommandLayout.dataAvailable)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					Buffer.BlockCopy(colors, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row twin of the radial fill. Only the table channel order differs.
		/// </summary>
		internal static void QuoteForm(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || (coordsArray.Length < 6))
			{
				return;
			}

			double c0x = coordsArray.GetElementAsNumber(0);
			double c0y = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double c1x = coordsArray.GetElementAsNumber(3);
			double c1y = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double domainMin = 0;
			double domainMax = 1;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					domainMin = domainArray.GetElementAsNumber(0);
					domainMax = domainArray.GetElementAsNumber(1);
				}
			}

			double a = (c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y) - (r0 - r1) * (r0 - r1);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(transform);

			inverseMatrix.Invert();

			bool mirrored = false;

			if (r0 > r1)
			{
				int dr = (int)Math.Sqrt((c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y));

				if (dr < (r0 - r1))
				{
					mirrored = true;
				}
			}

			// Red, green, blue, alpha order, matching the byte row layout.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = (byte[][])renderingSurface.Bitmap;

			double[] tArray = new double[1];
			double[] colorArray;

			byte[] colors = new byte[CommandLayout.dataAvailable * 4];
			byte[] rgbValue = new byte[3];

			for (int i = 0; i < CommandLayout.dataAvailable; ++i)
			{
				tArray[0] = (domainMax - domainMin) * i / 256.0 + domainMin;

				colorArray = shading.CalculateColor(tArray);

				shading.ColorSpace.ConvertToRgb(colorArray, 0, rgbValue, 0, conversionMode);

				colors[4 * i + alphaIndex] = (byte)alpha;
				colors[4 * i + redIndex] = rgbValue[0];
				colors[4 * i + greenIndex] = rgbValue[1];
				colors[4 * i + blueIndex] = rgbValue[2];
			}

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double d = x;
					double e = y;

					inverseMatrix.TransformPoint(ref d, ref e);

					double b = -2 * ((d - c0x) * (c1x - c0x) + (e - c0y) * (c1y - c0y) + r0 * (r1 - r0));

					double c = (d - c0x) * (d - c0x) + (e - c0y) * (e - c0y) - r0 * r0;

					double t;
					int index;

					if (a == 0)
					{
						t = -c / b;
					}
					else
					{
						double determinant = b * b - 4 * a * c;

						if (determinant < 0)
						{
							continue;
						}

						double sroot = Math.Sqrt(determinant);

						double s0;
						double s1;

						if (a > 0)
						{
							s0 = (-b - sroot) / (2 * a);
							s1 = (-b + sroot) / (2 * a);
						}
						else
						{
							s1 = (-b - sroot) / (2 * a);
							s0 = (-b + sroot) / (2 * a);
						}

						if (mirrored)
						{
							if (s0 < 0 && !shading.Extend[0])
							{
								t = s1;
							}
							else
							{
								t = s0;
							}
						}
						else
						{
							if (s1 > 1 && !shading.Extend[1])
							{
								t = s0;
							}
							else
							{
								t = s1;
							}
						}

						if ((r0 + t * (r1 - r0)) < 0)
						{
							continue;
						}
					}

					index = (int)(t * 255.0);

					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}

					if (index >= CommandLayout.dataAvailable)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					// Writes the four table bytes at byte offset x * 4, which is pixel x of this
					// row.
					Buffer.BlockCopy(colors, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Free triangle mesh fill for int rows. Vertices are read one at a time, each with a flag.
		/// Flag 0 starts a new triangle and reads two more vertices. Flag 1 keeps the last two
		/// vertices, and any other flag keeps the first and the last. Every step draws the current
		/// triangle.
		/// </summary>
		internal static void CleanAspect(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
        {
			ConnectionSerializer info = new ConnectionSerializer();
			
			// If ClearMenuItem rejects the shading, nothing is drawn.
			if (!info.ClearMenuItem(shading))
			{
				return;
			}

			// Holds the three corners of the current triangle. References are shuffled between
			// steps, so the previous triangle's vertices are kept without copying them.
			AddinInfo[] vertexPool = new AddinInfo[] { new AddinInfo(), new AddinInfo(), new AddinInfo() };

			// Reading continues until PublishTreeNode reports true.
			while (!info.PublishTreeNode)
			{
				AddinInfo vertex = new AddinInfo();

				// A fresh object for each read. The pool's old entries are still needed when the
				// flag says the new vertex joins an earlier edge.
				int vertexId = info.RemoveQueue(vertex, transform, conversionMode);

				// Flag 0 starts a new triangle. The two following reads refill the pool's other
				// entries in place. This is possible because the previous triangle has already
				// been drawn, and ExtractDisk keeps no reference to those objects.
				if (vertexId == 0)
				{
					vertexPool[0] = vertex;

					for (int i = 1; i < 3; ++i)
					{
						info.RemoveQueue(vertexPool[i], transform, conversionMode);
					}
				}
				else
				{
					// With flag 1 the new triangle is (second, third, new).
					if (vertexId == 1)
					{
						vertexPool[0] = vertexPool[1];
					}

					// With any nonzero flag other than 1, the first corner stays, giving (first,
					// third, new).
					vertexPool[1] = vertexPool[2];
					vertexPool[2] = vertex;
				}

				// Draws the triangle once per vertex read, including right after a flag-0 restart.
				ExtractDisk(renderingSurface, alpha, vertexPool);
			}
		}

		/// <summary>
		/// Byte-row twin of the free mesh fill. It reads vertices the same way and differs only in
		/// the ExtractDisk overload it calls.
		/// </summary>
		internal static void CleanAspect(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
		{
			ConnectionSerializer info = new ConnectionSerializer();

			if (!info.ClearMenuItem(shading))
			{
				return;
			}

			AddinInfo[] vertexPool = new AddinInfo[] { new AddinInfo(), new AddinInfo(), new AddinInfo() };

			while (!info.PublishTreeNode)
			{
				AddinInfo vertex = new AddinInfo();

				int vertexId = info.RemoveQueue(vertex, transform, conversionMode);

				if (vertexId == 0)
				{
					vertexPool[0] = vertex;
					
					for (int i = 1; i < 3; ++i)
					{
						// The returned flag is not used. Only the vertex data filled into the pool
						// entry matters here.
						int value = info.RemoveQueue(vertexPool[i], transform, conversionMode);
					}
				}
				else
				{
					if (vertexId == 1)
					{
						vertexPool[0] = vertexPool[1];
					}

					vertexPool[1] = vertexPool[2];
					vertexPool[2] = vertex;
				}

				ExtractDisk(renderingSurface, alpha, vertexPool);
			}
		}

		/// <summary>
		/// Lattice mesh fill for int rows. Vertices arrive a row at a time, and each pair of
		/// adjacent rows is cut into two triangles per column gap. Only two rows are kept in one
		/// buffer, and the two halves swap roles every pass.
		/// </summary>
		internal static void FreeAssistant(GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
		{
			// VerticesPerRow defaults to 0 when absent, which fails the check below and draws
			// nothing.
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// At least two vertices are needed to form a column gap. The upper bound keeps
			// verticesPerRow * 2 from overflowing int.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			ConnectionSerializer info = new ConnectionSerializer();

			if (!info.ClearMenuItem(shading))
			{
				return;
			}

			// The first half holds one row and the second half holds the other. The halves
			// alternate between being the previous row and the row just read.
			AddinInfo[] vertices = new AddinInfo[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; ++i)
			{
				vertices[i] = new AddinInfo();
			}

			// The first row is read into the first half before any triangle can be formed. If that
			// read fails, nothing is drawn.
			if (!info.RegisterMethod(vertices, 0, verticesPerRow, transform, conversionMode))
			{
				return;
			}

			int rowIndex = 0;
			int nextRowIndex;
			int currentRowIndex;

			// The loop ends only when a row read fails. That read failure is the normal end of the
			// lattice.
			do
			{
				// With verticesPerRow 3, the first pass uses the previous row at 0..2 and reads
				// into 3..5. The second pass uses the previous row at 3..5 and overwrites 0..2
				// with the new row.
				nextRowIndex = rowIndex * verticesPerRow;
				currentRowIndex = (1 - rowIndex) * verticesPerRow;

				// A failed read ends the fill. Rows already drawn stay in the bitmap.
				if (!info.RegisterMethod(vertices, currentRowIndex, verticesPerRow, transform, conversionMode))
				{
					return;
				}

				AddinInfo[] triangleVertices = new AddinInfo[3];

				// Each gap between columns i-1 and i forms a quad, drawn as two triangles that
				// share the diagonal from the previous row's column i to the new row's column i-1.
				for (int i = 1; i < verticesPerRow; ++i)
				{
					// First triangle: previous row column i, new row column i-1, previous row
					// column i-1.
					triangleVertices[0] = vertices[nextRowIndex + i];
					triangleVertices[1] = vertices[currentRowIndex + i - 1];
					triangleVertices[2] = vertices[nextRowIndex + i - 1];

					ExtractDisk(renderingSurface, alpha, triangleVertices);

					// Only the third corner changes, giving the second triangle: previous row
					// column i, new row column i-1, new row column i.
					triangleVertices[2] = vertices[currentRowIndex + i];

					ExtractDisk(renderingSurface, alpha, triangleVertices);
				}

				// Swaps the halves so that the row just read becomes the previous row for the next
				// pass.
				rowIndex = 1 - rowIndex;
			}
			while (true);
		}

		/// <summary>
		/// Byte-row twin of the lattice fill. It reads and triangulates the same way and differs
		/// only in the ExtractDisk overload it calls.
		/// </summary>
		internal static void FreeAssistant(GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			ConnectionSerializer info = new ConnectionSerializer();

			if (!info.ClearMenuItem(shading))
			{
				return;
			}

			AddinInfo[] vertices = new AddinInfo[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; ++i)
			{
				vertices[i] = new AddinInfo();
			}

			if (!info.RegisterMethod(vertices, 0, verticesPerRow, transform, conversionMode))
			{
				return;
			}

			int rowIndex = 0;
			int nextRowIndex;
			int currentRowIndex;

			do
			{
				nextRowIndex = rowIndex * verticesPerRow;
				currentRowIndex = (1 - rowIndex) * verticesPerRow;

				if (!info.RegisterMethod(vertices, currentRowIndex, verticesPerRow, transform, conversionMode))
				{
					return;
				}

				AddinInfo[] triangleVertices = new AddinInfo[3];

				for (int i = 1; i < verticesPerRow; ++i)
				{
					triangleVertices[0] = vertices[nextRowIndex + i];
					triangleVertices[1] = vertices[currentRowIndex + i - 1];
					triangleVertices[2] = vertices[nextRowIndex + i - 1];

					ExtractDisk(renderingSurface, alpha, triangleVertices);

					triangleVertices[2] = vertices[currentRowIndex + i];

					ExtractDisk(renderingSurface, alpha, triangleVertices);
				}

				rowIndex = 1 - rowIndex;
			}
			while (true);
		}

		/// <summary>
		/// Fills one triangle on int rows with colors interpolated between its corners. Each
		/// scanline finds the two edge crossings with LoadTextFile, interpolates the color along
		/// each edge, and then steps the color across the span between them. wrapperEnabled is used
		/// as a corner's y and dataAvailable as its x. timerList, syncObjectCollection and
		/// variableCollection are the channels that end up in red, green and blue, scaled by 255.
		/// </summary>
		private static void ExtractDisk(PdfStripRenderingSurface<int> renderingSurface, int alpha, AddinInfo[] vertices)
		{
			// Gets the triangle's vertical extent from its three corners.
			double minY = vertices[0].wrapperEnabled;
			double maxY = vertices[0].wrapperEnabled;

			for (int i = 1; i < 3; ++i)
			{
				if (minY > vertices[i].wrapperEnabled)
				{
					minY = vertices[i].wrapperEnabled;
				}

				if (maxY < vertices[i].wrapperEnabled)
				{
					maxY = vertices[i].wrapperEnabled;
				}
			}

			// A triangle with no height covers no scanline, so it returns early.
			if (minY == maxY)
			{
				return;
			}

			// Widens the extent outward to whole rows, then clamps it to the surface. Rows that no
			// edge crosses are skipped later by the crossing count.
			int minYInt = (int)Math.Floor(minY);
			int maxYInt = (int)Math.Ceiling(maxY);

			if (minYInt < 0)
			{
				minYInt = 0;
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			byte[] rgbValue = new byte[4];

			double[] x = new double[3];
			double[] r = new double[3];
			double[] g = new double[3];
			double[] b = new double[3];

			// Blue, green, red, alpha byte order, so each four-byte copy forms an ARGB int.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;

			int[][] bitmap = (int[][])renderingSurface.Bitmap;

			rgbValue[alphaIndex] = (byte)alpha;

			// Clamped after the surface height is known, so the last row painted is height - 1.
			if (maxYInt >= height)
			{
				maxYInt = height - 1;
			}

			// y is the integer row itself. Edges are sampled exactly at that value.
			for (int y = minYInt; y <= maxYInt; ++y)
			{
				int index = 0;

				// Collects the crossings in edge order. index counts how many edges this scanline
				// hits.
				for (int i = 0; i < 3; ++i)
				{
					AddinInfo vertex1 = vertices[i];
					AddinInfo vertex2 = vertices[(i + 1) % 3];

					// For the corners (0,0), (10,0) and (0,10) at y = 5, the first edge is
					// horizontal and is skipped. The others cross at x = 5 and x = 0.
					if (!LoadTextFile(y, vertex1.dataAvailable, vertex1.wrapperEnabled, vertex2.dataAvailable, vertex2.wrapperEnabled, ref x[index]))
					{
						continue;
					}

					// Each channel is interpolated along the edge by the same fraction that gave
					// x.
					r[index] = vertex1.timerList + (vertex2.timerList - vertex1.timerList) * (y - vertex1.wrapperEnabled) / (vertex2.wrapperEnabled - vertex1.wrapperEnabled);
					g[index] = vertex1.syncObjectCollection + (vertex2.syncObjectCollection - vertex1.syncObjectCollection) * (y - vertex1.wrapperEnabled) / (vertex2.wrapperEnabled - vertex1.wrapperEnabled);
					b[index] = vertex1.variableCollection + (vertex2.variableCollection - vertex1.variableCollection) * (y - vertex1.wrapperEnabled) / (vertex2.wrapperEnabled - vertex1.wrapperEnabled);

					++index;
				}

				// Only a scanline with exactly two crossings forms a span. Thanks to the half-open
				// edge rule, a row through a corner still counts as one crossing per side.
				if (index != 2)
				{
					continue;
				}

				int minXInt;
				int maxXInt;

				int firstIndex;
				int secondIndex;

				// Orders the two crossings left to right and widens them outward to whole columns.
				// firstIndex picks the color of the left end.
				if (x[0] < x[1])
				{
					minXInt = (int)Math.Floor(x[0]);
					maxXInt = (int)Math.Ceiling(x[1]);

					firstIndex = 0;
					secondIndex = 1;
				}
				else
				{
					minXInt = (int)Math.Floor(x[1]);
					maxXInt = (int)Math.Ceiling(x[0]);

					firstIndex = 1;
					secondIndex = 0;
				}

				int xMinInt = minXInt;
				int xMaxInt = maxXInt;

				// Clips the span to the row. xMaxInt is exclusive, so it may equal width.
				if (xMinInt < 0)
				{
					xMinInt = 0;
				}

				if (xMaxInt > width)
				{
					xMaxInt = width;
				}

				// The per-column step is computed over the unclipped span, so clipping does not
				// change the gradient. When both ends round to the same column, the step is not a
				// finite number, but the loop below then runs zero times.
				double deltaR = (r[secondIndex] - r[firstIndex]) / (maxXInt - minXInt);
				double deltaG = (g[secondIndex] - g[firstIndex]) / (maxXInt - minXInt);
				double deltaB = (b[secondIndex] - b[firstIndex]) / (maxXInt - minXInt);

				// Moves the starting color forward by the number of columns clipped off on the
				// left.
				double rValue = r[firstIndex] + (xMinInt - minXInt) * deltaR;
				double gValue = g[firstIndex] + (xMinInt - minXInt) * deltaG;
				double bValue = b[firstIndex] + (xMinInt - minXInt) * deltaB;

				for (int xInt = xMinInt; xInt < xMaxInt; ++xInt)
				{
					// The step is added before writing, so the first written pixel already carries
					// one step of change.
					rValue += deltaR;
					gValue += deltaG;
					bValue += deltaB;

					// Channels are taken as fractions and scaled to 0..255 with rounding. For
					// example, 0.5 becomes 128.
					rgbValue[redIndex] = (byte)(rValue * 255 + 0.5);
					rgbValue[greenIndex] = (byte)(gValue * 255 + 0.5);
					rgbValue[blueIndex] = (byte)(bValue * 255 + 0.5);

					// Byte offset xInt * 4 is int element xInt of this row.
					Buffer.BlockCopy(rgbValue, 0, bitmap[y], xInt * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row twin of the triangle filler. It is the same scanline logic, writing red, green,
		/// blue, alpha at byte offset xInt * 4.
		/// </summary>
		private static void ExtractDisk(PdfStripRenderingSurface<byte> renderingSurface, int alpha, AddinInfo[] vertices)
		{
			double minY = vertices[0].wrapperEnabled;
			double maxY = vertices[0].wrapperEnabled;

			for (int i = 1; i < 3; ++i)
			{
				if (minY > vertices[i].wrapperEnabled)
				{
					minY = vertices[i].wrapperEnabled;
				}

				if (maxY < vertices[i].wrapperEnabled)
				{
					maxY = vertices[i].wrapperEnabled;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int minYInt = (int)Math.Floor(minY);
			int maxYInt = (int)Math.Ceiling(maxY);

			if (minYInt < 0)
			{
				minYInt = 0;
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			byte[] rgbValue = new byte[4];

			double[] x = new double[3];
			double[] r = new double[3];
			double[] g = new double[3];
			double[] b = new double[3];

			// Byte rows use red, green, blue, alpha order.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = (byte[][])renderingSurface.Bitmap;

			rgbValue[alphaIndex] = (byte)alpha;

			if (maxYInt >= height)
			{
				maxYInt = height - 1;
			}

			for (int y = minYInt; y <= maxYInt; ++y)
			{
				int index = 0;

				for (int i = 0; i < 3; ++i)
				{
					AddinInfo vertex1 = vertices[i];
					AddinInfo vertex2 = vertices[(i + 1) % 3];

					if (!LoadTextFile(y, vertex1.dataAvailable, vertex1.wrapperEnabled, vertex2.dataAvailable, vertex2.wrapperEnabled, ref x[index]))
					{
						continue;
					}

					r[index] = vertex1.timerList + (vertex2.timerList - vertex1.timerList) * (y - vertex1.wrapperEnabled) / (vertex2.wrapperEnabled - vertex1.wrapperEnabled);
					g[index] = vertex1.syncObjectCollection + (vertex2.syncObjectCollection - vertex1.syncObjectCollection) * (y - vertex1.wrapperEnabled) / (vertex2.wrapperEnabled - vertex1.wrapperEnabled);
					b[index] = vertex1.variableCollection + (vertex2.variableCollection - vertex1.variableCollection) * (y - vertex1.wrapperEnabled) / (vertex2.wrapperEnabled - vertex1.wrapperEnabled);

					++index;
				}

				if (index != 2)
				{
					continue;
				}

				int minXInt;
				int maxXInt;

				int firstIndex;
				int secondIndex;

				if (x[0] < x[1])
				{
					minXInt = (int)Math.Floor(x[0]);
					maxXInt = (int)Math.Ceiling(x[1]);

					firstIndex = 0;
					secondIndex = 1;
				}
				else
				{
					minXInt = (int)Math.Floor(x[1]);
					maxXInt = (int)Math.Ceiling(x[0]);

					firstIndex = 1;
					secondIndex = 0;
				}

				int xMinInt = minXInt;
				int xMaxInt = maxXInt;

				if (xMinInt < 0)
				{
					xMinInt = 0;
				}

				if (xMaxInt > width)
				{
					xMaxInt = width;
				}

				double deltaR = (r[secondIndex] - r[firstIndex]) / (maxXInt - minXInt);
				double deltaG = (g[secondIndex] - g[firstIndex]) / (maxXInt - minXInt);
				double deltaB = (b[secondIndex] - b[firstIndex]) / (maxXInt - minXInt);

				double rValue = r[firstIndex] + (xMinInt - minXInt) * deltaR;
				double gValue = g[firstIndex] + (xMinInt - minXInt) * deltaG;
				double bValue = b[firstIndex] + (xMinInt - minXInt) * deltaB;

				for (int xInt = xMinInt; xInt < xMaxInt; ++xInt)
				{
					rValue += deltaR;
					gValue += deltaG;
					bValue += deltaB;

					rgbValue[redIndex] = (byte)(rValue * 255 + 0.5);
					rgbValue[greenIndex] = (byte)(gValue * 255 + 0.5);
					rgbValue[blueIndex] = (byte)(bValue * 255 + 0.5);

					// Four bytes per pixel, so pixel xInt starts at byte xInt * 4 of row y.
					Buffer.BlockCopy(rgbValue, 0, bitmap[y], xInt * 4, 4);
				}
			}
		}

		/// <summary>
		/// Function-driven fill for a flat surface. The pixel at (x,y) is at element y * width + x.
		/// The concrete surface type decides whether pixels are packed ints or four separate bytes.
		/// For any other surface type, nothing is drawn.
		/// </summary>
		internal static void OpenXmlFile(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
        {
			PdfMatrix inverseMatrix = InsertForm(shading, transform);

			if (inverseMatrix == null)
			{
				return;
			}

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domainArray.Length < 4)
			{
				return;
			}

			double dMin = domainArray.GetElementAsNumber(0);
			double dMax = domainArray.GetElementAsNumber(1);
			double eMin = domainArray.GetElementAsNumber(2);
			double eMax = domainArray.GetElementAsNumber(3);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double[] tArray = new double[2];

			byte[] rgbValue = new byte[4];
			rgbValue[3] = (byte)alpha;

			double[] colorArray;

			// Checks the int surface first and returns after painting it, so the byte branch runs
			// only for other surface types.
			PdfIntRenderingSurface surface = renderingSurface as PdfIntRenderingSurface;

			if (surface != null)
			{
				int[] bitmap = surface.Bitmap;

				for (int y = 0; y < height; ++y)
				{
					for (int x = 0; x < width; ++x)
					{
						double d = x;
						double e = y;

						inverseMatrix.TransformPoint(ref d, ref e);

						if (d < dMin || d > dMax || e < eMin || e > eMax)
						{
							continue;
						}

						tArray[0] = d;
						tArray[1] = e;

						colorArray = shading.CalculateColor(tArray);

						shading.ColorSpace.ConvertToRgb(colorArray, 0, rgbValue, 0, conversionMode);

						// Same ARGB packing as the int-row overload, but addressed in one flat
						// array.
						bitmap[y * width + x] = (alpha << 24) + (rgbValue[0] << 16) + (rgbValue[1] << 8) + rgbValue[2];
					}
				}

				return;
			}

			// The byte surface stores four bytes per pixel, so pixel (x,y) starts at byte (y *
			// width + x) * 4.
			PdfByteRenderingSurface byteSurface = renderingSurface as PdfByteRenderingSurface;

			if (byteSurface != null)
			{
				byte[] bitmap = byteSurface.Bitmap;

				for (int y = 0; y < height; ++y)
				{
					for (int x = 0; x < width; ++x)
					{
						double d = x;
						double e = y;

						inverseMatrix.TransformPoint(ref d, ref e);

						if (d < dMin || d > dMax || e < eMin || e > eMax)
						{
							continue;
						}

						tArray[0] = d;
						tArray[1] = e;

						colorArray = shading.CalculateColor(tArray);

						shading.ColorSpace.ConvertToRgb(colorArray, 0, rgbValue, 0, conversionMode);

						// Copies the preset alpha along with the color, in red, green, blue, alpha
						// order.
						Buffer.BlockCopy(rgbValue, 0, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial fill for a flat surface. It is the same math and Extend handling as the row
		/// overloads. The table's channel positions come from the surface type, and a surface of
		/// neither known type is left unpainted.
		/// </summary>
		internal static void UpdateReference(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || (coordsArray.Length < 4))
			{
				return;
			}

			double c0x = coordsArray.GetElementAsNumber(0);
			double c0y = coordsArray.GetElementAsNumber(1);
			double c1x = coordsArray.GetElementAsNumber(2);
			double c1y = coordsArray.GetElementAsNumber(3);

			double domainMin = 0;
			double domainMax = 1;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					domainMin = domainArray.GetElementAsNumber(0);
					domainMax = domainArray.GetElementAsNumber(1);
				}
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double v = c1x - c0x;
			double w = c1y - c0y;

			double r = v * v + w * w;

			PdfMatrix inverseMatrix = new PdfMatrix(transform);

			inverseMatrix.Invert();

			// Holds the surface's flat array as a plain Array, because Buffer.BlockCopy accepts
			// either element type.
			Array surface = null;

			int offset = 0;
			int plane1 = 0;
			int plane2 = 0;
			int plane3 = 0;

			PdfIntRenderingSurface intSurface = renderingSurface as PdfIntRenderingSurface;

			// For an int surface, alpha goes to table byte 3 and red, green, blue to bytes 2, 1,
			// 0. This makes each copied entry an ARGB int on a little-endian machine.
			if (intSurface != null)
			{
				surface = intSurface.Bitmap;

				offset = 3;
				plane1 = 2;
				plane2 = 1;
				plane3 = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = renderingSurface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					plane1 = 0;
					plane2 = 1;
					plane3 = 2;
					offset = 3;

					surface = byteSurface.Bitmap;
				}
			}

			// surface stays null only for an unknown surface type, in which case neither the table
			// nor any pixel is produced.
			if (surface != null)
			{
				double[] tArray = new double[1];
				double[] colorArray;

				byte[] colors = new byte[256 * 4];
				byte[] rgbValue = new byte[3];

				for (int i = 0; i < 256; ++i)
				{
					tArray[0] = (domainMax - domainMin) * i / 256.0 + domainMin;

					colorArray = shading.CalculateColor(tArray);

					shading.ColorSpace.ConvertToRgb(colorArray, 0, rgbValue, 0, conversionMode);

					colors[4 * i + offset] = (byte)alpha;
					colors[4 * i + plane1] = rgbValue[0];
					colors[4 * i + plane2] = rgbValue[1];
					colors[4 * i + plane3] = rgbValue[2];
				}

				for (int y = 0; y < height; ++y)
				{
					for (int x = 0; x < width; ++x)
					{
						double d = x;
						double e = y;

						inverseMatrix.TransformPoint(ref d, ref e);

						int index = (int)(((d - c0x) * v + (e - c0y) * w) / r * 255.0);

						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							index = 0;
						}
						else if (index >= 256)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

						// The destination offset is in bytes: (y * width + x) * 4 is one int
						// element or four bytes, depending on the surface.
						Buffer.BlockCopy(colors, index * 4, surface, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial fill for a flat surface. The quadratic, root choice, negative radius check and
		/// Extend clamping are the same as in the row overloads. Channel positions are chosen from
		/// the surface type.
		/// </summary>
		internal static void QuoteForm(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
        {
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coordsArray == null || (coordsArray.Length < 6))
			{
				return;
			}

			double c0x = coordsArray.GetElementAsNumber(0);
			double c0y = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double c1x = coordsArray.GetElementAsNumber(3);
			double c1y = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double domainMin = 0;
			double domainMax = 1;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					domainMin = domainArray.GetElementAsNumber(0);
					domainMax = domainArray.GetElementAsNumber(1);
				}
			}

			double a = (c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y) - (r0 - r1) * (r0 - r1);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(transform);

			inverseMatrix.Invert();

			bool mirrored = false;

			if (r0 > r1)
			{
				int dr = (int)Math.Sqrt((c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y));

				if (dr < (r0 - r1))
				{
					mirrored = true;
				}
			}

			// The channel indices start at 0 and are set only for a known surface type. Otherwise
			// surface stays null and the body below is skipped.
			Array surface = null;

			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			PdfIntRenderingSurface intSurface = renderingSurface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				surface = intSurface.Bitmap;

				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = renderingSurface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;

					surface = byteSurface.Bitmap;
				}
			}

			// Everything from the table build onward runs only for a known surface type.
			if (surface != null)
			{
				double[] tArray = new double[1];
				double[] colorArray;

				byte[] colors = new byte[256 * 4];
				byte[] rgbValue = new byte[3];

				for (int i = 0; i < 256; ++i)
				{
					tArray[0] = (domainMax - domainMin) * i / 256.0 + domainMin;

					colorArray = shading.CalculateColor(tArray);

					shading.ColorSpace.ConvertToRgb(colorArray, 0, rgbValue, 0, conversionMode);

					colors[4 * i + alphaIndex] = (byte)alpha;
					colors[4 * i + redIndex] = rgbValue[0];
					colors[4 * i + greenIndex] = rgbValue[1];
					colors[4 * i + blueIndex] = rgbValue[2];
				}

				for (int y = 0; y < height; ++y)
				{
					for (int x = 0; x < width; ++x)
					{
						double d = x;
						double e = y;

						inverseMatrix.TransformPoint(ref d, ref e);

						double b = -2 * ((d - c0x) * (c1x - c0x) + (e - c0y) * (c1y - c0y) + r0 * (r1 - r0));

						double c = (d - c0x) * (d - c0x) + (e - c0y) * (e - c0y) - r0 * r0;

						double t;
						int index;

						if (a == 0)
						{
							t = -c / b;
						}
						else
						{
							double determinant = b * b - 4 * a * c;

							if (determinant < 0)
							{
								continue;
							}

							double sroot = Math.Sqrt(determinant);

							double s0;
							double s1;

							if (a > 0)
							{
								s0 = (-b - sroot) / (2 * a);
								s1 = (-b + sroot) / (2 * a);
							}
							else
							{
								s1 = (-b - sroot) / (2 * a);
								s0 = (-b + sroot) / (2 * a);
							}

							if (mirrored)
							{
								if (s0 < 0 && !shading.Extend[0])
								{
									t = s1;
								}
								else
								{
									t = s0;
								}
							}
							else
							{
								if (s1 > 1 && !shading.Extend[1])
								{
									t = s0;
								}
								else
								{
									t = s1;
								}
							}

							if ((r0 + t * (r1 - r0)) < 0)
							{
								continue;
							}
						}

						index = (int)(t * 255.0);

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

						// Writes one table entry at flat byte offset (y * width + x) * 4.
						Buffer.BlockCopy(colors, index * 4, surface, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free triangle mesh fill for a flat surface. It uses the same flag-driven vertex reuse as
		/// the row overloads and draws each triangle through the flat-surface ExtractDisk.
		/// </summary>
		internal static void CleanAspect(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
		{
			ConnectionSerializer info = new ConnectionSerializer();

			if (!info.ClearMenuItem(shading))
			{
				return;
			}

			AddinInfo[] vertexPool = new AddinInfo[] { new AddinInfo(), new AddinInfo(), new AddinInfo() };

			while (!info.PublishTreeNode)
			{
				AddinInfo vertex = new AddinInfo();

				int vertexId = info.RemoveQueue(vertex, transform, conversionMode);

				if (vertexId == 0)
				{
					vertexPool[0] = vertex;

					for (int i = 1; i < 3; ++i)
					{
						int value = info.RemoveQueue(vertexPool[i], transform, conversionMode);
					}
				}
				else
				{
					if (vertexId == 1)
					{
						vertexPool[0] = vertexPool[1];
					}

					vertexPool[1] = vertexPool[2];
					vertexPool[2] = vertex;
				}

				ExtractDisk(renderingSurface, alpha, vertexPool);
			}
		}

		/// <summary>
		/// Lattice mesh fill for a flat surface. It uses the same two-row ping-pong buffer and two
		/// triangles per column gap, and it ends when a row read fails.
		/// </summary>
		internal static void FreeAssistant(GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix transform, int alpha, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			ConnectionSerializer info = new ConnectionSerializer();

			if (!info.ClearMenuItem(shading))
			{
				return;
			}

			AddinInfo[] vertices = new AddinInfo[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; ++i)
			{
				vertices[i] = new AddinInfo();
			}

			if (!info.RegisterMethod(vertices, 0, verticesPerRow, transform, conversionMode))
			{
				return;
			}

			int rowIndex = 0;
			int nextRowIndex;
			int currentRowIndex;

			do
			{
				nextRowIndex = rowIndex * verticesPerRow;
				currentRowIndex = (1 - rowIndex) * verticesPerRow;

				if (!info.RegisterMethod(vertices, currentRowIndex, verticesPerRow, transform, conversionMode))
				{
					return;
				}

				AddinInfo[] triangleVertices = new AddinInfo[3];

				for (int i = 1; i < verticesPerRow; ++i)
				{
					triangleVertices[0] = vertices[nextRowIndex + i];
					triangleVertices[1] = vertices[currentRowIndex + i - 1];
					triangleVertices[2] = vertices[nextRowIndex + i - 1];

					ExtractDisk(renderingSurface, alpha, triangleVertices);

					triangleVertices[2] = vertices[currentRowIndex + i];

					ExtractDisk(renderingSurface, alpha, triangleVertices);
				}

				rowIndex = 1 - rowIndex;
			}
			while (true);
		}

		/// <summary>
		/// Triangle filler for a flat surface. It uses the same scanline crossing, per-edge color
		/// interpolation and span stepping as the row overloads. Channel positions and the target
		/// array come from the concrete surface type.
		/// </summary>
		private static void ExtractDisk(PdfRenderingSurface renderingSurface, int alpha, AddinInfo[] vertices)
		{
			double minY = vertices[0].wrapperEnabled;
			double maxY = vertices[0].wrapperEnabled;

			for (int i = 1; i < 3; ++i)
			{
				if (minY > vertices[i].wrapperEnabled)
				{
					minY = vertices[i].wrapperEnabled;
				}

				if (maxY < vertices[i].wrapperEnabled)
				{
					maxY = vertices[i].wrapperEnabled;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int minYInt = (int)Math.Floor(minY);
			int maxYInt = (int)Math.Ceiling(maxY);

			if (minYInt < 0)
			{
				minYInt = 0;
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			byte[] rgbValue = new byte[4];

			double[] x = new double[3];
			double[] r = new double[3];
			double[] g = new double[3];
			double[] b = new double[3];

			// Chosen below from the surface type: blue, green, red, alpha for int surfaces, and
			// red, green, blue, alpha for byte surfaces.
			Array surface = null;

			int blueIndex = 0;
			int greenIndex = 0;
			int redIndex =  0;
			int alphaIndex =  0;

			PdfIntRenderingSurface intSurface = renderingSurface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				surface = intSurface.Bitmap;

				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = renderingSurface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;

					surface = byteSurface.Bitmap;
				}
			}

			// Set after the channel layout is known, so alpha lands in the slot chosen for this
			// surface.
			rgbValue[alphaIndex] = (byte)alpha;

			if (maxYInt >= height)
			{
				maxYInt = height - 1;
			}

			for (int y = minYInt; y <= maxYInt; ++y)
			{
				int index = 0;

				for (int i = 0; i < 3; ++i)
				{
					AddinInfo vertex1 = vertices[i];
					AddinInfo vertex2 = vertices[(i + 1) % 3];

					if (!LoadTextFile(y, vertex1.dataAvailable, vertex1.wrapperEnabled, vertex2.dataAvailable, vertex2.wrapperEnabled, ref x[index]))
					{
						continue;
					}

					r[index] = vertex1.timerList + (vertex2.timerList - vertex1.timerList) * (y - vertex1.wrapperEnabled) / (vertex2.wrapperEnabled - vertex1.wrapperEnabled);
					g[index] = vertex1.syncObjectCollection + (vertex2.syncObjectCollection - vertex1.syncObjectCollection) * (y - vertex1.wrapperEnabled) / (vertex2.wrapperEnabled - vertex1.wrapperEnabled);
					b[index] = vertex1.variableCollection + (vertex2.variableCollection - vertex1.variableCollection) * (y - vertex1.wrapperEnabled) / (vertex2.wrapperEnabled - vertex1.wrapperEnabled);

					++index;
				}

				if (index != 2)
				{
					continue;
				}

				int minXInt;
				int maxXInt;

				int firstIndex;
				int secondIndex;

				if (x[0] < x[1])
				{
					minXInt = (int)Math.Floor(x[0]);
					maxXInt = (int)Math.Ceiling(x[1]);

					firstIndex = 0;
					secondIndex = 1;
				}
				else
				{
					minXInt = (int)Math.Floor(x[1]);
					maxXInt = (int)Math.Ceiling(x[0]);

					firstIndex = 1;
					secondIndex = 0;
				}

				int xMinInt = minXInt;
				int xMaxInt = maxXInt;

				if (xMinInt < 0)
				{
					xMinInt = 0;
				}

				if (xMaxInt > width)
				{
					xMaxInt = width;
				}

				double deltaR = (r[secondIndex] - r[firstIndex]) / (maxXInt - minXInt);
				double deltaG = (g[secondIndex] - g[firstIndex]) / (maxXInt - minXInt);
				double deltaB = (b[secondIndex] - b[firstIndex]) / (maxXInt - minXInt);

				double rValue = r[firstIndex] + (xMinInt - minXInt) * deltaR;
				double gValue = g[firstIndex] + (xMinInt - minXInt) * deltaG;
				double bValue = b[firstIndex] + (xMinInt - minXInt) * deltaB;

				for (int xInt = xMinInt; xInt < xMaxInt; ++xInt)
				{
					rValue += deltaR;
					gValue += deltaG;
					bValue += deltaB;

					rgbValue[redIndex] = (byte)(rValue * 255 + 0.5);
					rgbValue[greenIndex] = (byte)(gValue * 255 + 0.5);
					rgbValue[blueIndex] = (byte)(bValue * 255 + 0.5);

					// Flat byte offset (y * width + xInt) * 4 addresses pixel xInt of row y in
					// either surface type.
					Buffer.BlockCopy(rgbValue, 0, surface, (y * width + xInt) * 4, 4);
				}
			}
		}
	}
}
