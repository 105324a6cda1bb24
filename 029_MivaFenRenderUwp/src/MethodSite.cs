/*
 * Rasterizes PDF shadings into pixel surfaces. It handles function-based, axial and radial
 * shadings, and triangle meshes read either vertex by vertex or a row at a time. Each kind has
 * three variants: strip surfaces with int rows, strip surfaces with byte rows, and whole surfaces
 * whose single int or byte buffer is chosen by type test. Function, axial and radial renderers map
 * every device pixel (i, j) back through an inverted matrix into shading space, colour it, and
 * leave pixels outside the shading untouched. Axial and radial renderers first build a colour
 * table of versionID entries and then index it per pixel. Mesh renderers decode vertices through
 * ViewScope and fill each triangle with ExtractResource, which uses EnableClient to find the edge
 * crossings on each scanline.
 */
using System;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Provides methods to render pdf shadings.
	/// </summary>
	internal class MethodSite
	{
		#region Fields

		/// <summary>
		/// Size of the colour lookup table built by the axial and radial renderers. Entry i is
		/// computed at i/256 of the domain, and per-pixel positions are scaled by 255 to pick an
		/// entry.
		/// </summary>
		internal const int versionID = 256;

		#endregion

		#region AxialShading1

		/// <summary>
		/// Combines the inverse of the passed matrix lastData with the inverse of the shading's
		/// Matrix entry, so a device pixel can be mapped straight into shading space. When the
		/// shading has no Matrix array, the matrix from the parameterless constructor is inverted
		/// instead.
		/// </summary>
		private static PdfMatrix UnregisterClient(GraphicShading versionID, PdfMatrix lastData)
		{
			PdfMatrix matrix = new PdfMatrix();
			// The Matrix array is read as six numbers in array order and passed to the
			// six-argument constructor.
			PdfCosArray m = versionID.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (m != null)
			{
				matrix = new PdfMatrix(
					m.GetElementAsNumber(0),
					m.GetElementAsNumber(1),
					m.GetElementAsNumber(2),
					m.GetElementAsNumber(3),
					m.GetElementAsNumber(4),
					m.GetElementAsNumber(5));
			}

			PdfMatrix ctm1 = new PdfMatrix(lastData);
			ctm1.Invert();

			PdfMatrix ctm2 = new PdfMatrix(matrix);
			ctm2.Invert();
			// Both inverses are computed before multiplying, so neither input matrix is modified:
			// lastData and the shading data are only copied from.
			ctm1.Multiply(ctm2, true);

			return ctm1;
		}

		/// <summary>
		/// Computes the x coordinate where a horizontal line crosses the segment between start and end points.
		/// </summary>
		private static bool EnableClient(int versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, ref double pathInstance)
		{
			// Writes into pathInstance the x where the horizontal line y = versionID crosses the
			// edge from (lastData, colorInitialized) to (reasonHeader, currentData), and returns
			// true only when it crosses. A horizontal edge has no single crossing point, so it
			// returns false.
			if (colorInitialized == currentData)
			{
				return false;
			}
			// The y range is half-open in either direction: the lower endpoint is included and the
			// upper one excluded. So a vertex where one edge ends and the next begins is counted
			// by only one of them.
			if (colorInitialized < currentData)
			{
				if (versionID < colorInitialized || versionID >= currentData)
				{
					return false;
				}
			}
			else
			{
				if (versionID < currentData || versionID >= colorInitialized)
				{
					return false;
				}
			}
			// Linear interpolation along the edge. For edge (0,0) to (10,10), y = 5 gives x = 5,
			// while y = 10 returns false because 10 is the excluded upper end.
			pathInstance = lastData + (reasonHeader - lastData) * (versionID - colorInitialized) / (currentData - colorInitialized);
			return true;
		}

		/// <summary>
		/// Renders pdf function based shading.
		/// </summary>
		internal static void ToggleView(GraphicShading versionID, PdfStripRenderingSurface<int> lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Function-based shading on a strip with int rows. Every pixel is mapped into shading
			// space and coloured from the shading's two-input function.
			PdfMatrix matrix = UnregisterClient(versionID, colorInitialized);
			if (matrix == null)
			{
				return;
			}

			// Domain is read as [x0 x1 y0 y1], with the unit square as default when absent. An
			// array with fewer than four entries draws nothing.
			PdfCosArray d = versionID.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (d.Length < 4)
			{
				return;
			}

			double x0 = d.GetElementAsNumber(0);
			double x1 = d.GetElementAsNumber(1);
			double y0 = d.GetElementAsNumber(2);
			double y1 = d.GetElementAsNumber(3);

			int width = lastData.Width;
			int height = lastData.Height;
			double[] pointValue = new double[2];
			double[] color;

			byte[] pixel = new byte[4];
			// Byte 3 holds the alpha taken from reasonHeader. ConvertToRgb fills the first three
			// bytes, which are used below as red, green and blue.
			pixel[3] = (byte)reasonHeader;

			int[][] bitmap = lastData.Bitmap;
			// Pixels are mapped by their integer coordinates (i, j) through the combined inverse
			// matrix.
			for (int j = 0; j < height; ++j)
			{
				for (int i = 0; i < width; ++i)
				{
					double xt = i;
					double yt = j;
					matrix.TransformPoint(ref xt, ref yt);
					// Points outside the domain rectangle are skipped, so those pixels keep
					// whatever the surface already held.
					if (xt < x0 || xt > x1 || yt < y0 || yt > y1)
					{
						continue;
					}

					pointValue[0] = xt;
					pointValue[1] = yt;
					// The function gets the two mapped coordinates as its input, unlike the axial
					// and radial renderers, which pass one parameter.
					color = versionID.CalculateColor(pointValue);

					versionID.ColorSpace.ConvertToRgb(color, 0, pixel, 0, currentData);
					// Packs alpha, red, green and blue into one int, highest byte first. For
					// example, alpha 255 with colour (255, 0, 0) gives 0xFFFF0000. Alpha above 127
					// makes the int negative but keeps that bit pattern.
					bitmap[j][i] = (reasonHeader << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
				}
			}
		}

		/// <summary>
		/// Renders pdf function based shading.
		/// </summary>
		internal static void ToggleView(GraphicShading versionID, PdfStripRenderingSurface<byte> lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Same mapping and domain test as the int-row variant, but the four colour bytes are
			// copied into a byte row.
			PdfMatrix matrix = UnregisterClient(versionID, colorInitialized);
			if (matrix == null)
			{
				return;
			}

			PdfCosArray d = versionID.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (d.Length < 4)
			{
				return;
			}

			double x0 = d.GetElementAsNumber(0);
			double x1 = d.GetElementAsNumber(1);
			double y0 = d.GetElementAsNumber(2);
			double y1 = d.GetElementAsNumber(3);

			int width = lastData.Width;
			int height = lastData.Height;
			double[] pointValue = new double[2];
			double[] color;

			byte[] pixel = new byte[4];
			pixel[3] = (byte)reasonHeader;

			byte[][] bitmap = lastData.Bitmap;
			for (int j = 0; j < height; ++j)
			{
				for (int i = 0; i < width; ++i)
				{
					double xt = i;
					double yt = j;
					matrix.TransformPoint(ref xt, ref yt);
					if (xt < x0 || xt > x1 || yt < y0 || yt > y1)
					{
						continue;
					}

					pointValue[0] = xt;
					pointValue[1] = yt;
					color = versionID.CalculateColor(pointValue);

					versionID.ColorSpace.ConvertToRgb(color, 0, pixel, 0, currentData);
					// Copies red, green, blue and alpha to byte offset i * 4 of row j; column 3,
					// for example, starts at byte 12.
					Buffer.BlockCopy(pixel, 0, bitmap[j], i << 2, 4);
				}
			}
		}

		/// <summary>
		/// Closes connection between axial shading.
		/// </summary>
		internal static void CloseConnection(GraphicShading versionID, PdfStripRenderingSurface<int> lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Axial shading on a strip with int rows. Coords must hold x0 y0 x1 y1; with fewer
			// than four entries nothing is drawn.
			PdfCosArray c = versionID.CosShading[PdfNames.Coords] as PdfCosArray;
			if (c == null || c.Length < 4)
			{
				return;
			}

			double x0 = c.GetElementAsNumber(0);
			double y0 = c.GetElementAsNumber(1);
			double x1 = c.GetElementAsNumber(2);
			double y1 = c.GetElementAsNumber(3);

			// Domain defaults to [0 1]. Only its first two entries are read, and an array shorter
			// than two keeps the default.
			double a = 0;
			double b = 1;
			PdfCosArray d = versionID.CosShading[PdfNames.Domain] as PdfCosArray;
			if (d != null)
			{
				if (d.Length > 1)
				{
					a = d.GetElementAsNumber(0);
					b = d.GetElementAsNumber(1);
				}
			}

			int width = lastData.Width;
			int height = lastData.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			// rate is the squared axis length. Dividing the dot product of (pixel - start) with
			// the axis by rate gives t = 0 at the start point and t = 1 at the end point.
			double rate = dx * dx + dy * dy;

			// Axial and radial renderers invert only the passed matrix; they do not read a Matrix
			// entry from the shading.
			PdfMatrix matrix = new PdfMatrix(colorInitialized);
			matrix.Invert();

			int[][] bitmap = lastData.Bitmap;

			// Byte positions inside each four-byte table entry: alpha 3, red 2, green 1, blue 0.
			// On a little-endian platform an entry read as an int matches the alpha, red, green,
			// blue packing that ToggleView writes.
			const int m = MethodSite.versionID;
			int index = 0x3;
			int i1 = 0x2;
			int i2 = 0x1;
			int i3 = 0x0;
			double[] value = new double[1];
			double[] color;
			byte[] pixel = new byte[m << 2];
			byte[] argb = new byte[3];
			// Entry i holds the colour at a + (b - a) * i / 256. With domain [0 1], entry 128 uses
			// 0.5 and the last entry uses 0.99609375.
			for (int i = 0; i < m; ++i)
			{
				value[0] = ((b - a) * i) / m + a;
				color = versionID.CalculateColor(value);

				versionID.ColorSpace.ConvertToRgb(color, 0, argb, 0, currentData);
				pixel[4 * i + index] = (byte)reasonHeader;
				pixel[4 * i + i1] = argb[0];
				pixel[4 * i + i2] = argb[1];
				pixel[4 * i + i3] = argb[2];
			}

			for (int j = 0; j < height; ++j)
			{
				for (int i = 0; i < width; ++i)
				{
					double xt = i;
					double yt = j;
					matrix.TransformPoint(ref xt, ref yt);
					// Projects the pixel onto the axis and scales to 0..255. For example, Coords 0
					// 0 100 0 and a pixel mapped to (50, 0) give 5000 / 10000 * 255 = 127.5,
					// truncated to 127. The cast truncates toward zero, so a projection slightly
					// below zero still yields 0.
					int s = (int)(((xt - x0) * dx + (yt - y0) * dy) / rate * (m - 1));
					// Before the start, Extend[0] decides whether the pixel takes entry 0 or stays
					// untouched. Past the end, Extend[1] decides in the same way with entry 255.
					if (s < 0)
					{
						if (!versionID.Extend[0])
						{
							continue;
						}
						s = 0;
					}
					else if (s >= m)
					{
						if (!versionID.Extend[1])
						{
							continue;
						}
						s = m - 1;
					}

					// Buffer.BlockCopy counts in bytes, so both offsets are byte offsets. Entry
					// 127 starts at byte 508, and column i of the int row starts at byte i * 4.
					Buffer.BlockCopy(pixel, s << 2, bitmap[j], i << 2, 4);
				}
			}
		}

		/// <summary>
		/// Closes connection between axial shading.
		/// </summary>
		internal static void CloseConnection(GraphicShading versionID, PdfStripRenderingSurface<byte> lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Axial shading on a strip with byte rows. The steps match the int-row variant; only
			// the byte order inside each entry differs.
			PdfCosArray c = versionID.CosShading[PdfNames.Coords] as PdfCosArray;
			if (c == null || c.Length < 4)
			{
				return;
			}

			double x0 = c.GetElementAsNumber(0);
			double y0 = c.GetElementAsNumber(1);
			double x1 = c.GetElementAsNumber(2);
			double y1 = c.GetElementAsNumber(3);

			double a = 0;
			double b = 1;
			PdfCosArray d = versionID.CosShading[PdfNames.Domain] as PdfCosArray;
			if (d != null)
			{
				if (d.Length > 1)
				{
					a = d.GetElementAsNumber(0);
					b = d.GetElementAsNumber(1);
				}
			}

			int width = lastData.Width;
			int height = lastData.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double rate = dx * dx + dy * dy;

			PdfMatrix matrix = new PdfMatrix(colorInitialized);
			matrix.Invert();

			// For byte rows, index holds red at 0, i1 green at 1, i2 blue at 2, and i3 alpha at 3.
			int index = 0x0;
			int i1 = 0x1;
			int i2 = 0x2;
			int i3 = 0x3;
			byte[][] bitmap = lastData.Bitmap;

			const int m = MethodSite.versionID;
			double[] value = new double[1];
			double[] color;
			byte[] pixel = new byte[m << 2];
			byte[] argb = new byte[3];
			for (int i = 0; i < m; ++i)
			{
				// Same sampling as the int-row variant: entry i is taken at a + (b - a) * i / 256.
				value[0] = ((b - a) * i) / m + a;
				color = versionID.CalculateColor(value);

				versionID.ColorSpace.ConvertToRgb(color, 0, argb, 0, currentData);
				pixel[4 * i + i3] = (byte)reasonHeader;
				pixel[4 * i + index] = argb[0];
				pixel[4 * i + i1] = argb[1];
				pixel[4 * i + i2] = argb[2];
			}

			for (int j = 0; j < height; ++j)
			{
				for (int i = 0; i < width; ++i)
				{
					double xt = i;
					double yt = j;
					matrix.TransformPoint(ref xt, ref yt);
					// Same projection and truncation as the int-row variant. The clamping that
					// follows depends on Extend in the same way.
					int s = (int)(((xt - x0) * dx + (yt - y0) * dy) / rate * (m - 1));
					if (s < 0)
					{
						if (!versionID.Extend[0])
						{
							continue;
						}
						s = 0;
					}
					else if (s >= m)
					{
						if (!versionID.Extend[1])
						{
							continue;
						}
						s = m - 1;
					}

					Buffer.BlockCopy(pixel, s << 2, bitmap[j], i << 2, 4);
				}
			}
		}
		#endregion

		#region RadialShading

		/// <summary>
		/// Hides the radial shading registry.
		/// </summary>
		internal static void HideRegistry(GraphicShading versionID, PdfStripRenderingSurface<int> lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Radial shading on a strip with int rows. Coords must hold x0 y0 r0 x1 y1 r1; fewer
			// than six entries draw nothing.
			PdfCosArray c = versionID.CosShading[PdfNames.Coords] as PdfCosArray;
			if (c == null || c.Length < 6)
			{
				return;
			}

			double x0 = c.GetElementAsNumber(0);
			double y0 = c.GetElementAsNumber(1);
			double r0 = c.GetElementAsNumber(2);
			double x1 = c.GetElementAsNumber(3);
			double y1 = c.GetElementAsNumber(4);
			double r1 = c.GetElementAsNumber(5);

			double a = 0;
			double b = 1;
			PdfCosArray d = versionID.CosShading[PdfNames.Domain] as PdfCosArray;
			if (d != null)
			{
				if (d.Length > 1)
				{
					a = d.GetElementAsNumber(0);
					b = d.GetElementAsNumber(1);
				}
			}

			// A point p lies on the circle with centre c0 + t(c1 - c0) and radius r0 + t(r1 - r0)
			// when rate * t² + r * t + s = 0. rate is that equation's squared-t coefficient, |c1 -
			// c0|² - (r1 - r0)², and it is the same for every pixel.
			double rate = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = lastData.Width;
			int height = lastData.Height;

			PdfMatrix matrix = new PdfMatrix(colorInitialized);
			matrix.Invert();

			// mark is set only when the start circle strictly contains the end circle, that is,
			// when the centre distance is less than r0 - r1. In that case the smaller root is
			// preferred below.
			bool mark = false;
			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					mark = true;
				}
			}


			// Same byte positions as the axial int-row table: alpha 3, red 2, green 1, blue 0.
			int i1 = 0x2;
			int i2 = 0x1;
			int i3 = 0x0;
			int index = 0x3;
			int[][] bitmap = lastData.Bitmap;

			const int m = MethodSite.versionID;
			double[] value = new double[1];
			double[] color;
			byte[] pixel = new byte[m << 2];

			byte[] argb = new byte[3];
			// Builds the same 256-entry table as the axial renderers, sampled over the domain [a,
			// b].
			for (int i = 0;i< m;++i)
			{
				value[0] = ((b - a) * i) / m + a;
				color = versionID.CalculateColor(value);

				versionID.ColorSpace.ConvertToRgb(color, 0, argb, 0, currentData);
				pixel[4 * i + index] = (byte)reasonHeader;
				pixel[4 * i + i1] = argb[0];
				pixel[4 * i + i2] = argb[1];
				pixel[4 * i + i3] = argb[2];
			}

			for (int j = 0; j < height; ++j)
			{
				for (int i = 0; i < width; ++i)
				{
					double xt = i;
					double yt = j;
					matrix.TransformPoint(ref xt, ref yt);

					// r and s are the pixel-dependent linear and constant coefficients from
					// expanding |p - c(t)|² = (r0 + t(r1 - r0))².
					double r = -2 * ((xt - x0) * (x1 - x0) + (yt - y0) * (y1 - y0) + r0 * (r1 - r0));
					double s = (xt - x0) * (xt - x0) + (yt - y0) * (yt - y0) - r0 * r0;

					double k;
					// When rate is zero the equation is linear, and the single solution is -s / r.
					if (rate == 0)
					{
						k = -s / r;
					}
					else
					{
						double d1 = r * r - 4 * rate * s;
						// A negative discriminant means no circle of the family passes through the
						// point, so the pixel is left untouched.
						if (d1 < 0)
						{
							continue;
						}

						double d2 = Math.Sqrt(d1);
						double u1, u2;
						// Dividing by a negative 2 * rate reverses the order of the roots, so the
						// swap keeps u1 <= u2 in both branches.
						if (rate > 0)
						{
							u1 = (-r - d2) / (2 * rate);
							u2 = (-r + d2) / (2 * rate);
						}
						else
						{
							u2 = (-r - d2) / (2 * rate);
							u1 = (-r + d2) / (2 * rate);
						}
						// With mark set, the smaller root is taken when it is non-negative or the
						// start is extended. Otherwise the larger root is taken when it is at most
						// 1 or the end is extended, falling back to the smaller one.
						if (mark)
						{
							if (u1 >= 0 || versionID.Extend[0])
							{
								k = u1;
							}
							else
							{
								k = u2;
							}
						}
						else
						{
							if (u2 <= 1 || versionID.Extend[1])
							{
								k = u2;
							}
							else
							{
								k = u1;
							}
						}

						// A root that gives a negative radius does not describe a real circle, so
						// the pixel is skipped.
						if (r0 + k * (r1 - r0) < 0)
						{
							continue;
						}
					}

					// Worked example: both centres at the origin, r0 = 0, r1 = 100, pixel at
					// distance 50. Then rate = -10000, r = 0 and s = 2500, giving roots 0.5 and
					// -0.5. k = 0.5 and entry (int)(0.5 * 255) = 127.
					int z = (int)(k * (m - 1));
					// Out-of-range entries are clamped only when the matching Extend flag is set;
					// otherwise the pixel is skipped. The two checks are separate, but at most one
					// can apply.
					if (z < 0)
					{
						if (!versionID.Extend[0])
						{
							continue;
						}
						z = 0;
					}
					if (z >= m)
					{
						if (!versionID.Extend[1])
						{
							continue;
						}
						z = m - 1;
					}

					// Copies the four table bytes to byte offset i * 4 of int row j.
					Buffer.BlockCopy(pixel, z << 2, bitmap[j], i << 2, 4);
				}
			}
		}

		/// <summary>
		/// Hides the radial shading registry.
		/// </summary>
		internal static void HideRegistry(GraphicShading versionID, PdfStripRenderingSurface<byte> lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Radial shading on a strip with byte rows. The root selection matches the int-row
			// variant; table entries are stored red, green, blue, alpha.
			PdfCosArray c = versionID.CosShading[PdfNames.Coords] as PdfCosArray;
			if (c == null || c.Length < 6)
			{
				return;
			}

			double x0 = c.GetElementAsNumber(0);
			double y0 = c.GetElementAsNumber(1);
			double r0 = c.GetElementAsNumber(2);
			double x1 = c.GetElementAsNumber(3);
			double y1 = c.GetElementAsNumber(4);
			double r1 = c.GetElementAsNumber(5);

			double a = 0;
			double b = 1;
			PdfCosArray d = versionID.CosShading[PdfNames.Domain] as PdfCosArray;
			if (d != null)
			{
				if (d.Length > 1)
				{
					a = d.GetElementAsNumber(0);
					b = d.GetElementAsNumber(1);
				}
			}

			double rate = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = lastData.Width;
			int height = lastData.Height;

			PdfMatrix matrix = new PdfMatrix(colorInitialized);
			matrix.Invert();

			bool mark = false;
			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					mark = true;
				}
			}


			int index = 0x0;
			int i1 = 0x1;
			int i2 = 0x2;
			int i3 = 0x3;
			byte[][] bitmap = lastData.Bitmap;

			const int m = MethodSite.versionID;
			double[] value = new double[1];
			double[] color;
			byte[] pixel = new byte[m << 2];

			byte[] argb = new byte[3];
			for (int i = 0; i < m; ++i)
			{
				value[0] = ((b - a) * i) / m + a;
				color = versionID.CalculateColor(value);

				versionID.ColorSpace.ConvertToRgb(color, 0, argb, 0, currentData);
				pixel[4 * i + i3] = (byte)reasonHeader;
				pixel[4 * i + index] = argb[0];
				pixel[4 * i + i1] = argb[1];
				pixel[4 * i + i2] = argb[2];
			}

			for (int j = 0; j < height; ++j)
			{
				for (int i = 0; i < width; ++i)
				{
					double xt = i;
					double yt = j;
					matrix.TransformPoint(ref xt, ref yt);

					// Same quadratic coefficients as the int-row variant. The branches below
					// handle zero, negative and positive rate in the same way.
					double r = -2 * ((xt - x0) * (x1 - x0) + (yt - y0) * (y1 - y0) + r0 * (r1 - r0));
					double s = (xt - x0) * (xt - x0) + (yt - y0) * (yt - y0) - r0 * r0;

					double k;
					if (rate == 0)
					{
						k = -s / r;
					}
					else
					{
						double d1 = r * r - 4 * rate * s;
						if (d1 < 0)
						{
							continue;
						}

						double d2 = Math.Sqrt(d1);
						double u1, u2;
						if (rate > 0)
						{
							u1 = (-r - d2) / (2 * rate);
							u2 = (-r + d2) / (2 * rate);
						}
						else
						{
							u2 = (-r - d2) / (2 * rate);
							u1 = (-r + d2) / (2 * rate);
						}
						if (mark)
						{
							if (u1 >= 0 || versionID.Extend[0])
							{
								k = u1;
							}
							else
							{
								k = u2;
							}
						}
						else
						{
							if (u2 <= 1 || versionID.Extend[1])
							{
								k = u2;
							}
							else
							{
								k = u1;
							}
						}

						if (r0 + k * (r1 - r0) < 0)
						{
							continue;
						}
					}

					int z = (int)(k * (m - 1));
					if (z < 0)
					{
						if (!versionID.Extend[0])
						{
							continue;
						}
						z = 0;
					}
					if (z >= m)
					{
						if (!versionID.Extend[1])
						{
							continue;
						}
						z = m - 1;
					}

					Buffer.BlockCopy(pixel, z << 2, bitmap[j], i << 2, 4);
				}
			}
		}

		#endregion

		#region FreeStyleShading

		/// <summary>
		/// Rebuilds the shading activity.
		/// </summary>
		internal static void RebuildActivity(GraphicShading versionID, PdfStripRenderingSurface<int> lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Triangle mesh read vertex by vertex into a strip with int rows. SortImage must
			// succeed before any vertex is read, and reading continues until ReduceComponent
			// becomes true.
			ViewScope streamTriangle = new ViewScope();
			if (!streamTriangle.SortImage(versionID))
			{
				return;
			}

			EditorManager[] vertices = {
					new EditorManager(),
					new EditorManager(),
					new EditorManager()
				};
			while (!streamTriangle.ReduceComponent)
			{
				EditorManager vertex = new EditorManager();
				// CleanServer fills the new vertex, using the passed matrix and currentData, and
				// returns a flag that decides how the vertex joins the previous triangle.
				int result = streamTriangle.CleanServer(vertex, colorInitialized, currentData);

				// Flag 0 starts a fresh triangle: this vertex becomes the first, and two more
				// reads overwrite slots 1 and 2 in place. Their return values are not checked.
				if (result == 0)
				{
					vertices[0] = vertex;
					for (int i = 1; i < 3; ++i)
					{
						streamTriangle.CleanServer(vertices[i], colorInitialized, currentData);
					}
				}
				else
				{
					// Flag 1 keeps the last two vertices and drops the first. Any other flag keeps
					// the first vertex and the previous third one, so the new triangle shares
					// those two.
					if (result == 1)
					{
						vertices[0] = vertices[1];
					}
					vertices[1] = vertices[2];
					vertices[2] = vertex;
				}

				// Each triangle is filled as soon as its three vertices are known. Slots are
				// replaced by fresh objects rather than changed, so an earlier vertex kept in a
				// slot keeps its values.
				ExtractResource(lastData, reasonHeader, vertices);
			}
		}

		/// <summary>
		/// Rebuilds the shading activity.
		/// </summary>
		internal static void RebuildActivity(GraphicShading versionID, PdfStripRenderingSurface<byte> lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Same vertex handling as the int-row variant, filling byte rows instead.
			ViewScope streamTriangle = new ViewScope();
			if (!streamTriangle.SortImage(versionID))
			{
				return;
			}

			EditorManager[] vertices = {
					new EditorManager(),
					new EditorManager(),
					new EditorManager()
				};
			while (!streamTriangle.ReduceComponent)
			{
				EditorManager vertex = new EditorManager();
				int result = streamTriangle.CleanServer(vertex, colorInitialized, currentData);

				if (result == 0)
				{
					vertices[0] = vertex;
					for (int i = 1; i < 3; ++i)
					{
						// The flag returned for the two follow-up vertices is ignored.
						int z = streamTriangle.CleanServer(vertices[i], colorInitialized, currentData);
					}
				}
				else
				{
					if (result == 1)
					{
						vertices[0] = vertices[1];
					}
					vertices[1] = vertices[2];
					vertices[2] = vertex;
				}

				ExtractResource(lastData, reasonHeader, vertices);
			}
		}

		/// <summary>
		/// Registers sub shading of shading.  
		/// </summary>
		internal static void RegisterView(GraphicShading versionID, PdfStripRenderingSurface<int> lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Mesh read a row at a time into a strip with int rows. VerticesPerRow defaults to 0,
			// and fewer than two vertices per row make no cells, so nothing is drawn.
			int countV = (int)versionID.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (countV < 2)
			{
				return;
			}

			ViewScope streamTriangle = new ViewScope();
			if (!streamTriangle.SortImage(versionID))
			{
				return;
			}

			// Room for two rows of countV vertices each; the halves take turns holding the
			// previous row and the row being read.
			EditorManager[] vertices = new EditorManager[countV << 1];
			for (int i = 0; i < vertices.Length; ++i)
			{
				vertices[i] = new EditorManager();
			}

			// The first row goes into slots 0 to countV - 1. If it cannot be read, nothing is
			// drawn.
			if (!streamTriangle.BuildAction(vertices, 0, countV, colorInitialized, currentData))
			{
				return;
			}

			// j names the half holding the previous row; index is the other half, which receives
			// the next row.
			int j = 0;
			while (true)
			{
				int lumpIndex = j * countV;
				int index = (1 - j) * countV;

				// This failed read is the loop's only exit, so drawing stops at the first row
				// BuildAction cannot supply.
				if (!streamTriangle.BuildAction(vertices, index, countV, colorInitialized, currentData))
				{
					return;
				}

				EditorManager[] facets = new EditorManager[3];
				// Each cell between columns i - 1 and i becomes two triangles. With countV = 3 and
				// j = 0, column 1 gives (v1, v3, v0) and (v1, v3, v4), and column 2 gives (v2, v4,
				// v1) and (v2, v4, v5).
				for (int i = 1; i < countV; ++i)
				{
					facets[0] = vertices[lumpIndex + i];
					facets[1] = vertices[index + i - 1];
					facets[2] = vertices[lumpIndex + i - 1];

					ExtractResource(lastData, reasonHeader, facets);

					facets[2] = vertices[index + i];

					ExtractResource(lastData, reasonHeader, facets);
				}

				// Swapping halves makes the row just read the previous row, so no vertices are
				// copied between rows.
				j = 1 - j;
			}
		}

		/// <summary>
		/// Registers sub shading of shading.  
		/// </summary>
		internal static void RegisterView(GraphicShading versionID, PdfStripRenderingSurface<byte> lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Same row-pair handling as the int-row variant, filling byte rows instead.
			int countV = (int)versionID.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (countV < 2)
			{
				return;
			}

			ViewScope streamTriangle = new ViewScope();
			if (!streamTriangle.SortImage(versionID))
			{
				return;
			}

			EditorManager[] vertices = new EditorManager[countV << 1];
			for (int i = 0; i < vertices.Length; ++i)
			{
				vertices[i] = new EditorManager();
			}

			if (!streamTriangle.BuildAction(vertices, 0, countV, colorInitialized, currentData))
			{
				return;
			}

			int j = 0;
			while (true)
			{
				int lumpIndex = j * countV;
				int index = (1 - j) * countV;

				if (!streamTriangle.BuildAction(vertices, index, countV, colorInitialized, currentData))
				{
					return;
				}

				EditorManager[] facets = new EditorManager[3];
				for (int i = 1; i < countV; ++i)
				{
					facets[0] = vertices[lumpIndex + i];
					facets[1] = vertices[index + i - 1];
					facets[2] = vertices[lumpIndex + i - 1];

					ExtractResource(lastData, reasonHeader, facets);

					facets[2] = vertices[index + i];

					ExtractResource(lastData, reasonHeader, facets);
				}

				j = 1 - j;
			}
		}

		/// <summary>
		/// Extracts resource of facet.
		/// </summary>
		private static void ExtractResource(PdfStripRenderingSurface<int> versionID, int lastData, EditorManager[] colorInitialized)
		{
			// Fills one triangle with colours interpolated across it. Each vertex's versionID and
			// lastData serve as x and y. Its colorInitialized, reasonHeader and currentData are
			// three channel values, interpolated along the edges and then across each row.
			double minY = colorInitialized[0].lastData, maxY = colorInitialized[0].lastData;
			for (int i = 1; i < 3; ++i)
			{
				if (minY > colorInitialized[i].lastData)
				{
					minY = colorInitialized[i].lastData;
				}

				if (maxY < colorInitialized[i].lastData)
				{
					maxY = colorInitialized[i].lastData;
				}
			}

			// A triangle with no height covers no scanline and is skipped; this also keeps the
			// edge divisions below away from zero.
			if (minY == maxY)
			{
				return;
			}

			// Rows run from the floor of the lowest y to the ceiling of the highest, clamped to 0
			// and to height - 1.
			int t = (int)Math.Floor(minY), b = (int)Math.Ceiling(maxY);
			if (t < 0)
			{
				t = 0;
			}

			int width = versionID.Width;
			int height = versionID.Height;

			byte[] pixel = new byte[4];

			double[] valueX = new double[3];
			double[] valueC = new double[3];
			double[] valueH = new double[3];
			double[] valueL = new double[3];

			// The three channels go to bytes 2, 1 and 0 (red, green, blue), and alpha goes to byte
			// 3, matching the int packing elsewhere.
			int i1 = 0x2;
			int i2 = 0x1;
			int i3 = 0x0;

			int index = 0x3;

			int[][] bitmap = versionID.Bitmap;

			// Alpha is the same for every pixel of the triangle, so it is written once.
			pixel[index] = (byte)lastData;

			if (b >= height)
			{
				b = height - 1;
			}
			for (int y = t; y <= b; ++y)
			{
				int x, l, i, j;
				int n = 0;
				for (i = 0; i < 3; ++i)
				{
					EditorManager vertex0 = colorInitialized[i], vertex1 = colorInitialized[(i + 1) % 3];
					// For each edge that crosses row y, the crossing x and the three channel
					// values at that height are stored in the next free slot n.
					if (EnableClient(y, vertex0.versionID, vertex0.lastData, vertex1.versionID, vertex1.lastData, ref valueX[n]))
					{
						valueC[n] = vertex0.colorInitialized + ((vertex1.colorInitialized - vertex0.colorInitialized) * (y - vertex0.lastData) / (vertex1.lastData - vertex0.lastData));
						valueH[n] = vertex0.reasonHeader + ((vertex1.reasonHeader - vertex0.reasonHeader) * (y - vertex0.lastData) / (vertex1.lastData - vertex0.lastData));
						valueL[n++] = vertex0.currentData + ((vertex1.currentData - vertex0.currentData) * (y - vertex0.lastData) / (vertex1.lastData - vertex0.lastData));
					}
				}
				// Only rows crossed by exactly two edges are drawn.
				if (n == 2)
				{
					// The left crossing is rounded down and the right one up, and i and j record
					// which slot holds the left and right channel values.
					if (valueX[0] < valueX[1])
					{
						x = (int)Math.Floor(valueX[0]);
						l = (int)Math.Ceiling(valueX[1]);
						i = 0;
						j = 1;
					}
					else
					{
						x = (int)Math.Floor(valueX[1]);
						l = (int)Math.Ceiling(valueX[0]);
						i = 1;
						j = 0;
					}

					// The span is clipped to columns 0 to width; right is exclusive.
					int left = x;
					int right = l;
					if (left < 0)
					{
						left = 0;
					}
					if (right > width)
					{
						right = width;
					}

					// Per-column channel steps over the unclipped span of l - x columns. For
					// example, red 0 to 1 across 4 columns steps 0.25.
					double dC=(valueC[j] - valueC[i]) / (l - x);
					double dH=(valueH[j] - valueH[i]) / (l - x);
					double dL=(valueL[j] - valueL[i]) / (l - x);

					// When the left edge is clipped, the start values are advanced by the skipped
					// columns so the gradient stays aligned with the unclipped span.
					double cPtr= valueC[i] + (left - x) * dC;
					double hPtr= valueH[i] + (left - x) * dH;
					double lPtr=valueL[i] + (left - x) * dL;

					for (int k = left; k < right; ++k)
					{
						cPtr += dC;
						hPtr += dH;
						lPtr += dL;

						// Channel values are scaled by 255 and rounded, so 0.5 becomes 128 and 1.0
						// becomes 255.
						pixel[i1] = (byte)(cPtr * 0xFF + 0.5);
						pixel[i2] = (byte)(hPtr * 0xFF + 0.5);
						pixel[i3] = (byte)(lPtr * 0xFF + 0.5);

						// Column k of the int row starts at byte k * 4.
						Buffer.BlockCopy(pixel, 0, bitmap[y], k << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Extracts resource of facet.
		/// </summary>
		private static void ExtractResource(PdfStripRenderingSurface<byte> versionID, int lastData, EditorManager[] colorInitialized)
		{
			// Same scanline fill as the int-row variant, writing into byte rows.
			double minY = colorInitialized[0].lastData, maxY = colorInitialized[0].lastData;
			for (int i = 1; i < 3; ++i)
			{
				if (minY > colorInitialized[i].lastData)
				{
					minY = colorInitialized[i].lastData;
				}

				if (maxY < colorInitialized[i].lastData)
				{
					maxY = colorInitialized[i].lastData;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int t = (int)Math.Floor(minY), b = (int)Math.Ceiling(maxY);
			if (t < 0)
			{
				t = 0;
			}

			int width = versionID.Width;
			int height = versionID.Height;

			byte[] pixel = new byte[4];

			double[] valueX = new double[3];
			double[] valueC = new double[3];
			double[] valueH = new double[3];
			double[] valueL = new double[3];

			// For byte rows the channels go to bytes 0, 1 and 2, and alpha to byte 3.
			int i1 = 0x0;
			int i2 = 0x1;
			int i3 = 0x2;

			int index = 0x3;

			byte[][] bitmap = versionID.Bitmap;

			pixel[index] = (byte)lastData;

			if (b >= height)
			{
				b = height - 1;
			}
			for (int y = t; y <= b; ++y)
			{
				int x, l, i, j;
				int n = 0;
				for (i = 0; i < 3; ++i)
				{
					EditorManager vertex0 = colorInitialized[i], vertex1 = colorInitialized[(i + 1) % 3];
					if (EnableClient(y, vertex0.versionID, vertex0.lastData, vertex1.versionID, vertex1.lastData, ref valueX[n]))
					{
						valueC[n] = vertex0.colorInitialized + ((vertex1.colorInitialized - vertex0.colorInitialized) * (y - vertex0.lastData) / (vertex1.lastData - vertex0.lastData));
						valueH[n] = vertex0.reasonHeader + ((vertex1.reasonHeader - vertex0.reasonHeader) * (y - vertex0.lastData) / (vertex1.lastData - vertex0.lastData));
						valueL[n++] = vertex0.currentData + ((vertex1.currentData - vertex0.currentData) * (y - vertex0.lastData) / (vertex1.lastData - vertex0.lastData));
					}
				}
				if (n == 2)
				{
					if (valueX[0] < valueX[1])
					{
						x = (int)Math.Floor(valueX[0]);
						l = (int)Math.Ceiling(valueX[1]);
						i = 0;
						j = 1;
					}
					else
					{
						x = (int)Math.Floor(valueX[1]);
						l = (int)Math.Ceiling(valueX[0]);
						i = 1;
						j = 0;
					}

					int left = x;
					int right = l;
					if (left < 0)
					{
						left = 0;
					}
					if (right > width)
					{
						right = width;
					}

					// Same per-column steps over the unclipped span as the int-row variant.
					double dC = (valueC[j] - valueC[i]) / (l - x);
					double dH = (valueH[j] - valueH[i]) / (l - x);
					double dL = (valueL[j] - valueL[i]) / (l - x);

					double cPtr = valueC[i] + (left - x) * dC;
					double hPtr = valueH[i] + (left - x) * dH;
					double lPtr = valueL[i] + (left - x) * dL;

					for (int k = left; k < right; ++k)
					{
						cPtr += dC;
						hPtr += dH;
						lPtr += dL;

						pixel[i1] = (byte)(cPtr * 0xFF + 0.5);
						pixel[i2] = (byte)(hPtr * 0xFF + 0.5);
						pixel[i3] = (byte)(lPtr * 0xFF + 0.5);

						Buffer.BlockCopy(pixel, 0, bitmap[y], k << 2, 4);
					}
				}
			}
		}

		#endregion

		#region SubViews

		/// <summary>
		/// Renders pdf function based shading on a whole surface.
		/// </summary>
		internal static void ToggleView(GraphicShading versionID, PdfRenderingSurface lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Function-based shading on a whole surface. The buffer is chosen by type test; a
			// surface of neither type is left unchanged.
			PdfMatrix matrix = UnregisterClient(versionID, colorInitialized);
			if (matrix == null)
			{
				return;
			}

			PdfCosArray d = versionID.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (d.Length < 4)
			{
				return;
			}

			double x0 = d.GetElementAsNumber(0);
			double x1 = d.GetElementAsNumber(1);
			double y0 = d.GetElementAsNumber(2);
			double y1 = d.GetElementAsNumber(3);

			int width = lastData.Width;
			int height = lastData.Height;

			double[] pointValue = new double[2];
			double[] color;

			byte[] pixel = new byte[4];
			pixel[3] = (byte)reasonHeader;

			// The int buffer holds one int per pixel, so pos advances by one and row j starts at j
			// * width.
			PdfIntRenderingSurface int32RenderingSurface = lastData as PdfIntRenderingSurface;
			if (int32RenderingSurface != null)
			{
				int[] bitmap = int32RenderingSurface.Bitmap;

				for (int j = 0, pos = 0; j < height; ++j)
				{
					for (int i = 0; i < width; ++i, ++pos)
					{
						double xt = i;
						double yt = j;
						matrix.TransformPoint(ref xt, ref yt);
						if (xt < x0 || xt > x1 || yt < y0 || yt > y1)
						{
							continue;
						}

						pointValue[0] = xt;
						pointValue[1] = yt;
						color = versionID.CalculateColor(pointValue);

						versionID.ColorSpace.ConvertToRgb(color, 0, pixel, 0, currentData);
						// Same alpha, red, green, blue packing as the strip variant.
						bitmap[pos] = (reasonHeader << 24) + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
					}
				}

				return;
			}

			// The byte buffer holds four bytes per pixel, so pos advances by four.
			PdfByteRenderingSurface byteRenderingSurface = lastData as PdfByteRenderingSurface;
			if (byteRenderingSurface != null)
			{
				byte[] bitmap = byteRenderingSurface.Bitmap;

				for (int j = 0, pos = 0; j < height; ++j)
				{
					for (int i = 0; i < width; ++i, pos += 4)
					{
						double xt = i;
						double yt = j;
						matrix.TransformPoint(ref xt, ref yt);

						if (xt < x0 || xt > x1 || yt < y0 || yt > y1)
						{
							continue;
						}

						pointValue[0] = xt;
						pointValue[1] = yt;
						color = versionID.CalculateColor(pointValue);

						versionID.ColorSpace.ConvertToRgb(color, 0, pixel, 0, currentData);
						// Copies red, green, blue and alpha to byte offset pos.
						Buffer.BlockCopy(pixel, 0, bitmap, pos, 4);
					}
				}
			}
		}

		/// <summary>
		/// Closes connection between axial shading.
		/// </summary>
		internal static void CloseConnection(GraphicShading versionID, PdfRenderingSurface lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Axial shading on a whole surface, with the same projection and Extend handling as
			// the strip variants.
			PdfCosArray c = versionID.CosShading[PdfNames.Coords] as PdfCosArray;
			if (c == null || c.Length < 4)
			{
				return;
			}

			double x0 = c.GetElementAsNumber(0);
			double y0 = c.GetElementAsNumber(1);
			double x1 = c.GetElementAsNumber(2);
			double y1 = c.GetElementAsNumber(3);

			double a = 0;
			double b = 1;
			PdfCosArray d = versionID.CosShading[PdfNames.Domain] as PdfCosArray;
			if (d != null)
			{
				if (d.Length > 1)
				{
					a = d.GetElementAsNumber(0);
					b = d.GetElementAsNumber(1);
				}
			}

			int width = lastData.Width;
			int height = lastData.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double rate = dx * dx + dy * dy;

			PdfMatrix matrix = new PdfMatrix(colorInitialized);
			matrix.Invert();

			// data is typed as Array so that one BlockCopy path serves both buffer types. The byte
			// positions are set according to which surface type matched.
			Array data = null;

			int index = 0x0;
			int i1 = 0x0;
			int i2 = 0x0;
			int i3 = 0x0;

			PdfIntRenderingSurface int32RenderingSurface = lastData as PdfIntRenderingSurface;
			if (int32RenderingSurface != null)
			{
				data = int32RenderingSurface.Bitmap;
				index = 3;
				i1 = 2;
				i2 = 1;
				i3 = 0;
			}
			else
			{
				PdfByteRenderingSurface byteRenderingSurface = lastData as PdfByteRenderingSurface;
				if (byteRenderingSurface != null)
				{
					i1 = 0;
					i2 = 1;
					i3 = 2;
					index = 3;
					data = byteRenderingSurface.Bitmap;
				}
			}
			
			// When the surface is neither type, data stays null and nothing is drawn.
			if (data != null)
			{
				double[] value = new double[1];
				double[] color;

				const int m = MethodSite.versionID;
				byte[] pixel = new byte[m << 2];

				byte[] argb = new byte[3];
				for (int i = 0; i < m; ++i)
				{
					value[0] = ((b - a) * i) / m + a;
					color = versionID.CalculateColor(value);

					versionID.ColorSpace.ConvertToRgb(color, 0, argb, 0, currentData);
					pixel[4 * i + index] = (byte)reasonHeader;
					pixel[4 * i + i1] = argb[0];
					pixel[4 * i + i2] = argb[1];
					pixel[4 * i + i3] = argb[2];
				}

				// pos is a byte offset for both buffers, because BlockCopy counts bytes; row j
				// begins at j * width * 4.
				for (int j = 0, pos = 0; j < height; ++j)
				{
					for (int i = 0; i < width; ++i, pos += 4)
					{
						double xt = i;
						double yt = j;
						matrix.TransformPoint(ref xt, ref yt);
						// Same projection as the strip variants: t scaled by 255 and truncated
						// toward zero.
						int n = (int)(((xt - x0) * dx + (yt - y0) * dy) / rate * (m - 1));
						if (n < 0)
						{
							if (!versionID.Extend[0])
							{
								continue;
							}

							n = 0;
						}
						else if (n >= m)
						{
							if (!versionID.Extend[1])
							{
								continue;
							}

							n = m-1;
						}

						// Copies the chosen four-byte entry to the pixel's byte offset pos.
						Buffer.BlockCopy(pixel, n << 2, data, pos, 4);
					}
				}
			}
		}

		/// <summary>
		/// Hides the radial shading registry.
		/// </summary>
		internal static void HideRegistry(GraphicShading versionID, PdfRenderingSurface lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Radial shading on a whole surface, with the same quadratic and root selection as the
			// strip variants.
			PdfCosArray c = versionID.CosShading[PdfNames.Coords] as PdfCosArray;
			if (c == null || c.Length < 6)
			{
				return;
			}

			double x0 = c.GetElementAsNumber(0);
			double y0 = c.GetElementAsNumber(1);
			double r0 = c.GetElementAsNumber(2);
			double x1 = c.GetElementAsNumber(3);
			double y1 = c.GetElementAsNumber(4);
			double r1 = c.GetElementAsNumber(5);

			double a = 0;
			double b = 1;
			PdfCosArray d = versionID.CosShading[PdfNames.Domain] as PdfCosArray;
			if (d != null)
			{
				if (d.Length > 1)
				{
					a = d.GetElementAsNumber(0);
					b = d.GetElementAsNumber(1);
				}
			}

			double rate = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = lastData.Width;
			int height = lastData.Height;

			PdfMatrix matrix = new PdfMatrix(colorInitialized);
			matrix.Invert();

			bool mark = false;
			if (r0 > r1)
			{
				if (Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					mark = true;
				}
			}

			// As in the axial whole-surface renderer, byte positions and the buffer depend on
			// which surface type matched.
			Array data = null;

			int index = 0x0;
			int i1 = 0x0;
			int i2 = 0x0;
			int i3 = 0x0;

			PdfIntRenderingSurface int32RenderingSurface = lastData as PdfIntRenderingSurface;
			if (int32RenderingSurface != null)
			{
				data = int32RenderingSurface.Bitmap;
				i1 = 2;
				i2 = 1;
				i3 = 0;
				index = 3;
			}
			else
			{
				PdfByteRenderingSurface byteRenderingSurface = lastData as PdfByteRenderingSurface;
				if (byteRenderingSurface != null)
				{
					i1 = 0;
					i2 = 1;
					i3 = 2;
					index = 3;
					data = byteRenderingSurface.Bitmap;
				}
			}
			
			// When neither surface type matched, nothing is drawn.
			if (data != null)
			{
				const int m = MethodSite.versionID;
				double[] value = new double[1];
				double[] color;
				byte[] pixel = new byte[m << 2];

				byte[] argb = new byte[3];
				for (int i = 0; i < m; ++i)
				{
					value[0] = ((b - a) * i) / m + a;
					color = versionID.CalculateColor(value);

					versionID.ColorSpace.ConvertToRgb(color, 0, argb, 0, currentData);
					pixel[4 * i + index] = (byte)reasonHeader;
					pixel[4 * i + i1] = argb[0];
					pixel[4 * i + i2] = argb[1];
					pixel[4 * i + i3] = argb[2];
				}

				for (int j = 0, pos = 0; j < height; ++j)
				{
					for (int i = 0; i < width; ++i, pos += 4)
					{
						double xt = i;
						double yt = j;
						matrix.TransformPoint(ref xt, ref yt);

						// Same pixel-dependent coefficients r and s as the strip variants.
						double r = -2 * ((xt - x0) * (x1 - x0) + (yt - y0) * (y1 - y0) + r0 * (r1 - r0));
						double s = (xt - x0) * (xt - x0) + (yt - y0) * (yt - y0) - r0 * r0;

						double k; 
						if (rate == 0)
						{
							k = -s / r;
						}
						else
						{
							double d1 = r * r - 4 * rate * s;
							if (d1 < 0)
							{
								continue;
							}

							double d2 = Math.Sqrt(d1);
							double u1, u2;
							if (rate > 0)
							{
								u1 = (-r - d2) / (2 * rate);
								u2 = (-r + d2) / (2 * rate);
							}
							else
							{
								u2 = (-r - d2) / (2 * rate);
								u1 = (-r + d2) / (2 * rate);
							}

							// Same root selection: the smaller root when the start circle contains
							// the end circle, otherwise the larger root when usable.
							if (mark)
							{
								if (u1 >= 0 || versionID.Extend[0])
								{
									k = u1;
								}
								else
								{
									k = u2;
								}
							}
							else
							{
								if (u2 <= 1 || versionID.Extend[1])
								{
									k = u2;
								}
								else
								{
									k = u1;
								}
							}

							if (r0 + k * (r1 - r0) < 0)
							{
								continue;
							}
						}

						// Same table index as the strip variants: k scaled by 255 and truncated,
						// then clamped by the Extend flags.
						int n = (int)(k*(m - 1));
						if (n < 0)
						{
							if (!versionID.Extend[0])
							{
								continue;
							}
							n= 0;
						}
						if (n >= m)
						{
							if (!versionID.Extend[1])
							{
								continue;
							}
							n = m - 1;
						}

						Buffer.BlockCopy(pixel, n << 2, data, pos, 4);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the shading activity.
		/// </summary>
		internal static void RebuildActivity(GraphicShading versionID, PdfRenderingSurface lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Whole-surface variant of the vertex-by-vertex mesh reader, with the same flag
			// handling.
			ViewScope streamTriangle = new ViewScope();
			if (!streamTriangle.SortImage(versionID))
			{
				return;
			}

			EditorManager[] vertices = {
					new EditorManager(),
					new EditorManager(),
					new EditorManager()
				};
			while (!streamTriangle.ReduceComponent)
			{
				EditorManager vertex = new EditorManager();
				int result = streamTriangle.CleanServer(vertex, colorInitialized, currentData);

				if (result == 0)
				{
					vertices[0] = vertex;
					for (int i = 1; i < 3; ++i)
					{
						// The flag returned for the two follow-up vertices is ignored.
						int z = streamTriangle.CleanServer(vertices[i], colorInitialized, currentData);
					}
				}
				else
				{
					if (result == 1)
					{
						vertices[0] = vertices[1];
					}
					vertices[1] = vertices[2];
					vertices[2] = vertex;
				}

				ExtractResource(lastData, reasonHeader, vertices);
			}
		}

		/// <summary>
		/// Registers sub shading of shading.  
		/// </summary>
		internal static void RegisterView(GraphicShading versionID, PdfRenderingSurface lastData, PdfMatrix colorInitialized, int reasonHeader, int currentData)
		{
			// Whole-surface variant of the row-at-a-time mesh reader. It draws cell pairs until a
			// row cannot be read.
			int countV = (int)versionID.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (countV < 2)
			{
				return;
			}

			ViewScope streamTriangle = new ViewScope();
			if (!streamTriangle.SortImage(versionID))
			{
				return;
			}

			EditorManager[] vertices = new EditorManager[countV << 1];
			for (int i = 0; i < vertices.Length; ++i)
			{
				vertices[i] = new EditorManager();
			}

			if (!streamTriangle.BuildAction(vertices, 0, countV, colorInitialized, currentData))
			{
				return;
			}

			int j = 0;
			while (true)
			{
				int lumpIndex = j * countV;
				int index = (1 - j) * countV;

				// A failed row read ends drawing, as in the strip variants.
				if (!streamTriangle.BuildAction(vertices, index, countV, colorInitialized, currentData))
				{
					return;
				}

				EditorManager[] facets = new EditorManager[3];
				for (int i = 1; i < countV; ++i)
				{
					facets[0] = vertices[lumpIndex + i];
					facets[1] = vertices[index + i - 1];
					facets[2] = vertices[lumpIndex + i - 1];

					ExtractResource(lastData, reasonHeader, facets);

					facets[2] = vertices[index + i];

					ExtractResource(lastData, reasonHeader, facets);
				}

				j = 1 - j;
			}
		}

		/// <summary>
		/// Extracts resource of facet.
		/// </summary>
		private static void ExtractResource(PdfRenderingSurface versionID, int lastData, EditorManager[] colorInitialized)
		{
			// Whole-surface triangle fill. It writes into a flat buffer instead of per-row arrays.
			double minY = colorInitialized[0].lastData, maxY = colorInitialized[0].lastData;
			for (int i = 1; i < 3; ++i)
			{
				if (minY > colorInitialized[i].lastData)
				{
					minY = colorInitialized[i].lastData;
				}

				if (maxY < colorInitialized[i].lastData)
				{
					maxY = colorInitialized[i].lastData;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int t = (int)Math.Floor(minY), b = (int)Math.Ceiling(maxY);
			if (t < 0)
			{
				t = 0;
			}
			// Here the bottom row is also clamped to at least 0 before the height clamp.
			if (b < 0)
			{
				b = 0;
			}

			int width = versionID.Width;
			int height = versionID.Height;

			byte[] pixel = new byte[4];

			double[] valueX = new double[3];
			double[] valueC = new double[3];
			double[] valueH = new double[3];
			double[] valueL = new double[3];

			// The buffer and byte positions are chosen as in the whole-surface axial renderer.
			Array data = null;

			int i1 = 0x0;
			int i2 = 0x0;
			int i3 = 0x0;

			int index = 0x0;
			PdfIntRenderingSurface int32RenderingSurface = versionID as PdfIntRenderingSurface;
			if (int32RenderingSurface != null)
			{
				data = int32RenderingSurface.Bitmap;
				index = 3;
				i1 = 2;
				i2 = 1;
				i3 = 0;
			}
			else
			{
				PdfByteRenderingSurface byteRenderingSurface = versionID as PdfByteRenderingSurface;
				if (byteRenderingSurface != null)
				{
					i1 = 0;
					i2 = 1;
					i3 = 2;
					index = 3;
					data = byteRenderingSurface.Bitmap;
				}
			}

			// Alpha is written once for the whole triangle.
			pixel[index] = (byte)lastData;

			if (b >= height)
			{
				b = height - 1;
			}
			for (int y = t; y <= b; ++y)
			{
				int x, l, i, j;
				int n = 0;
				for (i = 0; i < 3; ++i)
				{
					EditorManager vertex0 = colorInitialized[i], vertex1 = colorInitialized[(i + 1) % 3];
					if (EnableClient(y, vertex0.versionID, vertex0.lastData, vertex1.versionID, vertex1.lastData, ref valueX[n]))
					{
						valueC[n] = vertex0.colorInitialized + ((vertex1.colorInitialized - vertex0.colorInitialized) * (y - vertex0.lastData) / (vertex1.lastData - vertex0.lastData));
						valueH[n] = vertex0.reasonHeader + ((vertex1.reasonHeader - vertex0.reasonHeader) * (y - vertex0.lastData) / (vertex1.lastData - vertex0.lastData));
						valueL[n++] = vertex0.currentData + ((vertex1.currentData - vertex0.currentData) * (y - vertex0.lastData) / (vertex1.lastData - vertex0.lastData));
					}
				}
				// As in the strip variants, only rows crossed by exactly two edges are drawn.
				if (n == 2)
				{
					if (valueX[0] < valueX[1])
					{
						x = (int)Math.Floor(valueX[0]);
						l = (int)Math.Ceiling(valueX[1]);
						i = 0;
						j = 1;
					}
					else
					{
						x = (int)Math.Floor(valueX[1]);
						l = (int)Math.Ceiling(valueX[0]);
						i = 1;
						j = 0;
					}

					int left = x;
					int right = l;
					if (left < 0)
					{
						left = 0;
					}
					if (right > width)
					{
						right = width;
					}

					double dC = (valueC[j] - valueC[i]) / (l - x);
					double dH = (valueH[j] - valueH[i]) / (l - x);
					double dL = (valueL[j] - valueL[i]) / (l - x);

					double cPtr = valueC[i] + (left - x) * dC;
					double hPtr = valueH[i] + (left - x) * dH;
					double lPtr = valueL[i] + (left - x) * dL;
					for (int k = left; k < right; ++k)
					{
						cPtr += dC;
						hPtr += dH;
						lPtr += dL;

						pixel[i1] = (byte)(cPtr * 0xFF + 0.5);
						pixel[i2] = (byte)(hPtr * 0xFF + 0.5);
						pixel[i3] = (byte)(lPtr * 0xFF + 0.5);

						// Byte offset of pixel (k, y) in the flat buffer. For example, width 100,
						// y = 2, k = 5 gives (200 + 5) * 4 = 820.
						Buffer.BlockCopy(pixel, 0, data, ((y * width + k) << 2), 4);
					}
				}
			}
		}

		#endregion
	}
}
