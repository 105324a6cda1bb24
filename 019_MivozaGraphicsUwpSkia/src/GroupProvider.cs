/*
 * Rasterises shadings into pixel bitmaps, with one overload per surface kind: strip surfaces hold
 * one int or byte array per pixel row, and general surfaces hold a single flat int or byte array.
 * CleanActivator evaluates a two-coordinate shading function at every pixel. ChangeConfig and
 * ListAspect reduce each pixel to one parameter, along an axis or between two circles, and read
 * its colour from a 256-entry table. ToggleControl and ConnectEditor read mesh vertices through
 * PartitionStack and fill each triangle with PublishFunction. Int bitmaps get alpha in the top
 * byte and the first converted component in bits 16–23, while byte bitmaps get the first component
 * at byte 0 and alpha at byte 3. Pixels outside the shading's range, or beyond an end that Extend
 * leaves off, are left untouched.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
	using System;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

	/// <summary>
	/// Every member is static, and each call allocates its own tables and buffers, so calls share
	/// no state and can be made in any order.
	/// </summary>
	internal class GroupProvider
	{
		/// <summary>
		/// Number of entries in the colour tables built by the axial and radial fills. Each entry
		/// takes four bytes, hence the 1024-byte tables. Pixel parameters are scaled by 255, so a
		/// parameter of 1.0 lands on the last entry, index 255.
		/// </summary>
		internal const int maxSMask = 256;

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's own space. It
		/// inverts a PdfMatrix built from ctm, inverts the shading's Matrix entry (or a
		/// default-constructed PdfMatrix when the entry is missing or not an array), and combines
		/// the two. CleanActivator feeds every pixel through the result before comparing it with
		/// Domain.
		/// </summary>
		private static PdfMatrix ChangePartition(GraphicShading shading, PdfMatrix ctm)
		{
			var matrix = new PdfMatrix();
			var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (matrixArray != null)
			{
				// Only the first six elements are read; any extra items in a longer array are
				// ignored.
				matrix = new PdfMatrix(matrixArray.GetElementAsNumber(0),
									matrixArray.GetElementAsNumber(1),
									matrixArray.GetElementAsNumber(2),
									matrixArray.GetElementAsNumber(3),
									matrixArray.GetElementAsNumber(4),
									matrixArray.GetElementAsNumber(5));
			}

			var freeCtm = new PdfMatrix(ctm);
			freeCtm.Invert();

			var shadingNotGraphicMatrix = new PdfMatrix(matrix);
			shadingNotGraphicMatrix.Invert();

			// Matrix products do not commute, so the operand order and the true flag fix which
			// inverse is applied first. Changing either one moves the point where each pixel
			// samples the shading.
			freeCtm.Multiply(shadingNotGraphicMatrix, true);

			return freeCtm;
		}

		/// <summary>
		/// Build value of linear gradient function for x position.
		/// </summary>
		/// <param name="Q">X position</param>
		/// <param name="a">Function part start</param>
		/// <param name="b">Function part end</param>
		/// <param name="C0">Interpolation argument at pix a</param>
		/// <param name="C1">Interpolation argument at pix b</param>
		/// <param name="C">Function part value</param>
		/// <returns>True if Q is in the span from the lower of a, b (included) to the higher (excluded), false otherwise.</returns>
		private static bool BuildStub(int Q, double a, double b, double C0, double C1, ref double C)
		{
			// Equal ends mean a horizontal edge. Rejecting it here keeps the division by (b - a)
			// below from seeing zero, and it means PublishFunction never counts such an edge as a
			// crossing.
			if (a == b)
			{
				return false;
			}

			// Whichever end is lower, the span is closed there and open at the higher end. A
			// scanline through a vertex shared by two edges therefore counts it once, except at
			// the lowest vertex, where both edges report the same x.
			if (a < b)
			{
				if (Q < a || Q >= b)
				{
					return false;
				}
			}
			else if (Q < b || Q >= a)
			{
				return false;
			}

			// Worked example: a = 2, b = 6, C0 = 10, C1 = 30, Q = 4 gives C = 10 + 20 * 2 / 4 =
			// 20. Swapping the ends (a = 6, b = 2, C0 = 30, C1 = 10) gives 30 + (-20) * (-2) /
			// (-4) = 20, the same value. C is written only when true is returned.
			C = C0 + (C1 - C0) * (Q - a) / (b - a);
			return true;
		}

		/// <summary>
		/// Paints a shading whose colour depends on two coordinates. Each pixel (column j, row i)
		/// is mapped through ChangePartition's matrix and skipped if it falls outside the Domain
		/// rectangle. Otherwise it is coloured by CalculateColor on the mapped point, converted to
		/// RGB. Every pixel costs one function evaluation, unlike the table-driven axial and radial
		/// fills.
		/// </summary>
		internal static void CleanActivator(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var matrix = ChangePartition(shading, ctm);

			if (matrix == null)
			{
				return;
			}

			// Domain is read as x0 x1 y0 y1. A missing entry falls back to the unit square, while
			// an array with fewer than four numbers aborts the fill below.
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double x0 = domain.GetElementAsNumber(0);
			double x1 = domain.GetElementAsNumber(1);
			double y0 = domain.GetElementAsNumber(2);
			double y1 = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;

			double x;
			double y;

			var functionArgs = new double[2];

			double[] componentsValues;
			var componentsValue = new byte[4];

			// The int packing below takes alpha straight from SMaskAlpha, so this preset byte
			// matters only to the byte overloads, which copy all four bytes.
			componentsValue[3] = (byte)SMaskAlpha;

			// One array per row: intRendering[i][j] is the pixel at column j of row i.
			int[][] intRendering = surface.Bitmap;

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					x = j;
					y = i;
					// Worked example: with a shading matrix that only scales by 100 and an
					// identity ctm, pixel (50, 25) maps to (0.5, 0.25), which is inside the
					// default Domain.
					matrix.TransformPoint(ref x, ref y);

					// The rectangle is closed, so points exactly on x1 or y1 are still painted.
					if (x < x0 || x > x1 || y < y0 || y > y1)
					{
						continue;
					}

					functionArgs[0] = x;
					functionArgs[1] = y;

					componentsValues = shading.CalculateColor(functionArgs);

					shading.ColorSpace.ConvertToRgb(componentsValues, 0, componentsValue, 0, fillAlpha);

					// Alpha goes in the top byte with the three components below it. SMaskAlpha
					// 255 and components 255, 128, 0 give 0xFFFF8000, which is negative as an int
					// without changing the bits. Addition matches a bitwise OR only while every
					// value stays within 0..255.
					intRendering[i][j] = (SMaskAlpha << 24) +
											(componentsValue[0] << 16) +
											(componentsValue[1] << 8) +
											componentsValue[2];
				}
			}
		}

		/// <summary>
		/// Uses the same mapping and Domain test as the int strip overload. Each pixel's four bytes
		/// are copied straight from componentsValue, so the first converted component lands at byte
		/// 0 and the preset alpha at byte 3.
		/// </summary>
		internal static void CleanActivator(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var matrix = ChangePartition(shading, ctm);

			if (matrix == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double x0 = domain.GetElementAsNumber(0);
			double x1 = domain.GetElementAsNumber(1);
			double y0 = domain.GetElementAsNumber(2);
			double y1 = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;

			double x;
			double y;

			var functionArgs = new double[2];

			double[] componentsValues;
			var componentsValue = new byte[4];

			componentsValue[3] = (byte)SMaskAlpha;

			byte[][] byteRendering = surface.Bitmap;

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					x = j;
					y = i;
					matrix.TransformPoint(ref x, ref y);

					if (x < x0 || x > x1 || y < y0 || y > y1)
					{
						continue;
					}

					functionArgs[0] = x;
					functionArgs[1] = y;

					componentsValues = shading.CalculateColor(functionArgs);

					shading.ColorSpace.ConvertToRgb(componentsValues, 0, componentsValue, 0, fillAlpha);

					// j * 4 is a byte offset into row i, which holds four bytes per pixel.
					Buffer.BlockCopy(componentsValue, 0, byteRendering[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a shading whose colour varies along the segment from (x0, y0) to (x1, y1) in
		/// Coords. The colours for 256 evenly spaced parameter values are computed once into smask.
		/// Every pixel is then projected onto the segment and copies the table entry at or below
		/// its position. Pixels projecting before the start or past the end are skipped unless the
		/// matching Extend flag is set; if it is, they take the first or last entry.
		/// </summary>
		internal static void ChangeConfig(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// With fewer than four coordinates the surface is left untouched.
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double tMin = 0;
			double tMax = 1;

			// Domain gives the parameter range t0..t1 that is sampled into the table. A missing or
			// one-element array keeps 0..1.
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					tMin = domain.GetElementAsNumber(0);
					tMax = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// Squared length of the axis. Dividing the dot product by it turns a pixel's
			// projection into a fraction of the segment: 0 at the start, 1 at the end.
			double zoom = dx * dx + dy * dy;

			// Pixels go back into shading space through the inverted ctm alone; unlike
			// CleanActivator, no shading Matrix entry is applied here.
			var invMatrix = new PdfMatrix(ctm);
			invMatrix.Invert();

			var intRendering = surface.Bitmap;

			// Layout of one table entry as seen through the int pixels. Buffer.BlockCopy copies
			// raw bytes, so on a little-endian machine byte 3 becomes the top byte of the int, the
			// same alpha position CleanActivator packs.
			const int alphaPlace = 3;
			const int rPlace = 2;
			const int gPlace = 1;
			const int bPlace = 0;

			var smask = new byte[1024];

			double[] argsForColoring = new double[1];

			byte[] colorComponents = new byte[3];

			double[] colorSpaceComponentsValues;
			// Entry i samples t = t0 + (t1 - t0) * i / 256. With Domain [0 1], entry 0 is t = 0,
			// entry 128 is t = 0.5, and the last entry, 255, is t ≈ 0.996, so t1 itself is never
			// sampled.
			for (int i = 0; i < maxSMask; i++)
			{
				argsForColoring[0] = (tMax - tMin) * i / maxSMask + tMin;

				colorSpaceComponentsValues = shading.CalculateColor(argsForColoring);

				shading.ColorSpace.ConvertToRgb(colorSpaceComponentsValues, 0, colorComponents, 0, fillAlpha);

				smask[4 * i + alphaPlace] = (byte)SMaskAlpha;
				smask[4 * i + rPlace] = colorComponents[0];
				smask[4 * i + gPlace] = colorComponents[1];
				smask[4 * i + bPlace] = colorComponents[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double xi = j;
					double yi = i;

					invMatrix.TransformPoint(ref xi, ref yi);

					// Worked example: axis (0, 0) to (100, 0) and a pixel mapping to (50, 10) give
					// (50 * 100 + 10 * 0) / 10000 = 0.5. Times 255 that is 127.5, truncated to
					// entry 127. The cast truncates toward zero, so fractions between -1/255 and 0
					// give 0 and are painted without consulting Extend[0].
					int smi = (int)(((xi - x0) * dx + (yi - y0) * dy) / zoom * 255);

					// Before the start of the axis: skipped unless Extend[0] is set, otherwise
					// clamped to the first entry.
					if (smi < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						smi = 0;
					}
					else if (smi >= maxSMask)
					{
						// Fractions of 256/255 or more fall past the last entry. They are skipped
						// unless Extend[1] is set, otherwise clamped to entry 255.
						if (!shading.Extend[1])
						{
							continue;
						}

						smi = 255;
					}

					// Copies one 4-byte table entry into pixel j. Buffer.BlockCopy counts bytes,
					// so both offsets are multiplied by 4.
					Buffer.BlockCopy(smask, smi * 4, intRendering[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same projection and table as the int strip overload; only the byte order of the table
		/// entries differs.
		/// </summary>
		internal static void ChangeConfig(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double tMin = 0;
			double tMax = 1;

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					tMin = domain.GetElementAsNumber(0);
					tMax = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double zoom = dx * dx + dy * dy;

			var invMatrix = new PdfMatrix(ctm);
			invMatrix.Invert();

			const int bPlace = 0;
			const int gPlace = 1;
			const int rPlace = 2;
			const int alphaPlace = 3;

			var byteRendering = surface.Bitmap;

			var smask = new byte[1024];

			double[] argsForColoring = new double[1];

			byte[] colorComponents = new byte[3];

			double[] colorSpaceComponentsValues;
			for (int i = 0; i < maxSMask; i++)
			{
				argsForColoring[0] = (tMax - tMin) * i / maxSMask + tMin;

				colorSpaceComponentsValues = shading.CalculateColor(argsForColoring);

				shading.ColorSpace.ConvertToRgb(colorSpaceComponentsValues, 0, colorComponents, 0, fillAlpha);

				smask[4 * i + alphaPlace] = (byte)SMaskAlpha;
				// bPlace is 0 and rPlace is 2, so the first converted component lands at byte 0
				// and the third at byte 2. This is the same order the byte overload of
				// CleanActivator writes.
				smask[4 * i + bPlace] = colorComponents[0];
				smask[4 * i + gPlace] = colorComponents[1];
				smask[4 * i + rPlace] = colorComponents[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double xi = j;
					double yi = i;

					invMatrix.TransformPoint(ref xi, ref yi);

					int smi = (int)(((xi - x0) * dx + (yi - y0) * dy) / zoom * 255);

					if (smi < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						smi = 0;
					}
					else if (smi >= maxSMask)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						smi = 255;
					}

					Buffer.BlockCopy(smask, smi * 4, byteRendering[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a shading between two circles: centre (x0, y0) with radius z0, and centre (x1,
		/// y1) with radius z1. For each pixel it solves for the parameter t whose interpolated
		/// circle passes through the pixel and picks one root. It then looks t up in the same kind
		/// of 256-entry table the axial fill builds.
		/// </summary>
		internal static void ListAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// Six coordinates are needed; with fewer the surface is left untouched.
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double z0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double z1 = coords.GetElementAsNumber(5);

			double tMin = 0;
			double tMax = 1;

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					tMin = domain.GetElementAsNumber(0);
					tMax = domain.GetElementAsNumber(1);
				}
			}

			// Quadratic coefficient of |p - c(t)|² = r(t)², where the centre c(t) and radius r(t)
			// move linearly from the first circle to the second. It equals the squared centre
			// distance minus the squared radius change. When it is zero the equation is linear,
			// which is handled separately below.
			double PSquare = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (z0 - z1) * (z0 - z1);
			int width = surface.Width;
			int height = surface.Height;

			var invMatrix = new PdfMatrix(ctm);
			invMatrix.Invert();

			// isWay is set when the second circle is smaller and lies wholly inside the first,
			// that is, when the centre distance is below z0 - z1. The root choice below then
			// prefers the smaller t instead of the larger.
			bool isWay = false;

			if (z0 > z1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < z0 - z1)
				{
					isWay = true;
				}
			}

			const int alphaPlace = 3;
			const int rPlace = 2;
			const int gPlace = 1;
			const int bPlace = 0;

			var intRendering = surface.Bitmap;

			var smask = new byte[1024];

			double[] argsForColoring = new double[1];

			byte[] colorComponents = new byte[3];

			double[] colorSpaceComponentsValues;
			for (int i = 0; i < maxSMask; i++)
			{
				argsForColoring[0] = (tMax - tMin) * i / maxSMask + tMin;

				colorSpaceComponentsValues = shading.CalculateColor(argsForColoring);

				shading.ColorSpace.ConvertToRgb(colorSpaceComponentsValues, 0, colorComponents, 0, fillAlpha);

				smask[4 * i + alphaPlace] = (byte)SMaskAlpha;
				smask[4 * i + rPlace] = colorComponents[0];
				smask[4 * i + gPlace] = colorComponents[1];
				smask[4 * i + bPlace] = colorComponents[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double xi = j;
					double yi = i;

					invMatrix.TransformPoint(ref xi, ref yi);

					// b and c complete PSquare·t² + b·t + c = 0 for this pixel. b includes the
					// radius term z0·(z1 - z0) as well as the centre offset.
					double b = -2 * ((xi - x0) * (x1 - x0) + (yi - y0) * (y1 - y0) + z0 * (z1 - z0));
					double c = (xi - x0) * (xi - x0) + (yi - y0) * (yi - y0) - z0 * z0;
					double toColoring;

					if (PSquare == 0)
					{
						// Linear case: b·t + c = 0 gives t = -c / b. The negative-radius check in
						// the other branch is not applied here.
						toColoring = -c / b;
					}
					else
					{
						// A negative discriminant means no circle of the family passes through the
						// pixel, so the pixel is left unpainted.
						double D = b * b - 4 * PSquare * c;

						if (D < 0)
						{
							continue;
						}

						double sqrtD = Math.Sqrt(D);
						double firstAnswer;
						double secondAnswer;

						// The roots are arranged so firstAnswer is always the smaller and
						// secondAnswer the larger. Dividing by a negative PSquare reverses their
						// order, hence the swapped assignment.
						if (PSquare > 0)
						{
							firstAnswer = (-b - sqrtD) / (2 * PSquare);
							secondAnswer = (-b + sqrtD) / (2 * PSquare);
						}
						else
						{
							secondAnswer = (-b - sqrtD) / (2 * PSquare);
							firstAnswer = (-b + sqrtD) / (2 * PSquare);
						}

						// Normally the larger t wins, falling back to the smaller only when the
						// larger lies past 1 and Extend[1] is off. For nested circles (isWay) the
						// smaller t wins unless it is below 0 with Extend[0] off.
						if (isWay)
						{
							if (firstAnswer < 0 && !shading.Extend[0])
							{
								toColoring = secondAnswer;
							}
							else
							{
								toColoring = firstAnswer;
							}
						}
						else
						{
							if (secondAnswer > 1 && !shading.Extend[1])
							{
								toColoring = firstAnswer;
							}
							else
							{
								toColoring = secondAnswer;
							}
						}

						// A negative radius at the chosen t means no circle exists there, so the
						// pixel is skipped.
						if (z0 + toColoring * (z1 - z0) < 0)
						{
							continue;
						}
					}

					// Worked example: both centres at (0, 0), radii 0 and 100, and a pixel mapping
					// to (50, 0). Then PSquare = -10000, b = 0, c = 2500, D = 100000000, and the
					// roots are 0.5 and -0.5. The larger root, 0.5, gives radius 50 and entry 127.
					int index = (int)(toColoring * 255);

					// Clamping works as in the axial fill: negative indices need Extend[0],
					// indices of 256 or more need Extend[1], and any other out-of-range pixel is
					// skipped.
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}

					if (index >= maxSMask)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					Buffer.BlockCopy(smask, index * 4, intRendering[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same circle solution as the int strip overload, but table entries are written with the
		/// first converted component at byte 0.
		/// </summary>
		internal static void ListAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double z0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double z1 = coords.GetElementAsNumber(5);

			double tMin = 0;
			double tMax = 1;

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null && domain.Length > 1)
			{
				tMin = domain.GetElementAsNumber(0);
				tMax = domain.GetElementAsNumber(1);
			}

			double PSquare = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (z0 - z1) * (z0 - z1);
			int width = surface.Width;
			int height = surface.Height;

			var invMatrix = new PdfMatrix(ctm);
			invMatrix.Invert();

			bool isWay = false;

			if (z0 > z1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < z0 - z1)
				{
					isWay = true;
				}
			}

			const int bPlace = 0;
			const int gPlace = 1;
			const int rPlace = 2;
			const int alphaPlace = 3;

			var byteRendering = surface.Bitmap;

			var smask = new byte[1024];

			double[] argsForColoring = new double[1];

			byte[] colorComponents = new byte[3];

			double[] colorSpaceComponentsValues;
			for (int i = 0; i < maxSMask; i++)
			{
				argsForColoring[0] = (tMax - tMin) * i / maxSMask + tMin;

				colorSpaceComponentsValues = shading.CalculateColor(argsForColoring);

				shading.ColorSpace.ConvertToRgb(colorSpaceComponentsValues, 0, colorComponents, 0, fillAlpha);

				smask[4 * i + alphaPlace] = (byte)SMaskAlpha;
				smask[4 * i + bPlace] = colorComponents[0];
				smask[4 * i + gPlace] = colorComponents[1];
				smask[4 * i + rPlace] = colorComponents[2];
			}

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double xi = j;
					double yi = i;

					invMatrix.TransformPoint(ref xi, ref yi);

					double b = -2 * ((xi - x0) * (x1 - x0) + (yi - y0) * (y1 - y0) + z0 * (z1 - z0));
					double c = (xi - x0) * (xi - x0) + (yi - y0) * (yi - y0) - z0 * z0;
					double toColoring;


					if (PSquare == 0)
					{
						toColoring = -c / b;
					}
					else
					{
						double D = b * b - 4 * PSquare * c;

						if (D < 0)
						{
							continue;
						}

						double sqrtD = Math.Sqrt(D);
						double firstAnswer;
						double secondAnswer;
						if (PSquare > 0)
						{
							firstAnswer = (-b - sqrtD) / (2 * PSquare);
							secondAnswer = (-b + sqrtD) / (2 * PSquare);
						}
						else
						{
							secondAnswer = (-b - sqrtD) / (2 * PSquare);
							firstAnswer = (-b + sqrtD) / (2 * PSquare);
						}

						if (isWay)
						{
							if (firstAnswer < 0 && !shading.Extend[0])
							{
								toColoring = secondAnswer;
							}
							else
							{
								toColoring = firstAnswer;
							}
						}
						else
						{
							if (secondAnswer > 1 && !shading.Extend[1])
							{
								toColoring = firstAnswer;
							}
							else
							{
								toColoring = secondAnswer;
							}
						}

						if (z0 + toColoring * (z1 - z0) < 0)
						{
							continue;
						}
					}

					int index = (int)(toColoring * 255);

					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}

					if (index >= maxSMask)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					Buffer.BlockCopy(smask, index * 4, byteRendering[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Fills a mesh that PartitionStack delivers one vertex at a time. SelectCommand prepares
		/// it from the shading and returns false when it cannot, and the loop runs until
		/// InsertDialog becomes true. Each new vertex completes a triangle, which PublishFunction
		/// paints at once.
		/// </summary>
		internal static void ToggleControl(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var FunctionDrawer = new PartitionStack();
			if (!FunctionDrawer.SelectCommand(shading))
			{
				return;
			}

			var points = new MenuTable[3];
			points[0] = new MenuTable();
			points[1] = new MenuTable();
			points[2] = new MenuTable();

			while (!FunctionDrawer.InsertDialog)
			{
				var newPoint = new MenuTable();

				// The return value decides how the new vertex joins the earlier ones: 0 starts a
				// fresh triangle, 1 drops the oldest vertex, and any other value keeps the first
				// vertex and drops the middle one.
				int returnCase = FunctionDrawer.ResolveNetwork(newPoint, ctm, fillAlpha);

				if (returnCase == 0)
				{
					// A fresh triangle needs two more vertices, which are read into the existing
					// slots; their return values are ignored. Every new vertex is a separate
					// object, so writing into points[1] and points[2] cannot alter points[0].
					points[0] = newPoint;

					for (int i = 1; i < 3; ++i)
					{
						FunctionDrawer.ResolveNetwork(points[i], ctm, fillAlpha);
					}
				}
				else if (returnCase == 1)
				{
					// Shifting keeps the last two vertices, so consecutive triangles share an
					// edge.
					points[0] = points[1];
					points[1] = points[2];
					points[2] = newPoint;
				}
				else
				{
					// points[0] stays in place, so successive triangles fan around it.
					points[1] = points[2];
					points[2] = newPoint;
				}

				PublishFunction(surface, SMaskAlpha, points);
			}
		}

		/// <summary>
		/// Same vertex loop as the int strip overload, painting into a byte strip surface.
		/// </summary>
		internal static void ToggleControl(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var FunctionDrawer = new PartitionStack();
			if (!FunctionDrawer.SelectCommand(shading))
			{
				return;
			}

			var points = new MenuTable[3];
			points[0] = new MenuTable();
			points[1] = new MenuTable();
			points[2] = new MenuTable();
			while (!FunctionDrawer.InsertDialog)
			{
				var newPoint = new MenuTable();

				int returnCase = FunctionDrawer.ResolveNetwork(newPoint, ctm, fillAlpha);

				if (returnCase == 0)
				{
					points[0] = newPoint;

					for (int i = 1; i < 3; ++i)
					{
						FunctionDrawer.ResolveNetwork(points[i], ctm, fillAlpha);
					}
				}
				else if (returnCase == 1)
				{
					points[0] = points[1];
					points[1] = points[2];
					points[2] = newPoint;
				}
				else
				{
					points[1] = points[2];
					points[2] = newPoint;
				}

				PublishFunction(surface, SMaskAlpha, points);
			}
		}

		/// <summary>
		/// Fills a mesh laid out in rows of VerticesPerRow vertices. Two rows are kept in one array
		/// of 2 × pointCount slots, and each new row is read over the older one. Every cell between
		/// the two rows is split into two triangles for PublishFunction. The method returns as soon
		/// as DisconnectFunction reports that a full row could not be read.
		/// </summary>
		internal static void ConnectEditor(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			int pointCount = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// A cell needs at least two vertices per row. A missing VerticesPerRow reads as 0 and
			// also returns here.
			if (pointCount < 2)
			{
				return;
			}

			var FunctionDrawer = new PartitionStack();
			if (!FunctionDrawer.SelectCommand(shading))
			{
				return;
			}

			var points = new MenuTable[pointCount * 2];
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = new MenuTable();
			}

			// The first row goes into slots 0..pointCount-1. If it cannot be read, no cell can be
			// drawn.
			if (!FunctionDrawer.DisconnectFunction(points, 0, pointCount, ctm, fillAlpha))
			{
				return;
			}

			int firstRow = 0;
			int beginCurrent;
			int beginNext;

			// The only exit from this loop is the failed row read below.
			while (true)
			{
				// firstRow toggles between 0 and 1, so the two halves of points swap roles on each
				// pass. With pointCount 3, the first pass draws between slots 0..2 and 3..5, and
				// the next pass reads a new row into 0..2.
				beginCurrent = firstRow * pointCount;
				beginNext = (1 - firstRow) * pointCount;

				if (!FunctionDrawer.DisconnectFunction(points, beginNext, pointCount, ctm, fillAlpha))
				{
					return;
				}

				var active = new MenuTable[3];
				// Cell j spans columns j-1 and j, and its two triangles share the diagonal from
				// current[j] to next[j-1]. With pointCount 3 and firstRow 0 the triangles use
				// slots (1, 3, 0), (1, 3, 4), (2, 4, 1) and (2, 4, 5).
				for (int j = 1; j < pointCount; j++)
				{
					active[0] = points[beginCurrent + j];
					active[1] = points[beginNext + j - 1];
					active[2] = points[beginCurrent + j - 1];

					PublishFunction(surface, SMaskAlpha, active);

					// Only the third vertex changes, so active is reused for the second triangle;
					// PublishFunction reads it without keeping it.
					active[2] = points[beginNext + j];

					PublishFunction(surface, SMaskAlpha, active);
				}

				firstRow = 1 - firstRow;
			}
		}

		/// <summary>
		/// Same row-pair loop as the int strip overload, painting into a byte strip surface.
		/// </summary>
		internal static void ConnectEditor(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			int pointCount = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (pointCount < 2)
			{
				return;
			}

			var FunctionDrawer = new PartitionStack();
			if (!FunctionDrawer.SelectCommand(shading))
			{
				return;
			}

			var points = new MenuTable[pointCount * 2];
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = new MenuTable();
			}

			if (!FunctionDrawer.DisconnectFunction(points, 0, pointCount, ctm, fillAlpha))
			{
				return;
			}

			int firstRow = 0;
			int beginCurrent;
			int beginNext;

			while (true)
			{
				beginCurrent = firstRow * pointCount;
				beginNext = (1 - firstRow) * pointCount;

				if (!FunctionDrawer.DisconnectFunction(points, beginNext, pointCount, ctm, fillAlpha))
				{
					return;
				}

				var active = new MenuTable[3];
				for (int j = 1; j < pointCount; j++)
				{
					active[0] = points[beginCurrent + j];
					active[1] = points[beginNext + j - 1];
					active[2] = points[beginCurrent + j - 1];

					PublishFunction(surface, SMaskAlpha, active);

					active[2] = points[beginNext + j];

					PublishFunction(surface, SMaskAlpha, active);
				}

				firstRow = 1 - firstRow;
			}
		}

		/// <summary>
		/// Paints one triangle with colour interpolated between its vertices. For each pixel row it
		/// finds where the row crosses the triangle's edges using BuildStub and interpolates the
		/// colour at both crossings. It then steps the colour linearly across the span between
		/// them. Vertex r, g and b are scaled by 255 here, so values in 0..1 fill the byte range.
		/// </summary>
		private static void PublishFunction(PdfStripRenderingSurface<int> surface, int SMaskAlpha, MenuTable[] threePoints)
		{
			double ymin = threePoints[0].y;
			double ymax = threePoints[0].y;
			int width;
			int height;
			byte[] colors;

			int xleft;
			int xright;
			int leftIndex;
			int rightIndex;
			var x = new double[3];
			var C0 = new double[3];
			var C1 = new double[3];
			var C2 = new double[3];

			int xBegin, xEnd;
			double incrementLeftC0;
			double incrementLeftC1;
			double incrementLeftC2;

			double C0now;
			double C1now;
			double C2now;

			for (int i = 1; i < 3; ++i)
			{
				if (ymin > threePoints[i].y)
				{
					ymin = threePoints[i].y;
				}

				if (ymax < threePoints[i].y)
				{
					ymax = threePoints[i].y;
				}
			}

			// If all three vertices share one height, the triangle has no area here and nothing is
			// painted.
			if (ymin == ymax)
			{
				return;
			}

			// Rows run from the floor of the lowest vertex to the ceiling of the highest, clipped
			// to the surface's rows.
			int downLine = (int)Math.Floor(ymin);
			int upLine = (int)Math.Ceiling(ymax);

			if (downLine < 0)
			{
				downLine = 0;
			}

			width = surface.Width;
			height = surface.Height;

			colors = new byte[4];

			const int bPlace = 0;
			const int gPlace = 1;
			const int rPlace = 2;
			const int alphaPlace = 3;

			int[][] intRendering = surface.Bitmap;

			colors[alphaPlace] = (byte)SMaskAlpha;

			if (upLine >= height)
			{
				upLine = height - 1;
			}

			for (int curY = downLine; curY <= upLine; ++curY)
			{
				int ApproximationCount = 0;

				// At most three edges can cross a row, which matches the three slots in x and the
				// colour arrays.
				for (int i = 0; i < 3; ++i)
				{
					MenuTable p = threePoints[i];
					MenuTable q = threePoints[(i + 1) % 3];

					// BuildStub interpolates x along the edge from p to q at height curY. The same
					// fraction, (curY - p.y) / (q.y - p.y), then interpolates each colour channel.
					if (BuildStub(curY, p.y, q.y, p.x, q.x, ref x[ApproximationCount]))
					{
						C0[ApproximationCount] = p.r + (q.r - p.r) * (curY - p.y) / (q.y - p.y);
						C1[ApproximationCount] = p.g + (q.g - p.g) * (curY - p.y) / (q.y - p.y);
						C2[ApproximationCount] = p.b + (q.b - p.b) * (curY - p.y) / (q.y - p.y);

						ApproximationCount++;
					}
				}

				if (ApproximationCount == 2) //Линия пересекает ровно две стороны
				{
					// The two crossings are sorted so leftIndex names the smaller x. The span is
					// widened to whole pixels: floor on the left, ceiling on the right.
					if (x[0] < x[1])
					{
						xleft = (int)Math.Floor(x[0]);
						xright = (int)Math.Ceiling(x[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						xleft = (int)Math.Floor(x[1]);
						xright = (int)Math.Ceiling(x[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					xBegin = xleft;
					xEnd = xright;

					// Clipping to 0..width keeps writes inside the row. When the span starts left
					// of 0, the colour below is advanced by the clipped distance so the visible
					// part keeps its gradient.
					if (xBegin < 0)
						xBegin = 0;

					if (xEnd > width)
						xEnd = width;

					// Per-pixel colour step across the unclipped span. When both crossings round
					// to the same pixel, xBegin equals xEnd and the loop below writes nothing.
					incrementLeftC0 = (C0[rightIndex] - C0[leftIndex]) / (xright - xleft);
					incrementLeftC1 = (C1[rightIndex] - C1[leftIndex]) / (xright - xleft);
					incrementLeftC2 = (C2[rightIndex] - C2[leftIndex]) / (xright - xleft);

					C0now = C0[leftIndex] + (xBegin - xleft) * incrementLeftC0;
					C1now = C1[leftIndex] + (xBegin - xleft) * incrementLeftC1;
					C2now = C2[leftIndex] + (xBegin - xleft) * incrementLeftC2;

					// The step is added before each write, so the first pixel takes the colour one
					// step past the left crossing.
					for (int curX = xBegin; curX < xEnd; ++curX)
					{
						C0now += incrementLeftC0;
						C1now += incrementLeftC1;
						C2now += incrementLeftC2;

						// Adding 0.5 before the byte cast rounds to nearest: a channel of 0.5
						// becomes 127.5 + 0.5 = 128.
						colors[rPlace] = (byte)((255.0 * C0now) + 0.5);
						colors[gPlace] = (byte)((255.0 * C1now) + 0.5);
						colors[bPlace] = (byte)((255.0 * C2now) + 0.5);

						// colors holds the third channel, second channel, first channel and alpha
						// at bytes 0..3. On a little-endian machine the int pixel therefore has
						// alpha on top and the first channel in bits 16–23, the same layout the
						// other int fills produce.
						Buffer.BlockCopy(colors, 0, intRendering[curY], curX * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same scanline fill as the int strip overload; only the byte order differs.
		/// </summary>
		private static void PublishFunction(PdfStripRenderingSurface<byte> surface, int SMaskAlpha, MenuTable[] threePoints)
		{
			double ymin = threePoints[0].y;
			double ymax = threePoints[0].y;

			for (int i = 1; i < 3; ++i)
			{
				if (ymin > threePoints[i].y)
				{
					ymin = threePoints[i].y;
				}

				if (ymax < threePoints[i].y)
				{
					ymax = threePoints[i].y;
				}
			}

			if (ymin == ymax)
			{
				return;
			}

			int downLine = (int)Math.Floor(ymin);
			int upLine = (int)Math.Ceiling(ymax);

			if (downLine < 0)
			{
				downLine = 0;
			}

			int width;
			int height;
			byte[] colors;

			int xleft;
			int xright;
			int leftIndex;
			int rightIndex;
			var x = new double[3];
			var C0 = new double[3];
			var C1 = new double[3];
			var C2 = new double[3];

			int xBegin;
			int xEnd;
			double incrementLeftC0;
			double incrementLeftC1;
			double incrementLeftC2;

			double C0now;
			double C1now;
			double C2now;

			width = surface.Width;
			height = surface.Height;

			colors = new byte[4];

			// First channel at byte 0, third at byte 2 and alpha at byte 3, matching the other
			// byte fills.
			const int bPlace = 2;
			const int gPlace = 1;
			const int rPlace = 0;
			const int alphaPlace = 3;

			byte[][] byteRendering = surface.Bitmap;

			colors[alphaPlace] = (byte)SMaskAlpha;

			if (upLine >= height)
			{
				upLine = height - 1;
			}

			for (int curY = downLine; curY <= upLine; ++curY)
			{
				int ApproximationCount = 0;

				for (int i = 0; i < 3; ++i)
				{
					MenuTable p = threePoints[i];
					MenuTable q = threePoints[(i + 1) % 3];

					if (BuildStub(curY, p.y, q.y, p.x, q.x, ref x[ApproximationCount]))
					{
						C0[ApproximationCount] = p.r + (q.r - p.r) * (curY - p.y) / (q.y - p.y);
						C1[ApproximationCount] = p.g + (q.g - p.g) * (curY - p.y) / (q.y - p.y);
						C2[ApproximationCount] = p.b + (q.b - p.b) * (curY - p.y) / (q.y - p.y);

						ApproximationCount++;
					}
				}

				if (ApproximationCount == 2) //Линия пересекает ровно две стороны
				{
					if (x[0] < x[1])
					{
						xleft = (int)Math.Floor(x[0]);
						xright = (int)Math.Ceiling(x[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						xleft = (int)Math.Floor(x[1]);
						xright = (int)Math.Ceiling(x[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					xBegin = xleft;
					xEnd = xright;

					if (xBegin < 0)
					{
						xBegin = 0;
					}

					if (xEnd > width)
					{
						xEnd = width;
					}

					incrementLeftC0 = (C0[rightIndex] - C0[leftIndex]) / (xright - xleft);
					incrementLeftC1 = (C1[rightIndex] - C1[leftIndex]) / (xright - xleft);
					incrementLeftC2 = (C2[rightIndex] - C2[leftIndex]) / (xright - xleft);

					C0now = C0[leftIndex] + (xBegin - xleft) * incrementLeftC0;
					C1now = C1[leftIndex] + (xBegin - xleft) * incrementLeftC1;
					C2now = C2[leftIndex] + (xBegin - xleft) * incrementLeftC2;

					for (int curX = xBegin; curX < xEnd; ++curX)
					{
						C0now += incrementLeftC0;
						C1now += incrementLeftC1;
						C2now += incrementLeftC2;

						colors[rPlace] = (byte)((255.0 * C0now) + 0.5);
						colors[gPlace] = (byte)((255.0 * C1now) + 0.5);
						colors[bPlace] = (byte)((255.0 * C2now) + 0.5);

						Buffer.BlockCopy(colors, 0, byteRendering[curY], curX * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same two-coordinate evaluation as the strip overloads, for surfaces backed by one flat
		/// array. The surface is tested first as a PdfIntRenderingSurface, then as a
		/// PdfByteRenderingSurface; any other kind is left untouched.
		/// </summary>
		internal static void CleanActivator(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var matrix = ChangePartition(shading, ctm);

			if (matrix == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double x0 = domain.GetElementAsNumber(0);
			double x1 = domain.GetElementAsNumber(1);
			double y0 = domain.GetElementAsNumber(2);
			double y1 = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;

			double x;
			double y;

			var functionArgs = new double[2];

			double[] componentsValues;
			var componentsValue = new byte[4];

			componentsValue[3] = (byte)SMaskAlpha;

			var intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				int[] Rendering = intSurface.Bitmap;

				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						x = j;
						y = i;
						matrix.TransformPoint(ref x, ref y);

						if (x < x0 || x > x1 || y < y0 || y > y1)
						{
							continue;
						}

						functionArgs[0] = x;
						functionArgs[1] = y;

						componentsValues = shading.CalculateColor(functionArgs);

						shading.ColorSpace.ConvertToRgb(componentsValues, 0, componentsValue, 0, fillAlpha);

						// The flat array is row-major, so pixel (j, i) sits at i * width + j.
						Rendering[i * width + j] = (SMaskAlpha << 24) +
												(componentsValue[0] << 16) +
												(componentsValue[1] << 8) +
												componentsValue[2];
					}
				}

				return;
			}

			var byteSurface = surface as PdfByteRenderingSurface;

			if (byteSurface != null)
			{
				byte[] Rendering = byteSurface.Bitmap;

				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						x = j;
						y = i;
						matrix.TransformPoint(ref x, ref y);

						if (x < x0 || x > x1 || y < y0 || y > y1)
						{
							continue;
						}

						functionArgs[0] = x;
						functionArgs[1] = y;

						componentsValues = shading.CalculateColor(functionArgs);

						shading.ColorSpace.ConvertToRgb(componentsValues, 0, componentsValue, 0, fillAlpha);

						// Byte offset of pixel (j, i) in the flat array, at four bytes per pixel.
						Buffer.BlockCopy(componentsValue, 0, Rendering, (i * width + j) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial fill for flat-array surfaces. The byte layout is chosen at run time from the
		/// surface kind. The bitmap is held as Array so that one Buffer.BlockCopy call serves both
		/// int and byte arrays.
		/// </summary>
		internal static void ChangeConfig(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double tMin = 0;
			double tMax = 1;

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					tMin = domain.GetElementAsNumber(0);
					tMax = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double zoom = dx * dx + dy * dy;

			var invMatrix = new PdfMatrix(ctm);
			invMatrix.Invert();

			// Stays null when the surface is neither kind, and the whole fill is then skipped.
			Array _byteRendering = null;

			int alphaPlace = 0;
			int rPlace = 0;
			int gPlace = 0;
			int bPlace = 0;

			var intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				_byteRendering = intSurface.Bitmap;

				alphaPlace = 3;
				rPlace = 2;
				gPlace = 1;
				bPlace = 0;
			}
			else
			{
				var byteSurface = surface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					rPlace = 0;
					gPlace = 1;
					bPlace = 2;
					alphaPlace = 3;

					_byteRendering = byteSurface.Bitmap;
				}
			}


			if (_byteRendering != null)
			{
				var smask = new byte[1024];

				double[] argsForColoring = new double[1];

				byte[] colorComponents = new byte[3];

				double[] colorSpaceComponentsValues;
				for (int i = 0; i < maxSMask; i++)
				{
					argsForColoring[0] = (tMax - tMin) * i / maxSMask + tMin;

					colorSpaceComponentsValues = shading.CalculateColor(argsForColoring);

					shading.ColorSpace.ConvertToRgb(colorSpaceComponentsValues, 0, colorComponents, 0, fillAlpha);

					smask[4 * i + alphaPlace] = (byte)SMaskAlpha;
					smask[4 * i + rPlace] = colorComponents[0];
					smask[4 * i + gPlace] = colorComponents[1];
					smask[4 * i + bPlace] = colorComponents[2];
				}

				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						double xi = j;
						double yi = i;

						invMatrix.TransformPoint(ref xi, ref yi);

						int smi = (int)(((xi - x0) * dx + (yi - y0) * dy) / zoom * 255);

						if (smi < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							smi = 0;
						}
						else if (smi >= maxSMask)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							smi = 255;
						}

						// (i * width + j) * 4 is the pixel's byte offset in either array type,
						// because Buffer.BlockCopy counts bytes.
						Buffer.BlockCopy(smask, smi * 4, _byteRendering, (i * width + j) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial fill for flat-array surfaces. It chooses the byte layout at run time, as the
		/// axial overload does, and uses the circle equation and root choice of the strip
		/// overloads.
		/// </summary>
		internal static void ListAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double z0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double z1 = coords.GetElementAsNumber(5);

			double tMin = 0;
			double tMax = 1;

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					tMin = domain.GetElementAsNumber(0);
					tMax = domain.GetElementAsNumber(1);
				}
			}

			double PSquare = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (z0 - z1) * (z0 - z1);
			int width = surface.Width;
			int height = surface.Height;

			var invMatrix = new PdfMatrix(ctm);
			invMatrix.Invert();

			bool isWay = false;

			if (z0 > z1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < z0 - z1)
				{
					isWay = true;
				}
			}

			Array _byteRendering = null;

			int alphaPlace = 0;
			int rPlace = 0;
			int gPlace = 0;
			int bPlace = 0;

			var intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				_byteRendering = intSurface.Bitmap;

				alphaPlace = 3;
				rPlace = 2;
				gPlace = 1;
				bPlace = 0;
			}
			else
			{
				var byteSurface = surface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					rPlace = 0;
					gPlace = 1;
					bPlace = 2;
					alphaPlace = 3;

					_byteRendering = byteSurface.Bitmap;
				}
			}

			if (_byteRendering != null)
			{
				var smask = new byte[1024];

				double[] argsForColoring = new double[1];

				byte[] colorComponents = new byte[3];

				double[] colorSpaceComponentsValues;
				for (int i = 0; i < maxSMask; i++)
				{
					argsForColoring[0] = (tMax - tMin) * i / maxSMask + tMin;

					colorSpaceComponentsValues = shading.CalculateColor(argsForColoring);

					shading.ColorSpace.ConvertToRgb(colorSpaceComponentsValues, 0, colorComponents, 0, fillAlpha);

					smask[4 * i + alphaPlace] = (byte)SMaskAlpha;
					smask[4 * i + rPlace] = colorComponents[0];
					smask[4 * i + gPlace] = colorComponents[1];
					smask[4 * i + bPlace] = colorComponents[2];
				}

				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						double xi = j;
						double yi = i;

						invMatrix.TransformPoint(ref xi, ref yi);

						double b = -2 * ((xi - x0) * (x1 - x0) + (yi - y0) * (y1 - y0) + z0 * (z1 - z0));
						double c = (xi - x0) * (xi - x0) + (yi - y0) * (yi - y0) - z0 * z0;
						double toColoring;


						if (PSquare == 0)
						{
							toColoring = -c / b;
						}
						else
						{
							double D = b * b - 4 * PSquare * c;

							if (D < 0)
							{
								continue;
							}

							double sqrtD = Math.Sqrt(D);
							double firstAnswer;
							double secondAnswer;
							if (PSquare > 0)
							{
								firstAnswer = (-b - sqrtD) / (2 * PSquare);
								secondAnswer = (-b + sqrtD) / (2 * PSquare);
							}
							else
							{
								secondAnswer = (-b - sqrtD) / (2 * PSquare);
								firstAnswer = (-b + sqrtD) / (2 * PSquare);
							}

							if (isWay)
							{
								if (firstAnswer < 0 && !shading.Extend[0])
								{
									toColoring = secondAnswer;
								}
								else
								{
									toColoring = firstAnswer;
								}
							}
							else
							{
								if (secondAnswer > 1 && !shading.Extend[1])
								{
									toColoring = firstAnswer;
								}
								else
								{
									toColoring = secondAnswer;
								}
							}

							if (z0 + toColoring * (z1 - z0) < 0)
							{
								continue;
							}
						}

						int index = (int)(toColoring * 255);

						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							index = 0;
						}

						if (index >= maxSMask)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

						// Same byte-offset rule as the flat axial fill: four bytes per pixel in
						// row-major order.
						Buffer.BlockCopy(smask, index * 4, _byteRendering, (i * width + j) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Vertex loop of the strip overloads, painting through the flat-array PublishFunction.
		/// </summary>
		internal static void ToggleControl(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			var FunctionDrawer = new PartitionStack();
			if (!FunctionDrawer.SelectCommand(shading))
			{
				return;
			}

			var points = new MenuTable[3];
			points[0] = new MenuTable();
			points[1] = new MenuTable();
			points[2] = new MenuTable();
			while (!FunctionDrawer.InsertDialog)
			{
				var newPoint = new MenuTable();

				int returnCase = FunctionDrawer.ResolveNetwork(newPoint, ctm, fillAlpha);

				if (returnCase == 0)
				{
					points[0] = newPoint;

					for (int i = 1; i < 3; ++i)
					{
						FunctionDrawer.ResolveNetwork(points[i], ctm, fillAlpha);
					}
				}
				else if (returnCase == 1)
				{
					points[0] = points[1];
					points[1] = points[2];
					points[2] = newPoint;
				}
				else
				{
					points[1] = points[2];
					points[2] = newPoint;
				}

				PublishFunction(surface, SMaskAlpha, points);
			}
		}

		/// <summary>
		/// Row-pair loop of the strip overloads, painting each cell's two triangles through the
		/// flat-array PublishFunction.
		/// </summary>
		internal static void ConnectEditor(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int SMaskAlpha, int fillAlpha)
		{
			int pointCount = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (pointCount < 2)
			{
				return;
			}

			var FunctionDrawer = new PartitionStack();
			if (!FunctionDrawer.SelectCommand(shading))
			{
				return;
			}

			var points = new MenuTable[pointCount * 2];
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = new MenuTable();
			}

			if (!FunctionDrawer.DisconnectFunction(points, 0, pointCount, ctm, fillAlpha))
			{
				return;
			}

			int firstRow = 0;
			int beginCurrent;
			int beginNext;

			while (true)
			{
				beginCurrent = firstRow * pointCount;
				beginNext = (1 - firstRow) * pointCount;

				if (!FunctionDrawer.DisconnectFunction(points, beginNext, pointCount, ctm, fillAlpha))
				{
					return;
				}

				var active = new MenuTable[3];
				for (int j = 1; j < pointCount; j++)
				{
					active[0] = points[beginCurrent + j];
					active[1] = points[beginNext + j - 1];
					active[2] = points[beginCurrent + j - 1];

					PublishFunction(surface, SMaskAlpha, active);

					active[2] = points[beginNext + j];

					PublishFunction(surface, SMaskAlpha, active);
				}

				firstRow = 1 - firstRow;
			}
		}

		/// <summary>
		/// Scanline triangle fill for flat-array surfaces. The channel layout is picked from the
		/// surface kind before any row is drawn: int surfaces get the first channel at byte 2, byte
		/// surfaces at byte 0.
		/// </summary>
		private static void PublishFunction(PdfRenderingSurface surface, int SMaskAlpha, MenuTable[] threePoints)
		{
			double ymin = threePoints[0].y;
			double ymax = threePoints[0].y;
			int width;
			int height;
			byte[] colors;

			int xleft;
			int xright;
			int leftIndex;
			int rightIndex;
			var x = new double[3];
			var C0 = new double[3];
			var C1 = new double[3];
			var C2 = new double[3];

			int xBegin, xEnd;
			double incrementLeftC0;
			double incrementLeftC1;
			double incrementLeftC2;

			double C0now;
			double C1now;
			double C2now;

			for (int i = 1; i < 3; ++i)
			{
				if (ymin > threePoints[i].y)
				{
					ymin = threePoints[i].y;
				}

				if (ymax < threePoints[i].y)
				{
					ymax = threePoints[i].y;
				}
			}

			if (ymin == ymax)
			{
				return;
			}

			int downLine = (int)Math.Floor(ymin);
			int upLine = (int)Math.Ceiling(ymax);

			if (downLine < 0)
			{
				downLine = 0;
			}

			width = surface.Width;
			height = surface.Height;

			colors = new byte[4];

			Array _byteRendering = null;

			int bPlace = 0;
			int gPlace = 0;
			int rPlace = 0;
			int alphaPlace = 0;

			var _intSurface = surface as PdfIntRenderingSurface;

			if (_intSurface != null)
			{
				_byteRendering = _intSurface.Bitmap;

				alphaPlace = 3;
				rPlace = 2;
				gPlace = 1;
				bPlace = 0;
			}
			else
			{
				var _byteSurface = surface as PdfByteRenderingSurface;

				if (_byteSurface != null)
				{
					rPlace = 0;
					gPlace = 1;
					bPlace = 2;
					alphaPlace = 3;

					_byteRendering = _byteSurface.Bitmap;
				}
			}

			// Alpha is set once, and the same colors buffer is reused for every pixel of the
			// triangle.
			colors[alphaPlace] = (byte)SMaskAlpha;

			if (upLine >= height)
			{
				upLine = height - 1;
			}


			for (int curY = downLine; curY <= upLine; ++curY)
			{
				int ApproximationCount = 0;

				for (int i = 0; i < 3; ++i)
				{
					var p = threePoints[i];
					var q = threePoints[(i + 1) % 3];

					if (BuildStub(curY, p.y, q.y, p.x, q.x, ref x[ApproximationCount]))
					{
						C0[ApproximationCount] = p.r + (q.r - p.r) * (curY - p.y) / (q.y - p.y);
						C1[ApproximationCount] = p.g + (q.g - p.g) * (curY - p.y) / (q.y - p.y);
						C2[ApproximationCount] = p.b + (q.b - p.b) * (curY - p.y) / (q.y - p.y);

						ApproximationCount++;
					}
				}

				if (ApproximationCount == 2) //Линия пересекает ровно две стороны
				{
					if (x[0] < x[1])
					{
						xleft = (int)Math.Floor(x[0]);
						xright = (int)Math.Ceiling(x[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						xleft = (int)Math.Floor(x[1]);
						xright = (int)Math.Ceiling(x[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					xBegin = xleft;
					xEnd = xright;

					if (xBegin < 0)
						xBegin = 0;

					if (xEnd > width)
						xEnd = width;

					incrementLeftC0 = (C0[rightIndex] - C0[leftIndex]) / (xright - xleft);
					incrementLeftC1 = (C1[rightIndex] - C1[leftIndex]) / (xright - xleft);
					incrementLeftC2 = (C2[rightIndex] - C2[leftIndex]) / (xright - xleft);

					C0now = C0[leftIndex] + (xBegin - xleft) * incrementLeftC0;
					C1now = C1[leftIndex] + (xBegin - xleft) * incrementLeftC1;
					C2now = C2[leftIndex] + (xBegin - xleft) * incrementLeftC2;

					for (int curX = xBegin; curX < xEnd; ++curX)
					{
						C0now += incrementLeftC0;
						C1now += incrementLeftC1;
						C2now += incrementLeftC2;

						colors[rPlace] = (byte)((255.0 * C0now) + 0.5);
						colors[gPlace] = (byte)((255.0 * C1now) + 0.5);
						colors[bPlace] = (byte)((255.0 * C2now) + 0.5);

						// Row curY starts curY * width pixels into the flat array, and the factor
						// 4 turns the pixel index into a byte offset.
						Buffer.BlockCopy(colors, 0, _byteRendering, (curY * width + curX) * 4, 4);
					}
				}
			}
		}
	}
}
