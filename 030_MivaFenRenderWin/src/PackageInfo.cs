/*
 * Rasterizes PDF shadings into pixel bitmaps. Function-based shadings are evaluated at every
 * pixel, axial and radial shadings read from a 256-entry colour table, and free-form and lattice
 * triangle meshes are drawn with a Gouraud-style scanline fill. Each kind has three overloads:
 * strip surfaces whose Bitmap is one int[] or byte[] per row, and a general PdfRenderingSurface
 * that is tested for PdfIntRenderingSurface or PdfByteRenderingSurface and addressed as one flat
 * array with row stride Width. Every routine maps device pixel (column k, row x) back through an
 * inverted matrix before evaluating the shading, and leaves pixels it does not cover untouched.
 * Int surfaces receive bytes ordered blue, green, red, alpha, which BlockCopy turns into
 * 0xAARRGGBB words on a little-endian machine; byte surfaces receive red, green, blue, alpha.
 */
using System;

using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;


namespace MivaFen.Render.Win
{
	/// <summary>
	/// Holds only static routines plus the shared colour-table size; there is no instance state.
	/// </summary>
	internal class PackageInfo
	{
		/// <summary>
		/// Entry count of the colour tables built by the axial and radial routines, and the
		/// exclusive upper bound of their table index; since t is scaled by 255, t = 1 maps to the
		/// last entry, 255.
		/// </summary>
		internal const int nextPropStore = 256;


		/// <summary>
		/// Builds the transform from device pixels into the shading's own space by combining the
		/// inverse of ctm with the inverse of the shading's Matrix entry. When there is no Matrix
		/// array, the default-constructed PdfMatrix is inverted instead. The function-based
		/// routines use the result for the Domain test and for colour evaluation, and each call
		/// returns a newly built matrix.
		/// </summary>
		static PdfMatrix GetShadingInverseMatrix(GraphicShading shading, PdfMatrix ctm)
		{
			PdfMatrix matrix = new PdfMatrix();
			PdfCosArray arr = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			// Only the first six numbers of the Matrix array are read, in a b c d e f order.
			if (arr != null)
			{
				matrix = new PdfMatrix(
					arr.GetElementAsNumber(0),
					arr.GetElementAsNumber(1),
					arr.GetElementAsNumber(2),
					arr.GetElementAsNumber(3),
					arr.GetElementAsNumber(4),
					arr.GetElementAsNumber(5));
			}

			PdfMatrix inverted = new PdfMatrix(ctm);
			inverted.Invert();

			PdfMatrix temp = new PdfMatrix(matrix);
			temp.Invert();
			// Folds both inverses into the single matrix that TransformPoint applies to each pixel
			// below.
			inverted.Multiply(temp, true);

			return inverted;
		}


		/// <summary>
		/// Finds where scan row y crosses the edge (x0,y0)-(x1,y1), writes the crossing into x and
		/// returns true. The row test is inclusive at both ends, so a row through a shared vertex
		/// is reported by both edges that meet there.
		/// </summary>
		static bool IntersectEdge(int y, double x0, double y0,
			double x1, double y1, ref double x)
		{
			// Horizontal edges are rejected, which also keeps the division below away from zero.
			if (y0 == y1)
			{
				return false;
			}
			if (y0 < y1)
			{
				if (y < y0 ||
					y > y1)
				{
					return false;
				}
			}
			else
			{
				if (y < y1 ||
					y > y0)
				{
					return false;
				}
			}
			// Linear interpolation along the edge: for edge (0,0)-(10,20) and y = 5, x = 0 + 10 *
			// 5 / 20 = 2.5.
			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}



		/// <summary>
		/// Paints a function-based shading onto a strip surface with one int[] per row. Each pixel
		/// is mapped into shading space and skipped if it falls outside the Domain rectangle.
		/// Otherwise it is coloured by evaluating the shading at that point and converting to RGB,
		/// so there is one function call per covered pixel.
		/// </summary>
		internal static void ViewConfig(GraphicShading shading, PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int intent)
		{
			PdfMatrix inverted = GetShadingInverseMatrix(shading, matrix);
			if (inverted == null)
			{
				return;
			}

			// Domain must hold four numbers, read as xMin, xMax, yMin, yMax; a missing or shorter
			// array draws nothing.
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray == null ||
				domainArray.Length < 4)
			{
				return;
			}
			double xMin = domainArray.GetElementAsNumber(0);
			double xMax = domainArray.GetElementAsNumber(1);
			double yMin = domainArray.GetElementAsNumber(2);
			double yMax = domainArray.GetElementAsNumber(3);



			int width = surface.Width;
			int height = surface.Height;


			double[] input = new double[2];
			double[] outputColor;
			byte[] rgbOutput = new byte[4];
			// The packed pixel below takes alpha from the parameter, not from this slot.
			rgbOutput[3] = (byte)alpha;

			int[][] bitmap = surface.Bitmap;

