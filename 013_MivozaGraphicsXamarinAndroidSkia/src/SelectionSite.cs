/*
 * Rasterizes PDF shadings straight into pixel buffers. Function-based shadings are sampled once
 * per pixel, axial and radial shadings index a precomputed 256-entry color table, and free-form
 * and lattice triangle meshes are broken into triangles and filled with interpolated color. Each
 * entry point has three overloads: strip surfaces whose rows are int arrays, strip surfaces whose
 * rows are byte arrays, and a flat PdfRenderingSurface that is drawn into only when it is a
 * PdfIntRenderingSurface or a PdfByteRenderingSurface. Every pixel (column, row) is mapped back
 * into shading space through an inverted matrix built from the caller's transform. The alpha
 * argument is written into every pixel that is drawn, and pixels the shading does not cover are
 * left as they were.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace Mivoza.Graphics.Xamarin.Android.Skia
{

	internal class SelectionSite
	{
		/// <summary>
		/// Number of entries in the axial and radial color tables. Each entry takes four bytes,
		/// which is why those tables are allocated as 1024 bytes. The clamps in those shadings use
		/// 255, one less than this count, as the last valid index.
		/// </summary>
		internal const int namesInitialized = 256;

		public SelectionSite()
		{
		}

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's own space. The
		/// device transform is inverted, and so is the shading dictionary's optional Matrix entry,
		/// which stays identity when it is absent or is not an array. The two inverses are then
		/// combined with Multiply. Both inversions are done on new matrices constructed from the
		/// inputs.
		/// </summary>
		private static PdfMatrix RegisterReference(GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				// The six Matrix numbers are read as affine coefficients in array order.
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix result = new PdfMatrix(transform);
			result.Invert();
			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			result.Multiply(inverseShadingMatrix, true);
			return result;
		}

		/// <summary>
		/// Intersects the horizontal line at y with the edge from (x0, y0) to (x1, y1), writes the
		/// crossing x through the ref parameter, and returns whether there is one. The y range is
		/// half-open: it includes the lower endpoint and excludes the upper one, so a vertex shared
		/// by two edges is not counted twice. Example: for the edge (0, 0) to (10, 20), y = 5 gives
		/// x = 0 + 10 * 5 / 20 = 2.5, and y = 20 returns false.
		/// </summary>
		private static bool ExitSymbol(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			// A horizontal edge never crosses a scanline, and skipping it also keeps the
			// interpolation below from dividing by zero.
			if (y0 == y1)
			{
				return false;
			}
			// The same half-open rule applies whichever endpoint is lower, so an edge's direction
			// does not change the result.
			if (y0 < y1)
			{
				if (y < y0 || y >= y1)
				{
					return false;
				}
			}
			else if (y < y1 || y >= y0)
			{
				return false;
			}
			// Moves along x by the fraction of the edge's height at which y lies.
			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Draws a function-based shading into int rows. Each pixel is mapped through the matrix
		/// from RegisterReference. When the mapped point lies inside the Domain rectangle, the
		/// shading function is evaluated there and converted to RGB with the given rendering
		/// intent. Domain defaults to 0 1 0 1 when absent, and a Domain with fewer than four
		/// numbers draws nothing.
		/// </summary>
		internal static void ListAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			double[] components;
			byte[] rgba = new byte[4];
			int[][] pixels;
			PdfMatrix matrix = SelectionSite.RegisterReference(shading, transform);
			if (matrix == null)
			{
				return;
			}
			// Domain holds xMin, xMax, yMin, yMax in that order.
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
			double[] point = new double[2];
			// The alpha byte is set once before the loop. This int overload packs alpha from the
			// parameter rather than from this byte.
			rgba[3] = (byte)alpha;
			pixels = surface.Bitmap;

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					// The range test is inclusive at all four Domain edges. Example: Domain 0 1 0
					// 1 with a matrix that scales device pixels by 1/100 maps pixel (50, 120) to
					// (0.5, 1.2), which is skipped because 1.2 exceeds yMax.
					matrix.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						// The same point array is refilled for every pixel instead of allocating a
						// new one.
						components = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
						// Alpha goes in the top byte, with red, green and blue below it. The
						// fields do not overlap, so addition gives the same bits as OR. Example:
						// alpha 255 and RGB (16, 32, 64) give 0xFF102040, which is stored as a
						// negative int.
						pixels[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}

		/// <summary>
		/// Same sampling as the int-row overload. Here each row is a byte array with four bytes per
		/// pixel in red, green, blue, alpha order, so rgba is copied into the row unchanged.
		/// </summary>
		internal static void ListAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			double[] components;
			byte[] rgba = new byte[4];
			byte[][] pixels;
			PdfMatrix matrix = SelectionSite.RegisterReference(shading, transform);
			if (matrix == null)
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
			double[] point = new double[2];
			rgba[3] = (byte)alpha;
			pixels = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					matrix.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						components = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
						// Column c starts at byte 4c of its row, and the fourth byte carries the
						// alpha set before the loop.
						Buffer.BlockCopy(rgba, 0, pixels[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Draws an axial shading into int rows. Each pixel is mapped back through the inverted
		/// transform and projected onto the axis from (x0, y0) to (x1, y1). The result is a
		/// parameter that is 0 at the start point and 1 at the end point, and it selects one of 256
		/// precomputed colors. Coords with fewer than four numbers draws nothing, and a Domain with
		/// fewer than two numbers falls back to 0 1.
		/// </summary>
		internal static void ReplacePartition(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			double[] components;
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			// t0 and t1 are the range the color function is evaluated over; the geometric
			// parameter itself always runs from 0 to 1 along the axis.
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
			// The squared axis length lets the projection below skip any square root.
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();
			int[][] pixels = surface.Bitmap;
			// Byte positions inside each four-byte table entry. With alpha at byte 3, red at 2,
			// green at 1 and blue at 0, a little-endian int built from the entry reads alpha, red,
			// green, blue from the high byte down. This matches the packing used by the
			// function-based int overload.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			// Entry i samples the function at t0 + (t1 - t0) * i / 256, so the last entry lies
			// 255/256 of the way across rather than exactly at t1. For example, Domain 0 1 gives
			// entry 128 the input 0.5.
			for (int i = 0; i < SelectionSite.namesInitialized; i++)
			{
				input[0] = (t1 - t0) * i / 256 + t0;
				components = shading.CalculateColor(input);
				// Each table entry is converted to RGB once here, rather than once per pixel.
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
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
					matrix.TransformPoint(ref x, ref y);
					// Scalar projection of the pixel's offset from the start point onto the axis,
					// divided by the squared length. Example: the axis (0, 0) to (100, 0) and a
					// pixel mapping to (25, 40) give 25 * 100 / 10000 = 0.25.
					double value = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
					// The cast truncates toward zero. Values between -1/255 and 0 therefore still
					// land on index 0, 0.25 becomes 63, and 1.0 becomes 255.
					int colorIndex = (int)(value * 255);
					// Before the start point, the pixel is skipped unless Extend[0] is set, in
					// which case the first table color is repeated.
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					else if (colorIndex >= SelectionSite.namesInitialized)
					{
						// The index reaches 256 only when the parameter is at least 256/255. In
						// that case the pixel is left unchanged without Extend[1], and otherwise
						// the last table color is reused.
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					// Buffer.BlockCopy counts bytes, so byte offset column * 4 in an int row lands
					// exactly on the column-th int.
					Buffer.BlockCopy(colorTable, colorIndex * 4, pixels[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same axial rendering as the int-row overload. Table entries are laid out red, green,
		/// blue, alpha so that each one copies straight into a byte row.
		/// </summary>
		internal static void ReplacePartition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			double[] components;
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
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
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] pixels = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < SelectionSite.namesInitialized; i++)
			{
				input[0] = (t1 - t0) * i / 256 + t0;
				components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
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
					matrix.TransformPoint(ref x, ref y);
					// The projection, truncation and Extend handling below are identical to the
					// int-row overload.
					double value = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
					int colorIndex = (int)(value * 255);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					else if (colorIndex >= SelectionSite.namesInitialized)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					Buffer.BlockCopy(colorTable, colorIndex * 4, pixels[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a radial shading into int rows. For each pixel it solves for the parameter s at
		/// which the interpolated circle passes through that pixel. That circle has center (x0, y0)
		/// + s * ((x1, y1) - (x0, y0)) and radius r0 + s * (r1 - r0). Expanding the condition gives
		/// quadA * s * s + quadB * s + quadC = 0, whose coefficients are built below. Coords needs
		/// six numbers, or nothing is drawn.
		/// </summary>
		internal static void LoadIcon(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			double[] components;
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
			// quadA depends only on the two circles, so it is computed once. It is zero when the
			// distance between centers equals the difference of the radii, which makes the
			// equation linear.
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();
			// Set when the end circle lies entirely inside the start circle. The center distance
			// is truncated to an int before the comparison, so a distance of 2.9 is compared as 2.
			bool endInsideStart = false;
			if (r0 > r1)
			{
				int distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (distance < r0 - r1)
				{
					endInsideStart = true;
				}
			}
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] pixels = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < SelectionSite.namesInitialized; i++)
			{
				// Table construction is the same as in the axial shading: 256 samples spread over
				// t0..t1.
				input[0] = (t1 - t0) * i / 256 + t0;
				components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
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
					matrix.TransformPoint(ref x, ref y);
					// quadB and quadC depend on the mapped pixel position. quadC is negative
					// exactly when the pixel lies inside the start circle.
					double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double value;
					// Linear case: the single solution is s = -quadC / quadB.
					if (quadA == 0)
					{
						value = -quadC / quadB;
					}
					else
					{
						// A negative discriminant means no circle in the family passes through the
						// pixel, so the pixel is left unchanged.
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0)
						{
							continue;
						}
						// Example: concentric circles at the origin with r0 = 0 and r1 = 10 give
						// quadA = -100. A pixel mapping to (5, 0) then has quadB = 0 and quadC =
						// 25, discriminant 10000 and root 100. That yields highSolution 0.5 and
						// lowSolution -0.5, so 0.5 is chosen, and since its radius of 5 is valid,
						// index 127 is used.
						double root = Math.Sqrt(discriminant);
						double lowSolution = 0;
						double highSolution = 0;
						// Dividing by a negative quadA reverses the order of the two roots, so the
						// branches swap them to keep lowSolution <= highSolution.
						if (quadA > 0)
						{
							lowSolution = (-quadB - root) / (2 * quadA);
							highSolution = (-quadB + root) / (2 * quadA);
						}
						else
						{
							highSolution = (-quadB - root) / (2 * quadA);
							lowSolution = (-quadB + root) / (2 * quadA);
						}
						// Normally the larger root wins, and the smaller one is used only when the
						// larger falls past 1 without Extend[1]. When the end circle sits inside
						// the start circle the preference flips: the smaller root is used unless
						// it is below 0 without Extend[0].
						if (endInsideStart)
						{
							if (lowSolution < 0 && !shading.Extend[0])
							{
								value = highSolution;
							}
							else
							{
								value = lowSolution;
							}
						}
						else if (highSolution > 1 && !shading.Extend[1])
						{
							value = lowSolution;
						}
						else
						{
							value = highSolution;
						}
						// A parameter that would give a negative radius does not describe a real
						// circle, so the pixel is skipped.
						if (r0 + value * (r1 - r0) < 0)
						{
							continue;
						}
					}
					// The truncation, clamping and Extend rules match the axial shading. The
					// linear case arrives here without the negative-radius check.
					int colorIndex = (int)(value * 255);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					if (colorIndex >= SelectionSite.namesInitialized)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					Buffer.BlockCopy(colorTable, colorIndex * 4, pixels[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same radial rendering as the int-row overload, with table entries laid out red, green,
		/// blue, alpha for byte rows.
		/// </summary>
		internal static void LoadIcon(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			double[] components;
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
			double t0 = 0;
			double t1 = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();
			bool endInsideStart = false;
			if (r0 > r1)
			{
				int distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (distance < r0 - r1)
				{
					endInsideStart = true;
				}
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] pixels = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < SelectionSite.namesInitialized; i++)
			{
				input[0] = (t1 - t0) * i / 256 + t0;
				components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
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
					matrix.TransformPoint(ref x, ref y);
					// Coefficients, root choice and the radius check follow the int-row overload
					// exactly.
					double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double value;
					if (quadA == 0)
					{
						value = -quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double lowSolution = 0;
						double highSolution = 0;
						if (quadA > 0)
						{
							lowSolution = (-quadB - root) / (2 * quadA);
							highSolution = (-quadB + root) / (2 * quadA);
						}
						else
						{
							highSolution = (-quadB - root) / (2 * quadA);
							lowSolution = (-quadB + root) / (2 * quadA);
						}
						if (endInsideStart)
						{
							if (lowSolution < 0 && !shading.Extend[0])
							{
								value = highSolution;
							}
							else
							{
								value = lowSolution;
							}
						}
						else if (highSolution > 1 && !shading.Extend[1])
						{
							value = lowSolution;
						}
						else
						{
							value = highSolution;
						}
						if (r0 + value * (r1 - r0) < 0)
						{
							continue;
						}
					}
					int colorIndex = (int)(value * 255);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					if (colorIndex >= SelectionSite.namesInitialized)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					Buffer.BlockCopy(colorTable, colorIndex * 4, pixels[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Renders a free-form triangle mesh into int rows. CloneAssembly must return true for the
		/// shading, or nothing is drawn. After that, vertices are passed to AddPlugin one at a
		/// time, with its return value used as the vertex's edge flag, until DeployGroup becomes
		/// true. Every triangle formed along the way is filled by ToggleBookmark.
		/// </summary>
		internal static void DisconnectDatabase(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			ConnectionConverter meshReader = new ConnectionConverter();
			if (!meshReader.CloneAssembly(shading))
			{
				return;
			}
			// The three slots hold the current triangle. They start as new objects so that the
			// shifting below never moves a null entry into the triangle.
			DriveEditor[] triangle = new DriveEditor[] { new DriveEditor(), new DriveEditor(), new DriveEditor() };
			while (!meshReader.DeployGroup)
			{
				DriveEditor vertex = new DriveEditor();
				int edgeFlag = meshReader.AddPlugin(vertex, transform, renderingIntent);
				// Flag 0 starts an independent triangle. The new vertex becomes the first corner,
				// and two more are obtained into the objects already in the other two slots.
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.AddPlugin(triangle[i], transform, renderingIntent);
					}
				}
				else
				{
					// Any other flag makes the new triangle share an edge with the previous one.
					// Flag 1 keeps the previous second and third corners; any other value keeps
					// the previous first and third. Example: after triangle (A, B, C), flag 1 with
					// vertex D gives (B, C, D), and flag 2 gives (A, C, D).
					if (edgeFlag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				// The triangle is drawn after every vertex that is read, including the first.
				SelectionSite.ToggleBookmark(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Same triangle assembly as the int-row overload, filling byte rows.
		/// </summary>
		internal static void DisconnectDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			ConnectionConverter meshReader = new ConnectionConverter();
			if (!meshReader.CloneAssembly(shading))
			{
				return;
			}
			DriveEditor[] triangle = new DriveEditor[] { new DriveEditor(), new DriveEditor(), new DriveEditor() };
			while (!meshReader.DeployGroup)
			{
				DriveEditor vertex = new DriveEditor();
				int edgeFlag = meshReader.AddPlugin(vertex, transform, renderingIntent);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.AddPlugin(triangle[i], transform, renderingIntent);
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
				SelectionSite.ToggleBookmark(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Renders a lattice-form mesh into int rows. VerticesPerRow must be at least 2.
		/// FindSolution fills verticesPerRow vertices starting at a given offset of the buffer, and
		/// a false result ends drawing. Each pair of adjacent rows is split into two triangles per
		/// cell.
		/// </summary>
		internal static void DisableProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}
			ConnectionConverter meshReader = new ConnectionConverter();
			if (!meshReader.CloneAssembly(shading))
			{
				return;
			}
			// Storage for two rows back to back. Offsets 0 and verticesPerRow take turns being the
			// current row and the row being read.
			DriveEditor[] vertices = new DriveEditor[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DriveEditor();
			}
			// The first row must be read before any cell can be formed.
			if (!meshReader.FindSolution(vertices, 0, verticesPerRow, transform, renderingIntent))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				// Example with verticesPerRow = 3: the first pass reads into slots 3 to 5 and
				// draws between rows 0 to 2 and 3 to 5. currentRow then becomes 1, so the next row
				// overwrites slots 0 to 2 and the pair is drawn the other way round.
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!meshReader.FindSolution(vertices, nextOffset, verticesPerRow, transform, renderingIntent))
				{
					return;
				}
				DriveEditor[] triangle = new DriveEditor[3];
				// Cell j lies between columns j - 1 and j. The first triangle uses current j, next
				// j - 1 and current j - 1; the second replaces current j - 1 with next j. The two
				// triangles share the diagonal from current j to next j - 1.
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					SelectionSite.ToggleBookmark(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + j];
					SelectionSite.ToggleBookmark(surface, alpha, triangle);
				}
				// The row just read becomes the current row, and its older partner's slots are
				// reused for the next read.
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Same lattice walk as the int-row overload, filling byte rows.
		/// </summary>
		internal static void DisableProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}
			ConnectionConverter meshReader = new ConnectionConverter();
			if (!meshReader.CloneAssembly(shading))
			{
				return;
			}
			DriveEditor[] vertices = new DriveEditor[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DriveEditor();
			}
			if (!meshReader.FindSolution(vertices, 0, verticesPerRow, transform, renderingIntent))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!meshReader.FindSolution(vertices, nextOffset, verticesPerRow, transform, renderingIntent))
				{
					return;
				}
				DriveEditor[] triangle = new DriveEditor[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					SelectionSite.ToggleBookmark(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + j];
					SelectionSite.ToggleBookmark(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Fills one triangle with interpolated color into int rows, one scanline at a time.
		/// previousGenerator is used as each vertex's device y and namesInitialized as its device
		/// x. childUri, windowPosition and userDataHandle are used as three color components on a 0
		/// to 1 scale. For every row, the two crossing edges give a left and right x with
		/// interpolated colors, and the span between them is filled with linearly stepped colors.
		/// </summary>
		private static void ToggleBookmark(PdfStripRenderingSurface<int> surface, int alpha, DriveEditor[] triangle)
		{
			double minY = triangle[0].previousGenerator;
			double maxY = triangle[0].previousGenerator;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].previousGenerator)
				{
					minY = triangle[i].previousGenerator;
				}
				if (maxY < triangle[i].previousGenerator)
				{
					maxY = triangle[i].previousGenerator;
				}
			}
			// A triangle with no height covers no rows under the half-open edge rule, so it is
			// skipped.
			if (minY == maxY)
			{
				return;
			}
			// Rows run from floor(minY) to ceil(maxY), clipped to the surface at both ends.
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
			double[] edgeC1 = new double[3];
			double[] edgeC2 = new double[3];
			double[] edgeC3 = new double[3];
			// Color components 1, 2 and 3 go to bytes 2, 1 and 0, and alpha goes to byte 3. For
			// int pixels this is the same layout as the axial and radial color tables.
			int firstIndex = 2;
			int secondIndex = 1;
			int thirdIndex = 0;
			int alphaIndex = 3;
			int[][] pixels = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				// count is both the number of crossings found so far and the slot the next
				// crossing writes to.
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					DriveEditor start = triangle[k];
					DriveEditor end = triangle[(k + 1) % 3];
					// Each edge runs from vertex k to vertex k + 1, wrapping from the third vertex
					// back to the first.
					bool crosses = SelectionSite.ExitSymbol(row, start.namesInitialized, start.previousGenerator, end.namesInitialized, end.previousGenerator, ref edgeX[count]);
					if (crosses)
					{
						// Each color component is interpolated along the edge by the same fraction
						// of the edge's height that was used for x.
						edgeC1[count] = start.childUri + (end.childUri - start.childUri) * (row - start.previousGenerator) / (end.previousGenerator - start.previousGenerator);
						edgeC2[count] = start.windowPosition + (end.windowPosition - start.windowPosition) * (row - start.previousGenerator) / (end.previousGenerator - start.previousGenerator);
						edgeC3[count] = start.userDataHandle + (end.userDataHandle - start.userDataHandle) * (row - start.previousGenerator) / (end.previousGenerator - start.previousGenerator);
						count++;
					}
				}
				// Rows with anything other than two crossings, such as the row through the
				// triangle's top vertex, draw nothing.
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;
					// The two crossings are ordered so that leftIndex refers to the smaller x, and
					// the span is widened outward to whole pixels.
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
					int startX = left;
					int endX = right;
					// Clipping changes only startX and endX. The color slope still uses the
					// unclipped left and right, so colors stay aligned with the true edges when a
					// span is cut at the surface border.
					if (startX < 0)
					{
						startX = 0;
					}
					if (endX > width)
					{
						endX = width;
					}
					// Per-column color step across the unclipped span. Example: crossings at x 2.3
					// and 7.6 give left 2 and right 8, so the step is one sixth of the color
					// difference and columns 2 to 7 are written.
					double step1 = (edgeC1[rightIndex] - edgeC1[leftIndex]) / (right - left);
					double step2 = (edgeC2[rightIndex] - edgeC2[leftIndex]) / (right - left);
					double step3 = (edgeC3[rightIndex] - edgeC3[leftIndex]) / (right - left);
					double value1 = edgeC1[leftIndex] + (startX - left) * step1;
					double value2 = edgeC2[leftIndex] + (startX - left) * step2;
					double value3 = edgeC3[leftIndex] + (startX - left) * step3;
					for (int column = startX; column < endX; column++)
					{
						// Colors are advanced before each write, so the first written column
						// already holds the left value plus one step.
						value1 = value1 + step1;
						value2 = value2 + step2;
						value3 = value3 + step3;
						// Components are scaled to 0 to 255 and rounded by adding 0.5 before the
						// truncating cast. A component of 0.5 becomes 128.
						pixel[firstIndex] = (byte)(value1 * 255 + 0.5);
						pixel[secondIndex] = (byte)(value2 * 255 + 0.5);
						pixel[thirdIndex] = (byte)(value3 * 255 + 0.5);
						// Byte offset column * 4 selects the column-th int of the row.
						Buffer.BlockCopy(pixel, 0, pixels[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same scanline fill as the int-row overload, writing each pixel's bytes in red, green,
		/// blue, alpha order.
		/// </summary>
		private static void ToggleBookmark(PdfStripRenderingSurface<byte> surface, int alpha, DriveEditor[] triangle)
		{
			double minY = triangle[0].previousGenerator;
			double maxY = triangle[0].previousGenerator;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].previousGenerator)
				{
					minY = triangle[i].previousGenerator;
				}
				if (maxY < triangle[i].previousGenerator)
				{
					maxY = triangle[i].previousGenerator;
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
			double[] edgeC1 = new double[3];
			double[] edgeC2 = new double[3];
			double[] edgeC3 = new double[3];
			int firstIndex = 0;
			int secondIndex = 1;
			int thirdIndex = 2;
			int alphaIndex = 3;
			byte[][] pixels = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					DriveEditor start = triangle[k];
					DriveEditor end = triangle[(k + 1) % 3];
					bool crosses = SelectionSite.ExitSymbol(row, start.namesInitialized, start.previousGenerator, end.namesInitialized, end.previousGenerator, ref edgeX[count]);
					if (crosses)
					{
						edgeC1[count] = start.childUri + (end.childUri - start.childUri) * (row - start.previousGenerator) / (end.previousGenerator - start.previousGenerator);
						edgeC2[count] = start.windowPosition + (end.windowPosition - start.windowPosition) * (row - start.previousGenerator) / (end.previousGenerator - start.previousGenerator);
						edgeC3[count] = start.userDataHandle + (end.userDataHandle - start.userDataHandle) * (row - start.previousGenerator) / (end.previousGenerator - start.previousGenerator);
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
					int startX = left;
					int endX = right;
					if (startX < 0)
					{
						startX = 0;
					}
					if (endX > width)
					{
						endX = width;
					}
					double step1 = (edgeC1[rightIndex] - edgeC1[leftIndex]) / (right - left);
					double step2 = (edgeC2[rightIndex] - edgeC2[leftIndex]) / (right - left);
					double step3 = (edgeC3[rightIndex] - edgeC3[leftIndex]) / (right - left);
					double value1 = edgeC1[leftIndex] + (startX - left) * step1;
					double value2 = edgeC2[leftIndex] + (startX - left) * step2;
					double value3 = edgeC3[leftIndex] + (startX - left) * step3;
					for (int column = startX; column < endX; column++)
					{
						value1 = value1 + step1;
						value2 = value2 + step2;
						value3 = value3 + step3;
						pixel[firstIndex] = (byte)(value1 * 255 + 0.5);
						pixel[secondIndex] = (byte)(value2 * 255 + 0.5);
						pixel[thirdIndex] = (byte)(value3 * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, pixels[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Overload for surfaces with one flat bitmap. Only a PdfIntRenderingSurface or a
		/// PdfByteRenderingSurface is drawn into, and pixel (column, row) sits at index row * width
		/// + column. Sampling, Domain handling and pixel format match the strip overloads.
		/// </summary>
		internal static void ListAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			double[] components;
			byte[] rgba = new byte[4];
			PdfMatrix matrix = SelectionSite.RegisterReference(shading, transform);
			if (matrix == null)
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
			double[] point = new double[2];
			rgba[3] = (byte)alpha;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			int[] intPixels;
			if (intSurface != null)
			{
				intPixels = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						matrix.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							components = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
							// Example: on a surface 100 pixels wide, pixel (3, 2) is element 203.
							intPixels[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					byte[] bytePixels = byteSurface.Bitmap;
					for (int row = 0; row < height; row++)
					{
						for (int column = 0; column < width; column++)
						{
							double x = column;
							double y = row;
							matrix.TransformPoint(ref x, ref y);
							if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
							{
								point[0] = x;
								point[1] = y;
								components = shading.CalculateColor(point);
								shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
								// The byte offset is four times the flat pixel index.
								Buffer.BlockCopy(rgba, 0, bytePixels, (row * width + column) * 4, 4);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading for flat surfaces. The surface subtype decides both the bitmap and the
		/// byte order of the color table. A surface of neither subtype leaves pixels null and draws
		/// nothing.
		/// </summary>
		internal static void ReplacePartition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			double[] components;
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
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
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();
			// Held as Array so that a single Buffer.BlockCopy call serves both int and byte
			// bitmaps.
			Array pixels = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				pixels = intSurface.Bitmap;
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
					pixels = byteSurface.Bitmap;
				}
			}
			// The table is built only once a bitmap has been found, because the index layout
			// depends on the subtype.
			if (pixels != null)
			{
				double[] input = new double[1];
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < SelectionSite.namesInitialized; i++)
				{
					input[0] = (t1 - t0) * i / 256 + t0;
					components = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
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
						matrix.TransformPoint(ref x, ref y);
						double value = ((x - x0) * dx + (y - y0) * dy) / lengthSquared;
						int colorIndex = (int)(value * 255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							colorIndex = 0;
						}
						else if (colorIndex >= SelectionSite.namesInitialized)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							colorIndex = 255;
						}
						// Buffer.BlockCopy works in bytes for either array type, so (row * width +
						// column) * 4 addresses the same pixel in both.
						Buffer.BlockCopy(colorTable, colorIndex * 4, pixels, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading for flat surfaces. It uses the same root selection and Extend rules as
		/// the strip overloads and the same subtype dispatch as the flat axial overload.
		/// </summary>
		internal static void LoadIcon(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			double[] components;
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
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();
			bool endInsideStart = false;
			if (r0 > r1)
			{
				int distance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (distance < r0 - r1)
				{
					endInsideStart = true;
				}
			}
			// Subtype dispatch and table layout are identical to the flat axial overload.
			Array pixels = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				pixels = intSurface.Bitmap;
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
					pixels = byteSurface.Bitmap;
				}
			}
			if (pixels != null)
			{
				double[] input = new double[1];
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < SelectionSite.namesInitialized; i++)
				{
					input[0] = (t1 - t0) * i / 256 + t0;
					components = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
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
						matrix.TransformPoint(ref x, ref y);
						double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double value;
						if (quadA == 0)
						{
							value = -quadC / quadB;
						}
						else
						{
							double discriminant = quadB * quadB - 4 * quadA * quadC;
							if (discriminant < 0)
							{
								continue;
							}
							double root = Math.Sqrt(discriminant);
							double lowSolution = 0;
							double highSolution = 0;
							if (quadA > 0)
							{
								lowSolution = (-quadB - root) / (2 * quadA);
								highSolution = (-quadB + root) / (2 * quadA);
							}
							else
							{
								highSolution = (-quadB - root) / (2 * quadA);
								lowSolution = (-quadB + root) / (2 * quadA);
							}
							if (endInsideStart)
							{
								if (lowSolution < 0 && !shading.Extend[0])
								{
									value = highSolution;
								}
								else
								{
									value = lowSolution;
								}
							}
							else if (highSolution > 1 && !shading.Extend[1])
							{
								value = lowSolution;
							}
							else
							{
								value = highSolution;
							}
							if (r0 + value * (r1 - r0) < 0)
							{
								continue;
							}
						}
						int colorIndex = (int)(value * 255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							colorIndex = 0;
						}
						if (colorIndex >= SelectionSite.namesInitialized)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							colorIndex = 255;
						}
						// Same flat byte offset as the axial overload.
						Buffer.BlockCopy(colorTable, colorIndex * 4, pixels, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh for flat surfaces. Triangle assembly matches the strip
		/// overloads, and filling goes through the flat-surface ToggleBookmark.
		/// </summary>
		internal static void DisconnectDatabase(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			ConnectionConverter meshReader = new ConnectionConverter();
			if (!meshReader.CloneAssembly(shading))
			{
				return;
			}
			DriveEditor[] triangle = new DriveEditor[] { new DriveEditor(), new DriveEditor(), new DriveEditor() };
			while (!meshReader.DeployGroup)
			{
				DriveEditor vertex = new DriveEditor();
				int edgeFlag = meshReader.AddPlugin(vertex, transform, renderingIntent);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.AddPlugin(triangle[i], transform, renderingIntent);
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
				SelectionSite.ToggleBookmark(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice mesh for flat surfaces. Leaving the loop with break rather than return has the
		/// same effect, since nothing follows the loop.
		/// </summary>
		internal static void DisableProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}
			ConnectionConverter meshReader = new ConnectionConverter();
			if (!meshReader.CloneAssembly(shading))
			{
				return;
			}
			DriveEditor[] vertices = new DriveEditor[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DriveEditor();
			}
			if (!meshReader.FindSolution(vertices, 0, verticesPerRow, transform, renderingIntent))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!meshReader.FindSolution(vertices, nextOffset, verticesPerRow, transform, renderingIntent))
				{
					break;
				}
				DriveEditor[] triangle = new DriveEditor[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					SelectionSite.ToggleBookmark(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + j];
					SelectionSite.ToggleBookmark(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scanline triangle fill for flat surfaces. The subtype chooses the bitmap and the byte
		/// order: int surfaces use the blue, green, red, alpha byte positions of the int strip
		/// overload, and byte surfaces use red, green, blue, alpha.
		/// </summary>
		private static void ToggleBookmark(PdfRenderingSurface surface, int alpha, DriveEditor[] triangle)
		{
			double minY = triangle[0].previousGenerator;
			double maxY = triangle[0].previousGenerator;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].previousGenerator)
				{
					minY = triangle[i].previousGenerator;
				}
				if (maxY < triangle[i].previousGenerator)
				{
					maxY = triangle[i].previousGenerator;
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
			double[] edgeC1 = new double[3];
			double[] edgeC2 = new double[3];
			double[] edgeC3 = new double[3];
			Array pixels = null;
			int firstIndex = 0;
			int secondIndex = 0;
			int thirdIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				pixels = intSurface.Bitmap;
				alphaIndex = 3;
				firstIndex = 2;
				secondIndex = 1;
				thirdIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					firstIndex = 0;
					secondIndex = 1;
					thirdIndex = 2;
					alphaIndex = 3;
					pixels = byteSurface.Bitmap;
				}
			}
			// Alpha is written into whichever byte position the subtype selected.
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					DriveEditor start = triangle[k];
					DriveEditor end = triangle[(k + 1) % 3];
					bool crosses = SelectionSite.ExitSymbol(row, start.namesInitialized, start.previousGenerator, end.namesInitialized, end.previousGenerator, ref edgeX[count]);
					if (crosses)
					{
						edgeC1[count] = start.childUri + (end.childUri - start.childUri) * (row - start.previousGenerator) / (end.previousGenerator - start.previousGenerator);
						edgeC2[count] = start.windowPosition + (end.windowPosition - start.windowPosition) * (row - start.previousGenerator) / (end.previousGenerator - start.previousGenerator);
						edgeC3[count] = start.userDataHandle + (end.userDataHandle - start.userDataHandle) * (row - start.previousGenerator) / (end.previousGenerator - start.previousGenerator);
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
					int startX = left;
					int endX = right;
					if (startX < 0)
					{
						startX = 0;
					}
					if (endX > width)
					{
						endX = width;
					}
					double step1 = (edgeC1[rightIndex] - edgeC1[leftIndex]) / (right - left);
					double step2 = (edgeC2[rightIndex] - edgeC2[leftIndex]) / (right - left);
					double step3 = (edgeC3[rightIndex] - edgeC3[leftIndex]) / (right - left);
					double value1 = edgeC1[leftIndex] + (startX - left) * step1;
					double value2 = edgeC2[leftIndex] + (startX - left) * step2;
					double value3 = edgeC3[leftIndex] + (startX - left) * step3;
					for (int column = startX; column < endX; column++)
					{
						value1 = value1 + step1;
						value2 = value2 + step2;
						value3 = value3 + step3;
						pixel[firstIndex] = (byte)(value1 * 255 + 0.5);
						pixel[secondIndex] = (byte)(value2 * 255 + 0.5);
						pixel[thirdIndex] = (byte)(value3 * 255 + 0.5);
						// Flat byte offset of pixel (column, row). The same formula serves int and
						// byte bitmaps because BlockCopy counts bytes.
						Buffer.BlockCopy(pixel, 0, pixels, (row * width + column) * 4, 4);
					}
				}
			}
		}
	}
}
