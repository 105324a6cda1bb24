/*
 * Rasterizes shadings into a pixel bitmap using five methods. ExitTreeNode evaluates a two-input
 * color function for every pixel inside a rectangular domain. ProcessVector paints a linear
 * gradient along a vector, and RemoveVector paints a gradient between two circles. ViewServer and
 * SearchImage draw meshes of color-interpolated triangles, read vertex by vertex or row by row,
 * and pass each triangle to FillTriangle, which scan-converts it with IntersectEdge. Each method
 * has three overloads: strip surfaces with int rows, strip surfaces with byte rows, and a general
 * surface whose flat bitmap is picked by runtime type. Every pixel is first mapped back from
 * device space with an inverted matrix, and pixels a shading does not cover are left as they were.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds only static methods and one constant. Every call allocates its own work arrays and
	/// color map, so no call depends on an earlier one.
	/// </summary>
	internal class WindowCollection
	{
		/// <summary>
		/// Sets both the color map length and the scale from gradient parameter to entry. The map
		/// is handlerID * 4 bytes, one four-byte pixel per entry. The parameter t is multiplied by
		/// handlerID - 1, so t = 1 lands on entry 255, the last one.
		/// </summary>
		internal const int handlerID = 256; // number of discrete colors in color map

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's own space. It
		/// combines the inverse of the given device matrix with the inverse of the shading
		/// dictionary's Matrix entry. ExitTreeNode applies the result to every pixel and compares
		/// the transformed point with the Domain rectangle.
		/// </summary>
		private static PdfMatrix GetPatternMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix(); // = identity
			// A missing or non-array Matrix entry leaves shadingMatrix as the identity, so then
			// only the device matrix is undone.
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			// Both inverses are taken on new PdfMatrix objects built from matrix and
			// shadingMatrix. Multiply is then called with true as its second argument, and that
			// decides the order of the two factors in the product.
			PdfMatrix result = new PdfMatrix(matrix);
			result.Invert();
			PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
			inverseShading.Invert();
			result.Multiply(inverseShading, true);
			return result;
		}

		/// <summary>
		/// Finds where a triangle edge from (x0, y0) to (x1, y1) crosses the horizontal row y. On a
		/// hit it writes the crossing's x into x and returns true; on a miss it returns false and
		/// leaves x untouched.
		/// </summary>
		private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1,
			ref double x)
		{
			// A horizontal edge never counts as a crossing. Rejecting it here also keeps the
			// division by y1 - y0 below away from zero.
			if (y0 == y1) return false;

			// The range test is inclusive at both ends, whichever way the edge points. So a row
			// through a vertex reports a crossing for each non-horizontal edge meeting there.
			if (y0 < y1)
			{
				if (y < y0 || y > y1) return false;
			}
			else
				if (y < y1 || y > y0) return false;

			// Linear interpolation along the edge. For (0, 0) to (10, 4) and y = 2, x = 0 + 10 * 2
			// / 4 = 5.
			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Paints a shading whose color depends on both pixel coordinates onto an int strip
		/// surface, where each bitmap row is an int[] with one packed int per pixel. No color map
		/// can be precomputed for a two-input function, so CalculateColor and ConvertToRgb run once
		/// for every pixel inside the domain.
		/// </summary>
		internal static void ExitTreeNode(GraphicShading shading, PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix patternMatrix = GetPatternMatrix(shading, matrix);
			if (patternMatrix == null) return;

			// coordinates must be after transforming to pattern cordinates
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			// Domain supplies the rectangle xMin, xMax, yMin, yMax in shading space. Without four
			// numbers there is no area to paint, and the method returns before touching the
			// bitmap.
			if (domain == null || domain.Length < 4) return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] input = new double[2]; // function argument to color
			double[] output; // function result
			byte[] color = new byte[3 + 1]; // to write color result

			// Only the byte overload copies this fourth byte out; the int overload packs alpha
			// from the parameter directly.
			color[3] = (byte)alpha; // alpha
			int[][] bitmap = surface.Bitmap; // faster access

			// Every pixel of the surface is transformed, even those that end up outside the
			// domain.
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// transform x and y to pattern coordinates
					// suppose that only few pixels will require any calculation
					double px = x;
					double py = y;
					patternMatrix.TransformPoint(ref px, ref py);
					// A pixel whose transformed point falls outside the domain rectangle keeps
					// whatever the bitmap already held. The bounds are inclusive, so a point
					// exactly on an edge is painted.
					if (px < xMin) continue;
					if (px > xMax) continue;
					if (py < yMin) continue;
					if (py > yMax) continue;

					// calculate color
					input[0] = px;
					input[1] = py;
					// The function receives the shading-space point [px, py]. ConvertToRgb then
					// writes three bytes into color, which the next line uses as red, green and
					// blue.
					output = shading.CalculateColor(input);

					// The int pixel is packed from high byte to low as alpha, red, green, blue.
					// Alpha 255 with RGB (16, 32, 48) gives 0xFF102030, a negative int because
					// alpha fills the sign bit.
					shading.ColorSpace.ConvertToRgb(output, 0, color, 0, conversionMode);
					// we don't need cached BGRA array because our format corresponds
					bitmap[y][x] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
				}
			}
		}

		/// <summary>
		/// Same per-pixel evaluation as the int strip overload, for a strip surface whose rows are
		/// byte[] with four bytes per pixel.
		/// </summary>
		internal static void ExitTreeNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix patternMatrix = GetPatternMatrix(shading, matrix);
			if (patternMatrix == null) return;

			// coordinates must be after transforming to pattern cordinates
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain == null || domain.Length < 4) return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] input = new double[2]; // function argument to color
			double[] output; // function result
			byte[] color = new byte[3 + 1]; // to write color result

			color[3] = (byte)alpha; // alpha
			byte[][] bitmap = surface.Bitmap; // faster access

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// transform x and y to pattern coordinates
					// suppose that only few pixels will require any calculation
					double px = x;
					double py = y;
					patternMatrix.TransformPoint(ref px, ref py);
					if (px < xMin) continue;
					if (px > xMax) continue;
					if (py < yMin) continue;
					if (py > yMax) continue;

					// calculate color
					input[0] = px;
					input[1] = py;
					output = shading.CalculateColor(input);

					// Here color holds red, green, blue and the alpha set earlier. The four bytes
					// therefore land in the row in RGBA order at byte offset x * 4.
					shading.ColorSpace.ConvertToRgb(output, 0, color, 0, conversionMode);
					// we don't need cached BGRA array because
					// our format corresponds
					Buffer.BlockCopy(color, 0, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a linear gradient along the vector from (x0, y0) to (x1, y1) onto an int strip
		/// surface. Each pixel's parameter t is its projection onto that vector. That t becomes an
		/// index into a 256-entry color map filled once per call, so the color function runs 256
		/// times rather than once per pixel.
		/// </summary>
		internal static void ProcessVector(GraphicShading shading,
			PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords must hold at least four numbers, the start and end points; otherwise nothing
			// is drawn.
			if (coords == null || coords.Length < 4) return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			// With no Domain array, or one with fewer than two numbers, t from 0 to 1 maps onto
			// function inputs 0 to 1.
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double[] input = new double[1]; // function argument to color
			double[] output; // function result

			// Dividing the dot product by this squared length normalizes the projection, so t is 0
			// at the start point and 1 at the end point.
			double lengthSquared = dx * dx + dy * dy;

			// matrix takes shading space to device pixels. Its inverse brings each integer pixel
			// position (x, y) back into the space Coords are given in.
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert(); // inverted transformation matrix to original cordinates

			int[][] bitmap = surface.Bitmap; // faster access

			// Color map entries for the int surface are stored as bytes blue, green, red, alpha.
			// After Buffer.BlockCopy on a little-endian platform, they read back as the 0xAARRGGBB
			// int that ExitTreeNode packs by hand.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;

			byte[] colorMap = new byte[WindowCollection.handlerID * 4];
			byte[] rgb = new byte[3];
			// Entry i samples the function at domainStart + (domainEnd - domainStart) * i / 256.
			// With Domain [0, 1], entry 0 samples 0, entry 128 samples 0.5, and entry 255 samples
			// 255/256, about 0.996.
			for (int i = 0; i < WindowCollection.handlerID; i++)
			{
				input[0] = (domainEnd - domainStart) * i / ((double)WindowCollection.handlerID) + domainStart;
				output = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(output, 0, rgb, 0, conversionMode);
				colorMap[4 * i + alphaIndex] = (byte)alpha;
				colorMap[4 * i + redIndex] = rgb[0];
				colorMap[4 * i + greenIndex] = rgb[1];
				colorMap[4 * i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// x and y to transform into object space
					double px = x;
					double py = y;
					inverse.TransformPoint(ref px, ref py);

					// Projection example: start (0, 0), end (100, 0), and a pixel mapped to (25,
					// 40) give t = (25 * 100 + 40 * 0) / 10000 = 0.25.
					double t = (((px - x0) * dx + (py - y0) * dy) / lengthSquared);
					// Continuing the example, index = (int)(0.25 * 255) = 63. The cast truncates
					// toward zero, so index drops below 0 only once t reaches -1/255 or less, and
					// passes 255 only once t reaches 256/255.
					int index = (int)(t * (WindowCollection.handlerID - 1));
					// Before the start, the pixel gets the first color only when Extend[0] is set;
					// beyond the end, it gets the last color only when Extend[1] is set. Otherwise
					// the pixel is skipped and keeps its old value.
					if (index < 0)
					{
						if (shading.Extend[0] == false) continue;
						index = 0;
					}
					else
						if (index >= WindowCollection.handlerID)
					{
						if (shading.Extend[1] == false) continue;
						index = WindowCollection.handlerID - 1;
					}
					// copy pixel
					Buffer.BlockCopy(colorMap, index * 4, bitmap[y], x * 4, 4);

				}
			}

		}

		/// <summary>
		/// Linear gradient for a byte strip surface. It differs from the int overload only in
		/// storing color map entries as red, green, blue, alpha, the byte order its rows use.
		/// </summary>
		internal static void ProcessVector(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4) return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double[] input = new double[1]; // function argument to color
			double[] output; // function result
			double lengthSquared = dx * dx + dy * dy;

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert(); // inverted transformation matrix to original cordinates

			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = surface.Bitmap; // faster access

			// The map is built with this method's own RGBA index order, so each four-byte entry
			// copies straight into a row without reordering.
			byte[] colorMap = new byte[WindowCollection.handlerID * 4];
			byte[] rgb = new byte[3];
			for (int i = 0; i < WindowCollection.handlerID; i++)
			{
				input[0] = (domainEnd - domainStart) * i / ((double)WindowCollection.handlerID) + domainStart;
				output = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(output, 0, rgb, 0, conversionMode);
				colorMap[4 * i + alphaIndex] = (byte)alpha;
				colorMap[4 * i + redIndex] = rgb[0];
				colorMap[4 * i + greenIndex] = rgb[1];
				colorMap[4 * i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// x and y to transform into object space
					double px = x;
					double py = y;
					inverse.TransformPoint(ref px, ref py);

					double t = (((px - x0) * dx + (py - y0) * dy) / lengthSquared);

					int index = (int)(t * (WindowCollection.handlerID - 1));
					if (index < 0)
					{
						if (shading.Extend[0] == false) continue;
						index = 0;
					}
					else
						if (index >= WindowCollection.handlerID)
					{
						if (shading.Extend[1] == false) continue;
						index = WindowCollection.handlerID - 1;
					}
					// copy pixel
					Buffer.BlockCopy(colorMap, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a gradient between two circles onto an int strip surface. Circle t has center
		/// (x0, y0) + t * ((x1, y1) - (x0, y0)) and radius r0 + t * (r1 - r0). For each pixel the
		/// method solves for the t of the circle passing through it, and picks one root when two
		/// circles do. The color then comes from a 256-entry map, as in ProcessVector.
		/// </summary>
		internal static void RemoveVector(GraphicShading shading,
			PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords must hold six numbers: the first circle's center and radius, then the
			// second's.
			if (coords == null || coords.Length < 6) return;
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
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}

			// quadA is the t² coefficient of the quadratic solved per pixel: squared center
			// distance minus squared radius difference. It does not depend on the pixel, so it is
			// computed once. Zero means one circle touches the other from inside, and the equation
			// becomes linear.
			double quadA = (x0 - x1) * (x0 - x1)
						 + (y0 - y1) * (y0 - y1)
						 - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert(); // inverted transformation matrix to original cordinates

			// endInsideStart is set when the second circle lies wholly inside the first, that is
			// r0 > r1 and the center distance is below r0 - r1. It decides below which of two
			// roots is preferred.
			bool endInsideStart = false;
			if (r0 > r1)
			{
				// The center distance is truncated to an int before the comparison. For r0 = 10
				// and r1 = 4, a distance of 5.9 becomes 5, and 5 < 6 sets the flag.
				int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1)
					+ (y0 - y1) * (y0 - y1));
				if (centerDistance < r0 - r1)
					endInsideStart = true;
			}

			// Color map bytes for the int surface are ordered blue, green, red, alpha, as in
			// ProcessVector.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;

			int[][] bitmap = surface.Bitmap; // faster access
			double[] input = new double[1]; // function argument to color
			double[] output;

			byte[] colorMap = new byte[WindowCollection.handlerID * 4];
			byte[] rgb = new byte[3];
			for (int i = 0; i < WindowCollection.handlerID; i++)
			{
				input[0] = (domainEnd - domainStart) * i / ((double)WindowCollection.handlerID) + domainStart;
				output = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(output, 0, rgb, 0, conversionMode);
				colorMap[4 * i + alphaIndex] = (byte)alpha;
				colorMap[4 * i + redIndex] = rgb[0];
				colorMap[4 * i + greenIndex] = rgb[1];
				colorMap[4 * i + blueIndex] = rgb[2];
			}
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// x and y to transform into object space
					double px = x;
					double py = y;
					inverse.TransformPoint(ref px, ref py);

					// find r for pixel
					double quadB
						= -2.0 * ((px - x0) * (x1 - x0)
						+ (py - y0) * (y1 - y0)
						+ r0 * (r1 - r0));
					// Expanding |p - center(t)|² = radius(t)² for the pixel p = (px, py) gives
					// quadA t² + quadB t + quadC = 0. quadB is built above, and quadC is the
					// pixel's squared distance from the first center minus r0².
					double quadC = (px - x0) * (px - x0)
						+ (py - y0) * (py - y0)
						- r0 * r0;

					double t;
					// With quadA zero the equation is linear, so t = -quadC / quadB. The root
					// choice and negative-radius test below are not applied on this path.
					if (quadA == 0)
					{
						t = -quadC / quadB;
					}
					else
					{
						// A negative discriminant means no circle of the family passes through the
						// pixel, so the pixel is left unpainted.
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0) continue;
						double root = Math.Sqrt(discriminant);
						double tSmall, tLarge;
						// Dividing by 2 * quadA reverses the order of the roots when quadA is
						// negative. The two branches make tSmall the lesser and tLarge the greater
						// root either way.
						if (quadA > 0)
						{
							tSmall = (-quadB - root) / (2 * quadA);
							tLarge = (-quadB + root) / (2 * quadA);
						}
						else
						{
							tLarge = (-quadB - root) / (2 * quadA);
							tSmall = (-quadB + root) / (2 * quadA);
						}

						// When the second circle sits inside the first, the smaller root wins if
						// it is not before the start or if Extend[0] is set; otherwise the larger
						// root is used. In every other layout the larger root wins, unless it lies
						// past the end with Extend[1] off, in which case the smaller root is used.
						if (endInsideStart)
						{
							if (tSmall >= 0 || shading.Extend[0])
								t = tSmall;
							else
								t = tLarge;
						}
						else
						{
							if (tLarge <= 1 || shading.Extend[1])
								t = tLarge;
							else
								t = tSmall;
						}

						// Circles with negative radius are not drawn. Example: both centers at (0,
						// 0), r0 = 0, r1 = 10, pixel at distance 5. Then quadA = -100, quadB = 0,
						// quadC = 25, the discriminant is 10000 and the roots are 0.5 and -0.5.
						// tLarge = 0.5 is chosen, its radius 5 is positive, and index = (int)(0.5
						// * 255) = 127.
						if (r0 + t * (r1 - r0) < 0) continue;
					}

					int index = (int)(t * (WindowCollection.handlerID - 1));
					if (index < 0)
					{
						if (shading.Extend[0] == false) continue;
						index = 0;
					}
					// This check is separate from the one above rather than an else branch, but an
					// index already clamped to 0 never satisfies it.
					if (index >= WindowCollection.handlerID)
					{
						if (shading.Extend[1] == false) continue;
						index = WindowCollection.handlerID - 1;
					}
					// copy pixel
					Buffer.BlockCopy(colorMap, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Two-circle gradient for a byte strip surface. The arithmetic matches the int overload;
		/// only the RGBA byte order of color map entries and rows differs.
		/// </summary>
		internal static void RemoveVector(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6) return;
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
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}

			double quadA = (x0 - x1) * (x0 - x1)
						 + (y0 - y1) * (y0 - y1)
						 - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert(); // inverted transformation matrix to original cordinates

			bool endInsideStart = false;
			if (r0 > r1)
			{
				int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1)
					+ (y0 - y1) * (y0 - y1));
				if (centerDistance < r0 - r1)
					endInsideStart = true;
			}

			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = surface.Bitmap; // faster access
			double[] input = new double[1]; // function argument to color
			double[] output;

			byte[] colorMap = new byte[WindowCollection.handlerID * 4];
			byte[] rgb = new byte[3];
			for (int i = 0; i < WindowCollection.handlerID; i++)
			{
				input[0] = (domainEnd - domainStart) * i / ((double)WindowCollection.handlerID) + domainStart;
				output = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(output, 0, rgb, 0, conversionMode);
				colorMap[4 * i + alphaIndex] = (byte)alpha;
				colorMap[4 * i + redIndex] = rgb[0];
				colorMap[4 * i + greenIndex] = rgb[1];
				colorMap[4 * i + blueIndex] = rgb[2];
			}
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// x and y to transform into object space
					double px = x;
					double py = y;
					inverse.TransformPoint(ref px, ref py);

					// find r for pixel
					double quadB
						= -2.0 * ((px - x0) * (x1 - x0)
						+ (py - y0) * (y1 - y0)
						+ r0 * (r1 - r0));
					double quadC = (px - x0) * (px - x0)
						+ (py - y0) * (py - y0)
						- r0 * r0;

					double t;
					if (quadA == 0)
					{
						t = -quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0) continue;
						double root = Math.Sqrt(discriminant);
						double tSmall, tLarge;
						if (quadA > 0)
						{
							tSmall = (-quadB - root) / (2 * quadA);
							tLarge = (-quadB + root) / (2 * quadA);
						}
						else
						{
							tLarge = (-quadB - root) / (2 * quadA);
							tSmall = (-quadB + root) / (2 * quadA);
						}

						if (endInsideStart)
						{
							if (tSmall >= 0 || shading.Extend[0])
								t = tSmall;
							else
								t = tLarge;
						}
						else
						{
							if (tLarge <= 1 || shading.Extend[1])
								t = tLarge;
							else
								t = tSmall;
						}

						// Same linear fallback, root choice and negative-radius rejection as the
						// int overload, which traces a worked example.
						if (r0 + t * (r1 - r0) < 0) continue;
					}

					int index = (int)(t * (WindowCollection.handlerID - 1));
					if (index < 0)
					{
						if (shading.Extend[0] == false) continue;
						index = 0;
					}
					if (index >= WindowCollection.handlerID)
					{
						if (shading.Extend[1] == false) continue;
						index = WindowCollection.handlerID - 1;
					}
					// copy pixel
					Buffer.BlockCopy(colorMap, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a mesh given vertex by vertex onto an int strip surface. A DiskSerializer prepared
		/// from the shading hands out vertices through FreeDomain, each with a flag. The method
		/// keeps the current triangle in a three-slot array and calls FillTriangle once per pass.
		/// </summary>
		internal static void ViewServer(GraphicShading shading,
			PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			DiskSerializer reader = new DiskSerializer();
			// When BatchBuildPane returns false, nothing is drawn.
			if (reader.BatchBuildPane(shading) == false) return;

			AssemblyInfo[] triangle = new AssemblyInfo[3] { new AssemblyInfo(), new AssemblyInfo(), new AssemblyInfo() };
			// Runs until the reader's ToggleDisk property turns true. Each pass consumes one
			// flagged vertex, and for flag 0 two more.
			while (reader.ToggleDisk == false)
			{
				AssemblyInfo vertex = new AssemblyInfo();
				int flag = reader.FreeDomain(vertex, matrix, conversionMode);
				// Flag 0 begins a fresh triangle: this vertex, plus the next two read straight
				// into slots 1 and 2, whose own flags are not inspected.
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.FreeDomain(triangle[i], matrix, conversionMode);
					}
				}
				else
				{
					// Any other flag adds one vertex that shares an edge with the last triangle
					// (a, b, c). Flag 1 keeps b and c to make (b, c, v); other values keep a and c
					// to make (a, c, v).
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				// Every pass draws exactly one triangle, including the first one after flag 0.
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Vertex-by-vertex mesh for a byte strip surface. Control flow matches the int overload;
		/// only the FillTriangle overload called differs.
		/// </summary>
		internal static void ViewServer(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			DiskSerializer reader = new DiskSerializer();
			if (reader.BatchBuildPane(shading) == false) return;

			AssemblyInfo[] triangle = new AssemblyInfo[3] { new AssemblyInfo(), new AssemblyInfo(), new AssemblyInfo() };
			while (reader.ToggleDisk == false)
			{
				AssemblyInfo vertex = new AssemblyInfo();
				int flag = reader.FreeDomain(vertex, matrix, conversionMode);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.FreeDomain(triangle[i], matrix, conversionMode);
					}
				}
				else
				{
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Draws a mesh whose vertices come in rows of VerticesPerRow onto an int strip surface.
		/// Two rows are held at once in a single array, and each new row is read over the older
		/// one. Every cell between adjacent rows is split into two triangles for FillTriangle.
		/// </summary>
		internal static void SearchImage(GraphicShading shading,
			PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			// get number of points per row
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// Fewer than two vertices per row forms no cell. A missing entry reads as 0 and is
			// rejected here too.
			if (verticesPerRow < 2) return; // too small to process
			if (verticesPerRow > int.MaxValue / 2) return; // two rows would not fit in one array

			DiskSerializer reader = new DiskSerializer();
			if (reader.BatchBuildPane(shading) == false) return;

			// two rows of vertices
			AssemblyInfo[] vertices = new AssemblyInfo[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
				vertices[i] = new AssemblyInfo();
			// The first row is read into slots 0 to verticesPerRow - 1. If the reader cannot
			// supply it, nothing is drawn.
			if (reader.RemoveFunction(vertices, 0, verticesPerRow, matrix, conversionMode) == false)
				return;

			// row names the half holding the previous row, and the new row goes into the other
			// half. With verticesPerRow = 3, the first pass reads into slots 3 to 5 and
			// triangulates against 0 to 2. The next pass reads into 0 to 2, replacing the oldest
			// row.
			int row = 0; // 0 or 1
			while (true)
			{
				int previousRow = row * verticesPerRow;
				int currentRow = (1 - row) * verticesPerRow; // index of the row being read

				// This is the only way out of the loop: it ends when RemoveFunction cannot supply
				// another row.
				if (reader.RemoveFunction(vertices, currentRow, verticesPerRow, matrix, conversionMode) == false)
					return;

				AssemblyInfo[] triangle = new AssemblyInfo[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					// Cell i joins previous-row vertices i - 1 and i with current-row vertices i -
					// 1 and i. Both triangles share the diagonal from previous i to current i - 1.
					// The first is (prev i, cur i - 1, prev i - 1); then slot 2 is swapped for cur
					// i.
					triangle[0] = vertices[previousRow + i]; // t0
					triangle[1] = vertices[currentRow + i - 1]; // t1
					triangle[2] = vertices[previousRow + i - 1]; // t2
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[currentRow + i]; // t2
					FillTriangle(surface, alpha, triangle);
				}
				// Swaps halves, so the row just read becomes the previous row for the next pass.
				row = 1 - row;
			}
		}

		/// <summary>
		/// Row-by-row mesh for a byte strip surface. Control flow matches the int overload; only
		/// the FillTriangle overload called differs.
		/// </summary>
		internal static void SearchImage(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			// get number of points per row
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2) return; // too small to process
			if (verticesPerRow > int.MaxValue / 2) return; // two rows would not fit in one array

			DiskSerializer reader = new DiskSerializer();
			if (reader.BatchBuildPane(shading) == false) return;

			// two rows of vertices
			AssemblyInfo[] vertices = new AssemblyInfo[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
				vertices[i] = new AssemblyInfo();
			if (reader.RemoveFunction(vertices, 0, verticesPerRow, matrix, conversionMode) == false)
				return;

			int row = 0; // 0 or 1
			while (true)
			{
				int previousRow = row * verticesPerRow;
				int currentRow = (1 - row) * verticesPerRow; // index of the row being read

				if (reader.RemoveFunction(vertices, currentRow, verticesPerRow, matrix, conversionMode) == false)
					return;

				AssemblyInfo[] triangle = new AssemblyInfo[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = vertices[previousRow + i]; // t0
					triangle[1] = vertices[currentRow + i - 1]; // t1
					triangle[2] = vertices[previousRow + i - 1]; // t2
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[currentRow + i]; // t2
					FillTriangle(surface, alpha, triangle);
				}
				row = 1 - row;
			}
		}

		/// <summary>
		/// Scan-converts one triangle into an int strip surface with linearly blended color. For
		/// each row it finds where two edges cross and interpolates each color channel along those
		/// edges, then steps across the span between them. Vertex x is read from handlerID, y from
		/// wrapperHandle, and red, green and blue from previousReason, fontHeader and pathCount.
		/// </summary>
		static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, AssemblyInfo[] triangle)
		{
			double minY = triangle[0].wrapperHandle;
			double maxY = triangle[0].wrapperHandle;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].wrapperHandle) minY = triangle[i].wrapperHandle;
				if (maxY < triangle[i].wrapperHandle) maxY = triangle[i].wrapperHandle;
			}
			// A triangle with all three vertices at one y has no height, so it is skipped before
			// any row work.
			if (minY == maxY)
				return;

			// Rows run from the floor of the lowest y to the ceiling of the highest, clipped to
			// the surface. The start is clipped to 0 here and the end to height - 1 further down.
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0) startRow = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] pixel = new byte[3 + 1];

			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];

			// pixel is assembled in the blue, green, red, alpha byte order the int surface uses in
			// the gradient methods.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height) endRow = height - 1;

			for (int y = startRow; y <= endRow; y++)
			{
				// count indexes the next free crossing slot. Three slots fit the case where a row
				// through a vertex meets all three edges.
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					AssemblyInfo start = triangle[i]; // edge start vertex
					AssemblyInfo end = triangle[(i + 1) % 3]; // edge end vertex
					bool intersects = IntersectEdge(y, start.handlerID, start.wrapperHandle, end.handlerID, end.wrapperHandle, ref edgeX[count]);
					// edge intersects row y ?
					if (intersects)
					{
						// Each channel is interpolated with the same fraction of the edge as x.
						// Halfway along an edge from red 0.2 to red 0.6, edgeRed is 0.4.
						edgeRed[count] = start.previousReason + (end.previousReason - start.previousReason) * (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
						edgeGreen[count] = start.fontHeader + (end.fontHeader - start.fontHeader) * (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
						edgeBlue[count] = start.pathCount + (end.pathCount - start.pathCount) * (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
						count++;
					}
				}
				// Only rows with exactly two crossings are filled; a row meeting three edges at a
				// vertex is skipped.
				if (count != 2) continue; // 2 points intersect
				int xStart, xEnd;
				int left, right;
				// Orders the two crossings left to right and widens the span outward with floor
				// and ceiling. It also records which crossing's colors belong to the left end.
				if (edgeX[0] < edgeX[1])
				{
					xStart = (int)Math.Floor(edgeX[0]);
					xEnd = (int)Math.Ceiling(edgeX[1]);
					left = 0;
					right = 1;
				}
				else
				{
					xStart = (int)Math.Floor(edgeX[1]);
					xEnd = (int)Math.Ceiling(edgeX[0]);
					left = 1;
					right = 0;
				}

				int firstX = xStart;
				int lastX = xEnd;
				// The span is clipped to the surface, with lastX exclusive. The steps still use
				// the unclipped span width, so colors stay aligned with the triangle when part of
				// it lies off the surface.
				if (firstX < 0) firstX = 0;
				if (lastX > width) lastX = width;

				double stepRed = (edgeRed[right] - edgeRed[left]) / (xEnd - xStart);
				double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (xEnd - xStart);
				double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (xEnd - xStart);
				// The starting color is advanced by the number of clipped pixels. A span from
				// xStart = -4 clipped to firstX = 0 begins four steps in.
				double red = edgeRed[left] + (firstX - xStart) * stepRed; // from point
				double green = edgeGreen[left] + (firstX - xStart) * stepGreen;
				double blue = edgeBlue[left] + (firstX - xStart) * stepBlue;
				for (int x = firstX; x < lastX; x++)
				{
					red += stepRed;
					green += stepGreen;
					blue += stepBlue;
					// Channels are scaled to bytes with rounding: 0.5 gives (byte)128.0 = 128, and
					// 0.2 gives (byte)51.5 = 51.
					pixel[redIndex] = (byte)(red * 255 + 0.5);
					pixel[greenIndex] = (byte)(green * 255 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255 + 0.5);
					Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Triangle scan conversion for a byte strip surface. It is identical to the int overload
		/// except for the RGBA byte order of pixel.
		/// </summary>
		static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, AssemblyInfo[] triangle)
		{
			double minY = triangle[0].wrapperHandle;
			double maxY = triangle[0].wrapperHandle;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].wrapperHandle) minY = triangle[i].wrapperHandle;
				if (maxY < triangle[i].wrapperHandle) maxY = triangle[i].wrapperHandle;
			}
			if (minY == maxY)
				return;

			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0) startRow = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] pixel = new byte[3 + 1];

			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];

			// Byte rows take red, green, blue, alpha in that order, so pixel is built as RGBA.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height) endRow = height - 1;

			for (int y = startRow; y <= endRow; y++)
			{
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					AssemblyInfo start = triangle[i]; // edge start vertex
					AssemblyInfo end = triangle[(i + 1) % 3]; // edge end vertex
					bool intersects = IntersectEdge(y, start.handlerID, start.wrapperHandle, end.handlerID, end.wrapperHandle, ref edgeX[count]);
					// edge intersects row y ?
					if (intersects)
					{
						edgeRed[count] = start.previousReason + (end.previousReason - start.previousReason) * (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
						edgeGreen[count] = start.fontHeader + (end.fontHeader - start.fontHeader) * (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
						edgeBlue[count] = start.pathCount + (end.pathCount - start.pathCount) * (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
						count++;
					}
				}
				if (count != 2) continue; // 2 points intersect
				int xStart, xEnd;
				int left, right;
				if (edgeX[0] < edgeX[1])
				{
					xStart = (int)Math.Floor(edgeX[0]);
					xEnd = (int)Math.Ceiling(edgeX[1]);
					left = 0;
					right = 1;
				}
				else
				{
					xStart = (int)Math.Floor(edgeX[1]);
					xEnd = (int)Math.Ceiling(edgeX[0]);
					left = 1;
					right = 0;
				}

				int firstX = xStart;
				int lastX = xEnd;
				if (firstX < 0) firstX = 0;
				if (lastX > width) lastX = width;

				double stepRed = (edgeRed[right] - edgeRed[left]) / (xEnd - xStart);
				double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (xEnd - xStart);
				double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (xEnd - xStart);
				double red = edgeRed[left] + (firstX - xStart) * stepRed; // from point
				double green = edgeGreen[left] + (firstX - xStart) * stepGreen;
				double blue = edgeBlue[left] + (firstX - xStart) * stepBlue;
				for (int x = firstX; x < lastX; x++)
				{
					red += stepRed;
					green += stepGreen;
					blue += stepBlue;
					pixel[redIndex] = (byte)(red * 255 + 0.5);
					pixel[greenIndex] = (byte)(green * 255 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255 + 0.5);
					Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
				}
			}
		}
		/// <summary>
		/// Per-pixel function shading for a general surface. The flat bitmap comes from whichever
		/// int or byte surface type is found at run time, and pixel (x, y) lives at index y * width
		/// + x. A surface of any other type gets no drawing.
		/// </summary>
		internal static void ExitTreeNode(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix patternMatrix = GetPatternMatrix(shading, matrix);
			if (patternMatrix == null) return;

			// coordinates must be after transforming to pattern cordinates
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain == null || domain.Length < 4) return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] input = new double[2]; // function argument to color
			double[] output; // function result
			byte[] color = new byte[3 + 1]; // to write color result

			color[3] = (byte)alpha; // alpha

			// An int surface holds one packed int per pixel, so the flat index y * width + x
			// addresses the pixel directly.
			PdfIntRenderingSurface surfInt = surface as PdfIntRenderingSurface;
			if (surfInt != null)
			{
				int[] bitmap = surfInt.Bitmap; // faster access

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						// transform x and y to pattern coordinates
						// suppose that only few pixels will require any calculation
						double px = x;
						double py = y;
						patternMatrix.TransformPoint(ref px, ref py);
						if (px < xMin) continue;
						if (px > xMax) continue;
						if (py < yMin) continue;
						if (py > yMax) continue;

						// calculate color
						input[0] = px;
						input[1] = py;
						output = shading.CalculateColor(input);

						shading.ColorSpace.ConvertToRgb(output, 0, color, 0, conversionMode);
						// we don't need cached BGRA array because our format corresponds
						bitmap[y * width + x]
							= (alpha << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
				return;
			}

			// A byte surface holds four bytes per pixel, so the copy below writes at byte offset
			// (y * width + x) * 4 in RGBA order.
			PdfByteRenderingSurface surfByte = surface as PdfByteRenderingSurface;
			if (surfByte != null)
			{
				byte[] bitmap = surfByte.Bitmap; // faster access

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						// transform x and y to pattern coordinates
						// suppose that only few pixels will require any calculation
						double px = x;
						double py = y;
						patternMatrix.TransformPoint(ref px, ref py);
						if (px < xMin) continue;
						if (px > xMax) continue;
						if (py < yMin) continue;
						if (py > yMax) continue;

						// calculate color
						input[0] = px;
						input[1] = py;
						output = shading.CalculateColor(input);

						shading.ColorSpace.ConvertToRgb(output, 0, color, 0, conversionMode);
						// we don't need cached BGRA array because
						// our format corresponds
						Buffer.BlockCopy(color, 0, bitmap, (y * width + x) * 4, 4);
					}
				}
				return;
			}
		}

		/// <summary>
		/// Linear gradient for a general surface. The flat bitmap and its byte order are chosen by
		/// the runtime type of the surface; the rest matches the strip overloads.
		/// </summary>
		internal static void ProcessVector(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4) return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double[] input = new double[1]; // function argument to color
			double[] output; // function result

			double lengthSquared = dx * dx + dy * dy;

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert(); // inverted transformation matrix to original cordinates

			// Held as System.Array so one variable covers both int[] and byte[]. Buffer.BlockCopy
			// takes offsets in bytes for either, so (y * width + x) * 4 reaches the same pixel in
			// both layouts.
			System.Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			byte[] colorMap = new byte[WindowCollection.handlerID * 4];
			byte[] rgb = new byte[3];

			// Int surfaces use blue, green, red, alpha order; byte surfaces use red, green, blue,
			// alpha.
			PdfIntRenderingSurface surfInt = surface as PdfIntRenderingSurface;
			if (surfInt != null)
			{
				bitmap = surfInt.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface surfByte = surface as PdfByteRenderingSurface;
				if (surfByte != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = surfByte.Bitmap;
				}
			}

			// A surface of neither type leaves bitmap null. In that case the color map is never
			// built and nothing is drawn.
			if (bitmap != null)
			{
				for (int i = 0; i < WindowCollection.handlerID; i++)
				{
					input[0] = (domainEnd - domainStart) * i / ((double)WindowCollection.handlerID) + domainStart;
					output = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(output, 0, rgb, 0, conversionMode);
					colorMap[4 * i + alphaIndex] = (byte)alpha;
					colorMap[4 * i + redIndex] = rgb[0];
					colorMap[4 * i + greenIndex] = rgb[1];
					colorMap[4 * i + blueIndex] = rgb[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						// x and y to transform into object space
						double px = x;
						double py = y;
						inverse.TransformPoint(ref px, ref py);

						double t = (((px - x0) * dx + (py - y0) * dy) / lengthSquared);
						int index = (int)(t * (WindowCollection.handlerID - 1));
						if (index < 0)
						{
							if (shading.Extend[0] == false) continue;
							index = 0;
						}
						else
							if (index >= WindowCollection.handlerID)
						{
							if (shading.Extend[1] == false) continue;
							index = WindowCollection.handlerID - 1;
						}
						// copy pixel
						Buffer.BlockCopy(colorMap, index * 4, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Two-circle gradient for a general surface. It resolves the flat bitmap and byte order by
		/// runtime type, then solves the same per-pixel quadratic as the strip overloads.
		/// </summary>
		internal static void RemoveVector(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6) return;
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
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}

			double quadA = (x0 - x1) * (x0 - x1)
						 + (y0 - y1) * (y0 - y1)
						 - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert(); // inverted transformation matrix to original cordinates

			bool endInsideStart = false;
			if (r0 > r1)
			{
				int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1)
					+ (y0 - y1) * (y0 - y1));
				if (centerDistance < r0 - r1)
					endInsideStart = true;
			}

			System.Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			PdfIntRenderingSurface surfInt = surface as PdfIntRenderingSurface;
			if (surfInt != null)
			{
				bitmap = surfInt.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface surfByte = surface as PdfByteRenderingSurface;
				if (surfByte != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = surfByte.Bitmap;
				}
			}

			// The color map and work arrays are allocated only once a usable bitmap has been
			// found.
			if (bitmap != null)
			{
				double[] input = new double[1]; // function argument to color
				double[] output;
				byte[] colorMap = new byte[WindowCollection.handlerID * 4];
				byte[] rgb = new byte[3];

				for (int i = 0; i < WindowCollection.handlerID; i++)
				{
					input[0] = (domainEnd - domainStart) * i / ((double)WindowCollection.handlerID) + domainStart;
					output = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(output, 0, rgb, 0, conversionMode);
					colorMap[4 * i + alphaIndex] = (byte)alpha;
					colorMap[4 * i + redIndex] = rgb[0];
					colorMap[4 * i + greenIndex] = rgb[1];
					colorMap[4 * i + blueIndex] = rgb[2];
				}
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						// x and y to transform into object space
						double px = x;
						double py = y;
						inverse.TransformPoint(ref px, ref py);

						// find r for pixel
						double quadB
							= -2.0 * ((px - x0) * (x1 - x0)
							+ (py - y0) * (y1 - y0)
							+ r0 * (r1 - r0));
						double quadC = (px - x0) * (px - x0)
							+ (py - y0) * (py - y0)
							- r0 * r0;

						double t;
						if (quadA == 0)
						{
							t = -quadC / quadB;
						}
						else
						{
							double discriminant = quadB * quadB - 4 * quadA * quadC;
							if (discriminant < 0) continue;
							double root = Math.Sqrt(discriminant);
							double tSmall, tLarge;
							if (quadA > 0)
							{
								tSmall = (-quadB - root) / (2 * quadA);
								tLarge = (-quadB + root) / (2 * quadA);
							}
							else
							{
								tLarge = (-quadB - root) / (2 * quadA);
								tSmall = (-quadB + root) / (2 * quadA);
							}

							if (endInsideStart)
							{
								if (tSmall >= 0 || shading.Extend[0])
									t = tSmall;
								else
									t = tLarge;
							}
							else
							{
								if (tLarge <= 1 || shading.Extend[1])
									t = tLarge;
								else
									t = tSmall;
							}

							if (r0 + t * (r1 - r0) < 0) continue;
						}

						int index = (int)(t * (WindowCollection.handlerID - 1));
						if (index < 0)
						{
							if (shading.Extend[0] == false) continue;
							index = 0;
						}
						if (index >= WindowCollection.handlerID)
						{
							if (shading.Extend[1] == false) continue;
							index = WindowCollection.handlerID - 1;
						}
						// copy pixel
						Buffer.BlockCopy(colorMap, index * 4, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Vertex-by-vertex mesh for a general surface. The surface type is resolved inside the
		/// FillTriangle overload it calls.
		/// </summary>
		internal static void ViewServer(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			DiskSerializer reader = new DiskSerializer();
			if (reader.BatchBuildPane(shading) == false) return;

			AssemblyInfo[] triangle = new AssemblyInfo[3] { new AssemblyInfo(), new AssemblyInfo(), new AssemblyInfo() };
			while (reader.ToggleDisk == false)
			{
				AssemblyInfo vertex = new AssemblyInfo();
				int flag = reader.FreeDomain(vertex, matrix, conversionMode);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.FreeDomain(triangle[i], matrix, conversionMode);
					}
				}
				else
				{
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				FillTriangle(surface, alpha, triangle);
			}

		}

		/// <summary>
		/// Row-by-row mesh for a general surface. The surface type is resolved inside the
		/// FillTriangle overload it calls.
		/// </summary>
		internal static void SearchImage(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			// get number of points per row
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2) return; // too small to process
			if (verticesPerRow > int.MaxValue / 2) return; // two rows would not fit in one array

			DiskSerializer reader = new DiskSerializer();
			if (reader.BatchBuildPane(shading) == false) return;

			// two rows of vertices
			AssemblyInfo[] vertices = new AssemblyInfo[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
				vertices[i] = new AssemblyInfo();
			if (reader.RemoveFunction(vertices, 0, verticesPerRow, matrix, conversionMode) == false)
				return;

			int row = 0; // 0 or 1
			while (true)
			{
				int previousRow = row * verticesPerRow;
				int currentRow = (1 - row) * verticesPerRow; // index of the row being read

				if (reader.RemoveFunction(vertices, currentRow, verticesPerRow, matrix, conversionMode) == false)
					return;

				AssemblyInfo[] triangle = new AssemblyInfo[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = vertices[previousRow + i]; // t0
					triangle[1] = vertices[currentRow + i - 1]; // t1
					triangle[2] = vertices[previousRow + i - 1]; // t2
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[currentRow + i]; // t2
					FillTriangle(surface, alpha, triangle);
				}
				row = 1 - row;
			}

		}

		/// <summary>
		/// Triangle scan conversion for a general surface. It locates the bitmap and its byte order
		/// by runtime type and writes each pixel at byte offset (y * width + x) * 4 of the flat
		/// array.
		/// </summary>
		static void FillTriangle(PdfRenderingSurface surface, int alpha, AssemblyInfo[] triangle)
		{
			double minY = triangle[0].wrapperHandle;
			double maxY = triangle[0].wrapperHandle;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].wrapperHandle) minY = triangle[i].wrapperHandle;
				if (maxY < triangle[i].wrapperHandle) maxY = triangle[i].wrapperHandle;
			}
			if (minY == maxY)
				return;

			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0) startRow = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] pixel = new byte[3 + 1];

			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];

			System.Array bitmap = null;
			int blueIndex = 0;
			int greenIndex = 0;
			int redIndex = 0;
			int alphaIndex = 0;

			PdfIntRenderingSurface surfInt = surface as PdfIntRenderingSurface;
			if (surfInt != null)
			{
				bitmap = surfInt.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface surfByte = surface as PdfByteRenderingSurface;
				if (surfByte != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = surfByte.Bitmap;
				}
			}

			// Alpha goes in the slot chosen above, which is byte 3 for both int and byte surfaces.
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height) endRow = height - 1;

			for (int y = startRow; y <= endRow; y++)
			{
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					AssemblyInfo start = triangle[i]; // edge start vertex
					AssemblyInfo end = triangle[(i + 1) % 3]; // edge end vertex
					bool intersects = IntersectEdge(y, start.handlerID, start.wrapperHandle, end.handlerID, end.wrapperHandle, ref edgeX[count]);
					// edge intersects row y ?
					if (intersects)
					{
						edgeRed[count] = start.previousReason + (end.previousReason - start.previousReason) * (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
						edgeGreen[count] = start.fontHeader + (end.fontHeader - start.fontHeader) * (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
						edgeBlue[count] = start.pathCount + (end.pathCount - start.pathCount) * (y - start.wrapperHandle) / (end.wrapperHandle - start.wrapperHandle);
						count++;
					}
				}
				if (count != 2) continue; // 2 points intersect
				int xStart, xEnd;
				int left, right;
				if (edgeX[0] < edgeX[1])
				{
					xStart = (int)Math.Floor(edgeX[0]);
					xEnd = (int)Math.Ceiling(edgeX[1]);
					left = 0;
					right = 1;
				}
				else
				{
					xStart = (int)Math.Floor(edgeX[1]);
					xEnd = (int)Math.Ceiling(edgeX[0]);
					left = 1;
					right = 0;
				}

				int firstX = xStart;
				int lastX = xEnd;
				if (firstX < 0) firstX = 0;
				if (lastX > width) lastX = width;

				double stepRed = (edgeRed[right] - edgeRed[left]) / (xEnd - xStart);
				double stepGreen = (edgeGreen[right] - edgeGreen[left]) / (xEnd - xStart);
				double stepBlue = (edgeBlue[right] - edgeBlue[left]) / (xEnd - xStart);
				double red = edgeRed[left] + (firstX - xStart) * stepRed; // from point
				double green = edgeGreen[left] + (firstX - xStart) * stepGreen;
				double blue = edgeBlue[left] + (firstX - xStart) * stepBlue;
				for (int x = firstX; x < lastX; x++)
				{
					red += stepRed;
					green += stepGreen;
					blue += stepBlue;
					pixel[redIndex] = (byte)(red * 255 + 0.5);
					pixel[greenIndex] = (byte)(green * 255 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255 + 0.5);
					// Writes four bytes into the flat array. Since x stays between 0 and width - 1
					// after clipping, the write never reaches into the next row.
					Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
				}
			}
		}
	}
}