			// x walks rows and k walks columns; the integer pair (k, x) is transformed as is, with
			// no half-pixel offset.
			for (int x = 0; x < height; x++)
			{
				for (int k = 0; k < width; k++)
				{
					double px = k;
					double py = x;
					inverted.TransformPoint(ref px, ref py);
					// Pixels outside Domain keep whatever the surface already holds.
					if (px < xMin ||
						px > xMax ||
						py < yMin ||
						py > yMax)
					{
						continue;
					}
					input[0] = px;
					input[1] = py;

					outputColor = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(outputColor, 0, rgbOutput, 0, intent);
					// Packs the pixel as 0xAARRGGBB: alpha 255 with RGB (16, 32, 48) gives
					// 0xFF102030. With alpha above 127 the value lands in the sign bit, which is
					// harmless for a bit pattern.
					bitmap[x][k] =
						(alpha << 24) +
						(rgbOutput[0] << 16) +
						(rgbOutput[1] << 8) +
						rgbOutput[2];
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the int strip routine above: same evaluation, but each pixel is
		/// written as four bytes, red, green, blue, alpha, at offset k * 4 of the row.
		/// </summary>
		internal static void ViewConfig(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
		   PdfMatrix matrix, int alpha, int intent)
		{
			PdfMatrix inverted = GetShadingInverseMatrix(shading, matrix);
			if (inverted == null)
			{
				return;
			}

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray == null ||
				domainArray.Length < 4)
			{
				return;
			}
			double xMin = domainArray.GetElementAsNumber(0);
			double xMax = domainArray.GetElementAsNumber(1);
			double yMin = domainArray.GetElementAsNumber(2);
			double yMax = domainArray.GetElementAsNumber(3);



			int width = surface.Width;
			int height = surface.Height;


			double[] input = new double[2];
			double[] outputColor;
			byte[] rgbOutput = new byte[4];
			// Set once; ConvertToRgb writes at offset 0, ahead of this slot, so the four-byte copy
			// below carries this alpha into every painted pixel.
			rgbOutput[3] = (byte)alpha;

			byte[][] bitmap = surface.Bitmap;

			for (int x = 0; x < height; x++)
			{
				for (int k = 0; k < width; k++)
				{
					double px = k;
					double py = x;
					inverted.TransformPoint(ref px, ref py);
					if (px < xMin ||
						px > xMax ||
						py < yMin ||
						py > yMax)
					{
						continue;
					}
					input[0] = px;
					input[1] = py;

					outputColor = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(outputColor, 0, rgbOutput, 0, intent);
					// Row x, bytes k*4 through k*4+3.
					System.Buffer.BlockCopy(rgbOutput, 0, bitmap[x], k * 4, 4);
				}
			}
		}



		/// <summary>
		/// Paints an axial shading on an int-row strip surface. The colour function is first
		/// sampled 256 times across Domain into a table. Each pixel is then projected onto the axis
		/// from (x0,y0) to (x1,y1), the projection is scaled to a table index, and four bytes are
		/// copied in. The Extend flags decide whether pixels before the start or past the end are
		/// clamped to the end colours or left untouched.
		/// </summary>
		internal static void RegisterServer(GraphicShading shading, PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int intent)
		{
			// Coords must give both axis end points, otherwise nothing is drawn.
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null ||
				coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			// Without a Domain of at least two numbers, t runs from 0 to 1.
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			// Squared axis length; it is the denominator that turns a dot product into a fraction
			// of the axis.
			double det = dx * dx + dy * dy;

			// Unlike the function-based routines, only the given matrix is inverted here; the
			// shading's Matrix entry is not consulted.
			PdfMatrix inverted = new PdfMatrix(matrix);
			inverted.Invert();

			int[][] bitmap = surface.Bitmap;

			const int interpolationSteps = PackageInfo.nextPropStore;
			// Byte positions inside one int pixel: on a little-endian machine byte 0 is the low
			// byte, so blue lands in bits 0-7 and alpha in bits 24-31.
			const int alphaOffset = 3;
			const int redOffset = 2;
			const int greenOffset = 1;
			const int blueOffset = 0;

			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[interpolationSteps * 4];
			byte[] rgb = new byte[3];

			// calculate and cache color for selected t-values
			for (int x = 0; x < interpolationSteps; x++)
			{
				// Entry x samples t = t0 + (t1 - t0) * x / 256; with Domain [0, 1], entry 128
				// samples 0.5 and the last entry samples 255/256.
				input[0] = (t1 - t0) * x / interpolationSteps + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
				colorTable[4 * x + alphaOffset] = (byte)alpha;
				colorTable[4 * x + redOffset] = rgb[0];
				colorTable[4 * x + greenOffset] = rgb[1];
				colorTable[4 * x + blueOffset] = rgb[2];
			}

			for (int x = 0; x < height; x++)
			{
				for (int k = 0; k < width; k++)
				{
					double px = k;
					double py = x;
					inverted.TransformPoint(ref px, ref py);
					// Projection of the pixel onto the axis as a fraction of its length, times
					// 255. Example: axis (0,0)-(100,0) and a pixel mapped to (50, y) give
					// 50*100/10000 = 0.5, so index 127. The cast truncates toward zero, so
					// fractions just below 0 still become index 0.
					int index = (int)(((px - x0) * dx + (py - y0) * dy) / det * 255);

					// Before the start: the pixel is clamped to the first colour only when
					// Extend[0] is set; otherwise it is left alone.
					if (index < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}
						index = 0;
					}
					else if (index >= PackageInfo.nextPropStore)
					{
						// Past the end: the pixel is clamped to the last entry only when Extend[1]
						// is set.
						if (shading.Extend[1] == false)
						{
							continue;
						}
						index = PackageInfo.nextPropStore - 1;
					}

					// BlockCopy counts bytes, so byte offset k * 4 in the int row is pixel k.
					System.Buffer.BlockCopy(colorTable,
						index * 4,
						bitmap[x],
						k * 4,
						4);
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the axial routine above. Only the table's byte order changes, so
		/// each copied pixel is laid out red, green, blue, alpha.
		/// </summary>
		internal static void RegisterServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int intent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null ||
				coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double det = dx * dx + dy * dy;

			PdfMatrix inverted = new PdfMatrix(matrix);
			inverted.Invert();

			byte[][] bitmap = surface.Bitmap;

			// The table is built with the same step count that bounds the index checks below.
			const int interpolationSteps = PackageInfo.nextPropStore;
			const int redOffset = 0;
			const int greenOffset = 1;
			const int blueOffset = 2;
			const int alphaOffset = 3;


			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[interpolationSteps * 4];
			byte[] rgb = new byte[3];

			// calculate and cache color for selected t-values
			for (int x = 0; x < interpolationSteps; x++)
			{
				input[0] = (t1 - t0) * x / interpolationSteps + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
				colorTable[4 * x + alphaOffset] = (byte)alpha;
				colorTable[4 * x + redOffset] = rgb[0];
				colorTable[4 * x + greenOffset] = rgb[1];
				colorTable[4 * x + blueOffset] = rgb[2];
			}

			for (int x = 0; x < height; x++)
			{
				for (int k = 0; k < width; k++)
				{
					double px = k;
					double py = x;
					inverted.TransformPoint(ref px, ref py);
					// A pixel at the axis start gives index 0 and one at the axis end gives 255;
					// sideways offset from the axis does not change the index, which is what sets
					// the direction of the bands.
					int index = (int)(((px - x0) * dx + (py - y0) * dy) / det * 255);

					if (index < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}
						index = 0;
					}
					else if (index >= PackageInfo.nextPropStore)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}
						index = PackageInfo.nextPropStore - 1;
					}

					System.Buffer.BlockCopy(colorTable,
						index * 4,
						bitmap[x],
						k * 4,
						4);
				}
			}
		}



		/// <summary>
		/// Paints a radial shading on an int-row strip surface. For each pixel it solves for the t
		/// whose circle, centred at c0 + t(c1 - c0) with radius r0 + t(r1 - r0), passes through the
		/// pixel, then looks up the colour in a 256-entry table. When two circles pass through a
		/// pixel the larger t normally wins, so later circles cover earlier ones; Extend and the
		/// end-circle-inside case change that choice.
		/// </summary>
		internal static void RebuildDevice(GraphicShading shading, PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int intent)
		{
			// Six numbers are required: start centre and radius, then end centre and radius.
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null ||
				coordsArray.Length < 6)
			{
				return;
			}
			double c0x = coordsArray.GetElementAsNumber(0);
			double c0y = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double c1x = coordsArray.GetElementAsNumber(3);
			double c1y = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			// Quadratic coefficient a = |c1 - c0|^2 - (r1 - r0)^2 of the equation |p - c(t)|^2 =
			// r(t)^2. It is zero when the centre distance equals the radius difference, and the
			// equation then becomes linear.
			double det = (c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverted = new PdfMatrix(matrix);
			inverted.Invert();

			// Set when r0 > r1 and the end circle lies inside the start circle; the centre
			// distance is truncated to an integer before comparing, so 4.9 counts as 4.
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if ((int)System.Math.Sqrt((c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y)) < (r0 - r1))
				{
					endCircleInside = true;
				}
			}


			const int redOffset = 2;
			const int greenOffset = 1;
			const int blueOffset = 0;
			const int alphaOffset = 3;

			int[][] bitmap = surface.Bitmap;

			const int interpolationSteps = PackageInfo.nextPropStore;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[interpolationSteps * 4];
			byte[] rgb = new byte[3];

