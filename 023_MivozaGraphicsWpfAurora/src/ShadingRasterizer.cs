/*
 * Rasterizes PDF shadings into pixel buffers: function, axial, radial, free-form triangle mesh and
 * lattice mesh, each in three forms for surfaces with jagged int rows, jagged byte rows, or one
 * flat array whose int or byte type is chosen at run time. Function fills map each pixel through
 * GetShadingMatrix into Domain space and evaluate the shading's function there. Axial and radial
 * fills first turn ColorTableSize samples of the function into a four-byte-per-entry table, then
 * map each pixel back through the inverted device transform to a parameter that picks an entry.
 * Mesh fills pull vertices from a MeshVertexReader, with the lattice fills starting through
 * ReadFirstRows, and pass each triangle to FillTriangle, which walks rows with
 * FindEdgeIntersection and interpolates colour linearly. Int surfaces get bytes B,G,R,A per pixel
 * and byte surfaces R,G,B,A, with alpha taken from the opacity argument; pixels a fill does not
 * cover keep their existing value.
 */
using System;


using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// Every method is static and works only on its arguments, so fills on different surfaces share
	/// nothing but the ColorTableSize constant.
	/// </summary>
	internal class ShadingRasterizer
	{
		#region Axial

		/// <summary>
		/// Finds where scanline y crosses the edge (x0,y0)-(x1,y1). Horizontal edges are rejected
		/// so the interpolation below never divides by zero. Only the end row with the smaller y
		/// counts as a crossing, so a row through a triangle's middle vertex is counted by just one
		/// of its two edges.
		/// </summary>
		private static bool FindEdgeIntersection(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			// A horizontal edge never yields a crossing; the rows it lies on are covered by the
			// triangle's other two edges.
			if (y0 == y1)
				return false;

			// Orders the two ends so the same half-open row range [lower Y, upper Y) applies
			// whichever way the edge runs.
			if (y0 < y1)
			{
				if ((y < y0) || (y >= y1))
					return false;
			}
			else
			{
				if ((y < y1) || (y >= y0))
					return false;
			}

			// Linear interpolation along the edge: for (0,0)-(10,10), row 5 gives x = 0 + 10 * (5
			// - 0) / 10 = 5, row 0 is accepted and row 10 was rejected above.
			x = (x0 + (x1 - x0) * (y - y0) / (y1 - y0));
			return true;
		}

		/// <summary>
		/// Evaluates the shading function at every pixel of an int-row strip; each pixel is mapped
		/// into the shading's own space, and pixels whose mapped point falls outside Domain are not
		/// written.
		/// </summary>
		internal static void FillFunctionShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			// Device pixel to shading space: the inverted device transform combined with the
			// inverted shading Matrix.
			PdfMatrix shading_matrix = GetShadingMatrix(shading, transform);
			if (shading_matrix == null)
				return;

			// Domain holds [xmin xmax ymin ymax] and defaults to [0 1 0 1]; with fewer than four
			// entries nothing is drawn.
			PdfCosArray array = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (array.Length < 4)
				return;

			double xmin = array.GetElementAsNumber(0);
			double xmax = array.GetElementAsNumber(1);
			double ymin = array.GetElementAsNumber(2);
			double ymax = array.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			// Scratch buffers are made once and reused for every pixel; CalculateColor receives
			// the two mapped coordinates as its inputs.
			double[] values = new double[2];
			byte[] rgba = new byte[4];
			rgba[3] = (byte)opacity;

			// Jagged bitmap holding one int per pixel, indexed bitmap[y][x].
			int[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double mapped_x = x;
					double mapped_y = y;
					// The integer pixel coordinate itself is mapped, with no half-pixel offset.
					shading_matrix.TransformPoint(ref mapped_x, ref mapped_y);

					// Skip points outside the Domain
					if ((mapped_x < xmin) || (mapped_x > xmax) || (mapped_y < ymin) || (mapped_y > ymax))
						continue;

					values[0] = mapped_x;
					values[1] = mapped_y;
					double[] pout = shading.CalculateColor(values);
					shading.ColorSpace.ConvertToRgb(pout, 0, rgba, 0, conversionMode);

					// Packs 0xAARRGGBB: opacity 255 and colour (16, 32, 48) give 0xFF102030;
					// opacity 255 makes the int negative, but the bit pattern is the same.
					bitmap[y][x] = (opacity << 24) + ((rgba[0] << 16)) + ((rgba[1] << 8)) + ((rgba[2]));
				}
			}
		}

		/// <summary>
		/// Same as the int-row function fill, but each byte row holds four bytes per pixel in
		/// R,G,B,A order.
		/// </summary>
		internal static void FillFunctionShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfMatrix shading_matrix = GetShadingMatrix(shading, transform);
			if (shading_matrix == null)
				return;

			PdfCosArray array = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (array.Length < 4)
				return;

			double xmin = array.GetElementAsNumber(0);
			double xmax = array.GetElementAsNumber(1);
			double ymin = array.GetElementAsNumber(2);
			double ymax = array.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] values = new double[2];
			byte[] rgba = new byte[4];
			// The alpha byte is set once before the loop, and each BlockCopy below copies all four
			// bytes of rgba into the row.
			rgba[3] = (byte)opacity;

			byte[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double mapped_x = x;
					double mapped_y = y;
					shading_matrix.TransformPoint(ref mapped_x, ref mapped_y);

					// Skip points outside the Domain
					if ((mapped_x < xmin) || (mapped_x > xmax) || (mapped_y < ymin) || (mapped_y > ymax))
						continue;

					values[0] = mapped_x;
					values[1] = mapped_y;
					double[] pout = shading.CalculateColor(values);
					shading.ColorSpace.ConvertToRgb(pout, 0, rgba, 0, conversionMode);

					// Byte offset x * 4 selects pixel x in the byte row.
					Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Maps each pixel back onto the Coords axis, turns its projection into a 0..255 table
		/// index and copies one prebuilt colour entry; pixels beyond either end are drawn only when
		/// the matching Extend flag is set.
		/// </summary>
		internal static void FillAxialShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfCosArray array = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords holds x0 y0 x1 y1; without four numbers nothing is drawn.
			if ((array == null) || (array.Length < 4))
				return;

			double x0 = array.GetElementAsNumber(0);
			double y0 = array.GetElementAsNumber(1);
			double x1 = array.GetElementAsNumber(2);
			double y1 = array.GetElementAsNumber(3);

			// Domain [t0 t1] defaults to [0 1] and only shapes the colour table; the pixel index
			// is always derived from the 0..1 position along the axis.
			double t0 = 0;
			double t1 = 1;

			array = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if ((array != null) && (array.Length > 1))
			{
				t0 = array.GetElementAsNumber(0);
				t1 = array.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;

			// Calculate the transformed vector
			double dx = x1 - x0;
			double dy = y1 - y0;
			// Squared axis length; dividing the dot product by it gives the projection as a
			// fraction of the axis.
			double dx2_dy2 = dx * dx + dy * dy;

			// Inverting a new matrix built from transform maps device pixels back to the space
			// Coords is given in.
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Byte positions within a pixel are B,G,R,A, so on a little-endian machine each int
			// reads as 0xAARRGGBB, the same packing the function fill builds by shifting.
			int a = 3;
			int r = 2;
			int g = 1;
			int b = 0;

			int[][] bitmap = surface.Bitmap;
			double[] val = new double[1];
			double[] pout;
			// ColorTableSize entries of four bytes each: 256 * 4 = 1024.
			byte[] lut = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				// Entry i samples t0 + (t1 - t0) * i / 256: with Domain [0 1], entry 128 is 0.5
				// and entry 255 is about 0.996.
				val[0] = (t1 - t0) * i / 256 + t0;
				pout = shading.CalculateColor(val);
				shading.ColorSpace.ConvertToRgb(pout, 0, rgb, 0, conversionMode);

				lut[4 * i + a] = (byte)opacity;
				lut[4 * i + r] = rgb[0];
				lut[4 * i + g] = rgb[1];
				lut[4 * i + b] = rgb[2];
			}

			// Blit the dispatched bitmap. For each pixel, reverse-map the destination pixel in source space (shading matrix space),
			// then calculate the ratio of the distance to the start point to get the color index
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double mapped_x = x;
					double mapped_y = y;
					matrix.TransformPoint(ref mapped_x, ref mapped_y);

					// Projection scaled by 255 and truncated: for Coords (0,0)-(100,0) and a pixel
					// mapping to (25,0), (25 * 100) / 10000 * 255 = 63.75 gives entry 63.
					// Truncation goes toward zero, so results between -1 and 0 become entry 0 and
					// are drawn without Extend.
					int index = (int)((((mapped_x - x0) * dx) + ((mapped_y - y0) * dy)) / dx2_dy2 * 255);
					if (index < 0)
					{
						// Before the start: clamped to the first entry when Extend[0] is set,
						// otherwise the pixel keeps its existing value.
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					else if (index >= ColorTableSize)
					{
						// Past the end: clamped to the last entry only when Extend[1] is set.
						if (!shading.Extend[1])
							continue;
						index = 255;
					}

					// Copies the four table bytes to byte offset x * 4, which is int x of the row.
					Buffer.BlockCopy(lut, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same as the int-row axial fill; the table is laid out R,G,B,A to match byte rows.
		/// </summary>
		internal static void FillAxialShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfCosArray array = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((array == null) || (array.Length < 4))
				return;

			double x0 = array.GetElementAsNumber(0);
			double y0 = array.GetElementAsNumber(1);
			double x1 = array.GetElementAsNumber(2);
			double y1 = array.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			array = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if ((array != null) && (array.Length > 1))
			{
				t0 = array.GetElementAsNumber(0);
				t1 = array.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;

			// Calculate the transformed vector
			double dx = x1 - x0;
			double dy = y1 - y0;
			double dx2_dy2 = dx * dx + dy * dy;

			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Byte order matches the R,G,B,A layout of byte rows, unlike the B,G,R,A order used
			// for int rows.
			int r = 0;
			int g = 1;
			int b = 2;
			int a = 3;

			byte[][] bitmap = surface.Bitmap;
			double[] val = new double[1];
			double[] pout;
			byte[] lut = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				val[0] = (t1 - t0) * i / 256 + t0;
				pout = shading.CalculateColor(val);
				shading.ColorSpace.ConvertToRgb(pout, 0, rgb, 0, conversionMode);

				lut[4 * i + a] = (byte)opacity;
				lut[4 * i + r] = rgb[0];
				lut[4 * i + g] = rgb[1];
				lut[4 * i + b] = rgb[2];
			}

			// Blit the dispatched bitmap. For each pixel, reverse-map the destination pixel in source space (shading matrix space),
			// then calculate the ratio of the distance to the start point to get the color index
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double mapped_x = x;
					double mapped_y = y;
					matrix.TransformPoint(ref mapped_x, ref mapped_y);

					// Same index rule and worked numbers as the int-row axial fill.
					int index = (int)((((mapped_x - x0) * dx) + ((mapped_y - y0) * dy)) / dx2_dy2 * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					else if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
							continue;
						index = 255;
					}

					Buffer.BlockCopy(lut, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// For each pixel, finds the parameter t of the circle family running from (x0, y0, r0) to
		/// (x1, y1, r1) whose circle passes through the pixel, and copies the matching table entry.
		/// </summary>
		internal static void FillRadialShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfCosArray array = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords holds x0 y0 r0 x1 y1 r1; fewer than six numbers draw nothing.
			if ((array == null) || (array.Length < 6))
				return;

			double x0 = array.GetElementAsNumber(0);
			double y0 = array.GetElementAsNumber(1);
			double r0 = array.GetElementAsNumber(2);
			double x1 = array.GetElementAsNumber(3);
			double y1 = array.GetElementAsNumber(4);
			double r1 = array.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			array = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (array != null)
			{
				if (array.Length > 1)
				{
					t0 = array.GetElementAsNumber(0);
					t1 = array.GetElementAsNumber(1);
				}
			}

			// Quadratic coefficient a = |c1 - c0|^2 - (r1 - r0)^2. It is zero when the centre
			// distance equals the radius difference, and then the equation below is linear.
			double a = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Set when the start circle is larger and holds the end circle: the centre distance,
			// truncated to an integer, is less than r0 - r1. The root choice below then prefers
			// the smaller root.
			bool extend0 = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1))
					extend0 = true;
			}

			// B,G,R,A byte order for int rows, as in the axial fill.
			int r = 2;
			int g = 1;
			int b = 0;
			int a_ = 3;

			int[][] bitmap = surface.Bitmap;
			double[] val = new double[1];
			double[] pout;
			byte[] lut = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				val[0] = (t1 - t0) * i / 256 + t0;
				pout = shading.CalculateColor(val);
				shading.ColorSpace.ConvertToRgb(pout, 0, rgb, 0, conversionMode);

				lut[4 * i + a_] = (byte)opacity;
				lut[4 * i + r] = rgb[0];
				lut[4 * i + g] = rgb[1];
				lut[4 * i + b] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double mapped_x = x;
					double mapped_y = y;
					matrix.TransformPoint(ref mapped_x, ref mapped_y);

					// Circle-line intersection equations
					double C = -2 * (((mapped_x - x0) * (x1 - x0)) + ((mapped_y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
					// With a, these solve |p - c(t)|^2 = r(t)^2 for c(t) = c0 + t(c1 - c0) and
					// r(t) = r0 + t(r1 - r0), giving a t^2 + C t + D = 0 where D = |p - c0|^2 -
					// r0^2.
					double D = (mapped_x - x0) * (mapped_x - x0) + (mapped_y - y0) * (mapped_y - y0) - (r0 * r0);

					double t;
					// With a zero the root is t = -D / C, and no radius check is made on this
					// branch.
					if (a == 0) // degen case 1
					{
						t = -D / C;
					}
					else
					{
						// A negative discriminant means no circle passes through the pixel, so it
						// keeps its existing value.
						double det = C * C - 4 * a * D;
						if (det < 0)
							continue;
						double sqrtdet = Math.Sqrt(det);

						double v1;
						double v2;
						// The branches order the roots so v1 <= v2 whatever the sign of a.
						if (a > 0)
						{
							v1 = (-C - sqrtdet) / (2 * a);
							v2 = (-C + sqrtdet) / (2 * a);
						}
						else
						{
							v2 = (-C - sqrtdet) / (2 * a);
							v1 = (-C + sqrtdet) / (2 * a);
						}

						// Normally the larger root wins, falling back to v1 when v2 lies past 1
						// and Extend[1] is off; with extend0 the smaller root wins, falling back
						// to v2 when v1 lies below 0 and Extend[0] is off.
						if (extend0)
						{
							if ((v1 < 0) && (!shading.Extend[0]))
								t = v2;
							else
								t = v1;
						}
						else
						{
							if ((v2 > 1) && (!shading.Extend[1]))
								t = v1;
							else
								t = v2;
						}

						// A circle with a negative radius does not exist, so that t leaves the
						// pixel unwritten.
						if (r0 + (t * (r1 - r0)) < 0)
							continue;
					}

					// Example: Coords (0,0,0)-(0,0,10) and a pixel mapping to (5,0) give a = -100,
					// C = 0, D = 25, det = 10000, v1 = -0.5, v2 = 0.5; t = 0.5, radius 5, index
					// (int)(0.5 * 255) = 127.
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					// A separate check rather than else-if; t from 1 up to about 1.004 still
					// truncates to 255 and is drawn without Extend[1], since only 256 and above
					// reach this branch.
					if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
							continue;
						index = 255;
					}

					Buffer.BlockCopy(lut, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same circle solving as the int-row radial fill, with the table laid out R,G,B,A for byte
		/// rows.
		/// </summary>
		internal static void FillRadialShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfCosArray array = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((array == null) || (array.Length < 6))
				return;

			double x0 = array.GetElementAsNumber(0);
			double y0 = array.GetElementAsNumber(1);
			double r0 = array.GetElementAsNumber(2);
			double x1 = array.GetElementAsNumber(3);
			double y1 = array.GetElementAsNumber(4);
			double r1 = array.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			array = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if ((array != null) && (array.Length > 1))
			{
				t0 = array.GetElementAsNumber(0);
				t1 = array.GetElementAsNumber(1);
			}

			// Same quadratic coefficient as the int-row radial fill; zero selects the linear
			// branch.
			double a = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Same containment test as the int-row fill: the centre distance, truncated, against
			// r0 - r1.
			bool extend0 = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1))
					extend0 = true;
			}

			// R,G,B,A byte order for byte rows.
			int r = 0;
			int g = 1;
			int b = 2;
			int a_ = 3;

			byte[][] bitmap = surface.Bitmap;
			double[] val = new double[1];
			double[] pout;
			byte[] lut = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				val[0] = (t1 - t0) * i / 256 + t0;
				pout = shading.CalculateColor(val);
				shading.ColorSpace.ConvertToRgb(pout, 0, rgb, 0, conversionMode);

				lut[4 * i + a_] = (byte)opacity;
				lut[4 * i + r] = rgb[0];
				lut[4 * i + g] = rgb[1];
				lut[4 * i + b] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double mapped_x = x;
					double mapped_y = y;
					matrix.TransformPoint(ref mapped_x, ref mapped_y);

					// Circle-line intersection equations
					double C = -2 * (((mapped_x - x0) * (x1 - x0)) + ((mapped_y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
					double D = (mapped_x - x0) * (mapped_x - x0) + (mapped_y - y0) * (mapped_y - y0) - (r0 * r0);

					double t;
					// Linear case t = -D / C, again with no radius check.
					if (a == 0) // degen case 1
					{
						t = -D / C;
					}
					else
					{
						double det = C * C - 4 * a * D;
						if (det < 0)
							continue;
						double sqrtdet = Math.Sqrt(det);

						double v1;
						double v2;
						if (a > 0)
						{
							v1 = (-C - sqrtdet) / (2 * a);
							v2 = (-C + sqrtdet) / (2 * a);
						}
						else
						{
							v2 = (-C - sqrtdet) / (2 * a);
							v1 = (-C + sqrtdet) / (2 * a);
						}

						if (extend0)
						{
							if ((v1 < 0) && (!shading.Extend[0]))
								t = v2;
							else
								t = v1;
						}
						else
						{
							if ((v2 > 1) && (!shading.Extend[1]))
								t = v1;
							else
								t = v2;
						}

						if (r0 + (t * (r1 - r0)) < 0)
							continue;
					}

					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
							continue;
						index = 255;
					}

					Buffer.BlockCopy(lut, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		#endregion

		#region Mesh

		/// <summary>
		/// Reads a free-form triangle mesh one vertex at a time and fills each triangle as soon as
		/// its third vertex is known; the edge flag of each read vertex decides which earlier
		/// vertices it joins.
		/// </summary>
		internal static void FillFreeFormShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			MeshVertexReader shadingReader = new MeshVertexReader();
			if (!shadingReader.Init(shading))
				return;

			// Three slots hold the current triangle; they start as empty vertices until the first
			// flag-0 vertex replaces them.
			MeshVertex[] points = new MeshVertex[] { new MeshVertex(), new MeshVertex(), new MeshVertex() };

			// NoMoreData ends the loop once the reader reports no more data.
			while (!shadingReader.NoMoreData)
			{
				MeshVertex p = new MeshVertex();
				int edgeFlag = shadingReader.ReadVertex(p, transform, conversionMode);
				// Flag 0 starts a new triangle from this vertex and the next two read, which are
				// filled into the existing slot objects; the flags of those two are not used.
				if (edgeFlag == 0)
				{
					points[0] = p;
					for (int i = 1; i < 3; i++)
					{
						shadingReader.ReadVertex(points[i], transform, conversionMode);
					}
				}
				else
				{
					// Flag 1 keeps the edge between the last two vertices (old slots 1 and 2),
					// flag 2 keeps old slots 0 and 2; in both cases the new vertex becomes slot 2.
					if (edgeFlag == 1)
					{
						points[0] = points[1];
					}

					points[1] = points[2];
					points[2] = p;
				}

				// FillTriangle only reads the slots, so the shifts above still see the previous
				// triangle on the next pass.
				FillTriangle(surface, opacity, points);
			}
		}

		/// <summary>
		/// Same flag handling as the int-row free-form fill, drawing into byte rows.
		/// </summary>
		internal static void FillFreeFormShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			MeshVertexReader shadingReader = new MeshVertexReader();
			if (!shadingReader.Init(shading))
				return;

			MeshVertex[] points = new MeshVertex[] { new MeshVertex(), new MeshVertex(), new MeshVertex() };

			while (!shadingReader.NoMoreData)
			{
				MeshVertex p = new MeshVertex();
				int edgeFlag = shadingReader.ReadVertex(p, transform, conversionMode);
				if (edgeFlag == 0)
				{
					points[0] = p;
					for (int i = 1; i < 3; i++)
					{
						shadingReader.ReadVertex(points[i], transform, conversionMode);
					}
				}
				else
				{
					if (edgeFlag == 1)
					{
						points[0] = points[1];
					}

					points[1] = points[2];
					points[2] = p;
				}

				FillTriangle(surface, opacity, points);
			}
		}

		/// <summary>
		/// Reads a lattice mesh row by row and fills the band between each pair of consecutive rows
		/// as two triangles per cell.
		/// </summary>
		internal static void FillLatticeFormShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// At least two vertices per row are needed for one cell; the upper bound keeps total *
			// 2 in ReadFirstRows and the row offsets within int range.
			if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2))
				return;

			MeshVertexReader shadingReader = new MeshVertexReader();
			if (!shadingReader.Init(shading))
				return;

			// Returns a two-row buffer with the first row already read into [0, verticesPerRow),
			// or null when a full first row is not available.
			MeshVertex[] nextPoints = ReadFirstRows(shadingReader, verticesPerRow, transform, conversionMode);
			if (nextPoints == null)
				return;

			// Alternates the two halves of nextPoints: k = 0 reads the new row into the second
			// half, k = 1 into the first, so each new row becomes the upper row next time. With 3
			// per row, rows land in 3..5, then 0..2, then 3..5; the loop ends only when
			// ReadVertices cannot supply a full row.
			for (int k = 0; ; k = 1 - k)
			{
				int firstRow = (k * verticesPerRow);
				int secondRow = ((1 - k) * verticesPerRow);
				if (!shadingReader.ReadVertices(nextPoints, secondRow, verticesPerRow, transform, conversionMode))
					return;

				MeshVertex[] points = new MeshVertex[3];
				// Cell j spans vertices j-1 and j of both rows; it is cut along the diagonal from
				// firstRow + j to secondRow + j - 1.
				for (int j = 1; j < verticesPerRow; ++j)
				{
					// With 3 per row and k = 0, j = 1 fills vertices (1, 3, 0) and then (1, 3, 4).
					points[0] = nextPoints[(firstRow + j)];
					points[1] = nextPoints[(secondRow + j - 1)];
					points[2] = nextPoints[(firstRow + j - 1)];
					FillTriangle(surface, opacity, points);

					points[2] = nextPoints[(secondRow + j)];
					FillTriangle(surface, opacity, points);
				}
			}
		}

		/// <summary>
		/// Same two-half row buffer and cell split as the int-row lattice fill, drawing into byte
		/// rows.
		/// </summary>
		internal static void FillLatticeFormShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2))
				return;

			MeshVertexReader shadingReader = new MeshVertexReader();
			if (!shadingReader.Init(shading))
				return;

			MeshVertex[] nextPoints = ReadFirstRows(shadingReader, verticesPerRow, transform, conversionMode);
			if (nextPoints == null)
				return;

			for (int k = 0; ; k = 1 - k)
			{
				int firstRow = (k * verticesPerRow);
				int secondRow = ((1 - k) * verticesPerRow);
				if (!shadingReader.ReadVertices(nextPoints, secondRow, verticesPerRow, transform, conversionMode))
					return;

				MeshVertex[] points = new MeshVertex[3];
				for (int j = 1; j < verticesPerRow; ++j)
				{
					points[0] = nextPoints[(firstRow + j)];
					points[1] = nextPoints[(secondRow + j - 1)];
					points[2] = nextPoints[(firstRow + j - 1)];
					FillTriangle(surface, opacity, points);

					points[2] = nextPoints[(secondRow + j)];
					FillTriangle(surface, opacity, points);
				}
			}
		}

		/// <summary>
		/// Scan-converts one triangle into int rows, interpolating colour first along the edges and
		/// then across each row.
		/// </summary>
		private static void FillTriangle(
			MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int opacity, MeshVertex[] vertices)
		{
			// t0 and t1 end as the smallest and largest vertex Y.
			double t0 = vertices[0].Y;
			double t1 = vertices[0].Y;
			for (int i = 1; i < 3; i++)
			{
				if (t0 > vertices[i].Y)
					t0 = vertices[i].Y;
				if (t1 < vertices[i].Y)
					t1 = vertices[i].Y;
			}

			// A triangle flat in y covers no row.
			if (t0 == t1)
				return;

			// The row range is widened to whole rows and then clipped to the surface: vertices at
			// Y 2.3 and 7.6 give rows 2 to 8.
			int ymin = (int)Math.Floor(t0);
			int ymax = (int)Math.Ceiling(t1);

			if (ymin < 0)
				ymin = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] rgba = new byte[4];

			double[] roots = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];

			int r = 2;
			int g = 1;
			int b = 0;
			int alpha = 3;

			int[][] bitmap = surface.Bitmap;

			rgba[alpha] = (byte)opacity;

			// Clipping the top keeps bitmap[y] within the surface's rows.
			if (ymax >= height)
				ymax = height - 1;

			for (int y = ymin; y <= ymax; ++y)
			{
				int crossingCount = 0;
				for (int i = 0; i < 3; ++i)
				{
					MeshVertex i1 = vertices[i];
					MeshVertex i2 = vertices[(i + 1) % 3];
					// Rows from the lowest Y up to but not including the highest cross exactly two
					// edges, and the top row crosses none; each crossing's colour uses the same
					// fraction (y - Y1) / (Y2 - Y1) as its x.
					if (FindEdgeIntersection(y, i1.X, i1.Y, i2.X, i2.Y, ref roots[crossingCount]))
					{
						reds[crossingCount] = i1.Red + (i2.Red - i1.Red) * (y - i1.Y) / (i2.Y - i1.Y);
						greens[crossingCount] = i1.Green + (i2.Green - i1.Green) * (y - i1.Y) / (i2.Y - i1.Y);
						blues[crossingCount] = i1.Blue + (i2.Blue - i1.Blue) * (y - i1.Y) / (i2.Y - i1.Y);
						++crossingCount;
					}
				}

				// Exactly two crossings make a span.
				if (crossingCount != 2)
					continue;

				int xmin, xmax;
				int k;
				int index;
				// Example: vertices (0,0), (10,0), (0,10) at row 5 give crossings 5 and then 0;
				// the first is larger, so xmin = 0, xmax = 5, k = 1 and pixels 0 to 4 are filled.
				if (roots[0] < roots[1])
				{
					xmin = (int)Math.Floor(roots[0]);
					xmax = (int)Math.Ceiling(roots[1]);
					k = 0;
					index = 1;
				}
				else
				{
					xmin = (int)Math.Floor(roots[1]);
					xmax = (int)Math.Ceiling(roots[0]);
					k = 1;
					index = 0;
				}

				int x1 = xmin;
				int x2 = xmax;
				// Clipping moves only the drawn range; the steps below use the unclipped span so
				// the colours stay tied to the true edges.
				if (x1 < 0)
					x1 = 0;
				if (x2 > width)
					x2 = width;

				// Per-pixel colour step across the span. When both crossings round to the same
				// integer the span is empty, so the result of dividing by zero is never used.
				double redStep = (reds[index] - reds[k]) / (xmax - xmin);
				double greenStep = (greens[index] - greens[k]) / (xmax - xmin);
				double blueStep = (blues[index] - blues[k]) / (xmax - xmin);
				// Starts from the left crossing's colour advanced to the first drawn pixel: with
				// xmin = -4 clipped to 0, four steps are added.
				double red = reds[k] + (x1 - xmin) * redStep;
				double green = greens[k] + (x1 - xmin) * greenStep;
				double blue = blues[k] + (x1 - xmin) * blueStep;
				for (int ii = x1; ii < x2; ii++)
				{
					// The colour advances one step before each pixel is written.
					red += redStep;
					green += greenStep;
					blue += blueStep;
					// Channels in 0..1 are scaled and rounded: 0.5 gives (byte)(128.0) = 128.
					rgba[r] = (byte)(red * 255 + 0.5);
					rgba[g] = (byte)(green * 255 + 0.5);
					rgba[b] = (byte)(blue * 255 + 0.5);

					// Byte offset ii * 4 is int ii of the row.
					Buffer.BlockCopy(rgba, 0, bitmap[y], ii * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same scan conversion as the int-row FillTriangle, writing R,G,B,A into byte rows.
		/// </summary>
		private static void FillTriangle(
			MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int opacity, MeshVertex[] vertices)
		{
			double t0 = vertices[0].Y;
			double t1 = vertices[0].Y;
			for (int i = 1; i < 3; i++)
			{
				if (t0 > vertices[i].Y)
					t0 = vertices[i].Y;
				if (t1 < vertices[i].Y)
					t1 = vertices[i].Y;
			}

			if (t0 == t1)
				return;

			int ymin = (int)Math.Floor(t0);
			int ymax = (int)Math.Ceiling(t1);

			if (ymin < 0)
				ymin = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] rgba = new byte[4];

			double[] roots = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];

			// R,G,B,A order for byte rows.
			int r = 0;
			int g = 1;
			int b = 2;
			int alpha = 3;

			byte[][] bitmap = surface.Bitmap;

			rgba[alpha] = (byte)opacity;

			if (ymax >= height)
				ymax = height - 1;

			for (int y = ymin; y <= ymax; ++y)
			{
				int crossingCount = 0;
				for (int i = 0; i < 3; ++i)
				{
					MeshVertex i1 = vertices[i];
					MeshVertex i2 = vertices[(i + 1) % 3];
					if (FindEdgeIntersection(y, i1.X, i1.Y, i2.X, i2.Y, ref roots[crossingCount]))
					{
						reds[crossingCount] = i1.Red + (i2.Red - i1.Red) * (y - i1.Y) / (i2.Y - i1.Y);
						greens[crossingCount] = i1.Green + (i2.Green - i1.Green) * (y - i1.Y) / (i2.Y - i1.Y);
						blues[crossingCount] = i1.Blue + (i2.Blue - i1.Blue) * (y - i1.Y) / (i2.Y - i1.Y);
						++crossingCount;
					}
				}

				// As in the int-row version, only rows with two crossings form a span.
				if (crossingCount != 2)
					continue;

				int xmin, xmax;
				int k;
				int index;
				if (roots[0] < roots[1])
				{
					xmin = (int)Math.Floor(roots[0]);
					xmax = (int)Math.Ceiling(roots[1]);
					k = 0;
					index = 1;
				}
				else
				{
					xmin = (int)Math.Floor(roots[1]);
					xmax = (int)Math.Ceiling(roots[0]);
					k = 1;
					index = 0;
				}

				int x1 = xmin;
				int x2 = xmax;
				if (x1 < 0)
					x1 = 0;
				if (x2 > width)
					x2 = width;

				double redStep = (reds[index] - reds[k]) / (xmax - xmin);
				double greenStep = (greens[index] - greens[k]) / (xmax - xmin);
				double blueStep = (blues[index] - blues[k]) / (xmax - xmin);
				double red = reds[k] + (x1 - xmin) * redStep;
				double green = greens[k] + (x1 - xmin) * greenStep;
				double blue = blues[k] + (x1 - xmin) * blueStep;
				for (int ii = x1; ii < x2; ii++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;
					rgba[r] = (byte)(red * 255 + 0.5);
					rgba[g] = (byte)(green * 255 + 0.5);
					rgba[b] = (byte)(blue * 255 + 0.5);

					Buffer.BlockCopy(rgba, 0, bitmap[y], ii * 4, 4);
				}
			}
		}

		/// <summary>
		/// Flat-surface form of the function fill: pixels live in one array of width * height
		/// entries chosen by the surface's concrete type, and any other surface type gets nothing
		/// drawn.
		/// </summary>
		internal static void FillFunctionShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfMatrix shading_matrix =
				GetShadingMatrix(shading, transform);
			if (shading_matrix == null)
				return;

			PdfCosArray array =
				shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (array.Length < 4)
				return;

			double xmin = array.GetElementAsNumber(0);
			double xmax = array.GetElementAsNumber(1);
			double ymin = array.GetElementAsNumber(2);
			double ymax = array.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] values = new double[2];
			byte[] rgba = new byte[4];
			rgba[3] = (byte)opacity;

			// Int surfaces take packed 0xAARRGGBB values, as in the jagged int fill.
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface prs = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (prs != null)
			{
				// Pixel (x, y) sits at index y * width + x.
				int[] bitmap2 = prs.Bitmap;
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double mapped_x = x;
						double mapped_y = y;
						shading_matrix.TransformPoint(ref mapped_x, ref mapped_y);

						// Skip points outside the Domain
						if ((mapped_x < xmin) || (mapped_x > xmax) || (mapped_y < ymin) || (mapped_y > ymax))
							continue;

						values[0] = mapped_x;
						values[1] = mapped_y;
						double[] pout = shading.CalculateColor(values);
						shading.ColorSpace.ConvertToRgb(pout, 0, rgba, 0, conversionMode);

						// convert to ARGB
						bitmap2[y * width + x] = (opacity << 24) + ((rgba[0] << 16)) + ((rgba[1] << 8)) + ((rgba[2]));
					}
				}
			}
			else
			{
				// Byte surfaces take four R,G,B,A bytes per pixel.
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface pbrs = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (pbrs != null)
				{
					byte[] bitmap2 = pbrs.Bitmap;
					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x++)
						{
							double mapped_x = x;
							double mapped_y = y;
							shading_matrix.TransformPoint(ref mapped_x, ref mapped_y);

							// Skip points outside the Domain
							if ((mapped_x < xmin) || (mapped_x > xmax) || (mapped_y < ymin) || (mapped_y > ymax))
								continue;

							values[0] = mapped_x;
							values[1] = mapped_y;
							double[] pout = shading.CalculateColor(values);
							shading.ColorSpace.ConvertToRgb(pout, 0, rgba, 0, conversionMode);

							// Four bytes per pixel: pixel (2, 1) on a 10-wide surface starts at (1
							// * 10 + 2) * 4 = 48.
							Buffer.BlockCopy(rgba, 0, bitmap2, (y * width + x) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface axial fill: picks the bitmap and byte layout from the surface type and
		/// draws nothing when it is neither an int nor a byte surface.
		/// </summary>
		internal static void FillAxialShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfCosArray array = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((array == null) || (array.Length < 4))
				return;

			double x0 = array.GetElementAsNumber(0);
			double y0 = array.GetElementAsNumber(1);
			double x1 = array.GetElementAsNumber(2);
			double y1 = array.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			array = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (array != null)
			{
				if (array.Length > 1)
				{
					t0 = array.GetElementAsNumber(0);
					t1 = array.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			// Calculate the transformed vector
			double dx = x1 - x0;
			double dy = y1 - y0;
			double dx2_dy2 = dx * dx + dy * dy;

			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Typed as Array so BlockCopy can write to an int[] or a byte[] with the same byte
			// offsets.
			Array bitmap = null;
			int r = 0;
			int g = 0;
			int b = 0;
			int a = 0;

			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface prs = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (prs != null)
			{
				bitmap = prs.Bitmap;
				a = 3;
				r = 2;
				g = 1;
				b = 0;
			}
			else
			{
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface prb = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (prb != null)
				{
					r = 0;
					g = 1;
					b = 2;
					a = 3;
					bitmap = prb.Bitmap;
				}
			}

			// A null bitmap means an unsupported surface type, so the table is not even built.
			if (bitmap != null)
			{
				double[] val = new double[1];
				double[] pout;
				byte[] lut = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < ColorTableSize; i++)
				{
					val[0] = (t1 - t0) * i / 256 + t0;
					pout = shading.CalculateColor(val);
					shading.ColorSpace.ConvertToRgb(pout, 0, rgb, 0, conversionMode);

					lut[4 * i + a] = (byte)opacity;
					lut[4 * i + r] = rgb[0];
					lut[4 * i + g] = rgb[1];
					lut[4 * i + b] = rgb[2];
				}

				// Blit the dispatched bitmap. For each pixel, reverse-map the destination pixel in source space (shading matrix space),
				// then calculate the ratio of the distance to the start point to get the color index
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double mapped_x = x;
						double mapped_y = y;
						matrix.TransformPoint(ref mapped_x, ref mapped_y);

						int index = (int)((((mapped_x - x0) * dx) + ((mapped_y - y0) * dy)) / dx2_dy2 * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;
							index = 0;
						}
						else if (index >= ColorTableSize)
						{
							if (!shading.Extend[1])
								continue;
							index = 255;
						}

						// Blit the color
						Buffer.BlockCopy(lut, index * 4, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface radial fill, with the same circle solving as the jagged versions and the
		/// same surface-type dispatch as the flat axial fill.
		/// </summary>
		internal static void FillRadialShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfCosArray array = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((array == null) || (array.Length < 6))
				return;

			double x0 = array.GetElementAsNumber(0);
			double y0 = array.GetElementAsNumber(1);
			double r0 = array.GetElementAsNumber(2);
			double x1 = array.GetElementAsNumber(3);
			double y1 = array.GetElementAsNumber(4);
			double r1 = array.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			array = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (array != null)
			{
				if (array.Length > 1)
				{
					t0 = array.GetElementAsNumber(0);
					t1 = array.GetElementAsNumber(1);
				}
			}

			double a = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();

			bool extend0 = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1))
					extend0 = true;
			}

			// Layout stays zero and bitmap null for a surface that is neither int nor byte, which
			// skips all drawing below.
			Array bitmap = null;
			int r = 0;
			int g = 0;
			int b = 0;
			int a_ = 0;

			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface prs = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (prs != null)
			{
				bitmap = prs.Bitmap;
				a_ = 3;
				r = 2;
				g = 1;
				b = 0;
			}
			else
			{
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface prb = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (prb != null)
				{
					r = 0;
					g = 1;
					b = 2;
					a_ = 3;
					bitmap = prb.Bitmap;
				}
			}

			// The table and pixel loop run only for a recognised surface type.
			if (bitmap != null)
			{
				double[] val = new double[1];
				double[] pout;
				byte[] lut = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < ColorTableSize; i++)
				{
					val[0] = (t1 - t0) * i / 256 + t0;
					pout = shading.CalculateColor(val);
					shading.ColorSpace.ConvertToRgb(pout, 0, rgb, 0, conversionMode);

					lut[4 * i + a_] = (byte)opacity;
					lut[4 * i + r] = rgb[0];
					lut[4 * i + g] = rgb[1];
					lut[4 * i + b] = rgb[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double mapped_x = x;
						double mapped_y = y;
						matrix.TransformPoint(ref mapped_x, ref mapped_y);

						// Circle-line intersection equations
						double C = -2 * (((mapped_x - x0) * (x1 - x0)) + ((mapped_y - y0) * (y1 - y0)) + (r0 * (r1 - r0)));
						double D = (mapped_x - x0) * (mapped_x - x0) + (mapped_y - y0) * (mapped_y - y0) - (r0 * r0);

						double t;
						if (a == 0) // degen case 1
						{
							t = -D / C;
						}
						else
						{
							double det = C * C - 4 * a * D;
							if (det < 0)
								continue;
							double sqrtdet = Math.Sqrt(det);

							double v1;
							double v2;
							if (a > 0)
							{
								v1 = (-C - sqrtdet) / (2 * a);
								v2 = (-C + sqrtdet) / (2 * a);
							}
							else
							{
								v2 = (-C - sqrtdet) / (2 * a);
								v1 = (-C + sqrtdet) / (2 * a);
							}

							if (extend0)
							{
								if ((v1 < 0) && (!shading.Extend[0]))
									t = v2;
								else
									t = v1;
							}
							else
							{
								if ((v2 > 1) && (!shading.Extend[1]))
									t = v1;
								else
									t = v2;
							}

							if (r0 + (t * (r1 - r0)) < 0)
								continue;
						}

						int index = (int)(t * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;
							index = 0;
						}
						if (index >= ColorTableSize)
						{
							if (!shading.Extend[1])
								continue;
							index = 255;
						}

						Buffer.BlockCopy(lut, index * 4, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface free-form fill with the same edge-flag handling as the jagged versions.
		/// </summary>
		internal static void FillFreeFormShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			MeshVertexReader shadingReader = new MeshVertexReader();
			if (!shadingReader.Init(shading))
				return;

			MeshVertex[] points = new MeshVertex[] { new MeshVertex(), new MeshVertex(), new MeshVertex() };

			while (!shadingReader.NoMoreData)
			{
				MeshVertex p = new MeshVertex();
				int edgeFlag = shadingReader.ReadVertex(p, transform, conversionMode);
				if (edgeFlag == 0)
				{
					points[0] = p;
					for (int i = 1; i < 3; i++)
					{
						shadingReader.ReadVertex(points[i], transform, conversionMode);
					}
				}
				else
				{
					if (edgeFlag == 1)
					{
						points[0] = points[1];
					}

					points[1] = points[2];
					points[2] = p;
				}

				FillTriangle(surface, opacity, points);
			}
		}

		/// <summary>
		/// Flat-surface lattice fill with the same two-half row buffer and cell split as the jagged
		/// versions.
		/// </summary>
		internal static void FillLatticeFormShading(GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if ((verticesPerRow < 2) || (verticesPerRow > int.MaxValue / 2))
				return;

			MeshVertexReader shadingReader = new MeshVertexReader();
			if (!shadingReader.Init(shading))
				return;

			MeshVertex[] nextPoints = ReadFirstRows(shadingReader, verticesPerRow, transform, conversionMode);
			if (nextPoints == null)
				return;

			for (int k = 0; ; k = 1 - k)
			{
				int firstRow = (k * verticesPerRow);
				int secondRow = ((1 - k) * verticesPerRow);
				if (!shadingReader.ReadVertices(nextPoints, secondRow, verticesPerRow, transform, conversionMode))
					return;

				MeshVertex[] points = new MeshVertex[3];
				for (int j = 1; j < verticesPerRow; ++j)
				{
					points[0] = nextPoints[(firstRow + j)];
					points[1] = nextPoints[(secondRow + j - 1)];
					points[2] = nextPoints[(firstRow + j - 1)];
					FillTriangle(surface, opacity, points);

					points[2] = nextPoints[(secondRow + j)];
					FillTriangle(surface, opacity, points);
				}
			}
		}

		/// <summary>
		/// Flat-surface triangle fill; layout and bitmap come from the surface type as in the other
		/// flat fills.
		/// </summary>
		private static void FillTriangle(
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int opacity, MeshVertex[] vertices)
		{
			double t0 = vertices[0].Y;
			double t1 = vertices[0].Y;
			for (int i = 1; i < 3; i++)
			{
				if (t0 > vertices[i].Y)
					t0 = vertices[i].Y;
				if (t1 < vertices[i].Y)
					t1 = vertices[i].Y;
			}

			if (t0 == t1)
				return;

			int ymin = (int)Math.Floor(t0);
			int ymax = (int)Math.Ceiling(t1);

			if (ymin < 0)
				ymin = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] rgba = new byte[4];

			double[] roots = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];

			// Typed as Array so one BlockCopy call serves int and byte bitmaps.
			Array bitmap = null;
			int r = 0;
			int g = 0;
			int b = 0;
			int alpha = 0;

			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface prs = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (prs != null)
			{
				bitmap = prs.Bitmap;
				alpha = 3;
				r = 2;
				g = 1;
				b = 0;
			}
			else
			{
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface prb = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (prb != null)
				{
					r = 0;
					g = 1;
					b = 2;
					alpha = 3;
					bitmap = prb.Bitmap;
				}
			}

			rgba[alpha] = (byte)opacity;

			if (ymax >= height)
				ymax = height - 1;

			for (int y = ymin; y <= ymax; ++y)
			{
				int crossingCount = 0;
				for (int i = 0; i < 3; ++i)
				{
					MeshVertex i1 = vertices[i];
					MeshVertex i2 = vertices[(i + 1) % 3];
					if (FindEdgeIntersection(y, i1.X, i1.Y, i2.X, i2.Y, ref roots[crossingCount]))
					{
						reds[crossingCount] = i1.Red + (i2.Red - i1.Red) * (y - i1.Y) / (i2.Y - i1.Y);
						greens[crossingCount] = i1.Green + (i2.Green - i1.Green) * (y - i1.Y) / (i2.Y - i1.Y);
						blues[crossingCount] = i1.Blue + (i2.Blue - i1.Blue) * (y - i1.Y) / (i2.Y - i1.Y);
						++crossingCount;
					}
				}

				if (crossingCount != 2)
					continue;

				int xmin, xmax;
				int k;
				int index;
				if (roots[0] < roots[1])
				{
					xmin = (int)Math.Floor(roots[0]);
					xmax = (int)Math.Ceiling(roots[1]);
					k = 0;
					index = 1;
				}
				else
				{
					xmin = (int)Math.Floor(roots[1]);
					xmax = (int)Math.Ceiling(roots[0]);
					k = 1;
					index = 0;
				}

				int x1 = xmin;
				int x2 = xmax;
				if (x1 < 0)
					x1 = 0;
				if (x2 > width)
					x2 = width;

				double redStep = (reds[index] - reds[k]) / (xmax - xmin);
				double greenStep = (greens[index] - greens[k]) / (xmax - xmin);
				double blueStep = (blues[index] - blues[k]) / (xmax - xmin);
				double red = reds[k] + (x1 - xmin) * redStep;
				double green = greens[k] + (x1 - xmin) * greenStep;
				double blue = blues[k] + (x1 - xmin) * blueStep;
				for (int ii = x1; ii < x2; ii++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;
					rgba[r] = (byte)(red * 255 + 0.5);
					rgba[g] = (byte)(green * 255 + 0.5);
					rgba[b] = (byte)(blue * 255 + 0.5);

					// Flat byte offset: pixel ii of row y starts at (y * width + ii) * 4.
					Buffer.BlockCopy(rgba, 0, bitmap, (y * width + ii) * 4, 4);
				}
			}
		}

		#endregion

		/// <summary>
		/// Reads the first row into a buffer of two rows. The buffer grows by doubling from
		/// ColorTableSize up to the row, so a short stream fails before a large array is made. For
		/// 1000 vertices per row: 256, 512, 1000, then 2000.
		/// </summary>
		private static MeshVertex[] ReadFirstRows(MeshVertexReader shadingReader, int verticesPerRow, PdfMatrix transform, int conversionMode)
		{
			// Grow the buffer only as vertex data is actually present in the stream.
			int total = verticesPerRow;
			// Starts empty so the first pass reads at most ColorTableSize vertices.
			MeshVertex[] points = new MeshVertex[0];
			while (points.Length < total)
			{
				int read = points.Length;
				// Long arithmetic keeps read * 2 from overflowing before Min caps the size at
				// total.
				int size = (int)Math.Min((long)total, Math.Max((long)read * 2, (long)ColorTableSize));
				Array.Resize(ref points, size);
				// Each new slot gets its own vertex object before ReadVertices is asked to fill
				// slots read to size - 1.
				for (int i = read; i < size; i++)
					points[i] = new MeshVertex();

				// Returns null when the stream holds less than a full row, so no partial row is
				// drawn.
				if (!shadingReader.ReadVertices(points, read, size - read, transform, conversionMode))
					return null;
			}

			// The second half is made of fresh vertices for the next row the lattice loop reads.
			Array.Resize(ref points, total * 2);
			for (int i = total; i < points.Length; i++)
				points[i] = new MeshVertex();
			return points;
		}

		/// <summary>
		/// Builds the map from device pixels to the shading's own space; only the function fills
		/// use it.
		/// </summary>
		private static PdfMatrix GetShadingMatrix(GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix matrix = new PdfMatrix();
			// Matrix is read as six numbers; when absent, the default-constructed matrix is used.
			PdfCosArray array = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (array != null)
			{
				matrix = new PdfMatrix(
					array.GetElementAsNumber(0),
					array.GetElementAsNumber(1),
					array.GetElementAsNumber(2),
					array.GetElementAsNumber(3),
					array.GetElementAsNumber(4),
					array.GetElementAsNumber(5));
			}

			PdfMatrix r = new PdfMatrix(transform);
			r.Invert();
			PdfMatrix m = new PdfMatrix(matrix);
			m.Invert();
			// Combines the inverted device transform with the inverted shading Matrix into r,
			// which is returned.
			r.Multiply(m, true);

			return r;
		}

		/// <summary>
		/// Entries in the colour tables of the axial and radial fills; also the initial growth step
		/// for the lattice row buffer in ReadFirstRows.
		/// </summary>
		internal const int ColorTableSize = 256;
	}
}
