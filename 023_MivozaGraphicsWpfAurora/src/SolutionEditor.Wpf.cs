/*
 * Fills flat-array 32-bit surfaces with three kinds of shading: a two-input color function
 * (LoadImage), an axial blend (ResolveNode) and a radial blend (ProcessReference). Each method
 * maps every device pixel back through an inverted matrix. LoadImage then evaluates the shading
 * color at that point directly, while the other two solve for a parameter and look it up in a
 * 256-entry color table built up front. A pixel is written only when its mapped point lies in the
 * domain or an Extend flag allows clamping, so other pixels keep their prior contents. The
 * surface's runtime type decides which array is written and in what byte order.
 */
using System;
using System.Linq;

namespace Mivoza.Graphics.Wpf.Aurora
{
    partial class SolutionEditor
	{
		// loads color map to bitmap
		internal static void LoadImage(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// calculate transform matrix
			Pdf.Graphics.PdfMatrix transformMatrix = GetShadingMatrix(shading, matrix);

			// check if transform matrix is valid (calculated and not singular)
			if (transformMatrix == null)
			{
				return;
			}

			// read shading domain
			Pdf.Core.Cos.PdfCosArray domain = shading.CosShading[Pdf.Core.PdfNames.Domain] as Pdf.Core.Cos.PdfCosArray ?? new Pdf.Core.Cos.PdfCosArray(0, 1, 0, 1);

			// check if domain is correct
			if (domain.Length < 4)
			{
				return;
			}

			// Domain supplies xmin, xmax, ymin and ymax in that order; the default 0 1 0 1 covers
			// the unit square.
			double xmin = domain.GetElementAsNumber(0);
			double xmax = domain.GetElementAsNumber(1);
			double ymin = domain.GetElementAsNumber(2);
			double ymax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] tmpDomain = new double[2];
			double[] color = null;
			byte[] pixel = new byte[4];
			// Byte 3 of the scratch pixel carries alpha for the byte-surface copy. ConvertToRgb is
			// given offset 0, and bytes 0 to 2 are then read as the color.
			pixel[3] = (byte)alpha;

			// find correct bitmap indexing
			Pdf.Rendering.RenderingSurfaces.PdfIntRenderingSurface argb32Bitmap = surface as Pdf.Rendering.RenderingSurfaces.PdfIntRenderingSurface;

