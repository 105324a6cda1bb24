/*
 * Paints PDF shadings into pixel buffers. Function-based shadings are sampled at every pixel.
 * Axial and radial shadings map each pixel to a parameter t and read it from a 256-entry colour
 * table. Free-form and lattice triangle meshes are read vertex by vertex and scan-converted with
 * per-vertex colours. Every entry point comes in three forms: a strip surface of int rows, a strip
 * surface of byte rows, and a flat surface whose Bitmap is int[] or byte[]; the forms differ only
 * in pixel addressing and channel order. The mesh entry points pass each assembled triangle to a
 * NavigateAssembly overload, which uses SavePartition to find where edges cross each scanline.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;


namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Static helpers only; each method writes straight into the surface's bitmap, returns nothing,
	/// and leaves pixels outside the shading's coverage unchanged.
	/// </summary>
	internal class ReferenceType
	{
		internal const int uriCollection = 256;

		/// <summary>
		/// Builds the matrix that takes a device pixel back to the shading's own coordinate space:
		/// the inverse of transform combined with the inverse of the shading's Matrix entry. When
		/// the dictionary has no Matrix array, the default-constructed PdfMatrix is inverted in its
		/// place. The function-based DeployResource overloads apply the result to every pixel with
		/// TransformPoint.
		/// </summary>
		private static PdfMatrix CheckConnection(GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			// Both factors are inverted before they are combined, because the walk runs from
			// device pixels back toward shading space rather than forward.
			inverse.Multiply(inverseShadingMatrix, true);
			return inverse;
		}

		/// <summary>
		/// Finds where the segment (x0,y0)-(x1,y1) crosses the horizontal line y = scanline, writes
		/// that x into x, and returns false when there is no crossing. Horizontal segments are
		/// rejected first, which keeps the later division by y1 - y0 away from zero. Both endpoints
		/// count as on the segment. Example: from (2,8) to (6,4) at scanline 6 gives x = 2 + 4 * (6
		/// - 8) / (4 - 8) = 4.
		/// </summary>
		private static bool SavePartition(int scanline, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1)
			{
				return false;
			}
			// The two branches accept an edge given in either vertical direction, testing the
			// scanline against the lower and upper y of the pair.
			if (y0 < y1)
			{
				if ((double)scanline < y0 || (double)scanline > y1)
				{
					return false;
				}
			}
			else
			{
				if ((double)scanline < y1 || (double)scanline > y0)
				{
					return false;
				}
			}
			// Linear interpolation in y; for (0,0)-(10,10) at scanline 5 this gives x = 5.
			x = x0 + (x1 - x0) * (double)(scanline - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Function-based shading on a strip surface of int rows. Every pixel is mapped into
		/// shading space and, if it lands inside Domain, gets the colour CalculateColor returns for
		/// that two-component point. There is one CalculateColor and one ConvertToRgb call per
		/// covered pixel and no lookup table, because the colour depends on both coordinates.
		/// </summary>
		internal static void DeployResource(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
		{
			PdfMatrix inverse = ReferenceType.CheckConnection(shading, transform);
			if (inverse == null)
			{
				return;
			}
			// Domain is read as xmin, xmax, ymin, ymax. An absent entry falls back to 0..1 on both
			// axes, and a Domain with fewer than four numbers paints nothing.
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
			// input, rgba and the bitmap reference are allocated once and reused for every pixel.
			double[] input = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			// rgba[3] holds the alpha byte; (byte)alpha keeps only its low eight bits. The int
			// overload does not read it back, because the packed value below shifts alpha
			// directly.
			rgba[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			int row = 0;
			while (row < height)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					// Boundary points count as inside, so a point exactly on xmin or ymax is still
					// painted.
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						input[0] = x;
						input[1] = y;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
						// Packs the pixel with alpha in the top byte, then red, green and blue;
						// alpha 255 with rgb (255, 128, 0) gives 0xFFFF8000.
						bitmap[row][column] = (alpha << 24) + ((int)rgba[0] << 16) + ((int)rgba[1] << 8) + (int)rgba[2];
					}
				}
				row++;
			}
		}

		/// <summary>
		/// Same walk as the int-row overload, but each row is a byte array with four bytes per
		/// pixel, so column c starts at byte c * 4.
		/// </summary>
		internal static void DeployResource(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
		{
			PdfMatrix inverse = ReferenceType.CheckConnection(shading, transform);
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
			int row = 0;
			while (row < height)
			{
				for (int column = 0; column < width; column++)
				{
					double x = (double)column;
					double y = (double)row;
					inverse.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						input[0] = x;
						input[1] = y;
						color = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
						// Copies the four rgba bytes in red, green, blue, alpha order; unlike the
						// int overload, alpha here comes from rgba[3].
						Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
					}
				}
				row++;
			}
		}

		/// <summary>
		/// Axial shading on int rows. The 256 colours along the axis are computed once into
		/// colorTable. Each pixel is then projected onto the axis from (x0,y0) to (x1,y1) and
		/// looked up, so CalculateColor runs 256 times however large the surface is. Pixels whose
		/// projection falls before the start or past the end are painted with the end colour only
		/// when the matching Extend flag is set; otherwise they are left alone.
		/// </summary>
		internal static void ClearClient(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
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
			double tMin = 0.0;
			double tMax = 1.0;
			// Here Domain is the one-dimensional t range; without at least two numbers the table
			// spans t from 0 to 1.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				tMin = domain.GetElementAsNumber(0);
				tMax = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// The squared axis length is the divisor that normalises the projection to 0..1 along
			// the axis.
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			int[][] bitmap = surface.Bitmap;
			// Byte positions inside one 4-byte table entry: blue, green, red, alpha. On a
			// little-endian platform these bytes, copied into an int, read back with the same
			// alpha-red-green-blue packing that DeployResource uses.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				// Entry i samples t = tMin + (tMax - tMin) * i / 256, so the last entry stops one
				// step short of tMax. With Domain [0 1], entry 128 samples 0.5 and entry 255
				// samples about 0.996; with Domain [2 4], entry 128 samples 3.
				input[0] = (tMax - tMin) * (double)i / 256.0 + tMin;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double x = (double)k;
					double y = (double)j;
					inverse.TransformPoint(ref x, ref y);
					// The dot product of the pixel offset with the axis, divided by the squared
					// length, gives the fraction along the axis, which is scaled to a table index.
					// Example: axis (0,0)-(100,0) and point (50,20) give 5000 / 10000 * 255 =
					// 127.5, truncated to 127. The cast truncates toward zero, so a fraction just
					// below zero, such as -0.002, gives index 0 and is painted as inside.
					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					if (index < 0)
					{
						// Before the axis start: the pixel gets entry 0 only when Extend[0] is
						// set; otherwise it is skipped.
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= 256)
					{
						// Past the end: the index is clamped to the last entry only when Extend[1]
						// is set.
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// BlockCopy counts in bytes for any primitive array, so on an int row the byte
					// offset k * 4 addresses pixel k and the four table bytes fill exactly one
					// int.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading on byte rows; identical to the int-row version except that table entries
		/// are laid out red, green, blue, alpha to match the byte surface.
		/// </summary>
		internal static void ClearClient(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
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
			double tMin = 0.0;
			double tMax = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				tMin = domain.GetElementAsNumber(0);
				tMax = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			// Red, green, blue, alpha order, the same order DeployResource copies into a byte row.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				input[0] = (tMax - tMin) * (double)i / 256.0 + tMin;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double x = (double)k;
					double y = (double)j;
					inverse.TransformPoint(ref x, ref y);
					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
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
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading on int rows. For each pixel it solves for the parameter t of the circle,
		/// interpolated between (x0,y0,r0) and (x1,y1,r1), that passes through the mapped point. It
		/// then looks t up in a 256-entry colour table built as in the axial case. When two circles
		/// pass through the point, the Extend flags and the nesting of the circles decide which
		/// root is used; pixels with no valid circle are left alone.
		/// </summary>
		internal static void QuoteTemplate(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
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
			double tMin = 0.0;
			double tMax = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				tMin = domain.GetElementAsNumber(0);
				tMax = domain.GetElementAsNumber(1);
			}
			// With c(t) = c0 + t(c1 - c0) and r(t) = r0 + t(r1 - r0), the condition |p - c(t)|^2 =
			// r(t)^2 becomes A t^2 + B t + C = 0. A depends only on the two circles, so it is
			// computed once here; B and C depend on the pixel.
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			bool secondInsideFirst = false;
			// True when the end circle lies wholly inside the start circle; the centre distance is
			// truncated to an int before the test. Example: start (0,0) radius 50 and end (10,0)
			// radius 5 give distance 10 < 45, so the flag is set.
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				secondInsideFirst = true;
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
			for (int i = 0; i < 256; i++)
			{
				input[0] = (tMax - tMin) * (double)i / 256.0 + tMin;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double x = (double)k;
					double y = (double)j;
					inverse.TransformPoint(ref x, ref y);
					// B and C for this point. Example with circles (0,0) r 10 and (100,0) r 10 at
					// point (50,0): A = 10000, B = -10000, C = 2400.
					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					// When A is zero the equation is linear and its single root is -C / B.
					if (quadraticA == 0.0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
						// No real root means no circle of the family passes through this point, so
						// the pixel is not painted.
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double t1;
						double t2;
						// t1 is always the smaller root and t2 the larger, because dividing by a
						// negative 2A swaps which sign of the square root gives the smaller value.
						// In the example, root = 2000, so t1 = 0.4 and t2 = 0.6.
						if (quadraticA > 0.0)
						{
							t1 = (-quadraticB - root) / (2.0 * quadraticA);
							t2 = (-quadraticB + root) / (2.0 * quadraticA);
						}
						else
						{
							t2 = (-quadraticB - root) / (2.0 * quadraticA);
							t1 = (-quadraticB + root) / (2.0 * quadraticA);
						}
						// When the end circle is nested inside the start circle, the smaller root
						// is kept if it is non-negative or Extend[0] allows extending before the
						// start; otherwise the larger root is used. In every other layout the
						// larger root wins when it is at most 1 or Extend[1] is set, so larger t
						// takes precedence. In the example, t2 = 0.6 is kept.
						if (secondInsideFirst)
						{
							if (t1 >= 0.0 || shading.Extend[0])
							{
								t = t1;
							}
							else
							{
								t = t2;
							}
						}
						else if (t2 <= 1.0 || shading.Extend[1])
						{
							t = t2;
						}
						else
						{
							t = t1;
						}
						// A circle with a negative interpolated radius does not exist, so the
						// point is left unpainted.
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					// t is scaled straight to a table index, with 0 to 1 spanning the two circles;
					// 0.6 gives 153. Values outside that range are clamped or skipped by the
					// Extend tests below.
					int index = (int)(t * 255.0);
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
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading on byte rows: the same computation with red, green, blue, alpha table
		/// order.
		/// </summary>
		internal static void QuoteTemplate(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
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
			double tMin = 0.0;
			double tMax = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				tMin = domain.GetElementAsNumber(0);
				tMax = domain.GetElementAsNumber(1);
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			bool secondInsideFirst = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				secondInsideFirst = true;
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
			for (int i = 0; i < 256; i++)
			{
				input[0] = (tMax - tMin) * (double)i / 256.0 + tMin;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double x = (double)k;
					double y = (double)j;
					inverse.TransformPoint(ref x, ref y);
					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					if (quadraticA == 0.0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double t1;
						double t2;
						if (quadraticA > 0.0)
						{
							t1 = (-quadraticB - root) / (2.0 * quadraticA);
							t2 = (-quadraticB + root) / (2.0 * quadraticA);
						}
						else
						{
							t2 = (-quadraticB - root) / (2.0 * quadraticA);
							t1 = (-quadraticB + root) / (2.0 * quadraticA);
						}
						if (secondInsideFirst)
						{
							if (t1 >= 0.0 || shading.Extend[0])
							{
								t = t1;
							}
							else
							{
								t = t2;
							}
						}
						else if (t2 <= 1.0 || shading.Extend[1])
						{
							t = t2;
						}
						else
						{
							t = t1;
						}
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					int index = (int)(t * 255.0);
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
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh on int rows. A DirectorySet is prepared from the shading with
		/// InsertToolbox. Each JoinCommand call is given a MenuItemTree, transform and
		/// colorConversion and returns an edge flag, and the loop runs until UpdatePartition
		/// becomes true. Each pass builds one triangle and passes it to NavigateAssembly.
		/// </summary>
		internal static void OpenStream(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
		{
			DirectorySet vertexReader = new DirectorySet();
			if (!vertexReader.InsertToolbox(shading))
			{
				return;
			}
			// The three slots keep the current triangle between loop passes, so flags 1 and 2 can
			// reuse two of its corners.
			MenuItemTree[] triangle = new MenuItemTree[]
			{
				new MenuItemTree(),
				new MenuItemTree(),
				new MenuItemTree()
			};
			while (!vertexReader.UpdatePartition)
			{
				MenuItemTree vertex = new MenuItemTree();
				int edgeFlag = vertexReader.JoinCommand(vertex, transform, colorConversion);
				// Flag 0 starts an unconnected triangle: the vertex just read becomes corner 0,
				// and the next two calls supply corners 1 and 2, whose returned flags are not
				// examined.
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						vertexReader.JoinCommand(triangle[i], transform, colorConversion);
					}
				}
				else
				{
					// Flag 1 keeps the last edge: after (A, B, C), a new vertex D gives (B, C, D).
					// Any other non-zero flag keeps corners 0 and 2, giving (A, C, D).
					if (edgeFlag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				ReferenceType.NavigateAssembly(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Free-form mesh on byte rows; the vertex handling is the same, and only the
		/// NavigateAssembly overload differs.
		/// </summary>
		internal static void OpenStream(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
		{
			DirectorySet vertexReader = new DirectorySet();
			if (!vertexReader.InsertToolbox(shading))
			{
				return;
			}
			MenuItemTree[] triangle = new MenuItemTree[]
			{
				new MenuItemTree(),
				new MenuItemTree(),
				new MenuItemTree()
			};
			while (!vertexReader.UpdatePartition)
			{
				MenuItemTree vertex = new MenuItemTree();
				int edgeFlag = vertexReader.JoinCommand(vertex, transform, colorConversion);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						vertexReader.JoinCommand(triangle[i], transform, colorConversion);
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
				ReferenceType.NavigateAssembly(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice-form mesh on int rows. VerticesPerRow gives the row length; fewer than two
		/// vertices per row cannot form a cell, so nothing is drawn. OpenContext reads one row of
		/// vertices at a time into alternate halves of one buffer, and each pair of consecutive
		/// rows is split into two triangles per cell.
		/// </summary>
		internal static void CloneActivator(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}
			DirectorySet vertexReader = new DirectorySet();
			if (!vertexReader.InsertToolbox(shading))
			{
				return;
			}
			// Two rows of storage, indices 0..n-1 and n..2n-1 with n = verticesPerRow; which half
			// is current alternates on each pass.
			MenuItemTree[] rows = new MenuItemTree[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new MenuItemTree();
			}
			// The first row must be read before any cell exists; if it cannot be read, nothing is
			// drawn.
			if (!vertexReader.OpenContext(rows, 0, verticesPerRow, transform, colorConversion))
			{
				return;
			}
			int current = 0;
			while (true)
			{
				// current is 0 or 1. The row read on the previous pass is the current row, and the
				// other half is refilled next. With n = 3 and current = 0, the current row is 0..2
				// and the next row is read into 3..5.
				int currentRow = current * verticesPerRow;
				int nextRow = (1 - current) * verticesPerRow;
				if (!vertexReader.OpenContext(rows, nextRow, verticesPerRow, transform, colorConversion))
				{
					break;
				}
				MenuItemTree[] triangle = new MenuItemTree[3];
				// Cell j spans columns j-1 and j of both rows and is split along the diagonal from
				// current j to next j-1. With n = 3 and current = 0, j = 1 draws (1, 3, 0) and (1,
				// 3, 4), and j = 2 draws (2, 4, 1) and (2, 4, 5).
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentRow + j];
					triangle[1] = rows[nextRow + j - 1];
					triangle[2] = rows[currentRow + j - 1];
					ReferenceType.NavigateAssembly(surface, alpha, triangle);
					// Only corner 2 changes, so the second triangle shares the diagonal with the
					// first.
					triangle[2] = rows[nextRow + j];
					ReferenceType.NavigateAssembly(surface, alpha, triangle);
				}
				// The row just read becomes the current row, and the older half is overwritten on
				// the next pass. The loop ends when OpenContext reports no further row.
				current = 1 - current;
			}
		}

		/// <summary>
		/// Lattice mesh on byte rows, with the same row pairing as the int-row version.
		/// </summary>
		internal static void CloneActivator(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}
			DirectorySet vertexReader = new DirectorySet();
			if (!vertexReader.InsertToolbox(shading))
			{
				return;
			}
			MenuItemTree[] rows = new MenuItemTree[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new MenuItemTree();
			}
			if (!vertexReader.OpenContext(rows, 0, verticesPerRow, transform, colorConversion))
			{
				return;
			}
			int current = 0;
			while (true)
			{
				int currentRow = current * verticesPerRow;
				int nextRow = (1 - current) * verticesPerRow;
				if (!vertexReader.OpenContext(rows, nextRow, verticesPerRow, transform, colorConversion))
				{
					break;
				}
				MenuItemTree[] triangle = new MenuItemTree[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentRow + j];
					triangle[1] = rows[nextRow + j - 1];
					triangle[2] = rows[currentRow + j - 1];
					ReferenceType.NavigateAssembly(surface, alpha, triangle);
					triangle[2] = rows[nextRow + j];
					ReferenceType.NavigateAssembly(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		/// <summary>
		/// Fills one triangle on int rows with colours interpolated from its corners. Each corner's
		/// containerCache is its y and uriCollection its x. Its filterInitialized, nextVersion and
		/// addressMap are the red, green and blue channels, scaled by 255 when written. For each
		/// scanline it finds where two edges cross, interpolates the colour along those edges, then
		/// walks across the span stepping the colour linearly.
		/// </summary>
		private static void NavigateAssembly(PdfStripRenderingSurface<int> surface, int alpha, MenuItemTree[] triangle)
		{
			double minY = triangle[0].containerCache;
			double maxY = triangle[0].containerCache;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].containerCache)
				{
					minY = triangle[i].containerCache;
				}
				if (maxY < triangle[i].containerCache)
				{
					maxY = triangle[i].containerCache;
				}
			}
			// A triangle with all corners at the same y has no height, so nothing is filled.
			if (minY == maxY)
			{
				return;
			}
			// The row range is widened outward with floor and ceiling, then clamped to the
			// surface; a triangle with y from 2.3 to 7.8 is visited on rows 2 to 8.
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
			// Blue, green, red, alpha byte order within the int pixel, matching the table layout
			// of the int-row axial and radial overloads.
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
				// count collects the crossings found on this row, one per edge at most.
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					MenuItemTree start = triangle[edge];
					MenuItemTree end = triangle[(edge + 1) % 3];
					// Edges run 0→1, 1→2 and 2→0. When an edge crosses the row, its colour is
					// interpolated with the same y fraction SavePartition used for x. The division
					// is never by zero, because SavePartition returns false for horizontal edges.
					if (ReferenceType.SavePartition(row, start.uriCollection, start.containerCache, end.uriCollection, end.containerCache, ref edgeX[count]))
					{
						edgeRed[count] = start.filterInitialized + (end.filterInitialized - start.filterInitialized) * (double)(row - start.containerCache) / (end.containerCache - start.containerCache);
						edgeGreen[count] = (double)start.nextVersion + (double)(end.nextVersion - start.nextVersion) * (double)(row - start.containerCache) / (end.containerCache - start.containerCache);
						edgeBlue[count] = (double)start.addressMap + (double)(end.addressMap - start.addressMap) * (double)(row - start.containerCache) / (end.containerCache - start.containerCache);
						count++;
					}
				}
				// Only rows with exactly two crossings are filled.
				if (count == 2)
				{
					int left;
					int right;
					int leftEdge;
					int rightEdge;
					// Orders the two crossings so that left is the smaller x; leftEdge and
					// rightEdge remember which colour belongs to which side.
					if (edgeX[0] < edgeX[1])
					{
						// Floor and ceiling widen the span outward: crossings at x = 3.4 and 7.6
						// give left 3 and right 8, so columns 3 to 7 are written.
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
					int firstColumn = left;
					int lastColumn = right;
					// Clamps the span to the row; lastColumn is exclusive, so it may equal width.
					if (firstColumn < 0)
					{
						firstColumn = 0;
					}
					if (lastColumn > width)
					{
						lastColumn = width;
					}
					// The per-column colour change is taken across the unclipped span. When
					// clipping moved firstColumn right, the starting colour is advanced by the
					// skipped columns, so the gradient stays where it would be without clipping.
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(right - left);
					double red = edgeRed[leftEdge] + (double)(firstColumn - left) * redStep;
					double green = edgeGreen[leftEdge] + (double)(firstColumn - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (double)(firstColumn - left) * blueStep;
					for (int column = firstColumn; column < lastColumn; column++)
					{
						// Each channel is advanced before it is written, so column c receives the
						// left edge value plus (c - left + 1) steps.
						red += redStep;
						green += greenStep;
						blue += blueStep;
						// Channels are scaled to 0..255 and rounded by adding 0.5 before
						// truncation; 0.5 becomes 128.
						pixel[redIndex] = (byte)(red * 255.0 + 0.5);
						pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
						// pixel holds the four bytes of one int and is copied to byte offset
						// column * 4 in this row.
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// The same triangle fill on byte rows, with pixels written in red, green, blue, alpha
		/// order.
		/// </summary>
		private static void NavigateAssembly(PdfStripRenderingSurface<byte> surface, int alpha, MenuItemTree[] triangle)
		{
			double minY = triangle[0].containerCache;
			double maxY = triangle[0].containerCache;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].containerCache)
				{
					minY = triangle[i].containerCache;
				}
				if (maxY < triangle[i].containerCache)
				{
					maxY = triangle[i].containerCache;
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
					MenuItemTree start = triangle[edge];
					MenuItemTree end = triangle[(edge + 1) % 3];
					if (ReferenceType.SavePartition(row, start.uriCollection, start.containerCache, end.uriCollection, end.containerCache, ref edgeX[count]))
					{
						edgeRed[count] = start.filterInitialized + (end.filterInitialized - start.filterInitialized) * (double)(row - start.containerCache) / (end.containerCache - start.containerCache);
						edgeGreen[count] = (double)start.nextVersion + (double)(end.nextVersion - start.nextVersion) * (double)(row - start.containerCache) / (end.containerCache - start.containerCache);
						edgeBlue[count] = (double)start.addressMap + (double)(end.addressMap - start.addressMap) * (double)(row - start.containerCache) / (end.containerCache - start.containerCache);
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
					int firstColumn = left;
					int lastColumn = right;
					if (firstColumn < 0)
					{
						firstColumn = 0;
					}
					if (lastColumn > width)
					{
						lastColumn = width;
					}
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(right - left);
					double red = edgeRed[leftEdge] + (double)(firstColumn - left) * redStep;
					double green = edgeGreen[leftEdge] + (double)(firstColumn - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (double)(firstColumn - left) * blueStep;
					for (int column = firstColumn; column < lastColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255.0 + 0.5);
						pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading on a single flat surface. The surface is tried first as
		/// PdfIntRenderingSurface, then as PdfByteRenderingSurface, and a surface of neither type
		/// is left untouched. Sampling is the same as for strip surfaces, but pixel (column, row)
		/// lives at index row * width + column in one array.
		/// </summary>
		internal static void DeployResource(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
		{
			PdfMatrix inverse = ReferenceType.CheckConnection(shading, transform);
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
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						double x = (double)j;
						double y = (double)i;
						inverse.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							input[0] = x;
							input[1] = y;
							color = shading.CalculateColor(input);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
							// Flat int index: row i, column j is element i * width + j, packed
							// alpha-red-green-blue as in the strip overload.
							bitmap[i * width + j] = (alpha << 24) + ((int)rgba[0] << 16) + ((int)rgba[1] << 8) + (int)rgba[2];
						}
					}
				}
				return;
			}
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] byteBitmap = byteSurface.Bitmap;
				for (int k = 0; k < height; k++)
				{
					for (int l = 0; l < width; l++)
					{
						double x = (double)l;
						double y = (double)k;
						inverse.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							input[0] = x;
							input[1] = y;
							color = shading.CalculateColor(input);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
							// Flat byte index: four bytes per pixel, so pixel (l, k) starts at
							// byte (k * width + l) * 4.
							Buffer.BlockCopy(rgba, 0, byteBitmap, (k * width + l) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading on a flat surface. It picks the table byte order from the concrete surface
		/// type, then runs the same projection and lookup as the strip overloads.
		/// </summary>
		internal static void ClearClient(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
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
			double tMin = 0.0;
			double tMax = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				tMin = domain.GetElementAsNumber(0);
				tMax = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			// bitmap is typed as Array so that one BlockCopy call serves both int[] and byte[]
			// buffers. It stays null when the surface is neither type, and the fill below is then
			// skipped.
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
				for (int i = 0; i < 256; i++)
				{
					input[0] = (tMax - tMin) * (double)i / 256.0 + tMin;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int j = 0; j < height; j++)
				{
					for (int k = 0; k < width; k++)
					{
						double x = (double)k;
						double y = (double)j;
						inverse.TransformPoint(ref x, ref y);
						int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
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
						// The byte offset (j * width + k) * 4 addresses the same pixel in either
						// buffer, because an int pixel and a byte pixel are both four bytes.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (j * width + k) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading on a flat surface. Root selection and Extend handling match the strip
		/// overloads; only the buffer addressing differs.
		/// </summary>
		internal static void QuoteTemplate(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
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
			double tMin = 0.0;
			double tMax = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				tMin = domain.GetElementAsNumber(0);
				tMax = domain.GetElementAsNumber(1);
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(transform);
			inverse.Invert();
			bool secondInsideFirst = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				secondInsideFirst = true;
			}
			// Same type dispatch as the flat ClearClient: int surfaces get blue, green, red, alpha
			// table entries and byte surfaces get red, green, blue, alpha.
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
				for (int i = 0; i < 256; i++)
				{
					input[0] = (tMax - tMin) * (double)i / 256.0 + tMin;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int j = 0; j < height; j++)
				{
					for (int k = 0; k < width; k++)
					{
						double x = (double)k;
						double y = (double)j;
						inverse.TransformPoint(ref x, ref y);
						double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double t;
						if (quadraticA == 0.0)
						{
							t = -quadraticC / quadraticB;
						}
						else
						{
							double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
							if (discriminant < 0.0)
							{
								continue;
							}
							double root = Math.Sqrt(discriminant);
							double t1;
							double t2;
							if (quadraticA > 0.0)
							{
								t1 = (-quadraticB - root) / (2.0 * quadraticA);
								t2 = (-quadraticB + root) / (2.0 * quadraticA);
							}
							else
							{
								t2 = (-quadraticB - root) / (2.0 * quadraticA);
								t1 = (-quadraticB + root) / (2.0 * quadraticA);
							}
							if (secondInsideFirst)
							{
								if (t1 >= 0.0 || shading.Extend[0])
								{
									t = t1;
								}
								else
								{
									t = t2;
								}
							}
							else if (t2 <= 1.0 || shading.Extend[1])
							{
								t = t2;
							}
							else
							{
								t = t1;
							}
							if (r0 + t * (r1 - r0) < 0.0)
							{
								continue;
							}
						}
						int index = (int)(t * 255.0);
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
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (j * width + k) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form mesh on a flat surface. Vertices and flags are handled as in the strip
		/// versions, and each triangle goes to the flat NavigateAssembly.
		/// </summary>
		internal static void OpenStream(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
		{
			DirectorySet vertexReader = new DirectorySet();
			if (!vertexReader.InsertToolbox(shading))
			{
				return;
			}
			MenuItemTree[] triangle = new MenuItemTree[]
			{
				new MenuItemTree(),
				new MenuItemTree(),
				new MenuItemTree()
			};
			while (!vertexReader.UpdatePartition)
			{
				MenuItemTree vertex = new MenuItemTree();
				int edgeFlag = vertexReader.JoinCommand(vertex, transform, colorConversion);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						vertexReader.JoinCommand(triangle[i], transform, colorConversion);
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
				ReferenceType.NavigateAssembly(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice mesh on a flat surface, using the same two-row buffer and cell split as the
		/// strip versions.
		/// </summary>
		internal static void CloneActivator(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}
			DirectorySet vertexReader = new DirectorySet();
			if (!vertexReader.InsertToolbox(shading))
			{
				return;
			}
			MenuItemTree[] rows = new MenuItemTree[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new MenuItemTree();
			}
			if (!vertexReader.OpenContext(rows, 0, verticesPerRow, transform, colorConversion))
			{
				return;
			}
			int current = 0;
			while (true)
			{
				int currentRow = current * verticesPerRow;
				int nextRow = (1 - current) * verticesPerRow;
				if (!vertexReader.OpenContext(rows, nextRow, verticesPerRow, transform, colorConversion))
				{
					break;
				}
				MenuItemTree[] triangle = new MenuItemTree[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentRow + j];
					triangle[1] = rows[nextRow + j - 1];
					triangle[2] = rows[currentRow + j - 1];
					ReferenceType.NavigateAssembly(surface, alpha, triangle);
					triangle[2] = rows[nextRow + j];
					ReferenceType.NavigateAssembly(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		/// <summary>
		/// Triangle fill for a flat surface. Scanline and colour interpolation match the strip
		/// versions. The channel order is picked from the concrete surface type, and pixels are
		/// written at byte offset (row * width + column) * 4.
		/// </summary>
		private static void NavigateAssembly(PdfRenderingSurface surface, int alpha, MenuItemTree[] triangle)
		{
			double minY = triangle[0].containerCache;
			double maxY = triangle[0].containerCache;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].containerCache)
				{
					minY = triangle[i].containerCache;
				}
				if (maxY < triangle[i].containerCache)
				{
					maxY = triangle[i].containerCache;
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
			// Alpha goes in byte 3 in both layouts chosen above.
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
					MenuItemTree start = triangle[edge];
					MenuItemTree end = triangle[(edge + 1) % 3];
					if (ReferenceType.SavePartition(row, start.uriCollection, start.containerCache, end.uriCollection, end.containerCache, ref edgeX[count]))
					{
						edgeRed[count] = start.filterInitialized + (end.filterInitialized - start.filterInitialized) * (double)(row - start.containerCache) / (end.containerCache - start.containerCache);
						edgeGreen[count] = (double)start.nextVersion + (double)(end.nextVersion - start.nextVersion) * (double)(row - start.containerCache) / (end.containerCache - start.containerCache);
						edgeBlue[count] = (double)start.addressMap + (double)(end.addressMap - start.addressMap) * (double)(row - start.containerCache) / (end.containerCache - start.containerCache);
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
					int firstColumn = left;
					int lastColumn = right;
					if (firstColumn < 0)
					{
						firstColumn = 0;
					}
					if (lastColumn > width)
					{
						lastColumn = width;
					}
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(right - left);
					double red = edgeRed[leftEdge] + (double)(firstColumn - left) * redStep;
					double green = edgeGreen[leftEdge] + (double)(firstColumn - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (double)(firstColumn - left) * blueStep;
					for (int column = firstColumn; column < lastColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255.0 + 0.5);
						pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
						// Both int[] and byte[] pixels are four bytes, so the same byte offset
						// works for either buffer.
						Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}
	}
}
