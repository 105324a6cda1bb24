/*
 * Rasterizes PDF shading dictionaries into pixel surfaces. It handles function-based, axial and
 * radial shadings plus free-form and lattice triangle meshes. Each routine exists in three
 * overloads: strip surfaces with jagged int rows, strip surfaces with jagged byte rows, and a
 * general surface that dispatches to a flat int or byte bitmap. The function-based and gradient
 * routines walk every device pixel and map it back into shading space through an inverted matrix.
 * The gradient routines first sample a 256-entry colour table once and then look colours up per
 * pixel. The mesh routines read vertices through an ActivityToken reader and pass each triangle to
 * FillTriangle, which scan-converts it with colours interpolated along edges and across spans.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Stateless holder: every working member is static, and each call gets all it needs (shading,
	/// target surface, device matrix, alpha, conversion mode) as arguments.
	/// </summary>
	internal class SolutionSite
	{
		/// <summary>
		/// Number of entries in the per-call gradient colour tables. Each entry takes four bytes,
		/// so the tables built below are 1024 bytes long.
		/// </summary>
		internal const int ColorTableSize = 256;

		public SolutionSite()
		{
		}

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's own coordinate
		/// space. It inverts the device matrix and the shading's optional Matrix entry, then
		/// combines them with Multiply. The caller's matrix is copied first and is never changed.
		/// </summary>
		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			// The Matrix entry is optional. When it is missing or is not an array, the
			// default-constructed PdfMatrix is used instead.
			var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			// Inverting a copy keeps the caller's matrix untouched, because the same matrix is
			// passed on to other drawing code.
			PdfMatrix result = new PdfMatrix(matrix);
			result.Invert();
			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);

			inverseShadingMatrix.Invert();

			result.Multiply(inverseShadingMatrix, true);
			return result;
		}

		/// <summary>
		/// Finds where the scanline at row y crosses the edge (x0,y0)-(x1,y1) and writes that x
		/// through the ref argument. It returns false, leaving x unchanged, when the edge is
		/// horizontal or y lies outside the edge's vertical span. Both endpoints count as inside,
		/// so a scanline through a vertex meets both edges that share it.
		/// </summary>
		private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			// A horizontal edge would make the interpolation below divide by zero, and a
			// horizontal edge never bounds a span anyway, so it is skipped.
			if (y0 == y1)
			{
				return false;
			}
			else if (y0 < y1)
			{
				if (y < y0 || y > y1)
				{
					return false;
				}
			}
			else if (y < y1 || y > y0)
			{
				return false;
			}
			// Linear interpolation along the edge. Example: for an edge from (0,0) to (10,20) at y
			// = 5, x = 0 + 10 * 5 / 20 = 2.5.
			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Function-based shading onto an int strip surface. Each pixel is mapped into shading
		/// space and, if it falls inside the Domain rectangle, the shading function is evaluated
		/// there directly. There is no colour table, because the input is two-dimensional. Pixels
		/// outside the rectangle keep their previous contents.
		/// </summary>
		internal static void ReduceQueue(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			// Shading space is the device matrix inverted and then combined with the shading's own
			// Matrix.
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);

			if (inverse == null)
				return;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			// Domain must provide four numbers, read as xMin, xMax, yMin, yMax. Without them
			// nothing is drawn.
			if (domain == null || domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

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
					// Pixel (column,row) is taken as a device point and pulled back into shading
					// space before the domain test.
					double x = column;
					double y = row;
					inverse.TransformPoint(ref x, ref y);
					// The bounds are inclusive: a point exactly on xMin or yMax is still shaded.
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
						// Packs the pixel as alpha, red, green, blue from the high byte down.
						// Example: alpha 255 with rgb (255,128,0) gives 0xFF_FF_80_00.
						bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}

		/// <summary>
		/// Same walk as the int strip version. Each pixel takes four consecutive bytes in its row,
		/// written from the rgba buffer whose fourth byte was preset to alpha.
		/// </summary>
		internal static void ReduceQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);

			if (inverse == null)
				return;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain == null || domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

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
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
						// Byte offset column * 4 selects this pixel's four bytes within the row
						// array.
						System.Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial gradient onto an int strip surface. Coords gives the start point (x0,y0) and end
		/// point (x1,y1). Each pixel is projected onto that axis to get a parameter, and the
		/// parameter picks one of 256 precomputed colours. Beyond either end, the Extend flags
		/// decide whether the end colour is repeated or the pixel is left untouched.
		/// </summary>
		internal static void UnregisterProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Fewer than four coordinates leaves the axis undefined, so the surface is left as it
			// was.
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			// The parameter range defaults to 0..1 and is replaced by the first two Domain numbers
			// when Domain has at least two.
			double t0 = 0;
			double t1 = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// Squared axis length. Dividing the dot product by it gives the projection as a
			// fraction of the axis, with 0 at the start point and 1 at the end.
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			int[][] bitmap = surface.Bitmap;

			// Byte slots inside one 4-byte table entry. Blue, green, red, alpha in memory order
			// means that on a little-endian machine each entry, copied into an int, reads as
			// 0xAARRGGBB, matching the packing used by ReduceQueue.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;

			{
				double[] input = new double[1];
				double[] color;
				// Colour table: 256 entries of four bytes, filled once so the shading function and
				// colour conversion run 256 times rather than once per pixel.
				byte[] colorTable = new byte[256 * 4];

				byte[] rgb = new byte[3];
				for (int index = 0; index < ColorTableSize; index++)
				{
					// Entry index samples the parameter at t0 + (t1 - t0) * index / 256. With
					// Domain 0..1, index 64 samples 0.25 and index 255 samples about 0.996.
					input[0] = (t1 - t0) * index / ColorTableSize + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
						inverse.TransformPoint(ref x, ref y);

						// Projection scaled to a table index. Example: start (0,0), end (100,0); a
						// pixel mapping to (50,10) gives (50*100 + 10*0) / 10000 * 255 = 127.5,
						// which truncates to 127.
						int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
						// Points before the start use entry 0 only when Extend[0] is set, and
						// points past the end use entry 255 only when Extend[1] is set. Otherwise
						// the pixel is skipped.
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
								continue;
							colorIndex = 0;
						}
						else if (colorIndex >= ColorTableSize)
						{
							if (!shading.Extend[1])
								continue;
							colorIndex = 255;
						}

						// Buffer.BlockCopy copies raw bytes, so four table bytes fill exactly one
						// int pixel at byte offset column * 4.
						System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial gradient onto a byte strip surface. The logic is the same as the int overload, but
		/// the table stores bytes in red, green, blue, alpha order, because each pixel is four
		/// separate bytes in the row.
		/// </summary>
		internal static void UnregisterProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0;
			double t1 = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = surface.Bitmap;

			{
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[256 * 4];

				byte[] rgb = new byte[3];
				for (int index = 0; index < ColorTableSize; index++)
				{
					input[0] = (t1 - t0) * index / ColorTableSize + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
						inverse.TransformPoint(ref x, ref y);

						int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
								continue;
							colorIndex = 0;
						}
						else if (colorIndex >= ColorTableSize)
						{
							if (!shading.Extend[1])
								continue;
							colorIndex = 255;
						}

						System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial gradient onto an int strip surface. Coords gives a start circle (x0,y0,r0) and an
		/// end circle (x1,y1,r1). For each pixel the code solves for the parameter t of the
		/// interpolated circle passing through it, then uses t to choose a colour from the
		/// 256-entry table.
		/// </summary>
		internal static void EnableStub(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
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
			// Quadratic coefficient of t. Requiring the pixel p to lie on the circle with centre
			// c0 + t(c1 - c0) and radius r0 + t(r1 - r0) gives A t² + B t + C = 0, where A is the
			// squared centre distance minus the squared radius difference. A does not depend on
			// the pixel, so it is computed once.
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			// Set when the start circle is larger and encloses the end circle, that is, when the
			// truncated centre distance is below r0 - r1. In that case the root nearer the start
			// is preferred.
			bool startContainsEnd = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				startContainsEnd = true;

			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;

			int[][] bitmap = surface.Bitmap;

			{
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[256 * 4];
				byte[] rgb = new byte[3];

				for (int index = 0; index < ColorTableSize; index++)
				{
					input[0] = (t1 - t0) * index / ColorTableSize + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
						inverse.TransformPoint(ref x, ref y);

						// Linear coefficient B = -2((p - c0)·(c1 - c0) + r0(r1 - r0)), which
						// depends on the pixel position.
						double quadB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));

						// Constant term C = |p - c0|² - r0², which is negative when the pixel lies
						// inside the start circle.
						double quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double t;
						// When A is zero the equation is linear in t and has the single root -C /
						// B.
						if (quadA == 0)
						{
							t = -quadC / quadB;
						}
						else
						{
							double discriminant = quadB * quadB - 4 * quadA * quadC;
							// A negative discriminant means no interpolated circle passes through
							// this pixel, so it is left unpainted.
							if (discriminant < 0)
								continue;
							double root = Math.Sqrt(discriminant);
							double tLow, tHigh;

							// Orders the two roots so that tLow ≤ tHigh, whatever the sign of A.
							// Dividing by a negative 2A reverses which formula gives the larger
							// root.
							if (quadA > 0)
							{
								tLow = (-quadB - root) / (2 * quadA);
								tHigh = (-quadB + root) / (2 * quadA);
							}
							else
							{
								tHigh = (-quadB - root) / (2 * quadA);
								tLow = (-quadB + root) / (2 * quadA);
							}
							// Normally the larger t is taken, so later circles paint over earlier
							// ones. It falls back to the smaller root only when the larger one
							// exceeds 1 and Extend[1] is off. For an enclosing start circle the
							// preference is reversed toward tLow.
							if (startContainsEnd)
							{
								if (tLow >= 0 || shading.Extend[0])
									t = tLow;
								else
									t = tHigh;
							}
							else
							{
								if (tHigh <= 1 || shading.Extend[1])
									t = tHigh;
								else
									t = tLow;
							}

							// A root whose interpolated radius would be negative has no circle
							// behind it, so the pixel is skipped. This check only applies on the
							// quadratic path.
							if (r0 + t * (r1 - r0) < 0)
								continue;
						}
						// Example: concentric circles at the origin with r0 = 0 and r1 = 100, and
						// the pixel at (50,0). Then A = -10000, B = 0, C = 2500, and the
						// discriminant is 1e8. The roots are -0.5 and 0.5; tHigh = 0.5 is chosen,
						// and the index is 127.
						int colorIndex = (int)(t * 255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
								continue;
							colorIndex = 0;
						}
						if (colorIndex >= ColorTableSize)
						{
							if (!shading.Extend[1])
								continue;
							colorIndex = 255;
						}

						System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
					}
				}
			}
		}


		/// <summary>
		/// Radial gradient onto a byte strip surface. The root selection is identical to the int
		/// overload, and the table bytes are in red, green, blue, alpha order to suit byte rows.
		/// </summary>
		internal static void EnableStub(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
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
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			bool startContainsEnd = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
					startContainsEnd = true;
			}

			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = surface.Bitmap;

			{
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[256 * 4];
				byte[] rgb = new byte[3];

				for (int index = 0; index < ColorTableSize; index++)
				{
					input[0] = (t1 - t0) * index / ColorTableSize + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
						inverse.TransformPoint(ref x, ref y);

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
								continue;
							double root = Math.Sqrt(discriminant);
							double tLow, tHigh;

							if (quadA > 0)
							{
								tLow = (-quadB - root) / (2 * quadA);
								tHigh = (-quadB + root) / (2 * quadA);
							}
							else
							{
								tHigh = (-quadB - root) / (2 * quadA);
								tLow = (-quadB + root) / (2 * quadA);
							}
							if (startContainsEnd)
							{
								if (tLow >= 0 || shading.Extend[0])
									t = tLow;
								else
									t = tHigh;
							}
							else
							{
								if (tHigh <= 1 || shading.Extend[1])
									t = tHigh;
								else
									t = tLow;
							}

							if (r0 + t * (r1 - r0) < 0)
								continue;
						}
						int colorIndex = (int)(t * 255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
								continue;
							colorIndex = 0;
						}
						if (colorIndex >= ColorTableSize)
						{
							if (!shading.Extend[1])
								continue;
							colorIndex = 255;
						}

						System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh onto an int strip surface. The reader yields one vertex per call
		/// together with a flag. Flag 0 starts a fresh triangle by reading two more vertices. Flag
		/// 1 builds the next triangle from the previous triangle's last two vertices. Any other
		/// flag keeps the first vertex and the last one. Every triangle is filled as soon as it is
		/// formed.
		/// </summary>
		internal static void DeleteGroup(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			ActivityToken reader = new ActivityToken();

			// Nothing is drawn when the reader rejects the shading's stream.
			if (!reader.CheckStream(shading))
				return;

			// Three placeholder vertices, so that a first vertex carrying a non-zero flag still
			// has something to shift against.
			PaneDictionary[] triangle = new PaneDictionary[] { new PaneDictionary(), new PaneDictionary(), new PaneDictionary() };

			// Reading continues until the reader's PrintSymbol becomes true.
			while (!reader.PrintSymbol)
			{
				// A new vertex object is made on each pass, because the triangle array keeps
				// references to earlier vertices and reusing one object would alter them.
				PaneDictionary vertex = new PaneDictionary();
				int flag = reader.BatchBuildPath(vertex, matrix, conversionMode);
				// On flag 0 the two following vertices are read straight into the existing slots 1
				// and 2. Their flags are ignored.
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.BatchBuildPath(triangle[i], matrix, conversionMode);
					}
				}
				else
				{
					// Flag 1 drops the oldest vertex and keeps the edge (v1,v2). Otherwise v0
					// stays and only v2 advances, so the new triangle is (v0, v2, new).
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
		/// Free-form triangle mesh onto a byte strip surface. The reader protocol and triangle
		/// assembly are the same as in the int overload.
		/// </summary>
		internal static void DeleteGroup(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			ActivityToken reader = new ActivityToken();

			if (!reader.CheckStream(shading))
				return;

			PaneDictionary[] triangle = new PaneDictionary[] { new PaneDictionary(), new PaneDictionary(), new PaneDictionary() };

			while (!reader.PrintSymbol)
			{
				PaneDictionary vertex = new PaneDictionary();
				int flag = reader.BatchBuildPath(vertex, matrix, conversionMode);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.BatchBuildPath(triangle[i], matrix, conversionMode);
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
		/// Lattice mesh onto an int strip surface. Vertices arrive row by row, VerticesPerRow at a
		/// time. Each pair of consecutive rows forms a strip of quadrilaterals, and each
		/// quadrilateral is drawn as two triangles.
		/// </summary>
		internal static void BuildBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// At least two vertices per row are needed to form a cell. The upper bound keeps
			// verticesPerRow * 2 from overflowing int.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			ActivityToken reader = new ActivityToken();

			if (!reader.CheckStream(shading))
				return;

			// Two-row ring buffer: one half holds the row already read, and the other half
			// receives the next row.
			PaneDictionary[] vertices = new PaneDictionary[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new PaneDictionary();
			}

			// The first row must be read successfully before any cell can be drawn.
			if (!reader.RegisterIcon(vertices, 0, verticesPerRow, matrix, conversionMode))
				return;

			// The current index alternates between 0 and 1, so the halves swap roles each pass.
			// Example with 3 per row: rows go into slots 0..2, then 3..5, then 0..2 again. The
			// loop ends only when reading a row fails.
			for (int current = 0; ; current = 1 - current)
			{
				int currentRow = current * verticesPerRow;
				int nextRow = (1 - current) * verticesPerRow;
				if (!reader.RegisterIcon(vertices, nextRow, verticesPerRow, matrix, conversionMode))
					return;

				PaneDictionary[] triangle = new PaneDictionary[3];
				// Cell n between columns n-1 and n is split along the diagonal from current row n
				// to next row n-1. The first triangle takes current row n-1, and the second takes
				// next row n.
				for (int n = 1; n < verticesPerRow; n++)
				{
					triangle[0] = vertices[currentRow + n];
					triangle[1] = vertices[nextRow + n - 1];
					triangle[2] = vertices[currentRow + n - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRow + n];
					FillTriangle(surface, alpha, triangle);
				}
			}
		}

		internal static void BuildBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			ActivityToken reader = new ActivityToken();

			if (!reader.CheckStream(shading))
				return;

			PaneDictionary[] vertices = new PaneDictionary[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new PaneDictionary();
			}

			if (!reader.RegisterIcon(vertices, 0, verticesPerRow, matrix, conversionMode))
				return;

			for (int current = 0; ; current = 1 - current)
			{
				int currentRow = current * verticesPerRow;
				int nextRow = (1 - current) * verticesPerRow;
				if (!reader.RegisterIcon(vertices, nextRow, verticesPerRow, matrix, conversionMode))
					return;

				PaneDictionary[] triangle = new PaneDictionary[3];
				for (int n = 1; n < verticesPerRow; n++)
				{
					triangle[0] = vertices[currentRow + n];
					triangle[1] = vertices[nextRow + n - 1];
					triangle[2] = vertices[currentRow + n - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRow + n];
					FillTriangle(surface, alpha, triangle);
				}
			}
		}

		/// <summary>
		/// Fills one triangle on an int strip surface, Gouraud style. For each scanline it finds
		/// where the triangle's edges cross, interpolates colour to each crossing, then steps
		/// colour linearly across the span. messageInstance is used as a vertex's y and parentData
		/// as its x. childVariable, rootWindow and activeVersion are the red, green and blue
		/// components on a 0..1 scale.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, PaneDictionary[] vertices)
		{
			double yMin = vertices[0].messageInstance;
			double yMax = vertices[0].messageInstance;
			for (int i = 1; i < 3; i++)
			{
				if (yMin > vertices[i].messageInstance)
					yMin = vertices[i].messageInstance;
				if (yMax < vertices[i].messageInstance)
					yMax = vertices[i].messageInstance;
			}
			// A triangle with no height covers no scanline and would make the interpolations
			// divide by zero.
			if (yMin == yMax)
				return;

			// Rows run from floor of the lowest y to ceiling of the highest y, and are then
			// clamped to the surface's rows.
			int top = (int)Math.Floor(yMin);
			int bottom = (int)Math.Ceiling(yMax);
			if (top < 0)
				top = 0;
			int width = surface.Width;
			int height = surface.Height;

			var pixel = new byte[4];
			// Three slots, because a scanline passing exactly through a vertex can meet all three
			// edges.
			var xs = new double[3];
			var reds = new double[3];
			var greens = new double[3];
			var blues = new double[3];

			if (bottom >= height)
				bottom = height - 1;

			// Blue, green, red, alpha byte order inside the 4-byte pixel buffer, so that copying
			// it into an int pixel yields 0xAARRGGBB on a little-endian machine.
			var greenIndex = 1;
			var redIndex = 2;
			var blueIndex = 0;
			var alphaIndex = 3;

			int[][] bitmap = surface.Bitmap;

			pixel[alphaIndex] = (byte)alpha;

			for (int y = top; y <= bottom; y++)
			{
				int count = 0;

				// Edges are taken as 0→1, 1→2 and 2→0. A colour is recorded for each edge the
				// scanline crosses, in the same slot as its x.
				for (int edge = 0; edge < 3; edge++)
				{
					PaneDictionary start = vertices[edge];
					PaneDictionary end = vertices[(edge + 1) % 3];
					if (IntersectEdge(y, start.parentData, start.messageInstance, end.parentData, end.messageInstance, ref xs[count]))
					{
						// Colour at the crossing uses the same fraction along the edge as the x
						// computed in IntersectEdge. Example: red 0 at y 0 and red 1 at y 10 give
						// 0.4 at y 4.
						reds[count] = start.childVariable + (end.childVariable - start.childVariable) * (y - start.messageInstance) / (end.messageInstance - start.messageInstance);
						greens[count] = start.rootWindow + (end.rootWindow - start.rootWindow) * (y - start.messageInstance) / (end.messageInstance - start.messageInstance);
						blues[count] = start.activeVersion + (end.activeVersion - start.activeVersion) * (y - start.messageInstance) / (end.messageInstance - start.messageInstance);
						count++;
					}
				}
				// Only rows with exactly two crossings are filled. Rows that meet three edges draw
				// nothing.
				if (count == 2)
				{
					int xLeft;
					int xRight;
					int left;
					int right;

					// Orders the crossings left to right. The span is widened outward to whole
					// pixels with floor and ceiling.
					if (xs[0] < xs[1])
					{
						xLeft = (int)Math.Floor(xs[0]);
						xRight = (int)Math.Ceiling(xs[1]);
						left = 0;
						right = 1;
					}
					else
					{
						xLeft = (int)Math.Floor(xs[1]);
						xRight = (int)Math.Ceiling(xs[0]);
						left = 1;
						right = 0;
					}
					int from;
					int to;

					// The span is clipped to the row: negative starts begin at 0, and the end is
					// capped at width because the loop stops before it.
					from = xLeft;
					if (from < 0)
						from = 0;
					to = xRight;
					if (to > width)
						to = width;
					// Per-pixel colour change across the unclipped span. Clipping does not change
					// the gradient's slope.
					double redStep = (reds[right] - reds[left]) / (xRight - xLeft);
					double greenStep = (greens[right] - greens[left]) / (xRight - xLeft);
					double blueStep = (blues[right] - blues[left]) / (xRight - xLeft);
					// When the left edge was clipped, colour starts from the value it would have
					// at the first visible pixel. Example: xLeft = -4 with from = 0 starts at
					// reds[left] + 4 * redStep.
					double red = reds[left] + (from - xLeft) * redStep;
					double green = greens[left] + (from - xLeft) * greenStep;
					double blue = blues[left] + (from - xLeft) * blueStep;
					for (int x = from; x < to; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						// Scales 0..1 to 0..255 with rounding. Example: 0.5 gives 127.5 + 0.5 =
						// 128.
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Triangle fill for byte strip surfaces. It is the same scanline algorithm, with the pixel
		/// buffer in red, green, blue, alpha order to match byte rows.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, PaneDictionary[] vertices)
		{
			double yMin = vertices[0].messageInstance;
			double yMax = vertices[0].messageInstance;
			for (int i = 1; i < 3; i++)
			{
				if (yMin > vertices[i].messageInstance)
					yMin = vertices[i].messageInstance;
				if (yMax < vertices[i].messageInstance)
					yMax = vertices[i].messageInstance;
			}
			if (yMin == yMax)
				return;

			int top = (int)Math.Floor(yMin);
			int bottom = (int)Math.Ceiling(yMax);
			if (top < 0)
				top = 0;
			int width = surface.Width;
			int height = surface.Height;

			var pixel = new byte[4];
			var xs = new double[3];
			var reds = new double[3];
			var greens = new double[3];
			var blues = new double[3];

			if (bottom >= height)
				bottom = height - 1;

			var greenIndex = 1;
			var redIndex = 0;
			var blueIndex = 2;
			var alphaIndex = 3;

			byte[][] bitmap = surface.Bitmap;

			pixel[alphaIndex] = (byte)alpha;

			for (int y = top; y <= bottom; y++)
			{
				int count = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					PaneDictionary start = vertices[edge];
					PaneDictionary end = vertices[(edge + 1) % 3];
					if (IntersectEdge(y, start.parentData, start.messageInstance, end.parentData, end.messageInstance, ref xs[count]))
					{
						reds[count] = start.childVariable + (end.childVariable - start.childVariable) * (y - start.messageInstance) / (end.messageInstance - start.messageInstance);
						greens[count] = start.rootWindow + (end.rootWindow - start.rootWindow) * (y - start.messageInstance) / (end.messageInstance - start.messageInstance);
						blues[count] = start.activeVersion + (end.activeVersion - start.activeVersion) * (y - start.messageInstance) / (end.messageInstance - start.messageInstance);
						count++;
					}
				}
				if (count == 2)
				{
					int xLeft;
					int xRight;
					int left;
					int right;

					if (xs[0] < xs[1])
					{
						xLeft = (int)Math.Floor(xs[0]);
						xRight = (int)Math.Ceiling(xs[1]);
						left = 0;
						right = 1;
					}
					else
					{
						xLeft = (int)Math.Floor(xs[1]);
						xRight = (int)Math.Ceiling(xs[0]);
						left = 1;
						right = 0;
					}
					int from;
					int to;

					from = xLeft;
					if (from < 0)
						from = 0;
					to = xRight;
					if (to > width)
						to = width;
					double redStep = (reds[right] - reds[left]) / (xRight - xLeft);
					double greenStep = (greens[right] - greens[left]) / (xRight - xLeft);
					double blueStep = (blues[right] - blues[left]) / (xRight - xLeft);
					double red = reds[left] + (from - xLeft) * redStep;
					double green = greens[left] + (from - xLeft) * greenStep;
					double blue = blues[left] + (from - xLeft) * blueStep;
					for (int x = from; x < to; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}



		/// <summary>
		/// Function-based shading for a general surface whose bitmap is one flat array. Pixel
		/// (column,row) sits at row * width + column, counted in ints or in 4-byte groups. Surfaces
		/// of any other type are left unchanged.
		/// </summary>
		internal static void ReduceQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfMatrix inverse = GetInverseShadingMatrix(shading, matrix);

			if (inverse == null)
				return;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain == null || domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;

			// An int-backed surface is handled first and returns straight away, so the byte path
			// runs only for other surface types.
			var intSurface = surface as PdfIntRenderingSurface;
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
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
							// Flat index row * width + column, with the same ARGB packing as the
							// strip version.
							bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
				return;
			}

			// A byte-backed surface stores each pixel as four bytes, so the byte offset is four
			// times the flat pixel index.
			var byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] bitmap = byteSurface.Bitmap;

				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverse.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionMode);
							System.Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
						}
					}
				}

			}
		}

		/// <summary>
		/// Axial gradient for a general surface. It picks the bitmap and the channel order by
		/// surface type, then writes into the flat array using the same projection, colour table
		/// and Extend handling as the strip overloads.
		/// </summary>
		internal static void UnregisterProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0;
			double t1 = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			// Stays null when the surface is neither int- nor byte-backed, and the whole drawing
			// step below is then skipped.
			Array bitmap = null;

			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			// Int bitmaps need blue, green, red, alpha byte order, and byte bitmaps need red,
			// green, blue, alpha. The indices chosen here steer how the table is laid out.
			var intSurface = surface as PdfIntRenderingSurface;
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
				var byteSurface = surface as PdfByteRenderingSurface;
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
				byte[] colorTable = new byte[256 * 4];

				byte[] rgb = new byte[3];
				for (int index = 0; index < ColorTableSize; index++)
				{
					input[0] = (t1 - t0) * index / ColorTableSize + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
						inverse.TransformPoint(ref x, ref y);

						int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
								continue;
							colorIndex = 0;
						}
						else if (colorIndex >= ColorTableSize)
						{
							if (!shading.Extend[1])
								continue;
							colorIndex = 255;
						}

						// BlockCopy takes the flat array as a plain Array and counts in bytes, so
						// one copy at (row * width + column) * 4 fills one pixel in either bitmap
						// type.
						System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial gradient for a general surface. It uses the same quadratic solve and root choice
		/// as the strip overloads, with the bitmap and channel order chosen by surface type and a
		/// flat pixel index.
		/// </summary>
		internal static void EnableStub(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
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
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			bool startContainsEnd = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
					startContainsEnd = true;
			}

			// As in the axial version, a null bitmap means an unsupported surface type, and
			// nothing is drawn.
			Array bitmap = null;

			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			var intSurface = surface as PdfIntRenderingSurface;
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
				var byteSurface = surface as PdfByteRenderingSurface;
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
				byte[] colorTable = new byte[256 * 4];
				byte[] rgb = new byte[3];

				for (int index = 0; index < ColorTableSize; index++)
				{
					input[0] = (t1 - t0) * index / ColorTableSize + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);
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
						inverse.TransformPoint(ref x, ref y);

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
								continue;
							double root = Math.Sqrt(discriminant);
							double tLow, tHigh;

							if (quadA > 0)
							{
								tLow = (-quadB - root) / (2 * quadA);
								tHigh = (-quadB + root) / (2 * quadA);
							}
							else
							{
								tHigh = (-quadB - root) / (2 * quadA);
								tLow = (-quadB + root) / (2 * quadA);
							}
							if (startContainsEnd)
							{
								if (tLow >= 0 || shading.Extend[0])
									t = tLow;
								else
									t = tHigh;
							}
							else
							{
								if (tHigh <= 1 || shading.Extend[1])
									t = tHigh;
								else
									t = tLow;
							}

							if (r0 + t * (r1 - r0) < 0)
								continue;
						}
						int colorIndex = (int)(t * 255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
								continue;
							colorIndex = 0;
						}
						if (colorIndex >= ColorTableSize)
						{
							if (!shading.Extend[1])
								continue;
							colorIndex = 255;
						}

						// Byte offset of pixel (column,row) in the flat bitmap. The same formula
						// serves int and byte arrays because BlockCopy counts bytes.
						System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (column + width * row) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh for a general surface. The vertex flags and triangle assembly
		/// match the strip overloads, and each triangle goes to the flat-bitmap FillTriangle.
		/// </summary>
		internal static void DeleteGroup(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			ActivityToken reader = new ActivityToken();

			if (!reader.CheckStream(shading))
				return;

			PaneDictionary[] triangle = new PaneDictionary[] { new PaneDictionary(), new PaneDictionary(), new PaneDictionary() };

			while (!reader.PrintSymbol)
			{
				PaneDictionary vertex = new PaneDictionary();
				int flag = reader.BatchBuildPath(vertex, matrix, conversionMode);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						reader.BatchBuildPath(triangle[i], matrix, conversionMode);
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
		/// Lattice mesh for a general surface. It keeps the same two-row ring buffer and two
		/// triangles per cell as the strip overloads.
		/// </summary>
		internal static void BuildBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			ActivityToken reader = new ActivityToken();

			if (!reader.CheckStream(shading))
				return;

			PaneDictionary[] vertices = new PaneDictionary[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new PaneDictionary();
			}

			if (!reader.RegisterIcon(vertices, 0, verticesPerRow, matrix, conversionMode))
				return;

			for (int current = 0; ; current = 1 - current)
			{
				int currentRow = current * verticesPerRow;
				int nextRow = (1 - current) * verticesPerRow;
				if (!reader.RegisterIcon(vertices, nextRow, verticesPerRow, matrix, conversionMode))
					return;

				PaneDictionary[] triangle = new PaneDictionary[3];
				for (int n = 1; n < verticesPerRow; n++)
				{
					triangle[0] = vertices[currentRow + n];
					triangle[1] = vertices[nextRow + n - 1];
					triangle[2] = vertices[currentRow + n - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextRow + n];
					FillTriangle(surface, alpha, triangle);
				}
			}
		}

		/// <summary>
		/// Scanline triangle fill for a general surface. It finds the edge crossings and
		/// interpolates colour as the strip versions do, with the channel order and target bitmap
		/// chosen by surface type before any row is drawn.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, PaneDictionary[] vertices)
		{
			double yMin = vertices[0].messageInstance;
			double yMax = vertices[0].messageInstance;
			for (int i = 1; i < 3; i++)
			{
				if (yMin > vertices[i].messageInstance)
					yMin = vertices[i].messageInstance;
				if (yMax < vertices[i].messageInstance)
					yMax = vertices[i].messageInstance;
			}
			if (yMin == yMax)
				return;

			int top = (int)Math.Floor(yMin);
			int bottom = (int)Math.Ceiling(yMax);
			if (top < 0)
				top = 0;
			int width = surface.Width;
			int height = surface.Height;

			var pixel = new byte[4];
			var xs = new double[3];
			var reds = new double[3];
			var greens = new double[3];
			var blues = new double[3];

			if (bottom >= height)
				bottom = height - 1;

			// Set from whichever concrete surface type matches. The channel indices change with
			// it, so the pixel buffer's byte order follows the bitmap's layout.
			Array bitmap = null;

			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			var intSurface = surface as PdfIntRenderingSurface;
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
				var byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			pixel[alphaIndex] = (byte)alpha;

			for (int y = top; y <= bottom; y++)
			{
				int count = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					PaneDictionary start = vertices[edge];
					PaneDictionary end = vertices[(edge + 1) % 3];
					if (IntersectEdge(y, start.parentData, start.messageInstance, end.parentData, end.messageInstance, ref xs[count]))
					{
						reds[count] = start.childVariable + (end.childVariable - start.childVariable) * (y - start.messageInstance) / (end.messageInstance - start.messageInstance);
						greens[count] = start.rootWindow + (end.rootWindow - start.rootWindow) * (y - start.messageInstance) / (end.messageInstance - start.messageInstance);
						blues[count] = start.activeVersion + (end.activeVersion - start.activeVersion) * (y - start.messageInstance) / (end.messageInstance - start.messageInstance);
						count++;
					}
				}
				if (count == 2)
				{
					int xLeft;
					int xRight;
					int left;
					int right;

					if (xs[0] < xs[1])
					{
						xLeft = (int)Math.Floor(xs[0]);
						xRight = (int)Math.Ceiling(xs[1]);
						left = 0;
						right = 1;
					}
					else
					{
						xLeft = (int)Math.Floor(xs[1]);
						xRight = (int)Math.Ceiling(xs[0]);
						left = 1;
						right = 0;
					}
					int from;
					int to;

					from = xLeft;
					if (from < 0)
						from = 0;
					to = xRight;
					if (to > width)
						to = width;
					double redStep = (reds[right] - reds[left]) / (xRight - xLeft);
					double greenStep = (greens[right] - greens[left]) / (xRight - xLeft);
					double blueStep = (blues[right] - blues[left]) / (xRight - xLeft);
					double red = reds[left] + (from - xLeft) * redStep;
					double green = greens[left] + (from - xLeft) * greenStep;
					double blue = blues[left] + (from - xLeft) * blueStep;
					for (int x = from; x < to; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						// Flat byte offset (y * width + x) * 4 locates the pixel in either bitmap
						// type, because BlockCopy counts in bytes.
						System.Buffer.BlockCopy(pixel, 0, bitmap, ((y * width + x)) * 4, 4);
					}
				}
			}
		}
	}
}
