/*
 * Rasterizes PDF-style shadings pixel by pixel onto three kinds of target: strip surfaces with int
 * rows, strip surfaces with byte rows, and flat PdfRenderingSurface bitmaps whose int or byte form
 * is chosen at run time. Function-based, axial and radial shadings map each device pixel back
 * through an inverted matrix. They then either evaluate the shading at that point or read a
 * 256-entry color table built once from CalculateColor and ColorSpace.ConvertToRgb. Triangle and
 * lattice shadings read vertices through a DirectoryManager into small arrays of ContextResolver
 * objects. Each triangle goes to FillTriangle, a scanline filler that uses InterpolateAtLine for
 * edge crossings. Table and triangle paths lay out int targets as blue, green, red, alpha bytes
 * and byte targets as red, green, blue, alpha.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	using PdfMatrix = Pdf.Graphics.PdfMatrix;

	/// <summary>
	/// Stateless holder of static rendering routines; every method allocates its own buffers, so
	/// calls share no state and can be made in any order.
	/// </summary>
	internal class GraphicShadingRenderPaneTable
	{
		/// <summary>
		/// Number of entries in the color tables built by the axial and radial renderers, and the
		/// bound that table indices are clamped against.
		/// </summary>
		internal const int SamplingSteps = 256;

		#region Shading rendering

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's coordinate space,
		/// where the Domain rectangle is tested. It combines the inverse of scaledSurfaceMatrix
		/// with the inverse of the shading's optional Matrix entry. Both inputs are copied before
		/// Invert, so the caller's matrix is not changed. Every path shown returns a new matrix.
		/// </summary>
		private static PdfMatrix ValidateAndGetWorkingMatrix(GraphicShading shadingUnit, PdfMatrix scaledSurfaceMatrix)
		{
			PdfMatrix matrix = new PdfMatrix();
			// Matrix is optional. When it is absent or not an array, the default-constructed
			// matrix is used; when present, its first six numbers are read in order.
			PdfCosArray matrixArray = shadingUnit.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				matrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
									   matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3),
									   matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			// A copy is inverted so the caller's scaledSurfaceMatrix, which later renderers reuse,
			// keeps its value.
			PdfMatrix surfaceMatrix = new PdfMatrix(scaledSurfaceMatrix);
			surfaceMatrix.Invert();

			PdfMatrix workingMatrix = new PdfMatrix(matrix);
			workingMatrix.Invert();

			// The order matters: the inverted surface matrix and the inverted shading matrix are
			// combined through Multiply with its second argument set to true, and swapping the
			// operands would map pixels into a different space.
			surfaceMatrix.Multiply(workingMatrix, true);
			return surfaceMatrix;
		}

		private static bool InterpolateAtLine(int line, double value1, double line1, double value2, double line2, ref double result)
		{
			// A horizontal edge would divide by zero below, and it never gives a single crossing
			// point, so it is reported as no crossing.
			if (line1 == line2)
				return false;

			// The span test accepts either vertex order, so callers can pass triangle edges in
			// whatever winding the vertices arrive in.
			if (line1 < line2)
			{
				if ((line < line1) || (line > line2))
					return false;
			}
			else
			{
				if ((line < line2) || (line > line1))
					return false;
			}

			// Linear interpolation by the fraction of the way from line1 to line2; the fraction
			// lies in 0..1 because of the span test above.
			result = value1 + (value2 - value1) * (line - line1) / (line2 - line1);
			return true;
		}

		/// <summary>
		/// Function-based shading on an int strip surface. Every pixel is mapped into shading
		/// space, and pixels outside the Domain rectangle are left untouched. The rest are
		/// evaluated through CalculateColor with the two coordinates, converted to RGB, and written
		/// as one packed int per pixel. It costs one function evaluation per covered pixel, with no
		/// table.
		/// </summary>
		internal static void RenderGraphicShadingMaybeClipped(GraphicShading shadingUnit, PdfStripRenderingSurface<int> surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			PdfMatrix workingMatrix = ValidateAndGetWorkingMatrix(shadingUnit, scaledSurfaceMatrix);
			if (workingMatrix == null)
				return;
			
			// Domain holds xmin, xmax, ymin, ymax. When it is absent the 0 1 0 1 unit square is
			// used, and an array with fewer than four entries draws nothing.
			PdfCosArray domainArray = shadingUnit.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domainArray.Length < 4)
				return;

			double x1 = domainArray.GetElementAsNumber(0);
			double x2 = domainArray.GetElementAsNumber(1);
			double y1 = domainArray.GetElementAsNumber(2);
			double y2 = domainArray.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] xy = new double[2];
			byte[] color = new byte[4];
			// The alpha byte is set once; the loop below packs the alpha argument into each int
			// directly.
			color[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int yi = 0; yi < height; yi++)
			{
				for (int xi = 0; xi < width; xi++)
				{
					double x = xi, y = yi;
					// Pixel corners, not centers, are transformed: xi and yi are used as they are,
					// with no half-pixel offset.
					workingMatrix.TransformPoint(ref x, ref y);
					// The Domain test includes its bounds, so a point exactly on an edge of the
					// rectangle is still shaded.
					if ((x < x1) || (x > x2) || (y < y1) || (y > y2))
						continue;

					xy[0] = x; xy[1] = y;
					
					// The same xy buffer is refilled for every pixel, so CalculateColor receives
					// the current point only.
					double[] values = shadingUnit.CalculateColor(xy);
					shadingUnit.ColorSpace.ConvertToRgb(values, 0, color, 0, backgroundColor);
					// Packs the pixel as alpha, red, green, blue from high byte to low. With alpha
					// 255 the shift sets the sign bit, which gives a negative int with the
					// intended bit pattern.
					bitmap[yi][xi] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + (color[2]);
				}
			}
		}

		/// <summary>
		/// Same as the int strip variant, except that each pixel is stored as four bytes in a byte
		/// row.
		/// </summary>
		internal static void RenderGraphicShadingMaybeClipped(GraphicShading shadingUnit, PdfStripRenderingSurface<byte> surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			PdfMatrix workingMatrix = ValidateAndGetWorkingMatrix(shadingUnit, scaledSurfaceMatrix);
			if (workingMatrix == null)
				return;

			PdfCosArray domainArray = shadingUnit.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domainArray.Length < 4)
				return;

			double x1 = domainArray.GetElementAsNumber(0);
			double x2 = domainArray.GetElementAsNumber(1);
			double y1 = domainArray.GetElementAsNumber(2);
			double y2 = domainArray.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] xy = new double[2];
			byte[] color = new byte[4];
			color[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int yi = 0; yi < height; yi++)
			{
				for (int xi = 0; xi < width; xi++)
				{
					double x = xi, y = yi;
					workingMatrix.TransformPoint(ref x, ref y);
					if ((x < x1) || (x > x2) || (y < y1) || (y > y2))
						continue;

					xy[0] = x; xy[1] = y;
					
					double[] values = shadingUnit.CalculateColor(xy);
					shadingUnit.ColorSpace.ConvertToRgb(values, 0, color, 0, backgroundColor);
					// Copies the bytes ConvertToRgb wrote at the start of color, plus the alpha
					// kept in color[3], to byte offset xi * 4 of the row.
					System.Buffer.BlockCopy(color, 0, bitmap[yi], xi * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading on an int strip surface. Each pixel is projected onto the line from (x0,
		/// y0) to (x1, y1) to get a parameter s, and s selects one of 256 precomputed colors.
		/// Extend decides whether pixels before the start or past the end are painted with the end
		/// colors or skipped.
		/// </summary>
		internal static void RenderAxialShadingMaybeClipped(GraphicShading shadingUnit, PdfStripRenderingSurface<int> surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			// Coords must hold at least x0, y0, x1, y1; otherwise nothing is drawn.
			PdfCosArray coordinatesArray = shadingUnit.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((coordinatesArray == null) || (coordinatesArray.Length < 4))
				return;

			double x0 = coordinatesArray.GetElementAsNumber(0);
			double y0 = coordinatesArray.GetElementAsNumber(1);
			double x1 = coordinatesArray.GetElementAsNumber(2);
			double y1 = coordinatesArray.GetElementAsNumber(3);
			
			// default domain values
			double d0 = 0.0;
			double d1 = 1.0;

			// Domain gives the parameter range fed to CalculateColor; only its first two numbers
			// are used, and 0..1 is kept when it has fewer than two.
			PdfCosArray domainArray = shadingUnit.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					d0 = domainArray.GetElementAsNumber(0);
					d1 = domainArray.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			// Squared length of the axis, the denominator of the projection below. It is zero when
			// the two points coincide.
			double divide = (x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0);
			// Unlike the function-based path, only scaledSurfaceMatrix is inverted here, so pixels
			// land in the space that matrix maps from, where Coords are compared.
			PdfMatrix workingMatrix = new PdfMatrix(scaledSurfaceMatrix);
			workingMatrix.Invert();

			int[][] bitmap = surface.Bitmap;
			double[] values = new double[1];
			// One 4-byte entry per sample, so the per-pixel work is a projection and a 4-byte copy
			// instead of a function call.
			byte[] colorTable = new byte[256 * 4];
			byte[] color = new byte[3];
			for (int i = 0; i < SamplingSteps; i++)
			{
				// Entry i samples the parameter at d0 + (d1 - d0) * i / 256. With the default 0..1
				// range, entry 0 is 0 and entry 255 is 0.99609375, so the exact end value d1
				// itself is never sampled.
				values[0] = (d1 - d0) * i / 256.0 + d0;
				double[] values2 = shadingUnit.CalculateColor(values);
				shadingUnit.ColorSpace.ConvertToRgb(values2, 0, color, 0, backgroundColor);
				// Stored as blue, green, red, alpha bytes, so the 4-byte copy into an int row
				// reads as 0xAARRGGBB on a little-endian platform.
				colorTable[i * 4 + 3] = (byte)alpha;
				colorTable[i * 4 + 2] = color[0];
				colorTable[i * 4 + 1] = color[1];
				colorTable[i * 4 + 0] = color[2];
			}

			for (int yi = 0; yi < height; yi++)
			{
				for (int xi = 0; xi < width; xi++)
				{
					double x = xi, y = yi;
					workingMatrix.TransformPoint(ref x, ref y);

					// Scalar projection of the pixel onto the axis, divided by its squared length:
					// 0 at (x0, y0) and 1 at (x1, y1). Example: with the axis from (0,0) to
					// (100,0), a pixel mapped to x 50 gives s 0.5 and index (int)127.5 = 127.
					double s = ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0)) / divide;

					// The cast truncates toward zero, so s slightly below 0 (above -1/255) still
					// lands on entry 0. Likewise an s a little above 1, below 256/255, still gives
					// an index at most 255.
					int d = (int)(s * 255.0);
					// Before the start of the axis, the pixel is skipped unless Extend[0] is set,
					// in which case it takes the first color.
					if (d < 0)
					{
						if (!shadingUnit.Extend[0])
							continue;
						d = 0;
					}
					else if (d >= SamplingSteps)
					{
						if (!shadingUnit.Extend[1])
							continue;
						d = 255;
					}
					
					// Buffer.BlockCopy counts in bytes for both arrays, so xi * 4 addresses the
					// xi-th int in the row.
					System.Buffer.BlockCopy(colorTable, (d * 4), bitmap[yi], xi * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte strip counterpart of the axial renderer; the logic is the same, with the table
		/// stored in red, green, blue, alpha order.
		/// </summary>
		internal static void RenderAxialShadingMaybeClipped(GraphicShading shadingUnit, PdfStripRenderingSurface<byte> surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			PdfCosArray coordinatesArray = shadingUnit.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((coordinatesArray == null) || (coordinatesArray.Length < 4))
				return;

			double x0 = coordinatesArray.GetElementAsNumber(0);
			double y0 = coordinatesArray.GetElementAsNumber(1);
			double x1 = coordinatesArray.GetElementAsNumber(2);
			double y1 = coordinatesArray.GetElementAsNumber(3);

			// default domain values
			double d0 = 0.0;
			double d1 = 1.0;

			PdfCosArray domainArray = shadingUnit.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					d0 = domainArray.GetElementAsNumber(0);
					d1 = domainArray.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double divide = (x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0);
			PdfMatrix workingMatrix = new PdfMatrix(scaledSurfaceMatrix);
			workingMatrix.Invert();

			byte[][] bitmap = surface.Bitmap;
			double[] values = new double[1];
			byte[] colorTable = new byte[256 * 4];
			byte[] color = new byte[3];
			for (int i = 0; i < SamplingSteps; i++)
			{
				values[0] = (d1 - d0) * i / 256.0 + d0;
				double[] values2 = shadingUnit.CalculateColor(values);
				shadingUnit.ColorSpace.ConvertToRgb(values2, 0, color, 0, backgroundColor);
				colorTable[i * 4 + 3] = (byte)alpha;
				// Byte rows take the converted color in its own order, red first.
				colorTable[i * 4 + 0] = color[0];
				colorTable[i * 4 + 1] = color[1];
				colorTable[i * 4 + 2] = color[2];
			}

			for (int yi = 0; yi < height; yi++)
			{
				for (int xi = 0; xi < width; xi++)
				{
					double x = xi, y = yi;
					workingMatrix.TransformPoint(ref x, ref y);

					double s = ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0)) / divide;

					int d = (int)(s * 255.0);
					if (d < 0)
					{
						if (!shadingUnit.Extend[0])
							continue;
						d = 0;
					}
					else if (d >= SamplingSteps)
					{
						if (!shadingUnit.Extend[1])
							continue;
						d = 255;
					}

					System.Buffer.BlockCopy(colorTable, (d * 4), bitmap[yi], xi * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading on an int strip surface. Each pixel solves a quadratic for the parameter
		/// s of the circle through it, whose center runs from (x0, y0) to (x1, y1) and whose radius
		/// runs from lowerRadius to higherRadius. One root is chosen by the Extend flags and the
		/// circle layout, and s then indexes the same kind of 256-entry table as the axial path.
		/// </summary>
		internal static void RenderRadialShadingMaybeClipped(GraphicShading shadingUnit, PdfStripRenderingSurface<int> surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			PdfCosArray coordinatesArray = shadingUnit.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords must hold x0, y0, r0, x1, y1, r1; fewer than six entries draws nothing.
			if ((coordinatesArray == null) || (coordinatesArray.Length < 6))
				return;

			double x0 = coordinatesArray.GetElementAsNumber(0);
			double y0 = coordinatesArray.GetElementAsNumber(1);
			double lowerRadius = coordinatesArray.GetElementAsNumber(2);
			double x1 = coordinatesArray.GetElementAsNumber(3);
			double y1 = coordinatesArray.GetElementAsNumber(4);
			double higherRadius = coordinatesArray.GetElementAsNumber(5);

			// default domain values
			double d0 = 0.0;
			double d1 = 1.0;

			PdfCosArray domainArray = shadingUnit.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					d0 = domainArray.GetElementAsNumber(0);
					d1 = domainArray.GetElementAsNumber(1);
				}
			}

			// Quadratic coefficient a = |c1 - c0|^2 - (r1 - r0)^2, constant for every pixel. It is
			// zero when the distance between the centers equals the difference of the radii.
			double divide = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (lowerRadius - higherRadius) * (lowerRadius - higherRadius);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix workingMatrix = new PdfMatrix(scaledSurfaceMatrix);
			workingMatrix.Invert();

			// Set when the end circle lies wholly inside the start circle (radius decreasing,
			// centers closer than the radius difference). In that case the smaller root is
			// preferred below, instead of the larger one.
			bool useSmaller = false;
			if (lowerRadius > higherRadius)
			{
				// The center distance is truncated to an int before the comparison; for example, a
				// distance of 2.9 is compared as 2.
				int distanceFC = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (distanceFC < lowerRadius - higherRadius)
				{
					useSmaller = true;
				}
			}

			int[][] bitmap = surface.Bitmap;
			double[] values = new double[1];
			byte[] colorTable = new byte[256 * 4];
			byte[] color = new byte[3];
			for (int i = 0; i < SamplingSteps; i++)
			{
				values[0] = (d1 - d0) * i / 256.0 + d0;
				double[] values2 = shadingUnit.CalculateColor(values);
				shadingUnit.ColorSpace.ConvertToRgb(values2, 0, color, 0, backgroundColor);
				colorTable[i * 4 + 3] = (byte)alpha;
				colorTable[i * 4 + 2] = color[0];
				colorTable[i * 4 + 1] = color[1];
				colorTable[i * 4 + 0] = color[2];
			}

			for (int yi = 0; yi < height; yi++)
			{
				for (int xi = 0; xi < width; xi++)
				{
					double x = xi, y = yi;
					workingMatrix.TransformPoint(ref x, ref y);
					
					// From |p - c(s)|^2 = r(s)^2 with c(s) = c0 + s(c1 - c0) and r(s) = r0 + s(r1
					// - r0), the terms collect into a s^2 + b s + c = 0. This line gives b, and
					// the next gives c.
					double b = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + lowerRadius * (higherRadius - lowerRadius));
					double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - lowerRadius * lowerRadius;
					double s;
					// With a zero leading coefficient the equation is linear and has the single
					// root -c / b. This path does not apply the negative-radius check used below.
					if (divide == 0.0)
					{
						s = -c / b;
					}
					else
					{
						// A negative discriminant means no circle of the family passes through
						// this pixel, so it is left untouched.
						double det = b * b - 4.0 * divide * c;
						if (det < 0)
							continue;
						det = Math.Sqrt(det);
						double s0, s1;
						// Dividing by a negative a reverses the order of the roots, so the
						// formulas are swapped to keep s1 as the larger root in both cases.
						if (divide > 0)
						{
							s0 = (-b - det) / (2 * divide);
							s1 = (-b + det) / (2 * divide);
						}
						else
						{
							s1 = (-b - det) / (2 * divide);
							s0 = (-b + det) / (2 * divide);
						}
						// Normally the larger root s1 wins while it is at most 1 or Extend[1]
						// allows going past the end; otherwise s0 is used. For an end circle
						// inside the start circle the smaller root is tried first in the same way.
						// Example: centers at (0,0), radii 0 and 10, pixel at distance 5: a =
						// -100, b = 0, c = 25, the roots are 0.5 and -0.5, and s is 0.5.
						if (useSmaller)
						{
							if ((s0 >= 0) || shadingUnit.Extend[0])
							{
								s = s0;
							}
							else
							{
								s = s1;
							}
						}
						else
						{
							if ((s1 <= 1) || shadingUnit.Extend[1])
							{
								s = s1;
							}
							else
							{
								s = s0;
							}
						}

						// Rejects roots whose interpolated radius is negative, since such a circle
						// does not exist.
						if (lowerRadius + s * (higherRadius - lowerRadius) < 0)
							continue;
					}

					// Same mapping as the axial path: s is scaled by 255 and truncated, with each
					// end clamped only when its Extend flag is set.
					int d = (int)(s * 255.0);
					if (d < 0)
					{
						if (!shadingUnit.Extend[0])
							continue;

						d = 0;
					}

					// A separate if rather than else-if gives the same result, because an index
					// raised to 0 can never reach SamplingSteps.
					if (d >= SamplingSteps)
					{
						if (!shadingUnit.Extend[1])
							continue;

						d = 255;
					}
					
					System.Buffer.BlockCopy(colorTable, (d * 4), bitmap[yi], xi * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte strip counterpart of the radial renderer, with the table stored in red, green,
		/// blue, alpha order.
		/// </summary>
		internal static void RenderRadialShadingMaybeClipped(GraphicShading shadingUnit, PdfStripRenderingSurface<byte> surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			PdfCosArray coordinatesArray = shadingUnit.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((coordinatesArray == null) || (coordinatesArray.Length < 6))
				return;

			double x0 = coordinatesArray.GetElementAsNumber(0);
			double y0 = coordinatesArray.GetElementAsNumber(1);
			double lowerRadius = coordinatesArray.GetElementAsNumber(2);
			double x1 = coordinatesArray.GetElementAsNumber(3);
			double y1 = coordinatesArray.GetElementAsNumber(4);
			double higherRadius = coordinatesArray.GetElementAsNumber(5);

			// default domain values
			double d0 = 0.0;
			double d1 = 1.0;

			PdfCosArray domainArray = shadingUnit.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					d0 = domainArray.GetElementAsNumber(0);
					d1 = domainArray.GetElementAsNumber(1);
				}
			}

			double divide = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (lowerRadius - higherRadius) * (lowerRadius - higherRadius);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix workingMatrix = new PdfMatrix(scaledSurfaceMatrix);
			workingMatrix.Invert();

			bool useSmaller = false;
			if (lowerRadius > higherRadius)
			{
				int distanceFC = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (distanceFC < lowerRadius - higherRadius)
				{
					useSmaller = true;
				}
			}

			byte[][] bitmap = surface.Bitmap;
			double[] values = new double[1];
			byte[] colorTable = new byte[256 * 4];
			byte[] color = new byte[3];
			for (int i = 0; i < SamplingSteps; i++)
			{
				values[0] = (d1 - d0) * i / 256.0 + d0;
				double[] values2 = shadingUnit.CalculateColor(values);
				shadingUnit.ColorSpace.ConvertToRgb(values2, 0, color, 0, backgroundColor);
				colorTable[i * 4 + 3] = (byte)alpha;
				colorTable[i * 4 + 0] = color[0];
				colorTable[i * 4 + 1] = color[1];
				colorTable[i * 4 + 2] = color[2];
			}

			for (int yi = 0; yi < height; yi++)
			{
				for (int xi = 0; xi < width; xi++)
				{
					double x = xi, y = yi;
					workingMatrix.TransformPoint(ref x, ref y);

					double b = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + lowerRadius * (higherRadius - lowerRadius));
					double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - lowerRadius * lowerRadius;
					double s;
					if (divide == 0.0)
					{
						s = -c / b;
					}
					else
					{
						double det = b * b - 4.0 * divide * c;
						if (det < 0)
							continue;
						det = Math.Sqrt(det);
						double s0, s1;
						if (divide > 0)
						{
							s0 = (-b - det) / (2 * divide);
							s1 = (-b + det) / (2 * divide);
						}
						else
						{
							s1 = (-b - det) / (2 * divide);
							s0 = (-b + det) / (2 * divide);
						}
						if (useSmaller)
						{
							if ((s0 >= 0) || shadingUnit.Extend[0])
							{
								s = s0;
							}
							else
							{
								s = s1;
							}
						}
						else
						{
							if ((s1 <= 1) || shadingUnit.Extend[1])
							{
								s = s1;
							}
							else
							{
								s = s0;
							}
						}

						if (lowerRadius + s * (higherRadius - lowerRadius) < 0)
							continue;
					}

					int d = (int)(s * 255.0);
					if (d < 0)
					{
						if (!shadingUnit.Extend[0])
							continue;

						d = 0;
					}

					if (d >= SamplingSteps)
					{
						if (!shadingUnit.Extend[1])
							continue;

						d = 255;
					}
					
					System.Buffer.BlockCopy(colorTable, (d * 4), bitmap[yi], xi * 4, 4);
				}
			}
		}

		/// <summary>
		/// Triangle-mesh shading on an int strip surface. Vertices are read one at a time by
		/// RemoveDisk into a sliding window of three ContextResolver objects, and the window is
		/// filled as a triangle after every read. The integer returned by RemoveDisk decides
		/// whether a new triangle starts or which two earlier vertices are kept.
		/// </summary>
		internal static void RenderGouraudTriangleShading(GraphicShading shadingUnit, PdfStripRenderingSurface<int> surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			// Three distinct vertex objects are kept at all times; the shifting below only moves
			// references, so no two slots ever share an object.
			ContextResolver[] window = new ContextResolver[3];
			window[0] = new ContextResolver();
			window[1] = new ContextResolver();
			window[2] = new ContextResolver();
			DirectoryManager directory = new DirectoryManager();

			// Drawing stops before any vertex is read when NavigatePane rejects the shading.
			if (!directory.NavigatePane(shadingUnit))
				return;

			// Reads continue until TestDomain becomes true; each pass reads one vertex and draws
			// one triangle.
			while (!directory.TestDomain)
			{
				ContextResolver contextResolver = new ContextResolver();
				// The new vertex is filled in place with the surface matrix and background color;
				// its return value selects how the window is updated.
				int num = directory.RemoveDisk(contextResolver, scaledSurfaceMatrix, backgroundColor);
				// Return 0 starts a new triangle: the new vertex becomes slot 0, and two more are
				// read straight into slots 1 and 2. Their return values are ignored. Refilling
				// those objects in place is fine because the earlier triangle that used them has
				// already been drawn.
				if (num == 0)
				{
					window[0] = contextResolver;
					for (int i = 1; i < 3; i++)
					{
						directory.RemoveDisk(window[i], scaledSurfaceMatrix, backgroundColor);
					}
				}
				else
				{
					// Return 1 keeps the last two vertices, giving the window (old 1, old 2, new).
					if (num == 1)
					{
						window[0] = window[1];
					}
					// Any other nonzero return keeps slot 0 and the last vertex, giving the window
					// (old 0, old 2, new).
					window[1] = window[2];
					window[2] = contextResolver;
				}

				// Every pass fills a triangle, including the first one read after a 0 return.
				FillTriangle(surface, alpha, window);
			}
		}

		/// <summary>
		/// Byte strip counterpart of the triangle-mesh renderer.
		/// </summary>
		internal static void RenderGouraudTriangleShading(GraphicShading shadingUnit, PdfStripRenderingSurface<byte> surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			ContextResolver[] window = new ContextResolver[3];
			window[0] = new ContextResolver();
			window[1] = new ContextResolver();
			window[2] = new ContextResolver();
			DirectoryManager directory = new DirectoryManager();

			if (!directory.NavigatePane(shadingUnit))
				return;

			while (!directory.TestDomain)
			{
				ContextResolver contextResolver = new ContextResolver();
				int num = directory.RemoveDisk(contextResolver, scaledSurfaceMatrix, backgroundColor);
				if (num == 0)
				{
					window[0] = contextResolver;
					for (int i = 1; i < 3; i++)
					{
						directory.RemoveDisk(window[i], scaledSurfaceMatrix, backgroundColor);
					}
				}
				else
				{
					if (num == 1)
					{
						window[0] = window[1];
					}
					window[1] = window[2];
					window[2] = contextResolver;
				}

				FillTriangle(surface, alpha, window);
			}
		}

		/// <summary>
		/// Lattice shading on an int strip surface. Vertices arrive a row at a time through
		/// FindSolution into a buffer that holds two rows, used alternately. Each pair of adjacent
		/// rows is split into two triangles per cell, and each triangle is passed to FillTriangle.
		/// </summary>
		internal static void RenderGouraudCoonsTensorPatchShading(GraphicShading shadingUnit, PdfStripRenderingSurface<int> surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			// VerticesPerRow defaults to 0 and is truncated to an int wherever it is used, so 3.7
			// acts as 3. At least two vertices per row are needed to form a cell.
			double verticesPerRow = shadingUnit.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if ((int)verticesPerRow < 2)
			{
				return;
			}

			DirectoryManager directory = new DirectoryManager();
			if (!directory.NavigatePane(shadingUnit))
				return;

			// Two rows of vertices: slots 0..n-1 and n..2n-1. The roles of older row and row being
			// refilled swap after every band.
			ContextResolver[] window = new ContextResolver[(int)verticesPerRow * 2];
			for (int i = 0; i < window.Length; i++)
			{
				window[i] = new ContextResolver();
			}

			// The first row must be readable; otherwise nothing is drawn.
			if (!directory.FindSolution(window, 0, (int)verticesPerRow, scaledSurfaceMatrix, backgroundColor))
			{
				return;
			}

			int num = 0;
			while (true)
			{
				// 'first' is the row read earlier and 'second' is the slot range about to be
				// overwritten with the next row. With n = 3 and num 0 they are offsets 0 and 3.
				int first = num * (int)verticesPerRow;
				int second = (1 - num) * (int)verticesPerRow;

				// A failed read of the next row ends the lattice; it is the only exit from the
				// loop.
				if (!directory.FindSolution(window, second, (int)verticesPerRow, scaledSurfaceMatrix, backgroundColor))
				{
					break;
				}

				// Each cell between columns j-1 and j becomes two triangles that share the
				// diagonal from first+j to second+j-1. With n = 3 and first 0, second 3 the
				// triangles are (1,3,0), (1,3,4), (2,4,1) and (2,4,5).
				ContextResolver[] window2 = new ContextResolver[3];
				for (int j = 1; j < (int)verticesPerRow; j++)
				{
					window2[0] = window[first + j];
					window2[1] = window[second + j - 1];
					window2[2] = window[first + j - 1];
					FillTriangle(surface, alpha, window2);
					window2[2] = window[second + j];
					FillTriangle(surface, alpha, window2);
				}

				// Toggles between 0 and 1, so the row just read becomes the older row and the
				// other half of the buffer is refilled next.
				num = 1 - num;
			}
		}

		/// <summary>
		/// Byte strip counterpart of the lattice renderer.
		/// </summary>
		internal static void RenderGouraudCoonsTensorPatchShading(GraphicShading shadingUnit, PdfStripRenderingSurface<byte> surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			double verticesPerRow = shadingUnit.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if ((int)verticesPerRow < 2)
			{
				return;
			}

			DirectoryManager directory = new DirectoryManager();
			if (!directory.NavigatePane(shadingUnit))
				return;

			ContextResolver[] window = new ContextResolver[(int)verticesPerRow * 2];
			for (int i = 0; i < window.Length; i++)
			{
				window[i] = new ContextResolver();
			}

			if (!directory.FindSolution(window, 0, (int)verticesPerRow, scaledSurfaceMatrix, backgroundColor))
			{
				return;
			}

			int num = 0;
			while (true)
			{
				int first = num * (int)verticesPerRow;
				int second = (1 - num) * (int)verticesPerRow;

				if (!directory.FindSolution(window, second, (int)verticesPerRow, scaledSurfaceMatrix, backgroundColor))
				{
					break;
				}

				ContextResolver[] window2 = new ContextResolver[3];
				for (int j = 1; j < (int)verticesPerRow; j++)
				{
					window2[0] = window[first + j];
					window2[1] = window[second + j - 1];
					window2[2] = window[first + j - 1];
					FillTriangle(surface, alpha, window2);
					window2[2] = window[second + j];
					FillTriangle(surface, alpha, window2);
				}

				num = 1 - num;
			}
		}

		/// <summary>
		/// Scanline fill of one triangle on an int strip surface. For each row it collects the edge
		/// crossings, with x taken from activeContainer and row position from categoryInitialized.
		/// At each crossing it also interpolates activeWindow, lastVariable and timerDisposed as
		/// red, green and blue. It then linearly interpolates those values across the span between
		/// two crossings and writes one pixel at a time.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ContextResolver[] window)
		{
			// Finds the top and bottom rows the triangle covers, using categoryInitialized as the
			// row coordinate of each vertex.
			double d0 = window[0].categoryInitialized;
			double d1 = window[0].categoryInitialized;
			for (int i = 1; i < 3; i++)
			{
				if (d0 > window[i].categoryInitialized)
				{
					d0 = window[i].categoryInitialized;
				}
				if (d1 < window[i].categoryInitialized)
				{
					d1 = window[i].categoryInitialized;
				}
			}

			// All three vertices on one row give no edge with a crossing, so the triangle is
			// skipped.
			if (d0 == d1)
			{
				return;
			}

			// Rows are widened outward to whole pixels, and rows above the surface are clamped to
			// 0.
			int dy0 = (int)Math.Floor(d0);
			int dy1 = (int)Math.Ceiling(d1);
			if (dy0 < 0)
			{
				dy0 = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			// Three slots because a row can meet all three edges, for example where it passes
			// through a vertex.
			double[] edgeX = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];
			// Byte positions inside the 4-byte pixel; blue first so that the copy into an int row
			// reads as 0xAARRGGBB on a little-endian platform.
			int red = 2;
			int green = 1;
			int blue = 0;
			int alp = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alp] = (byte)alpha;

			// The bottom row is clamped to the last row of the surface, so bitmap[j] is never past
			// the end.
			if (dy1 >= height)
				dy1 = height - 1;

			for (int j = dy0; j <= dy1; j++)
			{
				int crossings = 0;
				for (int k = 0; k < 3; k++)
				{
					ContextResolver start = window[k];
					ContextResolver end = window[(k + 1) % 3];
					// Each edge is walked from vertex k to vertex k+1 with wraparound, and
					// InterpolateAtLine writes the crossing x into the next free slot.
					if (InterpolateAtLine(j, start.activeContainer, start.categoryInitialized, end.activeContainer, end.categoryInitialized, ref edgeX[crossings]))
					{
						// The color channels use the same fraction along the edge as the x
						// crossing, so x and color stay consistent. InterpolateAtLine has already
						// ruled out the zero denominator.
						reds[crossings] = start.activeWindow + (end.activeWindow - start.activeWindow) * (j - start.categoryInitialized) / (end.categoryInitialized - start.categoryInitialized);
						greens[crossings] = start.lastVariable + (end.lastVariable - start.lastVariable) * (j - start.categoryInitialized) / (end.categoryInitialized - start.categoryInitialized);
						blues[crossings] = start.timerDisposed + (end.timerDisposed - start.timerDisposed) * (j - start.categoryInitialized) / (end.categoryInitialized - start.categoryInitialized);
						crossings++;
					}
				}
				// Only rows with exactly two crossings are filled.
				if (crossings == 2)
				{
					int left, right, leftEdge, rightEdge;
					// Orders the two crossings so the span runs left to right and records which
					// crossing supplies the left and right colors.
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

					// The span is clipped to the surface: dx0 to 0 and dx1 to width, which is
					// exclusive in the loop below.
					int dx0 = left;
					int dx1 = right;
					if (dx0 < 0)
					{
						dx0 = 0;
					}
					if (dx1 > width)
					{
						dx1 = width;
					}

					// Steps are taken over the full unclipped span right - left, so clipping on
					// the left does not shift the gradient. When left equals right the step is not
					// finite, but then the loop runs zero times.
					double redStep = (reds[rightEdge] - reds[leftEdge]) / (right - left);
					double greenStep = (greens[rightEdge] - greens[leftEdge]) / (right - left);
					double blueStep = (blues[rightEdge] - blues[leftEdge]) / (right - left);
					// Advances the start value by the pixels clipped off on the left. Example:
					// left -3, dx0 0 and redStep 0.1 start red at the left value plus 0.3.
					double redValue = reds[leftEdge] + (dx0 - left) * redStep;
					double greenValue = greens[leftEdge] + (dx0 - left) * greenStep;
					double blueValue = blues[leftEdge] + (dx0 - left) * blueStep;
					for (int l = dx0; l < dx1; l++)
					{
						// Values are advanced before they are written, so pixel l receives the
						// value for l - left + 1 steps from the left crossing.
						redValue += redStep;
						greenValue += greenStep;
						blueValue += blueStep;
						// Channel values are scaled by 255 and rounded to the nearest byte, so 0.5
						// becomes 128.
						pixel[red] = (byte)(redValue * 255.0 + .5);
						pixel[green] = (byte)(greenValue * 255.0 + .5);
						pixel[blue] = (byte)(blueValue * 255.0 + .5);
						// Byte offset l * 4 selects the l-th int of row j.
						System.Buffer.BlockCopy(pixel, 0, bitmap[j], l * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte strip counterpart of FillTriangle; it differs only in the red, green, blue, alpha
		/// byte order.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ContextResolver[] window)
		{
			double d0 = window[0].categoryInitialized;
			double d1 = window[0].categoryInitialized;
			for (int i = 1; i < 3; i++)
			{
				if (d0 > window[i].categoryInitialized)
				{
					d0 = window[i].categoryInitialized;
				}
				if (d1 < window[i].categoryInitialized)
				{
					d1 = window[i].categoryInitialized;
				}
			}

			if (d0 == d1)
			{
				return;
			}

			int dy0 = (int)Math.Floor(d0);
			int dy1 = (int)Math.Ceiling(d1);
			if (dy0 < 0)
			{
				dy0 = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];
			// Byte rows are written red first, matching the color order of the byte table
			// renderers.
			int red = 0;
			int green = 1;
			int blue = 2;
			int alp = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alp] = (byte)alpha;

			if (dy1 >= height)
				dy1 = height - 1;

			for (int j = dy0; j <= dy1; j++)
			{
				int crossings = 0;
				for (int k = 0; k < 3; k++)
				{
					ContextResolver start = window[k];
					ContextResolver end = window[(k + 1) % 3];
					if (InterpolateAtLine(j, start.activeContainer, start.categoryInitialized, end.activeContainer, end.categoryInitialized, ref edgeX[crossings]))
					{
						reds[crossings] = start.activeWindow + (end.activeWindow - start.activeWindow) * (j - start.categoryInitialized) / (end.categoryInitialized - start.categoryInitialized);
						greens[crossings] = start.lastVariable + (end.lastVariable - start.lastVariable) * (j - start.categoryInitialized) / (end.categoryInitialized - start.categoryInitialized);
						blues[crossings] = start.timerDisposed + (end.timerDisposed - start.timerDisposed) * (j - start.categoryInitialized) / (end.categoryInitialized - start.categoryInitialized);
						crossings++;
					}
				}
				if (crossings == 2)
				{
					int left, right, leftEdge, rightEdge;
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

					int dx0 = left;
					int dx1 = right;
					if (dx0 < 0)
					{
						dx0 = 0;
					}
					if (dx1 > width)
					{
						dx1 = width;
					}

					double redStep = (reds[rightEdge] - reds[leftEdge]) / (right - left);
					double greenStep = (greens[rightEdge] - greens[leftEdge]) / (right - left);
					double blueStep = (blues[rightEdge] - blues[leftEdge]) / (right - left);
					double redValue = reds[leftEdge] + (dx0 - left) * redStep;
					double greenValue = greens[leftEdge] + (dx0 - left) * greenStep;
					double blueValue = blues[leftEdge] + (dx0 - left) * blueStep;
					for (int l = dx0; l < dx1; l++)
					{
						redValue += redStep;
						greenValue += greenStep;
						blueValue += blueStep;
						pixel[red] = (byte)(redValue * 255.0 + .5);
						pixel[green] = (byte)(greenValue * 255.0 + .5);
						pixel[blue] = (byte)(blueValue * 255.0 + .5);
						System.Buffer.BlockCopy(pixel, 0, bitmap[j], l * 4, 4);
					}
				}
			}
		}

		#region Vector oriented

		/// <summary>
		/// Function-based shading on a flat surface. The per-pixel work matches the strip variant,
		/// but the bitmap is a single array indexed by yi * width + xi. Only PdfIntRenderingSurface
		/// and PdfByteRenderingSurface are drawn to; any other surface type is left untouched.
		/// </summary>
		internal static void RenderGraphicShadingMaybeClipped(GraphicShading shadingUnit, PdfRenderingSurface surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			PdfMatrix workingMatrix = ValidateAndGetWorkingMatrix(shadingUnit, scaledSurfaceMatrix);
			if (workingMatrix == null)
				return;
			
			PdfCosArray domainArray = shadingUnit.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domainArray.Length < 4)
				return;

			double x1 = domainArray.GetElementAsNumber(0);
			double x2 = domainArray.GetElementAsNumber(1);
			double y1 = domainArray.GetElementAsNumber(2);
			double y2 = domainArray.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] xy = new double[2];
			byte[] color = new byte[4];
			color[3] = (byte)alpha;

			// The int surface stores one packed int per pixel in row-major order.
			var intBitmapSurface = surface as PdfIntRenderingSurface;
			if (intBitmapSurface != null)
			{
				int[] bitmap = intBitmapSurface.Bitmap;
				for (int yi = 0; yi < height; yi++)
				{
					for (int xi = 0; xi < width; xi++)
					{
						double x = xi, y = yi;
						workingMatrix.TransformPoint(ref x, ref y);
						if ((x < x1) || (x > x2) || (y < y1) || (y > y2))
							continue;

						xy[0] = x; xy[1] = y;

						double[] values = shadingUnit.CalculateColor(xy);
						shadingUnit.ColorSpace.ConvertToRgb(values, 0, color, 0, backgroundColor);
						// Packs alpha, red, green and blue from high byte to low, as in the strip
						// variant.
						bitmap[yi * width + xi] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + (color[2]);
					}
				}
			}
			else
			{
				// The byte surface stores four bytes per pixel, so each pixel starts at byte (yi *
				// width + xi) * 4.
				var byteBitmapSurface = surface as PdfByteRenderingSurface;
				if (byteBitmapSurface != null)
				{
					byte[] bitmap = byteBitmapSurface.Bitmap;
					for (int yi = 0; yi < height; yi++)
					{
						for (int xi = 0; xi < width; xi++)
						{
							double x = xi, y = yi;
							workingMatrix.TransformPoint(ref x, ref y);
							if ((x < x1) || (x > x2) || (y < y1) || (y > y2))
								continue;

							xy[0] = x; xy[1] = y;

							double[] values = shadingUnit.CalculateColor(xy);
							shadingUnit.ColorSpace.ConvertToRgb(values, 0, color, 0, backgroundColor);
							// Copies the converted color with the alpha kept in color[3].
							System.Buffer.BlockCopy(color, 0, bitmap, (yi * width + xi) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading on a flat surface. The table and projection are the same as in the strip
		/// variant, and the surface subtype only decides byte order and the target array.
		/// </summary>
		internal static void RenderAxialShadingMaybeClipped(GraphicShading shadingUnit, PdfRenderingSurface surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			PdfCosArray coordinatesArray = shadingUnit.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((coordinatesArray == null) || (coordinatesArray.Length < 4))
				return;

			double x0 = coordinatesArray.GetElementAsNumber(0);
			double y0 = coordinatesArray.GetElementAsNumber(1);
			double x1 = coordinatesArray.GetElementAsNumber(2);
			double y1 = coordinatesArray.GetElementAsNumber(3);

			// default domain values
			double d0 = 0.0;
			double d1 = 1.0;

			PdfCosArray domainArray = shadingUnit.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					d0 = domainArray.GetElementAsNumber(0);
					d1 = domainArray.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double divide = (x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0);
			PdfMatrix workingMatrix = new PdfMatrix(scaledSurfaceMatrix);
			workingMatrix.Invert();

			// Holds either an int[] or a byte[]; Buffer.BlockCopy accepts both and addresses them
			// in bytes.
			Array intBitmap = null;
			int red = 0;
			int green = 0;
			int blue = 0;
			int alp = 0;
			PdfIntRenderingSurface intBitmapSurface = surface as PdfIntRenderingSurface;
			// Int surfaces take blue, green, red, alpha bytes, so each copied entry reads as
			// 0xAARRGGBB on a little-endian platform.
			if (intBitmapSurface != null)
			{
				intBitmap = intBitmapSurface.Bitmap;
				alp = 3;
				red = 2;
				green = 1;
				blue = 0;
			}
			else
			{
				// Byte surfaces take red, green, blue, alpha bytes.
				PdfByteRenderingSurface byteBitmapSurface = surface as PdfByteRenderingSurface;
				if (byteBitmapSurface != null)
				{
					red = 0;
					green = 1;
					blue = 2;
					alp = 3;
					intBitmap = byteBitmapSurface.Bitmap;
				}
			}

			// When the surface is neither subtype the array stays null and nothing is drawn.
			if (intBitmap != null)
			{
				double[] values = new double[1];
				byte[] colorTable = new byte[256 * 4];
				byte[] color = new byte[3];
				for (int i = 0; i < SamplingSteps; i++)
				{
					values[0] = (d1 - d0) * i / 256.0 + d0;
					double[] values2 = shadingUnit.CalculateColor(values);
					shadingUnit.ColorSpace.ConvertToRgb(values2, 0, color, 0, backgroundColor);
					colorTable[i * 4 + alp] = (byte)alpha;
					colorTable[i * 4 + red] = color[0];
					colorTable[i * 4 + green] = color[1];
					colorTable[i * 4 + blue] = color[2];
				}

				for (int yi = 0; yi < height; yi++)
				{
					for (int xi = 0; xi < width; xi++)
					{
						double x = xi, y = yi;
						workingMatrix.TransformPoint(ref x, ref y);

						double s = ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0)) / divide;

						int d = (int)(s * 255.0);
						if (d < 0)
						{
							if (!shadingUnit.Extend[0])
								continue;
							d = 0;
						}
						else if (d >= SamplingSteps)
						{
							if (!shadingUnit.Extend[1])
								continue;
							d = 255;
						}

						// (yi * width + xi) * 4 is a byte offset, which for the int array is the
						// row-major pixel index times the size of an int.
						System.Buffer.BlockCopy(colorTable, (d * 4), intBitmap, (yi * width + xi) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading on a flat surface. Root solving and root choice match the strip variant;
		/// only the target array and byte order depend on the surface subtype.
		/// </summary>
		internal static void RenderRadialShadingMaybeClipped(GraphicShading shadingUnit, PdfRenderingSurface surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			PdfCosArray coordinatesArray = shadingUnit.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((coordinatesArray == null) || (coordinatesArray.Length < 6))
				return;

			double x0 = coordinatesArray.GetElementAsNumber(0);
			double y0 = coordinatesArray.GetElementAsNumber(1);
			double lowerRadius = coordinatesArray.GetElementAsNumber(2);
			double x1 = coordinatesArray.GetElementAsNumber(3);
			double y1 = coordinatesArray.GetElementAsNumber(4);
			double higherRadius = coordinatesArray.GetElementAsNumber(5);

			// default domain values
			double d0 = 0.0;
			double d1 = 1.0;

			PdfCosArray domainArray = shadingUnit.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					d0 = domainArray.GetElementAsNumber(0);
					d1 = domainArray.GetElementAsNumber(1);
				}
			}

			double divide = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (lowerRadius - higherRadius) * (lowerRadius - higherRadius);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix workingMatrix = new PdfMatrix(scaledSurfaceMatrix);
			workingMatrix.Invert();

			bool useSmaller = false;
			if (lowerRadius > higherRadius)
			{
				int distanceFC = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (distanceFC < lowerRadius - higherRadius)
				{
					useSmaller = true;
				}
			}

			// Subtype selection as in the axial flat renderer; a surface of neither subtype gets
			// no table and no pixels.
			Array intBitmap = null;
			int red = 0;
			int green = 0;
			int blue = 0;
			int alp = 0;
			PdfIntRenderingSurface intBitmapSurface = surface as PdfIntRenderingSurface;
			if (intBitmapSurface != null)
			{
				intBitmap = intBitmapSurface.Bitmap;
				alp = 3;
				red = 2;
				green = 1;
				blue = 0;
			}
			else
			{
				PdfByteRenderingSurface byteBitmapSurface = surface as PdfByteRenderingSurface;
				if (byteBitmapSurface != null)
				{
					red = 0;
					green = 1;
					blue = 2;
					alp = 3;
					intBitmap = byteBitmapSurface.Bitmap;
				}
			}

			if (intBitmap != null)
			{
				double[] values = new double[1];
				byte[] colorTable = new byte[256 * 4];
				byte[] color = new byte[3];
				for (int i = 0; i < SamplingSteps; i++)
				{
					values[0] = (d1 - d0) * i / 256.0 + d0;
					double[] values2 = shadingUnit.CalculateColor(values);
					shadingUnit.ColorSpace.ConvertToRgb(values2, 0, color, 0, backgroundColor);
					colorTable[i * 4 + alp] = (byte)alpha;
					colorTable[i * 4 + red] = color[0];
					colorTable[i * 4 + green] = color[1];
					colorTable[i * 4 + blue] = color[2];
				}

				for (int yi = 0; yi < height; yi++)
				{
					for (int xi = 0; xi < width; xi++)
					{
						double x = xi, y = yi;
						workingMatrix.TransformPoint(ref x, ref y);

						double b = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + lowerRadius * (higherRadius - lowerRadius));
						double c = (x - x0) * (x - x0) + (y - y0) * (y - y0) - lowerRadius * lowerRadius;
						double s;
						if (divide == 0.0)
						{
							s = -c / b;
						}
						else
						{
							double det = b * b - 4.0 * divide * c;
							if (det < 0)
								continue;
							det = Math.Sqrt(det);
							double s0, s1;
							if (divide > 0)
							{
								s0 = (-b - det) / (2 * divide);
								s1 = (-b + det) / (2 * divide);
							}
							else
							{
								s1 = (-b - det) / (2 * divide);
								s0 = (-b + det) / (2 * divide);
							}
							if (useSmaller)
							{
								if ((s0 >= 0) || shadingUnit.Extend[0])
								{
									s = s0;
								}
								else
								{
									s = s1;
								}
							}
							else
							{
								if ((s1 <= 1) || shadingUnit.Extend[1])
								{
									s = s1;
								}
								else
								{
									s = s0;
								}
							}

							if (lowerRadius + s * (higherRadius - lowerRadius) < 0)
								continue;
						}

						int d = (int)(s * 255.0);
						if (d < 0)
						{
							if (!shadingUnit.Extend[0])
								continue;

							d = 0;
						}

						if (d >= SamplingSteps)
						{
							if (!shadingUnit.Extend[1])
								continue;

							d = 255;
						}

						// Each pixel receives its 4-byte table entry at byte offset (yi * width +
						// xi) * 4 of whichever array was selected.
						System.Buffer.BlockCopy(colorTable, (d * 4), intBitmap, (yi * width + xi) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface counterpart of the triangle-mesh renderer; the window handling is the same,
		/// and FillTriangle chooses the byte layout.
		/// </summary>
		internal static void RenderGouraudTriangleShading(GraphicShading shadingUnit, PdfRenderingSurface surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			ContextResolver[] window = new ContextResolver[3];
			window[0] = new ContextResolver();
			window[1] = new ContextResolver();
			window[2] = new ContextResolver();
			DirectoryManager directory = new DirectoryManager();

			if (!directory.NavigatePane(shadingUnit))
				return;

			while (!directory.TestDomain)
			{
				ContextResolver contextResolver = new ContextResolver();
				int num = directory.RemoveDisk(contextResolver, scaledSurfaceMatrix, backgroundColor);
				if (num == 0)
				{
					window[0] = contextResolver;
					for (int i = 1; i < 3; i++)
					{
						directory.RemoveDisk(window[i], scaledSurfaceMatrix, backgroundColor);
					}
				}
				else
				{
					if (num == 1)
					{
						window[0] = window[1];
					}
					window[1] = window[2];
					window[2] = contextResolver;
				}

				FillTriangle(surface, alpha, window);
			}
		}

		/// <summary>
		/// Flat-surface counterpart of the lattice renderer, with the same two-row buffer and two
		/// triangles per cell.
		/// </summary>
		internal static void RenderGouraudCoonsTensorPatchShading(GraphicShading shadingUnit, PdfRenderingSurface surface, PdfMatrix scaledSurfaceMatrix, int alpha, int backgroundColor)
		{
			double verticesPerRow = shadingUnit.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if ((int)verticesPerRow < 2)
			{
				return;
			}

			DirectoryManager directory = new DirectoryManager();
			if (!directory.NavigatePane(shadingUnit))
				return;

			ContextResolver[] window = new ContextResolver[(int)verticesPerRow * 2];
			for (int i = 0; i < window.Length; i++)
			{
				window[i] = new ContextResolver();
			}

			if (!directory.FindSolution(window, 0, (int)verticesPerRow, scaledSurfaceMatrix, backgroundColor))
			{
				return;
			}

			int num = 0;
			while (true)
			{
				int first = num * (int)verticesPerRow;
				int second = (1 - num) * (int)verticesPerRow;

				if (!directory.FindSolution(window, second, (int)verticesPerRow, scaledSurfaceMatrix, backgroundColor))
				{
					break;
				}

				ContextResolver[] window2 = new ContextResolver[3];
				for (int j = 1; j < (int)verticesPerRow; j++)
				{
					window2[0] = window[first + j];
					window2[1] = window[second + j - 1];
					window2[2] = window[first + j - 1];
					FillTriangle(surface, alpha, window2);
					window2[2] = window[second + j];
					FillTriangle(surface, alpha, window2);
				}

				num = 1 - num;
			}
		}

		/// <summary>
		/// Flat-surface counterpart of FillTriangle. The scanline logic is unchanged, but the
		/// surface subtype chooses the byte order, and pixels land at row-major byte offsets in a
		/// single array.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ContextResolver[] window)
		{
			double d0 = window[0].categoryInitialized;
			double d1 = window[0].categoryInitialized;
			for (int i = 1; i < 3; i++)
			{
				if (d0 > window[i].categoryInitialized)
				{
					d0 = window[i].categoryInitialized;
				}
				if (d1 < window[i].categoryInitialized)
				{
					d1 = window[i].categoryInitialized;
				}
			}

			if (d0 == d1)
			{
				return;
			}

			int dy0 = (int)Math.Floor(d0);
			int dy1 = (int)Math.Ceiling(d1);
			if (dy0 < 0)
			{
				dy0 = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];
			// Holds the int[] or byte[] of the surface; the byte positions below follow its
			// subtype.
			Array intBitmap = null;
			int red = 0;
			int green = 0;
			int blue = 0;
			int alp = 0;

			PdfIntRenderingSurface intBitmapSurface = surface as PdfIntRenderingSurface;
			if (intBitmapSurface != null)
			{
				intBitmap = intBitmapSurface.Bitmap;
				alp = 3;
				red = 2;
				green = 1;
				blue = 0;
			}
			else
			{
				PdfByteRenderingSurface byteBitmapSurface = surface as PdfByteRenderingSurface;
				if (byteBitmapSurface != null)
				{
					red = 0;
					green = 1;
					blue = 2;
					alp = 3;
					intBitmap = byteBitmapSurface.Bitmap;
				}
			}

			// Alpha is placed after the subtype is known, because its byte position comes from
			// that choice.
			pixel[alp] = (byte)alpha;

			if (dy1 >= height)
				dy1 = height - 1;

			for (int j = dy0; j <= dy1; j++)
			{
				int crossings = 0;
				for (int k = 0; k < 3; k++)
				{
					ContextResolver start = window[k];
					ContextResolver end = window[(k + 1) % 3];
					if (InterpolateAtLine(j, start.activeContainer, start.categoryInitialized, end.activeContainer, end.categoryInitialized, ref edgeX[crossings]))
					{
						reds[crossings] = start.activeWindow + (end.activeWindow - start.activeWindow) * (j - start.categoryInitialized) / (end.categoryInitialized - start.categoryInitialized);
						greens[crossings] = start.lastVariable + (end.lastVariable - start.lastVariable) * (j - start.categoryInitialized) / (end.categoryInitialized - start.categoryInitialized);
						blues[crossings] = start.timerDisposed + (end.timerDisposed - start.timerDisposed) * (j - start.categoryInitialized) / (end.categoryInitialized - start.categoryInitialized);
						crossings++;
					}
				}
				if (crossings == 2)
				{
					int left, right, leftEdge, rightEdge;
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

					int dx0 = left;
					int dx1 = right;
					if (dx0 < 0)
					{
						dx0 = 0;
					}
					if (dx1 > width)
					{
						dx1 = width;
					}

					double redStep = (reds[rightEdge] - reds[leftEdge]) / (right - left);
					double greenStep = (greens[rightEdge] - greens[leftEdge]) / (right - left);
					double blueStep = (blues[rightEdge] - blues[leftEdge]) / (right - left);
					double redValue = reds[leftEdge] + (dx0 - left) * redStep;
					double greenValue = greens[leftEdge] + (dx0 - left) * greenStep;
					double blueValue = blues[leftEdge] + (dx0 - left) * blueStep;
					for (int l = dx0; l < dx1; l++)
					{
						redValue += redStep;
						greenValue += greenStep;
						blueValue += blueStep;
						pixel[red] = (byte)(redValue * 255.0 + .5);
						pixel[green] = (byte)(greenValue * 255.0 + .5);
						pixel[blue] = (byte)(blueValue * 255.0 + .5);
						// Writes the 4-byte pixel at byte offset (j * width + l) * 4, the
						// row-major position of column l in row j.
						System.Buffer.BlockCopy(pixel, 0, intBitmap, (j * width + l) * 4, 4);
					}
				}
			}
		}

		#endregion

		#endregion
	}
}
