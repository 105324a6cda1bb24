using System;
using System.Linq;

namespace Mivoza.Graphics.Wpf.Aurora
{
	partial class SolutionEditor
	{
		// number of entries in a color map
		internal const int colormap_size = 256;

		// calculates transform from device space to shading space
		private static Pdf.Graphics.PdfMatrix GetShadingMatrix(Pdf.Rendering.Core.GraphicShading shading, Pdf.Graphics.PdfMatrix matrix)
		{
			// Starts as the identity, so a shading with no Matrix entry maps device space through
			// the inverse page matrix only.
			Pdf.Graphics.PdfMatrix shadingMatrix = new Pdf.Graphics.PdfMatrix();

			// read shading matrix
			Pdf.Core.Cos.PdfCosArray values = shading.CosShading[Pdf.Core.PdfNames.Matrix] as Pdf.Core.Cos.PdfCosArray;

			// The Matrix entry is optional; a non-array value is treated the same as an absent
			// one.
			if (values != null)
			{
				shadingMatrix = new Pdf.Graphics.PdfMatrix(values.GetElementAsNumber(0), values.GetElementAsNumber(1), values.GetElementAsNumber(2),
					values.GetElementAsNumber(3), values.GetElementAsNumber(4), values.GetElementAsNumber(5));
			}

			// Copied before inverting so the caller's matrix is left untouched.
			Pdf.Graphics.PdfMatrix transformMatrix = new Pdf.Graphics.PdfMatrix(matrix);
			transformMatrix.Invert();

			Pdf.Graphics.PdfMatrix inverseShadingMatrix = new Pdf.Graphics.PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();

			// Composes inverse page transform with inverse shading transform, taking a device
			// pixel back into shading domain coordinates.
			transformMatrix.Multiply(inverseShadingMatrix, true);

			return transformMatrix;
		}

		// calculates x coordinate where the scanline crosses the edge
		private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			// A horizontal edge never crosses a scanline at a single x, and skipping it also
			// avoids a division by zero below.
			if (y0 == y1)
			{
				return false;
			}

			// The y range test includes the lower end and leaves out the upper one, so a scanline
			// through a shared vertex reports a crossing on only one of the edges that meet there.
			if (y0 < y1)
			{
				if (y < y0 || y >= y1)
				{
					return false;
				}
			}
			else if (y < y1 || y >= y0)
			{
				return false;
			}

			// Linear interpolation along the edge. For example, an edge from (0,0) to (10,20) at y
			// = 5 gives x = 2.5.
			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}

