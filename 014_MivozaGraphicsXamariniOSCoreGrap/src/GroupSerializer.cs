/*
 * Rasterizes PDF shading dictionaries pixel by pixel into bitmap rendering surfaces:
 * function-based shadings (DeployResource), axial (ClearClient), radial (QuoteTemplate), free-form
 * triangle meshes (OpenStream) and lattice meshes (CloneActivator). Each operation comes in three
 * overloads that share the same math: one for jagged int strips, one for jagged byte strips, and
 * one for a whole surface that picks a flat int or byte bitmap at run time. The analytic renderers
 * invert the given transform and map every device pixel back into shading space. The mesh
 * renderers read vertices through a Solution object and pass each triangle to FillTriangle, which
 * scan-converts it with IntersectScanline and interpolates colour. Int surfaces receive bytes in
 * B,G,R,A order and byte surfaces in R,G,B,A order, and nothing is kept between calls except the
 * constant.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	/// <summary>
	/// Draws PDF shadings onto rendering surfaces.
	/// </summary>
	internal class GroupSerializer
    {
		/// <summary>
		/// Size of the colour lookup table built by the axial and radial renderers: entries 0..255
		/// of four bytes each, which is why those tables are 1024 bytes and why out-of-range
		/// indices clamp to 255.
		/// </summary>
		internal const int uriCollection = 256;

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupSerializer" /> class.
		/// </summary>
		public GroupSerializer()
        {
        }

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's own coordinate space
		/// by combining the inverse of the device transform with the inverse of the shading
		/// dictionary's optional Matrix entry. Without a Matrix entry a default-constructed
		/// PdfMatrix is used. Invert is called on new PdfMatrix instances built from the inputs
		/// rather than on the inputs themselves.
		/// </summary>
		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix transform)
        {
			PdfMatrix shadingMatrix;
			if (shading.CosShading[PdfNames.Matrix] is PdfCosArray matrixArray)
			{
				// The six numbers of the Matrix array are passed to the constructor in array
				// order.
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			else
			{
				shadingMatrix = new PdfMatrix();
			}
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			// Combining both inverses here means each pixel later needs only a single
			// TransformPoint call.
			inverseMatrix.Multiply(inverseShadingMatrix, append: true);
			return inverseMatrix;
		}

		/// <summary>
		/// Finds where the edge from (x1,y1) to (x2,y2) crosses the horizontal line y = scanline,
		/// writes that x into x and returns true. The y range is half-open, with the lower end
		/// included and the upper end excluded, so a vertex lying between the other two in y is
		/// counted by exactly one of its edges. Example: edge (0,0)-(10,10) with scanline 5 gives x
		/// = 5, while scanline 10 returns false.
		/// </summary>
		private static bool IntersectScanline(int scanline, double x1, double y1, double x2, double y2, ref double x)
		{
			// A horizontal edge never crosses a scanline here and would divide by zero below; the
			// triangle's other two edges cover that row.
			if (y1 == y2)
			{
				return false;
			}
			// Both orientations test against the edge's lower and upper y, so the direction in
			// which the edge runs does not matter.
			if (y1 < y2)
			{
				if (scanline < y1 || scanline >= y2)
				{
					return false;
				}
			}
			else if (scanline < y2 || scanline >= y1)
			{
				return false;
			}
			// Linear interpolation along the edge by the fraction of the y distance covered.
			x = x1 + (x2 - x1) * (double)(scanline - y1) / (y2 - y1);
			return true;
		}

		/// <summary>
		/// Function-based shading onto a strip of int rows. Every pixel is mapped into shading
		/// space; if it lands inside the Domain rectangle, the shading function is evaluated there
		/// and the colour is stored as one packed int, and pixels outside are left untouched.
		/// Example: with an inverse mapping that scales by 1/100, pixel (10, 20) becomes (0.1,
		/// 0.2), which lies inside the default Domain [0 1 0 1].
		/// </summary>
		internal static void DeployResource(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, transform);
			if (inverseMatrix == null)
			{
				return;
			}
			// Without a Domain entry the unit square [0 1 0 1] is used; a Domain with fewer than
			// four numbers draws nothing.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			// Domain is read as xMin xMax yMin yMax, and both bounds are inclusive in the test
			// below.
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			// point and rgba are allocated once and reused for every pixel; alpha goes into rgba
			// once, before the loop.
			double[] point = new double[2];
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			// The strip bitmap is indexed by row and then by column, with one int per pixel.
			int[][] bitmap = surface.Bitmap;
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;
					double y = i;
					// The integer column and row themselves are transformed, not pixel centres.
					inverseMatrix.TransformPoint(ref x, ref y);
					if (x < xMin || x > xMax || y < yMin || y > yMax)
					{
						continue;
					}
					point[0] = x;
					point[1] = y;
					// The components from CalculateColor go through the shading's ColorSpace, and
					// the red, green and blue bytes are then read back from rgba[0], rgba[1] and
					// rgba[2].
					double[] color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
					// Packed with alpha in the top byte, then red, green and blue: alpha 255 with
					// RGB (16, 32, 48) gives 0xFF102030. An alpha above 127 makes the int
					// negative, but the bit pattern is the same.
					bitmap[i][j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
				}
			}
		}

		/// <summary>
		/// Same function-based rendering as the int overload, but each row is a byte array holding
		/// four bytes per pixel in R,G,B,A order.
		/// </summary>
		internal static void DeployResource(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, transform);
			if (inverseMatrix == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double[] point = new double[2];
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;
					double y = i;
					inverseMatrix.TransformPoint(ref x, ref y);
					if (x < xMin || x > xMax || y < yMin || y > yMax)
					{
						continue;
					}
					point[0] = x;
					point[1] = y;
					double[] color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
					// Buffer.BlockCopy offsets are in bytes, so column j starts at j*4; the fourth
					// byte copied is the alpha set before the loop.
					Buffer.BlockCopy(rgba, 0, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading onto int strips. A pixel's parameter t is its projection onto the axis
		/// from (x0,y0) to (x1,y1), divided by the squared axis length so that the start point
		/// gives 0 and the end point gives 1. t*255 then indexes a 256-entry colour table built
		/// once up front, so the shading function runs 256 times rather than once per pixel.
		/// </summary>
		internal static void ClearClient(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			// Coords must hold at least x0 y0 x1 y1; otherwise nothing is drawn.
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			// Domain defaults to [0 1], and only its first two numbers are used.
			double domainStart = 0.0;
			double domainEnd = 1.0;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			int[][] bitmap = surface.Bitmap;
			// Int pixels receive bytes in B,G,R,A order; read as an int on a little-endian
			// machine, this is the same 0xAARRGGBB layout that DeployResource packs.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			// 256 entries of four bytes each, filled in the target pixel byte order so that each
			// pixel needs a single 4-byte copy.
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < uriCollection; i++)
			{
				// Entry i samples the domain at start + (end - start) * i / 256. With Domain [0
				// 1], entry 128 is t = 0.5 and entry 255 is 255/256, just short of the end.
				input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double x = k;
					double y = j;
					inverseMatrix.TransformPoint(ref x, ref y);
					// Projection of the pixel onto the axis, scaled to a table index. Example:
					// axis (0,0)-(100,0) and a pixel mapped to (50, 7) give 50*100/10000 = 0.5,
					// times 255 = 127.5, truncated to 127. The perpendicular offset drops out, so
					// every point on a line across the axis gets the same colour.
					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					// Before the start of the axis, a pixel is either skipped or, when Extend[0]
					// is set, painted with the first table entry.
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= uriCollection)
					{
						// Past the end of the table, Extend[1] decides between skipping the pixel
						// and using the last entry, 255.
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// Copies one 4-byte table entry into the int row; BlockCopy counts bytes, so
					// byte k*4 is the start of int element k.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading onto byte strips: same projection and table as the int overload, except
		/// that each table entry is in R,G,B,A order.
		/// </summary>
		internal static void ClearClient(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			// Byte pixels are stored as R,G,B,A, so the table entries use that order directly.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			// The table covers indices 0..255, and the per-pixel loop never evaluates the shading
			// function itself.
			for (int i = 0; i < uriCollection; i++)
			{
				input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double x = k;
					double y = j;
					inverseMatrix.TransformPoint(ref x, ref y);
					// Same projection as the int overload: t = ((p - p0) · d) / |d|², scaled by
					// 255 and truncated.
					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= uriCollection)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// Column k of row j starts at byte k*4 of that row.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading onto int strips. For each pixel it solves for the t at which the pixel
		/// lies on the circle with centre (x0,y0) + t*((x1,y1) - (x0,y0)) and radius r0 + t*(r1 -
		/// r0), which gives the quadratic A t² + B t + C = 0. The chosen root, times 255, indexes a
		/// 256-entry colour table built as in the axial renderer.
		/// </summary>
		internal static void QuoteTemplate(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			// Coords must supply x0 y0 r0 x1 y1 r1; fewer than six numbers draws nothing.
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			// A = |c1 - c0|² - (r1 - r0)² does not depend on the pixel, so it is computed once. It
			// is zero when the centre distance equals |r1 - r0|, which switches the per-pixel
			// solve to its linear form.
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			// endCircleInside holds when r0 > r1 and the centre distance, truncated to an integer,
			// is less than r0 - r1. Example: centres 3 apart with r0 = 10 and r1 = 2 give 3 < 8,
			// so it is true.
			bool endCircleInside = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				endCircleInside = true;
			}
			// B,G,R,A order for int pixels, as in the axial renderer.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < uriCollection; i++)
			{
				input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double x = k;
					double y = j;
					inverseMatrix.TransformPoint(ref x, ref y);
					// Expanding |p - c(t)|² = r(t)² gives B = -2((p - c0)·(c1 - c0) + r0(r1 - r0))
					// and C = |p - c0|² - r0², both of which depend on the pixel.
					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double parameter;
					int index;
					// With A zero the equation is linear, so t = -C/B.
					if (quadraticA == 0.0)
					{
						parameter = (0.0 - quadraticC) / quadraticB;
					}
					else
					{
						// A negative discriminant means no circle of the family passes through the
						// pixel, so the pixel is left untouched.
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double smallerRoot;
						double largerRoot;
						// Dividing by a negative A reverses the order of the two roots, so the
						// assignments swap to keep smallerRoot below largerRoot.
						if (quadraticA > 0.0)
						{
							smallerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
							largerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
						}
						else
						{
							largerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
							smallerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
						}

						// When the end circle is inside the start circle, the smaller t is
						// preferred unless it is negative and Extend[0] is off; otherwise the
						// larger t is preferred unless it exceeds 1 and Extend[1] is off. Example:
						// concentric circles at the origin with r0 = 0 and r1 = 100, and a pixel
						// at (50, 0), give A = -10000, B = 0, C = 2500 and roots -0.5 and 0.5. The
						// root 0.5 is picked, with radius 50 and index 127.
						if (endCircleInside)
						{
							if (smallerRoot >= 0.0 || shading.Extend[0])
							{
								parameter = smallerRoot;
							}
							else
							{
								parameter = largerRoot;
							}
						}
						else if (largerRoot <= 1.0 || shading.Extend[1])
						{
							parameter = largerRoot;
						}
						else
						{
							parameter = smallerRoot;
						}
						// A negative interpolated radius is not a real circle, so such pixels are
						// skipped.
						if (r0 + parameter * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					// t is scaled to the table, so t in [0, 1] maps to 0..255.
					index = (int)(parameter * 255.0);
					// Negative indices are skipped or clamped to 0 according to Extend[0].
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					// Indices of 256 or more are skipped or clamped to 255 according to Extend[1].
					if (index >= uriCollection)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// One 4-byte table entry per pixel, at byte k*4 of row j.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading onto byte strips, with the same quadratic and root choice as the int
		/// overload and table entries in R,G,B,A order.
		/// </summary>
		internal static void QuoteTemplate(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			// The pixel-independent coefficient A, computed once.
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			bool endCircleInside = false;
			// Containment test for the end circle, which decides which root is preferred below.
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				endCircleInside = true;
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < uriCollection; i++)
			{
				input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double x = k;
					double y = j;
					inverseMatrix.TransformPoint(ref x, ref y);
					// Per-pixel coefficients B and C of the quadratic in t.
					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double parameter;
					int index;
					if (quadraticA == 0.0)
					{
						parameter = (0.0 - quadraticC) / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double smallerRoot;
						double largerRoot;
						// The order of the roots depends on the sign of A.
						if (quadraticA > 0.0)
						{
							smallerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
							largerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
						}
						else
						{
							largerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
							smallerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
						}

						// Same root preference as the int overload, driven by containment and the
						// Extend flags.
						if (endCircleInside)
						{
							if (smallerRoot >= 0.0 || shading.Extend[0])
							{
								parameter = smallerRoot;
							}
							else
							{
								parameter = largerRoot;
							}
						}
						else if (largerRoot <= 1.0 || shading.Extend[1])
						{
							parameter = largerRoot;
						}
						else
						{
							parameter = smallerRoot;
						}
						// Pixels whose circle would have a negative radius are skipped.
						if (r0 + parameter * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					index = (int)(parameter * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= uriCollection)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// Byte rows receive the table entry at byte offset k*4.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh onto int strips. InsertToolbox prepares the Solution from the
		/// shading, and vertices are then read one at a time with JoinCommand until UpdatePartition
		/// becomes true. Each read produces one triangle that is passed to FillTriangle. The
		/// triangle array persists across iterations because later vertices can reuse earlier ones.
		/// </summary>
		internal static void OpenStream(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			Solution solution = new Solution();
			// If InsertToolbox returns false, nothing is drawn.
			if (!solution.InsertToolbox(shading))
			{
				return;
			}
			DirectoryCollection[] triangle = new DirectoryCollection[3]
			{
				new DirectoryCollection(),
				new DirectoryCollection(),
				new DirectoryCollection()
			};
			while (!solution.UpdatePartition)
			{
				DirectoryCollection vertex = new DirectoryCollection();
				// The returned flag decides how the new vertex joins the previous triangle: 0
				// starts a fresh triangle, with two more vertices read into the existing slots, 1
				// keeps the previous second and third vertices, and any other value keeps the
				// previous first and third.
				int edgeFlag = solution.JoinCommand(vertex, transform, colorConversion);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						// The flag returned by these two extra reads is not consulted. The objects
						// already in slots 1 and 2 are handed to JoinCommand again, and the
						// triangle that used them has already been drawn.
						solution.JoinCommand(triangle[i], transform, colorConversion);
					}
				}
				else
				{
					// Example: after triangle (A, B, C), vertex D with flag 1 draws (B, C, D), and
					// with flag 2 draws (A, C, D).
					if (edgeFlag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				// Every pass of the loop draws exactly one triangle.
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Same free-form mesh walk as the int overload, drawing into byte strips.
		/// </summary>
		internal static void OpenStream(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			Solution solution = new Solution();
			if (!solution.InsertToolbox(shading))
			{
				return;
			}
			DirectoryCollection[] triangle = new DirectoryCollection[3]
			{
				new DirectoryCollection(),
				new DirectoryCollection(),
				new DirectoryCollection()
			};
			while (!solution.UpdatePartition)
			{
				DirectoryCollection vertex = new DirectoryCollection();
				// Flag 0 starts a new triangle; other values extend the previous one as in the int
				// overload.
				int edgeFlag = solution.JoinCommand(vertex, transform, colorConversion);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						solution.JoinCommand(triangle[i], transform, colorConversion);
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
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice-form mesh onto int strips. VerticesPerRow vertices are read per row into one of
		/// two halves of a buffer, and each new row is paired with the previous one. Each pair of
		/// adjacent columns between the two rows becomes two triangles. The halves swap roles after
		/// every row, so only two rows are held at a time.
		/// </summary>
		internal static void CloneActivator(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			// A missing VerticesPerRow reads as 0 and is rejected; fewer than 2 vertices cannot
			// form a cell, and the upper bound keeps verticesPerRow * 2 from overflowing int.
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			Solution solution = new Solution();
			if (!solution.InsertToolbox(shading))
			{
				return;
			}
			// Two rows' worth of vertex objects, reused for the whole mesh.
			DirectoryCollection[] vertices = new DirectoryCollection[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DirectoryCollection();
			}
			// The first row goes into the lower half; if it cannot be read, nothing is drawn.
			if (!solution.OpenContext(vertices, 0, verticesPerRow, transform, colorConversion))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				// currentRow alternates between 0 and 1. Example with 3 vertices per row: the
				// first pass reads into offsets 3..5 and pairs them with 0..2; the second pass
				// reads into 0..2, overwriting the row already drawn, and pairs them with 3..5.
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				// A row that cannot be read ends the loop; every complete pair of rows before it
				// has already been drawn.
				if (!solution.OpenContext(vertices, nextOffset, verticesPerRow, transform, colorConversion))
				{
					break;
				}
				DirectoryCollection[] triangle = new DirectoryCollection[3];
				// The cell between columns j-1 and j is split along the diagonal from current[j]
				// to next[j-1]: first (current[j], next[j-1], current[j-1]), then (current[j],
				// next[j-1], next[j]). With 3 vertices per row and offsets 0 and 3, j = 1 draws
				// (v1, v3, v0) and (v1, v3, v4).
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					FillTriangle(surface, alpha, triangle);
					// Only the third slot changes, so the second triangle shares the diagonal edge
					// with the first.
					triangle[2] = vertices[nextOffset + j];
					FillTriangle(surface, alpha, triangle);
				}
				// The halves swap, and the row just read becomes the current row.
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Lattice mesh onto byte strips, using the same two-row buffer and triangle split as the
		/// int overload.
		/// </summary>
		internal static void CloneActivator(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			// Rows need at least two vertices, and the upper bound keeps the buffer size within
			// int.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			Solution solution = new Solution();
			if (!solution.InsertToolbox(shading))
			{
				return;
			}
			DirectoryCollection[] vertices = new DirectoryCollection[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DirectoryCollection();
			}
			if (!solution.OpenContext(vertices, 0, verticesPerRow, transform, colorConversion))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				// The next row overwrites the half that is not the current row.
				if (!solution.OpenContext(vertices, nextOffset, verticesPerRow, transform, colorConversion))
				{
					break;
				}
				DirectoryCollection[] triangle = new DirectoryCollection[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + j];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scan-converts one Gouraud-shaded triangle into int strips. Each vertex is read with
		/// uriCollection as x and containerCache as y, and with filterInitialized, nextVersion and
		/// addressMap as red, green and blue, which are scaled by 255 when written. For every row,
		/// the two edge crossings and their colours are found, and colour is then stepped linearly
		/// across the span between them.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DirectoryCollection[] triangle)
		{
			// The triangle's y extent decides which rows are scanned.
			double minY = triangle[0].containerCache;
			double maxY = triangle[0].containerCache;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].containerCache)
				{
					minY = triangle[i].containerCache;
				}
				if (maxY < triangle[i].containerCache)
				{
					maxY = triangle[i].containerCache;
				}
			}
			// A triangle whose three vertices share one y has no area to fill.
			if (minY == maxY)
			{
				return;
			}
			// Floor and ceiling cover every row the triangle touches; startRow is clamped to the
			// surface here and endRow after the setup.
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			byte[] pixel = new byte[4];
			// There are three slots although a filled row needs two, so a third crossing can be
			// stored before the count check rejects the row.
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			// endRow is inclusive, so the last valid row is height - 1.
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int j = startRow; j <= endRow; j++)
			{
				int intersections = 0;
				// Walks the edges 0-1, 1-2 and 2-0 and records where each one crosses the row,
				// together with its interpolated colour.
				for (int k = 0; k < 3; k++)
				{
					DirectoryCollection start = triangle[k];
					DirectoryCollection end = triangle[(k + 1) % 3];
					if (IntersectScanline(j, start.uriCollection, start.containerCache, end.uriCollection, end.containerCache, ref edgeX[intersections]))
					{
						// Colour along the edge uses the same y fraction as the x crossing; the
						// denominator is non-zero because IntersectScanline already rejected
						// horizontal edges.
						edgeRed[intersections] = start.filterInitialized + (end.filterInitialized - start.filterInitialized) * (j - start.containerCache) / (end.containerCache - start.containerCache);
						edgeGreen[intersections] = start.nextVersion + (end.nextVersion - start.nextVersion) * (j - start.containerCache) / (end.containerCache - start.containerCache);
						edgeBlue[intersections] = start.addressMap + (end.addressMap - start.addressMap) * (j - start.containerCache) / (end.containerCache - start.containerCache);
						intersections++;
					}
				}
				// A row without exactly two crossings, such as a row through the vertex with the
				// largest y, is skipped.
				if (intersections != 2)
				{
					continue;
				}
				int left;
				int right;
				int leftIndex;
				int rightIndex;
				// The crossings are ordered left to right, and the span is widened outward with
				// floor on the left and ceiling on the right.
				if (edgeX[0] < edgeX[1])
				{
					left = (int)Math.Floor(edgeX[0]);
					right = (int)Math.Ceiling(edgeX[1]);
					leftIndex = 0;
					rightIndex = 1;
				}
				else
				{
					left = (int)Math.Floor(edgeX[1]);
					right = (int)Math.Ceiling(edgeX[0]);
					leftIndex = 1;
					rightIndex = 0;
				}
				int startColumn = left;
				int endColumn = right;
				// The span is clamped to the surface; the right end is exclusive, so it is clamped
				// to width.
				if (startColumn < 0)
				{
					startColumn = 0;
				}
				if (endColumn > width)
				{
					endColumn = width;
				}
				// The per-column colour step is taken over the unclamped span, so clipping does
				// not change the gradient. Example: red 0 at left 10 and red 1 at right 20 give a
				// step of 0.1. When left equals right, the column loop runs zero times.
				double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (double)(right - left);
				double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (double)(right - left);
				double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (double)(right - left);
				// The start colour is advanced by the number of columns clipped off on the left.
				double red = edgeRed[leftIndex] + (double)(startColumn - left) * redStep;
				double green = edgeGreen[leftIndex] + (double)(startColumn - left) * greenStep;
				double blue = edgeBlue[leftIndex] + (double)(startColumn - left) * blueStep;
				for (int l = startColumn; l < endColumn; l++)
				{
					// The colours advance before each write.
					red += redStep;
					green += greenStep;
					blue += blueStep;
					// Scaled to a byte with rounding, so 0.5 becomes 128.
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					// Column l starts at byte l*4 of the int row.
					Buffer.BlockCopy(pixel, 0, bitmap[j], l * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same scan conversion as the int overload, writing R,G,B,A bytes into byte strips.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DirectoryCollection[] triangle)
		{
			double minY = triangle[0].containerCache;
			double maxY = triangle[0].containerCache;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].containerCache)
				{
					minY = triangle[i].containerCache;
				}
				if (maxY < triangle[i].containerCache)
				{
					maxY = triangle[i].containerCache;
				}
			}
			// Zero-height triangles are not drawn.
			if (minY == maxY)
			{
				return;
			}
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			// Rows beyond the surface are dropped by the inclusive endRow clamp.
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int j = startRow; j <= endRow; j++)
			{
				int intersections = 0;
				for (int k = 0; k < 3; k++)
				{
					DirectoryCollection start = triangle[k];
					DirectoryCollection end = triangle[(k + 1) % 3];
					if (IntersectScanline(j, start.uriCollection, start.containerCache, end.uriCollection, end.containerCache, ref edgeX[intersections]))
					{
						edgeRed[intersections] = start.filterInitialized + (end.filterInitialized - start.filterInitialized) * (j - start.containerCache) / (end.containerCache - start.containerCache);
						edgeGreen[intersections] = start.nextVersion + (end.nextVersion - start.nextVersion) * (j - start.containerCache) / (end.containerCache - start.containerCache);
						edgeBlue[intersections] = start.addressMap + (end.addressMap - start.addressMap) * (j - start.containerCache) / (end.containerCache - start.containerCache);
						intersections++;
					}
				}
				// Exactly two crossings are needed to form a span.
				if (intersections != 2)
				{
					continue;
				}
				int left;
				int right;
				int leftIndex;
				int rightIndex;
				if (edgeX[0] < edgeX[1])
				{
					left = (int)Math.Floor(edgeX[0]);
					right = (int)Math.Ceiling(edgeX[1]);
					leftIndex = 0;
					rightIndex = 1;
				}
				else
				{
					left = (int)Math.Floor(edgeX[1]);
					right = (int)Math.Ceiling(edgeX[0]);
					leftIndex = 1;
					rightIndex = 0;
				}
				int startColumn = left;
				int endColumn = right;
				if (startColumn < 0)
				{
					startColumn = 0;
				}
				if (endColumn > width)
				{
					endColumn = width;
				}
				// Colour steps use the full, unclipped span width.
				double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (double)(right - left);
				double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (double)(right - left);
				double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (double)(right - left);
				double red = edgeRed[leftIndex] + (double)(startColumn - left) * redStep;
				double green = edgeGreen[leftIndex] + (double)(startColumn - left) * greenStep;
				double blue = edgeBlue[leftIndex] + (double)(startColumn - left) * blueStep;
				for (int l = startColumn; l < endColumn; l++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					Buffer.BlockCopy(pixel, 0, bitmap[j], l * 4, 4);
				}
			}
		}

		/// <summary>
		/// Function-based shading for a whole surface. A PdfIntRenderingSurface receives packed
		/// ints and a PdfByteRenderingSurface receives R,G,B,A bytes, both in one flat array
		/// indexed by row * width + column. Any other surface type leaves the bitmap untouched.
		/// </summary>
		internal static void DeployResource(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, transform);
			if (inverseMatrix == null)
			{
				return;
			}
			// Same Domain handling as the strip overloads: the unit square by default, and at
			// least four numbers required.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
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
			double[] point = new double[2];
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				// In the flat int bitmap, pixel (j, i) is element i * width + j.
				int[] bitmap = intSurface.Bitmap;
				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						double x = j;
						double y = i;
						inverseMatrix.TransformPoint(ref x, ref y);
						// The inclusive Domain test is written positively here, and pixels outside
						// it are left as they were.
						if (x >= xMin && x <= xMax && y >= yMin && y <= yMax)
						{
							point[0] = x;
							point[1] = y;
							double[] color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
							// Same ARGB packing as the strip overload.
							bitmap[i * width + j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
			}
			else if (surface is PdfByteRenderingSurface byteSurface)
			{
				byte[] byteBitmap = byteSurface.Bitmap;
				for (int k = 0; k < height; k++)
				{
					for (int l = 0; l < width; l++)
					{
						double x2 = l;
						double y2 = k;
						inverseMatrix.TransformPoint(ref x2, ref y2);
						if (x2 >= xMin && x2 <= xMax && y2 >= yMin && y2 <= yMax)
						{
							point[0] = x2;
							point[1] = y2;
							double[] color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorConversion);
							// The byte offset is four times the flat pixel index; for example,
							// pixel (2, 1) on a 10-wide surface starts at byte 48.
							Buffer.BlockCopy(rgba, 0, byteBitmap, (k * width + l) * 4, 4);
						}
					}
				}
			}

		}

		/// <summary>
		/// Axial shading for a whole surface. The surface type selects both the flat bitmap and the
		/// byte order of the colour table; any other surface type leaves bitmap null, and nothing
		/// is drawn.
		/// </summary>
		internal static void ClearClient(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			// bitmap is typed as Array so that a single Buffer.BlockCopy call serves both int and
			// byte storage.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface byteSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				bitmap = byteSurface.Bitmap;
			}
			// Only int and byte surfaces reach the drawing code.
			if (bitmap != null)
			{
				double[] input = new double[1];
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < uriCollection; i++)
				{
					input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
					double[] color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int j = 0; j < height; j++)
				{
					for (int k = 0; k < width; k++)
					{
						double x = k;
						double y = j;
						inverseMatrix.TransformPoint(ref x, ref y);
						// Projection onto the axis scaled to 0..255, as in the strip overloads.
						int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else if (index >= uriCollection)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						// For both storage types BlockCopy counts bytes, so the flat pixel index
						// is multiplied by 4.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (j * width + k) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading for a whole surface, combining the quadratic root selection of the strip
		/// overloads with a run-time choice of flat int or byte bitmap.
		/// </summary>
		internal static void QuoteTemplate(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			// The pixel-independent coefficient A.
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			// End-circle containment test, which steers root selection.
			bool endCircleInside = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				endCircleInside = true;
			}
			// Typed as Array so that both storage kinds share one copy path.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface byteSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				bitmap = byteSurface.Bitmap;
			}
			if (bitmap != null)
			{
				double[] input = new double[1];
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < uriCollection; i++)
				{
					input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
					double[] color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorConversion);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int j = 0; j < height; j++)
				{
					for (int k = 0; k < width; k++)
					{
						double x = k;
						double y = j;
						inverseMatrix.TransformPoint(ref x, ref y);
						// Per-pixel coefficients B and C.
						double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double parameter;
						int index;
						if (quadraticA == 0.0)
						{
							parameter = (0.0 - quadraticC) / quadraticB;
						}
						else
						{
							// Pixels with no real root stay untouched.
							double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
							if (discriminant < 0.0)
							{
								continue;
							}
							double root = Math.Sqrt(discriminant);
							double smallerRoot;
							double largerRoot;
							if (quadraticA > 0.0)
							{
								smallerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
								largerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
							}
							else
							{
								largerRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
								smallerRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
							}

							// Root preference by containment and the Extend flags, as in the strip
							// overloads.
							if (endCircleInside)
							{
								if (smallerRoot >= 0.0 || shading.Extend[0])
								{
									parameter = smallerRoot;
								}
								else
								{
									parameter = largerRoot;
								}
							}
							else if (largerRoot <= 1.0 || shading.Extend[1])
							{
								parameter = largerRoot;
							}
							else
							{
								parameter = smallerRoot;
							}
							if (r0 + parameter * (r1 - r0) < 0.0)
							{
								continue;
							}
						}
						// t is scaled to a table index, then clamped or skipped according to the
						// Extend flags.
						index = (int)(parameter * 255.0);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						if (index >= uriCollection)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						// Flat byte offset (j * width + k) * 4 into either storage type.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (j * width + k) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh for a whole surface. The vertex stream and edge-flag handling
		/// match the strip overloads, and FillTriangle chooses the storage at run time.
		/// </summary>
		internal static void OpenStream(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			Solution solution = new Solution();
			if (!solution.InsertToolbox(shading))
			{
				return;
			}
			DirectoryCollection[] triangle = new DirectoryCollection[3]
			{
				new DirectoryCollection(),
				new DirectoryCollection(),
				new DirectoryCollection()
			};
			while (!solution.UpdatePartition)
			{
				DirectoryCollection vertex = new DirectoryCollection();
				// Flag 0 starts a new triangle; 1 and other values extend the previous one.
				int edgeFlag = solution.JoinCommand(vertex, transform, colorConversion);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						solution.JoinCommand(triangle[i], transform, colorConversion);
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
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice mesh for a whole surface, using the same two-row alternating buffer and two
		/// triangles per cell.
		/// </summary>
		internal static void CloneActivator(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int colorConversion)
        {
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			// Rows need at least two vertices, and the upper bound keeps the buffer size from
			// overflowing.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
			{
				return;
			}
			Solution solution = new Solution();
			if (!solution.InsertToolbox(shading))
			{
				return;
			}
			DirectoryCollection[] vertices = new DirectoryCollection[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DirectoryCollection();
			}
			if (!solution.OpenContext(vertices, 0, verticesPerRow, transform, colorConversion))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				// The next row overwrites the half that is not the current row.
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!solution.OpenContext(vertices, nextOffset, verticesPerRow, transform, colorConversion))
				{
					break;
				}
				DirectoryCollection[] triangle = new DirectoryCollection[3];
				// Two triangles per cell, sharing the diagonal current[j]-next[j-1].
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + j];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scan-converts one Gouraud-shaded triangle into a whole surface. It picks flat int
		/// (B,G,R,A) or byte (R,G,B,A) storage at run time and otherwise follows the strip version
		/// step by step.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, DirectoryCollection[] triangle)
		{
			double minY = triangle[0].containerCache;
			double maxY = triangle[0].containerCache;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].containerCache)
				{
					minY = triangle[i].containerCache;
				}
				if (maxY < triangle[i].containerCache)
				{
					maxY = triangle[i].containerCache;
				}
			}
			// Zero-height triangles are not drawn.
			if (minY == maxY)
			{
				return;
			}
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			// Storage and byte order are chosen here, once per triangle.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface byteSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				bitmap = byteSurface.Bitmap;
			}
			// Alpha is fixed for the whole triangle; only the colour bytes change per pixel.
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			// Rows run from floor(minY) to ceil(maxY), clamped to the surface.
			for (int j = startRow; j <= endRow; j++)
			{
				int intersections = 0;
				for (int k = 0; k < 3; k++)
				{
					DirectoryCollection start = triangle[k];
					DirectoryCollection end = triangle[(k + 1) % 3];
					// Records this row's crossing with each edge, together with the interpolated
					// colour.
					if (IntersectScanline(j, start.uriCollection, start.containerCache, end.uriCollection, end.containerCache, ref edgeX[intersections]))
					{
						edgeRed[intersections] = start.filterInitialized + (end.filterInitialized - start.filterInitialized) * (j - start.containerCache) / (end.containerCache - start.containerCache);
						edgeGreen[intersections] = start.nextVersion + (end.nextVersion - start.nextVersion) * (j - start.containerCache) / (end.containerCache - start.containerCache);
						edgeBlue[intersections] = start.addressMap + (end.addressMap - start.addressMap) * (j - start.containerCache) / (end.containerCache - start.containerCache);
						intersections++;
					}
				}
				// Exactly two crossings are needed to form a span.
				if (intersections != 2)
				{
					continue;
				}
				int left;
				int right;
				int leftIndex;
				int rightIndex;
				if (edgeX[0] < edgeX[1])
				{
					left = (int)Math.Floor(edgeX[0]);
					right = (int)Math.Ceiling(edgeX[1]);
					leftIndex = 0;
					rightIndex = 1;
				}
				else
				{
					left = (int)Math.Floor(edgeX[1]);
					right = (int)Math.Ceiling(edgeX[0]);
					leftIndex = 1;
					rightIndex = 0;
				}
				int startColumn = left;
				int endColumn = right;
				if (startColumn < 0)
				{
					startColumn = 0;
				}
				if (endColumn > width)
				{
					endColumn = width;
				}
				// Colour step per column over the unclamped span width.
				double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (double)(right - left);
				double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (double)(right - left);
				double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (double)(right - left);
				double red = edgeRed[leftIndex] + (double)(startColumn - left) * redStep;
				double green = edgeGreen[leftIndex] + (double)(startColumn - left) * greenStep;
				double blue = edgeBlue[leftIndex] + (double)(startColumn - left) * blueStep;
				for (int l = startColumn; l < endColumn; l++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					// Flat byte offset of pixel (l, j).
					Buffer.BlockCopy(pixel, 0, bitmap, (j * width + l) * 4, 4);
				}
			}
		}
    }
}
