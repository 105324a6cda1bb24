/*
 * Rasterises PDF-style shadings into 32-bit pixel buffers: function-based shadings (JoinPlugin),
 * axial shadings (PrintDockingPane), radial shadings (ChangeNode), free-form triangle meshes
 * (PrintServer) and lattice meshes (ConnectActivity). Each routine has three overloads: a strip
 * surface with int rows, a strip surface with byte rows, and a generic surface whose single flat
 * Bitmap is identified as int or byte at run time. The first three kinds map every device pixel
 * back through the inverted transform into shading space, find a colour there, convert it to RGB
 * and write it with the given alpha. Axial and radial shadings look colours up in a 256-entry
 * table built across the Domain. The two mesh kinds pass vertex triples to ProcessLine, which
 * fills each triangle scanline by scanline. Int targets receive bytes in B,G,R,A order and byte
 * targets in R,G,B,A order.
 */
using System;
using Foundation;
using CoreGraphics;
using MivaFen.Rendering;

using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds only static routines and one constant. It keeps no state between calls; each call
	/// allocates its own tables and buffers.
	/// </summary>
	class EmulatorList
	{
		/// <summary>
		/// Number of entries in the colour lookup table of the axial and radial routines, at four
		/// bytes each. A parameter t is turned into entry (int)(t * 255), so t = 1 lands on entry
		/// 255, and any index of 256 or more goes through the Extend[1] check.
		/// </summary>
		internal const int addressInstance = 256;

		/// <summary>
		/// Builds the map from device pixels to shading space by combining the inverse of the
		/// device transform with the inverse of the shading's own Matrix entry. When that entry is
		/// missing or is not an array, the default PdfMatrix is used in its place. Invert is called
		/// on matrices constructed from the inputs, not on the transform argument itself.
		/// </summary>
		private static PdfMatrix GetShadingInverseMatrix(GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix currentCoord = new PdfMatrix();
			// When present, the entry is read as six numbers in the order a b c d e f.
			PdfCosArray cosMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (cosMatrix != null)
				currentCoord = new PdfMatrix(cosMatrix.GetElementAsNumber(0),
											 cosMatrix.GetElementAsNumber(1),
											 cosMatrix.GetElementAsNumber(2),
											 cosMatrix.GetElementAsNumber(3),
											 cosMatrix.GetElementAsNumber(4),
											 cosMatrix.GetElementAsNumber(5));

			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			var tmpMatrix = new PdfMatrix(currentCoord);
			tmpMatrix.Invert();

			matrix.Multiply(tmpMatrix, true);
			return matrix;
		}

		/// <summary>
		/// Finds where the horizontal line y = scanY crosses the segment (x0,y0)-(x1,y1) and writes
		/// that x through the ref argument. Horizontal segments return false because they have no
		/// single crossing, and both endpoints count as inside the segment. Example: for the
		/// segment (0,0)-(10,20) at scanY 5, x = 0 + 10 * 5 / 20 = 2.5.
		/// </summary>
		private static bool IntersectScanline(int scanY, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1)
				return false;

			// The range test is written for both directions, so the segment may run upward or
			// downward.
			if (y0 < y1)
			{
				if (scanY < y0 || scanY > y1)
					return false;
			}
			else
			{
				if (scanY < y1 || scanY > y0)
					return false;
			}

			x = x0 + (x1 - x0) * (scanY - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Paints a function-based shading. Each pixel is mapped into shading space and, if it lies
		/// inside the Domain rectangle, the shading is evaluated at that point. Pixels outside the
		/// Domain keep their old value. No table is used, so a surface of width × height pixels
		/// costs that many CalculateColor and ConvertToRgb calls.
		/// </summary>
		internal static void JoinPlugin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfMatrix matrix = GetShadingInverseMatrix(shading, transform);
			if (matrix == null)
				return;

			// Domain is read as xmin, xmax, ymin, ymax. If it is missing or has fewer than four
			// numbers, nothing is drawn.
			PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain == null || cosDomain.Length < 4)
				return;

			var xPos0 = cosDomain.GetElementAsNumber(0);
			var xPos1 = cosDomain.GetElementAsNumber(1);
			var yPos0 = cosDomain.GetElementAsNumber(2);
			var yPos1 = cosDomain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			// One input array is reused for every pixel and holds the mapped point as the two
			// function inputs.
			double[] point = new double[2];

			double[] color;
			// The array has four slots with alpha preset in the last one. The colour conversion
			// fills the first three from offset 0, so the byte overload can copy a whole R,G,B,A
			// pixel in one step.
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;

			int[][] bitmap32Bit = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Pixel indices are mapped as they are, which means the pixel corner is mapped
					// and not its centre.
					double u = x;
					double v = y;
					matrix.TransformPoint(ref u, ref v);
					// The bounds are inclusive, so a point lying exactly on a Domain edge is
					// painted.
					if (u < xPos0 || u > xPos1 || v < yPos0 || v > yPos1)
						continue;

					point[0] = u;
					point[1] = v;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

					// Packs the pixel as 0xAARRGGBB. Example: alpha 255 with RGB (16, 32, 48)
					// gives 0xFF102030.
					bitmap32Bit[y][x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}

		/// <summary>
		/// Uses the same algorithm as the int-row overload, but each row is a byte array holding
		/// four bytes per pixel.
		/// </summary>
		internal static void JoinPlugin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfMatrix matrix = GetShadingInverseMatrix(shading, transform);
			if (matrix == null)
				return;

			PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain == null || cosDomain.Length < 4)
				return;

			var xPos0 = cosDomain.GetElementAsNumber(0);
			var xPos1 = cosDomain.GetElementAsNumber(1);
			var yPos0 = cosDomain.GetElementAsNumber(2);
			var yPos1 = cosDomain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] point = new double[2];

			double[] color;
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;

			byte[][] pixels = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double u = x;
					double v = y;
					matrix.TransformPoint(ref u, ref v);
					if (u < xPos0 || u > xPos1 || v < yPos0 || v > yPos1)
						continue;

					point[0] = u;
					point[1] = v;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
					// Copies R, G, B and then the preset alpha into bytes x*4 through x*4+3 of row
					// y.
					System.Buffer.BlockCopy(rgb, 0, pixels[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints an axial shading along the segment given by Coords (x0 y0 x1 y1). Each pixel is
		/// projected onto that segment to get a parameter, where 0 is the start point and 1 the end
		/// point, and the parameter picks one of 256 precomputed colours. Extend[0] and Extend[1]
		/// decide whether pixels before the start or past the end take the end colours or are left
		/// untouched.
		/// </summary>
		internal static void PrintDockingPane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 4)
				return;

			var xPos0 = cosCoords.GetElementAsNumber(0);
			var yPos0 = cosCoords.GetElementAsNumber(1);
			var xPos1 = cosCoords.GetElementAsNumber(2);
			var yPos1 = cosCoords.GetElementAsNumber(3);

			// These are the parameter bounds used when Domain is absent or has fewer than two
			// numbers.
			var t0 = 0d;
			var t1 = 1d;

			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			var dx = xPos1 - xPos0;
			var dy = yPos1 - yPos0;

			// This is the squared length of the axis. Dividing the dot product by it gives the
			// projection parameter directly, with no square root.
			var div = dx * dx + dy * dy;

			// Only the device transform is inverted here; this routine does not read a Matrix
			// entry from the shading.
			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			int[][] bitmap32Bit = surface.Bitmap;

			// Byte slots within a table entry follow B,G,R,A order. Copied into an int row on
			// little-endian hardware, an entry reads as 0xAARRGGBB, the same packing JoinPlugin
			// writes.
			int a = 3;
			int b = 0;
			int g = 1;
			int r = 2;

			double[] color32 = new double[1];

			double[] color;
			byte[] colorTable = new byte[EmulatorList.addressInstance * 4];
			byte[] rgb = new byte[3];

			// Entry i holds the colour for parameter t0 + (t1 - t0) * i / 256. With Domain [0 1],
			// entry 0 is 0 and entry 255 is about 0.996.
			for (int i = 0; i < EmulatorList.addressInstance; i++)
			{
				color32[0] = (t1 - t0) * i / 256.0 + t0;
				color = shading.CalculateColor(color32);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

				colorTable[4 * i + a] = (byte)alpha;
				colorTable[4 * i + r] = rgb[0];
				colorTable[4 * i + g] = rgb[1];
				colorTable[4 * i + b] = rgb[2];
			}


			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double u = x;
					double v = y;
					matrix.TransformPoint(ref u, ref v);

					// Projects the pixel onto the axis and scales the result to a table index.
					// Example: with Coords (0,0)-(100,0) and a pixel that maps to (50,7), (50*100
					// + 7*0) / 10000 = 0.5, and 0.5 × 255 = 127.5 truncates to 127. The int cast
					// truncates toward zero, so a parameter just below 0 (above about -0.0039)
					// still gives index 0 without consulting Extend[0].
					int offset = (int)(((u - xPos0) * dx + (v - yPos0) * dy) / div * 255);
					// Indices outside the table are resolved by the extend flags. Extend[0] clamps
					// negative indices to entry 0 and Extend[1] clamps indices of 256 or more to
					// entry 255. Without the flag, the pixel is left unpainted.
					if (offset < 0)
					{
						if (!shading.Extend[0])
							continue;
						else
							offset = 0;
					}
					else if (offset >= EmulatorList.addressInstance)
					{
						if (!shading.Extend[1])
							continue;
						else
							offset = 255;
					}

					// BlockCopy counts in bytes, so x * 4 addresses pixel x of the int row, and
					// the four table bytes fill exactly that one int.
					System.Buffer.BlockCopy(colorTable, offset * 4, bitmap32Bit[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row version of the axial routine. It follows the same steps, but table entries are
		/// laid out to match byte pixels.
		/// </summary>
		internal static void PrintDockingPane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 4)
				return;

			var xPos0 = cosCoords.GetElementAsNumber(0);
			var yPos0 = cosCoords.GetElementAsNumber(1);
			var xPos1 = cosCoords.GetElementAsNumber(2);
			var yPos1 = cosCoords.GetElementAsNumber(3);

			var t0 = 0d;
			var t1 = 1d;

			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			var dx = xPos1 - xPos0;
			var dy = yPos1 - yPos0;

			var div = dx * dx + dy * dy;

			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Byte rows use R,G,B,A order, unlike the B,G,R,A order of the int overload.
			int a = 3;
			int b = 2;
			int g = 1;
			int r = 0;

			byte[][] bitmap32Bit = surface.Bitmap;

			double[] color32 = new double[1];

			double[] color;

			byte[] colorTable = new byte[EmulatorList.addressInstance * 4];
			byte[] rgb = new byte[3];

			for (int i = 0; i < EmulatorList.addressInstance; i++)
			{
				color32[0] = (t1 - t0) * i / 256.0 + t0;
				color = shading.CalculateColor(color32);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

				colorTable[4 * i + a] = (byte)alpha;
				colorTable[4 * i + r] = rgb[0];
				colorTable[4 * i + g] = rgb[1];
				colorTable[4 * i + b] = rgb[2];
			}


			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double u = x;
					double v = y;
					matrix.TransformPoint(ref u, ref v);

					int offset = (int)(((u - xPos0) * dx + (v - yPos0) * dy) / div * 255);
					if (offset < 0)
					{
						if (!shading.Extend[0])
							continue;
						else
							offset = 0;
					}
					else if (offset >= EmulatorList.addressInstance)
					{
						if (!shading.Extend[1])
							continue;
						else
							offset = 255;
					}

					// Copies one four-byte table entry into bytes x*4 onward of row y.
					System.Buffer.BlockCopy(colorTable, offset * 4, bitmap32Bit[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a radial shading between a start circle (x0, y0, size0) and an end circle (x1,
		/// y1, size1) taken from Coords. For each pixel it solves a quadratic in a parameter s,
		/// picks one root, and maps s to one of 256 precomputed colours in the same way as the
		/// axial routine. A pixel is left untouched when the quadratic has no real root or when the
		/// chosen s gives a negative interpolated size.
		/// </summary>
		internal static void ChangeNode(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Six numbers are required; if there are fewer, nothing is drawn.
			if (cosCoords == null || cosCoords.Length < 6)
				return;

			var xPos0 = cosCoords.GetElementAsNumber(0);
			var yPos0 = cosCoords.GetElementAsNumber(1);
			var size0 = cosCoords.GetElementAsNumber(2);
			var xPos1 = cosCoords.GetElementAsNumber(3);
			var yPos1 = cosCoords.GetElementAsNumber(4);
			var size1 = cosCoords.GetElementAsNumber(5);

			var t0 = 0d;
			var t1 = 1d;

			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			// This is the leading coefficient of the per-pixel quadratic: the squared centre
			// distance minus the squared size difference. It is 0 when the distance equals the
			// size difference, and the solve then falls back to a linear equation. It is negative
			// when the centres are closer than the size difference.
			var div = (xPos0 - xPos1) * (xPos0 - xPos1) + (yPos0 - yPos1) * (yPos0 - yPos1) - (size0 - size1) * (size0 - size1);

			int width = surface.Width;
			int height = surface.Height;

			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Set only when the start circle is larger and the truncated centre distance is below
			// size0 - size1, that is, when the end circle sits inside the start circle. Example:
			// centres (0,0) and (3,0) with sizes 10 and 5 give a distance of 3, which is below 5,
			// so extended is true. The flag switches root selection to prefer the smaller root.
			var extended = false;
			if (size0 > size1)
			{
				if ((int)Math.Sqrt((xPos0 - xPos1) * (xPos0 - xPos1) + (yPos0 - yPos1) * (yPos0 - yPos1)) < size0 - size1)
				{
					extended = true;
				}
			}

			// Entries use the same B,G,R,A layout as the int axial routine.
			int a = 3;
			int b = 0;
			int g = 1;
			int r = 2;

			int[][] bitmap32Bit = surface.Bitmap;

			double[] color32 = new double[1];
			double[] color;
			byte[] colorTable = new byte[EmulatorList.addressInstance * 4];
			byte[] rgb = new byte[3];

			// The table is built exactly as in the axial routine; only the way s is found per
			// pixel differs.
			for (int i = 0; i < EmulatorList.addressInstance; i++)
			{
				color32[0] = (t1 - t0) * i / 256.0 + t0;

				color = shading.CalculateColor(color32);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

				colorTable[4 * i + a] = (byte)alpha;
				colorTable[4 * i + r] = rgb[0];
				colorTable[4 * i + g] = rgb[1];
				colorTable[4 * i + b] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double u = x;
					double v = y;
					matrix.TransformPoint(ref u, ref v);

					// a1 and a2 are the linear and constant coefficients of div*s^2 + a1*s + a2 =
					// 0 at this pixel. a2 is the squared distance from the start centre minus
					// size0 squared, so it is negative for pixels inside the start circle.
					var a1 = -2 * ((u - xPos0) * (xPos1 - xPos0) + (v - yPos0) * (yPos1 - yPos0) + size0 * (size0 - size1));
					var a2 = (u - xPos0) * (u - xPos0) + (v - yPos0) * (v - yPos0) - size0 * size0;

					double s;
					int offset;

					// With no s^2 term, the single root is -a2 / a1. This path skips the
					// negative-size test applied to the quadratic roots.
					if (div == 0)
					{
						s = -a2 / a1;
					}
					else
					{
						// This is the discriminant. A negative value means there is no real s, and
						// the pixel stays unpainted.
						var delta = a1 * a1 - 4 * div * a2;
						if (delta < 0)
							continue;

						var sqrtDelta = Math.Sqrt(delta);
						double s0, s1;
						// The roots are assigned so that s0 <= s1 whatever the sign of div,
						// because dividing by a negative 2*div reverses the order of the two
						// numerators. Example: div 1, a1 -3 and a2 2 give delta 1, so s0 = 1 and
						// s1 = 2.
						if (div > 0)
						{
							s0 = (-a1 - sqrtDelta) / (2 * div);
							s1 = (-a1 + sqrtDelta) / (2 * div);
						}
						else
						{
							s1 = (-a1 - sqrtDelta) / (2 * div);
							s0 = (-a1 + sqrtDelta) / (2 * div);
						}

						// In the extended case, the smaller root is used when it is not negative
						// or when Extend[0] allows it; otherwise the larger root is used. In the
						// normal case, the larger root is used when it does not exceed 1 or when
						// Extend[1] allows it; otherwise the smaller root is used.
						if (extended)
						{
							if (s0 >= 0 || shading.Extend[0])
								s = s0;
							else
								s = s1;
						}
						else
						{
							if (s1 <= 1 || shading.Extend[1])
								s = s1;
							else
								s = s0;
						}

						// Rejects the root when the size interpolated at s, size0 + s * (size1 -
						// size0), is negative.
						if (size0 + s * (size1 - size0) < 0)
							continue;
					}

					// Uses the same index mapping as the axial routine: s = 0.5 gives 127, and the
					// extend flags resolve indices outside 0..255.
					offset = (int)(s * 255);
					if (offset < 0)
					{
						if (!shading.Extend[0])
							continue;
						else
							offset = 0;
					}

					if (offset >= EmulatorList.addressInstance)
					{
						if (!shading.Extend[1])
							continue;
						else
							offset = 255;
					}

					// Writes the chosen entry's four bytes over pixel x of the int row.
					System.Buffer.BlockCopy(colorTable, offset * 4, bitmap32Bit[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row version of the radial routine. The solve and root choice match the int overload
		/// line for line; only the entry layout (R,G,B,A) and the row type differ.
		/// </summary>
		internal static void ChangeNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 6)
				return;

			var xPos0 = cosCoords.GetElementAsNumber(0);
			var yPos0 = cosCoords.GetElementAsNumber(1);
			var size0 = cosCoords.GetElementAsNumber(2);
			var xPos1 = cosCoords.GetElementAsNumber(3);
			var yPos1 = cosCoords.GetElementAsNumber(4);
			var size1 = cosCoords.GetElementAsNumber(5);

			var t0 = 0d;
			var t1 = 1d;

			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			var div = (xPos0 - xPos1) * (xPos0 - xPos1) + (yPos0 - yPos1) * (yPos0 - yPos1) - (size0 - size1) * (size0 - size1);

			int width = surface.Width;
			int height = surface.Height;

			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			var extended = false;
			if (size0 > size1)
			{
				if ((int)Math.Sqrt((xPos0 - xPos1) * (xPos0 - xPos1) + (yPos0 - yPos1) * (yPos0 - yPos1)) < size0 - size1)
				{
					extended = true;
				}
			}

			int a = 3;
			int b = 2;
			int g = 1;
			int r = 0;

			byte[][] bitmap32Bit = surface.Bitmap;

			double[] color32 = new double[1];
			double[] color;
			byte[] colorTable = new byte[EmulatorList.addressInstance * 4];
			byte[] rgb = new byte[3];

			for (int i = 0; i < EmulatorList.addressInstance; i++)
			{
				color32[0] = (t1 - t0) * i / 256.0 + t0;
				color = shading.CalculateColor(color32);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

				colorTable[4 * i + a] = (byte)alpha;
				colorTable[4 * i + r] = rgb[0];
				colorTable[4 * i + g] = rgb[1];
				colorTable[4 * i + b] = rgb[2];
			}

			// This runs the same per-pixel quadratic as the int overload. A change to root
			// selection needs to be made in all three radial overloads to keep their output
			// identical.
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double u = x;
					double v = y;
					matrix.TransformPoint(ref u, ref v);

					var a1 = -2 * ((u - xPos0) * (xPos1 - xPos0) + (v - yPos0) * (yPos1 - yPos0) + size0 * (size0 - size1));
					var a2 = (u - xPos0) * (u - xPos0) + (v - yPos0) * (v - yPos0) - size0 * size0;

					double s;
					int offset;

					if (div == 0)
					{
						s = -a2 / a1;
					}
					else
					{
						var delta = a1 * a1 - 4 * div * a2;
						if (delta < 0)
							continue;

						var sqrtDelta = Math.Sqrt(delta);
						double s0, s1;
						if (div > 0)
						{
							s0 = (-a1 - sqrtDelta) / (2 * div);
							s1 = (-a1 + sqrtDelta) / (2 * div);
						}
						else
						{
							s1 = (-a1 - sqrtDelta) / (2 * div);
							s0 = (-a1 + sqrtDelta) / (2 * div);
						}

						if (extended)
						{
							if (s0 >= 0 || shading.Extend[0])
								s = s0;
							else
								s = s1;
						}
						else
						{
							if (s1 <= 1 || shading.Extend[1])
								s = s1;
							else
								s = s0;
						}

						if (size0 + s * (size1 - size0) < 0)
							continue;
					}

					offset = (int)(s * 255);
					if (offset < 0)
					{
						if (!shading.Extend[0])
							continue;
						else
							offset = 0;
					}

					if (offset >= EmulatorList.addressInstance)
					{
						if (!shading.Extend[1])
							continue;
						else
							offset = 255;
					}

					// Copies the selected entry into bytes x*4 through x*4+3 of row y.
					System.Buffer.BlockCopy(colorTable, offset * 4, bitmap32Bit[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a free-form triangle mesh. Vertices are read one at a time through SymbolContext,
		/// and a triangle is drawn after every read. The value NavigateConnection returns decides
		/// how the new vertex joins the previous triangle. The loop runs until ToggleForm becomes
		/// true, and nothing is drawn if AllocateResource fails.
		/// </summary>
		internal static void PrintServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			var mesh = new SymbolContext();

			if (!mesh.AllocateResource(shading))
				return;

			// These slots hold the current triangle's three vertices. The slots are reassigned as
			// the mesh advances; their contents are never copied.
			var lastTriangles = new PartitionCollection[3] { new PartitionCollection(),
															 new PartitionCollection(),
															 new PartitionCollection() };

			while (!mesh.ToggleForm)
			{
				var newTriangle = new PartitionCollection();

				// A return of 0 starts a fresh triangle and reads two more vertices into slots 1
				// and 2. A return of 1 keeps the last two vertices. Any other value keeps the
				// first and last vertices. Example: after triangle (A,B,C) and a new vertex D, a
				// return of 1 draws (B,C,D) and a return of 2 draws (A,C,D).
				int lastReadIndex = mesh.NavigateConnection(newTriangle, transform, conversionMode);
				if (lastReadIndex == 0)
				{
					lastTriangles[0] = newTriangle;

					// The two further reads write into the objects already held in slots 1 and 2.
					// No earlier triangle still refers to them, because each shift below moves the
					// references forward.
					for (int i = 1; i < 3; i++)
						mesh.NavigateConnection(lastTriangles[i], transform, conversionMode);
				}
				else
				{
					if (lastReadIndex == 1)
						lastTriangles[0] = lastTriangles[1];

					lastTriangles[1] = lastTriangles[2];
					lastTriangles[2] = newTriangle;
				}

				// The current triangle is drawn after every read, including the first complete
				// one.
				ProcessLine(surface, alpha, lastTriangles);
			}
		}

		/// <summary>
		/// Byte-row version of the free-form mesh routine; it differs only in the ProcessLine
		/// overload it calls.
		/// </summary>
		internal static void PrintServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			var mesh = new SymbolContext();

			if (!mesh.AllocateResource(shading))
				return;

			var lastTriangles = new PartitionCollection[3] { new PartitionCollection(),
															 new PartitionCollection(),
															 new PartitionCollection() };

			while (!mesh.ToggleForm)
			{
				var newTriangle = new PartitionCollection();

				int lastReadIndex = mesh.NavigateConnection(newTriangle, transform, conversionMode);
				if (lastReadIndex == 0)
				{
					lastTriangles[0] = newTriangle;

					for (int i = 1; i < 3; i++)
						mesh.NavigateConnection(lastTriangles[i], transform, conversionMode);
				}
				else
				{
					if (lastReadIndex == 1)
						lastTriangles[0] = lastTriangles[1];

					lastTriangles[1] = lastTriangles[2];
					lastTriangles[2] = newTriangle;
				}

				ProcessLine(surface, alpha, lastTriangles);
			}
		}

		/// <summary>
		/// Paints a lattice mesh in which vertices arrive in rows of VerticesPerRow. Each pair of
		/// consecutive rows is split into cells, and each cell is drawn as two triangles. Only two
		/// rows are kept, in one array used as a double buffer. Nothing is drawn if a row has fewer
		/// than two vertices (a missing entry reads as 0) or if AllocateResource fails.
		/// </summary>
		internal static void ConnectActivity(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			int verticies_per_row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticies_per_row < 2)
				return;

			var mesh = new SymbolContext();

			if (!mesh.AllocateResource(shading))
				return;

			// The array has two halves of verticies_per_row slots each, and which half holds the
			// older row alternates on every pass.
			var vertexRowList = new PartitionCollection[verticies_per_row * 2];

			for (int i = 0; i < vertexRowList.Length; i++)
				vertexRowList[i] = new PartitionCollection();

			// Fills the first half with the first row. If that row cannot be read, nothing is
			// drawn.
			if (!mesh.CloseResource(vertexRowList, 0, verticies_per_row, transform, conversionMode))
				return;

			int jBuffPos = 0;
			int jCurrPos;
			int jPrevPos;

			// The loop ends only when CloseResource can no longer supply a row.
			while (true)
			{
				// jCurrPos marks the row read on the previous pass, and jPrevPos marks the half
				// about to be overwritten with the next row. Example with 3 vertices per row: the
				// first pass keeps 0..2 and reads into 3..5; the second pass keeps 3..5 and reads
				// into 0..2.
				jCurrPos = jBuffPos * verticies_per_row;
				jPrevPos = (1 - jBuffPos) * verticies_per_row;

				if (!mesh.CloseResource(vertexRowList, jPrevPos, verticies_per_row, transform, conversionMode))
					return;

				var processedVertexList = new PartitionCollection[3];

				// For column j, the cell is split into (old[j], new[j-1], old[j-1]) and (old[j],
				// new[j-1], new[j]), where old is at jCurrPos and new is at jPrevPos. Both
				// triangles share the diagonal, and a row of n vertices yields 2(n-1) triangles.
				for (int j = 1; j < verticies_per_row; j++)
				{
					processedVertexList[0] = vertexRowList[jCurrPos + j];
					processedVertexList[1] = vertexRowList[jPrevPos + j - 1];
					processedVertexList[2] = vertexRowList[jCurrPos + j - 1];

					ProcessLine(surface, alpha, processedVertexList);

					// Slots 0 and 1 are kept, so only the third vertex changes for the second
					// triangle of the cell.
					processedVertexList[2] = vertexRowList[jPrevPos + j];

					ProcessLine(surface, alpha, processedVertexList);
				}

				// Swaps the halves so the row just read becomes the older row on the next pass.
				jBuffPos = 1 - jBuffPos;
			}
		}

		/// <summary>
		/// Byte-row version of the lattice routine; it differs only in the ProcessLine overload it
		/// calls.
		/// </summary>
		internal static void ConnectActivity(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			int verticies_per_row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticies_per_row < 2)
				return;

			var mesh = new SymbolContext();

			if (!mesh.AllocateResource(shading))
				return;

			var vertexRowList = new PartitionCollection[verticies_per_row * 2];

			for (int i = 0; i < vertexRowList.Length; i++)
				vertexRowList[i] = new PartitionCollection();

			if (!mesh.CloseResource(vertexRowList, 0, verticies_per_row, transform, conversionMode))
				return;

			int jBuffPos = 0;
			int jCurrPos;
			int jPrevPos;

			while (true)
			{
				jCurrPos = jBuffPos * verticies_per_row;
				jPrevPos = (1 - jBuffPos) * verticies_per_row;

				if (!mesh.CloseResource(vertexRowList, jPrevPos, verticies_per_row, transform, conversionMode))
					return;

				var processedVertexList = new PartitionCollection[3];

				for (int j = 1; j < verticies_per_row; j++)
				{
					processedVertexList[0] = vertexRowList[jCurrPos + j];
					processedVertexList[1] = vertexRowList[jPrevPos + j - 1];
					processedVertexList[2] = vertexRowList[jCurrPos + j - 1];

					ProcessLine(surface, alpha, processedVertexList);

					processedVertexList[2] = vertexRowList[jPrevPos + j];

					ProcessLine(surface, alpha, processedVertexList);
				}

				jBuffPos = 1 - jBuffPos;
			}
		}

		/// <summary>
		/// Fills one triangle with colour interpolated between its vertices. Each vertex supplies
		/// addressInstance and queryHeader as its x and y in surface pixels, and currentCategory,
		/// urlHandle and lockHeader as red, green and blue, which are scaled by 255 on output. For
		/// each scanline it finds the two edge crossings, interpolates colour along those edges,
		/// and then steps the colour linearly across the span between them.
		/// </summary>
		private static void ProcessLine(PdfStripRenderingSurface<int> surface, int alpha, PartitionCollection[] vertices)
		{
			// Finds the vertical extent of the triangle. If all three vertices share one y, the
			// triangle is skipped because no scanline crosses it.
			var y0 = vertices[0].queryHeader;
			var y1 = vertices[0].queryHeader;

			for (int i = 1; i < 3; i++)
			{
				if (y0 > vertices[i].queryHeader)
					y0 = vertices[i].queryHeader;

				if (y1 < vertices[i].queryHeader)
					y1 = vertices[i].queryHeader;
			}

			if (y0 == y1)
				return;

			// Rows run from the floor of the lowest y to the ceiling of the highest, clipped to
			// the surface. Example: y from 2.3 to 7.6 visits rows 2 through 8.
			int y0i = (int)Math.Floor(y0);
			int y1i = (int)Math.Ceiling(y1);
			if (y0i < 0)
				y0i = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] rgba = new byte[4];

			var x = new double[3];
			var reds = new double[3];
			var greens = new double[3];
			var blues = new double[3];

			// B,G,R,A byte order makes each copied pixel read as 0xAARRGGBB in the int row.
			int r = 2;
			int g = 1;
			int b = 0;
			int a = 3;

			int[][] bitmap32Bit = surface.Bitmap;

			rgba[a] = (byte)alpha;

			if (y1i >= height)
				y1i = height - 1;

			for (int py = y0i; py <= y1i; py++)
			{
				int o = 0;

				// Each edge is tested in turn and its crossings are stored in the order found. The
				// colour at a crossing is interpolated by the same fraction along the edge as its
				// x, and horizontal edges never count.
				for (int edge = 0; edge < 3; edge++)
				{
					var edge0 = vertices[edge];
					var edge1 = vertices[(edge + 1) % 3];

					if (IntersectScanline(py, edge0.addressInstance, edge0.queryHeader, edge1.addressInstance, edge1.queryHeader, ref x[o]))
					{
						reds[o] = edge0.currentCategory + (edge1.currentCategory - edge0.currentCategory) * (py - edge0.queryHeader) / (edge1.queryHeader - edge0.queryHeader);
						greens[o] = edge0.urlHandle + (edge1.urlHandle - edge0.urlHandle) * (py - edge0.queryHeader) / (edge1.queryHeader - edge0.queryHeader);
						blues[o] = edge0.lockHeader + (edge1.lockHeader - edge0.lockHeader) * (py - edge0.queryHeader) / (edge1.queryHeader - edge0.queryHeader);

						o++;
					}
				}

				// Only a row with exactly two crossings is filled.
				if (o == 2)
				{
					int xminC, xmaxC, minFragX0, minFragX1;
					// Orders the two crossings from left to right and records which colour belongs
					// to the left end.
					if (x[0] < x[1])
					{
						xminC = (int)Math.Floor(x[0]);
						xmaxC = (int)Math.Ceiling(x[1]);
						minFragX0 = 0;
						minFragX1 = 1;
					}
					else
					{
						xminC = (int)Math.Floor(x[1]);
						xmaxC = (int)Math.Ceiling(x[0]);
						minFragX0 = 1;
						minFragX1 = 0;
					}

					// The span ends are clipped to 0..width, but the colour step is still computed
					// over the unclipped span, so clipping does not change the gradient. Example:
					// for a span from -10 to 10, filling starts at pixel 0 with the colour ten
					// steps in.
					var xmin = xminC;
					var xmax = xmaxC;

					if (xmin < 0)
						xmin = 0;

					if (xmax > width)
						xmax = width;

					var dRed = (reds[minFragX1] - reds[minFragX0]) / (xmaxC - xminC);
					var dGreen = (greens[minFragX1] - greens[minFragX0]) / (xmaxC - xminC);
					var dBlue = (blues[minFragX1] - blues[minFragX0]) / (xmaxC - xminC);

					var red = reds[minFragX0] + (xmin - xminC) * dRed;
					var green = greens[minFragX0] + (xmin - xminC) * dGreen;
					var blue = blues[minFragX0] + (xmin - xminC) * dBlue;

					// The colour is advanced before each write, and each byte is rounded to
					// nearest by adding 0.5. Example: 0.5 × 255 + 0.5 = 128.
					for (int px = xmin; px < xmax; px++)
					{
						red += dRed;
						green += dGreen;
						blue += dBlue;

						rgba[r] = (byte)(red * 255 + 0.5);
						rgba[g] = (byte)(green * 255 + 0.5);
						rgba[b] = (byte)(blue * 255 + 0.5);

						// BlockCopy addresses bytes, so px * 4 is pixel px of row py.
						System.Buffer.BlockCopy(rgba, 0, bitmap32Bit[py], px * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte-row version of the triangle fill. The scanline logic is identical, with pixels
		/// written in R,G,B,A order.
		/// </summary>
		private static void ProcessLine(PdfStripRenderingSurface<byte> surface, int alpha, PartitionCollection[] vertices)
		{
			var y0 = vertices[0].queryHeader;
			var y1 = vertices[0].queryHeader;

			for (int i = 1; i < 3; i++)
			{
				if (y0 > vertices[i].queryHeader)
					y0 = vertices[i].queryHeader;

				if (y1 < vertices[i].queryHeader)
					y1 = vertices[i].queryHeader;
			}

			if (y0 == y1)
				return;

			int y0i = (int)Math.Floor(y0);
			int y1i = (int)Math.Ceiling(y1);
			if (y0i < 0)
				y0i = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] rgba = new byte[4];

			var x = new double[3];
			var reds = new double[3];
			var greens = new double[3];
			var blues = new double[3];

			int r = 0;
			int g = 1;
			int b = 2;
			int a = 3;

			byte[][] bitmap32Bit = surface.Bitmap;

			rgba[a] = (byte)alpha;

			if (y1i >= height)
				y1i = height - 1;

			for (int py = y0i; py <= y1i; py++)
			{
				int o = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					var edge0 = vertices[edge];
					var edge1 = vertices[(edge + 1) % 3];

					if (IntersectScanline(py, edge0.addressInstance, edge0.queryHeader, edge1.addressInstance, edge1.queryHeader, ref x[o]))
					{
						reds[o] = edge0.currentCategory + (edge1.currentCategory - edge0.currentCategory) * (py - edge0.queryHeader) / (edge1.queryHeader - edge0.queryHeader);
						greens[o] = edge0.urlHandle + (edge1.urlHandle - edge0.urlHandle) * (py - edge0.queryHeader) / (edge1.queryHeader - edge0.queryHeader);
						blues[o] = edge0.lockHeader + (edge1.lockHeader - edge0.lockHeader) * (py - edge0.queryHeader) / (edge1.queryHeader - edge0.queryHeader);

						o++;
					}
				}

				if (o == 2)
				{
					int xminC, xmaxC, minFragX0, minFragX1;
					if (x[0] < x[1])
					{
						xminC = (int)Math.Floor(x[0]);
						xmaxC = (int)Math.Ceiling(x[1]);
						minFragX0 = 0;
						minFragX1 = 1;
					}
					else
					{
						xminC = (int)Math.Floor(x[1]);
						xmaxC = (int)Math.Ceiling(x[0]);
						minFragX0 = 1;
						minFragX1 = 0;
					}

					var xmin = xminC;
					var xmax = xmaxC;

					if (xmin < 0)
						xmin = 0;

					if (xmax > width)
						xmax = width;

					var dRed = (reds[minFragX1] - reds[minFragX0]) / (xmaxC - xminC);
					var dGreen = (greens[minFragX1] - greens[minFragX0]) / (xmaxC - xminC);
					var dBlue = (blues[minFragX1] - blues[minFragX0]) / (xmaxC - xminC);

					var red = reds[minFragX0] + (xmin - xminC) * dRed;
					var green = greens[minFragX0] + (xmin - xminC) * dGreen;
					var blue = blues[minFragX0] + (xmin - xminC) * dBlue;

					for (int px = xmin; px < xmax; px++)
					{
						red += dRed;
						green += dGreen;
						blue += dBlue;

						rgba[r] = (byte)(red * 255 + 0.5);
						rgba[g] = (byte)(green * 255 + 0.5);
						rgba[b] = (byte)(blue * 255 + 0.5);

						// Writes four bytes at offset px * 4 of row py.
						System.Buffer.BlockCopy(rgba, 0, bitmap32Bit[py], px * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading for a surface with one flat bitmap. The surface is tried as an
		/// int surface first and then as a byte surface; any other kind of surface is left
		/// untouched. Pixel (x, y) is element y * width + x, or bytes (y * width + x) * 4 onward.
		/// </summary>
		internal static void JoinPlugin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfMatrix matrix = GetShadingInverseMatrix(shading, transform);
			if (matrix == null)
				return;

			PdfCosArray cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain == null || cosDomain.Length < 4)
				return;

			var xPos0 = cosDomain.GetElementAsNumber(0);
			var xPos1 = cosDomain.GetElementAsNumber(1);
			var yPos0 = cosDomain.GetElementAsNumber(2);
			var yPos1 = cosDomain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] point = new double[2];

			double[] color;
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;

			PdfIntRenderingSurface int32rs;
			PdfByteRenderingSurface byte32rs;

			int32rs = surface as PdfIntRenderingSurface;
			if (int32rs != null)
			{
				int[] bitmap32Bit = int32rs.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double u = x;
						double v = y;
						matrix.TransformPoint(ref u, ref v);
						if (u < xPos0 || u > xPos1 || v < yPos0 || v > yPos1)
							continue;

						point[0] = u;
						point[1] = v;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

						// Uses the same 0xAARRGGBB packing as the strip overload, indexed into the
						// flat array.
						bitmap32Bit[y * width + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
				// Returning here keeps the byte branch from also running on an int surface.
				return;
			}

			byte32rs = surface as PdfByteRenderingSurface;
			if (byte32rs != null)
			{
				byte[] bitmap32Bit = byte32rs.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double u = x;
						double v = y;
						matrix.TransformPoint(ref u, ref v);
						if (u < xPos0 || u > xPos1 || v < yPos0 || v > yPos1)
							continue;

						point[0] = u;
						point[1] = v;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
						// Copies R, G, B and the preset alpha into the four bytes of pixel (x, y).
						System.Buffer.BlockCopy(rgb, 0, bitmap32Bit, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial shading on a flat-bitmap surface. The surface kind selects both the array and the
		/// byte order of the table entries. After that, one loop serves both kinds, because
		/// BlockCopy treats either primitive array as a run of bytes.
		/// </summary>
		internal static void PrintDockingPane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 4)
				return;

			var xPos0 = cosCoords.GetElementAsNumber(0);
			var yPos0 = cosCoords.GetElementAsNumber(1);
			var xPos1 = cosCoords.GetElementAsNumber(2);
			var yPos1 = cosCoords.GetElementAsNumber(3);

			var t0 = 0d;
			var t1 = 1d;

			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			var dx = xPos1 - xPos0;
			var dy = yPos1 - yPos0;

			var div = dx * dx + dy * dy;

			var matrix = new PdfMatrix(transform);
			matrix.Invert();


			// Stays null when the surface is neither kind; the table and the pixel loop are then
			// skipped.
			Array bitmap32bit = null;

			int a = 0, b = 0, g = 0, r = 0;
			PdfIntRenderingSurface int32rs = surface as PdfIntRenderingSurface;
			if (int32rs != null)
			{
				bitmap32bit = int32rs.Bitmap;
				a = 3;
				r = 2;
				g = 1;
				b = 0;
			}
			else
			{
				var byte32rs = surface as PdfByteRenderingSurface;
				if (byte32rs != null)
				{
					r = 0;
					g = 1;
					b = 2;
					a = 3;
					bitmap32bit = byte32rs.Bitmap;
				}
			}

			if (bitmap32bit != null)
			{
				double[] color32 = new double[1];

				double[] color;
				byte[] colorTable = new byte[EmulatorList.addressInstance * 4];
				byte[] rgb = new byte[3];

				for (int i = 0; i < EmulatorList.addressInstance; i++)
				{
					color32[0] = (t1 - t0) * i / 256.0 + t0;
					color = shading.CalculateColor(color32);

					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

					colorTable[4 * i + a] = (byte)alpha;
					colorTable[4 * i + r] = rgb[0];
					colorTable[4 * i + g] = rgb[1];
					colorTable[4 * i + b] = rgb[2];
				}


				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double u = x;
						double v = y;
						matrix.TransformPoint(ref u, ref v);

						int offset = (int)(((u - xPos0) * dx + (v - yPos0) * dy) / div * 255);
						if (offset < 0)
						{
							if (!shading.Extend[0])
								continue;
							else
								offset = 0;
						}
						else if (offset >= EmulatorList.addressInstance)
						{
							if (!shading.Extend[1])
								continue;
							else
								offset = 255;
						}
						// The byte offset (y * width + x) * 4 suits both int and byte arrays,
						// because each pixel occupies four bytes in either.
						System.Buffer.BlockCopy(colorTable, offset * 4, bitmap32bit, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading on a flat-bitmap surface. The quadratic solve and root choice are the
		/// same as in the strip overloads; only the surface dispatch and the flat indexing differ.
		/// </summary>
		internal static void ChangeNode(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfCosArray cosCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosCoords == null || cosCoords.Length < 6)
				return;

			var xPos0 = cosCoords.GetElementAsNumber(0);
			var yPos0 = cosCoords.GetElementAsNumber(1);
			var size0 = cosCoords.GetElementAsNumber(2);
			var xPos1 = cosCoords.GetElementAsNumber(3);
			var yPos1 = cosCoords.GetElementAsNumber(4);
			var size1 = cosCoords.GetElementAsNumber(5);

			var t0 = 0d;
			var t1 = 1d;

			var cosDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			var div = (xPos0 - xPos1) * (xPos0 - xPos1) + (yPos0 - yPos1) * (yPos0 - yPos1) - (size0 - size1) * (size0 - size1);

			int width = surface.Width;
			int height = surface.Height;

			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Uses the same containment test as the strip overloads: it is true only when the end
			// circle lies inside a larger start circle.
			var extended = false;
			if (size0 > size1)
			{
				if ((int)Math.Sqrt((xPos0 - xPos1) * (xPos0 - xPos1) + (yPos0 - yPos1) * (yPos0 - yPos1)) < size0 - size1)
				{
					extended = true;
				}
			}

			Array bitmap32bit = null;

			int a = 0, b = 0, g = 0, r = 0;
			PdfIntRenderingSurface int32rs = surface as PdfIntRenderingSurface;
			if (int32rs != null)
			{
				bitmap32bit = int32rs.Bitmap;
				a = 3;
				r = 2;
				g = 1;
				b = 0;
			}
			else
			{
				var byte32rs = surface as PdfByteRenderingSurface;
				if (byte32rs != null)
				{
					r = 0;
					g = 1;
					b = 2;
					a = 3;
					bitmap32bit = byte32rs.Bitmap;
				}
			}

			// Nothing is drawn when the surface is neither an int nor a byte surface.
			if (bitmap32bit != null)
			{
				double[] color32 = new double[1];
				double[] color;
				byte[] colorTable = new byte[EmulatorList.addressInstance * 4];
				byte[] rgb = new byte[3];

				for (int i = 0; i < EmulatorList.addressInstance; i++)
				{
					color32[0] = (t1 - t0) * i / 256.0 + t0;

					color = shading.CalculateColor(color32);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

					colorTable[4 * i + a] = (byte)alpha;
					colorTable[4 * i + r] = rgb[0];
					colorTable[4 * i + g] = rgb[1];
					colorTable[4 * i + b] = rgb[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double u = x;
						double v = y;
						matrix.TransformPoint(ref u, ref v);

						// These are the per-pixel quadratic coefficients, computed as in the strip
						// overloads.
						var a1 = -2 * ((u - xPos0) * (xPos1 - xPos0) + (v - yPos0) * (yPos1 - yPos0) + size0 * (size0 - size1));
						var a2 = (u - xPos0) * (u - xPos0) + (v - yPos0) * (v - yPos0) - size0 * size0;

						double s;
						int offset;

						if (div == 0)
						{
							s = -a2 / a1;
						}
						else
						{
							var delta = a1 * a1 - 4 * div * a2;
							if (delta < 0)
								continue;

							var sqrtDelta = Math.Sqrt(delta);
							double s0, s1;
							if (div > 0)
							{
								s0 = (-a1 - sqrtDelta) / (2 * div);
								s1 = (-a1 + sqrtDelta) / (2 * div);
							}
							else
							{
								s1 = (-a1 - sqrtDelta) / (2 * div);
								s0 = (-a1 + sqrtDelta) / (2 * div);
							}

							if (extended)
							{
								if (s0 >= 0 || shading.Extend[0])
									s = s0;
								else
									s = s1;
							}
							else
							{
								if (s1 <= 1 || shading.Extend[1])
									s = s1;
								else
									s = s0;
							}

							if (size0 + s * (size1 - size0) < 0)
								continue;
						}

						offset = (int)(s * 255);
						if (offset < 0)
						{
							if (!shading.Extend[0])
								continue;
							else
								offset = 0;
						}

						if (offset >= EmulatorList.addressInstance)
						{
							if (!shading.Extend[1])
								continue;
							else
								offset = 255;
						}

						// Writes the selected entry at byte offset (y * width + x) * 4, which
						// addresses the same pixel in either array kind.
						System.Buffer.BlockCopy(colorTable, offset * 4, bitmap32bit, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-bitmap version of the free-form mesh routine, using the same vertex rotation as the
		/// strip overloads.
		/// </summary>
		internal static void PrintServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			var mesh = new SymbolContext();

			if (!mesh.AllocateResource(shading))
				return;

			var lastTriangles = new PartitionCollection[3] { new PartitionCollection(),
															 new PartitionCollection(),
															 new PartitionCollection() };

			while (!mesh.ToggleForm)
			{
				var newTriangle = new PartitionCollection();

				int lastReadIndex = mesh.NavigateConnection(newTriangle, transform, conversionMode);
				if (lastReadIndex == 0)
				{
					lastTriangles[0] = newTriangle;

					for (int i = 1; i < 3; i++)
						mesh.NavigateConnection(lastTriangles[i], transform, conversionMode);
				}
				else
				{
					if (lastReadIndex == 1)
						lastTriangles[0] = lastTriangles[1];

					lastTriangles[1] = lastTriangles[2];
					lastTriangles[2] = newTriangle;
				}

				ProcessLine(surface, alpha, lastTriangles);
			}
		}

		/// <summary>
		/// Flat-bitmap version of the lattice routine, using the same two-row double buffer and
		/// cell split.
		/// </summary>
		internal static void ConnectActivity(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			int verticies_per_row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticies_per_row < 2)
				return;

			var mesh = new SymbolContext();

			if (!mesh.AllocateResource(shading))
				return;

			var vertexRowList = new PartitionCollection[verticies_per_row * 2];

			for (int i = 0; i < vertexRowList.Length; i++)
				vertexRowList[i] = new PartitionCollection();

			if (!mesh.CloseResource(vertexRowList, 0, verticies_per_row, transform, conversionMode))
				return;

			int jBuffPos = 0;
			int jCurrPos;
			int jPrevPos;

			while (true)
			{
				jCurrPos = jBuffPos * verticies_per_row;
				jPrevPos = (1 - jBuffPos) * verticies_per_row;

				if (!mesh.CloseResource(vertexRowList, jPrevPos, verticies_per_row, transform, conversionMode))
					return;

				var processedVertexList = new PartitionCollection[3];

				for (int j = 1; j < verticies_per_row; j++)
				{
					processedVertexList[0] = vertexRowList[jCurrPos + j];
					processedVertexList[1] = vertexRowList[jPrevPos + j - 1];
					processedVertexList[2] = vertexRowList[jCurrPos + j - 1];

					ProcessLine(surface, alpha, processedVertexList);

					processedVertexList[2] = vertexRowList[jPrevPos + j];

					ProcessLine(surface, alpha, processedVertexList);
				}

				jBuffPos = 1 - jBuffPos;
			}
		}

		/// <summary>
		/// Flat-bitmap version of the triangle fill. The surface kind selects the array and the
		/// channel order, and each pixel goes to byte offset (py * width + px) * 4.
		/// </summary>
		private static void ProcessLine(PdfRenderingSurface surface, int alpha, PartitionCollection[] vertices)
		{
			var y0 = vertices[0].queryHeader;
			var y1 = vertices[0].queryHeader;

			for (int i = 1; i < 3; i++)
			{
				if (y0 > vertices[i].queryHeader)
					y0 = vertices[i].queryHeader;

				if (y1 < vertices[i].queryHeader)
					y1 = vertices[i].queryHeader;
			}

			if (y0 == y1)
				return;

			int y0i = (int)Math.Floor(y0);
			int y1i = (int)Math.Ceiling(y1);
			if (y0i < 0)
				y0i = 0;
			// A negative last row is raised to 0. A triangle lying entirely above the surface then
			// visits only row 0, where no edge crosses, so nothing is written.
			if (y1i < 0)
				y1i = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] rgba = new byte[4];

			var x = new double[3];
			var reds = new double[3];
			var greens = new double[3];
			var blues = new double[3];

			Array bitmap32Bit = null;
			int r = 0, g = 0, b = 0, a = 0;

			var intrs = surface as PdfIntRenderingSurface;
			if (intrs != null)
			{
				bitmap32Bit = intrs.Bitmap;
				a = 3;
				r = 2;
				g = 1;
				b = 0;
			}
			else
			{
				var bytrs = surface as PdfByteRenderingSurface;
				if (bytrs != null)
				{
					r = 0;
					g = 1;
					b = 2;
					a = 3;
					bitmap32Bit = bytrs.Bitmap;
				}
			}

			// The alpha slot is set once here; only the colour bytes change from pixel to pixel.
			rgba[a] = (byte)alpha;

			if (y1i >= height)
				y1i = height - 1;

			for (int py = y0i; py <= y1i; py++)
			{
				int o = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					var edge0 = vertices[edge];
					var edge1 = vertices[(edge + 1) % 3];

					if (IntersectScanline(py, edge0.addressInstance, edge0.queryHeader, edge1.addressInstance, edge1.queryHeader, ref x[o]))
					{
						reds[o] = edge0.currentCategory + (edge1.currentCategory - edge0.currentCategory) * (py - edge0.queryHeader) / (edge1.queryHeader - edge0.queryHeader);
						greens[o] = edge0.urlHandle + (edge1.urlHandle - edge0.urlHandle) * (py - edge0.queryHeader) / (edge1.queryHeader - edge0.queryHeader);
						blues[o] = edge0.lockHeader + (edge1.lockHeader - edge0.lockHeader) * (py - edge0.queryHeader) / (edge1.queryHeader - edge0.queryHeader);

						o++;
					}
				}

				if (o == 2)
				{
					int xminC, xmaxC, minFragX0, minFragX1;
					if (x[0] < x[1])
					{
						xminC = (int)Math.Floor(x[0]);
						xmaxC = (int)Math.Ceiling(x[1]);
						minFragX0 = 0;
						minFragX1 = 1;
					}
					else
					{
						xminC = (int)Math.Floor(x[1]);
						xmaxC = (int)Math.Ceiling(x[0]);
						minFragX0 = 1;
						minFragX1 = 0;
					}

					var xmin = xminC;
					var xmax = xmaxC;

					if (xmin < 0)
						xmin = 0;

					if (xmax > width)
						xmax = width;

					var dRed = (reds[minFragX1] - reds[minFragX0]) / (xmaxC - xminC);
					var dGreen = (greens[minFragX1] - greens[minFragX0]) / (xmaxC - xminC);
					var dBlue = (blues[minFragX1] - blues[minFragX0]) / (xmaxC - xminC);

					var red = reds[minFragX0] + (xmin - xminC) * dRed;
					var green = greens[minFragX0] + (xmin - xminC) * dGreen;
					var blue = blues[minFragX0] + (xmin - xminC) * dBlue;

					for (int px = xmin; px < xmax; px++)
					{
						red += dRed;
						green += dGreen;
						blue += dBlue;

						rgba[r] = (byte)(red * 255 + 0.5);
						rgba[g] = (byte)(green * 255 + 0.5);
						rgba[b] = (byte)(blue * 255 + 0.5);

						// Each row of the flat array is width pixels long, so row py begins at
						// byte py * width * 4.
						System.Buffer.BlockCopy(rgba, 0, bitmap32Bit, (py * width + px) * 4, 4);
					}
				}
			}
		}
	}
}