		// loads color map to bitmap
		internal static void LoadImage(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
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

			// Domain is read as [xmin xmax ymin ymax]; pixels whose mapped point falls outside it
			// are left untouched.
			double xmin = domain.GetElementAsNumber(0);
			double xmax = domain.GetElementAsNumber(1);
			double ymin = domain.GetElementAsNumber(2);
			double ymax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] tmpDomain = new double[2];
			double[] color = null;
			byte[] pixel = new byte[4];
			pixel[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;

			// Every device pixel is mapped back and evaluated individually, so the cost is one
			// function call per covered pixel.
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

						// Packs the pixel as ARGB into one int: alpha in the top byte, then the
						// three bytes from ConvertToRgb in order.
						bitmap[y][x] = (alpha << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
					}
				}
			}
		}

		// loads color map to bitmap
		internal static void LoadImage(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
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

			double xmin = domain.GetElementAsNumber(0);
			double xmax = domain.GetElementAsNumber(1);
			double ymin = domain.GetElementAsNumber(2);
			double ymax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] tmpDomain = new double[2];
			double[] color = null;
			byte[] pixel = new byte[4];
            pixel[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double x1 = x;
					double y1 = y;
					transformMatrix.TransformPoint(ref x1, ref y1);

					// Outside the domain nothing is written, so whatever is already on the surface
					// shows through.
					if (x1 >= xmin && x1 <= xmax && y1 >= ymin && y1 <= ymax)
					{
						tmpDomain[0] = x1;
						tmpDomain[1] = y1;

						color = shading.CalculateColor(tmpDomain);

						// convert indexed to specified color and then to output pdf profile
						shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, outputColorProfile);

						// change only 4 bytes (change one pixel, 32bpp)
						Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		// generates color graph bitmap for axial shading type
		internal static void ResolveNode(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// read shading coords
			Pdf.Core.Cos.PdfCosArray coords = shading.CosShading[Pdf.Core.PdfNames.Coords] as Pdf.Core.Cos.PdfCosArray;

			// check if coords is correct
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			// Defaults to a 0..1 parameter range when Domain is absent or has fewer than two
			// entries.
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
			// Squared length of the axis. It is zero when both axis points coincide, and the
			// division below then yields NaN or infinity.
			double dist = dx * dx + dy * dy;

			Pdf.Graphics.PdfMatrix transformMatrix = new Pdf.Graphics.PdfMatrix(matrix);
			transformMatrix.Invert();

			int[][] bitmap = surface.Bitmap;

			// create color map for indexed values from 0 to 255 based on function results
			const int colormap_size = 256;
            // The int surface writes bytes in a different slot order from the byte surface, and
            // the order is kept as written here.
            int bCoord = 3;
            int gCoord = 2;
            int rCoord = 1;
            int aCoord = 0;

			double[] tmpRange = new double[1];
			double[] color = null;
			byte[] colormap = new byte[colormap_size * 4]; // 32bpp bgra bitmap
            byte[] pixel = new byte[3];

			// The function is sampled at 256 evenly spaced points instead of once per pixel. For
			// Domain [0 1], entry 128 samples t = 0.5, and the last entry samples 255/256, not 1.
			for (int t = 0; t < colormap_size; t++)
			{
				tmpRange[0] = t * (range1 - range0) / colormap_size + range0;
                color = shading.CalculateColor(tmpRange);

                // convert indexed to specified color and then to output pdf profile
                shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, outputColorProfile);

				colormap[4 * t + bCoord] = (byte)alpha;
				colormap[4 * t + gCoord] = pixel[0];
				colormap[4 * t + rCoord] = pixel[1];
				colormap[4 * t + aCoord] = pixel[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double fx = x;
					double fy = y;
					transformMatrix.TransformPoint(ref fx, ref fy);
					// Projects the pixel onto the axis and scales to 0..255. The projection is
					// truncated toward zero, so values between -1 and 0 give idx 0 without any
					// extension.
					int idx = (int)((((fx - x0) * dx) + ((fy - y0) * dy)) / dist * 255);
					if (idx < 0)
					{
						// Before the axis start, pixels are drawn with the first colour only when
						// Extend[0] is set; otherwise they are skipped.
						if (!shading.Extend[0])
						{
							continue;
						}
						idx = 0;
					}
					else if (idx >= colormap_size)
					{
						// Past the axis end, pixels are clamped to the last entry only when
						// Extend[1] is set.
						if (!shading.Extend[1])
						{
							continue;
						}
						idx = 255;
					}

					// change only 4 bytes (change one pixel, 32bpp)
					Buffer.BlockCopy(colormap, idx * 4, bitmap[y], x * 4, 4);
				}
			}
		}
		// generates color graph bitmap for axial shading type
		internal static void ResolveNode(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// read shading coords
			Pdf.Core.Cos.PdfCosArray coords = shading.CosShading[Pdf.Core.PdfNames.Coords] as Pdf.Core.Cos.PdfCosArray;

			// check if coords is correct
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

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
			double dist = dx * dx + dy * dy;

			Pdf.Graphics.PdfMatrix transformMatrix = new Pdf.Graphics.PdfMatrix(matrix);
			transformMatrix.Invert();

            // BGRA byte order for byte surfaces, which is the reverse of the slot order used for
            // the int overload.
            int bCoord = 0;
            int gCoord = 1;
            int rCoord = 2;
            int aCoord = 3;

			// rgba byte bitmap representation
			byte[][] bitmap = surface.Bitmap;
			// create color map for indexed values from 0 to 255 based on function results
			const int colormap_size = 256;

			double[] tmpRange = new double[1];
			double[] color = null;
			byte[] colormap = new byte[colormap_size * 4]; // 32bpp rgba bitmap
            byte[] pixel = new byte[3];

			for (int t = 0; t < colormap_size; t++)
			{
				tmpRange[0] = t * (range1 - range0) / colormap_size + range0;
				color = shading.CalculateColor(tmpRange);

				// convert indexed to specified color and then to output pdf profile
                shading.ColorSpace.ConvertToRgb(color, 0, pixel, 0, outputColorProfile);

                colormap[4 * t + bCoord] = pixel[0];
                colormap[4 * t + gCoord] = pixel[1];
                colormap[4 * t + rCoord] = pixel[2];
                colormap[4 * t + aCoord] = (byte)alpha;
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double fx = x;
					double fy = y;
					transformMatrix.TransformPoint(ref fx, ref fy);

					// Same projection as the int overload, giving t scaled to 0..255 along the
					// axis.
					int idx = (int)((((fx - x0) * dx) + ((fy - y0) * dy)) / dist * 255);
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
					Buffer.BlockCopy(colormap, idx * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		// generates color graph bitmap for radial shading type
		internal static void ProcessReference(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// read shading coords
			Pdf.Core.Cos.PdfCosArray coords = shading.CosShading[Pdf.Core.PdfNames.Coords] as Pdf.Core.Cos.PdfCosArray;

			// check if coords is correct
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

			// Quadratic coefficient of the radial equation in s. It is zero when the circle
			// centres are as far apart as the radii differ, and the equation then becomes linear.
			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			Pdf.Graphics.PdfMatrix transformMatrix = new Pdf.Graphics.PdfMatrix(matrix);
			transformMatrix.Invert();

			// print solid color from abstract color to r0 radius
			// |C0C1| < r0 - r1
			bool drawAlways = false;
			if (r0 > r1)
			{
				// The distance is truncated to an int before comparison, so a fractional distance
				// just under r0 - r1 still counts as contained.
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				{
					drawAlways = true;
				}
			}

			int[][] bitmap = surface.Bitmap;

			// create color map for indexed values from 0 to 255 based on function results
			const int colormap_size = 256;

            int bCoord = 2;
            int gCoord = 1;
            int rCoord = 0;
            int aCoord = 3;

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

					// b and c complete the quadratic a*s^2 + b*s + c = 0, whose roots are the
					// circle parameters that pass through this pixel.
					double b = -2 * ((fx - x0) * (x1 - x0) + (fy - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (fx - x0) * (fx - x0) + (fy - y0) * (fy - y0) - r0 * r0;

					double sVal;

					if (a == 0)
					{
						// Linear case. When b is also zero, the result is NaN or infinity and the
						// cast to an index becomes unpredictable.
						sVal = -c / b;
					}
					else
					{
						double delta = (b * b) - (4 * a * c);

						// No real root means no circle in the family passes through this pixel, so
						// it stays unpainted.
						if (delta < 0)
						{
							continue;
						}

						double sqrtDelta = Math.Sqrt(delta);
						double s0, s1;

						// Orders the roots so s1 is the larger, whatever the sign of a.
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
							// Otherwise the larger root, which is the circle drawn on top, is used
							// unless it lies beyond 1 with Extend[1] off.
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

					// Maps s in 0..1 to a colour-map index. For example, s = 0.5 gives 127.
					int idx = (int)(sVal * 255);

					if (idx < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						idx = 0;
					}

					// Not an else-if here, so an index clamped to 0 is checked again, which is
					// harmless since 0 is below 256.
					if (idx >= colormap_size)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						idx = 255;
					}

					// change only 4 bytes (change one pixel)
					Buffer.BlockCopy(colormap, idx * 4, bitmap[y], x * 4, 4);

				}
			}
		}
		// generates color graph bitmap for radial shading type
		internal static void ProcessReference(Pdf.Rendering.Core.GraphicShading shading, Pdf.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, Pdf.Graphics.PdfMatrix matrix, int alpha, int outputColorProfile)
		{
			// read shading coords
			Pdf.Core.Cos.PdfCosArray coords = shading.CosShading[Pdf.Core.PdfNames.Coords] as Pdf.Core.Cos.PdfCosArray;

			// check if coords is correct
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

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			Pdf.Graphics.PdfMatrix transformMatrix = new Pdf.Graphics.PdfMatrix(matrix);
			transformMatrix.Invert();

			// print solid color from abstract color to r0 radius
			// |C0C1| < r0 - r1
			bool drawAlways = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				{
					drawAlways = true;
				}
			}

            int bCoord = 0;
            int gCoord = 1;
            int rCoord = 2;
            int aCoord = 3;

			byte[][] bitmap = surface.Bitmap;

			// create color map for indexed values from 0 to 255 based on function results
			const int colormap_size = 256;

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

				colormap[4 * t + bCoord] = pixel[0];
				colormap[4 * t + gCoord] = pixel[1];
				colormap[4 * t + rCoord] = pixel[2];
				colormap[4 * t + aCoord] = (byte)alpha;
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double fx = x;
					double fy = y;
					transformMatrix.TransformPoint(ref fx, ref fy);

					double b = -2 * ((fx - x0) * (x1 - x0) + (fy - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (fx - x0) * (fx - x0) + (fy - y0) * (fy - y0) - r0 * r0;

					double sVal;

					if (a == 0)
					{
						sVal = -c / b;
					}
					else
					{
						double delta = (b * b) - (4 * a * c);

						if (delta < 0)
						{
							continue;
						}

						double sqrtDelta = Math.Sqrt(delta);
						double s0, s1;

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

					int idx = (int)(sVal * 255);

					if (idx < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						idx = 0;
					}

					if (idx >= colormap_size)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						idx = 255;
					}

					// change only 4 bytes (change one pixel, 32bpp)
					Buffer.BlockCopy(colormap, idx * 4, bitmap[y], x * 4, 4);

				}
			}
		}

	}
}