			if (argb32Bitmap != null)
			{
				int[] bitmap = argb32Bitmap.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double x1 = x;
						double y1 = y;
						// The matrix from GetShadingMatrix combines the inverse of the device
						// matrix with the inverse of the shading's own Matrix entry, mapping each
						// pixel into the space the function is evaluated in.
						transformMatrix.TransformPoint(ref x1, ref y1);

						// The domain bounds are inclusive. Points outside them are skipped, which
						// leaves the existing pixel unchanged.
						if (x1 >= xmin && x1 <= xmax && y1 >= ymin && y1 <= ymax)
						{
							tmpDomain[0] = x1;
							tmpDomain[1] = y1;

							color = shading.CalculateColor(tmpDomain);

							// convert indexed to specified color and then to output pdf profile
							shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, outputColorProfile);

							// Packs alpha and pixel bytes 0, 1 and 2 from the high byte down.
							// Example: alpha 255 with bytes 10, 20, 30 gives 0xFF0A141E.
							bitmap[y * width + x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
						}
					}
				}
				return;
			}

			Pdf.Rendering.RenderingSurfaces.PdfByteRenderingSurface   displayBitmap = surface as Pdf.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
			if (displayBitmap != null)
			{
				byte[] bitmap = displayBitmap.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double x1 = x;
						double y1 = y;
						transformMatrix.TransformPoint(ref x1, ref y1);

						if (x1 >= xmin && x1 <= xmax && y1 >= ymin && y1 <= ymax)
						{
							tmpDomain[0] = x1;
							tmpDomain[1] = y1;

							color = shading.CalculateColor(tmpDomain);

							// convert indexed to specified color and then to output pdf profile
							shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, outputColorProfile);

							// change only 4 bytes (change one pixel, 32bpp)
							Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
						}
					}
				}
			}
		}


		// generates color graph bitmap for axial shading type
		internal static void ResolveNode(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// read shading coords
			Pdf.Core.Cos.PdfCosArray coords = shading.CosShading[Pdf.Core.PdfNames.Coords] as Pdf.Core.Cos.PdfCosArray;

			// check if coords is correct
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			// Coords supplies the axis start (x0, y0) and end (x1, y1).
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			// Without a usable Domain the color parameter runs from 0 to 1.
			double range0 = 0;
			double range1 = 1;
			// read shading domain
			Pdf.Core.Cos.PdfCosArray domain = shading.CosShading[Pdf.Core.PdfNames.Domain] as Pdf.Core.Cos.PdfCosArray;

			// check if domain is correct
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					range0 = domain.GetElementAsNumber(0);
					range1 = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			// dist is the squared axis length, so dividing the dot product by it gives the
			// fraction along the axis without a square root.
			double dist = dx * dx + dy * dy;

			Pdf.Graphics.PdfMatrix transformMatrix = new Pdf.Graphics.PdfMatrix(matrix);
			// Only matrix is inverted here, and each device pixel is mapped through that inverse
			// before being projected onto the axis.
			transformMatrix.Invert();

			Array bitmap = null;

			int bCoord = 0;
			int gCoord = 0;
			int rCoord = 0;
			int aCoord = 0;
			Pdf.Rendering.RenderingSurfaces.PdfIntRenderingSurface colored_32_bitmap = surface as Pdf.Rendering.RenderingSurfaces.PdfIntRenderingSurface;

			// For an int surface, pixel bytes 0, 1 and 2 land in bytes 2, 1 and 0 with alpha in
			// byte 3, matching LoadImage's packing. For a byte surface they keep their order with
			// alpha last.
			if (colored_32_bitmap != null)
			{
				bitmap = colored_32_bitmap.Bitmap;
				aCoord = 3;
				bCoord = 2;
				gCoord = 1;
				rCoord = 0;
			}
			else
			{
				Pdf.Rendering.RenderingSurfaces.PdfByteRenderingSurface renderingSurface = surface as Pdf.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

				if (renderingSurface != null)
				{
					bCoord = 0;
					gCoord = 1;
					rCoord = 2;
					aCoord = 3;
					bitmap = renderingSurface.Bitmap;
				}
			}

			// If the surface is neither type, bitmap stays null and nothing is drawn.
			if (bitmap != null)
			{
				// create color map for indexed values from 0 to 255 based on function results
				double[] tmpRange = new double[1];
				double[] color = null;
				byte[] colormap = new byte[colormap_size * 4]; // 32bpp bitmap
				byte[] pixel = new byte[3];

				for (int t = 0; t < colormap_size; t++)
				{
					// Entry t samples the domain at range0 plus t/256 of its width. Example: with
					// Domain 0 1, entry 128 evaluates the function at 0.5.
					tmpRange[0] = t * (range1 - range0) / colormap_size + range0;
					color = shading.CalculateColor(tmpRange);

					// convert indexed to specified color and then to output pdf profile
					shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, outputColorProfile);

					colormap[4 * t + aCoord] = (byte)alpha;
					colormap[4 * t + bCoord] = pixel[0];
					colormap[4 * t + gCoord] = pixel[1];
					colormap[4 * t + rCoord] = pixel[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double fx = x;
						double fy = y;
						transformMatrix.TransformPoint(ref fx, ref fy);
						// The axis fraction is scaled by 255. Example: an axis from (0,0) to
						// (100,0) and point (50,0) give 0.5 * 255 = 127.5, truncated to entry 127.
						int idx = (int)((((fx - x0) * dx) + ((fy - y0) * dy)) / dist * 255);
						// An index below 0 or from 256 up lies before the start or past the end of
						// the axis. It is clamped to the first or last entry when the matching
						// Extend flag is set, and skipped otherwise.
						if (idx < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							idx = 0;
						}
						else if (idx >= colormap_size)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							idx = 255;
						}

						// change only 4 bytes (change one pixel, 32bpp)
						Buffer.BlockCopy(colormap, idx * 4, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}


		// generates color graph bitmap for radial shading type
		internal static void ProcessReference(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// read shading coords
			Pdf.Core.Cos.PdfCosArray coords = shading.CosShading[Pdf.Core.PdfNames.Coords] as Pdf.Core.Cos.PdfCosArray;

			// check if coords is correct
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			// Coords supplies the start circle (x0, y0, r0) and the end circle (x1, y1, r1).
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double range0 = 0;
			double range1 = 1;
			// read shading domain
			Pdf.Core.Cos.PdfCosArray domain = shading.CosShading[Pdf.Core.PdfNames.Domain] as Pdf.Core.Cos.PdfCosArray;

			// check if domain is correct
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					range0 = domain.GetElementAsNumber(0);
					range1 = domain.GetElementAsNumber(1);
				}
			}

			// The parameter s comes from requiring the pixel to lie on the circle with center c0 +
			// s(c1 - c0) and radius r0 + s(r1 - r0). Expanding gives a s^2 + b s + c = 0; a
			// depends only on the two circles, so it is computed once.
			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			Pdf.Graphics.PdfMatrix transformMatrix = new Pdf.Graphics.PdfMatrix(matrix);
			transformMatrix.Invert();

			// print solid color from abstract color to r0 radius
			// |C0C1| < r0 - r1
			bool drawAlways = false;
			// drawAlways is set when the end circle sits inside the start circle, meaning the
			// center distance, truncated to an integer, is below r0 - r1.
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				{
					drawAlways = true;
				}
			}

			int rCoord = 0;
			int gCoord = 0;
			int bCoord = 0;
			int aCoord = 0;

			Array bitmap = null;

			Pdf.Rendering.RenderingSurfaces.PdfIntRenderingSurface colored_32_bitmap = surface as Pdf.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			// Byte layout matches ResolveNode: pixel bytes are reversed into bytes 2, 1 and 0 for
			// an int surface and kept in order for a byte surface, with alpha in byte 3 for both.
			if (colored_32_bitmap != null)
			{
				bitmap = colored_32_bitmap.Bitmap;
				aCoord = 3;
				bCoord = 2;
				gCoord = 1;
				rCoord = 0;
			}
			else
			{
				Pdf.Rendering.RenderingSurfaces.PdfByteRenderingSurface renderingSurface = surface as Pdf.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

				if (renderingSurface != null)
				{
					rCoord = 2;
					gCoord = 1;
					bCoord = 0;
					aCoord = 3;
					bitmap = renderingSurface.Bitmap;
				}
			}

			if (bitmap != null)
			{

				// create color map for indexed values from 0 to 255 based on function results
				double[] tmpRange = new double[1];
				double[] color = null;
				byte[] colormap = new byte[colormap_size * 4];
				byte[] pixel = new byte[3];

				for (int t = 0; t < colormap_size; t++)
				{
					tmpRange[0] = t * (range1 - range0) / colormap_size + range0;
					color = shading.CalculateColor(tmpRange);

					// convert indexed to specified color and then to output pdf profile
					shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, outputColorProfile);

					colormap[4 * t + aCoord] = (byte)alpha;
					colormap[4 * t + bCoord] = pixel[0];
					colormap[4 * t + gCoord] = pixel[1];
					colormap[4 * t + rCoord] = pixel[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double fx = x;
						double fy = y;
						transformMatrix.TransformPoint(ref fx, ref fy);

						// b and c depend on the mapped pixel, so they are recomputed for every
						// pixel.
						double b = -2 * ((fx - x0) * (x1 - x0) + (fy - y0) * (y1 - y0) + r0 * (r1 - r0));
						double c = (fx - x0) * (fx - x0) + (fy - y0) * (fy - y0) - r0 * r0;

						double sVal;

						if (a == 0)
						{
							// When a is zero the equation is linear, and its single root is used
							// directly.
							sVal = -c / b;
						}
						else
						{
							double delta = (b * b) - (4 * a * c);

							// A negative discriminant means no circle of the family passes through
							// this point, so the pixel is skipped.
							if (delta < 0)
							{
								continue;
							}

							double sqrtDelta = Math.Sqrt(delta);
							double s0, s1;

							// Dividing by a negative a reverses the order of the roots, so the
							// swap keeps s0 as the smaller root and s1 as the larger one in both
							// branches.
							if (a > 0)
							{
								s0 = (-b - sqrtDelta) / (2 * a);
								s1 = (-b + sqrtDelta) / (2 * a);
							}
							else
							{
								s1 = (-b - sqrtDelta) / (2 * a);
								s0 = (-b + sqrtDelta) / (2 * a);
							}

							// check s0 and s1 rays validity
							if (drawAlways)
							{
								// When the start circle encloses the end circle, the smaller root
								// is used unless it is negative and Extend[0] is off. Otherwise
								// the larger root is used unless it exceeds 1 and Extend[1] is
								// off.
								if (s0 >= 0 || shading.Extend[0])
								{
									sVal = s0;
								}
								else
								{
									sVal = s1;
								}
							}
							else
							{
								if (s1 <= 1 || shading.Extend[1])
								{
									sVal = s1;
								}
								else
								{
									sVal = s0;
								}
							}

							// check if raduis is negative then nothing is drawn
							if (r0 + sVal * (r1 - r0) < 0)
							{
								continue;
							}
						}

						// Example: both centers at (0, 0), r0 0, r1 100 and point (50, 0) give a =
						// -10000, b = 0, c = 2500 and roots 0.5 and -0.5. s1 = 0.5 is taken, its
						// radius 50 is not negative, and idx is 127.
						int idx = (int)(sVal * 255);

						if (idx < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							idx = 0;
						}

						// An index of 256 or more means s reached past the end circle, so it is
						// clamped to the last entry only when Extend[1] is set.
						if (idx >= colormap_size)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							idx = 255;
						}

						// change only 4 bytes (change one pixel)
						Buffer.BlockCopy(colormap, idx * 4, bitmap, (y * width + x) * 4, 4);

					}
				}
			}
		}


	}
}
