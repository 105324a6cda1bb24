/*
 * Rasterizes shading dictionaries into pixel surfaces by taking each device pixel back into
 * shading space and finding its color there. Three surface shapes are served by parallel
 * overloads: strip surfaces with int rows, strip surfaces with byte rows, and flat
 * PdfRenderingSurface bitmaps backed by either ints or bytes. FreeConfig evaluates the shading
 * function per pixel inside a Domain rectangle. QuoteDockingPane and OpenPath precompute a
 * 256-entry color table and index it by a parameter found for each pixel. GenerateResource and
 * TogglePane pull vertices from a RegistryProvider and pass triangles to FillTriangle, which fills
 * them scanline by scanline through IntersectScanline, interpolating color linearly.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia

{
	/// <summary>
	/// Every member is static and the class keeps no fields, so each call allocates its own color
	/// table and scratch buffers.
	/// </summary>
	internal class DirectoryTable
	{
		/// <summary>
		/// Number of entries in the precomputed color tables. Each entry is four bytes, which is
		/// why those tables are 1024 bytes long and why clamped indexes stop at 255.
		/// </summary>
		internal const int ColorTableSize = 256;

		/// <summary>
		/// Builds the matrix that takes a device pixel into shading space. The shading's own Matrix
		/// entry is read if present and inverted, the device matrix is inverted, and the two are
		/// combined through Multiply with its second argument set to true. That argument fixes the
		/// order of the two inversions, and swapping it would change the result whenever both
		/// matrices differ from identity.
		/// </summary>
		static PdfMatrix ComputePixelToShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			// Starts from a default-constructed matrix, which is used as is when the shading has
			// no Matrix array.
			PdfMatrix shadingMatrix = new PdfMatrix();

			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			// The device matrix takes shading-space points to pixels, so its inverse is the step
			// from a pixel back toward shading space.
			PdfMatrix matrixSkia = new PdfMatrix (matrix);
			matrixSkia.Invert();

			PdfMatrix matrix_shading = new PdfMatrix(shadingMatrix);
			matrix_shading.Invert();

			matrixSkia.Multiply(matrix_shading, true);

			return matrixSkia;
		}

		/// <summary>
		/// Finds where the edge from (x0, y0) to (x1, y1) crosses the horizontal line at y, writes
		/// that x through the ref parameter, and returns true only when a crossing exists. The
		/// accepted range is half-open: the lower endpoint counts and the upper one does not. As a
		/// result, a triangle's middle vertex is counted by only one of its two edges, and a row
		/// through the triangle yields two crossings rather than three.
		/// </summary>
		static bool IntersectScanline(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			// Rejecting horizontal edges here keeps y1 - y0 nonzero in the division below.
			if (y0 == y1)
			{
				return false;
			}

			if (y0 < y1)
			{
				if (y < y0 || y >= y1)
				{
					return false;
				}
			}
			else
			{
				if (y < y1 || y >= y0)
				{
					return false;
				}
			}

			// Example: for the edge (0,0)-(10,10), y = 4 gives x = 0 + 10 * 4 / 10 = 4, while y =
			// 10 is rejected above because the upper end is excluded.
			x = (x0 + (x1 - x0) * (y - y0) / (y1 - y0));

			return true;
		}

		/// <summary>
		/// Fills an int-row strip surface by evaluating the shading function at every pixel. Each
		/// (column, row) is transformed into shading space and skipped when it falls outside the
		/// Domain rectangle. Otherwise CalculateColor is called with the two coordinates as inputs.
		/// Skipped pixels keep whatever the surface already held.
		/// </summary>
		internal static void FreeConfig(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix pixelToShading = ComputePixelToShadingMatrix(shading, matrix);
			if (pixelToShading == null)
			{
				return;
			}

			// Domain is read as xMin, xMax, yMin, yMax, and the unit square 0..1 by 0..1 is used
			// when the entry is absent. A present array holding fewer than four numbers ends the
			// fill instead of being read past its end.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}

			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			var width = surface.Width;
			var height = surface.Height;

			// The input, color and pixel buffers are allocated once and reused for every pixel.
			// pixel[3] carries the alpha byte for the whole call.
			double[] inputs = new double[2];
			double[] colors;

			byte[] pixel = new byte[4];
			pixel[3] = ((byte)alpha);

			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					pixelToShading.TransformPoint(ref x, ref y);

					// The bounds are inclusive, so a point exactly on an edge of the Domain is
					// still shaded. Example with the default Domain: a pixel mapping to (1.0, 0.5)
					// is drawn, and one mapping to (1.01, 0.5) is skipped.
					if (x < xMin)
						continue;

					if (x > xMax)
						continue;

					if (y < yMin)
						continue;

					if (y > yMax)
						continue;

					inputs[0] = x;
					inputs[1] = y;

					colors = shading.CalculateColor(inputs);
					// ConvertToRgb writes the converted color into pixel starting at index 0, in
					// the red, green, blue order that the packing below reads.
					shading.ColorSpace.ConvertToRgb(colors, 0, pixel, 0, renderingIntent);

					// Packs the pixel as ARGB in one int, with alpha in the top byte followed by
					// red, green and blue. Example: alpha 255 with rgb (16, 32, 48) gives
					// 0xFF102030. When alpha is above 127, the shift sets the sign bit, so the int
					// is negative.
					var color = ((alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + (pixel[2]));
					bitmap[row][column] = color;
				}
			}
		}

		/// <summary>
		/// Does the same per-pixel evaluation as the int strip overload, but each row is a byte
		/// array with four bytes per pixel in R, G, B, A order. The whole pixel buffer is therefore
		/// copied to offset column * 4.
		/// </summary>
		internal static void FreeConfig(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix pixelToShading = ComputePixelToShadingMatrix(shading, matrix);
			if (pixelToShading == null)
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

			var width = surface.Width;
			var height = surface.Height;

			double[] inputs = new double[2];
			double[] colors;

			byte[] pixel = new byte[4];
			pixel[3] = ((byte)alpha);

			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					pixelToShading.TransformPoint(ref x, ref y);

					if (x < xMin)
						continue;

					if (x > xMax)
						continue;

					if (y < yMin)
						continue;

					if (y > yMax)
						continue;

					inputs[0] = x;
					inputs[1] = y;

					colors = shading.CalculateColor(inputs);
					shading.ColorSpace.ConvertToRgb(colors, 0, pixel, 0, renderingIntent);

					// Example: column 5 writes bytes 20 to 23 of its row, and the alpha byte set
					// before the loop goes out with every pixel.
					System.Buffer.BlockCopy(pixel, 0, bitmap[row], (column * 4), 4);
				}
			}
		}

		/// <summary>
		/// Fills a strip surface with a gradient along the segment from (x0, y0) to (x1, y1). Each
		/// pixel is taken into shading space and projected onto that segment, giving t = 0 at the
		/// start point and t = 1 at the end, and t selects one of 256 precomputed colors. Beyond
		/// either end, the matching Extend flag chooses between clamping to the end color and
		/// leaving the pixel as it was.
		/// </summary>
		internal static void QuoteDockingPane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Coords must hold at least four numbers; otherwise nothing is drawn.
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var x1 = coords.GetElementAsNumber(2);
			var y1 = coords.GetElementAsNumber(3);

			var t0 = 0.0;
			var t1 = 1.0;

			// Domain gives the range of function inputs that t = 0..1 is spread over. It defaults
			// to 0..1 and is read only when at least two numbers are present.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			var width = surface.Width;
			var height = surface.Height;

			var xDif = x1 - x0;
			var yDif = y1 - y0;

			// Squared length of the axis, used as the divisor of the projection below.
			var dsquared = xDif * xDif + yDif * yDif;

			// Inverse of the device matrix, which carries pixels back into the coordinate space
			// that Coords is expressed in.
			var matrix_shading = new PdfMatrix(matrix);
			matrix_shading.Invert();
			int[][] bitmap = surface.Bitmap;

			// An int row holds each pixel as an ARGB int, so on little-endian machines its bytes
			// run blue, green, red, alpha. The table uses that byte order because BlockCopy moves
			// raw bytes into the int array.
			var iAlphaByte = 3;
			var iRedByte = 2;
			var iGreenByte = 1;
			var iBlueByte = 0;

			double[] inputs = new double[1];

			double[] colors;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			// Entry i holds the color for input t0 + (t1 - t0) * i / 256. Example with Domain
			// 0..1: entry 0 uses 0, entry 128 uses 0.5, and entry 255 uses 255/256, about 0.996.
			for (int i = 0; i < ColorTableSize; i++)
			{
				inputs[0] = (((t1 - t0) * i / 256.0) + t0);
				colors = shading.CalculateColor(inputs);
				shading.ColorSpace.ConvertToRgb(colors, 0, rgb, 0, renderingIntent);

				colorTable[4 * i + iAlphaByte] = ((byte)(alpha));
				colorTable[4 * i + iRedByte] = rgb[0];
				colorTable[4 * i + iGreenByte] = rgb[1];
				colorTable[4 * i + iBlueByte] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					matrix_shading.TransformPoint(ref x, ref y);

					// Projects the pixel onto the axis, scaled so the start point gives 0 and the
					// end point gives 1. Example: with axis (0,0)-(100,0), the point (25, 40)
					// gives t = 2500 / 10000 = 0.25, which maps to index 63.
					var t = (((x - x0) * xDif + (y - y0) * yDif) / dsquared);
					// The cast truncates toward zero, so any t between -1/255 and 0 still yields
					// index 0 and counts as inside the axis.
					var index = (int)(t * 255);

					// Before the start, the pixel is drawn with entry 0 only if Extend[0] is set.
					// Past the end, it is drawn with entry 255 only if Extend[1] is set. A pixel
					// that is skipped keeps its existing value.
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					else if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					// Copies the entry's four bytes to byte offset column * 4 of the int row,
					// which is the int at index column.
					System.Buffer.BlockCopy(colorTable, (index * 4), bitmap[row], (column * 4), 4);
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the strip axial fill. The projection and Extend handling are
		/// identical, but table entries are laid out R, G, B, A to match the surface's byte order.
		/// </summary>
		internal static void QuoteDockingPane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var x1 = coords.GetElementAsNumber(2);
			var y1 = coords.GetElementAsNumber(3);

			var t0 = 0.0;
			var t1 = 1.0;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			var width = surface.Width;
			var height = surface.Height;

			var xDif = x1 - x0;
			var yDif = y1 - y0;

			var dsquared = xDif * xDif + yDif * yDif;

			var matrix_shading = new PdfMatrix(matrix);
			matrix_shading.Invert();

			var iRedByte = 0;
			var iGreenByte = 1;
			var iBlueByte = 2;
			var iAlphaByte = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] inputs = new double[1];

			double[] colors;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			for (int i = 0; i < ColorTableSize; i++)
			{
				inputs[0] = (((t1 - t0) * i / 256.0) + t0);
				colors = shading.CalculateColor(inputs);
				shading.ColorSpace.ConvertToRgb(colors, 0, rgb, 0, renderingIntent);

				colorTable[4 * i + iAlphaByte] = ((byte)(alpha));
				colorTable[4 * i + iRedByte] = rgb[0];
				colorTable[4 * i + iGreenByte] = rgb[1];
				colorTable[4 * i + iBlueByte] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					matrix_shading.TransformPoint(ref x, ref y);

					var t = (((x - x0) * xDif + (y - y0) * yDif) / dsquared);
					var index = (int)(t * 255);

					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					else if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					System.Buffer.BlockCopy(colorTable, (index * 4), bitmap[row], (column * 4), 4);
				}
			}
		}

		/// <summary>
		/// Fills a strip surface with a two-circle gradient. For each pixel it solves for s such
		/// that the pixel lies on the circle interpolated between circle 0 (x0, y0, r0) and circle
		/// 1 (x1, y1, r1). That circle has centre (x0 + s(x1 - x0), y0 + s(y1 - y0)) and radius r0
		/// + s(r1 - r0). The resulting s is then looked up in a 256-entry color table. Substituting
		/// the circle into the pixel's distance gives a·s² + c·s + e = 0, with the coefficients
		/// computed below.
		/// </summary>
		internal static void OpenPath(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Six numbers are needed: both centres and both radii.
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var r0 = coords.GetElementAsNumber(2);
			var x1 = coords.GetElementAsNumber(3);
			var y1 = coords.GetElementAsNumber(4);
			var r1 = coords.GetElementAsNumber(5);

			var t0 = 0.0;
			var t1 = 1.0;

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			// a depends only on the two circles, so it is computed once. It is zero when the
			// distance between the centres equals the difference of the radii, which makes the
			// equation linear. Example: circles (0,0,10) and (5,0,5) give a = 25 - 25 = 0.
			var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			var width = surface.Width;
			var height = surface.Height;

			var matrix_shading = new PdfMatrix(matrix);
			matrix_shading.Invert();

			// Set when circle 1 lies inside circle 0, meaning r0 > r1 and the centre distance is
			// below r0 - r1. The distance is truncated to an int before the comparison. Example:
			// centres 2.9 apart with radii 10 and 7 give d = 2 < 3, which counts as inside.
			bool secondCircleInside = false;

			if (r0 > r1)
			{
				var d = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (d < r0 - r1)
				{
					secondCircleInside = true;
				}
			}

			var iAlphaByte = 3;
			var iRedByte = 2;
			var iGreenByte = 1;
			var iBlueByte = 0;

			int[][] bitmap = surface.Bitmap;

			double[] inputs = new double[1];

			double[] colors;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			for (int i = 0; i < ColorTableSize; i++)
			{
				inputs[0] = (((t1 - t0) * i / 256.0) + t0);
				colors = shading.CalculateColor(inputs);
				shading.ColorSpace.ConvertToRgb(colors, 0, rgb, 0, renderingIntent);

				colorTable[4 * i + iAlphaByte] = ((byte)(alpha));
				colorTable[4 * i + iRedByte] = rgb[0];
				colorTable[4 * i + iGreenByte] = rgb[1];
				colorTable[4 * i + iBlueByte] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					matrix_shading.TransformPoint(ref x, ref y);

					// c and e are the per-pixel coefficients of a·s² + c·s + e = 0. e is negative
					// exactly when the pixel lies inside circle 0.
					var c = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					var e = ((x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0);

					double s;

					// With a == 0 the equation reduces to c·s + e = 0, so s = -e / c. In this case
					// the discriminant and radius checks below are not applied.
					if (a == 0)
					{
						s = -e / c;
					}
					else
					{
						// No real root means no interpolated circle passes through the pixel, so
						// the pixel is left untouched.
						var discriminant = c * c - 4 * a * e;

						if (discriminant < 0)
						{
							continue;
						}

						var square = Math.Sqrt(discriminant);

						double roota, rootb;
						// Orders the two roots so that roota ≤ rootb whatever the sign of a.
						// Example: a = 1, c = -3, e = 2 gives roots 1 and 2, and a = -1, c = 3, e
						// = -2 gives the same pair, still with roota = 1 and rootb = 2.
						if (a > 0)
						{
							roota = (-c - square) / (2 * a);
							rootb = (-c + square) / (2 * a);
						}
						else
						{
							rootb = (-c - square) / (2 * a);
							roota = (-c + square) / (2 * a);
						}

						// When circle 1 is nested in circle 0, the smaller root is used unless it
						// is negative and Extend[0] is off. Otherwise the larger root is used
						// unless it exceeds 1 and Extend[1] is off. In each case the other root is
						// the fallback.
						if (secondCircleInside)
						{
							if (roota >= 0 || shading.Extend[0])
							{
								s = roota;
							}
							else
							{
								s = rootb;
							}
						}
						else
						{
							if (rootb <= 1 || shading.Extend[1])
							{
								s = rootb;
							}
							else
							{
								s = roota;
							}
						}

						// A negative interpolated radius describes no circle, so such a pixel is
						// skipped.
						if (r0 + s * (r1 - r0) < 0)
						{
							continue;
						}
					}

					// Maps s onto the table, with s = 0 giving entry 0 and s = 1 giving entry 255.
					// Values outside that range follow the same Extend rules as the axial fill.
					var index = (int)(s * 255);

					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}

					if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					System.Buffer.BlockCopy(colorTable, (index * 4), bitmap[row], (column * 4), 4);
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the strip two-circle fill. Root selection and the Extend rules
		/// are the same; only the table byte order (R, G, B, A) and the bitmap type differ.
		/// </summary>
		internal static void OpenPath(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var r0 = coords.GetElementAsNumber(2);
			var x1 = coords.GetElementAsNumber(3);
			var y1 = coords.GetElementAsNumber(4);
			var r1 = coords.GetElementAsNumber(5);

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

			var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			var width = surface.Width;
			var height = surface.Height;

			var matrix_shading = new PdfMatrix(matrix);
			matrix_shading.Invert();

			bool secondCircleInside = false;

			if (r0 > r1)
			{
				var d = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (d < r0 - r1)
				{
					secondCircleInside = true;
				}
			}

			var iAlphaByte = 3;
			var iRedByte = 0;
			var iGreenByte = 1;
			var iBlueByte = 2;

			byte[][] bitmap = surface.Bitmap;

			double[] inputs = new double[1];

			double[] colors;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			for (int i = 0; i < ColorTableSize; i++)
			{
				inputs[0] = (((t1 - t0) * i / 256.0) + t0);
				colors = shading.CalculateColor(inputs);
				shading.ColorSpace.ConvertToRgb(colors, 0, rgb, 0, renderingIntent);

				colorTable[4 * i + iAlphaByte] = ((byte)(alpha));
				colorTable[4 * i + iRedByte] = rgb[0];
				colorTable[4 * i + iGreenByte] = rgb[1];
				colorTable[4 * i + iBlueByte] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;

					matrix_shading.TransformPoint(ref x, ref y);

					var c = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					var e = ((x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0);

					double s;

					if (a == 0)
					{
						s = -e / c;
					}
					else
					{
						var discriminant = c * c - 4 * a * e;

						if (discriminant < 0)
						{
							continue;
						}

						var square = Math.Sqrt(discriminant);

						double roota, rootb;
						if (a > 0)
						{
							roota = (-c - square) / (2 * a);
							rootb = (-c + square) / (2 * a);
						}
						else
						{
							rootb = (-c - square) / (2 * a);
							roota = (-c + square) / (2 * a);
						}

						if (secondCircleInside)
						{
							if (roota >= 0 || shading.Extend[0])
							{
								s = roota;
							}
							else
							{
								s = rootb;
							}
						}
						else
						{
							if (rootb <= 1 || shading.Extend[1])
							{
								s = rootb;
							}
							else
							{
								s = roota;
							}
						}

						if (r0 + s * (r1 - r0) < 0)
						{
							continue;
						}
					}

					var index = (int)(s * 255);

					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}

					if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					System.Buffer.BlockCopy(colorTable, (index * 4), bitmap[row], (column * 4), 4);
				}
			}
		}

		/// <summary>
		/// Draws a triangle-stream shading. A RegistryProvider is set up from the shading, then
		/// vertices are read one at a time until its ProcessClient becomes true. The flag returned
		/// with each vertex decides how the new vertex forms a triangle with earlier ones, and
		/// every pass through the loop fills exactly one triangle.
		/// </summary>
		internal static void GenerateResource(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			RegistryProvider provider = new RegistryProvider();
			// If GenerateOptions rejects the shading, nothing is drawn.
			if (!provider.GenerateOptions(shading))
			{
				return;
			}

			// The three slots are created up front so a triangle can always be assembled, and they
			// are replaced as vertices arrive.
			var triangle = new AssemblyInvoker[] { new AssemblyInvoker(), new AssemblyInvoker(), new AssemblyInvoker() };

			while (!provider.ProcessClient)
			{
				AssemblyInvoker vertex = new AssemblyInvoker();

				// Flag 0 starts a new triangle: the vertex just read becomes slot 0, and two more
				// vertices are read into slots 1 and 2 without looking at their flags. Flag 1
				// keeps the edge from old slot 1 to old slot 2. Any other nonzero flag keeps the
				// edge from slot 0 to old slot 2. In every case the new vertex completes the
				// triangle.
				int flag = provider.ResolveTreeNode(vertex, matrix, renderingIntent);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; ++i)
					{
						provider.ResolveTreeNode(triangle[i], matrix, renderingIntent);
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
		/// Same triangle-stream walk as the int overload, passing each triangle to the byte-row
		/// FillTriangle.
		/// </summary>
		internal static void GenerateResource(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			RegistryProvider provider = new RegistryProvider();
			if (!provider.GenerateOptions(shading))
			{
				return;
			}

			var triangle = new AssemblyInvoker[] { new AssemblyInvoker(), new AssemblyInvoker(), new AssemblyInvoker() };

			while (!provider.ProcessClient)
			{
				AssemblyInvoker vertex = new AssemblyInvoker();

				int flag = provider.ResolveTreeNode(vertex, matrix, renderingIntent);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; ++i)
					{
						provider.ResolveTreeNode(triangle[i], matrix, renderingIntent);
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
		/// Draws a lattice shading. VerticesPerRow vertices are read for each row, and two rows are
		/// held in one array split into halves. Each pair of adjacent rows is cut into
		/// 2·(VerticesPerRow - 1) triangles.
		/// </summary>
		internal static void TogglePane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// At least two vertices per row are needed to form a quad. The upper bound keeps
			// verticesPerRow * 2 from overflowing. Example: 3 per row allocates 6 slots.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			RegistryProvider provider = new RegistryProvider();
			if (!provider.GenerateOptions(shading))
			{
				return;
			}

			// Slots 0..n-1 hold one row and slots n..2n-1 hold the other; which half is the
			// previous row alternates.
			var vertices = new AssemblyInvoker[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new AssemblyInvoker();
			}

			if (!provider.BatchBuildTemplate(vertices, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}

			// currentRow names the half holding the previous row (first), and the next row is read
			// into the other half (second); the roles then swap. Example with n = 3: the first
			// pass reads into 3..5 and pairs it with 0..2, and the next pass reads into 0..2 and
			// pairs it with 3..5.
			var currentRow = 0;
			// The loop exits only through the return taken when a row cannot be read.
			while (true)
			{
				var first = currentRow * verticesPerRow;
				var second = (1 - currentRow) * verticesPerRow;

				if (!provider.BatchBuildTemplate(vertices, second, verticesPerRow, matrix, renderingIntent))
				{
					return;
				}

				// The same three-slot array is reused for both triangles of every quad.
				AssemblyInvoker[] triangle = new AssemblyInvoker[3];

				// For column i, the quad between the two rows is cut along the diagonal from
				// first+i to second+i-1. That gives one triangle with the previous row's vertex
				// i-1 and one with the new row's vertex i. Example with n = 3, first = 0, second =
				// 3, i = 1: the triangles use slots (1, 3, 0) and (1, 3, 4).
				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = vertices[first + i];
					triangle[1] = vertices[second + i - 1];
					triangle[2] = vertices[first + i - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[second + i];
					FillTriangle(surface, alpha, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Byte-row counterpart of the lattice walk, with the same row pairing and triangle split.
		/// </summary>
		internal static void TogglePane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			RegistryProvider provider = new RegistryProvider();
			if (!provider.GenerateOptions(shading))
			{
				return;
			}

			var vertices = new AssemblyInvoker[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new AssemblyInvoker();
			}

			if (!provider.BatchBuildTemplate(vertices, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}

			var currentRow = 0;
			while (true)
			{
				var first = currentRow * verticesPerRow;
				var second = (1 - currentRow) * verticesPerRow;

				if (!provider.BatchBuildTemplate(vertices, second, verticesPerRow, matrix, renderingIntent))
				{
					return;
				}

				AssemblyInvoker[] triangle = new AssemblyInvoker[3];

				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = vertices[first + i];
					triangle[1] = vertices[second + i - 1];
					triangle[2] = vertices[first + i - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[second + i];
					FillTriangle(surface, alpha, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scanline-fills one triangle on an int strip surface. Each vertex's firstWindow and
		/// currentSession are read as x and y, and valuesMap, valuesToken and queryInitialized as
		/// three color components scaled so that 1.0 becomes 255. For each row it collects the two
		/// edge crossings from IntersectScanline, interpolates the components along those edges,
		/// and steps them linearly across the span between them.
		/// </summary>
		static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, AssemblyInvoker[] triangle)
		{
			double yMin = triangle[0].currentSession;
			double yMax = triangle[0].currentSession;

			for (int i = 1; i < 3; i++)
			{
				if (yMin > triangle[i].currentSession)
				{
					yMin = triangle[i].currentSession;
				}

				if (yMax < triangle[i].currentSession)
				{
					yMax = triangle[i].currentSession;
				}
			}

			// When all three vertices share one y, no row can cross the triangle, so it is
			// skipped.
			if (yMin == yMax)
			{
				return;
			}

			// Rows run from floor(yMin) to ceil(yMax) and are clipped to the surface. Only rows
			// whose integer y lies in an edge's half-open range produce crossings. Example: y from
			// 2.4 to 7.6 visits rows 2 to 8, and only rows 3 to 7 get spans.
			var firstRow = (int)Math.Floor(yMin);
			var lastRow = (int)Math.Ceiling(yMax);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			var width = surface.Width;
			var height = surface.Height;

			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeC0 = new double[3];
			double[] edgeC1 = new double[3];
			double[] edgeC2 = new double[3];

			var iRedByte = 2;
			var iGreenByte = 1;
			var iBlueByte = 0;
			var iAlphaByte = 3;

			int[][] bitmap = surface.Bitmap;

			pixel[iAlphaByte] = ((byte)(alpha));

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int row = firstRow; row <= lastRow; row++)
			{
				// count is the next free crossing slot, and edgeX[count] receives the crossing by
				// reference. There are three slots because each row is tested against all three
				// edges.
				int count = 0;

				for (int i = 0; i < 3; i++)
				{
					AssemblyInvoker start = triangle[i];
					AssemblyInvoker end = (triangle[(i + 1) % 3]);

					var intersects = IntersectScanline(row, start.firstWindow, start.currentSession, end.firstWindow, end.currentSession, ref edgeX[count]);
					if (intersects)
					{
						// Each color component is interpolated along the edge by the same
						// fraction, (row - y_start) / (y_end - y_start), that gave x. The
						// denominator is nonzero because IntersectScanline rejects horizontal
						// edges.
						edgeC0[count] = start.valuesMap + (end.valuesMap - start.valuesMap) * (row - start.currentSession) / (end.currentSession - start.currentSession);
						edgeC1[count] = start.valuesToken + (end.valuesToken - start.valuesToken) * (row - start.currentSession) / (end.currentSession - start.currentSession);
						edgeC2[count] = start.queryInitialized + (end.queryInitialized - start.queryInitialized) * (row - start.currentSession) / (end.currentSession - start.currentSession);

						++count;
					}
				}

				// Rows that do not yield exactly two crossings are left unfilled.
				if (count == 2)
				{
					int left;
					int right;
					int startIndex;
					int endIndex;

					// Orders the crossings left to right and keeps each one's edge colors with it.
					// The span is then widened outward to whole pixels.
					if ((edgeX[0]) < (edgeX[1]))
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						startIndex = 0;
						endIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						startIndex = 1;
						endIndex = 0;
					}

					int xStart = left;
					int xEnd = right;

					if (xStart < 0)
					{
						xStart = 0;
					}

					// xEnd is exclusive, so clipping it to width keeps the last written column at
					// width - 1.
					if (xEnd > width)
					{
						xEnd = width;
					}

					// The color step per pixel is taken over the unclipped span, so left clipping
					// is made up by advancing the start color by (xStart - left) steps. Example: a
					// span from left = -2 to right = 8 with red going from 0 to 1 gives dc0 = 0.1,
					// and with xStart = 0 c0 starts at 0.2.
					double dc0 = (edgeC0[endIndex] - edgeC0[startIndex]) / (right - left);
					double dc1 = (edgeC1[endIndex] - edgeC1[startIndex]) / (right - left);
					double dc2 = (edgeC2[endIndex] - edgeC2[startIndex]) / (right - left);

					double c0 = edgeC0[startIndex] + (xStart - left) * dc0;
					double c1 = edgeC1[startIndex] + (xStart - left) * dc1;
					double c2 = edgeC2[startIndex] + (xStart - left) * dc2;

					for (int column = xStart; column < xEnd; column++)
					{
						c0 += dc0;
						c1 += dc1;
						c2 += dc2;

						// Components are scaled to 0..255 and rounded by adding 0.5 before the
						// byte cast. Example: 0.5 becomes 128.
						pixel[iRedByte] = ((byte)(c0 * 255.0 + 0.5));
						pixel[iGreenByte] = ((byte)(c1 * 255.0 + 0.5));
						pixel[iBlueByte] = ((byte)(c2 * 255.0 + 0.5));

						// pixel holds B, G, R, A to match the int layout, so its four bytes land
						// as the int at index column.
						System.Buffer.BlockCopy(pixel, 0, bitmap[row], (column * 4), 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the strip triangle fill; only the pixel byte order (R, G, B, A)
		/// and the bitmap type differ.
		/// </summary>
		static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, AssemblyInvoker[] triangle)
		{
			double yMin = triangle[0].currentSession;
			double yMax = triangle[0].currentSession;

			for (int i = 1; i < 3; i++)
			{
				if (yMin > triangle[i].currentSession)
				{
					yMin = triangle[i].currentSession;
				}

				if (yMax < triangle[i].currentSession)
				{
					yMax = triangle[i].currentSession;
				}
			}

			if (yMin == yMax)
			{
				return;
			}

			var firstRow = (int)Math.Floor(yMin);
			var lastRow = (int)Math.Ceiling(yMax);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			var width = surface.Width;
			var height = surface.Height;

			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeC0 = new double[3];
			double[] edgeC1 = new double[3];
			double[] edgeC2 = new double[3];

			var iRedByte = 0;
			var iGreenByte = 1;
			var iBlueByte = 2;
			var iAlphaByte = 3;

			byte[][] bitmap = surface.Bitmap;

			pixel[iAlphaByte] = ((byte)(alpha));

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;

				for (int i = 0; i < 3; i++)
				{
					AssemblyInvoker start = triangle[i];
					AssemblyInvoker end = (triangle[(i + 1) % 3]);

					var intersects = IntersectScanline(row, start.firstWindow, start.currentSession, end.firstWindow, end.currentSession, ref edgeX[count]);
					if (intersects)
					{
						edgeC0[count] = start.valuesMap + (end.valuesMap - start.valuesMap) * (row - start.currentSession) / (end.currentSession - start.currentSession);
						edgeC1[count] = start.valuesToken + (end.valuesToken - start.valuesToken) * (row - start.currentSession) / (end.currentSession - start.currentSession);
						edgeC2[count] = start.queryInitialized + (end.queryInitialized - start.queryInitialized) * (row - start.currentSession) / (end.currentSession - start.currentSession);

						++count;
					}
				}

				if (count == 2)
				{
					int left;
					int right;
					int startIndex;
					int endIndex;

					if ((edgeX[0]) < (edgeX[1]))
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						startIndex = 0;
						endIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						startIndex = 1;
						endIndex = 0;
					}

					int xStart = left;
					int xEnd = right;

					if (xStart < 0)
					{
						xStart = 0;
					}

					if (xEnd > width)
					{
						xEnd = width;
					}

					double dc0 = (edgeC0[endIndex] - edgeC0[startIndex]) / (right - left);
					double dc1 = (edgeC1[endIndex] - edgeC1[startIndex]) / (right - left);
					double dc2 = (edgeC2[endIndex] - edgeC2[startIndex]) / (right - left);

					var c0 = edgeC0[startIndex] + (xStart - left) * dc0;
					var c1 = edgeC1[startIndex] + (xStart - left) * dc1;
					var c2 = edgeC2[startIndex] + (xStart - left) * dc2;

					for (int column = xStart; column < xEnd; column++)
					{
						c0 += dc0;
						c1 += dc1;
						c2 += dc2;

						pixel[iRedByte] = ((byte)(c0 * 255.0 + 0.5));
						pixel[iGreenByte] = ((byte)(c1 * 255.0 + 0.5));
						pixel[iBlueByte] = ((byte)(c2 * 255.0 + 0.5));

						System.Buffer.BlockCopy(pixel, 0, bitmap[row], (column * 4), 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface counterpart of the per-pixel function fill. The surface is checked for an
		/// int or a byte backing, and pixels are addressed as row * width + column in a single
		/// array. A surface with neither backing is left untouched.
		/// </summary>
		internal static void FreeConfig(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix pixelToShading = ComputePixelToShadingMatrix(shading, matrix);
			if (pixelToShading == null)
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

			var width = surface.Width;
			var height = surface.Height;

			double[] inputs = new double[2];
			double[] colors;

			byte[] pixel = new byte[4];
			pixel[3] = ((byte)alpha);

			// The int backing is tried first, and each pixel is packed into one ARGB int as in the
			// strip overload.
			PdfIntRenderingSurface intBitmap = surface as PdfIntRenderingSurface;
			if (intBitmap != null)
			{
				int[] bitmap = intBitmap.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;

						pixelToShading.TransformPoint(ref x, ref y);

						if (x < xMin)
						{
							continue;
						}

						if (x > xMax)
						{
							continue;
						}

						if (y < yMin)
						{
							continue;
						}

						if (y > yMax)
						{
							continue;
						}

						inputs[0] = x;
						inputs[1] = y;

						colors = shading.CalculateColor(inputs);
						shading.ColorSpace.ConvertToRgb(colors, 0, pixel, 0, renderingIntent);

						var color = ((alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + (pixel[2]));
						// Example: with width 100, the pixel at column 3, row 2 lands at index
						// 203.
						bitmap[row * width + column] = color;
					}
				}

				// Returning here stops the byte path from also running on an int-backed surface.
				return;
			}

			PdfByteRenderingSurface byteBitmap = surface as PdfByteRenderingSurface;
			if (byteBitmap != null)
			{
				byte[] bitmap = byteBitmap.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;

						pixelToShading.TransformPoint(ref x, ref y);

						if (x < xMin)
						{
							continue;
						}

						if (x > xMax)
						{
							continue;
						}

						if (y < yMin)
						{
							continue;
						}

						if (y > yMax)
						{
							continue;
						}

						inputs[0] = x;
						inputs[1] = y;

						colors = shading.CalculateColor(inputs);
						shading.ColorSpace.ConvertToRgb(colors, 0, pixel, 0, renderingIntent);

						// The byte backing holds four bytes per pixel, so the same pixel sits at
						// byte offset (2 * 100 + 3) * 4 = 812.
						System.Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface counterpart of the axial fill. The color table's byte order follows
		/// whichever backing the surface has, and the bitmap is held as System.Array so one
		/// BlockCopy call serves both backings.
		/// </summary>
		internal static void QuoteDockingPane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var x1 = coords.GetElementAsNumber(2);
			var y1 = coords.GetElementAsNumber(3);

			var t0 = 0.0;
			var t1 = 1.0;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			var width = surface.Width;
			var height = surface.Height;

			var xDif = x1 - x0;
			var yDif = y1 - y0;

			var dsquared = xDif * xDif + yDif * yDif;

			var matrix_shading = new PdfMatrix(matrix);
			matrix_shading.Invert();

			// Stays null for a surface that is neither int nor byte backed, which skips the whole
			// fill, including building the table.
			System.Array bitmap = null;

			var iAlphaByte = 0;
			var iRedByte = 0;
			var iGreenByte = 0;
			var iBlueByte = 0;

			PdfIntRenderingSurface intBitmap = surface as PdfIntRenderingSurface;
			if (intBitmap != null)
			{
				bitmap = intBitmap.Bitmap;
				iAlphaByte = 3;
				iRedByte = 2;
				iGreenByte = 1;
				iBlueByte = 0;
			}
			else
			{
				PdfByteRenderingSurface byteBitmap = surface as PdfByteRenderingSurface;
				if (byteBitmap != null)
				{
					iRedByte = 0;
					iGreenByte = 1;
					iBlueByte = 2;
					iAlphaByte = 3;

					bitmap = byteBitmap.Bitmap;
				}
			}

			if (bitmap != null)
			{
				double[] inputs = new double[1];

				double[] colors;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];

				for (int i = 0; i < ColorTableSize; i++)
				{
					inputs[0] = (((t1 - t0) * i / 256.0) + t0);
					colors = shading.CalculateColor(inputs);
					shading.ColorSpace.ConvertToRgb(colors, 0, rgb, 0, renderingIntent);

					colorTable[4 * i + iAlphaByte] = ((byte)(alpha));
					colorTable[4 * i + iRedByte] = rgb[0];
					colorTable[4 * i + iGreenByte] = rgb[1];
					colorTable[4 * i + iBlueByte] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;

						matrix_shading.TransformPoint(ref x, ref y);

						var t = (((x - x0) * xDif + (y - y0) * yDif) / dsquared);
						var index = (int)(t * 255);

						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							index = 0;
						}
						else if (index >= ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

						// BlockCopy takes byte offsets for both arrays, so (row * width + column)
						// * 4 addresses the same pixel in an int bitmap or a byte bitmap.
						System.Buffer.BlockCopy(colorTable, (index * 4), bitmap, ((row * width + column) * 4), 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface counterpart of the two-circle fill. Root selection, the radius check and
		/// the Extend rules are unchanged, and the backing is detected as in the flat axial fill.
		/// </summary>
		internal static void OpenPath(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var r0 = coords.GetElementAsNumber(2);
			var x1 = coords.GetElementAsNumber(3);
			var y1 = coords.GetElementAsNumber(4);
			var r1 = coords.GetElementAsNumber(5);

			var t0 = 0.0;
			var t1 = 1.0;

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			var width = surface.Width;
			var height = surface.Height;

			var matrix_shading = new PdfMatrix(matrix);
			matrix_shading.Invert();

			bool secondCircleInside = false;

			if (r0 > r1)
			{
				var d = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (d < r0 - r1)
				{
					secondCircleInside = true;
				}
			}

			System.Array bitmap = null;

			var iAlphaByte = 0;
			var iRedByte = 0;
			var iGreenByte = 0;
			var iBlueByte = 0;

			PdfIntRenderingSurface intBitmap = surface as PdfIntRenderingSurface;
			if (intBitmap != null)
			{
				bitmap = intBitmap.Bitmap;
				iAlphaByte = 3;
				iRedByte = 2;
				iGreenByte = 1;
				iBlueByte = 0;
			}
			else
			{
				PdfByteRenderingSurface byteBitmap = surface as PdfByteRenderingSurface;
				if (byteBitmap != null)
				{
					iRedByte = 0;
					iGreenByte = 1;
					iBlueByte = 2;
					iAlphaByte = 3;

					bitmap = byteBitmap.Bitmap;
				}
			}

			// A surface with neither backing leaves bitmap null, so nothing is computed or drawn.
			if (bitmap != null)
			{
				double[] inputs = new double[1];

				double[] colors;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];

				for (int i = 0; i < ColorTableSize; i++)
				{
					inputs[0] = (((t1 - t0) * i / 256.0) + t0);
					colors = shading.CalculateColor(inputs);
					shading.ColorSpace.ConvertToRgb(colors, 0, rgb, 0, renderingIntent);

					colorTable[4 * i + iAlphaByte] = ((byte)(alpha));
					colorTable[4 * i + iRedByte] = rgb[0];
					colorTable[4 * i + iGreenByte] = rgb[1];
					colorTable[4 * i + iBlueByte] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;

						matrix_shading.TransformPoint(ref x, ref y);

						var c = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						var e = ((x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0);

						double s;

						if (a == 0)
						{
							s = -e / c;
						}
						else
						{
							var discriminant = c * c - 4 * a * e;

							if (discriminant < 0)
							{
								continue;
							}

							var square = Math.Sqrt(discriminant);

							double roota, rootb;
							if (a > 0)
							{
								roota = (-c - square) / (2 * a);
								rootb = (-c + square) / (2 * a);
							}
							else
							{
								rootb = (-c - square) / (2 * a);
								roota = (-c + square) / (2 * a);
							}

							if (secondCircleInside)
							{
								if (roota >= 0 || shading.Extend[0])
								{
									s = roota;
								}
								else
								{
									s = rootb;
								}
							}
							else
							{
								if (rootb <= 1 || shading.Extend[1])
								{
									s = rootb;
								}
								else
								{
									s = roota;
								}
							}

							if (r0 + s * (r1 - r0) < 0)
							{
								continue;
							}
						}

						var index = (int)(s * 255);

						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							index = 0;
						}

						if (index >= ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

						System.Buffer.BlockCopy(colorTable, (index * 4), bitmap, ((row * width + column) * 4), 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface counterpart of the triangle-stream walk, passing each triangle to the
		/// PdfRenderingSurface overload of FillTriangle.
		/// </summary>
		internal static void GenerateResource(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			RegistryProvider provider = new RegistryProvider();
			if (!provider.GenerateOptions(shading))
			{
				return;
			}

			var triangle = new AssemblyInvoker[] { new AssemblyInvoker(), new AssemblyInvoker(), new AssemblyInvoker() };

			while (!provider.ProcessClient)
			{
				AssemblyInvoker vertex = new AssemblyInvoker();

				int flag = provider.ResolveTreeNode(vertex, matrix, renderingIntent);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; ++i)
					{
						provider.ResolveTreeNode(triangle[i], matrix, renderingIntent);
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
		/// Flat-surface counterpart of the lattice walk; the row pairing, triangle split and
		/// stopping rule are the same as in the strip overloads.
		/// </summary>
		internal static void TogglePane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			RegistryProvider provider = new RegistryProvider();
			if (!provider.GenerateOptions(shading))
			{
				return;
			}

			var vertices = new AssemblyInvoker[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new AssemblyInvoker();
			}

			if (!provider.BatchBuildTemplate(vertices, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}

			var currentRow = 0;

			while (true)
			{
				var first = currentRow * verticesPerRow;
				var second = (1 - currentRow) * verticesPerRow;

				if (!provider.BatchBuildTemplate(vertices, second, verticesPerRow, matrix, renderingIntent))
				{
					return;
				}

				AssemblyInvoker[] triangle = new AssemblyInvoker[3];

				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = vertices[first + i];
					triangle[1] = vertices[second + i - 1];
					triangle[2] = vertices[first + i - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[second + i];
					FillTriangle(surface, alpha, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Flat-surface counterpart of the triangle scanline fill. It picks the byte order from the
		/// surface's backing and writes by byte offset into one array.
		/// </summary>
		static void FillTriangle(PdfRenderingSurface surface, int alpha, AssemblyInvoker[] triangle)
		{
			double yMin = triangle[0].currentSession;
			double yMax = triangle[0].currentSession;

			for (int i = 1; i < 3; i++)
			{
				if (yMin > triangle[i].currentSession)
				{
					yMin = triangle[i].currentSession;
				}

				if (yMax < triangle[i].currentSession)
				{
					yMax = triangle[i].currentSession;
				}
			}

			if (yMin == yMax)
			{
				return;
			}

			var firstRow = (int)Math.Floor(yMin);
			var lastRow = (int)Math.Ceiling(yMax);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			var width = surface.Width;
			var height = surface.Height;

			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeC0 = new double[3];
			double[] edgeC1 = new double[3];
			double[] edgeC2 = new double[3];

			System.Array bitmap = null;

			var iRedByte = 0;
			var iGreenByte = 0;
			var iBlueByte = 0;
			var iAlphaByte = 0;

			PdfIntRenderingSurface intBitmap = surface as PdfIntRenderingSurface;
			if (intBitmap != null)
			{
				bitmap = intBitmap.Bitmap;
				iAlphaByte = 3;
				iRedByte = 2;
				iGreenByte = 1;
				iBlueByte = 0;
			}
			else
			{
				PdfByteRenderingSurface byteBitmap = surface as PdfByteRenderingSurface;
				if (byteBitmap != null)
				{
					iRedByte = 0;
					iGreenByte = 1;
					iBlueByte = 2;
					iAlphaByte = 3;

					bitmap = byteBitmap.Bitmap;
				}
			}

			// The alpha byte is set once for the whole triangle; only the three color bytes change
			// from pixel to pixel.
			pixel[iAlphaByte] = ((byte)(alpha));

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;

				for (int i = 0; i < 3; i++)
				{
					AssemblyInvoker start = triangle[i];
					AssemblyInvoker end = (triangle[(i + 1) % 3]);

					var intersects = IntersectScanline(row, start.firstWindow, start.currentSession, end.firstWindow, end.currentSession, ref edgeX[count]);
					if (intersects)
					{
						edgeC0[count] = start.valuesMap + (end.valuesMap - start.valuesMap) * (row - start.currentSession) / (end.currentSession - start.currentSession);
						edgeC1[count] = start.valuesToken + (end.valuesToken - start.valuesToken) * (row - start.currentSession) / (end.currentSession - start.currentSession);
						edgeC2[count] = start.queryInitialized + (end.queryInitialized - start.queryInitialized) * (row - start.currentSession) / (end.currentSession - start.currentSession);

						++count;
					}
				}

				if (count == 2)
				{
					int left;
					int right;
					int startIndex;
					int endIndex;

					if ((edgeX[0]) < (edgeX[1]))
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						startIndex = 0;
						endIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						startIndex = 1;
						endIndex = 0;
					}

					int xStart = left;
					int xEnd = right;

					if (xStart < 0)
					{
						xStart = 0;
					}

					if (xEnd > width)
					{
						xEnd = width;
					}

					double dc0 = (edgeC0[endIndex] - edgeC0[startIndex]) / (right - left);
					double dc1 = (edgeC1[endIndex] - edgeC1[startIndex]) / (right - left);
					double dc2 = (edgeC2[endIndex] - edgeC2[startIndex]) / (right - left);

					var c0 = edgeC0[startIndex] + (xStart - left) * dc0;
					var c1 = edgeC1[startIndex] + (xStart - left) * dc1;
					var c2 = edgeC2[startIndex] + (xStart - left) * dc2;

					for (int column = xStart; column < xEnd; column++)
					{
						c0 += dc0;
						c1 += dc1;
						c2 += dc2;

						pixel[iRedByte] = ((byte)(c0 * 255.0 + 0.5));
						pixel[iGreenByte] = ((byte)(c1 * 255.0 + 0.5));
						pixel[iBlueByte] = ((byte)(c2 * 255.0 + 0.5));

						// The offset is in bytes for both backings, as in the flat axial fill.
						System.Buffer.BlockCopy(pixel, 0, bitmap, ((row * width + column) * 4), 4);
					}
				}
			}
		}
	}
}
