/*
 * Paints PDF shadings into the pixel buffers of three kinds of surface: int strip surfaces, byte
 * strip surfaces, and the general PdfRenderingSurface, which is resolved at run time to its int or
 * byte form with a flat row-major array. Function, axial and radial shadings map every device
 * pixel back into shading space and evaluate node.CalculateColor there; the axial and radial ones
 * read colors from a 256-entry table built once per call. Free-form and lattice meshes pull
 * vertices from a DomainToken and pass each triangle to FillTriangle, which interpolates three
 * vertex channels across scanlines. Every routine writes four bytes per pixel and leaves any pixel
 * it rejects unchanged.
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
	/// Rasterizes shadings onto the pixel arrays of the rendering surfaces.
	/// </summary>
	internal class ShadingRasterizer
	{

		/// <summary>
		/// Number of entries in the color table the axial and radial routines build. Each entry is
		/// 4 bytes, so their 1024-byte colorbuff holds exactly cconst entries, and clen = cconst -
		/// 1 = 255 is the highest valid index.
		/// </summary>
		internal const int cconst = 256;

		#region Helper methods

		/// <summary>
		/// Builds the matrix that takes a device pixel back to shading space: the inverse of
		/// transform combined with the inverse of the shading's own Matrix entry, through Multiply
		/// with true. When there is no Matrix array, a default-constructed PdfMatrix stands in for
		/// the shading matrix. Only the function-shading routines call this; the axial and radial
		/// ones invert transform alone.
		/// </summary>
		private static PdfMatrix GetInverseShadingMatrix(GraphicShading node, PdfMatrix transform)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();

			PdfCosArray cosMatrix = node.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (cosMatrix != null)
			{
				// The six array elements go, in order, to the six-argument PdfMatrix constructor.
				shadingMatrix = new PdfMatrix(cosMatrix.GetElementAsNumber(0), cosMatrix.GetElementAsNumber(1), cosMatrix.GetElementAsNumber(2),
					cosMatrix.GetElementAsNumber(3), cosMatrix.GetElementAsNumber(4), cosMatrix.GetElementAsNumber(5));
			}

			// Invert is called on a new PdfMatrix made from transform, not on transform itself.
			PdfMatrix result = new PdfMatrix(transform);
			result.Invert();

			PdfMatrix invshading = new PdfMatrix(shadingMatrix);
			invshading.Invert();

			result.Multiply(invshading, true);

			return result;
		}

		//Computes the x coordinate where the scanline y crosses the edge (x1, y1) - (x2, y2).

		private static bool IntersectEdge(int y, double x1, double y1, double x2, double y2, ref double x)
		{
			// A horizontal edge never yields a crossing, which also keeps the division below from
			// using y2 - y1 = 0. Both end rows count as hits, whichever endpoint is higher.
			// Example: edge (0, 0)-(10, 20) at y = 5 gives x = 0 + 10 * 5 / 20 = 2.5. On false, x
			// keeps its previous value.
			if (y1 == y2)
				return false;

			// The range test follows the edge's own orientation, so edges stored top-down or
			// bottom-up give the same result.
			if (y1 < y2)
			{
				if (y < y1 || y > y2)
					return false;
			}
			else if (y < y2 || y > y1)
			{
				return false;
			}

			x = x1 + ((x2 - x1) * (y - y1) / (y2 - y1));

			return true;
		}

		#endregion


		#region RenderFunctionShading methods

		/// <summary>
		/// Shades every pixel of an int strip surface for a function-based shading. Each pixel is
		/// mapped into shading space, tested against the Domain rectangle, evaluated with
		/// node.CalculateColor on its two coordinates and converted to RGB. Pixels that map outside
		/// the Domain keep their previous value. The cost is one function evaluation per covered
		/// pixel, with no lookup table.
		/// </summary>
		internal static void RenderFunctionShading(GraphicShading node, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfMatrix matrix = GetInverseShadingMatrix(node, transform);

			if (matrix == null)
				return;

			PdfCosArray cosDomain = node.CosShading[PdfNames.Domain] as PdfCosArray;

			// A Domain with fewer than four numbers draws nothing. The four values are read as
			// xmin, xmax, ymin, ymax in that order.
			if (cosDomain == null || cosDomain.Length < 4)
				return;

			double xmin = cosDomain.GetElementAsNumber(0);
			double xmax = cosDomain.GetElementAsNumber(1);
			double ymin = cosDomain.GetElementAsNumber(2);
			double ymax = cosDomain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] source = new double[2];
			double[] target;

			byte[] colorbuff = new byte[4];
			// Only the alpha byte is preset; ConvertToRgb fills colorbuff from index 0 for every
			// covered pixel.
			colorbuff[3] = (byte)opacity;

			// Strip surfaces expose one array per row, indexed bitmap[y][x].
			int[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{

					double x1 = x;
					double y1 = y;

					// TransformPoint overwrites x1 and y1 with the pixel's shading-space
					// coordinates.
					matrix.TransformPoint(ref x1, ref y1);

					// Both ends of each Domain interval are inclusive.
					if (!(x1 < xmin) && !(x1 > xmax) && !(y1 < ymin) && !(y1 > ymax))
					{
						source[0] = x1;
						source[1] = y1;

						// source is reused for every pixel and is passed to CalculateColor only
						// after both entries are set.
						target = node.CalculateColor(source);

						node.ColorSpace.ConvertToRgb(target, 0, colorbuff, 0, conversionMode);

						// Packs alpha, red, green and blue into one int as AARRGGBB. Example:
						// opacity 255 and RGB (255, 128, 0) give 0xFFFF8000. With opacity above
						// 127 the int is negative but keeps the same bit pattern.
						bitmap[y][x] = (opacity << 24) + (colorbuff[0] << 16) + (colorbuff[1] << 8) + colorbuff[2];
					}

				}
			}

		}

		/// <summary>
		/// Byte strip variant of the same walk, with the same mapping and Domain test. Each pixel
		/// is stored as the four bytes of colorbuff: whatever ConvertToRgb wrote into indices 0 to
		/// 2, followed by the opacity byte.
		/// </summary>
		internal static void RenderFunctionShading(GraphicShading node, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfMatrix matrix = GetInverseShadingMatrix(node, transform);

			if (matrix == null)
				return;

			PdfCosArray cosDomain = node.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cosDomain == null || cosDomain.Length < 4)
				return;

			double xmin = cosDomain.GetElementAsNumber(0);
			double xmax = cosDomain.GetElementAsNumber(1);
			double ymin = cosDomain.GetElementAsNumber(2);
			double ymax = cosDomain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] source = new double[2];
			double[] target;

			byte[] colorbuff = new byte[4];
			colorbuff[3] = (byte)opacity;

			byte[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{

					double x1 = x;
					double y1 = y;

					matrix.TransformPoint(ref x1, ref y1);

					if (!(x1 < xmin) && !(x1 > xmax) && !(y1 < ymin) && !(y1 > ymax))
					{
						source[0] = x1;
						source[1] = y1;

						target = node.CalculateColor(source);

						node.ColorSpace.ConvertToRgb(target, 0, colorbuff, 0, conversionMode);

						// Each row holds four bytes per pixel, so pixel x starts at byte x * 4.
						Buffer.BlockCopy(colorbuff, 0, bitmap[y], x * 4, 4);
					}

				}
			}


		}

		//Rendering procedures for the common rendering surface.

		internal static void RenderFunctionShading(GraphicShading node, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			// General-surface variant. After the same setup it dispatches on the concrete surface
			// type and uses a flat row-major array, where pixel (x, y) sits at index y * width +
			// x. A surface that is neither PdfIntRenderingSurface nor PdfByteRenderingSurface gets
			// no drawing.
			PdfMatrix matrix = GetInverseShadingMatrix(node, transform);

			if (matrix == null)
				return;

			PdfCosArray cosDomain = node.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cosDomain == null || cosDomain.Length < 4)
				return;

			double xmin = cosDomain.GetElementAsNumber(0);
			double xmax = cosDomain.GetElementAsNumber(1);
			double ymin = cosDomain.GetElementAsNumber(2);
			double ymax = cosDomain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			double[] source = new double[2];
			double[] target;

			byte[] colorbuff = new byte[4];
			colorbuff[3] = (byte)opacity;

			PdfIntRenderingSurface csurface = surface as PdfIntRenderingSurface;

			if (csurface != null)
			{

				int[] bitmap = csurface.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{

						double x1 = x;
						double y1 = y;

						matrix.TransformPoint(ref x1, ref y1);

						if (!(x1 < xmin) && !(x1 > xmax) && !(y1 < ymin) && !(y1 > ymax))
						{
							source[0] = x1;
							source[1] = y1;

							target = node.CalculateColor(source);

							node.ColorSpace.ConvertToRgb(target, 0, colorbuff, 0, conversionMode);

							// Same AARRGGBB packing as the strip variant, addressed in the flat
							// array.
							bitmap[(y * width) + x] = (opacity << 24) + (colorbuff[0] << 16) + (colorbuff[1] << 8) + colorbuff[2];
						}

					}
				}

				// The int branch returns here, so the byte cast that follows is tried only for
				// other surface types.
				return;
			}

			PdfByteRenderingSurface csurface2 = surface as PdfByteRenderingSurface;

			if (csurface2 != null)
			{
				byte[] bitmap = csurface2.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{

						double x1 = x;
						double y1 = y;

						matrix.TransformPoint(ref x1, ref y1);

						if (!(x1 < xmin) && !(x1 > xmax) && !(y1 < ymin) && !(y1 > ymax))
						{
							source[0] = x1;
							source[1] = y1;

							target = node.CalculateColor(source);

							node.ColorSpace.ConvertToRgb(target, 0, colorbuff, 0, conversionMode);

							// The byte offset is the flat pixel index times four. Example: with
							// width 100, pixel (3, 2) starts at byte (2 * 100 + 3) * 4 = 812.
							Buffer.BlockCopy(colorbuff, 0, bitmap, ((y * width) + x) * 4, 4);
						}

					}
				}	
			}
		}

		#endregion


		#region RenderAxialShading methods

		/// <summary>
		/// Renders an axial shading on an int strip surface. Coords gives the start point (x0, y0)
		/// and the end point (x1, y1). Each pixel is mapped by the inverse of transform and
		/// projected onto that axis, and the projection picks one of cconst precomputed colors.
		/// Domain defaults to [0 1] when it is missing or has fewer than two numbers.
		/// </summary>
		internal static void RenderAxialShading(GraphicShading node, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
		{

			PdfCosArray cosCoords = node.CosShading[PdfNames.Coords] as PdfCosArray;

			// With fewer than four coordinates there is no axis, so nothing is drawn.
			if (cosCoords == null || cosCoords.Length < 4)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double x1 = cosCoords.GetElementAsNumber(2);
			double y1 = cosCoords.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray cosDomain = node.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cosDomain != null && cosDomain.Length > 1)
			{
				t0 = cosDomain.GetElementAsNumber(0);
				t1 = cosDomain.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			// Squared axis length: the divisor that turns the dot product into a 0..1 parameter
			// along the axis.
			double denom = (dx * dx) + (dy * dy);

			// Pixels are mapped with the inverse of transform only; unlike the function-shading
			// path, the shading's Matrix entry is not read here.
			PdfMatrix invmatrix = new PdfMatrix(transform);
			invmatrix.Invert();

			int[][] bitmap = surface.Bitmap;

			// Byte slots inside each 4-byte table entry. The writes that follow put rgb[2],
			// rgb[1], rgb[0] and opacity into bytes 0, 1, 2 and 3. On a little-endian machine the
			// int read back is therefore opacity << 24 | rgb[0] << 16 | rgb[1] << 8 | rgb[2], the
			// same packing RenderFunctionShading builds explicitly.
			int blue = 3;
			int green = 2;
			int red = 1;
			int alpha = 0;

			const int clen = cconst - 1;

			double[] source = new double[1];
			double[] target;

			// 256 entries of 4 bytes each; rgb receives the three converted bytes of each entry
			// before they are placed.
			byte[] colorbuff = new byte[1024];
			byte[] rgb = new byte[3];

			int i;

			//Prepare all colors
			for (i = 0; i < cconst; i++)
			{
				// Entry i samples the domain at t0 + (t1 - t0) * i / 256. Example: with Domain [0
				// 1], i = 128 gives 0.5, and the last entry, i = 255, samples 255/256 ≈ 0.996
				// rather than t1 itself.
				source[0] = (((t1 - t0)*i)/cconst) + t0;
				target = node.CalculateColor(source);

				node.ColorSpace.ConvertToRgb(target, 0, rgb, 0, conversionMode);

				colorbuff[(i * 4) + blue] = (byte)opacity;
				colorbuff[(i * 4) + green] = rgb[0];
				colorbuff[(i * 4) + red] = rgb[1];
				colorbuff[(i * 4) + alpha] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{

					double ax = x;
					double ay = y;

					invmatrix.TransformPoint(ref ax, ref ay);

					// Projects the pixel onto the axis as a fraction of its length, scales it to
					// 0..255 and truncates toward zero. Example: axis (0, 0)-(100, 0) and a pixel
					// mapping to (50, 20) give (50 * 100 + 20 * 0) / 10000 = 0.5; times 255 that
					// is 127.5, so index 127. Because truncation is toward zero, fractions just
					// below 0, down to about -1/255, still give index 0.
					i = (int)((((ax - x0)*dx) + ((ay - y0)*dy))/denom*clen);

					// Pixels before the start point are skipped unless Extend[0] is set, in which
					// case they take the first color. Pixels past the end are handled the same way
					// with Extend[1] and the last color. A skipped pixel keeps its earlier
					// contents.
					if (i < 0)
					{
						if (!node.Extend[0])
							continue;

						i = 0;
					}
					else if (i >= cconst)
					{
						if (!node.Extend[1])
							continue;

						i = clen;
					}

					//correct for ints as 4 bytes structure, we must copy 4 bytes to the array
					Buffer.BlockCopy(colorbuff, (i * 4), bitmap[y], x * 4, 4);

				}

			}

		}

		/// <summary>
		/// Byte strip variant of the axial walk. Here each table entry holds rgb[0], rgb[1], rgb[2]
		/// in bytes 0 to 2 and opacity in byte 3, and the entry is copied into the row unchanged.
		/// </summary>
		internal static void RenderAxialShading(GraphicShading node, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfCosArray cosCoords = node.CosShading[PdfNames.Coords] as PdfCosArray;

			if (cosCoords == null || cosCoords.Length < 4)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double x1 = cosCoords.GetElementAsNumber(2);
			double y1 = cosCoords.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray cosDomain = node.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double denom = (dx * dx) + (dy * dy);

			PdfMatrix invmatrix = new PdfMatrix(transform);
			invmatrix.Invert();

			int blue = 0;
			int green = 1;
			int red = 2;
			int alpha = 3;

			byte[][] bitmap = surface.Bitmap;

			const int clen = cconst - 1;

			double[] source = new double[1];
			double[] target;

			byte[] colorbuff = new byte[1024];
			byte[] rgb = new byte[3];

			int i;

			//Prepare all colors
			for (i = 0; i < cconst; i++)
			{
				source[0] = (((t1 - t0)*i)/cconst) + t0;
				target = node.CalculateColor(source);

				node.ColorSpace.ConvertToRgb(target, 0, rgb, 0, conversionMode);

				colorbuff[(i * 4) + alpha] = (byte)opacity;
				colorbuff[(i * 4) + blue] = rgb[0];
				colorbuff[(i * 4) + green] = rgb[1];
				colorbuff[(i * 4) + red] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{

					double ax = x;
					double ay = y;

					invmatrix.TransformPoint(ref ax, ref ay);

					// Same projection, truncation and Extend handling as the int strip variant.
					i = (int)((((ax - x0)*dx) + ((ay - y0)*dy))/denom*clen);

					if (i < 0)
					{
						if (!node.Extend[0])
							continue;

						i = 0;
					}
					else if (i >= cconst)
					{
						if (!node.Extend[1])
							continue;
						
						i = clen;
					}

					//correct for ints as 4 bytes structure, we must copy 4 bytes to the array
					Buffer.BlockCopy(colorbuff, (i * 4), bitmap[y], x * 4, 4);
				}
			}

		}

		/// <summary>
		/// General-surface axial variant, which picks the entry layout from the concrete surface
		/// type. For PdfIntRenderingSurface, bytes 0 to 3 hold rgb[2], rgb[1], rgb[0], opacity; for
		/// PdfByteRenderingSurface they hold rgb[0], rgb[1], rgb[2], opacity. Any other surface
		/// leaves bitmap null, and the method ends without drawing.
		/// </summary>
		internal static void RenderAxialShading(GraphicShading node, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfCosArray cosCoords = node.CosShading[PdfNames.Coords] as PdfCosArray;

			if (cosCoords == null || cosCoords.Length < 4)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double x1 = cosCoords.GetElementAsNumber(2);
			double y1 = cosCoords.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray cosDomain = node.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double denom = (dx * dx) + (dy * dy);

			PdfMatrix invmatrix = new PdfMatrix(transform);
			invmatrix.Invert();

			const int clen = cconst - 1;

			// Held as Array so that one loop serves both int[] and byte[] buffers;
			// Buffer.BlockCopy addresses either by byte offset.
			Array bitmap = null;

			// All slots start at 0 and stay there when no surface type matches. That does no harm
			// because bitmap then stays null and the table is never built.
			int red = 0;
			int green = 0;
			int blue = 0;
			int alpha = 0;

			PdfIntRenderingSurface csurface = surface as PdfIntRenderingSurface;

			if (csurface != null)
			{
				bitmap = csurface.Bitmap;

				alpha = 3;
				red = 2;
				green = 1;
				blue = 0;
			}
			else
			{
				PdfByteRenderingSurface csurface2 = surface as PdfByteRenderingSurface;

				if (csurface2 != null)
				{
					red = 0;
					green = 1;
					blue = 2;
					alpha = 3;
					bitmap = csurface2.Bitmap;
				}
			}

			if (bitmap != null)
			{

				double[] source = new double[1];
				double[] target;

				byte[] colorbuff = new byte[1024];
				byte[] rgb = new byte[3];

				int i;

				//Prepare all colors
				for (i = 0; i < cconst; i++)
				{
					source[0] = (((t1 - t0)*i)/cconst) + t0;
					target = node.CalculateColor(source);
					node.ColorSpace.ConvertToRgb(target, 0, rgb, 0, conversionMode);

					colorbuff[(i * 4) + alpha] = (byte)opacity;
					colorbuff[(i * 4) + red] = rgb[0];
					colorbuff[(i * 4) + green] = rgb[1];
					colorbuff[(i * 4) + blue] = rgb[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{

						double ax = x;
						double ay = y;

						invmatrix.TransformPoint(ref ax, ref ay);

						// Each 4-byte entry goes to byte offset (y * width + x) * 4 of the flat
						// buffer, whatever its element type.
						i = (int)((((ax - x0)*dx) + ((ay - y0)*dy))/denom*clen);

						if (i < 0)
						{
							if (!node.Extend[0])
								continue;

							i = 0;
						}
						else if (i >= cconst)
						{
							if (!node.Extend[1])
								continue;

							i = clen;
						}

						//correct for ints as 4 bytes structure, we must copy 4 bytes to the array
						Buffer.BlockCopy(colorbuff, (i * 4), bitmap, ((y * width) + x) * 4, 4);
					}
				}
			}
		}

		#endregion


		#region RenderRadialShading methods

		/// <summary>
		/// Renders a radial shading on an int strip surface. Coords gives two circles, (x0, y0, r0)
		/// and (x1, y1, r1). For each pixel it solves for the parameter s at which the interpolated
		/// circle, with center p0 + s * (p1 - p0) and radius r0 + s * (r1 - r0), passes through the
		/// pixel. It then uses s * 255 as an index into the same kind of color table the axial
		/// routine builds.
		/// </summary>
		internal static void RenderRadialShading(GraphicShading node, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
		{

			PdfCosArray cosCoords = node.CosShading[PdfNames.Coords] as PdfCosArray;

			// Six numbers are needed for the two circles; with fewer, nothing is drawn.
			if (cosCoords == null || cosCoords.Length < 6)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double r0 = cosCoords.GetElementAsNumber(2);
			double x1 = cosCoords.GetElementAsNumber(3);
			double y1 = cosCoords.GetElementAsNumber(4);
			double r1 = cosCoords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray cosDomain = node.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			// Leading coefficient of the quadratic in s: the squared center distance minus the
			// squared radius difference. It is zero when one circle touches the other from inside,
			// and then the equation is linear.
			double a = ((x0 - x1)*(x0 - x1)) + ((y0 - y1)*(y0 - y1)) - ((r0 - r1)*(r0 - r1));

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix invmatrix = new PdfMatrix(transform);
			invmatrix.Invert();

			bool flag = false;

			// flag is set when the end circle lies inside the start circle: r0 > r1 and the center
			// distance, truncated to an int, is less than r0 - r1. Example: centers 3 apart with
			// r0 = 10 and r1 = 2 give 3 < 8, so flag is true. The flag decides which root is
			// preferred.
			if (r0 > r1)
			{
				if ((int)Math.Sqrt(((x0 - x1)*(x0 - x1))+((y0 - y1)*(y0 - y1))) < r0 - r1)
					flag = true;
			}

			// Same slot layout as the axial int strip table: bytes 0 to 3 of each entry hold
			// rgb[2], rgb[1], rgb[0], opacity.
			int blue = 3;
			int green = 2;
			int red = 1;
			int alpha = 0;

			int[][] bitmap = surface.Bitmap;

			const int clen = cconst - 1;

			double[] source = new double[1];
			double[] target;

			byte[] colorbuff = new byte[1024];
			byte[] rgb = new byte[3];

			int i;
			double s;

			//Prepare all colors
			for (i = 0; i < cconst; i++)
			{
				// Table sampling matches the axial routine: entry i sits at t0 + (t1 - t0) * i /
				// 256.
				source[0] = (((t1 - t0)*i)/cconst) + t0;
				target = node.CalculateColor(source);
				node.ColorSpace.ConvertToRgb(target, 0, rgb, 0, conversionMode);

				colorbuff[(i * 4) + blue] = (byte)opacity;
				colorbuff[(i * 4) + green] = rgb[0];
				colorbuff[(i * 4) + red] = rgb[1];
				colorbuff[(i * 4) + alpha] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{

				for (int x = 0; x < width; x++)
				{

					double ax = x;
					double ay = y;

					invmatrix.TransformPoint(ref ax, ref ay);

					// b and c complete the quadratic a*s^2 + b*s + c = 0, obtained by expanding |p
					// - center(s)|^2 = radius(s)^2 for the mapped point p = (ax, ay). c is |p -
					// p0|^2 - r0^2, which is negative inside the start circle.
					double b = -2*((ax - x0)*(x1 - x0) + (ay - y0)*(y1 - y0) + r0*(r1 - r0));
					double c = ((ax - x0)*(ax - x0)) + ((ay - y0)*(ay - y0)) - (r0*r0);

					// With a zero leading coefficient, the single root is -c / b.
					if (a == 0)
					{
						s = -c / b;
					}
					else
					{

						// A negative discriminant means no circle of the family passes through the
						// point, so the pixel is skipped. Example: concentric circles at the
						// origin with r0 = 0, r1 = 100 and p at distance 50 give a = -10000, b =
						// 0, c = 2500, discr = 100000000 and a square root of 10000.
						double discr = (b * b) - (4.0 * a * c);

						if (discr < 0)
							continue;

						double sqrt_discr = Math.Sqrt(discr);

						double ta;
						double tb;

						// Dividing by a negative a reverses the order of the roots, so this branch
						// swaps them to keep ta <= tb. In the example, a < 0 gives tb = -10000 /
						// -20000 = 0.5 and ta = 10000 / -20000 = -0.5.
						if (a > 0)
						{
							ta = (-b - sqrt_discr) / (2 * a);
							tb = (-b + sqrt_discr) / (2 * a);
						}
						else
						{
							tb = (-b - sqrt_discr) / (2 * a);
							ta = (-b + sqrt_discr) / (2 * a);
						}

						// With flag set, the smaller root is taken if it is non-negative or
						// Extend[0] allows values before the start; otherwise the larger one is
						// taken. Without flag, the larger root is taken if it is at most 1 or
						// Extend[1] allows values past the end; otherwise the smaller one is
						// taken. In the example, flag is false and tb = 0.5 <= 1, so s = 0.5.
						if (flag)
						{
							if (ta >= 0 || node.Extend[0])
								s = ta;
							else
								s = tb;
						}
						else
						{
							if (tb <= 1 || node.Extend[1])
								s = tb;
							else
								s = ta;	
						}

						// A negative interpolated radius at s means no real circle exists there,
						// so the pixel keeps its contents. In the example the radius is 0 + 0.5 *
						// 100 = 50.
						if ((r0 + s*(r1 - r0)) < 0)
							continue;

					}

					// s is scaled by 255 and truncated toward zero, so s = 0.5 gives index 127,
					// which copies table entry 127.
					i = (int)(s*255d);

					// Out-of-range indices follow the Extend flags as in the axial routines: the
					// pixel is skipped when the flag is false and otherwise clamped to entry 0 or
					// entry clen.
					if (i < 0)
					{
						if (!node.Extend[0])
							continue;

						i = 0;
					}

					if (i >= cconst)
					{
						if (!node.Extend[1])
							continue;
						
						i = clen;
					}

					// As in the axial int strip, the 4-byte entry lands on the int at column x,
					// because BlockCopy counts offsets in bytes.
					Buffer.BlockCopy(colorbuff, (i * 4), bitmap[y], x * 4, 4);
				}

			}

		}

		/// <summary>
		/// Byte strip radial variant, with the same root selection as the int strip version. Table
		/// entries are laid out as rgb[0], rgb[1], rgb[2], opacity.
		/// </summary>
		internal static void RenderRadialShading(GraphicShading node, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfCosArray cosCoords = node.CosShading[PdfNames.Coords] as PdfCosArray;

			if (cosCoords == null || cosCoords.Length < 6)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double r0 = cosCoords.GetElementAsNumber(2);
			double x1 = cosCoords.GetElementAsNumber(3);
			double y1 = cosCoords.GetElementAsNumber(4);
			double r1 = cosCoords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray cosDomain = node.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cosDomain != null)
			{
				if (cosDomain.Length > 1)
				{
					t0 = cosDomain.GetElementAsNumber(0);
					t1 = cosDomain.GetElementAsNumber(1);
				}
			}

			double a = ((x0 - x1)*(x0 - x1)) + ((y0 - y1)*(y0 - y1)) - ((r0 - r1)*(r0 - r1));
			
			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix invmatrix = new PdfMatrix(transform);
			invmatrix.Invert();

			bool flag = false;

			if (r0 > r1)
			{
				if ((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < r0 - r1)
					flag = true;
			}

			int blue = 0;
			int green = 1;
			int red = 2;
			int alpha = 3;

			byte[][] bitmap = surface.Bitmap;

			const int clen = cconst-1;

			double[] source = new double[1];
			double[] target;

			byte[] colorbuff = new byte[1024];
			byte[] rgb = new byte[3];

			int i;
			double s;

			//Prepare all colors
			for (i = 0; i < cconst; i++)
			{
				source[0] = (((t1 - t0) * i) / cconst) + t0;
				target = node.CalculateColor(source);
				node.ColorSpace.ConvertToRgb(target, 0, rgb, 0, conversionMode);

				colorbuff[(i * 4) + alpha] = (byte)opacity;
				colorbuff[(i * 4) + blue] = rgb[0];
				colorbuff[(i * 4) + green] = rgb[1];
				colorbuff[(i * 4) + red] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{

				for (int x = 0; x < width; x++)
				{

					double ax = x;
					double ay = y;

					invmatrix.TransformPoint(ref ax, ref ay);

					double b = -2*((ax - x0)*(x1 - x0) + (ay - y0)*(y1 - y0) + r0*(r1 - r0));
					double c = ((ax - x0)*(ax - x0)) + ((ay - y0)*(ay - y0)) - (r0*r0);

					if (a == 0)
					{
						s = -c/b;
					}
					else
					{

						// Same discriminant test as the int strip variant; a pixel with no real
						// root keeps its contents.
						double discr = (b*b) - (4*a*c);

						if (discr < 0)
							continue;

						double sqrt_discr = Math.Sqrt(discr);

						double ta;
						double tb;

						if (a > 0)
						{
							ta = (-b - sqrt_discr)/(2*a);
							tb = (-b + sqrt_discr)/(2*a);
						}
						else
						{
							tb = (-b - sqrt_discr)/(2*a);
							ta = (-b + sqrt_discr)/(2*a);
						}

						if (flag)
						{
							if (ta >= 0 || node.Extend[0])
								s = ta;
							else
								s = tb;
						}
						else
						{
							if (tb <= 1 || node.Extend[1])
								s = tb;
							else
								s = ta;	
						}

						if ((r0 + s * (r1 - r0)) < 0)
							continue;

					}

					i = (int)(s*255d);

					if (i < 0)
					{
						if (!node.Extend[0])
							continue;

						i = 0;
					}

					if (i >= cconst)
					{
						if (!node.Extend[1])
							continue;
						
						i = clen;
					}

					Buffer.BlockCopy(colorbuff, (i * 4), bitmap[y], x * 4, 4);
				}

			}

		}

		/// <summary>
		/// General-surface radial variant. It picks the int or byte buffer and the slot layout as
		/// RenderAxialShading does, draws nothing when neither type matches, and writes each pixel
		/// at byte offset (y * width + x) * 4 of the flat array.
		/// </summary>
		internal static void RenderRadialShading(GraphicShading node, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			PdfCosArray cosCoords = node.CosShading[PdfNames.Coords] as PdfCosArray;

			if (cosCoords == null || cosCoords.Length < 6)
				return;

			double x0 = cosCoords.GetElementAsNumber(0);
			double y0 = cosCoords.GetElementAsNumber(1);
			double r0 = cosCoords.GetElementAsNumber(2);
			double x1 = cosCoords.GetElementAsNumber(3);
			double y1 = cosCoords.GetElementAsNumber(4);
			double r1 = cosCoords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray cosDomain = node.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cosDomain != null && cosDomain.Length > 1)
			{
				t0 = cosDomain.GetElementAsNumber(0);
				t1 = cosDomain.GetElementAsNumber(1);
			}

			double a = ((x0 - x1)*(x0 - x1)) + ((y0 - y1)*(y0 - y1)) - ((r0 - r1)*(r0 - r1));

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix invmatrix = new PdfMatrix(transform);
			invmatrix.Invert();

			bool flag = false;

			if (r0 > r1)
			{
				if ((int)Math.Sqrt(((x0 - x1)*(x0 - x1))+((y0 - y1)*(y0 - y1))) < r0 - r1)
					flag = true;
			}

			const int clen = cconst - 1;

			Array bitmap = null;

			int red = 0;
			int green = 0;
			int blue = 0;
			int alpha = 0;

			PdfIntRenderingSurface csurface = surface as PdfIntRenderingSurface;

			if (csurface != null)
			{
				bitmap = csurface.Bitmap;

				alpha = 3;
				red = 2;
				green = 1;
				blue = 0;
			}
			else
			{
				PdfByteRenderingSurface csurface2 = surface as PdfByteRenderingSurface;

				if (csurface2 != null)
				{
					red = 0;
					green = 1;
					blue = 2;
					alpha = 3;
					bitmap = csurface2.Bitmap;
				}
			}

			if (bitmap != null)
			{

				double[] source = new double[1];
				double[] target;

				byte[] colorbuff = new byte[1024];
				byte[] rgb = new byte[3];

				int i;
				double s;

				//Prepare all colors
				for (i = 0; i < cconst; i++)
				{
					source[0] = (((t1 - t0)*i)/cconst) + t0;
					target = node.CalculateColor(source);
					node.ColorSpace.ConvertToRgb(target, 0, rgb, 0, conversionMode);

					colorbuff[(i * 4) + alpha] = (byte)opacity;
					colorbuff[(i * 4) + red] = rgb[0];
					colorbuff[(i * 4) + green] = rgb[1];
					colorbuff[(i * 4) + blue] = rgb[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{

						double ax = x;
						double ay = y;

						invmatrix.TransformPoint(ref ax, ref ay);

						double b = -2*((ax - x0)*(x1 - x0) + (ay - y0)*(y1 - y0) + r0*(r1 - r0));
						double c = ((ax - x0)*(ax - x0)) + ((ay - y0)*(ay - y0)) - (r0*r0);

						if (a == 0)
						{
							s = -c / b;
						}
						else
						{

							double discr = (b * b) - (4.0 * a * c);

							if (discr < 0)
								continue;

							double sqrt_discr = Math.Sqrt(discr);

							double ta;
							double tb;

							if (a > 0)
							{
								ta = (-b - sqrt_discr) / (2 * a);
								tb = (-b + sqrt_discr) / (2 * a);
							}
							else
							{
								tb = (-b - sqrt_discr) / (2 * a);
								ta = (-b + sqrt_discr) / (2 * a);
							}

							if (flag)
							{
								if (ta >= 0 || node.Extend[0])
									s = ta;
								else
									s = tb;
							}
							else
							{
								if (tb <= 1 || node.Extend[1])
									s = tb;
								else
									s = ta;
							}

							if ((r0 + s*(r1 - r0)) < 0)
								continue;

						}

						// The index depends on s alone; t0 and t1 only shape the table built
						// earlier.
						i = (int)(s*255d);

						if (i < 0)
						{
							if (!node.Extend[0])
								continue;

							i = 0;
						}

						if (i >= cconst)
						{
							if (!node.Extend[1])
								continue;

							i = clen;
						}

						Buffer.BlockCopy(colorbuff, (i * 4), bitmap, ((y * width) + x) * 4, 4);
					}
				}
			}
		}

		#endregion


		#region RenderFreeFormMesh methods

		/// <summary>
		/// Draws a free-form triangle mesh on an int strip surface. DomainToken supplies vertices
		/// one at a time through CloneReference, which is given transform and conversionMode. The
		/// int it returns decides how the new vertex combines with the previous triangle, and each
		/// resulting triangle goes to FillTriangle. When FindPlugin returns false, the call ends
		/// with nothing drawn.
		/// </summary>
		internal static void RenderFreeFormMesh(GraphicShading node, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
		{

			DomainToken piterator = new DomainToken();

			if (!piterator.FindPlugin(node))
				return;

			//Holds the three vertices of the current triangle

			ActivatorHelper[] trigger = new[] { new ActivatorHelper(), new ActivatorHelper(), new ActivatorHelper() };


			// Runs until UncheckGroup becomes true. FillTriangle is called once per pass, so each
			// pass produces exactly one triangle.
			while (!piterator.UncheckGroup)
			{

				ActivatorHelper temp = new ActivatorHelper();

				int engineMount = piterator.CloneReference(temp, transform, conversionMode);

				// A result of 0 starts a fresh triangle: temp becomes the first vertex, and two
				// more CloneReference calls target trigger[1] and trigger[2].
				if (engineMount == 0)
				{
					trigger[0] = temp;

					for (int i = 1; i < 3; i++)
						piterator.CloneReference(trigger[i], transform, conversionMode);
				}
				else
				{
					// A result of 1 drops the oldest vertex and keeps the last two; any other
					// nonzero result keeps trigger[0] and drops trigger[1]. This copy must come
					// before the shift, which overwrites trigger[1]. Example: with vertices A, B,
					// C and a new D, result 1 gives B, C, D and result 2 gives A, C, D.
					if (engineMount == 1)
						trigger[0] = trigger[1];

					//Shift
					trigger[1] = trigger[2];
					trigger[2] = temp;
				}

				FillTriangle(surface, opacity, trigger);
			}

		}

		/// <summary>
		/// Byte strip variant of the mesh walk; only the FillTriangle overload differs.
		/// </summary>
		internal static void RenderFreeFormMesh(GraphicShading node, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
		{

			DomainToken piterator = new DomainToken();

			if (!piterator.FindPlugin(node))
				return;

			//Holds the three vertices of the current triangle

			ActivatorHelper[] trigger = new[] { new ActivatorHelper(), new ActivatorHelper(), new ActivatorHelper() };


			while (!piterator.UncheckGroup)
			{

				ActivatorHelper temp = new ActivatorHelper();

				int engineMount = piterator.CloneReference(temp, transform, conversionMode);

				if (engineMount == 0)
				{

					trigger[0] = temp;

					for (int i = 1; i < 3; i++)
						piterator.CloneReference(trigger[i], transform, conversionMode);
				}
				else
				{
					if (engineMount == 1)
						trigger[0] = trigger[1];

					//Shift
					trigger[1] = trigger[2];
					trigger[2] = temp;
				}

				FillTriangle(surface, opacity, trigger);
			}

		}

		//Rendering procedures for the common rendering surface.

		internal static void RenderFreeFormMesh(GraphicShading node, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			// General-surface variant; FillTriangle picks the buffer type for each triangle.
			DomainToken piterator = new DomainToken();

			if (!piterator.FindPlugin(node))
				return;

			//Holds the three vertices of the current triangle

			ActivatorHelper[] trigger = new[] { new ActivatorHelper(), new ActivatorHelper(), new ActivatorHelper() };


			while (!piterator.UncheckGroup)
			{

				ActivatorHelper temp = new ActivatorHelper();

				int engineMount = piterator.CloneReference(temp, transform, conversionMode);

				if (engineMount == 0)
				{
					trigger[0] = temp;

					for (int i = 1; i < 3; i++)
						piterator.CloneReference(trigger[i], transform, conversionMode);
				}
				else
				{
					if (engineMount == 1)
						trigger[0] = trigger[1];

					//Shift
					trigger[1] = trigger[2];
					trigger[2] = temp;
				}

				FillTriangle(surface, opacity, trigger);
			}

		}

		#endregion

		#region RenderLatticeMesh methods

		/// <summary>
		/// Draws a lattice mesh on an int strip surface. Vertices arrive one row of VerticesPerRow
		/// at a time through TestAction. Each pair of adjacent rows is split into two triangles per
		/// column gap, and each triangle is passed to FillTriangle. The loop ends only when
		/// TestAction returns false.
		/// </summary>
		internal static void RenderLatticeMesh(GraphicShading node, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			int verticesPerRow = (int)node.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// A missing VerticesPerRow reads as 0 and draws nothing, and fewer than two vertices
			// per row cannot form a quad. The upper bound keeps verticesPerRow * 2 from
			// overflowing int when the two-row buffer is allocated.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			DomainToken piterator = new DomainToken();

			if (!piterator.FindPlugin(node))
				return;

			//We could have 2 rows, the previous and the current for easy triangle formation.

			ActivatorHelper[] vertices = new ActivatorHelper[verticesPerRow * 2];

			// Every slot gets its own ActivatorHelper before TestAction, which receives the array
			// with a start offset and a count.
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ActivatorHelper();
			}

			// The first row fills slots 0 to verticesPerRow - 1; without it, no strip can be
			// formed.
			if (!piterator.TestAction(vertices, 0, verticesPerRow, transform, conversionMode))
				return;

			int currentRow = 0;
			int currentStep;
			int previousStep;

			while (true)
			{

				// The two halves of vertices act as a ring. currentStep marks the row read last,
				// and previousStep marks the other half, which the next TestAction overwrites with
				// the newest row. Example with verticesPerRow = 3: the first pass reads into slots
				// 3 to 5 and draws between slots 0 to 2 and 3 to 5; the next pass has currentStep
				// = 3 and previousStep = 0 and reads into slots 0 to 2.
				currentStep = currentRow * verticesPerRow;
				previousStep = (1 - currentRow) * verticesPerRow;

				if (!piterator.TestAction(vertices, previousStep, verticesPerRow, transform, conversionMode))
					return;

				// trigger is only read by FillTriangle, so one array per row serves every column.
				ActivatorHelper[] trigger = new ActivatorHelper[3];

				// For each column gap from i - 1 to i, two triangles share the diagonal from
				// vertices[currentStep + i] to vertices[previousStep + i - 1]. Example with
				// verticesPerRow = 3 on the first pass: slots (1, 3, 0) and (1, 3, 4), then (2, 4,
				// 1) and (2, 4, 5).
				for (int i = 1; i < verticesPerRow; i++)
				{

					trigger[0] = vertices[currentStep + i];
					trigger[1] = vertices[previousStep + i - 1];
					trigger[2] = vertices[currentStep + i - 1];

					FillTriangle(surface, opacity, trigger);

					// Only the third vertex changes, so the second triangle reuses the shared
					// diagonal held in trigger[0] and trigger[1].
					trigger[2] = vertices[previousStep + i];

					FillTriangle(surface, opacity, trigger);

				}

				//Swap rows
				currentRow = 1 - currentRow;
			}


		}

		/// <summary>
		/// Byte strip variant of the lattice walk, identical apart from the FillTriangle overload.
		/// </summary>
		internal static void RenderLatticeMesh(GraphicShading node, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			int verticesPerRow = (int)node.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			DomainToken piterator = new DomainToken();

			if (!piterator.FindPlugin(node))
				return;

			//We could have 2 rows, the previous and the current for easy triangle formation.

			ActivatorHelper[] vertices = new ActivatorHelper[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ActivatorHelper();
			}

			if (!piterator.TestAction(vertices, 0, verticesPerRow, transform, conversionMode))
				return;

			int currentRow = 0;
			int currentStep;
			int previousStep;

			while (true)
			{

				currentStep = currentRow * verticesPerRow;
				previousStep = (1 - currentRow) * verticesPerRow;

				if (!piterator.TestAction(vertices, previousStep, verticesPerRow, transform, conversionMode))
					return;

				ActivatorHelper[] trigger = new ActivatorHelper[3];

				for (int i = 1; i < verticesPerRow; i++)
				{

					trigger[0] = vertices[currentStep + i];
					trigger[1] = vertices[previousStep + i - 1];
					trigger[2] = vertices[currentStep + i - 1];

					FillTriangle(surface, opacity, trigger);

					trigger[2] = vertices[previousStep + i];

					FillTriangle(surface, opacity, trigger);

				}

				//Swap rows
				currentRow = 1 - currentRow;
			}


		}

		/// <summary>
		/// General-surface variant of the lattice walk; FillTriangle resolves the concrete surface
		/// type.
		/// </summary>
		internal static void RenderLatticeMesh(GraphicShading node, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int conversionMode)
		{
			int verticesPerRow = (int)node.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			DomainToken piterator = new DomainToken();

			if (!piterator.FindPlugin(node))
				return;

			//We could have 2 rows, the previous and the current for easy triangle formation.

			ActivatorHelper[] vertices = new ActivatorHelper[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ActivatorHelper();
			}

			if (!piterator.TestAction(vertices, 0, verticesPerRow, transform, conversionMode))
				return;

			int currentRow = 0;
			int currentStep;
			int previousStep;

			while (true)
			{

				currentStep = currentRow * verticesPerRow;
				previousStep = (1 - currentRow) * verticesPerRow;

				if (!piterator.TestAction(vertices, previousStep, verticesPerRow, transform, conversionMode))
					return;

				ActivatorHelper[] trigger = new ActivatorHelper[3];

				for (int i = 1; i < verticesPerRow; i++)
				{

					trigger[0] = vertices[currentStep + i];
					trigger[1] = vertices[previousStep + i - 1];
					trigger[2] = vertices[currentStep + i - 1];

					FillTriangle(surface, opacity, trigger);

					trigger[2] = vertices[previousStep + i];

					FillTriangle(surface, opacity, trigger);

				}

				//Swap rows
				currentRow = 1 - currentRow;
			}


		}

		//Fills a triangle scanline by scanline, interpolating the vertex colors.

		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int opacity, ActivatorHelper[] vertices)
		{

			// Fills a triangle on an int strip surface. Each vertex's position is read as
			// (syncObjectHandle, firstNode), and its three channels as nodeInstance, handlerID and
			// nodeID, which are later scaled by 255 into bytes. The rows spanned by the vertices
			// are clipped to the surface, each row is intersected with the three edges, and the
			// span between two crossings is filled with linearly interpolated channels.
			double ycmin = vertices[0].firstNode;
			double ycmax = vertices[0].firstNode;

			for (int i = 1; i < 3; i++)
			{

				if (ycmin > vertices[i].firstNode)
					ycmin = vertices[i].firstNode;

				if (ycmax < vertices[i].firstNode)
					ycmax = vertices[i].firstNode;

			}

			// A triangle with all three vertices on one row has zero height and draws nothing.
			if (ycmin == ycmax)
				return;

			// The row range is widened outward to whole rows and then clipped to 0 and height - 1.
			// Example: vertex rows 2.3 and 7.6 give rows 2 through 8.
			int ymin = (int)Math.Floor(ycmin);
			int ymax = (int)Math.Ceiling(ycmax);

			if (ymin < 0)
				ymin = 0;
			
			int width = surface.Width;
			int height = surface.Height;

			byte[] colorbuff = new byte[4];

			double[] temp = new double[3];
			double[] temp2 = new double[3];
			double[] temp3 = new double[3];
			double[] temp4 = new double[3];

			//BGRA
			int blue = 0;
			int green = 1;
			int red = 2;
			int alpha = 3;

			int[][] bitmap = surface.Bitmap;

			// Alpha is the same for the whole triangle, so it is set once and the loop rewrites
			// only the three color slots. On a little-endian machine, the BGRA bytes read back as
			// an AARRGGBB int.
			colorbuff[alpha] = (byte)opacity;

			if (ymax >= height)
				ymax = height - 1;

			//horiz

			for (int y = ymin; y <= ymax; y++)
			{
				// lit counts the edges crossing this row. temp holds the crossing x values, and
				// temp2, temp3 and temp4 hold the three channels at each crossing. Only rows with
				// exactly two crossings are filled; with one or three, the row keeps its contents.
				int lit = 0;

				for (int i = 0; i < 3; i++)
				{

					ActivatorHelper tick1 = vertices[i];
					ActivatorHelper tick2 = vertices[(i + 1)%3];

					// IntersectEdge writes the crossing x into temp[lit] only on success. The
					// channels use the same fraction (y - y1) / (y2 - y1), so a crossing halfway
					// down an edge gets the average of the edge's end values.
					if (IntersectEdge(y, tick1.syncObjectHandle, tick1.firstNode, tick2.syncObjectHandle, tick2.firstNode, ref temp[lit]))
					{
						//Colors interpolated along the edge
						temp2[lit] = tick1.nodeInstance + ((tick2.nodeInstance - tick1.nodeInstance)*(y - tick1.firstNode)/(tick2.firstNode - tick1.firstNode));
						temp3[lit] = tick1.handlerID + ((tick2.handlerID - tick1.handlerID)*(y - tick1.firstNode)/(tick2.firstNode - tick1.firstNode));
						temp4[lit] = tick1.nodeID + ((tick2.nodeID - tick1.nodeID)*(y - tick1.firstNode)/(tick2.firstNode - tick1.firstNode));

						lit++;
					}

				}

				//SCAN
				if (lit != 2)
					continue;

				int independent;
				int lon;

				int anchor;
				int control;

				//Sort
				if (temp[0] < temp[1])
				{
					// anchor indexes the left crossing and control the right one. The span is
					// widened outward to whole columns: independent = floor(left) and lon =
					// ceil(right). Example: crossings at 6.7 and -3.2 give independent = -4, lon =
					// 7 and anchor = 1.
					independent = (int)Math.Floor(temp[0]);
					lon = (int)Math.Ceiling(temp[1]);
					anchor = 0;
					control = 1;
				}
				else
				{
					independent = (int)Math.Floor(temp[1]);
					lon = (int)Math.Ceiling(temp[0]);
					anchor = 1;
					control = 0;
				}

				//Edge case
				int x1 = independent;
				int x2 = lon;

				// Columns are clipped to 0..width, with x2 exclusive. th, ts and tv start at the
				// anchor values advanced by the clipped columns, so colors keep their position.
				// With independent = -4, x1 becomes 0 and th starts 4 steps past temp2[anchor].
				if (x1 < 0)
					x1 = 0;

				if (x2 > width)
					x2 = width;

				double dh;
				double ds;
				double dv;

				//Color increments along the scanline

				dh = (temp2[control] - temp2[anchor])/(lon - independent);
				// Per-column change over lon - independent columns. If both crossings round to the
				// same column, this divisor is 0; the double division then gives infinity or NaN
				// without throwing, and the fill loop does not run because x1 is not below x2.
				ds = (temp3[control] - temp3[anchor])/(lon - independent);
				dv = (temp4[control] - temp4[anchor])/(lon - independent);

				double th = temp2[anchor] + ((x1 - independent)*dh);
				double ts = temp3[anchor] + ((x1 - independent)*ds);
				double tv = temp4[anchor] + ((x1 - independent)*dv);

				for (int x = x1; x < x2; x++)
				{
					// Channels advance before the write, so column x1 receives the anchor value
					// plus (x1 - independent + 1) steps.
					th += dh;
					ts += ds;
					tv += dv;

					// Each channel is scaled to 0..255 and rounded half up: 0.5 becomes 128.0 and
					// casts to 128.
					colorbuff[red] = (byte)((th*255d) + 0.5);
					colorbuff[green] = (byte)((ts*255d) + 0.5);
					colorbuff[blue] = (byte)((tv*255d) + 0.5);

					// The 4 bytes go to byte offset x * 4 of the int row, which is the pixel at
					// column x.
					Buffer.BlockCopy(colorbuff, 0, bitmap[y], x * 4, 4);
				}

			}

		}

		/// <summary>
		/// Byte strip variant of the triangle fill, with identical geometry. Bytes are stored RGBA,
		/// so red lands at index 0 of each pixel.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int opacity, ActivatorHelper[] vertices)
		{

			double ycmin = vertices[0].firstNode;
			double ycmax = vertices[0].firstNode;

			for (int i = 1; i < 3; i++)
			{

				if (ycmin > vertices[i].firstNode)
					ycmin = vertices[i].firstNode;

				if (ycmax < vertices[i].firstNode)
					ycmax = vertices[i].firstNode;

			}

			if (ycmin == ycmax)
				return;

			int ymin = (int)Math.Floor(ycmin);
			int ymax = (int)Math.Ceiling(ycmax);

			//Edge case
			if (ymin < 0)
				ymin = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] colorbuff = new byte[4];

			double[] temp = new double[3];
			double[] temp2 = new double[3];
			double[] temp3 = new double[3];
			double[] temp4 = new double[3];

			//RGBA
			int blue = 2;
			int green = 1;
			int red = 0;
			int alpha = 3;

			byte[][] bitmap = surface.Bitmap;

			colorbuff[alpha] = (byte)opacity;

			if (ymax >= height)
				ymax = height - 1;

			//horiz

			for (int y = ymin; y <= ymax; y++)
			{
				int lit = 0;

				for (int i = 0; i < 3; i++)
				{

					ActivatorHelper tick1 = vertices[i];
					ActivatorHelper tick2 = vertices[(i + 1)%3];

					if (IntersectEdge(y, tick1.syncObjectHandle, tick1.firstNode, tick2.syncObjectHandle, tick2.firstNode, ref temp[lit]))
					{
						//Colors interpolated along the edge
						temp2[lit] = tick1.nodeInstance + ((tick2.nodeInstance - tick1.nodeInstance)*(y - tick1.firstNode)/(tick2.firstNode - tick1.firstNode));
						temp3[lit] = tick1.handlerID + ((tick2.handlerID - tick1.handlerID)*(y - tick1.firstNode)/(tick2.firstNode - tick1.firstNode));
						temp4[lit] = tick1.nodeID + ((tick2.nodeID - tick1.nodeID)*(y - tick1.firstNode)/(tick2.firstNode - tick1.firstNode));

						lit++;
					}

				}

				//SCAN
				if (lit != 2)
					continue;

				int independent;
				int lon;

				int anchor;
				int control;

				//Sort
				if (temp[0] < temp[1])
				{
					independent = (int)Math.Floor(temp[0]);
					lon = (int)Math.Ceiling(temp[1]);
					anchor = 0;
					control = 1;
				}
				else
				{
					independent = (int)Math.Floor(temp[1]);
					lon = (int)Math.Ceiling(temp[0]);
					anchor = 1;
					control = 0;
				}

				//Edge case
				int x1 = independent;
				int x2 = lon;

				if (x1 < 0)
					x1 = 0;

				if (x2 > width)
					x2 = width;

				double dh;
				double ds;
				double dv;

				//Color increments along the scanline

				dh = (temp2[control] - temp2[anchor])/(lon - independent);
				ds = (temp3[control] - temp3[anchor])/(lon - independent);
				dv = (temp4[control] - temp4[anchor])/(lon - independent);

				double th = temp2[anchor] + ((x1 - independent)*dh);
				double ts = temp3[anchor] + ((x1 - independent)*ds);
				double tv = temp4[anchor] + ((x1 - independent)*dv);

				for (int x = x1; x < x2; x++)
				{
					th += dh;
					ts += ds;
					tv += dv;

					colorbuff[red] = (byte)((th*255d) + 0.5);
					colorbuff[green] = (byte)((ts*255d) + 0.5);
					colorbuff[blue] = (byte)((tv*255d) + 0.5);

					// Byte offset x * 4 addresses pixel x in a row of four bytes per pixel.
					Buffer.BlockCopy(colorbuff, 0, bitmap[y], x * 4, 4);
				}

			}

		}

		/// <summary>
		/// General-surface variant of the triangle fill. The layout and buffer are chosen from the
		/// concrete surface type: BGRA for PdfIntRenderingSurface and RGBA for
		/// PdfByteRenderingSurface. Pixels are addressed in the flat row-major array.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int opacity, ActivatorHelper[] vertices)
		{

			double ycmin = vertices[0].firstNode;
			double ycmax = vertices[0].firstNode;

			for (int i = 1; i < 3; i++)
			{

				if (ycmin > vertices[i].firstNode)
					ycmin = vertices[i].firstNode;

				if (ycmax < vertices[i].firstNode)
					ycmax = vertices[i].firstNode;

			}

			if (ycmin == ycmax)
				return;

			int ymin = (int)Math.Floor(ycmin);
			int ymax = (int)Math.Ceiling(ycmax);

			//Edge case
			if (ymin < 0)
				ymin = 0;

			// ymax is also clamped at 0. A triangle wholly above the surface then visits only row
			// 0, where its edges report no crossing.
			if (ymax < 0)
				ymax = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] colorbuff = new byte[4];

			double[] temp = new double[3];
			double[] temp2 = new double[3];
			double[] temp3 = new double[3];
			double[] temp4 = new double[3];

			// Typed as Array so that one fill loop serves both int[] and byte[] buffers.
			Array bitmap = null;

			int red = 0;
			int green = 0;
			int blue = 0;
			int alpha = 0;

			PdfIntRenderingSurface csurface = surface as PdfIntRenderingSurface;

			if (csurface != null)
			{
				bitmap = csurface.Bitmap;

				alpha = 3;
				red = 2;
				green = 1;
				blue = 0;
			}
			else
			{
				PdfByteRenderingSurface csurface2 = surface as PdfByteRenderingSurface;

				if (csurface2 != null)
				{
					red = 0;
					green = 1;
					blue = 2;
					alpha = 3;
					bitmap = csurface2.Bitmap;
				}
			}

			colorbuff[alpha] = (byte)opacity;

			if (ymax >= height)
				ymax = height - 1;

			//horiz

			for (int y = ymin; y <= ymax; y++)
			{
				int lit = 0;

				for (int i = 0; i < 3; i++)
				{

					ActivatorHelper tick1 = vertices[i];
					ActivatorHelper tick2 = vertices[(i + 1)%3];

					if (IntersectEdge(y, tick1.syncObjectHandle, tick1.firstNode, tick2.syncObjectHandle, tick2.firstNode, ref temp[lit]))
					{
						//Colors interpolated along the edge
						temp2[lit] = tick1.nodeInstance + ((tick2.nodeInstance - tick1.nodeInstance)*(y - tick1.firstNode)/(tick2.firstNode - tick1.firstNode));
						temp3[lit] = tick1.handlerID + ((tick2.handlerID - tick1.handlerID)*(y - tick1.firstNode)/(tick2.firstNode - tick1.firstNode));
						temp4[lit] = tick1.nodeID + ((tick2.nodeID - tick1.nodeID)*(y - tick1.firstNode)/(tick2.firstNode - tick1.firstNode));

						lit++;
					}

				}

				//SCAN
				if (lit != 2)
					continue;

				int independent;
				int lon;

				int anchor;
				int control;

				//Sort
				if (temp[0] < temp[1])
				{
					independent = (int)Math.Floor(temp[0]);
					lon = (int)Math.Ceiling(temp[1]);
					anchor = 0;
					control = 1;
				}
				else
				{
					independent = (int)Math.Floor(temp[1]);
					lon = (int)Math.Ceiling(temp[0]);
					anchor = 1;
					control = 0;
				}

				//Edge case
				int x1 = independent;
				int x2 = lon;

				if (x1 < 0)
					x1 = 0;

				if (x2 > width)
					x2 = width;

				double dh;
				double ds;
				double dv;

				//Color increments along the scanline

				dh = (temp2[control] - temp2[anchor])/(lon - independent);
				ds = (temp3[control] - temp3[anchor])/(lon - independent);
				dv = (temp4[control] - temp4[anchor])/(lon - independent);

				double th = temp2[anchor] + ((x1 - independent)*dh);
				double ts = temp3[anchor] + ((x1 - independent)*ds);
				double tv = temp4[anchor] + ((x1 - independent)*dv);

				for (int x = x1; x < x2; x++)
				{
					th += dh;
					ts += ds;
					tv += dv;

					colorbuff[red] = (byte)((th*255d) + 0.5);
					colorbuff[green] = (byte)((ts*255d) + 0.5);
					colorbuff[blue] = (byte)((tv*255d) + 0.5);

					// Flat buffer: each pixel goes to byte offset (y * width + x) * 4, whatever
					// the array's element type.
					Buffer.BlockCopy(colorbuff, 0, bitmap, ((y * width) + x) * 4, 4);
				}

			}

		}


		#endregion
	}
}
