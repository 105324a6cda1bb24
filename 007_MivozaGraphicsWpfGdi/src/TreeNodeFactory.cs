/*
 * Rasterizes PDF shading dictionaries (function-based, axial, radial, free-form triangle mesh and
 * lattice mesh) into the pixel bitmaps of rendering surfaces. Each shading kind has three
 * overloads: strip surfaces with int rows, strip surfaces with byte rows, and a flat
 * PdfRenderingSurface that dispatches on its concrete type. Function, axial and radial paths map
 * every device pixel back through an inverted matrix into shading space; axial and radial first
 * build a 256-entry palette. Mesh paths pull vertices from a FileType reader and hand triangles to
 * FillTriangle, which scan-converts them with IntersectEdge. Pixels outside the shading are never
 * written, so earlier surface content shows through.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Wpf.Gdi
{
	/// <summary>
	/// Holds only static methods and one constant; every method writes straight into the bitmap of
	/// the surface it is given and returns nothing, so callers see the result only through that
	/// surface.
	/// </summary>
	internal class TreeNodeFactory
	{
		/// <summary>
		/// Number of palette entries built by the axial and radial paths and also the first palette
		/// index that counts as past the end; each entry takes four bytes, hence the 1024-byte
		/// palettes.
		/// </summary>
		internal const int valuesEnabled = 256;
		/// <summary>
		/// There is no state to set up; all members are static and are called on the type.
		/// </summary>
		public TreeNodeFactory()
		{
		}
		/// <summary>
		/// Builds the matrix that takes a device pixel to shading space for function-based shading:
		/// the inverse of the given matrix combined with the inverse of the shading's own Matrix
		/// entry, so a pixel first leaves device space and then leaves the shading's coordinate
		/// frame.
		/// </summary>
		private static PdfMatrix GetPixelToShadingMatrix(GraphicShading shading,
			PdfMatrix matrix)
		{
			// Kept as the default-constructed matrix when the dictionary has no Matrix array.
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.
				CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
            {
				// Reads the six Matrix entries in PDF order a b c d e f.
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0),
					matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2),
					matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4),
					matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix result = new PdfMatrix(matrix);
			result.Invert();
			PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
			inverseShading.Invert();
			// Composing both inverses here lets the pixel loops map each pixel with a single
			// TransformPoint call.
			result.Multiply(inverseShading, true);
			return result;
		}
		/// <summary>
		/// Finds where the horizontal line y = scanY crosses the edge from (x1, y1) to (x2, y2),
		/// writing that x and returning true. Horizontal edges return false, which also keeps the
		/// division below from dividing by zero. The range test is inclusive, so a row through an
		/// endpoint counts as a crossing. Example: edge (0,0)-(10,10) with scanY 4 gives x = 0 + 10
		/// * 4 / 10 = 4.
		/// </summary>
		private static bool IntersectEdge(int scanY,
			double x1, double y1,
			double x2, double y2, ref double x)
		{
			if (y1 == y2)
				return false;
			// The endpoints can arrive in either order, so the bounds test runs against whichever
			// y is lower.
			if (y1 < y2)
			{
				if (scanY < y1 ||
					scanY > y2)
					return false;
			}
			else if (scanY < y2 ||
				scanY > y1)
				return false;
			x = x1 + (x2 -
				x1) * (scanY -
				y1) / (y2 - y1);
			return true;
		}
		/// <summary>
		/// Paints a function-based shading onto a strip surface with int rows. Each pixel's (col,
		/// row) goes through the pixel-to-shading matrix; points inside the Domain rectangle get
		/// their color from CalculateColor, are converted to RGB bytes with conversionFlags and are
		/// packed as one int per pixel.
		/// </summary>
		internal static void ExtractIcon(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int conversionFlags)
		{
			PdfMatrix pixelMatrix = GetPixelToShadingMatrix(shading, matrix);
			if (pixelMatrix == null)
				return;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain]
				as PdfCosArray;
			// Without a four-number Domain (xmin xmax ymin ymax) nothing is drawn.
			if (domain == null || domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
				for (int col = 0; col < width; col++)
				{
					// Pixels are sampled at their integer coordinates, with no half-pixel offset.
					double x = col;
					double y = row;
					pixelMatrix.TransformPoint(ref x, ref y);
					// Points outside the Domain rectangle are skipped, and the pixel keeps
					// whatever the surface already held.
					if (x < xMin || x > xMax || y < yMin || y > yMax)
						continue;
					point[0] = x;
					point[1] = y;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
					// Packs alpha into the top byte, then red, green and blue; alpha 255 with RGB
					// (16, 32, 48) gives 0xFF102030.
					bitmap[row][col] = (alpha << 24) + (rgba[0] << 16) +
						(rgba[1] << 8) + rgba[2];
				}
		}
		/// <summary>
		/// Byte-row version of the function-based path: same sampling, but each pixel is four bytes
		/// in the row, copied in the order the rgba buffer holds them, red, green, blue, then
		/// alpha.
		/// </summary>
		internal static void ExtractIcon(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int conversionFlags)
		{
			PdfMatrix pixelMatrix = GetPixelToShadingMatrix(shading, matrix);
			if (pixelMatrix == null)
				return;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain]
				as PdfCosArray;
			if (domain == null || domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			// Byte 3 carries the alpha into every copied pixel.
			rgba[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
				for (int col = 0; col < width; col++)
				{
					double x = col;
					double y = row;
					pixelMatrix.TransformPoint(ref x, ref y);
					if (x < xMin || x > xMax || y < yMin || y > yMax)
						continue;
					point[0] = x;
					point[1] = y;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
					// col * 4 is the byte offset of the pixel inside the row array.
					Buffer.BlockCopy(rgba, 0, bitmap[row], col * 4, 4);
				}
		}
		/// <summary>
		/// Paints an axial shading onto a strip surface with int rows. Coords gives the axis from
		/// (x0, y0) to (x1, y1); each pixel is mapped back by the inverse matrix and projected onto
		/// the axis, giving a fraction that is 0 at the start point and 1 at the end point, and
		/// that fraction picks one of 256 precomputed palette colors.
		/// </summary>
		internal static void AddDatabase(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords]
				as PdfCosArray;
			// Fewer than four Coords numbers means there is no axis, and nothing is drawn.
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			// Domain defaults to [0 1]; it only changes which function inputs the palette samples,
			// not how pixels are projected.
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain]
				as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// Dividing the dot product by the squared axis length turns it into a fraction along
			// the axis.
			double lengthSquared = dx * dx + dy * dy;
			// Pixels have to go from device space back to shading space, which is why the matrix
			// is inverted.
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			int[][] bitmap = surface.Bitmap;
			// Byte positions inside a four-byte palette entry. The B, G, R, A order makes each
			// entry, read as an int on a little-endian machine, the same 0xAARRGGBB layout that
			// the function-based int path packs.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			double[] color;
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < TreeNodeFactory.valuesEnabled; index++)
			{
				// Entry i samples the function at t0 + (t1 - t0) * i / 256; with Domain [0 1],
				// entry 0 is 0, entry 128 is 0.5 and entry 255 is about 0.996.
				input[0] = (t1 - t0) * index / 256 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				palette[4 * index + alphaIndex] = (byte)alpha;
				palette[4 * index + redIndex] = rgb[0];
				palette[4 * index + greenIndex] = rgb[1];
				palette[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					// Projection of the pixel onto the axis, scaled to 0..255. Example: axis
					// (0,0)-(100,0) and a pixel mapping to (50, 7) give (50 * 100 + 7 * 0) / 10000
					// * 255 = 127.5, truncated to 127. The cast truncates toward zero, so
					// fractions just below 0 still land on entry 0.
					int paletteIndex = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
					// Before the start point: the pixel is painted with the first palette color
					// only when Extend[0] is true, otherwise it is left untouched.
					if (paletteIndex < 0)
					{
						if (!shading.Extend[0])
							continue;
						paletteIndex = 0;
					}
					else if (paletteIndex >= TreeNodeFactory.valuesEnabled)
					{
						// Past the end point: clamped to the last entry when Extend[1] is true,
						// otherwise skipped.
						if (!shading.Extend[1])
							continue;
						paletteIndex = 255;
					}
					// Copies one four-byte palette entry into the pixel; the offset counts bytes,
					// so on an int row col * 4 addresses the col-th int.
					Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], col * 4, 4);
				}
		}
		/// <summary>
		/// Byte-row axial version; the palette bytes are in R, G, B, A order to match the byte
		/// order of the rows.
		/// </summary>
		internal static void AddDatabase(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords]
				as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain]
				as PdfCosArray;
			if (domain != null)
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < TreeNodeFactory.valuesEnabled; index++)
			{
				input[0] = (t1 - t0) * index / 256 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				palette[4 * index + alphaIndex] = (byte)alpha;
				palette[4 * index + redIndex] = rgb[0];
				palette[4 * index + greenIndex] = rgb[1];
				palette[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					// A pixel on the perpendicular through the start point gives 0, and one
					// through the end point gives (d·d) / |d|² * 255 = 255, the last valid entry.
					int paletteIndex = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
					if (paletteIndex < 0)
					{
						if (!shading.Extend[0])
							continue;
						paletteIndex = 0;
					}
					else if (paletteIndex >= TreeNodeFactory.valuesEnabled)
					{
						if (!shading.Extend[1])
							continue;
						paletteIndex = 255;
					}
					Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], col * 4, 4);
				}
		}
		/// <summary>
		/// Paints a radial shading onto a strip surface with int rows. Coords gives a start circle
		/// (x0, y0, r0) and an end circle (x1, y1, r1). For each pixel the code solves for the
		/// parameter s at which the interpolated circle passes through the pixel, its centre moving
		/// from the first centre to the second and its radius from r0 to r1, and s picks a palette
		/// color.
		/// </summary>
		internal static void ChangeGroup(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords]
				as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as
				PdfCosArray;
			if (domain != null)
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			// quadA is the s² coefficient of |p - c(s)|² = r(s)²: the squared centre distance
			// minus the squared radius difference. It does not depend on the pixel, so it is
			// computed once.
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// innerCircle is set when the end circle lies wholly inside the larger start circle,
			// meaning the centre distance, truncated to an int, is below r0 - r1; in that case the
			// smaller root is preferred below.
			bool innerCircle = false;
			if (r0 > r1)
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
					innerCircle = true;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < TreeNodeFactory.valuesEnabled; index++)
			{
				input[0] = (t1 - t0) * index / 256 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				palette[4 * index + alphaIndex] = (byte)alpha;
				palette[4 * index + redIndex] = rgb[0];
				palette[4 * index + greenIndex] = rgb[1];
				palette[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					// quadB and quadC complete this pixel's quadratic: with q = p - (x0, y0),
					// quadB = -2(q · (centre delta) + r0 * (r1 - r0)) and quadC = |q|² - r0².
					double quadB = -2.0 * ((px - x0) * (x1 - x0) +
						(py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (px - x0) * (px - x0) +
						(py - y0) * (py - y0) - r0 * r0;
					double position;
					int paletteIndex;
					// When quadA is zero the equation is linear and s = -quadC / quadB; this
					// happens when the radius change equals the centre distance.
					if (quadA == 0.0)
						position = -quadC / quadB;
					else
					{
						double discriminant = quadB * quadB - 4.0 * quadA * quadC;
						// A negative discriminant means no interpolated circle passes through the
						// pixel, so the pixel is left unpainted.
						if (discriminant < 0.0)
							continue;
						double root = Math.Sqrt(discriminant);
						double lowRoot;
						double highRoot;
						// Dividing by a negative quadA reverses the order of the two roots, so the
						// branches are swapped to keep lowRoot no greater than highRoot.
						if (quadA > 0.0)
						{
							lowRoot = (-quadB - root) / (2.0 * quadA);
							highRoot = (-quadB + root) / (2.0 * quadA);
						}
						else
						{
							highRoot = (-quadB - root) / (2.0 * quadA);
							lowRoot = (-quadB + root) / (2.0 * quadA);
						}
						// Root choice: normally the larger s, the circle drawn latest, wins unless
						// it lies beyond 1 with Extend[1] off. When innerCircle is set, the
						// smaller s wins unless it lies below 0 with Extend[0] off. Example:
						// concentric circles at (0,0) with r0 0 and r1 100 give quadA -10000; a
						// pixel mapping to (50,0) has quadB 0 and quadC 2500, roots -0.5 and 0.5,
						// so s = 0.5 and palette entry 127.
						if (innerCircle)
						{
							if (lowRoot >= 0.0 || shading.Extend[0])
								position = lowRoot;
							else
								position = highRoot;
						}
						else if (highRoot <= 1.0 || shading.Extend[1])
							position = highRoot;
						else
							position = lowRoot;
						// A circle with a negative radius does not exist, so such a solution
						// leaves the pixel unpainted.
						if (r0 + position * (r1 - r0) < 0.0)
							continue;
					}
					// s is scaled straight to 0..255, as in the axial path, and the Extend tests
					// then clamp or skip values outside that range.
					paletteIndex = (int)(position * 255);
					if (paletteIndex < 0)
					{
						if (!shading.Extend[0])
							continue;
						paletteIndex = 0;
					}
					if (paletteIndex >= TreeNodeFactory.valuesEnabled)
					{
						if (!shading.Extend[1])
							continue;
						paletteIndex = 255;
					}
					Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], col * 4, 4);
				}
		}
		/// <summary>
		/// Byte-row radial version: the geometry and root choice are the same, and the palette is
		/// in R, G, B, A order to match the byte rows.
		/// </summary>
		internal static void ChangeGroup(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords]
				as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as
				PdfCosArray;
			if (domain != null)
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool innerCircle = false;
			if (r0 > r1)
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
					innerCircle = true;
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] palette = new byte[1024];
			byte[] rgb = new byte[3];
			for (int index = 0; index < TreeNodeFactory.valuesEnabled; index++)
			{
				input[0] = (t1 - t0) * index / 256 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
				palette[4 * index + alphaIndex] = (byte)alpha;
				palette[4 * index + redIndex] = rgb[0];
				palette[4 * index + greenIndex] = rgb[1];
				palette[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					double quadB = -2.0 * ((px - x0) * (x1 - x0) +
						(py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (px - x0) * (px - x0) +
						(py - y0) * (py - y0) - r0 * r0;
					double position;
					int paletteIndex;
					if (quadA == 0.0)
						position = -quadC / quadB;
					else
					{
						double discriminant = quadB * quadB - 4.0 * quadA * quadC;
						if (discriminant < 0.0)
							continue;
						double root = Math.Sqrt(discriminant);
						double lowRoot;
						double highRoot;
						if (quadA > 0.0)
						{
							lowRoot = (-quadB - root) / (2.0 * quadA);
							highRoot = (-quadB + root) / (2.0 * quadA);
						}
						else
						{
							highRoot = (-quadB - root) / (2.0 * quadA);
							lowRoot = (-quadB + root) / (2.0 * quadA);
						}
						if (innerCircle)
						{
							if (lowRoot >= 0.0 || shading.Extend[0])
								position = lowRoot;
							else
								position = highRoot;
						}
						else if (highRoot <= 1.0 || shading.Extend[1])
							position = highRoot;
						else
							position = lowRoot;
						if (r0 + position * (r1 - r0) < 0.0)
							continue;
					}
					paletteIndex = (int)(position * 255);
					if (paletteIndex < 0)
					{
						if (!shading.Extend[0])
							continue;
						paletteIndex = 0;
					}
					if (paletteIndex >= TreeNodeFactory.valuesEnabled)
					{
						if (!shading.Extend[1])
							continue;
						paletteIndex = 255;
					}
					Buffer.BlockCopy(palette, paletteIndex * 4, bitmap[row], col * 4, 4);
				}
		}
		/// <summary>
		/// Paints a free-form triangle mesh (PDF shading type 4) onto a strip surface with int
		/// rows. The FileType reader fills each vertex using matrix and conversionFlags and returns
		/// an edge flag, and every triangle completed that way is filled immediately.
		/// </summary>
		internal static void CloneXmlFile(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int conversionFlags)
		{
			FileType reader = new FileType();
			// If the reader does not accept this shading, nothing is drawn.
			if (!reader.ProcessPane(shading))
				return;
			// Three placeholder vertices, so triangle always has three entries even before the
			// first flag 0 arrives.
			VectorDesigner[] triangle = new VectorDesigner[]
				{
					new VectorDesigner(), new VectorDesigner(),
					new VectorDesigner()
				};
			// Runs until the reader reports ListCondition; each pass reads one vertex and fills
			// one triangle.
			while (!reader.ListCondition)
			{
				VectorDesigner vertex = new VectorDesigner();
				int flag = reader.SortBuilder(vertex, matrix, conversionFlags);
				// Flag 0 starts a new triangle: this vertex becomes the first corner, and two more
				// vertices are read straight into slots 1 and 2, with their flags ignored.
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.SortBuilder(triangle[index], matrix, conversionFlags);
					}
				}
				else
				{
					// Flag 1 reuses the last two corners (edge b-c); any other flag keeps the
					// first and last corners (edge a-c). Either way the new vertex becomes the
					// third corner. Example: triangle (a, b, c) and new vertex d give (b, c, d)
					// with flag 1 and (a, c, d) with flag 2.
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}
		/// <summary>
		/// Byte-row triangle mesh version; it differs only in calling the byte-row FillTriangle.
		/// </summary>
		internal static void CloneXmlFile(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int conversionFlags)
		{
			FileType reader = new FileType();
			if (!reader.ProcessPane(shading))
				return;
			VectorDesigner[] triangle = new VectorDesigner[]
				{
					new VectorDesigner(), new VectorDesigner(),
					new VectorDesigner()
				};
			while (!reader.ListCondition)
			{
				VectorDesigner vertex = new VectorDesigner();
				int flag = reader.SortBuilder(vertex, matrix, conversionFlags);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.SortBuilder(triangle[index], matrix, conversionFlags);
					}
				}
				else
				{
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}
		/// <summary>
		/// Paints a lattice-form mesh (PDF shading type 5) onto a strip surface with int rows.
		/// Vertices arrive one row of VerticesPerRow at a time. The buffer holds two rows and
		/// alternates which half holds the previous row, and each cell between two rows is split
		/// into two triangles.
		/// </summary>
		internal static void HideActivity(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix, int alpha, int conversionFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(
				PdfNames.VerticesPerRow, 0.0);
			// A lattice needs at least two vertices per row to form a cell; when the entry is
			// missing it reads as 0 and the method stops here.
			if (verticesPerRow < 2)
				return;
			FileType reader = new FileType();
			if (!reader.ProcessPane(shading))
				return;
			// Room for exactly two rows, starting at offsets 0 and verticesPerRow.
			VectorDesigner[] vertices = new VectorDesigner[verticesPerRow * 2];
			int currentRow, previousOffset, nextOffset;
			for (int index = 0; index < vertices.Length; index++)
				vertices[index] = new VectorDesigner();
			// The first row has to be read before any cell can be formed.
			if (!reader.ShowLine(vertices, 0, verticesPerRow, matrix, conversionFlags))
				return;
			currentRow = 0;
			// Only a failed row read ends this loop; that is how the end of the vertex data is
			// detected.
			while (true)
			{
				previousOffset = currentRow * verticesPerRow;
				// The new row goes into the half that does not hold the previous row. Example with
				// 3 per row: on the first pass the previous row is 0..2 and the next fills 3..5;
				// after the swap the previous row is 3..5 and the next overwrites 0..2.
				nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.ShowLine(vertices, nextOffset, verticesPerRow, matrix, conversionFlags))
					return;
				VectorDesigner[] triangle = new VectorDesigner[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					// For the cell between column - 1 and column, the first triangle is
					// prev[column], next[column - 1], prev[column - 1]. The second keeps the first
					// two corners and takes next[column] as its third, so both share the diagonal
					// from prev[column] to next[column - 1].
					triangle[0] = vertices[previousOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[previousOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				// Flips the halves so the row just read becomes the previous row.
				currentRow = 1 - currentRow;
			}
		}
		/// <summary>
		/// Byte-row lattice version; the row buffering and cell split match the int overload.
		/// </summary>
		internal static void HideActivity(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix, int alpha, int conversionFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(
				PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
				return;
			FileType reader = new FileType();
			if (!reader.ProcessPane(shading))
				return;
			VectorDesigner[] vertices = new VectorDesigner[verticesPerRow * 2];
			int currentRow, previousOffset, nextOffset;
			for (int index = 0; index < vertices.Length; index++)
				vertices[index] = new VectorDesigner();
			if (!reader.ShowLine(vertices, 0, verticesPerRow, matrix, conversionFlags))
				return;
			currentRow = 0;
			while (true)
			{
				previousOffset = currentRow * verticesPerRow;
				nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.ShowLine(vertices, nextOffset, verticesPerRow, matrix, conversionFlags))
					return;
				VectorDesigner[] triangle = new VectorDesigner[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[previousOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[previousOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}
		/// <summary>
		/// Scan-converts one triangle into an int-row strip surface with Gouraud shading. Vertex
		/// field optionsCollection serves as y, valuesEnabled as x, and currentMessage, currentLog
		/// and firstId as red, green and blue in the 0..1 range. For each row it finds where the
		/// row meets the edges, interpolates colors at those points, then walks across the row
		/// between them.
		/// </summary>
		private static void FillTriangle(
			PdfStripRenderingSurface<int> surface, int alpha,
			VectorDesigner[] vertices)
		{
			double yMin = vertices[0].optionsCollection;
			double yMax = vertices[0].optionsCollection;
			for (int index = 1; index < 3; index++)
			{
				if (yMin > vertices[index].optionsCollection)
					yMin = vertices[index].optionsCollection;
				if (yMax < vertices[index].optionsCollection)
					yMax = vertices[index].optionsCollection;
			}
			// A triangle with no height covers no rows; returning here also avoids the divisions
			// by edge height below.
			if (yMin == yMax)
				return;
			// Rows run from the floor of the lowest y to the ceiling of the highest, clamped to
			// the surface, so rows below 0 or past height - 1 are never visited.
			int startRow = (int)Math.Floor(yMin);
			int endRow = (int)Math.Ceiling(yMax);
			if (startRow < 0)
				startRow = 0;
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] xs = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];
			// B, G, R, A byte order for int rows, matching the palettes of the axial and radial
			// int paths.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
				endRow = height - 1;
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				// Each edge runs from vertex edge to vertex edge + 1 (wrapping to 0) and may add a
				// crossing; its colors are interpolated by the same fraction along the edge as its
				// x.
				for (int edge = 0; edge < 3; edge++)
				{
					VectorDesigner start = vertices[edge];
					VectorDesigner end = vertices[(edge + 1) % 3];
					if (IntersectEdge(row, start.valuesEnabled,
						start.optionsCollection, end.valuesEnabled,
						end.optionsCollection, ref xs[count]))
					{
						// The fraction is (row - start y) / (end y - start y); the denominator is
						// nonzero because IntersectEdge has already rejected horizontal edges.
						reds[count] = start.currentMessage +
							(end.currentMessage - start.
							currentMessage) * (row - start.optionsCollection) /
							(end.optionsCollection - start.optionsCollection);
						greens[count] = start.currentLog +
							(end.currentLog - start.currentLog) *
							(row - start.optionsCollection) /
							(end.optionsCollection - start.optionsCollection);
						blues[count] = start.firstId + (end.firstId -
							start.firstId) * (row - start.optionsCollection) /
							(end.optionsCollection - start.optionsCollection);
						count++;
					}
				}
				// Only rows with exactly two crossings are painted.
				if (count == 2)
				{
					int left, right, first, second;
					// Orders the crossings left to right; first and second record which set of
					// colors belongs to each end.
					if (xs[0] < xs[1])
					{
						left = (int)Math.Floor(xs[0]);
						right = (int)Math.Ceiling(xs[1]);
						first = 0;
						second = 1;
					}
					else
					{
						left = (int)Math.Floor(xs[1]);
						right = (int)Math.Ceiling(xs[0]);
						first = 1;
						second = 0;
					}
					// The span is clipped to the surface width while left and right keep the
					// unclipped ends, so the colors at a clipped start are advanced by (startCol -
					// left) steps.
					int startCol = left, endCol = right;
					if (startCol < 0)
						startCol = 0;
					if (endCol > width)
						endCol = width;
					// Per-pixel color change across the span; when left equals right the span is
					// empty and these values are never used.
					double redStep = (reds[second] - reds[first]) / (right - left);
					double greenStep = (greens[second] - greens[first]) / (right - left);
					double blueStep = (blues[second] - blues[first]) / (right - left);
					double red = reds[first] + (startCol - left) * redStep;
					double green = greens[first] + (startCol - left) * greenStep;
					double blue = blues[first] + (startCol - left) * blueStep;
					for (int col = startCol; col < endCol; col++)
					{
						// The step is added before each write, so the first written pixel already
						// carries one step of change.
						red += redStep;
						green += greenStep;
						blue += blueStep;
						// Colors in 0..1 become bytes with rounding: 0.5 gives 0.5 * 255 + 0.5 =
						// 128.
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);
					}
				}
			}
		}
		/// <summary>
		/// Byte-row triangle fill; the scan conversion is the same, with the pixel bytes in R, G,
		/// B, A order.
		/// </summary>
		private static void FillTriangle(
			PdfStripRenderingSurface<byte> surface, int alpha,
			VectorDesigner[] vertices)
		{
			double yMin = vertices[0].optionsCollection;
			double yMax = vertices[0].optionsCollection;
			for (int index = 1; index < 3; index++)
			{
				if (yMin > vertices[index].optionsCollection)
					yMin = vertices[index].optionsCollection;
				if (yMax < vertices[index].optionsCollection)
					yMax = vertices[index].optionsCollection;
			}
			if (yMin == yMax)
				return;
			int startRow = (int)Math.Floor(yMin);
			int endRow = (int)Math.Ceiling(yMax);
			if (startRow < 0)
				startRow = 0;
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] xs = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
				endRow = height - 1;
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					VectorDesigner start = vertices[edge];
					VectorDesigner end = vertices[(edge + 1) % 3];
					if (IntersectEdge(row, start.valuesEnabled,
						start.optionsCollection, end.valuesEnabled,
						end.optionsCollection, ref xs[count]))
					{
						reds[count] = start.currentMessage +
							(end.currentMessage -
							start.currentMessage) * (row - start.optionsCollection) /
							(end.optionsCollection - start.optionsCollection);
						greens[count] = start.currentLog +
							(end.currentLog - start.currentLog) *
							(row - start.optionsCollection) /
							(end.optionsCollection - start.optionsCollection);
						blues[count] = start.firstId + (end.firstId -
							start.firstId) * (row - start.optionsCollection) /
							(end.optionsCollection - start.optionsCollection);
						count++;
					}
				}
				if (count == 2)
				{
					int left, right, first, second;
					if (xs[0] < xs[1])
					{
						left = (int)Math.Floor(xs[0]);
						right = (int)Math.Ceiling(xs[1]);
						first = 0;
						second = 1;
					}
					else
					{
						left = (int)Math.Floor(xs[1]);
						right = (int)Math.Ceiling(xs[0]);
						first = 1;
						second = 0;
					}
					int startCol = left, endCol = right;
					if (startCol < 0)
						startCol = 0;
					if (endCol > width)
						endCol = width;
					double redStep = (reds[second] - reds[first]) / (right - left);
					double greenStep = (greens[second] - greens[first]) / (right - left);
					double blueStep = (blues[second] - blues[first]) / (right - left);
					double red = reds[first] + (startCol - left) * redStep;
					double green = greens[first] + (startCol - left) * greenStep;
					double blue = blues[first] + (startCol - left) * blueStep;
					for (int col = startCol; col < endCol; col++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);
					}
				}
			}
		}
		/// <summary>
		/// Function-based shading for a flat PdfRenderingSurface, where one array holds the whole
		/// surface and a pixel sits at row * width + col. Int-backed surfaces are tried first, then
		/// byte-backed ones; any other surface receives nothing.
		/// </summary>
		internal static void ExtractIcon(GraphicShading shading,
			PdfRenderingSurface surface,
			PdfMatrix matrix, int alpha, int conversionFlags)
		{
			PdfMatrix pixelMatrix = GetPixelToShadingMatrix(shading, matrix);
			if (pixelMatrix == null)
				return;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain]
				as PdfCosArray;
			if (domain == null || domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			PdfIntRenderingSurface intSurface =
				surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] intBitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
					for (int col = 0; col < width; col++)
					{
						double x = col;
						double y = row;
						pixelMatrix.TransformPoint(ref x, ref y);
						if (x < xMin || x > xMax || y < yMin || y > yMax)
							continue;
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
						// Uses the same ARGB packing as the strip int path, indexed into the flat
						// array.
						intBitmap[row * width + col] = (alpha << 24) + (rgba[0] << 16) +
							(rgba[1] << 8) + rgba[2];
					}
				// Returning here keeps the byte path below from also running on an int surface.
				return;
			}
			PdfByteRenderingSurface byteSurface = surface as
				PdfByteRenderingSurface;
			if (byteSurface == null)
				return;
			byte[] byteBitmap = byteSurface.Bitmap;
			for (int row = 0; row < height; row++)
				for (int col = 0; col < width; col++)
				{
					double x = col;
					double y = row;
					pixelMatrix.TransformPoint(ref x, ref y);
					if (x < xMin || x > xMax || y < yMin || y > yMax)
						continue;
					point[0] = x;
					point[1] = y;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);
					// The pixel's byte offset in the flat array is (row * width + col) * 4.
					Buffer.BlockCopy(rgba, 0, byteBitmap, (row * width + col) * 4, 4);
				}
		}
		/// <summary>
		/// Axial shading on a flat PdfRenderingSurface. It takes the bitmap and the palette byte
		/// order from the concrete surface type, then runs the same palette build and projection as
		/// the strip overloads.
		/// </summary>
		internal static void AddDatabase(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords]
				as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain]
				as PdfCosArray;
			if (domain != null)
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// Stays null for a surface that is neither int nor byte backed, and the whole paint
			// step is then skipped.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as
				PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as
					PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if (bitmap != null)
			{
				double[] input = new double[1];
				double[] color;
				byte[] palette = new byte[1024];
				byte[] rgb = new byte[3];
				for (int index = 0; index < TreeNodeFactory.valuesEnabled; index++)
				{
					input[0] = (t1 - t0) * index / 256 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
					palette[4 * index + alphaIndex] = (byte)alpha;
					palette[4 * index + redIndex] = rgb[0];
					palette[4 * index + greenIndex] = rgb[1];
					palette[4 * index + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
					for (int col = 0; col < width; col++)
					{
						double px = col;
						double py = row;
						inverse.TransformPoint(ref px, ref py);
						int paletteIndex = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
						if (paletteIndex < 0)
						{
							if (!shading.Extend[0])
								continue;
							paletteIndex = 0;
						}
						else if (paletteIndex >= TreeNodeFactory.valuesEnabled)
						{
							if (!shading.Extend[1])
								continue;
							paletteIndex = 255;
						}
						// Buffer.BlockCopy takes the bitmap as an Array and counts in bytes, so
						// this one call serves both int and byte arrays.
						Buffer.BlockCopy(palette, paletteIndex * 4, bitmap, (row * width + col) * 4, 4);
					}
			}
		}
		/// <summary>
		/// Radial shading on a flat PdfRenderingSurface. It dispatches on surface type like the
		/// flat axial overload and solves circles like the strip radial overloads.
		/// </summary>
		internal static void ChangeGroup(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords]
				as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain]
				as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bool innerCircle = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) +
				(y0 - y1) * (y0 - y1)) < r0 - r1)
				innerCircle = true;
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as
				PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as
					PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if (bitmap != null)
			{
				double[] input = new double[1];
				double[] color;
				byte[] palette = new byte[1024];
				byte[] rgb = new byte[3];
				for (int index = 0; index < TreeNodeFactory.valuesEnabled; index++)
				{
					input[0] = (t1 - t0) * index / 256 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);
					palette[4 * index + alphaIndex] = (byte)alpha;
					palette[4 * index + redIndex] = rgb[0];
					palette[4 * index + greenIndex] = rgb[1];
					palette[4 * index + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
					for (int col = 0; col < width; col++)
					{
						double px = col;
						double py = row;
						inverse.TransformPoint(ref px, ref py);
						double quadB = -2.0 * ((px - x0) * (x1 - x0) +
							(py - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadC = (px - x0) * (px - x0) +
							(py - y0) * (py - y0) - r0 * r0;
						double position;
						int paletteIndex;
						if (quadA == 0.0)
							position = -quadC / quadB;
						else
						{
							double discriminant = quadB * quadB - 4.0 * quadA * quadC;
							if (discriminant < 0.0)
								continue;
							double root = Math.Sqrt(discriminant);
							double lowRoot;
							double highRoot;
							if (quadA > 0.0)
							{
								lowRoot = (-quadB - root) / (2.0 * quadA);
								highRoot = (-quadB + root) / (2.0 * quadA);
							}
							else
							{
								highRoot = (-quadB - root) / (2.0 * quadA);
								lowRoot = (-quadB + root) / (2.0 * quadA);
							}
							if (innerCircle)
							{
								if (lowRoot >= 0.0 || shading.Extend[0])
									position = lowRoot;
								else
									position = highRoot;
							}
							else if (highRoot <= 1.0 || shading.Extend[1])
								position = highRoot;
							else
								position = lowRoot;
							if (r0 + position * (r1 - r0) < 0.0)
								continue;
						}
						paletteIndex = (int)(position * 255);
						if (paletteIndex < 0)
						{
							if (!shading.Extend[0])
								continue;
							paletteIndex = 0;
						}
						if (paletteIndex >= TreeNodeFactory.valuesEnabled)
						{
							if (!shading.Extend[1])
								continue;
							paletteIndex = 255;
						}
						Buffer.BlockCopy(palette, paletteIndex * 4, bitmap, (row * width + col) * 4, 4);
					}
			}
		}
		/// <summary>
		/// Triangle-mesh path for a flat PdfRenderingSurface; the surface type is resolved inside
		/// FillTriangle, once per triangle.
		/// </summary>
		internal static void CloneXmlFile(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			FileType reader = new FileType();
			if (!reader.ProcessPane(shading))
				return;
			VectorDesigner[] triangle = new VectorDesigner[]
				{
					new VectorDesigner(), new VectorDesigner(),
					new VectorDesigner()
				};
			while (!reader.ListCondition)
			{
				VectorDesigner vertex = new VectorDesigner();
				int flag = reader.SortBuilder(vertex, matrix, conversionFlags);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.SortBuilder(triangle[index], matrix, conversionFlags);
					}
				}
				else
				{
					if (flag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}
		/// <summary>
		/// Lattice-mesh path for a flat PdfRenderingSurface, with the same two-row buffer and cell
		/// split as the strip overloads.
		/// </summary>
		internal static void HideActivity(GraphicShading shading,
			PdfRenderingSurface surface, PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(
				PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
				return;
			FileType reader = new FileType();
			if (!reader.ProcessPane(shading))
				return;
			VectorDesigner[] vertices = new VectorDesigner[verticesPerRow * 2];
			int currentRow, previousOffset, nextOffset;
			for (int index = 0; index < vertices.Length; index++)
				vertices[index] = new VectorDesigner();
			if (!reader.ShowLine(vertices, 0, verticesPerRow, matrix, conversionFlags))
				return;
			currentRow = 0;
			while (true)
			{
				previousOffset = currentRow * verticesPerRow;
				nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.ShowLine(vertices, nextOffset, verticesPerRow, matrix, conversionFlags))
					return;
				VectorDesigner[] triangle = new VectorDesigner[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[previousOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[previousOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}
		/// <summary>
		/// Flat-surface triangle fill: it takes the bitmap and byte order from the surface type on
		/// every call, then scan-converts as the strip versions do but writes at (row * width +
		/// col) * 4.
		/// </summary>
		private static void FillTriangle(
			PdfRenderingSurface surface, int alpha,
			VectorDesigner[] vertices)
		{
			double yMin = vertices[0].optionsCollection;
			double yMax = vertices[0].optionsCollection;
			for (int index = 1; index < 3; index++)
			{
				if (yMin > vertices[index].optionsCollection)
					yMin = vertices[index].optionsCollection;
				if (yMax < vertices[index].optionsCollection)
					yMax = vertices[index].optionsCollection;
			}
			if (yMin == yMax)
				return;
			int startRow = (int)Math.Floor(yMin);
			int endRow = (int)Math.Ceiling(yMax);
			if (startRow < 0)
				startRow = 0;
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] xs = new double[3];
			double[] reds = new double[3];
			double[] greens = new double[3];
			double[] blues = new double[3];
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as
				PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as
					PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			// Alpha is set once; the span loop only rewrites the three color bytes.
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
				endRow = height - 1;
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					VectorDesigner start = vertices[edge];
					VectorDesigner end = vertices[(edge + 1) % 3];
					if (IntersectEdge(row, start.valuesEnabled,
						start.optionsCollection, end.valuesEnabled,
						end.optionsCollection, ref xs[count]))
					{
						reds[count] = start.currentMessage +
							(end.currentMessage - start.
							currentMessage) * (row - start.optionsCollection) /
							(end.optionsCollection - start.optionsCollection);
						greens[count] = start.currentLog +
							(end.currentLog - start.currentLog) *
							(row - start.optionsCollection) /
							(end.optionsCollection - start.optionsCollection);
						blues[count] = start.firstId + (end.firstId -
							start.firstId) * (row - start.optionsCollection) /
							(end.optionsCollection - start.optionsCollection);
						count++;
					}
				}
				if (count == 2)
				{
					int left, right, first, second;
					if (xs[0] < xs[1])
					{
						left = (int)Math.Floor(xs[0]);
						right = (int)Math.Ceiling(xs[1]);
						first = 0;
						second = 1;
					}
					else
					{
						left = (int)Math.Floor(xs[1]);
						right = (int)Math.Ceiling(xs[0]);
						first = 1;
						second = 0;
					}
					int startCol = left, endCol = right;
					if (startCol < 0)
						startCol = 0;
					if (endCol > width)
						endCol = width;
					double redStep = (reds[second] - reds[first]) / (right - left);
					double greenStep = (greens[second] - greens[first]) / (right - left);
					double blueStep = (blues[second] - blues[first]) / (right - left);
					double red = reds[first] + (startCol - left) * redStep;
					double green = greens[first] + (startCol - left) * greenStep;
					double blue = blues[first] + (startCol - left) * blueStep;
					for (int col = startCol; col < endCol; col++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						Buffer.BlockCopy(pixel, 0, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}
	}
}
