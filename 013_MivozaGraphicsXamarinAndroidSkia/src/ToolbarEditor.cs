/*
 * Rasterizes shadings into 32-bit pixel surfaces. Function-based, axial and radial shadings are
 * drawn by mapping each device pixel back into shading space. Triangle meshes are drawn by filling
 * scanlines with interpolated colors. Each shading kind has three overloads that differ only in
 * the target: a strip surface of Int32 rows, a strip surface of byte rows, or a flat
 * PdfRenderingSurface whose int or byte subtype is tested at run time. Axial and radial shadings
 * first sample the color function into a 256-entry palette and then look up each pixel's parameter
 * in it, while mesh shadings read vertices through a MemoryTree and pass every triangle to
 * FillTriangle, which calls IntersectScanline once per edge.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Static routines only; nothing is cached between calls, so every call rebuilds its palette
	/// and its inverse matrix.
	/// </summary>
	class ToolbarEditor
	{
		// Number of steps in the sampling function
		internal const int currentWindow = 256;

		/// <summary>
		/// Builds the matrix that takes a device pixel into the shading's own coordinate space by
		/// inverting both the device transform and the shading's Matrix entry and combining the two
		/// inverses. When the Matrix entry is missing or is not an array, the default-constructed
		/// PdfMatrix stands in for it. Neither input is changed, because both are copied before
		/// Invert is called.
		/// </summary>
		private static PdfMatrix BuildInverseMatrix(GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix matrix = new PdfMatrix();

			PdfCosArray arrMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (arrMatrix != null)
			{
				matrix = new PdfMatrix(
					arrMatrix.GetElementAsNumber(0),
					arrMatrix.GetElementAsNumber(1),
					arrMatrix.GetElementAsNumber(2),
					arrMatrix.GetElementAsNumber(3),
					arrMatrix.GetElementAsNumber(4),
					arrMatrix.GetElementAsNumber(5));
			}

			PdfMatrix matrix1 = new PdfMatrix(transform);
			matrix1.Invert();

			PdfMatrix matrix2 = new PdfMatrix(matrix);
			matrix2.Invert();

			// The two inverses are combined into matrix1, which is the result; matrix2 is only a
			// temporary.
			matrix1.Multiply(matrix2, true);

			return matrix1;
		}

		/// <summary>
		/// Finds where the edge from (startX, startY) to (endX, endY) crosses the row y = scanline,
		/// and writes intersectionX only when it returns true. The vertical range is half-open,
		/// with the lower end included and the upper end excluded, so a corner shared by two edges
		/// counts for only one of them and a row through a triangle normally yields two crossings.
		/// </summary>
		private static bool IntersectScanline(int scanline, double startX, double startY, double endX, double endY, ref double intersectionX)
		{
			// Horizontal edges report no crossing, which also keeps the interpolation below from
			// dividing by zero.
			if (startY == endY)
				return false;

			if (startY < endY)
			{
				if ((scanline < startY) ||
					(scanline >= endY))
					return false;
			}
			else
			{
				if ((scanline < endY) ||
					(scanline >= startY))
					return false;
			}

			// Linear interpolation along the edge. For an edge from (10, 2) to (20, 6) and
			// scanline 4 this gives 10 + 10 * 2 / 4 = 15; scanline 6 was already rejected because
			// the upper end is excluded.
			intersectionX = (startX + (endX - startX) * (scanline - startY) / (endY - startY));

			return true;
		}

		/// <summary>
		/// Paints a function-based shading into a strip surface of Int32 rows. Each pixel is mapped
		/// into shading space with the matrix from BuildInverseMatrix. Pixels whose mapped point
		/// falls outside the Domain rectangle keep their contents, and the rest get the shading
		/// function's color at that point. No palette is used here because the color depends on two
		/// coordinates.
		/// </summary>
		internal static void ViewConnection(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			PdfMatrix matrix = BuildInverseMatrix(shading, transform);

			if (matrix == null)
				return;

			// Domain is read as xmin, xmax, ymin, ymax. Without the entry the unit square is used,
			// and an array shorter than four numbers means nothing is drawn.
			PdfCosArray arrDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (arrDomain.Length < 4)
				return;

			double xmin = arrDomain.GetElementAsNumber(0); 
			double xmax = arrDomain.GetElementAsNumber(1);
			double ymin = arrDomain.GetElementAsNumber(2);
			double ymax = arrDomain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			// Reused for every pixel to avoid per-pixel allocation; it carries the mapped (x, y)
			// pair into CalculateColor.
			double[] color = new double[2];
			double[] colorValue;

			// Alpha is written once here. The conversion below receives offset 0, and the code
			// then reads red, green and blue from indices 0 to 2.
			byte[] colorData = new byte[4];
			colorData[3] = (byte)opacity;

			var bitmap = surface.Bitmap;

			for (int yPosition = 0; yPosition < height; yPosition++)
			{
				for (int xPosition = 0; xPosition < width; xPosition++)
				{
					var nx = (double)xPosition;
					var ny = (double)yPosition;
					matrix.TransformPoint(ref nx, ref ny);

					if (nx < xmin || nx > xmax ||
						ny < ymin || ny > ymax)
						continue;

					color[0] = nx;
					color[1] = ny;

					colorValue = shading.CalculateColor(color);

					shading.ColorSpace.ConvertToRgb(colorValue, 0, colorData, 0, renderOptions);

					// Packs the pixel with opacity in the top byte, then red, green and blue. This
					// is the same layout the blue-green-red-alpha palette byte order yields for
					// Int32 surfaces elsewhere in this class.
					bitmap[yPosition][xPosition] = (opacity << 24) + (colorData[0] << 16) + (colorData[1] << 8) + (colorData[2]);
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the Int32 version above: the same mapping, Domain test and color
		/// evaluation, but each pixel is four bytes in red, green, blue, alpha order.
		/// </summary>
		internal static void ViewConnection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			PdfMatrix matrix = BuildInverseMatrix(shading, transform);

			if (matrix == null)
				return;

			PdfCosArray arrDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (arrDomain.Length < 4)
				return;

			double xmin = arrDomain.GetElementAsNumber(0);
			double xmax = arrDomain.GetElementAsNumber(1);
			double ymin = arrDomain.GetElementAsNumber(2);
			double ymax = arrDomain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] color = new double[2];
			double[] colorValue;

			byte[] colorData = new byte[4];
			colorData[3] = (byte)opacity;

			var bitmap = surface.Bitmap;

			for (int yPosition = 0; yPosition < height; yPosition++)
			{
				for (int xPosition = 0; xPosition < width; xPosition++)
				{
					var nx = (double)xPosition;
					var ny = (double)yPosition;
					matrix.TransformPoint(ref nx, ref ny);

					if (nx < xmin || nx > xmax ||
						ny < ymin || ny > ymax)
						continue;

					color[0] = nx;
					color[1] = ny;

					colorValue = shading.CalculateColor(color);

					shading.ColorSpace.ConvertToRgb(colorValue, 0, colorData, 0, renderOptions);

					// Copies all four bytes, including the alpha byte set before the loop, to byte
					// offset xPosition * 4 of the row.
					Buffer.BlockCopy(colorData, 0, bitmap[yPosition], xPosition * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints an axial shading into Int32 rows. Coords gives the axis from (x0, y0) to (x1,
		/// y1). Each pixel is mapped back with the inverted device transform and projected onto the
		/// axis to get a parameter t, which selects a palette entry sampled beforehand from the
		/// shading function over Domain. Extend decides whether pixels before the start or past the
		/// end take the end color or stay untouched.
		/// </summary>
		internal static void IncreaseControl(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// Fewer than four coordinates leaves the surface untouched.
			if (coords == null ||
				coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			// The default parameter range [0, 1] is replaced only when Domain is an array of at
			// least two numbers.
			double d0 = 0;
			double d1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null &&
				domain.Length > 1)
			{
				d0 = domain.GetElementAsNumber(0);
				d1 = domain.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			// Squared axis length, used as the denominator of the projection below.
			double dd = dx * dx + dy * dy;

			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			var bitmap = surface.Bitmap;

			// Byte positions within a palette entry: blue first and alpha last. Once an entry is
			// block-copied into an Int32 on a little-endian machine, it reads as alpha, red,
			// green, blue from the high byte down.
			int red = 2;
			int geen = 1;
			int blue = 0;
			int alpha = 3;

			double[] value = new double[1];
			double[] color;

			// Sampling the function once per entry replaces one function evaluation per pixel with
			// a table lookup.
			byte[] palette = new byte[currentWindow * 4];
			byte[] rgb = new byte[3];

			for (int d = 0; d < currentWindow; d++)
			{
				// Entry d samples d0 + (d1 - d0) * d / 256. With Domain [0, 1], entry 0 is 0,
				// entry 128 is 0.5 and entry 255 is about 0.996.
				value[0] = d0 + (d1 - d0) * d / (double)(currentWindow);
				color = shading.CalculateColor(value);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderOptions);

				palette[d * 4 + alpha] = (byte)opacity;
				palette[d * 4 + red] = rgb[0];
				palette[d * 4 + geen] = rgb[1];
				palette[d * 4 + blue] = rgb[2];
			}

			for (int yPosition = 0; yPosition < height; yPosition++)
			{
				for (int xPosition = 0; xPosition < width; xPosition++)
				{
					var nx = (double)xPosition;
					var ny = (double)yPosition;
					matrix.TransformPoint(ref nx, ref ny);

					// Scalar projection of the pixel onto the axis, normalized so the start point
					// gives 0 and the end point gives 1. With Coords (0, 0, 100, 0), a pixel that
					// maps to (50, 30) gives 0.5.
					double value0 = ((nx - x0) * dx + (ny - y0) * dy) / dd;

					// The cast truncates toward zero. A slightly negative t such as -0.003 gives
					// (int)(-0.765) = 0, so it uses entry 0 whatever Extend says; only t at or
					// below -1/255 produces a negative index.
					int indx = (int)(value0 * (currentWindow - 1));
					// Before the start, Extend[0] clamps to the first entry; otherwise the pixel
					// is skipped and keeps its previous contents.
					if (indx < 0)
					{
						if (shading.Extend[0])
							indx = 0;
						else
							continue;
					}
					else if (indx >= currentWindow)
					{
						// An index of 256 or more needs t of at least 256/255. For example, t =
						// 1.01 gives (int)257.55 = 257, which Extend[1] clamps to the last entry;
						// without Extend[1] the pixel is skipped.
						if (shading.Extend[1])
							indx = (currentWindow - 1);
						else
							continue;
					}

					// indx << 2 is the entry's byte offset in the palette and xPosition * 4 is the
					// pixel's byte offset in the row, because Buffer.BlockCopy counts offsets in
					// bytes even for an Int32 array.
					Buffer.BlockCopy(palette, indx << 2, bitmap[yPosition], xPosition * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading for byte rows. It matches the Int32 version except that palette entries
		/// are laid out red, green, blue, alpha.
		/// </summary>
		internal static void IncreaseControl(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null ||
				coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double d0 = 0;
			double d1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					d0 = domain.GetElementAsNumber(0);
					d1 = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double dd = dx * dx + dy * dy;

			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Red, green, blue, alpha order, matching the byte layout of this surface type.
			int red = 0;
			int geen = 1;
			int blue = 2;
			int alpha = 3;

			var bitmap = surface.Bitmap;

			double[] value = new double[1];
			double[] color;

			byte[] palette = new byte[currentWindow * 4];
			byte[] rgb = new byte[3];

			for (int d = 0; d < currentWindow; d++)
			{
				value[0] = d0 + (d1 - d0) * d / (double)(currentWindow);
				color = shading.CalculateColor(value);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderOptions);

				palette[d * 4 + alpha] = (byte)opacity;
				palette[d * 4 + red] = rgb[0];
				palette[d * 4 + geen] = rgb[1];
				palette[d * 4 + blue] = rgb[2];
			}

			for (int yPosition = 0; yPosition < height; yPosition++)
			{
				for (int xPosition = 0; xPosition < width; xPosition++)
				{
					var nx = (double)xPosition;
					var ny = (double)yPosition;
					matrix.TransformPoint(ref nx, ref ny);

					double value0 = ((nx - x0) * dx + (ny - y0) * dy) / dd;

					int indx = (int)(value0 * (currentWindow - 1));
					if (indx < 0)
					{
						if (shading.Extend[0])
							indx = 0;
						else
							continue;
					}
					else if (indx >= currentWindow)
					{
						if (shading.Extend[1])
							indx = (currentWindow - 1);
						else
							continue;
					}

					// The four palette bytes go to byte offset xPosition * 4 of row yPosition.
					Buffer.BlockCopy(palette, indx << 2, bitmap[yPosition], xPosition * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a radial shading into Int32 rows. For each pixel it solves for the parameter t of
		/// the circle, interpolated between (x0, y0, r0) and (x1, y1, r1), that passes through the
		/// mapped point. It then picks one root according to Extend and how the circles lie, and
		/// looks up that root's palette color. Pixels with no real root, or whose chosen root has a
		/// negative radius, are left untouched.
		/// </summary>
		internal static void ViewQueue(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// Six numbers are needed: the first center and radius, then the second center and
			// radius.
			if (coords == null ||
				coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double d0 = 0;
			double d1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					d0 = domain.GetElementAsNumber(0);
					d1 = domain.GetElementAsNumber(1);
				}
			}

			// Quadratic coefficient of t: the squared center distance minus the squared radius
			// difference. It does not depend on the pixel, so it is computed once; zero makes the
			// equation linear for every pixel.
			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			// outer is set when the second circle is smaller and lies inside the first, that is,
			// when the truncated center distance is below r0 - r1. For example, centers 3 apart
			// with r0 = 10 and r1 = 2 give 3 < 8, so outer is true.
			bool outer = false;
			if (r0 > r1)
			{
				int is_r = (int)(Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)));
				if (is_r < r0 - r1)
					outer = true;
			}

			int red = 2;
			int geen = 1;
			int blue = 0;
			int alpha = 3;

			var bitmap = surface.Bitmap;

			double[] value = new double[1];
			double[] color;

			byte[] palette = new byte[currentWindow * 4];
			byte[] rgb = new byte[3];

			for (int d = 0; d < currentWindow; d++)
			{
				value[0] = d0 + (d1 - d0) * d / (double)(currentWindow);
				color = shading.CalculateColor(value);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderOptions);

				palette[d * 4 + alpha] = (byte)opacity;
				palette[d * 4 + red] = rgb[0];
				palette[d * 4 + geen] = rgb[1];
				palette[d * 4 + blue] = rgb[2];
			}

			for (int yPosition = 0; yPosition < height; yPosition++)
			{
				for (int xPosition = 0; xPosition < width; xPosition++)
				{
					var px = (double)xPosition;
					var py = (double)yPosition;
					matrix.TransformPoint(ref px, ref py);

					// Together with a, these are the coefficients of a t^2 + b t + c = 0. The
					// equation comes from requiring the distance from the point to the center (x0,
					// y0) + t (x1 - x0, y1 - y0) to equal the radius r0 + t (r1 - r0).
					double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

					double value0;
					if (a == 0)
					{
						// With a equal to zero the equation reduces to b t + c = 0.
						value0 = -c / b;
					}
					else
					{
						double det = b * b - 4 * a * c;
						// A negative discriminant means no circle of the family passes through the
						// point, so the pixel is skipped.
						if (det < 0)
							continue;

						double sqrt = Math.Sqrt(det);
						double v0;
						double v1;

						// Dividing by a negative a reverses the order of the two roots, so both
						// branches leave the smaller root in v0 and the larger in v1.
						if (a > 0)
						{
							v0 = (-b - sqrt) / (2 * a);
							v1 = (-b + sqrt) / (2 * a);
						}
						else
						{
							v1 = (-b - sqrt) / (2 * a);
							v0 = (-b + sqrt) / (2 * a);
						}

						// With outer set, the smaller root v0 is taken unless it is below 0 while
						// Extend[0] is off, in which case v1 is used. Otherwise the larger root v1
						// is taken unless it exceeds 1 while Extend[1] is off, in which case v0 is
						// used.
						if (outer)
						{
							value0 = v0 < 0 && !shading.Extend[0] ?
								v1 :
								v0;
						}
						else
						{
							value0 = v1 > 1 && !shading.Extend[1] ?
								v0 :
								v1;
						}

						// A root whose interpolated radius r0 + t (r1 - r0) is negative is
						// rejected and the pixel is skipped. The linear case above does not get
						// this test.
						if (r0 + value0 * (r1 - r0) < 0)
							continue;
					}

					// Same lookup and Extend clamping as the axial shading; the chosen root may
					// still lie outside [0, 1] and is handled here.
					int indx = (int)(value0 * (currentWindow - 1));
					if (indx < 0)
					{
						if (shading.Extend[0])
							indx = 0;
						else
							continue;
					}
					else if (indx >= currentWindow)
					{
						if (shading.Extend[1])
							indx = (currentWindow - 1);
						else
							continue;
					}

					Buffer.BlockCopy(palette, indx << 2, bitmap[yPosition], xPosition * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading for byte rows. It matches the Int32 version except that palette entries
		/// are laid out red, green, blue, alpha.
		/// </summary>
		internal static void ViewQueue(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null ||
				coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double d0 = 0;
			double d1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					d0 = domain.GetElementAsNumber(0);
					d1 = domain.GetElementAsNumber(1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			bool outer = false;
			if (r0 > r1)
			{
				int is_r = (int)(Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)));
				if (is_r < r0 - r1)
					outer = true;
			}

			// Byte order of this surface type: red, green, blue, then alpha.
			int red = 0;
			int geen = 1;
			int blue = 2;
			int alpha = 3;

			var bitmap = surface.Bitmap;

			double[] value = new double[1];
			double[] color;

			byte[] palette = new byte[currentWindow * 4];
			byte[] rgb = new byte[3];

			for (int d = 0; d < currentWindow; d++)
			{
				value[0] = d0 + (d1 - d0) * d / (double)(currentWindow);
				color = shading.CalculateColor(value);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderOptions);

				palette[d * 4 + alpha] = (byte)opacity;
				palette[d * 4 + red] = rgb[0];
				palette[d * 4 + geen] = rgb[1];
				palette[d * 4 + blue] = rgb[2];
			}

			for (int yPosition = 0; yPosition < height; yPosition++)
			{
				for (int xPosition = 0; xPosition < width; xPosition++)
				{
					var px = (double)xPosition;
					var py = (double)yPosition;
					matrix.TransformPoint(ref px, ref py);

					double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

					double value0;
					if (a == 0)
					{
						value0 = -c / b;
					}
					else
					{
						double det = b * b - 4 * a * c;
						if (det < 0)
							continue;

						double sqrt = Math.Sqrt(det);
						double v0;
						double v1;

						if (a > 0)
						{
							v0 = (-b - sqrt) / (2 * a);
							v1 = (-b + sqrt) / (2 * a);
						}
						else
						{
							v1 = (-b - sqrt) / (2 * a);
							v0 = (-b + sqrt) / (2 * a);
						}

						if (outer)
						{
							value0 = v0 < 0 && !shading.Extend[0] ?
								v1 :
								v0;
						}
						else
						{
							value0 = v1 > 1 && !shading.Extend[1] ?
								v0 :
								v1;
						}

						if (r0 + value0 * (r1 - r0) < 0)
							continue;
					}

					int indx = (int)(value0 * (currentWindow - 1));
					if (indx < 0)
					{
						if (shading.Extend[0])
							indx = 0;
						else
							continue;
					}
					else if (indx >= currentWindow)
					{
						if (shading.Extend[1])
							indx = (currentWindow - 1);
						else
							continue;
					}

					Buffer.BlockCopy(palette, indx << 2, bitmap[yPosition], xPosition * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a free-form triangle mesh into Int32 rows. A MemoryTree prepared with JoinFile
		/// supplies vertices through SelectForm, which receives transform and renderOptions;
		/// FillTriangle then uses the vertex coordinates directly as device rows and columns. Each
		/// read returns a flag that says how the new vertex joins the previous triangle. Drawing
		/// stops once NavigateTextFile reports true, and nothing is drawn if JoinFile fails.
		/// </summary>
		internal static void ConnectStub(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			MemoryTree bitReader = new MemoryTree();
			if (bitReader.JoinFile(shading) == false)
				return;

			// Three separate objects are needed up front because flag 0 has SelectForm fill
			// vertex[1] and vertex[2] in place.
			IconStack[] vertex = new IconStack[3] { new IconStack(), new IconStack(), new IconStack() };

			while (bitReader.NavigateTextFile == false)
			{
				IconStack item = new IconStack();

				int n = bitReader.SelectForm(item, transform, renderOptions);

				// Flag 0 starts a new triangle: the fresh vertex becomes the first corner and two
				// more vertices are read into the other slots, with their flags ignored.
				if (n == 0)
				{
					vertex[0] = item;

					for (int i = 1; i < 3; i++)
					{
						bitReader.SelectForm(vertex[i], transform, renderOptions);
					}
				}
				else
				{
					// Any nonzero flag drops one corner and appends the new vertex. Flag 1 keeps
					// vertex[1] and vertex[2], and every other value keeps vertex[0] and
					// vertex[2]. With corners A, B, C and a new vertex D, flag 1 gives B, C, D and
					// flag 2 gives A, C, D.
					if (n == 1)
						vertex[0] = vertex[1];

					vertex[1] = vertex[2];
					vertex[2] = item;
				}

				// A triangle is drawn after every read, so each extra vertex in a strip adds one
				// triangle that shares an edge with the previous one.
				FillTriangle(surface, opacity, vertex);
			}
		}

		internal static void ConnectStub(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			MemoryTree bitReader = new MemoryTree();
			if (bitReader.JoinFile(shading) == false)
				return;

			IconStack[] vertex = new IconStack[3] { new IconStack(), new IconStack(), new IconStack() };

			while (bitReader.NavigateTextFile == false)
			{
				IconStack item = new IconStack();

				int n = bitReader.SelectForm(item, transform, renderOptions);

				if (n == 0)
				{
					vertex[0] = item;

					for (int i = 1; i < 3; i++)
					{
						bitReader.SelectForm(vertex[i], transform, renderOptions);
					}
				}
				else
				{
					if (n == 1)
						vertex[0] = vertex[1];

					vertex[1] = vertex[2];
					vertex[2] = item;
				}

				FillTriangle(surface, opacity, vertex);
			}
		}

		/// <summary>
		/// Paints a lattice-form mesh into Int32 rows. VerticesPerRow fixes the row length. Rows
		/// are read one at a time into alternating halves of a two-row buffer, and every cell
		/// between the previous row and the new row is split into two triangles. The loop ends only
		/// when NavigateClient fails to deliver another row.
		/// </summary>
		internal static void ToggleView(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// At least two vertices per row are needed to form a cell, and the upper bound keeps
			// verticesPerRow * 2 from overflowing. A missing entry reads as 0 and is rejected
			// here.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			MemoryTree bitReader = new MemoryTree();
			if (bitReader.JoinFile(shading) == false)
				return;

			// Both rows share one array: the first half holds indices 0 to verticesPerRow - 1 and
			// the second half holds the rest.
			int vertices = verticesPerRow * 2;

			IconStack[] stack = new IconStack[vertices];
			for (int i = 0; i < stack.Length; i++)
				stack[i] = new IconStack();

			// The first row fills the lower half; if even that read fails, nothing is drawn.
			if (bitReader.NavigateClient(stack, 0, verticesPerRow, transform, renderOptions) == false)
				return;

			int left = 0;

			while (true)
			{
				// left marks the half that holds the previous row, and the other half receives the
				// next row. With verticesPerRow = 3, the first pass reads into indices 3 to 5 and
				// pairs them with 0 to 2; the second pass overwrites 0 to 2 and pairs them with 3
				// to 5.
				int leftOffset = left * verticesPerRow;
				int rightOffset = (1 - left) * verticesPerRow;

				if (bitReader.NavigateClient(stack, rightOffset, verticesPerRow, transform, renderOptions) == false)
					return;

				IconStack[] vertex = new IconStack[3];

				// Each cell between columns i - 1 and i becomes two triangles that share the
				// diagonal from stack[leftOffset + i] to stack[rightOffset + i - 1]. With
				// verticesPerRow = 3 and left = 0, i = 1 draws the index triples (1, 3, 0) and (1,
				// 3, 4).
				for (int i = 1; i < verticesPerRow; i++)
				{
					vertex[0] = stack[leftOffset + i];

					// Reverse node order to keep triangle's
					// vertexes in counter-clockwise order
					vertex[1] = stack[rightOffset + i - 1];
					vertex[2] = stack[leftOffset + i - 1];

					FillTriangle(surface, opacity, vertex);

					// Replacing only the third corner reuses the shared diagonal for the second
					// triangle of the cell.
					vertex[2] = stack[rightOffset + i];

					FillTriangle(surface, opacity, vertex);
				}

				// Swaps the halves so the row just read becomes the previous row for the next
				// pass.
				left = 1 - left;
			}
		}

		/// <summary>
		/// Lattice mesh for byte rows, with the same row buffering; each triangle goes to the byte
		/// overload of FillTriangle.
		/// </summary>
		internal static void ToggleView(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			MemoryTree bitReader = new MemoryTree();
			if (bitReader.JoinFile(shading) == false)
				return;

			int vertices = verticesPerRow * 2;

			IconStack[] stack = new IconStack[vertices];
			for (int i = 0; i < stack.Length; i++)
				stack[i] = new IconStack();

			if (bitReader.NavigateClient(stack, 0, verticesPerRow, transform, renderOptions) == false)
				return;

			int left = 0;

			while (true)
			{
				int leftOffset = left * verticesPerRow;
				int rightOffset = (1 - left) * verticesPerRow;

				if (bitReader.NavigateClient(stack, rightOffset, verticesPerRow, transform, renderOptions) == false)
					return;

				IconStack[] vertex = new IconStack[3];

				for (int i = 1; i < verticesPerRow; i++)
				{
					vertex[0] = stack[leftOffset + i];

					// Reverse node order to keep triangle's
					// vertexes in counter-clockwise order
					vertex[1] = stack[rightOffset + i - 1];
					vertex[2] = stack[leftOffset + i - 1];

					FillTriangle(surface, opacity, vertex);

					vertex[2] = stack[rightOffset + i];

					FillTriangle(surface, opacity, vertex);
				}

				left = 1 - left;
			}
		}

		/// <summary>
		/// Fills one mesh triangle on Int32 rows with colors interpolated linearly from its
		/// corners. The code uses managerLength as a vertex's row coordinate, currentWindow as its
		/// column, and currentMessage, caption and colorSet as red, green and blue components that
		/// are later scaled by 255. For every row in the triangle's vertical extent it finds the
		/// two edge crossings, interpolates the colors along those edges, then steps the colors
		/// across the span between the crossings.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<Int32> surface, int opacity, IconStack[] triangle)
		{
			// min_x and max_x track the smallest and largest managerLength, which is the
			// triangle's vertical extent.
			double min_x = triangle[0].managerLength;
			double max_x = triangle[0].managerLength;

			for (int i = 1; i < 3; i++)
			{
				if (min_x > triangle[i].managerLength)
					min_x = triangle[i].managerLength;

				if (max_x < triangle[i].managerLength)
					max_x = triangle[i].managerLength;
			}

			// A triangle whose corners all lie on one row has no height and is not drawn.
			if (min_x == max_x)
				return;

			// The extent is widened to whole rows and then clamped to [0, height - 1]. A range of
			// 2.3 to 7.8 scans rows 2 through 8.
			int row_from = (int)(Math.Floor(min_x));
			int row_to = (int)(Math.Ceiling(max_x));

			if (row_from < 0)
				row_from = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] color = new byte[4];

			double[] x = new double[3];
			double[] r = new double[3];
			double[] g = new double[3];
			double[] b = new double[3];

			int red = 2;
			int geen = 1;
			int blue = 0;
			int alpha = 3;

			var bitmap = surface.Bitmap;

			// Alpha is the same for every pixel of the triangle, so it is set once.
			color[alpha] = (byte)opacity;

			if (row_to >= height)
				row_to = height - 1;

			for (int yPosition = row_from; yPosition <= row_to; yPosition++)
			{
				// px counts the crossings found on this row and indexes x, r, g and b.
				int px = 0;

				for (int i = 0; i < 3; i++)
				{
					IconStack iconStackS1 = triangle[i];
					IconStack iconStackS2 = triangle[(i + 1) % 3];

					// The edges are (0, 1), (1, 2) and (2, 0), formed with (i + 1) % 3.
					bool intersection = IntersectScanline(yPosition, iconStackS1.currentWindow, iconStackS1.managerLength, iconStackS2.currentWindow, iconStackS2.managerLength, ref x[px]);

					if (intersection)
					{
						// The color at the crossing is interpolated by the row's position between
						// the edge's end rows. A true result from IntersectScanline means those
						// rows differ, so the divisor is nonzero.
						r[px] = iconStackS1.currentMessage + ((iconStackS2.currentMessage - iconStackS1.currentMessage) * (yPosition - iconStackS1.managerLength)) / (iconStackS2.managerLength - iconStackS1.managerLength);
						g[px] = iconStackS1.caption + ((iconStackS2.caption - iconStackS1.caption) * (yPosition - iconStackS1.managerLength)) / (iconStackS2.managerLength - iconStackS1.managerLength);
						b[px] = iconStackS1.colorSet + ((iconStackS2.colorSet - iconStackS1.colorSet) * (yPosition - iconStackS1.managerLength)) / (iconStackS2.managerLength - iconStackS1.managerLength);

						px++;
					}
				}

				// Rows with any count other than two crossings, such as a row that only touches
				// the top corner, draw nothing.
				if (px == 2)
				{
					int in_left;
					int in_right;
					int j;
					int k;

					// Orders the crossings left to right and widens the span outward to whole
					// pixels: crossings at 3.4 and 9.2 give in_left 3 and in_right 10. j and k
					// select the left and right crossing's colors.
					if (x[0] < x[1])
					{
						in_left = (int)(Math.Floor(x[0]));
						in_right = (int)(Math.Ceiling(x[1]));

						j = 0;
						k = 1;
					}
					else
					{
						in_left = (int)(Math.Floor(x[1]));
						in_right = (int)(Math.Ceiling(x[0]));

						j = 1;
						k = 0;
					}

					int xmin = in_left;
					int xmax = in_right;

					// The span is clipped to [0, width), but the steps are still computed over the
					// unclipped span. With in_left = -5, xmin becomes 0 and the starting colors
					// are advanced by five steps.
					if (xmin < 0)
						xmin = 0;

					if (xmax > width)
						xmax = width;

					// Per-pixel increments across the span. Red going from 0 to 1 over ten pixels
					// steps by 0.1.
					double step_r = (r[k] - r[j]) / (in_right - in_left);
					double step_g = (g[k] - g[j]) / (in_right - in_left);
					double step_b = (b[k] - b[j]) / (in_right - in_left);

					double cRed = r[j] + (xmin - in_left) * step_r;
					double cGreen = g[j] + (xmin - in_left) * step_g;
					double cBlue = b[j] + (xmin - in_left) * step_b;

					for (int xPosition = xmin; xPosition < xmax; xPosition++)
					{
						cRed += step_r;
						cGreen += step_g;
						cBlue += step_b;

						// Components are scaled by 255 and rounded to nearest, so 0.5 becomes 128.
						color[red] = (byte)(cRed * 255 + 0.5);
						color[geen] = (byte)(cGreen * 255 + 0.5);
						color[blue] = (byte)(cBlue * 255 + 0.5);

						// On an Int32 row, byte offset xPosition * 4 addresses the xPosition-th
						// int.
						Buffer.BlockCopy(color, 0, bitmap[yPosition], xPosition * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the triangle fill above, writing red, green, blue, alpha bytes.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int opacity, IconStack[] triangle)
		{
			double min_x = triangle[0].managerLength;
			double max_x = triangle[0].managerLength;

			for (int i = 1; i < 3; i++)
			{
				if (min_x > triangle[i].managerLength)
					min_x = triangle[i].managerLength;

				if (max_x < triangle[i].managerLength)
					max_x = triangle[i].managerLength;
			}

			if (min_x == max_x)
				return;

			int row_from = (int)(Math.Floor(min_x));
			int row_to = (int)(Math.Ceiling(max_x));

			if (row_from < 0)
				row_from = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] color = new byte[4];

			double[] x = new double[3];
			double[] r = new double[3];
			double[] g = new double[3];
			double[] b = new double[3];

			int red = 0;
			int geen = 1;
			int blue = 2;
			int alpha = 3;

			var bitmap = surface.Bitmap;

			color[alpha] = (byte)opacity;

			if (row_to >= height)
				row_to = height - 1;

			for (int yPosition = row_from; yPosition <= row_to; yPosition++)
			{
				int px = 0;

				for (int i = 0; i < 3; i++)
				{
					IconStack iconStackS1 = triangle[i];
					IconStack iconStackS2 = triangle[(i + 1) % 3];

					bool intersection = IntersectScanline(yPosition, iconStackS1.currentWindow, iconStackS1.managerLength, iconStackS2.currentWindow, iconStackS2.managerLength, ref x[px]);

					if (intersection)
					{
						r[px] = iconStackS1.currentMessage + ((iconStackS2.currentMessage - iconStackS1.currentMessage) * (yPosition - iconStackS1.managerLength)) / (iconStackS2.managerLength - iconStackS1.managerLength);
						g[px] = iconStackS1.caption + ((iconStackS2.caption - iconStackS1.caption) * (yPosition - iconStackS1.managerLength)) / (iconStackS2.managerLength - iconStackS1.managerLength);
						b[px] = iconStackS1.colorSet + ((iconStackS2.colorSet - iconStackS1.colorSet) * (yPosition - iconStackS1.managerLength)) / (iconStackS2.managerLength - iconStackS1.managerLength);

						px++;
					}
				}

				if (px == 2)
				{
					int in_left;
					int in_right;
					int j;
					int k;

					if (x[0] < x[1])
					{
						in_left = (int)(Math.Floor(x[0]));
						in_right = (int)(Math.Ceiling(x[1]));

						j = 0;
						k = 1;
					}
					else
					{
						in_left = (int)(Math.Floor(x[1]));
						in_right = (int)(Math.Ceiling(x[0]));

						j = 1;
						k = 0;
					}

					int xmin = in_left;
					int xmax = in_right;

					if (xmin < 0)
						xmin = 0;

					if (xmax > width)
						xmax = width;

					double step_r = (r[k] - r[j]) / (in_right - in_left);
					double step_g = (g[k] - g[j]) / (in_right - in_left);
					double step_b = (b[k] - b[j]) / (in_right - in_left);

					double cRed = r[j] + (xmin - in_left) * step_r;
					double cGreen = g[j] + (xmin - in_left) * step_g;
					double cBlue = b[j] + (xmin - in_left) * step_b;

					for (int xPosition = xmin; xPosition < xmax; xPosition++)
					{
						cRed += step_r;
						cGreen += step_g;
						cBlue += step_b;

						color[red] = (byte)(cRed * 255 + 0.5);
						color[geen] = (byte)(cGreen * 255 + 0.5);
						color[blue] = (byte)(cBlue * 255 + 0.5);

						Buffer.BlockCopy(color, 0, bitmap[yPosition], xPosition * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading for a flat surface. The bitmap is one row-major array indexed by
		/// y * width + x, and the int or byte write path is chosen by the surface's run-time
		/// subtype. Any other surface type is left untouched.
		/// </summary>
		internal static void ViewConnection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			PdfMatrix matrix = BuildInverseMatrix(shading, transform);

			if (matrix == null)
				return;

			// The same Domain default and length check as the strip versions.
			PdfCosArray arrDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (arrDomain.Length < 4)
				return;

			double xmin = arrDomain.GetElementAsNumber(0);
			double xmax = arrDomain.GetElementAsNumber(1);
			double ymin = arrDomain.GetElementAsNumber(2);
			double ymax = arrDomain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] color = new double[2];
			double[] colorValue;

			byte[] colorData = new byte[4];
			colorData[3] = (byte)opacity;

			var pintSurface = surface as PdfIntRenderingSurface;
			if (pintSurface != null)
			{
				var bitmap = pintSurface.Bitmap;

				for (int yPosition = 0; yPosition < height; yPosition++)
				{
					for (int xPosition = 0; xPosition < width; xPosition++)
					{
						var nx = (double)xPosition;
						var ny = (double)yPosition;
						matrix.TransformPoint(ref nx, ref ny);

						if (nx < xmin || nx > xmax ||
							ny < ymin || ny > ymax)
							continue;

						color[0] = nx;
						color[1] = ny;

						colorValue = shading.CalculateColor(color);

						shading.ColorSpace.ConvertToRgb(colorValue, 0, colorData, 0, renderOptions);

						// The int array is indexed directly by pixel and uses the same alpha, red,
						// green, blue packing as the strip version.
						bitmap[yPosition * width + xPosition] = (opacity << 24) + (colorData[0] << 16) + (colorData[1] << 8) + (colorData[2]);
					}
				}
			}
			else
			{
				var pbyteSurface = surface as PdfByteRenderingSurface;
				if (pbyteSurface != null)
				{
					var bitmap = pbyteSurface.Bitmap;

					for (int yPosition = 0; yPosition < height; yPosition++)
					{
						for (int xPosition = 0; xPosition < width; xPosition++)
						{
							var nx = (double)xPosition;
							var ny = (double)yPosition;
							matrix.TransformPoint(ref nx, ref ny);

							if (nx < xmin || nx > xmax ||
								ny < ymin || ny > ymax)
								continue;

							color[0] = nx;
							color[1] = ny;

							colorValue = shading.CalculateColor(color);

							shading.ColorSpace.ConvertToRgb(colorValue, 0, colorData, 0, renderOptions);

							// Four bytes per pixel, so pixel (2, 1) on a surface 10 pixels wide
							// starts at byte (1 * 10 + 2) * 4 = 48.
							Buffer.BlockCopy(colorData, 0, bitmap, (yPosition * width + xPosition) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading for a flat surface. The bitmap is held as Array so that a single
		/// Buffer.BlockCopy path serves both int and byte surfaces once the byte order has been
		/// chosen.
		/// </summary>
		internal static void IncreaseControl(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null ||
				coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double d0 = 0;
			double d1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					d0 = domain.GetElementAsNumber(0);
					d1 = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double dd = dx * dx + dy * dy;

			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Stays null when the surface is neither subtype; then no palette is built and nothing
			// is drawn.
			Array bitmap = null;

			int red = 0;
			int geen = 0;
			int blue = 0;
			int alpha = 0;

			var pintSurface = surface as PdfIntRenderingSurface;
			if (pintSurface != null)
			{
				bitmap = pintSurface.Bitmap;

				alpha = 3;
				red = 2;
				geen = 1;
				blue = 0;
			}
			else
			{
				var pbyteSurface = surface as PdfByteRenderingSurface;
				if (pbyteSurface != null)
				{
					red = 0;
					geen = 1;
					blue = 2;
					alpha = 3;

					bitmap = pbyteSurface.Bitmap;
				}
			}

			if (bitmap != null)
			{
				double[] value = new double[1];
				double[] color;

				byte[] palette = new byte[currentWindow * 4];
				byte[] rgb = new byte[3];

				for (int d = 0; d < currentWindow; d++)
				{
					value[0] = d0 + (d1 - d0) * d / (double)(currentWindow);
					color = shading.CalculateColor(value);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderOptions);

					palette[d * 4 + alpha] = (byte)opacity;
					palette[d * 4 + red] = rgb[0];
					palette[d * 4 + geen] = rgb[1];
					palette[d * 4 + blue] = rgb[2];
				}

				for (int yPosition = 0; yPosition < height; yPosition++)
				{
					for (int xPosition = 0; xPosition < width; xPosition++)
					{
						var nx = (double)xPosition;
						var ny = (double)yPosition;
						matrix.TransformPoint(ref nx, ref ny);

						double value0 = ((nx - x0) * dx + (ny - y0) * dy) / dd;

						int indx = (int)(value0 * (currentWindow - 1));
						if (indx < 0)
						{
							if (shading.Extend[0])
								indx = 0;
							else
								continue;
						}
						else if (indx >= currentWindow)
						{
							if (shading.Extend[1])
								indx = (currentWindow - 1);
							else
								continue;
						}

						// The byte offset is the flat pixel index times four, which works for both
						// int[] and byte[] targets.
						Buffer.BlockCopy(palette, indx << 2, bitmap, (yPosition * width + xPosition) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading for a flat surface, using the same root selection as the strip versions
		/// and the same subtype dispatch as the flat axial version.
		/// </summary>
		internal static void ViewQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null ||
				coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double d0 = 0;
			double d1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					d0 = domain.GetElementAsNumber(0);
					d1 = domain.GetElementAsNumber(1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			var matrix = new PdfMatrix(transform);
			matrix.Invert();

			bool outer = false;
			if (r0 > r1)
			{
				int is_r = (int)(Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)));
				if (is_r < r0 - r1)
					outer = true;
			}

			// Stays null for other surface types, which skips all drawing below.
			Array bitmap = null;

			int red = 0;
			int geen = 0;
			int blue = 0;
			int alpha = 0;

			var pintSurface = surface as PdfIntRenderingSurface;
			if (pintSurface != null)
			{
				bitmap = pintSurface.Bitmap;

				alpha = 3;
				red = 2;
				geen = 1;
				blue = 0;
			}
			else
			{
				var pbyteSurface = surface as PdfByteRenderingSurface;
				if (pbyteSurface != null)
				{
					red = 0;
					geen = 1;
					blue = 2;
					alpha = 3;

					bitmap = pbyteSurface.Bitmap;
				}
			}

			if (bitmap != null)
			{
				double[] value = new double[1];
				double[] color;

				byte[] palette = new byte[currentWindow * 4];
				byte[] rgb = new byte[3];

				for (int d = 0; d < currentWindow; d++)
				{
					value[0] = d0 + (d1 - d0) * d / (double)(currentWindow);
					color = shading.CalculateColor(value);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderOptions);

					palette[d * 4 + alpha] = (byte)opacity;
					palette[d * 4 + red] = rgb[0];
					palette[d * 4 + geen] = rgb[1];
					palette[d * 4 + blue] = rgb[2];
				}

				for (int yPosition = 0; yPosition < height; yPosition++)
				{
					for (int xPosition = 0; xPosition < width; xPosition++)
					{
						var px = (double)xPosition;
						var py = (double)yPosition;
						matrix.TransformPoint(ref px, ref py);

						double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
						double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

						double value0;
						if (a == 0)
						{
							value0 = -c / b;
						}
						else
						{
							double det = b * b - 4 * a * c;
							if (det < 0)
								continue;

							double sqrt = Math.Sqrt(det);
							double v0;
							double v1;

							if (a > 0)
							{
								v0 = (-b - sqrt) / (2 * a);
								v1 = (-b + sqrt) / (2 * a);
							}
							else
							{
								v1 = (-b - sqrt) / (2 * a);
								v0 = (-b + sqrt) / (2 * a);
							}

							if (outer)
							{
								value0 = v0 < 0 && !shading.Extend[0] ?
									v1 :
									v0;
							}
							else
							{
								value0 = v1 > 1 && !shading.Extend[1] ?
									v0 :
									v1;
							}

							if (r0 + value0 * (r1 - r0) < 0)
								continue;
						}

						int indx = (int)(value0 * (currentWindow - 1));
						if (indx < 0)
						{
							if (shading.Extend[0])
								indx = 0;
							else
								continue;
						}
						else if (indx >= currentWindow)
						{
							if (shading.Extend[1])
								indx = (currentWindow - 1);
							else
								continue;
						}

						// The byte offset is the flat pixel index times four, as in the flat axial
						// version.
						Buffer.BlockCopy(palette, indx << 2, bitmap, (yPosition * width + xPosition) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form mesh for a flat surface. Vertex flags are handled exactly as in the strip
		/// versions, and each triangle goes to the flat overload of FillTriangle.
		/// </summary>
		internal static void ConnectStub(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			MemoryTree bitReader = new MemoryTree();
			if (bitReader.JoinFile(shading) == false)
				return;

			IconStack[] vertex = new IconStack[3] { new IconStack(), new IconStack(), new IconStack() };

			while (bitReader.NavigateTextFile == false)
			{
				IconStack item = new IconStack();

				int n = bitReader.SelectForm(item, transform, renderOptions);

				if (n == 0)
				{
					vertex[0] = item;

					for (int i = 1; i < 3; i++)
					{
						bitReader.SelectForm(vertex[i], transform, renderOptions);
					}
				}
				else
				{
					if (n == 1)
						vertex[0] = vertex[1];

					vertex[1] = vertex[2];
					vertex[2] = item;
				}

				FillTriangle(surface, opacity, vertex);
			}
		}

		/// <summary>
		/// Lattice mesh for a flat surface, with the same two-row buffer and cell splitting as the
		/// strip versions.
		/// </summary>
		internal static void ToggleView(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int renderOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			MemoryTree bitReader = new MemoryTree();
			if (bitReader.JoinFile(shading) == false)
				return;

			int vertices = verticesPerRow * 2;

			IconStack[] stack = new IconStack[vertices];
			for (int i = 0; i < stack.Length; i++)
				stack[i] = new IconStack();

			if (bitReader.NavigateClient(stack, 0, verticesPerRow, transform, renderOptions) == false)
				return;

			int left = 0;

			while (true)
			{
				int leftOffset = left * verticesPerRow;
				int rightOffset = (1 - left) * verticesPerRow;

				if (bitReader.NavigateClient(stack, rightOffset, verticesPerRow, transform, renderOptions) == false)
					return;

				IconStack[] vertex = new IconStack[3];

				for (int i = 1; i < verticesPerRow; i++)
				{
					vertex[0] = stack[leftOffset + i];

					// Reverse node order to keep triangle's
					// vertexes in counter-clockwise order
					vertex[1] = stack[rightOffset + i - 1];
					vertex[2] = stack[leftOffset + i - 1];

					FillTriangle(surface, opacity, vertex);

					vertex[2] = stack[rightOffset + i];

					FillTriangle(surface, opacity, vertex);
				}

				left = 1 - left;
			}
		}

		/// <summary>
		/// Triangle fill for a flat surface. The byte order comes from the surface subtype, and
		/// each pixel goes to byte offset (yPosition * width + xPosition) * 4.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int opacity, IconStack[] triangle)
		{
			double min_x = triangle[0].managerLength;
			double max_x = triangle[0].managerLength;

			for (int i = 1; i < 3; i++)
			{
				if (min_x > triangle[i].managerLength)
					min_x = triangle[i].managerLength;

				if (max_x < triangle[i].managerLength)
					max_x = triangle[i].managerLength;
			}

			if (min_x == max_x)
				return;

			int row_from = (int)(Math.Floor(min_x));
			int row_to = (int)(Math.Ceiling(max_x));

			if (row_from < 0)
				row_from = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] color = new byte[4];

			double[] x = new double[3];
			double[] r = new double[3];
			double[] g = new double[3];
			double[] b = new double[3];

			Array bitmap = null;

			int red = 0;
			int geen = 0;
			int blue = 0;
			int alpha = 0;

			var pintSurface = surface as PdfIntRenderingSurface;
			if (pintSurface != null)
			{
				bitmap = pintSurface.Bitmap;
				alpha = 3;
				red = 2;
				geen = 1;
				blue = 0;
			}
			else
			{
				var pbyteSurface = surface as PdfByteRenderingSurface;
				if (pbyteSurface != null)
				{
					red = 0;
					geen = 1;
					blue = 2;
					alpha = 3;

					bitmap = pbyteSurface.Bitmap;
				}
			}

			// Written after the subtype check, because alpha's index is only known once the byte
			// order is chosen.
			color[alpha] = (byte)opacity;

			if (row_to >= height)
				row_to = height - 1;

			for (int yPosition = row_from; yPosition <= row_to; yPosition++)
			{
				int px = 0;

				for (int i = 0; i < 3; i++)
				{
					IconStack iconStackS1 = triangle[i];
					IconStack iconStackS2 = triangle[(i + 1) % 3];

					bool intersection = IntersectScanline(yPosition, iconStackS1.currentWindow, iconStackS1.managerLength, iconStackS2.currentWindow, iconStackS2.managerLength, ref x[px]);

					if (intersection)
					{
						r[px] = iconStackS1.currentMessage + ((iconStackS2.currentMessage - iconStackS1.currentMessage) * (yPosition - iconStackS1.managerLength)) / (iconStackS2.managerLength - iconStackS1.managerLength);
						g[px] = iconStackS1.caption + ((iconStackS2.caption - iconStackS1.caption) * (yPosition - iconStackS1.managerLength)) / (iconStackS2.managerLength - iconStackS1.managerLength);
						b[px] = iconStackS1.colorSet + ((iconStackS2.colorSet - iconStackS1.colorSet) * (yPosition - iconStackS1.managerLength)) / (iconStackS2.managerLength - iconStackS1.managerLength);

						px++;
					}
				}

				if (px == 2)
				{
					int in_left;
					int in_right;
					int j;
					int k;

					if (x[0] < x[1])
					{
						in_left = (int)(Math.Floor(x[0]));
						in_right = (int)(Math.Ceiling(x[1]));

						j = 0;
						k = 1;
					}
					else
					{
						in_left = (int)(Math.Floor(x[1]));
						in_right = (int)(Math.Ceiling(x[0]));

						j = 1;
						k = 0;
					}

					int xmin = in_left;
					int xmax = in_right;

					if (xmin < 0)
						xmin = 0;

					if (xmax > width)
						xmax = width;

					double step_r = (r[k] - r[j]) / (in_right - in_left);
					double step_g = (g[k] - g[j]) / (in_right - in_left);
					double step_b = (b[k] - b[j]) / (in_right - in_left);

					double cRed = r[j] + (xmin - in_left) * step_r;
					double cGreen = g[j] + (xmin - in_left) * step_g;
					double cBlue = b[j] + (xmin - in_left) * step_b;

					for (int xPosition = xmin; xPosition < xmax; xPosition++)
					{
						cRed += step_r;
						cGreen += step_g;
						cBlue += step_b;

						color[red] = (byte)(cRed * 255 + 0.5);
						color[geen] = (byte)(cGreen * 255 + 0.5);
						color[blue] = (byte)(cBlue * 255 + 0.5);

						// Row-major byte offset into the flat bitmap, four bytes per pixel.
						Buffer.BlockCopy(color, 0, bitmap, (yPosition * width + xPosition) * 4, 4);
					}
				}
			}
		}
	}
}
