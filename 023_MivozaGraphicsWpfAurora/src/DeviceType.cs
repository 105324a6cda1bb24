/*
 * Paints shadings straight into four-byte pixel buffers. Colors come from a two-input function,
 * from a position along an axis, from a position between two circles, or from triangle meshes.
 * Each painter has one overload per surface kind: strip surfaces with one Int32 array per row,
 * strip surfaces with one byte array per row, and whole surfaces whose bitmap is one flat array.
 * The function, axial and radial painters map every device pixel back into shading space through
 * an inverted matrix and then pick a color, either by evaluating the shading per pixel or from a
 * 256-entry table built once per call. The mesh painters take vertices from an ActionAttribute
 * reader, which must accept the shading through IncreaseDevice first, and pass each triangle to
 * PaintTriangle, which fills it row by row using GetEdgeIntersection.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// Provides methods to help with shading painting.
	/// </summary>
	internal class DeviceType
	{
		/// <summary>
		/// Size of the color lookup tables built by the axial and radial painters. Each entry is
		/// four bytes, indices are clamped to 0..255, and entry i samples the domain at i/256 of
		/// its width.
		/// </summary>
		internal const int nextValues = 256;

		/// <summary>
		/// Converts shading space to graphic shading space.
		/// </summary>
		private static PdfMatrix GetShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			// Used as it is when the shading dictionary has no Matrix array; a Matrix entry of any
			// other type is treated the same way.
			var shadingMatrix = new PdfMatrix();
			var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				// The six numbers are read in array order as the six matrix coefficients.
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
										  matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
										  matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			// An inverted matrix built from matrix, so that device pixel positions can be carried
			// back toward shading space.
			var result = new PdfMatrix(matrix);
			result.Invert();

			// The shading's own matrix is inverted as well, and the two inverses are combined.
			// EnableDrive feeds each pixel position through this product and compares the result
			// with Domain.
			var inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();

			result.Multiply(inverseShadingMatrix, true);
			return result;
		}

		/// <summary>
		/// Finds where horizontal scan line y crosses the segment (x1,y1)-(x2,y2). Horizontal edges
		/// report no crossing. Only the end row with the smaller y counts as inside, so a row through
		/// the middle vertex of a triangle crosses just one of the two edges that meet there.
		/// </summary>
		private static Boolean GetEdgeIntersection(int y, double x1, double y1, double x2, double y2, ref double x)
		{
			// A horizontal edge would divide by zero in the interpolation below, so it never
			// counts as a crossing; the triangle's other two edges bound that row.
			if (y1 == y2)
			{
				return false;
			}

			// The test is half-open whichever endpoint is lower, so row y counts when lower end ≤
			// y < upper end. Example: an edge from (0,10) to (10,0) takes the else branch and
			// accepts y from 0 through 9.
			if (y1 < y2)
			{
				if (y < y1 || y >= y2)
				{
					return false;
				}
			}
			else
			{
				if (y < y2 || y >= y1)
				{
					return false;
				}
			}

			// Linear interpolation along the edge. Example: y = 5 on the edge (0,10)-(10,0) gives
			// x = 0 + 10 * (5 - 10) / (0 - 10) = 5.
			x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);
			return true;
		}

		/// <summary>
		/// Paints a shading whose color is a function of both shading-space coordinates, evaluating
		/// the shading once for every pixel that falls inside Domain. Pixels outside Domain keep
		/// whatever they held before.
		/// </summary>
		internal static void EnableDrive(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			PdfMatrix shadingMatrix = GetShadingMatrix(shading, matrix);
			if (shadingMatrix == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			// The Domain array holds xmin, xmax, ymin and ymax, [0 1 0 1] when missing; a shorter
			// array paints nothing.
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
			var point = new double[2];
			double[] colorComponents;

			// rgb[3] is set once here, but the packed value below takes alpha from opacity
			// directly rather than from this slot.
			var rgb = new byte[4];
			rgb[3] = (byte)opacity;
			int[][] rows = surface.Bitmap;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// The integer column and row are transformed as they are, without offsetting
					// to the pixel centre.
					double shadingX = x;
					double shadingY = y;
					shadingMatrix.TransformPoint(ref shadingX, ref shadingY);

					// Domain bounds are inclusive, so a pixel that maps exactly onto xMax or yMax
					// is still painted.
					if (shadingX < xMin || shadingX > xMax || shadingY < yMin ||
						shadingY > yMax)
					{
						continue;
					}

					point[0] = shadingX;
					point[1] = shadingY;
					// point is reused for every pixel; only its two values change before each
					// call.
					colorComponents = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, conversionOptions);
					// Packs alpha, red, green and blue from high byte to low. Example: opacity 255
					// and RGB (10, 20, 30) give the bit pattern 0xFF0A141E, a negative Int32; the
					// additions cannot carry because each term occupies its own byte.
					rows[y][x] = (opacity << 24) + (rgb[0] << 16) + (rgb[1] << 8) +
															rgb[2];
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the overload above. Each row holds four bytes per pixel, written
		/// in R, G, B, A order straight from rgb.
		/// </summary>
		internal static void EnableDrive(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			PdfMatrix shadingMatrix = GetShadingMatrix(shading, matrix);
			if (shadingMatrix == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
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
			var point = new double[2];
			double[] colorComponents;

			var rgb = new byte[4];
			// The alpha byte sits at the end of rgb, so a single four-byte copy below writes color
			// and alpha together.
			rgb[3] = (byte)opacity;
			byte[][] rows = surface.Bitmap;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double shadingX = x;
					double shadingY = y;
					shadingMatrix.TransformPoint(ref shadingX, ref shadingY);

					if (shadingX < xMin || shadingX > xMax || shadingY < yMin ||
						shadingY > yMax)
					{
						continue;
					}

					point[0] = shadingX;
					point[1] = shadingY;
					colorComponents = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, conversionOptions);
					// Byte offset x*4 selects pixel x in a row of four-byte pixels. Example: x = 3
					// writes bytes 12 to 15.
					Buffer.BlockCopy(rgb, 0, rows[y], x*4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a shading whose color depends on where each pixel projects onto the line from
		/// (x0, y0) to (x1, y1). It reads colors from a precomputed 256-entry table instead of
		/// calling the shading per pixel. Pixels beyond either end get the end color only when the
		/// matching Extend flag is set.
		/// </summary>
		internal static void NavigateTextFile(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Four coordinates are required; with fewer, the call paints nothing.
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			// Domain defaults to [0 1], and an array with fewer than two numbers keeps that
			// default.
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// Dividing the projection by the squared axis length makes t run from 0 at (x0, y0) to
			// 1 at (x1, y1).
			double lengthSquared = dx*dx + dy*dy;

			// Here the device-to-shading map is only the inverse of matrix; unlike the function
			// painter, no shading Matrix entry is applied.
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			int[][] rows = surface.Bitmap;

			// Byte positions inside one Int32 pixel: blue lowest, alpha highest. On a
			// little-endian machine this gives the same alpha-red-green-blue packing as the
			// function painter.
			const int alphaIndex = 3;
			const int redIndex = 2;
			const int greenIndex = 1;
			const int blueIndex = 0;

			var t = new double[1];
			double[] colorComponents;

			var colorTable = new byte[nextValues*4];
			var rgb = new byte[3];
			// Entry i is the color at t = domainStart + (domainEnd - domainStart) * i / 256.
			// Example: Domain [0 1] gives t = 0 for entry 0, 0.5 for entry 128 and 0.99609375 for
			// entry 255.
			for (int i = 0; i < nextValues; i++)
			{
				t[0] = (domainEnd - domainStart)*i/256d + domainStart;
				colorComponents = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, conversionOptions);
				colorTable[4*i + alphaIndex] = (byte)opacity;
				colorTable[4*i + redIndex] = rgb[0];
				colorTable[4*i + greenIndex] = rgb[1];
				colorTable[4*i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double shadingX = x;
					double shadingY = y;
					inverseMatrix.TransformPoint(ref shadingX, ref shadingY);

					// Projects the pixel onto the axis and scales the result to 0..255. Example:
					// axis (0,0)-(100,0) and pixel (50,10) give 50*100/10000*255 = 127.5,
					// truncated to 127. The cast truncates toward zero, so scaled values between
					// -1 and 0 also land on index 0.
					int colorIndex = (int)(((shadingX - x0)*dx + (shadingY - y0)*dy)/lengthSquared*255d);
					// Before the start: entry 0 is painted only if Extend[0] is set; otherwise the
					// pixel is left untouched.
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					else if (colorIndex >= nextValues)
					{
						// Past the end: entry 255 is used only when Extend[1] is set.
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = (nextValues - 1);
					}
					
					// Copies one four-byte table entry into Int32 element x of the row, because
					// the copy offset counts bytes.
					Buffer.BlockCopy(colorTable, colorIndex*4, rows[y], x*4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row version of the axial painter. The table layout differs: red comes first and
		/// alpha last, so entries copy directly into R, G, B, A pixels.
		/// </summary>
		internal static void NavigateTextFile(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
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
			double domainStart = 0;
			double domainEnd = 1;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx*dx + dy*dy;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			const int redIndex = 0;
			const int greenIndex = 1;
			const int blueIndex = 2;
			const int alphaIndex = 3;
			Byte[][] rows = surface.Bitmap;

			double[] t = new double[1];
			double[] colorComponents;

			var colorTable = new Byte[nextValues*4];
			var rgb = new Byte[3];
			// Same table construction as the Int32 overload. The shading is evaluated 256 times
			// per call, however large the surface is.
			for (int i = 0; i < nextValues; i++)
			{
				t[0] = (domainEnd - domainStart)*i/256d + domainStart;
				colorComponents = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, conversionOptions);
				colorTable[4*i + alphaIndex] = (byte)opacity;
				colorTable[4*i + redIndex] = rgb[0];
				colorTable[4*i + greenIndex] = rgb[1];
				colorTable[4*i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double shadingX = x;
					double shadingY = y;
					inverseMatrix.TransformPoint(ref shadingX, ref shadingY);

					// Same index computation and Extend handling as the Int32 overload.
					int colorIndex = (int)(((shadingX - x0)*dx + (shadingY - y0)*dy)/lengthSquared*255d);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					else if (colorIndex >= nextValues)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = (nextValues - 1);
					}

					// Each pixel is four bytes of the row, so x*4 is the first byte of pixel x.
					Buffer.BlockCopy(colorTable, colorIndex*4, rows[y], x*4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a shading that blends from a start circle (x0, y0, r0) to an end circle (x1, y1,
		/// r1). For each pixel it solves for the parameter s of the circle that passes through that
		/// pixel, then looks s up in a 256-entry color table.
		/// </summary>
		internal static void UnregisterDrive(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Six numbers are needed: both centres and both radii.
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
			double domainStart = 0;
			double domainEnd = 1;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			// The quadratic in s comes from |p - c(s)|^2 = r(s)^2, with c(s) = c0 + s(c1 - c0) and
			// r(s) = r0 + s(r1 - r0). quadA is the s^2 coefficient; it depends only on the
			// circles, so it is computed once.
			double quadA = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) -
								   (r0 - r1)*(r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			// Set when the integer part of the centre distance is less than r0 - r1, meaning the
			// start circle encloses the end one; this decides which root is preferred below.
			// Example: centres 3 apart, r0 = 10, r1 = 5 gives 3 < 5.
			bool startContainsEnd = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1)) <
					r0 - r1)
				{
					startContainsEnd = true;
				}
			}

			// Int32 pixel byte layout, as in the axial painter.
			const int redIndex = 2;
			const int greenIndex = 1;
			const int blueIndex = 0;
			const int alphaIndex = 3;
			int[][] rows = surface.Bitmap;

			var t = new double[1];
			double[] colorComponents;

			var colorTable = new byte[nextValues*4];
			var rgb = new byte[3];
			for (int i = 0; i < nextValues; i++)
			{
				t[0] = (domainEnd - domainStart)*i/256d + domainStart;
				colorComponents = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, conversionOptions);
				colorTable[4*i + alphaIndex] = (byte)opacity;
				colorTable[4*i + redIndex] = rgb[0];
				colorTable[4*i + greenIndex] = rgb[1];
				colorTable[4*i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double shadingX = x;
					double shadingY = y;
					inverseMatrix.TransformPoint(ref shadingX, ref shadingY);

					// quadB and quadC depend on the pixel's shading-space position p; with quadA
					// they form quadA s^2 + quadB s + quadC = 0.
					double quadB = -2.0*((shadingX - x0)*(x1 - x0) + (shadingY - y0)*(y1 - y0) +
							r0*(r1 - r0));
					double quadC = (shadingX - x0)*(shadingX - x0) + (shadingY - y0)*(shadingY - y0) -
						r0 * r0;
					double s;

					// When quadA is zero the equation is linear, and its single root is used
					// without the root choice or the radius check below.
					if (quadA == 0)
					{
						s = -quadC/quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0) //there are no valid values of s
						{
							continue;
						}

						// From here on at least one real root exists.
						double discriminantRoot = Math.Sqrt(discriminant);
						double s1, s2;
						// Orders the roots so that s1 ≤ s2 in both branches, since dividing by a
						// negative quadA reverses the order of the two expressions.
						if (quadA > 0d)
						{
							s1 = (-quadB - discriminantRoot) / (2d*quadA);
							s2 = (-quadB + discriminantRoot) / (2d*quadA);
						}
						else
						{
							s2 = (-quadB - discriminantRoot) / (2d*quadA);
							s1 = (-quadB + discriminantRoot) / (2d*quadA);
						}

						// When the start circle encloses the end one, the smaller root is taken if
						// it is not before the start or Extend[0] allows it; otherwise the larger
						// root is taken.
						if (startContainsEnd)
						{
							if (s1 >= 0d || shading.Extend[0])
							{
								s = s1;
							}
							else
							{
								s = s2;
							}
						}
						else
						{
							// Otherwise the larger root s2 is used when it is at most 1 or
							// Extend[1] is set, and s1 is the fallback.
							if (s2 <= 1d || shading.Extend[1])
							{
								s = s2;
							}
							else
							{
								s = s1;
							}
						}

						// A root that would need a negative radius does not describe a real
						// circle, so the pixel is skipped.
						if (r0 + s *(r1 - r0) < 0d)
						{
							continue;
						}
					}

					// Example: both centres at (0,0), r0 = 0, r1 = 100, pixel (50,0). Then quadA =
					// -10000, quadB = 0, quadC = 2500 and the discriminant is 1e8, giving roots
					// -0.5 and 0.5. s2 = 0.5 is chosen, which gives index 127.
					int colorIndex = (int) (s * 255);
					// Indices outside 0..255 are clamped only when the matching Extend flag is
					// set; otherwise the pixel is skipped.
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					if (colorIndex >= nextValues)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = (nextValues - 1);
					}

					// Copies the table entry into Int32 element x of row y.
					Buffer.BlockCopy(colorTable, colorIndex*4, rows[y], x*4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row version of the radial painter. The quadratic scratch variables are declared
		/// once outside the loops, and the table uses R, G, B, A order.
		/// </summary>
		internal static void UnregisterDrive(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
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
			double domainStart = 0;
			double domainEnd = 1;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			double quadA = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) -
								   (r0 - r1)*(r0 - r1);

			int width = surface.Width;
			int height = surface.Height;
			double quadB;
			double quadC;

			double s;
			double discriminant;
			double discriminantRoot;
			double s1, s2;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			bool startContainsEnd = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1)) <
					r0 - r1)
				{
					startContainsEnd = true;
				}
			}

			// R, G, B, A order for byte rows.
			const int redIndex = 0;
			const int greenIndex = 1;
			const int blueIndex = 2;
			const int alphaIndex = 3;

			Byte[][] rows = surface.Bitmap;
			double[] t = new double[1];
			double[] colorComponents;

			var colorTable = new Byte[nextValues*4];
			var rgb = new byte[3];
			for (int i = 0; i < nextValues; i++)
			{
				t[0] = (domainEnd - domainStart)*i/256d + domainStart;
				colorComponents = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, conversionOptions);
				colorTable[4*i + alphaIndex] = (byte)opacity;
				colorTable[4*i + redIndex] = rgb[0];
				colorTable[4*i + greenIndex] = rgb[1];
				colorTable[4*i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double shadingX = x;
					double shadingY = y;
					inverseMatrix.TransformPoint(ref shadingX, ref shadingY);

					quadB = -2.0*((shadingX - x0)*(x1 - x0) + (shadingY - y0)*(y1 - y0) +
							r0*(r1 - r0));
					quadC = (shadingX - x0)*(shadingX - x0) + (shadingY - y0)*(shadingY - y0) -
						r0 * r0;

					if (quadA == 0)
					{
						s = -quadC/quadB;
					}
					else
					{
						discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0) //there are no valid values of s
						{
							continue;
						}

						discriminantRoot = Math.Sqrt(discriminant);
						if (quadA > 0d)
						{
							s1 = (-quadB - discriminantRoot) / (2d*quadA);
							s2 = (-quadB + discriminantRoot) / (2d*quadA);
						}
						else
						{
							s2 = (-quadB - discriminantRoot) / (2d*quadA);
							s1 = (-quadB + discriminantRoot) / (2d*quadA);
						}

						// Root choice mirrors the Int32 overload: the smaller root when the start
						// circle encloses the end one, the larger otherwise, each subject to the
						// Extend flags.
						if (startContainsEnd)
						{
							if (s1 >= 0d || shading.Extend[0])
							{
								s = s1;
							}
							else
							{
								s = s2;
							}
						}
						else
						{
							if (s2 <= 1d || shading.Extend[1])
							{
								s = s2;
							}
							else
							{
								s = s1;
							}
						}

						if (r0 + s *(r1 - r0) < 0d)
						{
							continue;
						}
					}

					int colorIndex = (int) (s * 255);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					if (colorIndex >= nextValues)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = (nextValues - 1);
					}

					// Writes pixel x as four consecutive bytes of row y.
					Buffer.BlockCopy(colorTable, colorIndex*4, rows[y], x*4, 4);
				}
			}
		}

		/// <summary>
		/// Paints shading of FreeForm shading type.
		/// </summary>
		internal static void FindXmlFile(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			// The reader must accept the shading before any vertex is read; if it refuses, nothing
			// is painted.
			var vertexReader = new ActionAttribute();
			if (!vertexReader.IncreaseDevice(shading))
			{
				return;
			}

			// Three distinct vertex objects are needed because a fresh triangle reads its second
			// and third vertices into the objects already in slots 1 and 2, so no two slots may
			// share one object.
			ProcessLayout[] triangle = {new ProcessLayout(), new ProcessLayout(), new ProcessLayout()};
			
			// Runs until the reader's BatchBuildFunction reports true. Each pass reads one flagged
			// vertex and paints one triangle.
			while (!vertexReader.BatchBuildFunction)
			{
				var vertex = new ProcessLayout();

				int edgeFlag = vertexReader.DeployCommand(vertex, matrix, conversionOptions);

				// Flag 0 starts a fresh triangle: this vertex plus the next two read from the
				// stream, whose flags are ignored.
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (int i = 1; i < 3; i++)
					{
						vertexReader.DeployCommand(triangle[i], matrix, conversionOptions);
					}
				}
				else
				{
					// Flag 1 keeps the last two vertices, giving (old 1, old 2, new); any other
					// nonzero flag keeps the first and last, giving (old 0, old 2, new). Both
					// shifts leave three distinct objects in the slots.
					if (edgeFlag == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				
				// Painted at once, so each vertex with a nonzero flag adds exactly one triangle.
				PaintTriangle(surface, opacity, triangle);
			}
		}

		internal static void FindXmlFile(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			// Same vertex handling as the Int32 overload; only the surface passed to PaintTriangle
			// differs.
			var vertexReader = new ActionAttribute();
			if (!vertexReader.IncreaseDevice(shading))
			{
				return;
			}

			ProcessLayout[] triangle = {new ProcessLayout(), new ProcessLayout(), new ProcessLayout()};

			while (!vertexReader.BatchBuildFunction)
			{
				var vertex = new ProcessLayout();

				int edgeFlag = vertexReader.DeployCommand(vertex, matrix, conversionOptions);

				// Flag handling matches the Int32 overload: 0 restarts, 1 keeps the last two
				// vertices, other values keep the first and last.
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (int i = 1; i < 3; i++)
					{
						vertexReader.DeployCommand(triangle[i], matrix, conversionOptions);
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

				PaintTriangle(surface, opacity, triangle);
			}
		}

		/// <summary>
		/// Paints a mesh given as rows of VerticesPerRow vertices. Each pair of adjacent rows is
		/// split into quads and each quad into two triangles, holding only two rows at a time.
		/// </summary>
		internal static void ShowToolbox(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			// A missing VerticesPerRow reads as 0 and is rejected below.
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// A quad needs at least two vertices per row, and the upper bound keeps verticesPerRow
			// * 2 from overflowing.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			var vertexReader = new ActionAttribute();

			if (!vertexReader.IncreaseDevice(shading))
			{
				return;
			}

			// Two row buffers back to back: slot 0 at indices 0..n-1 and slot 1 at n..2n-1.
			var vertices = new ProcessLayout[verticesPerRow*2];

			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ProcessLayout();
			}

			// The first row is read here; the loop reads each next row. If fewer vertices are
			// available, nothing is painted.
			if (!vertexReader.UpdateClient(vertices, 0, verticesPerRow, matrix, conversionOptions))
			{
				return;
			}

			// currentRow toggles between 0 and 1, so the row just read becomes the current row on
			// the next pass and the older buffer is overwritten.
			int currentRow = 0;
			while (true)
			{
				int currentRowStart = currentRow*verticesPerRow;
				// Example: with 3 vertices per row and currentRow 0, the current row starts at 0
				// and the next at 3; after the toggle they swap to 3 and 0.
				int nextRowStart = (1 - currentRow)*verticesPerRow;

				// The loop's only exit: painting stops once a full next row can no longer be read.
				if (!vertexReader.UpdateClient(vertices, nextRowStart, verticesPerRow, matrix, conversionOptions))
				{
					return;
				}

				// The same three-slot array is passed twice per quad, with only the third slot
				// changed between the calls.
				var triangle = new ProcessLayout[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					// For the quad between columns i - 1 and i, the first triangle is (current i,
					// next i - 1, current i - 1). The second keeps the first two and replaces the
					// third with next i, so the diagonal runs from current i to next i - 1.
					triangle[0] = vertices[currentRowStart + i];
					triangle[1] = vertices[nextRowStart + i - 1];
					triangle[2] = vertices[currentRowStart + i - 1];

					PaintTriangle(surface, opacity, triangle);

					triangle[2] = vertices[nextRowStart + i];
					PaintTriangle(surface, opacity, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		internal static void ShowToolbox(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			// Same row-pair triangulation as the Int32 overload.
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			var vertexReader = new ActionAttribute();

			if (!vertexReader.IncreaseDevice(shading))
			{
				return;
			}

			var vertices = new ProcessLayout[verticesPerRow*2];

			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ProcessLayout();
			}

			if (!vertexReader.UpdateClient(vertices, 0, verticesPerRow, matrix, conversionOptions))
			{
				return;
			}

			int currentRow = 0;
			while (true)
			{
				int currentRowStart = currentRow * verticesPerRow;
				int nextRowStart = (1 - currentRow) * verticesPerRow;

				// Failing to read a row ends the method; there is no other way out of the loop.
				if (!vertexReader.UpdateClient(vertices, nextRowStart, verticesPerRow, matrix, conversionOptions))
				{
					return;
				}

				var triangle = new ProcessLayout[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = vertices[currentRowStart + i];
					triangle[1] = vertices[nextRowStart + i - 1];
					triangle[2] = vertices[currentRowStart + i - 1];

					PaintTriangle(surface, opacity, triangle);

					triangle[2] = vertices[nextRowStart + i];
					PaintTriangle(surface, opacity, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Fills one triangle with smoothly varying color. For each surface row it crosses, three
		/// per-vertex values are interpolated down two edges and then across the row. Vertex x
		/// comes from nextValues and y from messageSet; lineCount, optionsToken and nameInstance
		/// are the interpolated values, scaled by 255 into bytes.
		/// </summary>
		private static void PaintTriangle(PdfStripRenderingSurface<Int32> surface, Int32 opacity, ProcessLayout[] triangle)
		{
			double minY = triangle[0].messageSet;
			double maxY = triangle[0].messageSet;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].messageSet)
				{
					minY = triangle[i].messageSet;
				}

				if (maxY < triangle[i].messageSet)
				{
					maxY = triangle[i].messageSet;
				}
			}

			// A triangle with no height covers no rows.
			if (minY == maxY)
			{
				return;
			}

			// Rows run from the floor of the lowest y to the ceiling of the highest;
			// GetEdgeIntersection decides which of them actually cross the triangle.
			int firstRow = (int) Math.Floor(minY);
			int lastRow = (int) Math.Ceiling(maxY);

			// Rows above the surface are clipped here, and rows below it once the surface height
			// is known.
			if (firstRow < 0)
			{
				firstRow = 0;
			}

			int width = surface.Width;
			int height = surface.Height;
			var pixel = new byte[4];
			var edgeX = new double[3];
			var edgeValue1 = new double[3];
			var edgeValue2 = new double[3];
			var edgeValue3 = new double[3];
			// Byte positions inside an Int32 pixel: the first value lands in byte 2, which is red
			// on a little-endian machine, and the third in byte 0.
			const int firstIndex = 2;
			const int secondIndex = 1;
			const int thirdIndex = 0;
			const int alphaIndex = 3;

			var rows = surface.Bitmap;

			pixel[alphaIndex] = (byte) opacity;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int y = firstRow; y <= lastRow; y++) //y coordinate of point on the scan line
			{
				int intersectionCount = 0;
				// Each edge runs from triangle[edge] to the next vertex, wrapping from 2 back to
				// 0.
				for (int edge = 0; edge < 3; edge++)
				{
					ProcessLayout start = triangle[edge];
					ProcessLayout end = triangle[(edge + 1)%3];
					// Crossings are recorded in edge order. When the scan line passes exactly
					// through the middle vertex, only one of its edges reports it.
					if (GetEdgeIntersection(y, start.nextValues, start.messageSet, end.nextValues,
												end.messageSet, ref edgeX[intersectionCount]))
					{
						// Each value is interpolated by the same fraction of the edge's height as
						// x. Example: y = 5 on an edge from y 0 to y 10 takes the midpoint of the
						// two vertex values.
						edgeValue1[intersectionCount] = start.lineCount +
													(end.lineCount - start.lineCount)*
													(y - start.messageSet)/
													(end.messageSet - start.messageSet);
						edgeValue2[intersectionCount] = start.optionsToken +
													(end.optionsToken - start.optionsToken)*
													(y - start.messageSet)/
													(end.messageSet - start.messageSet);
						edgeValue3[intersectionCount] = start.nameInstance +
													(end.nameInstance - start.nameInstance)*
													(y - start.messageSet)/
													(end.messageSet - start.messageSet);
						intersectionCount++;
					}
				}

				// Rows with fewer than two crossings are left unpainted.
				if (intersectionCount == 2)
				{
					//we found two (and no more) intersections with triangle edges
					//so we proceed to painting the pixel row between those two intersection points

					int startX;
					int endX;
					int left;
					int right;

					// Orders the two crossings left to right and widens the span outward to whole
					// pixels. Example: crossings at 2.3 and 7.6 give startX 2 and endX 8.
					if (edgeX[0] < edgeX[1])
					{
						startX = (int)Math.Floor(edgeX[0]);
						endX = (int) Math.Ceiling(edgeX[1]);

						left = 0;
						right = 1;
					}
					else
					{
						startX = (int) Math.Floor(edgeX[1]);
						endX = (int) Math.Ceiling(edgeX[0]);

						left = 1;
						right = 0;
					}

					int fromX = startX;
					int toX = endX;

					// Clipping to 0..width only changes which pixels are written; the steps below
					// still use the unclipped span.
					if (fromX < 0)
					{
						fromX = 0;
					}

					if (toX > width)
					{
						toX = width;
					}

					// Per-pixel increments across the span. Example: span 2..8 is 6 pixels wide,
					// so a value rising from 0.2 to 0.8 steps by 0.1.
					double step1 = (edgeValue1[right] - edgeValue1[left])/(endX - startX);
					double step2 = (edgeValue2[right] - edgeValue2[left])/(endX - startX);
					double step3 = (edgeValue3[right] - edgeValue3[left])/(endX - startX);

					// The starting values are advanced by the number of clipped pixels, so a span
					// cut off at x = 0 continues with the values it would have had there.
					double value1 = edgeValue1[left] + (fromX - startX) * step1;
					double value2 = edgeValue2[left] + (fromX - startX) * step2;
					double value3 = edgeValue3[left] + (fromX - startX) * step3;

					// Each value is stepped before it is written, so pixel fromX receives the
					// value one step in from the left edge.
					for (int x = fromX; x < toX; x++)
					{
						value1 += step1;
						value2 += step2;
						value3 += step3;

						// Multiplying by 255 and adding 0.5 rounds to the nearest byte. Example: 1
						// becomes 255 and 0.5 becomes 128.
						pixel[firstIndex] = (byte)(value1 * 255 + 0.5);
						pixel[secondIndex] = (byte)(value2 * 255 + 0.5);
						pixel[thirdIndex] = (byte)(value3 * 255 + 0.5);

						// x*4 addresses Int32 element x of row y.
						Buffer.BlockCopy(pixel, 0, rows[y], x*4, 4);
					}
				}
			}
		}

		private static void PaintTriangle(PdfStripRenderingSurface<Byte> surface, Int32 opacity, ProcessLayout[] triangle)
		{
			double minY = triangle[0].messageSet;
			double maxY = triangle[0].messageSet;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].messageSet)
				{
					minY = triangle[i].messageSet;
				}

				if (maxY < triangle[i].messageSet)
				{
					maxY = triangle[i].messageSet;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int firstRow = (int) Math.Floor(minY);
			int lastRow = (int) Math.Ceiling(maxY);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			int width = surface.Width;
			int height = surface.Height;
			Byte[] pixel = new Byte[4];
			double[] edgeX = new double[3];
			double[] edgeValue1 = new double[3];
			double[] edgeValue2 = new double[3];
			double[] edgeValue3 = new double[3];
			// R, G, B, A order for byte rows, so the first value is red.
			const int firstIndex = 0;
			const int secondIndex = 1;
			const int thirdIndex = 2;
			const int alphaIndex = 3;

			Byte[][] rows = surface.Bitmap;

			pixel[alphaIndex] = (byte)opacity;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int y = firstRow; y <= lastRow; y++) //y coordinate of point on the scan line
			{
				int intersectionCount = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ProcessLayout start = triangle[edge];
					ProcessLayout end = triangle[(edge + 1)%3];
					// Same crossing and interpolation logic as the Int32 overload.
					if (GetEdgeIntersection(y, start.nextValues, start.messageSet, end.nextValues,
												end.messageSet, ref edgeX[intersectionCount]))
					{
						edgeValue1[intersectionCount] = start.lineCount +
													(end.lineCount - start.lineCount)*
													(y - start.messageSet)/
													(end.messageSet - start.messageSet);
						edgeValue2[intersectionCount] = start.optionsToken +
													(end.optionsToken - start.optionsToken)*
													(y - start.messageSet)/
													(end.messageSet - start.messageSet);
						edgeValue3[intersectionCount] = start.nameInstance +
													(end.nameInstance - start.nameInstance)*
													(y - start.messageSet)/
													(end.messageSet - start.messageSet);
						intersectionCount++;
					}
				}

				if (intersectionCount == 2)
				{
					//we found two (and no more) intersections with triangle edges
					//so we proceed to painting the pixel row between those two intersection points

					int startX;
					int endX;
					int left;
					int right;

					if (edgeX[0] < edgeX[1])
					{
						startX = (int) Math.Floor(edgeX[0]);
						endX = (int) Math.Ceiling(edgeX[1]);

						left = 0;
						right = 1;
					}
					else
					{
						startX = (int) Math.Floor(edgeX[1]);
						endX = (int) Math.Ceiling(edgeX[0]);

						left = 1;
						right = 0;
					}

					int fromX = startX;
					int toX = endX;

					if (fromX < 0)
					{
						fromX = 0;
					}

					if (toX > width)
					{
						toX = width;
					}

					double step1 = (edgeValue1[right] - edgeValue1[left])/(endX - startX);
					double step2 = (edgeValue2[right] - edgeValue2[left])/(endX - startX);
					double step3 = (edgeValue3[right] - edgeValue3[left])/(endX - startX);

					double value1 = edgeValue1[left] + (fromX - startX) * step1;
					double value2 = edgeValue2[left] + (fromX - startX) * step2;
					double value3 = edgeValue3[left] + (fromX - startX) * step3;

					for (int x = fromX; x < toX; x++)
					{
						value1 += step1;
						value2 += step2;
						value3 += step3;

						pixel[firstIndex] = (byte)(value1 * 255 + 0.5);
						pixel[secondIndex] = (byte)(value2 * 255 + 0.5);
						pixel[thirdIndex] = (byte)(value3 * 255 + 0.5);

						// Writes four bytes at pixel x of row y.
						Buffer.BlockCopy(pixel, 0, rows[y], x*4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Performs surface shading.
		/// </summary>
		internal static void EnableDrive(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			// Same mapping and Domain test as the strip overloads. Here the surface is tested for
			// its concrete kind, and its bitmap is one array indexed y * width + x.
			PdfMatrix shadingMatrix = GetShadingMatrix(shading, matrix);
			if (shadingMatrix == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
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
			var point = new double[2];
			double[] colorComponents;

			var rgb = new byte[4];
			rgb[3] = (byte)opacity;

			// Int32 surfaces get packed alpha-red-green-blue values, and the method returns after
			// this branch.
			var integerSurface = surface as PdfIntRenderingSurface;
			if (integerSurface != null)
			{
				Int32[] bitmap = integerSurface.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double shadingX = x;
						double shadingY = y;
						shadingMatrix.TransformPoint(ref shadingX, ref shadingY);

						if (shadingX < xMin || shadingX > xMax || shadingY < yMin ||
							shadingY > yMax)
						{
							continue;
						}

						point[0] = shadingX;
						point[1] = shadingY;
						colorComponents = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, conversionOptions);
						// Row-major index: pixel (x, y) is element y * width + x. Example: width
						// 100 and pixel (5, 2) give element 205.
						bitmap[y * width + x] = (opacity << 24) +
																			(rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}

				return;
			}

			// Byte surfaces receive R, G, B, A bytes; a surface of any other kind is left
			// unpainted.
			var byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				var bitmap = byteSurface.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double shadingX = x;
						double shadingY = y;
						shadingMatrix.TransformPoint(ref shadingX, ref shadingY);

						if (shadingX < xMin || shadingX > xMax || shadingY < yMin ||
							shadingY > yMax)
						{
							continue;
						}

						point[0] = shadingX;
						point[1] = shadingY;
						colorComponents = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, conversionOptions);

						// The byte offset is four times the pixel index. Example: width 100 and
						// pixel (5, 2) start at byte 820.
						Buffer.BlockCopy(rgb, 0, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial painter for whole surfaces. The byte layout of the table entries is chosen from
		/// the surface kind, and nothing is painted when the surface is neither kind.
		/// </summary>
		internal static void NavigateTextFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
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
			double domainStart = 0;
			double domainEnd = 1;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx*dx + dy*dy;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			// Stays null for an unrecognized surface, which skips all painting below.
			Array pixels = null;

			Int32 redIndex = 0;
			Int32 greenIndex = 0;
			Int32 blueIndex = 0;
			Int32 alphaIndex = 0;

			var integerSurface = surface as PdfIntRenderingSurface;
			// Int32 surfaces: blue lowest and alpha highest, as in the strip overloads.
			if (integerSurface != null)
			{
				pixels = integerSurface.Bitmap;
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
					pixels = byteSurface.Bitmap;
				}
			}

			if (pixels != null)
			{
				double[] t = new double[1];
				double[] colorComponents;

				var colorTable = new byte[nextValues*4];
				var rgb = new byte[3];
				for (int i = 0; i < nextValues; i++)
				{
					t[0] = (domainEnd - domainStart)*i/256d + domainStart;
					colorComponents = shading.CalculateColor(t);
					shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, conversionOptions);
					colorTable[4*i + alphaIndex] = (byte)opacity;
					colorTable[4*i + redIndex] = rgb[0];
					colorTable[4*i + greenIndex] = rgb[1];
					colorTable[4*i + blueIndex] = rgb[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double shadingX = x;
						double shadingY = y;
						inverseMatrix.TransformPoint(ref shadingX, ref shadingY);

                        // Same projection and Extend handling as the strip axial painters.
                        int colorIndex = (int)(((shadingX - x0) * dx + (shadingY - y0) * dy) / lengthSquared * 255d);
                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            colorIndex = 0;
                        }
                        else if (colorIndex >= nextValues)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            colorIndex = (nextValues - 1);
                        }

						// Buffer.BlockCopy accepts the untyped Array and counts offsets in bytes,
						// so one call serves both Int32 and byte bitmaps.
						Buffer.BlockCopy(colorTable, colorIndex * 4, pixels, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial painter for whole surfaces. It combines the root selection of the strip overloads
		/// with the surface-kind dispatch of the axial painter.
		/// </summary>
		internal static void UnregisterDrive(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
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
			double domainStart = 0;
			double domainEnd = 1;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			// The s^2 coefficient, fixed for the whole call.
			double quadA = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) -
								   (r0 - r1)*(r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			bool startContainsEnd = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) <
					r0 - r1)
				{
					startContainsEnd = true;
				}
			}

			// Stays null unless the surface is one of the two known kinds.
			Array pixels = null;

			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			var integerSurface = surface as PdfIntRenderingSurface;
			if (integerSurface != null)
			{
				pixels = integerSurface.Bitmap;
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
					pixels = byteSurface.Bitmap;
				}
			}

			if (pixels != null)
			{
				double[] t = new double[1];
				double[] colorComponents;

				var colorTable = new byte[nextValues*4];
				var rgb = new byte[3];
				for (int i = 0; i < nextValues; i++)
				{
					t[0] = (domainEnd - domainStart)*i/256d + domainStart;
					colorComponents = shading.CalculateColor(t);
					shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0, conversionOptions);
					colorTable[4*i + alphaIndex] = (byte)opacity;
					colorTable[4*i + redIndex] = rgb[0];
					colorTable[4*i + greenIndex] = rgb[1];
					colorTable[4*i + blueIndex] = rgb[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double shadingX = x;
						double shadingY = y;
						inverseMatrix.TransformPoint(ref shadingX, ref shadingY);

						double quadB = -2.0*((shadingX - x0)*(x1 - x0) + (shadingY - y0)*(y1 - y0) +
							r0*(r1 - r0));
						double quadC = (shadingX - x0)*(shadingX - x0) + (shadingY - y0)*(shadingY - y0) -
							r0 * r0;
						double s;

						// Linear case: a single root, with no further checks.
						if (quadA == 0)
						{
							s = -quadC/quadB;
						}
						else
						{
							double discriminant = quadB * quadB - 4 * quadA * quadC;
							if (discriminant < 0) //there are no valid values of s
							{
								continue;
							}

							double discriminantRoot = Math.Sqrt(discriminant);
							double s1, s2;
							if (quadA > 0d)
							{
								s1 = (-quadB - discriminantRoot) / (2d*quadA);
								s2 = (-quadB + discriminantRoot) / (2d*quadA);
							}
							else
							{
								s2 = (-quadB - discriminantRoot) / (2d*quadA);
								s1 = (-quadB + discriminantRoot) / (2d*quadA);
							}

							// Root choice as in the strip overloads, preferring the smaller root
							// only when the start circle encloses the end one.
							if (startContainsEnd)
							{
								if (s1 >= 0d || shading.Extend[0])
								{
									s = s1;
								}
								else
								{
									s = s2;
								}
							}
							else
							{
								if (s2 <= 1d || shading.Extend[1])
								{
									s = s2;
								}
								else
								{
									s = s1;
								}
							}

							if (r0 + s *(r1 - r0) < 0d)
							{
								continue;
							}
						}

						int colorIndex = (int) (s*255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							colorIndex = 0;
						}
						if (colorIndex >= nextValues)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							colorIndex = (nextValues - 1);
						}

						// Byte-addressed copy into element y * width + x of either bitmap kind.
						Buffer.BlockCopy(colorTable, colorIndex * 4, pixels, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Paints shading of FreeForm shading type.
		/// </summary>
		internal static void FindXmlFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			// Same vertex stream handling as the strip overloads.
			var vertexReader = new ActionAttribute();
			if (!vertexReader.IncreaseDevice(shading))
			{
				return;
			}

			ProcessLayout[] triangle = { new ProcessLayout(), new ProcessLayout(), new ProcessLayout() };

			while (!vertexReader.BatchBuildFunction)
			{
				ProcessLayout vertex = new ProcessLayout();

				int edgeFlag = vertexReader.DeployCommand(vertex, matrix, conversionOptions);

				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (int i = 1; i < 3; i++)
					{
						vertexReader.DeployCommand(triangle[i], matrix, conversionOptions);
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

				// The same array is reused for every triangle; PaintTriangle reads it at once and
				// stores none of it.
				PaintTriangle(surface, opacity, triangle);
			}
		}

		internal static void ShowToolbox(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, Int32 opacity, int conversionOptions)
		{
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// Same bounds as the strip overloads: at least two vertices per row, and room to
			// double the count.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}

			var vertexReader = new ActionAttribute();

			if (!vertexReader.IncreaseDevice(shading))
			{
				return;
			}

			var vertices = new ProcessLayout[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ProcessLayout();
			}

			if (!vertexReader.UpdateClient(vertices, 0, verticesPerRow, matrix, conversionOptions))
			{
				return;
			}

			int currentRow = 0;
			while (true)
			{
				int currentRowStart = currentRow * verticesPerRow;
				int nextRowStart = (1 - currentRow) * verticesPerRow;

				if (!vertexReader.UpdateClient(vertices, nextRowStart, verticesPerRow, matrix, conversionOptions))
				{
					return;
				}

				ProcessLayout[] triangle = new ProcessLayout[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					// Same two triangles per quad as the strip overloads.
					triangle[0] = vertices[currentRowStart + i];
					triangle[1] = vertices[nextRowStart + i - 1];
					triangle[2] = vertices[currentRowStart + i - 1];

					PaintTriangle(surface, opacity, triangle);

					triangle[2] = vertices[nextRowStart + i];
					PaintTriangle(surface, opacity, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Triangle fill for whole surfaces. Writes go to element y * width + x of the bitmap, with
		/// the byte layout picked from the surface kind.
		/// </summary>
		private static void PaintTriangle(PdfRenderingSurface surface, Int32 opacity, ProcessLayout[] triangle)
		{
			double minY = triangle[0].messageSet;
			double maxY = triangle[0].messageSet;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].messageSet)
				{
					minY = triangle[i].messageSet;
				}

				if (maxY < triangle[i].messageSet)
				{
					maxY = triangle[i].messageSet;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int firstRow = (int) Math.Floor(minY);
			int lastRow = (int) Math.Ceiling(maxY);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			int width = surface.Width;
			int height = surface.Height;
			Byte[] pixel = new Byte[4];
			double[] edgeX = new double[3];
			double[] edgeValue1 = new double[3];
			double[] edgeValue2 = new double[3];
			double[] edgeValue3 = new double[3];

			// Stays null for a surface of any other kind.
			Array pixels = null;
			int firstIndex = 0;
			int secondIndex = 0;
			int thirdIndex = 0;
			int alphaIndex = 0;

			var integerSurface = surface as PdfIntRenderingSurface;
			if (integerSurface != null)
			{
				// Int32 bitmaps: the first value goes into byte 2 and alpha into byte 3.
				pixels = integerSurface.Bitmap;
				alphaIndex = 3;
				firstIndex = 2;
				secondIndex = 1;
				thirdIndex = 0;
			}
			else
			{
				var byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					firstIndex = 0;
					secondIndex = 1;
					thirdIndex = 2;
					alphaIndex = 3;
					pixels = byteSurface.Bitmap;
				}
			}

			// Alpha is fixed for the whole triangle; only the three color bytes change per pixel.
			pixel[alphaIndex] = (byte)opacity;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int y = firstRow; y <= lastRow; y++) //y coordinate of point on the scan line
			{
				int intersectionCount = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ProcessLayout start = triangle[edge];
					ProcessLayout end = triangle[(edge + 1) % 3];
					// Crossings and edge values are found exactly as in the strip overloads.
					if (GetEdgeIntersection(y, start.nextValues, start.messageSet, end.nextValues,
												end.messageSet, ref edgeX[intersectionCount]))
					{
						edgeValue1[intersectionCount] = start.lineCount +
													(end.lineCount - start.lineCount) *
													(y - start.messageSet) /
													(end.messageSet - start.messageSet);
						edgeValue2[intersectionCount] = start.optionsToken +
													(end.optionsToken - start.optionsToken) *
													(y - start.messageSet) /
													(end.messageSet - start.messageSet);
						edgeValue3[intersectionCount] = start.nameInstance +
													(end.nameInstance - start.nameInstance) *
													(y - start.messageSet) /
													(end.messageSet - start.messageSet);
						intersectionCount++;
					}
				}

				if (intersectionCount == 2)
				{
					//we found two (and no more) intersections with triangle edges
					//so we proceed to painting the pixel row between those two intersection points

					int startX;
					int endX;
					int left;
					int right;

					if (edgeX[0] < edgeX[1])
					{
						startX = (int)Math.Floor(edgeX[0]);
						endX = (int)Math.Ceiling(edgeX[1]);

						left = 0;
						right = 1;
					}
					else
					{
						startX = (int)Math.Floor(edgeX[1]);
						endX = (int)Math.Ceiling(edgeX[0]);

						left = 1;
						right = 0;
					}

					int fromX = startX;
					int toX = endX;

					if (fromX < 0)
					{
						fromX = 0;
					}

					if (toX > width)
					{
						toX = width;
					}

					double step1 = (edgeValue1[right] - edgeValue1[left]) / (endX - startX);
					double step2 = (edgeValue2[right] - edgeValue2[left]) / (endX - startX);
					double step3 = (edgeValue3[right] - edgeValue3[left]) / (endX - startX);

					double value1 = edgeValue1[left] + (fromX - startX) * step1;
					double value2 = edgeValue2[left] + (fromX - startX) * step2;
					double value3 = edgeValue3[left] + (fromX - startX) * step3;

					for (int x = fromX; x < toX; x++)
					{
						value1 += step1;
						value2 += step2;
						value3 += step3;

						pixel[firstIndex] = (byte)(value1 * 255 + 0.5);
						pixel[secondIndex] = (byte)(value2 * 255 + 0.5);
						pixel[thirdIndex] = (byte)(value3 * 255 + 0.5);

						// The byte offset (y * width + x) * 4 works for both bitmap kinds because
						// Buffer.BlockCopy counts in bytes.
						Buffer.BlockCopy(pixel, 0, pixels, (y * width + x) * 4, 4);
					}
				}
			}
		}
	}
}