			// calculate and cache color for selected t-values
			for (int x = 0; x < interpolationSteps; ++x)
			{
				input[0] = (t1 - t0) * x / interpolationSteps + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
				colorTable[4 * x + alphaOffset] = (byte)alpha;
				colorTable[4 * x + redOffset] = rgb[0];
				colorTable[4 * x + greenOffset] = rgb[1];
				colorTable[4 * x + blueOffset] = rgb[2];
			}

			for (int x = 0; x < height; ++x)
			{
				for (int k = 0; k < width; ++k)
				{
					double px = k;
					double py = x;
					inverted.TransformPoint(ref px, ref py);

					// Linear and constant coefficients: b = -2((p - c0)·(c1 - c0) + r0(r1 - r0))
					// and c = |p - c0|^2 - r0^2.
					double quadB = -2 * ((px - c0x) * (c1x - c0x) + (py - c0y) * (c1y - c0y) + r0 * (r1 - r0));
					double quadC = (px - c0x) * (px - c0x) + (py - c0y) * (py - c0y) - r0 * r0;

					double t;

					// With a = 0 the only root is the linear one, -c / b.
					if (det == 0.0)
					{
						t = -quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4 * det * quadC;
						// No real root means no circle passes through this pixel, so it is left
						// untouched.
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = System.Math.Sqrt(discriminant);

						double tFirst;
						double tSecond;
						// Orders the roots so tFirst is always the smaller; dividing by a negative
						// a would otherwise swap them.
						if (det > 0)
						{
							tFirst = (-quadB - root) / (2 * det);
							tSecond = (-quadB + root) / (2 * det);
						}
						else
						{
							// Example: c0 = c1 = (0,0), r0 = 0, r1 = 100, pixel (50,0). Then a =
							// -10000, b = 0, c = 2500, the discriminant is 1e8 and root = 10000.
							// That gives tSecond = 0.5 and tFirst = -0.5, and t = 0.5 becomes
							// index 127.
							tSecond = (-quadB - root) / (2 * det);
							tFirst = (-quadB + root) / (2 * det);
						}

						// With the end circle inside, the smaller root is kept unless it lies
						// before 0 with Extend[0] off. Otherwise the larger root is kept unless it
						// lies past 1 with Extend[1] off.
						if (endCircleInside)
						{
							if (tFirst >= 0.0 || shading.Extend[0])
							{
								t = tFirst;
							}
							else
							{
								t = tSecond;
							}
						}
						else
						{
							if (tSecond <= 1.0 || shading.Extend[1])
							{
								t = tSecond;
							}
							else
							{
								t = tFirst;
							}
						}

						// Rejects a t whose circle would have a negative radius.
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}

					// t is scaled by 255 without using Domain, so t = 1 maps to index 255, while
					// the table itself was sampled across Domain.
					int index = (int)(t * 255);

					// The two range checks run one after the other rather than as else-if; an
					// index clamped to 0 passes the next check unchanged.
					if (index < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}
						index = 0;
					}
					if (index >= PackageInfo.nextPropStore)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}
						index = PackageInfo.nextPropStore - 1;
					}

					System.Buffer.BlockCopy(colorTable,
										index * 4,
										bitmap[x],
										k * 4,
										4);
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the radial routine above. The root solving and selection are the
		/// same, and the table is laid out red, green, blue, alpha.
		/// </summary>
		internal static void RebuildDevice(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
		   PdfMatrix matrix, int alpha, int intent)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null ||
				coordsArray.Length < 6)
			{
				return;
			}
			double c0x = coordsArray.GetElementAsNumber(0);
			double c0y = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double c1x = coordsArray.GetElementAsNumber(3);
			double c1y = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			// Same leading coefficient a; its sign decides below which root is the smaller.
			double det = (c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverted = new PdfMatrix(matrix);
			inverted.Invert();

			// Decided once per call, because it depends only on the two circles and not on the
			// pixel.
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if ((int)System.Math.Sqrt((c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y)) < (r0 - r1))
				{
					endCircleInside = true;
				}
			}


			// Byte order of one pixel in the row array: red first, alpha last.
			const int redOffset = 0;
			const int greenOffset = 1;
			const int blueOffset = 2;
			const int alphaOffset = 3;

			byte[][] bitmap = surface.Bitmap;

			const int interpolationSteps = PackageInfo.nextPropStore;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[interpolationSteps * 4];
			byte[] rgb = new byte[3];

			// calculate and cache color for selected t-values
			for (int x = 0; x < interpolationSteps; ++x)
			{
				input[0] = (t1 - t0) * x / interpolationSteps + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
				colorTable[4 * x + alphaOffset] = (byte)alpha;
				colorTable[4 * x + redOffset] = rgb[0];
				colorTable[4 * x + greenOffset] = rgb[1];
				colorTable[4 * x + blueOffset] = rgb[2];
			}

			for (int x = 0; x < height; ++x)
			{
				for (int k = 0; k < width; ++k)
				{
					double px = k;
					double py = x;
					inverted.TransformPoint(ref px, ref py);

					double quadB = -2 * ((px - c0x) * (c1x - c0x) + (py - c0y) * (c1y - c0y) + r0 * (r1 - r0));
					double quadC = (px - c0x) * (px - c0x) + (py - c0y) * (py - c0y) - r0 * r0;

					double t;

					// A zero a keeps only the linear solution; the radius check below is skipped
					// on this path.
					if (det == 0.0)
					{
						t = -quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4 * det * quadC;
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = System.Math.Sqrt(discriminant);

						double tFirst;
						double tSecond;
						if (det > 0)
						{
							tFirst = (-quadB - root) / (2 * det);
							tSecond = (-quadB + root) / (2 * det);
						}
						else
						{
							tSecond = (-quadB - root) / (2 * det);
							tFirst = (-quadB + root) / (2 * det);
						}

						// Root choice is the same as in the int overload: the smaller root when
						// the end circle is inside, the larger otherwise, each subject to its
						// Extend flag.
						if (endCircleInside)
						{
							if (tFirst >= 0.0 || shading.Extend[0])
							{
								t = tFirst;
							}
							else
							{
								t = tSecond;
							}
						}
						else
						{
							if (tSecond <= 1.0 || shading.Extend[1])
							{
								t = tSecond;
							}
							else
							{
								t = tFirst;
							}
						}

						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}

					// Same mapping: t = 0.25 gives index 63, and t = 1.2 gives 306, which is then
					// clamped to 255 or skipped depending on Extend[1].
					int index = (int)(t * 255);

					if (index < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}
						index = 0;
					}
					if (index >= PackageInfo.nextPropStore)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}
						index = PackageInfo.nextPropStore - 1;
					}

					System.Buffer.BlockCopy(colorTable,
										index * 4,
										bitmap[x],
										k * 4,
										4);
				}
			}
		}




		/// <summary>
		/// Draws a free-form triangle mesh on an int-row strip surface. A PluginToken reader is
		/// prepared from the shading with ClearQueue and then asked for one vertex at a time with
		/// OpenAspect until its InsertSolution property turns true. The returned flag decides how
		/// the new vertex joins the current triangle, and each resulting triangle is filled with
		/// FillTriangle.
		/// </summary>
		internal static void PublishDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix,
			int alpha, int intent)
		{
			PluginToken reader = new PluginToken();
			if (!reader.ClearQueue(
				shading
				))
			{
				return;
			}

			// Three placeholder vertices, so the array is fully populated before the first fill.
			LineService[] triangle = new LineService[3] { new LineService(), new LineService(), new LineService() };

			while (!reader.InsertSolution)
			{
				LineService vertex = new LineService();

				int flag;
				flag = reader.OpenAspect(vertex, matrix, intent);

				// Flag 0 starts a new triangle from this vertex plus the next two reads, which go
				// straight into slots 1 and 2. Flag 1 keeps the previous triangle's last two
				// vertices, and any other flag keeps its first and last, following the free-form
				// mesh edge-flag rule.
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int x = 1; x < 3; x++)
					{
						flag = reader.OpenAspect(triangle[x], matrix, intent);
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
		/// Byte-row counterpart of the free-form mesh routine above; the byte FillTriangle overload
		/// does the writing.
		/// </summary>
		internal static void PublishDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix,
			int alpha, int intent)
		{
			PluginToken reader = new PluginToken();
			if (!reader.ClearQueue(
				shading
				))
			{
				return;
			}

			LineService[] triangle = new LineService[3] { new LineService(), new LineService(), new LineService() };

			// InsertSolution is checked only between triangles, so a flag-0 triangle always makes
			// its two extra reads.
			while (!reader.InsertSolution)
			{
				LineService vertex = new LineService();

				int flag;
				flag = reader.OpenAspect(vertex, matrix, intent);

				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int x = 1; x < 3; x++)
					{
						flag = reader.OpenAspect(triangle[x], matrix, intent);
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
		/// Draws a lattice mesh on an int-row strip surface. Vertices arrive one row at a time from
		/// NavigateTreeNode into a two-row buffer. Each pass reads the next row into the half not
		/// holding the current row, fills the two triangles of every cell between the rows, and
		/// then swaps halves by flipping k between 0 and 1. Drawing stops when a row read fails.
		/// </summary>
		internal static void ClearCommand(GraphicShading shading, PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int intent)
		{

			// VerticesPerRow defaults to 0 when absent, which the check below rejects; the upper
			// limit keeps verticesPerRow * 2 from overflowing int.
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 ||
				verticesPerRow > int.MaxValue / 2)
			{
				// invalid vertices per row
				return;
			}


			PluginToken reader = new PluginToken();
			if (!reader.ClearQueue(
				shading
				))
			{
				return;
			}


			// Two rows of vertices: indices 0 to n-1 and n to 2n-1.
			LineService[] vertices = new LineService[verticesPerRow * 2];
			for (int x = 0; x < vertices.Length; x++)
			{
				vertices[x] = new LineService();
			}

			// The first row goes into the lower half; if that read fails, nothing is drawn.
			if (!reader.NavigateTreeNode(
				vertices,
				0,
				verticesPerRow,
				matrix,
				intent
				))
			{
				return;
			}
			LineService[] triangle = new LineService[3];
			int k = 0;
			while (true)
			{

				// Example with 3 vertices per row: when k = 0 the next row is read into 3..5 while
				// 0..2 is current; when k = 1 it is read into 0..2 while 3..5 is current.
				int currentRow = k * verticesPerRow;
				int nextRow = (1 - k) * verticesPerRow;

				if (!reader.NavigateTreeNode(
					vertices,
					nextRow,
					verticesPerRow,
					matrix,
					intent
					))
				{
					return;
				}

				// Each cell between columns x-1 and x gives two triangles that share the diagonal
				// from current[x] to next[x-1].
				for (int x = 1; x < verticesPerRow; x++)
				{
					triangle[0] = vertices[currentRow + x];
					triangle[1] = vertices[nextRow + x - 1];
					triangle[2] = vertices[currentRow + x - 1];

					FillTriangle(
						surface,
						alpha,
						triangle);

					triangle[2] = vertices[nextRow + x];

					FillTriangle(
						surface,
						alpha,
						triangle);
				}
				// The row just read becomes the current row for the next pass.
				k = 1 - k;
			}
		}

		/// <summary>
		/// Byte-row counterpart of the lattice routine above, with the same two-row buffer and the
		/// same cell split.
		/// </summary>
		internal static void ClearCommand(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
		   PdfMatrix matrix, int alpha, int intent)
		{

			// Counts above int.MaxValue / 2 are refused because the buffer holds twice as many
			// vertices.
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 ||
				verticesPerRow > int.MaxValue / 2)
			{
				// invalid vertices per row
				return;
			}


			PluginToken reader = new PluginToken();
			if (!reader.ClearQueue(
				shading
				))
			{
				return;
			}


			// Each slot gets its own vertex object so that row reads fill distinct vertices.
			LineService[] vertices = new LineService[verticesPerRow * 2];
			for (int x = 0; x < vertices.Length; x++)
			{
				vertices[x] = new LineService();
			}

			if (!reader.NavigateTreeNode(
				vertices,
				0,
				verticesPerRow,
				matrix,
				intent
				))
			{
				return;
			}
			LineService[] triangle = new LineService[3];
			int k = 0;
			// The only way out of this loop is a failed row read.
			while (true)
			{

				int currentRow = k * verticesPerRow;
				int nextRow = (1 - k) * verticesPerRow;

				if (!reader.NavigateTreeNode(
					vertices,
					nextRow,
					verticesPerRow,
					matrix,
					intent
					))
				{
					return;
				}

				for (int x = 1; x < verticesPerRow; x++)
				{
					triangle[0] = vertices[currentRow + x];
					triangle[1] = vertices[nextRow + x - 1];
					triangle[2] = vertices[currentRow + x - 1];

					FillTriangle(
						surface,
						alpha,
						triangle);

					triangle[2] = vertices[nextRow + x];

					FillTriangle(
						surface,
						alpha,
						triangle);
				}
				k = 1 - k;
			}
		}

		/// <summary>
		/// Gouraud fill of one triangle on an int-row strip surface. Each vertex supplies x from
		/// nextPropStore, y from currentNames, and colour components from firstLock, sessionCache
		/// and userDataCache. For each covered row the two edge crossings are found, colour is
		/// interpolated along each edge and then linearly across the span, and each component is
		/// scaled by 255 to a byte.
		/// </summary>
		static void FillTriangle(PdfStripRenderingSurface<int> surface,
			int alpha, LineService[] vertices)
		{
			double yMin = vertices[0].currentNames;
			double yMax = vertices[0].currentNames;
			for (int x = 1; x < 3; x++)
			{
				if (yMin > vertices[x].currentNames)
				{
					yMin = vertices[x].currentNames;
				}
				if (yMax < vertices[x].currentNames)
				{
					yMax = vertices[x].currentNames;
				}
			}
			// A triangle with no height is skipped; none of its edges could report a crossing
			// anyway.
			if (yMin == yMax)
			{
				return;
			}

			// Rows run from floor(yMin) to ceil(yMax), clipped to the surface: yMin 2.4 and yMax
			// 7.1 give rows 2 to 8.
			int startRow = (int)System.Math.Floor(yMin);
			int endRow = (int)System.Math.Ceiling(yMax);

			if (startRow < 0)
			{
				startRow = 0;
			}

			int width = surface.Width;
			int height = surface.Height;


			byte[] colorBuffer = new byte[4] { 0, 0, 0, 0 };
			double[] xs = new double[3], rs = new double[3], gs = new double[3], bs = new double[3];
			const int blueOffset = 0;
			const int greenOffset = 1;
			const int redOffset = 2;
			const int alphaOffset = 3;

			int[][] bitmap = surface.Bitmap;

			// Alpha is fixed for the whole triangle; only the colour bytes change per pixel.
			colorBuffer[alphaOffset] = (byte)alpha;


			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int x = startRow; x <= endRow; x++)
			{
				int count = 0;
				// Edges are taken in the order 0-1, 1-2, 2-0, and each crossing stores its x and
				// its edge-interpolated colour in the next free slot.
				for (int k = 0; k < 3; k++)
				{
					LineService v1 = vertices[k];
					LineService v2 = vertices[(k + 1) % 3];
					if (IntersectEdge(
						x,
						v1.nextPropStore, v1.currentNames,
						v2.nextPropStore, v2.currentNames,
						ref xs[count]))
					{
						// Interpolates along the edge by the same fraction of its height that
						// IntersectEdge used for x.
						rs[count] = v1.firstLock +
							(v2.firstLock - v1.firstLock) *
							(x - v1.currentNames) / (v2.currentNames - v1.currentNames);
						gs[count] = v1.sessionCache +
							(v2.sessionCache - v1.sessionCache) *
							(x - v1.currentNames) / (v2.currentNames - v1.currentNames);
						bs[count] = v1.userDataCache +
							(v2.userDataCache - v1.userDataCache) *
							(x - v1.currentNames) / (v2.currentNames - v1.currentNames);

						count++;
					}
				}
				// Only rows with exactly two crossings are painted.
				if (count != 2)
				{
					continue;
				}

				int xStart;
				int xEnd;
				int left;
				int right;

				// Orders the crossings left to right and widens the span outward to whole pixels:
				// crossings 2.3 and 7.6 give columns 2 to 8, a span of 6.
				if (xs[0] < xs[1])
				{
					xStart = (int)System.Math.Floor(xs[0]);
					xEnd = (int)System.Math.Ceiling(xs[1]);
					left = 0;
					right = 1;
				}
				else
				{
					xStart = (int)System.Math.Floor(xs[1]);
					xEnd = (int)System.Math.Ceiling(xs[0]);
					left = 1;
					right = 0;
				}

				// Clipping to [0, width) changes only which pixels are written, not the colour
				// step per pixel.
				int from = xStart;
				int to = xEnd;

				if (from < 0)
				{
					from = 0;
				}
				if (to > width)
				{
					to = width;
				}
				// color deltas
				double dR, dG, dB;
				// The colour step per pixel is taken over the unclipped span, so clipping at the
				// left edge does not shift the gradient.
				dR = (rs[right] - rs[left]) / (xEnd - xStart);
				dG = (gs[right] - gs[left]) / (xEnd - xStart);
				dB = (bs[right] - bs[left]) / (xEnd - xStart);


				double red, green, blue;
				// The starting colour is advanced past any pixels clipped off on the left.
				red = rs[left] + (from - xStart) * dR;
				green = gs[left] + (from - xStart) * dG;
				blue = bs[left] + (from - xStart) * dB;

				for (int k = from; k < to; k++)
				{
					// Each colour is stepped before it is written, so the first written pixel gets
					// the colour one step past the span start.
					red += dR;
					green += dG;
					blue += dB;
					// Scaled to 0..255 and rounded to nearest: a component of 0.5 becomes 128.
					colorBuffer[redOffset] = (byte)(red * 255 + 0.5);
					colorBuffer[greenOffset] = (byte)(green * 255 + 0.5);
					colorBuffer[blueOffset] = (byte)(blue * 255 + 0.5);

					// Byte offset k * 4 is pixel k of the int row.
					System.Buffer.BlockCopy(colorBuffer,
						0,
						bitmap[x],
						k * 4,
						4);
				}
			}
		}


		/// <summary>
		/// Same scanline fill as the int overload, for byte-row strip surfaces; only the byte order
		/// inside a pixel differs, with red first.
		/// </summary>
		static void FillTriangle(PdfStripRenderingSurface<byte> surface,
		   int alpha, LineService[] vertices)
		{
			double yMin = vertices[0].currentNames;
			double yMax = vertices[0].currentNames;
			for (int x = 1; x < 3; x++)
			{
				if (yMin > vertices[x].currentNames)
				{
					yMin = vertices[x].currentNames;
				}
				if (yMax < vertices[x].currentNames)
				{
					yMax = vertices[x].currentNames;
				}
			}
			// A zero-height triangle has no row with two crossings, so it returns early.
			if (yMin == yMax)
			{
				return;
			}

			int startRow = (int)System.Math.Floor(yMin);
			int endRow = (int)System.Math.Ceiling(yMax);

			if (startRow < 0)
			{
				startRow = 0;
			}

			int width = surface.Width;
			int height = surface.Height;


			byte[] colorBuffer = new byte[4] { 0, 0, 0, 0 };
			double[] xs = new double[3], rs = new double[3], gs = new double[3], bs = new double[3];
			// Byte positions for the row's byte array: red, green, blue, alpha.
			const int redOffset = 0;
			const int greenOffset = 1;
			const int blueOffset = 2;
			const int alphaOffset = 3;

			byte[][] bitmap = surface.Bitmap;

			colorBuffer[alphaOffset] = (byte)alpha;


			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int x = startRow; x <= endRow; x++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					LineService v1 = vertices[k];
					LineService v2 = vertices[(k + 1) % 3];
					if (IntersectEdge(
						x,
						v1.nextPropStore, v1.currentNames,
						v2.nextPropStore, v2.currentNames,
						ref xs[count]))
					{
						rs[count] = v1.firstLock +
							(v2.firstLock - v1.firstLock) *
							(x - v1.currentNames) / (v2.currentNames - v1.currentNames);
						gs[count] = v1.sessionCache +
							(v2.sessionCache - v1.sessionCache) *
							(x - v1.currentNames) / (v2.currentNames - v1.currentNames);
						bs[count] = v1.userDataCache +
							(v2.userDataCache - v1.userDataCache) *
							(x - v1.currentNames) / (v2.currentNames - v1.currentNames);

						count++;
					}
				}
				// Rows where the edges do not give exactly two crossings draw nothing.
				if (count != 2)
				{
					continue;
				}

				int xStart;
				int xEnd;
				int left;
				int right;

				if (xs[0] < xs[1])
				{
					xStart = (int)System.Math.Floor(xs[0]);
					xEnd = (int)System.Math.Ceiling(xs[1]);
					left = 0;
					right = 1;
				}
				else
				{
					xStart = (int)System.Math.Floor(xs[1]);
					xEnd = (int)System.Math.Ceiling(xs[0]);
					left = 1;
					right = 0;
				}

				int from = xStart;
				int to = xEnd;

				if (from < 0)
				{
					from = 0;
				}
				if (to > width)
				{
					to = width;
				}
				// color deltas
				double dR, dG, dB;
				// A span of xEnd - xStart pixels spreads the colour difference evenly: going from
				// 0.0 to 0.6 over 6 pixels steps by 0.1.
				dR = (rs[right] - rs[left]) / (xEnd - xStart);
				dG = (gs[right] - gs[left]) / (xEnd - xStart);
				dB = (bs[right] - bs[left]) / (xEnd - xStart);


				double red, green, blue;
				red = rs[left] + (from - xStart) * dR;
				green = gs[left] + (from - xStart) * dG;
				blue = bs[left] + (from - xStart) * dB;

				for (int k = from; k < to; k++)
				{
					red += dR;
					green += dG;
					blue += dB;
					colorBuffer[redOffset] = (byte)(red * 255 + 0.5);
					colorBuffer[greenOffset] = (byte)(green * 255 + 0.5);
					colorBuffer[blueOffset] = (byte)(blue * 255 + 0.5);

					// Row x, bytes k*4 through k*4+3.
					System.Buffer.BlockCopy(colorBuffer,
						0,
						bitmap[x],
						k * 4,
						4);
				}
			}
		}



		/// <summary>
		/// Function-based shading on a general surface. The surface is tested first as
		/// PdfIntRenderingSurface, then as PdfByteRenderingSurface, and each type addresses one
		/// flat bitmap with row stride Width. Any other surface type is left unchanged.
		/// </summary>
		internal static void ViewConfig(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix matrix, int alpha, int intent)
		{
			PdfMatrix inverted = GetShadingInverseMatrix(shading, matrix);
			if (inverted == null)
			{
				return;
			}

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray == null ||
				domainArray.Length < 4)
			{
				return;
			}
			double xMin = domainArray.GetElementAsNumber(0);
			double xMax = domainArray.GetElementAsNumber(1);
			double yMin = domainArray.GetElementAsNumber(2);
			double yMax = domainArray.GetElementAsNumber(3);



			int width = surface.Width;
			int height = surface.Height;


			double[] input = new double[2];
			double[] outputColor;
			byte[] rgbOutput = new byte[4];
			rgbOutput[3] = (byte)alpha;


			// The int branch returns when done, so the byte branch runs only for other surfaces.
			PdfIntRenderingSurface pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
			if (pdfIntRenderingSurface != null)
			{
				int[] bitmap = pdfIntRenderingSurface.Bitmap;

				for (int x = 0; x < height; x++)
				{
					for (int k = 0; k < width; k++)
					{
						double px = k;
						double py = x;
						inverted.TransformPoint(ref px, ref py);
						if (px < xMin ||
							px > xMax ||
							py < yMin ||
							py > yMax)
						{
							continue;
						}
						input[0] = px;
						input[1] = py;

						outputColor = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(outputColor, 0, rgbOutput, 0, intent);
						// Row x starts at element x * width of the flat int array.
						bitmap[x * width + k] = (alpha << 24) + (rgbOutput[0] << 16) + (rgbOutput[1] << 8) + rgbOutput[2];
					}
				}
				return;
			}

			PdfByteRenderingSurface pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
			if (pdfByteRenderingSurface != null)
			{
				byte[] bitmap = pdfByteRenderingSurface.Bitmap;

				for (int x = 0; x < height; x++)
				{
					for (int k = 0; k < width; k++)
					{
						double px = k;
						double py = x;
						inverted.TransformPoint(ref px, ref py);
						if (px < xMin ||
							px > xMax ||
							py < yMin ||
							py > yMax)
						{
							continue;
						}
						input[0] = px;
						input[1] = py;

						outputColor = shading.CalculateColor(input);
						shading.ColorSpace.ConvertToRgb(outputColor, 0, rgbOutput, 0, intent);
						// Byte offset (x * width + k) * 4: pixel (3, 2) on a 10-wide surface
						// starts at byte 92.
						System.Buffer.BlockCopy(rgbOutput, 0, bitmap, (x * width + k) * 4, 4);
					}
				}
				return;
			}
		}



		/// <summary>
		/// Axial shading on a general surface: coords, Domain and the inverse matrix are prepared
		/// once, then the int or byte branch builds its own table and writes into the flat bitmap.
		/// </summary>
		internal static void RegisterServer(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix matrix, int alpha, int intent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null ||
				coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double det = dx * dx + dy * dy;

			PdfMatrix inverted = new PdfMatrix(matrix);
			inverted.Invert();

			// The colour table is built inside each branch because its byte order depends on the
			// surface type.
			PdfIntRenderingSurface pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
			if (pdfIntRenderingSurface != null)
			{
				int[] bitmap = pdfIntRenderingSurface.Bitmap;

				const int alphaOffset = 3;
				const int redOffset = 2;
				const int greenOffset = 1;
				const int blueOffset = 0;

				const int interpolationSteps = PackageInfo.nextPropStore;
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[interpolationSteps * 4];
				byte[] rgb = new byte[3];

				// calculate and cache color for selected t-values
				for (int x = 0; x < interpolationSteps; ++x)
				{
					input[0] = (t1 - t0) * x / interpolationSteps + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
					colorTable[4 * x + alphaOffset] = (byte)alpha;
					colorTable[4 * x + redOffset] = rgb[0];
					colorTable[4 * x + greenOffset] = rgb[1];
					colorTable[4 * x + blueOffset] = rgb[2];
				}

				for (int x = 0; x < height; ++x)
				{
					for (int k = 0; k < width; ++k)
					{
						double px = k;
						double py = x;
						inverted.TransformPoint(ref px, ref py);
						int index = (int)(((px - x0) * dx + (py - y0) * dy) / det * 255);

						if (index < 0)
						{
							if (shading.Extend[0] == false)
							{
								continue;
							}
							index = 0;
						}
						else if (index >= PackageInfo.nextPropStore)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}
							index = PackageInfo.nextPropStore - 1;
						}

						// For the flat int array, byte offset (x * width + k) * 4 selects element
						// x * width + k.
						System.Buffer.BlockCopy(colorTable,
							index * 4,
							bitmap,
							(x * width + k) * 4,
							4);
					}
				}
				return;
			}

			PdfByteRenderingSurface pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
			if (pdfByteRenderingSurface != null)
			{
				byte[] bitmap = pdfByteRenderingSurface.Bitmap;

				// The byte surface takes red first, so the table entries are written in that
				// order.
				const int redOffset = 0;
				const int greenOffset = 1;
				const int blueOffset = 2;
				const int alphaOffset = 3;

				const int interpolationSteps = PackageInfo.nextPropStore;
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[interpolationSteps * 4];
				byte[] rgb = new byte[3];

				// calculate and cache color for selected t-values
				for (int x = 0; x < interpolationSteps; ++x)
				{
					input[0] = (t1 - t0) * x / interpolationSteps + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
					colorTable[4 * x + alphaOffset] = (byte)alpha;
					colorTable[4 * x + redOffset] = rgb[0];
					colorTable[4 * x + greenOffset] = rgb[1];
					colorTable[4 * x + blueOffset] = rgb[2];
				}

				for (int x = 0; x < height; ++x)
				{
					for (int k = 0; k < width; ++k)
					{
						double px = k;
						double py = x;
						inverted.TransformPoint(ref px, ref py);
						int index = (int)(((px - x0) * dx + (py - y0) * dy) / det * 255);

						if (index < 0)
						{
							if (shading.Extend[0] == false)
							{
								continue;
							}
							index = 0;
						}
						else if (index >= PackageInfo.nextPropStore)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}
							index = PackageInfo.nextPropStore - 1;
						}

						System.Buffer.BlockCopy(colorTable,
							index * 4,
							bitmap,
							(x * width + k) * 4,
							4);
					}
				}
				return;
			}
		}



		/// <summary>
		/// Radial shading on a general surface, with the same root solving and root choice as the
		/// strip overloads and output into a flat int or byte bitmap.
		/// </summary>
		internal static void RebuildDevice(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix matrix, int alpha, int intent)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null ||
				coordsArray.Length < 6)
			{
				return;
			}
			double c0x = coordsArray.GetElementAsNumber(0);
			double c0y = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double c1x = coordsArray.GetElementAsNumber(3);
			double c1y = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}

			// a is zero when the centre distance equals the radius difference, which sends pixels
			// down the linear path below.
			double det = (c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverted = new PdfMatrix(matrix);
			inverted.Invert();

			// Uses the truncated centre distance, just as the strip overloads do.
			bool endCircleInside = false;
			if (r0 > r1)
			{
				if ((int)System.Math.Sqrt((c0x - c1x) * (c0x - c1x) + (c0y - c1y) * (c0y - c1y)) < (r0 - r1))
				{
					endCircleInside = true;
				}
			}

			PdfIntRenderingSurface pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
			if (pdfIntRenderingSurface != null)
			{
				int[] bitmap = pdfIntRenderingSurface.Bitmap;

				const int redOffset = 2;
				const int greenOffset = 1;
				const int blueOffset = 0;
				const int alphaOffset = 3;

				const int interpolationSteps = PackageInfo.nextPropStore;
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[interpolationSteps * 4];
				byte[] rgb = new byte[3];

				// calculate and cache color for selected t-values
				for (int x = 0; x < interpolationSteps; ++x)
				{
					input[0] = (t1 - t0) * x / interpolationSteps + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
					colorTable[4 * x + alphaOffset] = (byte)alpha;
					colorTable[4 * x + redOffset] = rgb[0];
					colorTable[4 * x + greenOffset] = rgb[1];
					colorTable[4 * x + blueOffset] = rgb[2];
				}

				for (int x = 0; x < height; ++x)
				{
					for (int k = 0; k < width; ++k)
					{
						double px = k;
						double py = x;
						inverted.TransformPoint(ref px, ref py);

						double quadB = -2 * ((px - c0x) * (c1x - c0x) + (py - c0y) * (c1y - c0y) + r0 * (r1 - r0));
						double quadC = (px - c0x) * (px - c0x) + (py - c0y) * (py - c0y) - r0 * r0;

						double t;

						// Linear case: t = -c / b with no radius check.
						if (det == 0.0)
						{
							t = -quadC / quadB;
						}
						else
						{
							double discriminant = quadB * quadB - 4 * det * quadC;
							if (discriminant < 0.0)
							{
								continue;
							}
							double root = System.Math.Sqrt(discriminant);

							double tFirst;
							double tSecond;
							if (det > 0)
							{
								tFirst = (-quadB - root) / (2 * det);
								tSecond = (-quadB + root) / (2 * det);
							}
							else
							{
								tSecond = (-quadB - root) / (2 * det);
								tFirst = (-quadB + root) / (2 * det);
							}

							// Prefers the smaller root only when the end circle is inside the
							// start circle.
							if (endCircleInside)
							{
								if (tFirst >= 0.0 || shading.Extend[0])
								{
									t = tFirst;
								}
								else
								{
									t = tSecond;
								}
							}
							else
							{
								if (tSecond <= 1.0 || shading.Extend[1])
								{
									t = tSecond;
								}
								else
								{
									t = tFirst;
								}
							}

							if (r0 + t * (r1 - r0) < 0.0)
							{
								continue;
							}
						}

						// Same scale as the axial routines: index 255 corresponds to t = 1.
						int index = (int)(t * 255);

						if (index < 0)
						{
							if (shading.Extend[0] == false)
							{
								continue;
							}
							index = 0;
						}
						if (index >= PackageInfo.nextPropStore)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}
							index = PackageInfo.nextPropStore - 1;
						}

						System.Buffer.BlockCopy(colorTable,
											index * 4,
											bitmap,
											(x * width + k) * 4,
											4);
					}
				}
				return;
			}

			// Reached only when the surface is not a PdfIntRenderingSurface.
			PdfByteRenderingSurface pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
			if (pdfByteRenderingSurface != null)
			{
				byte[] bitmap = pdfByteRenderingSurface.Bitmap;

				const int redOffset = 0;
				const int greenOffset = 1;
				const int blueOffset = 2;
				const int alphaOffset = 3;

				const int interpolationSteps = PackageInfo.nextPropStore;
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[interpolationSteps * 4];
				byte[] rgb = new byte[3];

				// calculate and cache color for selected t-values
				for (int x = 0; x < interpolationSteps; ++x)
				{
					input[0] = (t1 - t0) * x / interpolationSteps + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, intent);
					colorTable[4 * x + alphaOffset] = (byte)alpha;
					colorTable[4 * x + redOffset] = rgb[0];
					colorTable[4 * x + greenOffset] = rgb[1];
					colorTable[4 * x + blueOffset] = rgb[2];
				}

				for (int x = 0; x < height; ++x)
				{
					for (int k = 0; k < width; ++k)
					{
						double px = k;
						double py = x;
						inverted.TransformPoint(ref px, ref py);

						double quadB = -2 * ((px - c0x) * (c1x - c0x) + (py - c0y) * (c1y - c0y) + r0 * (r1 - r0));
						double quadC = (px - c0x) * (px - c0x) + (py - c0y) * (py - c0y) - r0 * r0;

						double t;

						if (det == 0.0)
						{
							t = -quadC / quadB;
						}
						else
						{
							double discriminant = quadB * quadB - 4 * det * quadC;
							if (discriminant < 0.0)
							{
								continue;
							}
							double root = System.Math.Sqrt(discriminant);

							double tFirst;
							double tSecond;
							if (det > 0)
							{
								tFirst = (-quadB - root) / (2 * det);
								tSecond = (-quadB + root) / (2 * det);
							}
							else
							{
								tSecond = (-quadB - root) / (2 * det);
								tFirst = (-quadB + root) / (2 * det);
							}

							if (endCircleInside)
							{
								if (tFirst >= 0.0 || shading.Extend[0])
								{
									t = tFirst;
								}
								else
								{
									t = tSecond;
								}
							}
							else
							{
								if (tSecond <= 1.0 || shading.Extend[1])
								{
									t = tSecond;
								}
								else
								{
									t = tFirst;
								}
							}

							if (r0 + t * (r1 - r0) < 0.0)
							{
								continue;
							}
						}

						// The index comes from t alone, independent of Domain.
						int index = (int)(t * 255);

						if (index < 0)
						{
							if (shading.Extend[0] == false)
							{
								continue;
							}
							index = 0;
						}
						if (index >= PackageInfo.nextPropStore)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}
							index = PackageInfo.nextPropStore - 1;
						}

						System.Buffer.BlockCopy(colorTable,
											index * 4,
											bitmap,
											(x * width + k) * 4,
											4);
					}
				}
				return;
			}
		}




		/// <summary>
		/// Free-form mesh on a general surface: the vertex stream and flag handling are the same as
		/// in the strip overloads, and the general FillTriangle resolves the surface type.
		/// </summary>
		internal static void PublishDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix,
			int alpha, int intent)
		{
			PluginToken reader = new PluginToken();
			if (!reader.ClearQueue(
				shading
				))
			{
				return;
			}

			LineService[] triangle = new LineService[3] { new LineService(), new LineService(), new LineService() };

			// Each pass adds exactly one triangle, either freshly read or sharing an edge with the
			// previous one.
			while (!reader.InsertSolution)
			{
				LineService vertex = new LineService();

				int flag;
				flag = reader.OpenAspect(vertex, matrix, intent);

				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int x = 1; x < 3; x++)
					{
						flag = reader.OpenAspect(triangle[x], matrix, intent);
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
		/// Lattice mesh on a general surface, using the same two-row buffer and per-cell triangle
		/// pair as the strip overloads.
		/// </summary>
		internal static void ClearCommand(GraphicShading shading, PdfRenderingSurface surface,
			PdfMatrix matrix, int alpha, int intent)
		{

			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 ||
				verticesPerRow > int.MaxValue / 2)
			{
				// invalid vertices per row
				return;
			}


			PluginToken reader = new PluginToken();
			if (!reader.ClearQueue(
				shading
				))
			{
				return;
			}


			// Holds two rows; the halves swap roles on every pass.
			LineService[] vertices = new LineService[verticesPerRow * 2];
			for (int x = 0; x < vertices.Length; x++)
			{
				vertices[x] = new LineService();
			}

			if (!reader.NavigateTreeNode(
				vertices,
				0,
				verticesPerRow,
				matrix,
				intent
				))
			{
				return;
			}
			LineService[] triangle = new LineService[3];
			int k = 0;
			while (true)
			{

				int currentRow = k * verticesPerRow;
				int nextRow = (1 - k) * verticesPerRow;

				// The read fills the half that is not the current row; a failed read ends drawing.
				if (!reader.NavigateTreeNode(
					vertices,
					nextRow,
					verticesPerRow,
					matrix,
					intent
					))
				{
					return;
				}

				for (int x = 1; x < verticesPerRow; x++)
				{
					triangle[0] = vertices[currentRow + x];
					triangle[1] = vertices[nextRow + x - 1];
					triangle[2] = vertices[currentRow + x - 1];

					FillTriangle(
						surface,
						alpha,
						triangle);

					triangle[2] = vertices[nextRow + x];

					FillTriangle(
						surface,
						alpha,
						triangle);
				}
				k = 1 - k;
			}
		}


		/// <summary>
		/// Gouraud fill of one triangle on a general surface. The surface type is resolved once per
		/// triangle into a System.Array plus the byte order to use, so one BlockCopy call serves
		/// both flat int and flat byte bitmaps.
		/// </summary>
		static void FillTriangle(PdfRenderingSurface surface,
			int alpha, LineService[] vertices)
		{
			double yMin = vertices[0].currentNames;
			double yMax = vertices[0].currentNames;
			for (int x = 1; x < 3; x++)
			{
				if (yMin > vertices[x].currentNames)
				{
					yMin = vertices[x].currentNames;
				}
				if (yMax < vertices[x].currentNames)
				{
					yMax = vertices[x].currentNames;
				}
			}
			if (yMin == yMax)
			{
				return;
			}

			int startRow = (int)System.Math.Floor(yMin);
			int endRow = (int)System.Math.Ceiling(yMax);

			if (startRow < 0)
			{
				startRow = 0;
			}

			int width = surface.Width;
			int height = surface.Height;


			byte[] colorBuffer = new byte[4] { 0, 0, 0, 0 };
			double[] xs = new double[3], rs = new double[3], gs = new double[3], bs = new double[3];

			// System.Array lets the same BlockCopy accept either array type.
			System.Array bitmap = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			// Int surfaces get blue, green, red, alpha, and byte surfaces get red, green, blue,
			// alpha.
			PdfIntRenderingSurface pdfIntRenderingSurface = surface as PdfIntRenderingSurface;
			if (pdfIntRenderingSurface != null)
			{
				bitmap = pdfIntRenderingSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				PdfByteRenderingSurface pdfByteRenderingSurface = surface as PdfByteRenderingSurface;
				if (pdfByteRenderingSurface != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					bitmap = pdfByteRenderingSurface.Bitmap;
				}
			}

			colorBuffer[alphaOffset] = (byte)alpha;

			// The last row is clipped to height - 1; the first row was already clipped to 0.
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int x = startRow; x <= endRow; x++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					LineService v1 = vertices[k];
					LineService v2 = vertices[(k + 1) % 3];
					if (IntersectEdge(
						x,
						v1.nextPropStore, v1.currentNames,
						v2.nextPropStore, v2.currentNames,
						ref xs[count]))
					{
						rs[count] = v1.firstLock +
							(v2.firstLock - v1.firstLock) *
							(x - v1.currentNames) / (v2.currentNames - v1.currentNames);
						gs[count] = v1.sessionCache +
							(v2.sessionCache - v1.sessionCache) *
							(x - v1.currentNames) / (v2.currentNames - v1.currentNames);
						bs[count] = v1.userDataCache +
							(v2.userDataCache - v1.userDataCache) *
							(x - v1.currentNames) / (v2.currentNames - v1.currentNames);

						count++;
					}
				}
				// Only rows crossed by exactly two edges form a span.
				if (count != 2)
				{
					continue;
				}

				int xStart;
				int xEnd;
				int left;
				int right;

				if (xs[0] < xs[1])
				{
					xStart = (int)System.Math.Floor(xs[0]);
					xEnd = (int)System.Math.Ceiling(xs[1]);
					left = 0;
					right = 1;
				}
				else
				{
					xStart = (int)System.Math.Floor(xs[1]);
					xEnd = (int)System.Math.Ceiling(xs[0]);
					left = 1;
					right = 0;
				}

				int from = xStart;
				int to = xEnd;

				if (from < 0)
				{
					from = 0;
				}
				if (to > width)
				{
					to = width;
				}
				// color deltas
				double dR, dG, dB;
				// The step is computed from the unclipped span, so it matches what an unclipped
				// fill would produce.
				dR = (rs[right] - rs[left]) / (xEnd - xStart);
				dG = (gs[right] - gs[left]) / (xEnd - xStart);
				dB = (bs[right] - bs[left]) / (xEnd - xStart);


				double red, green, blue;
				red = rs[left] + (from - xStart) * dR;
				green = gs[left] + (from - xStart) * dG;
				blue = bs[left] + (from - xStart) * dB;

				for (int k = from; k < to; k++)
				{
					red += dR;
					green += dG;
					blue += dB;
					colorBuffer[redOffset] = (byte)(red * 255 + 0.5);
					colorBuffer[greenOffset] = (byte)(green * 255 + 0.5);
					colorBuffer[blueOffset] = (byte)(blue * 255 + 0.5);

					// The flat-array byte offset (x * width + k) * 4 is the same for both bitmap
					// types.
					System.Buffer.BlockCopy(colorBuffer,
						0,
						bitmap,
						(x * width + k) * 4,
						4);
				}
			}
		}
	}
}
