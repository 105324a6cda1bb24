/*
 * Rasterizes shadings into a surface's pixel buffer, with one overload of each routine for jagged
 * int rows, jagged byte rows and a flat PdfRenderingSurface whose concrete type is checked at run
 * time. ExitDialog evaluates the shading function at every pixel mapped back through inverted
 * matrices. SortDrive and ListBitmap precompute a 256-entry color table over Domain and pick an
 * entry from each pixel's parameter along a line or between two circles. AttachLine and Join read
 * mesh vertices through a DeviceTable, which must first accept the shading in CheckSolution, and
 * hand each triangle to FillTriangle for a scanline fill with interpolated color. Pixels that no
 * rule covers keep their old value, so a shading draws over whatever the surface already holds.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Holds only static drawing routines; the int, byte and flat overloads differ only in channel
	/// order and in how a pixel is addressed, so a change to the math must be made in all three
	/// copies.
	/// </summary>
	internal class LineLayout
	{
		internal const int captionLength = 256;

		public LineLayout()
		{
		}

		/// <summary>
		/// Maps device pixels back into the shading's own space by inverting matrix and the
		/// shading's Matrix entry and multiplying the two inverses. The six array elements go in
		/// order to the PdfMatrix constructor; when the entry is missing or is not an array, a
		/// default-constructed PdfMatrix stands in for it. Invert and Multiply act on new PdfMatrix
		/// instances built from the inputs, not on the inputs themselves.
		/// </summary>
		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			// Both inverses are needed so that a device pixel is carried back through the page
			// mapping and the shading's own Matrix into the coordinates that Domain bounds.
			PdfMatrix result = new PdfMatrix(matrix);
			result.Invert();
			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			result.Multiply(inverseShadingMatrix, true);
			return result;
		}

		/// <summary>
		/// Finds where the line y = row crosses the edge from (x0, y0) to (x1, y1), writing that x
		/// into x. It returns true only when row lies in the half-open span from the lower y up to,
		/// but not including, the upper y, and horizontal edges never match. Example: edges (0,
		/// 0)-(5, 10) and (5, 10)-(10, 20) at row 10: the first fails because row equals its upper
		/// y, the second matches, so the shared vertex counts once. Edge (0, 0)-(10, 20) at row 5
		/// gives x = 10 * 5 / 20 = 2.5.
		/// </summary>
		private static bool GetEdgeIntersection(int row, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1)
			{
				return false;
			}
			if (y0 < y1)
			{
				if (row < y0 || row >= y1)
				{
					return false;
				}
			}
			else if (row < y1 || row >= y0)
			{
				return false;
			}
			// This is the same fraction (row - y0) / (y1 - y0) that FillTriangle applies to the
			// vertex colors, which keeps position and color in step along the edge.
			x = x0 + (x1 - x0) * (row - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Paints a shading defined over a two-dimensional Domain rectangle: each integer pixel
		/// (column, row) goes through the inverse matrix, and only points landing inside [minX,
		/// maxX] by [minY, maxY], bounds included, are evaluated with CalculateColor and converted
		/// to RGB. Each hit is packed as one int, 0xAARRGGBB, into the jagged row array.
		/// </summary>
		internal static void ExitDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			// A missing Domain falls back to the unit square [0 1 0 1]; one with fewer than four
			// numbers stops drawing entirely.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			// point and rgb are allocated once and reused for every pixel. Only entries 0 to 2 of
			// rgb are read here as red, green and blue; entry 3 is preset to alpha for the byte
			// overloads.
			double[] point = new double[2];
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;
					double y = i;
					inverseMatrix.TransformPoint(ref x, ref y);
					if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
					{
						point[0] = x;
						point[1] = y;
						double[] color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
						// Example: alpha 255 and RGB (255, 128, 0) pack to 0xFFFF8000. An alpha of
						// 128 or more sets the sign bit through the shift, and adding the smaller
						// channel terms never overflows.
						bitmap[i][j] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
			}
		}

		/// <summary>
		/// Same Domain-rectangle test as the int overload, but each hit is stored as four bytes in
		/// the order R, G, B, A into a byte row, so column j starts at byte j * 4.
		/// </summary>
		internal static void ExitDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double x = j;
					double y = i;
					inverseMatrix.TransformPoint(ref x, ref y);
					if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
					{
						point[0] = x;
						point[1] = y;
						double[] color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
						// All four bytes of rgb are copied, so the alpha preset in rgb[3] before
						// the loop becomes the pixel's fourth byte.
						Buffer.BlockCopy(rgb, 0, bitmap[i], j * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Fills an axial gradient. Coords gives the two ends (x0, y0) and (x1, y1), each pixel is
		/// projected onto that segment to get t, with 0 at the first end and 1 at the second, and t
		/// selects one of 256 precomputed colors. Missing Coords, or fewer than four numbers, draws
		/// nothing.
		/// </summary>
		internal static void SortDrive(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			// Without a usable Domain (missing, or fewer than two numbers), the table spans
			// function inputs from 0 to 1.
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// Dividing the dot product by the squared length later gives the projection's fraction
			// along the segment without needing a square root.
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			int[][] bitmap = surface.Bitmap;
			// Bytes are laid out B, G, R, A. When BlockCopy writes them into an int on a
			// little-endian machine, that int reads 0xAARRGGBB, matching the packing ExitDialog
			// builds.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			// Precomputing keeps the function call and color-space conversion out of the pixel
			// loop. Entry i uses input domainStart + (domainEnd - domainStart) * i / 256; with
			// Domain [0 1], entry 0 uses 0, entry 128 uses 0.5 and entry 255 uses 255/256, about
			// 0.996.
			for (int i = 0; i < 256; i++)
			{
				input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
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
					// Example: ends (0, 0) and (100, 0) with an identity matrix. Pixel (50, 7)
					// projects to 50 * 100 / 10000 = 0.5, and 0.5 * 255 = 127.5 truncates to entry
					// 127; a pixel at x = 101 gives 1.01 * 255 = 257, past the table.
					int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					// Points before the first end or past the second are clamped to the end color
					// only when the matching Extend flag is set; otherwise the pixel is skipped
					// and keeps its old value.
					if (tableIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						tableIndex = 0;
					}
					else if (tableIndex >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						tableIndex = 255;
					}
					// BlockCopy offsets count bytes, so k * 4 addresses int element k of the row.
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the axial fill above. Only the table's channel order changes to
		/// R, G, B, A, because the four bytes are copied straight into the row rather than read
		/// back as an int.
		/// </summary>
		internal static void SortDrive(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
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
					// Index 255 is reached at t = 1, and any t below 256 / 255, about 1.004, still
					// falls inside the table without needing Extend.
					int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					if (tableIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						tableIndex = 0;
					}
					else if (tableIndex >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						tableIndex = 255;
					}
					// Column k of row j begins at byte k * 4 of bitmap[j].
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Fills a radial gradient between a start circle (x0, y0, r0) and an end circle (x1, y1,
		/// r1). For each pixel it solves for t such that the circle whose centre and radius are
		/// interpolated at t passes through the pixel, picks one root, then looks t up in the same
		/// kind of 256-entry table as SortDrive. Coords need six numbers; otherwise nothing is
		/// drawn.
		/// </summary>
		internal static void ListBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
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
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			// Writing the circle at t as centre c0 + t(c1 - c0) and radius r0 + t(r1 - r0), and
			// requiring its distance to the pixel to equal that radius, gives quadraticA * t^2 +
			// quadraticB * t + quadraticC = 0. quadraticA depends only on the circles, so it is
			// computed once, while B and C change per pixel.
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool startContainsEnd = false;
			// Set when the end circle lies inside the start circle; the centre distance is
			// truncated to an integer before being compared with r0 - r1. Example: centres 3 apart
			// with r0 = 10 and r1 = 5 give 3 < 5, so true.
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				startContainsEnd = true;
			}
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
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
					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					int tableIndex;
					// When quadraticA is zero the equation is linear and t = -C / B.
					if (quadraticA == 0.0)
					{
						t = 0.0 - quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
						// A negative discriminant means no interpolated circle passes through the
						// pixel, so it is left untouched.
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double smallRoot;
						double largeRoot;
						// Dividing by a negative quadraticA reverses the order of the two roots,
						// so the branches swap formulas to keep smallRoot no greater than
						// largeRoot in both cases.
						if (quadraticA > 0.0)
						{
							smallRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
							largeRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
						}
						else
						{
							largeRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
							smallRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
						}
						// The larger t normally wins, since later circles cover earlier ones; the
						// smaller root is used only when the larger lies past 1 and Extend[1] is
						// off. When the end circle sits inside the start circle, the preference
						// flips to the smaller root, falling back to the larger only when the
						// smaller is negative and Extend[0] is off.
						if (startContainsEnd)
						{
							if (smallRoot >= 0.0 || shading.Extend[0])
							{
								t = smallRoot;
							}
							else
							{
								t = largeRoot;
							}
						}
						else if (largeRoot <= 1.0 || shading.Extend[1])
						{
							t = largeRoot;
						}
						else
						{
							t = smallRoot;
						}
						// A root that gives a negative radius describes no real circle, so the
						// pixel is skipped.
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					// Example: both centres at (0, 0) with r0 = 0 and r1 = 10 give quadraticA =
					// -100. Pixel (5, 0) has B = 0 and C = 25, discriminant 10000, so largeRoot =
					// 0.5 and smallRoot = -0.5. The radius at t = 0.5 is 5, and the entry is 127.
					tableIndex = (int)(t * 255.0);
					if (tableIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						tableIndex = 0;
					}
					if (tableIndex >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						tableIndex = 255;
					}
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the radial fill above; the table is stored R, G, B, A and each
		/// chosen entry is copied to byte k * 4 of row j.
		/// </summary>
		internal static void ListBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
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
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool startContainsEnd = false;
			// The containment test uses only the centres and radii, so it is decided once before
			// the pixel loop and applies to every pixel.
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				startContainsEnd = true;
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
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
					// B and C depend on the pixel's position in shading space, so they are
					// recomputed after each inverse transform.
					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					int tableIndex;
					if (quadraticA == 0.0)
					{
						t = 0.0 - quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double smallRoot;
						double largeRoot;
						if (quadraticA > 0.0)
						{
							smallRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
							largeRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
						}
						else
						{
							largeRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
							smallRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
						}
						if (startContainsEnd)
						{
							if (smallRoot >= 0.0 || shading.Extend[0])
							{
								t = smallRoot;
							}
							else
							{
								t = largeRoot;
							}
						}
						else if (largeRoot <= 1.0 || shading.Extend[1])
						{
							t = largeRoot;
						}
						else
						{
							t = smallRoot;
						}
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					tableIndex = (int)(t * 255.0);
					if (tableIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						tableIndex = 0;
					}
					if (tableIndex >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						tableIndex = 255;
					}
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a free-form triangle mesh. After CheckSolution accepts the shading, the loop calls
		/// EditDomain on a fresh vertex until ReduceWindow is true, and the returned flag decides
		/// how that vertex joins the previous ones. Every completed triangle goes straight to
		/// FillTriangle, so nothing is kept beyond the last three vertices.
		/// </summary>
		internal static void AttachLine(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			DeviceTable deviceTable = new DeviceTable();
			if (!deviceTable.CheckSolution(shading))
			{
				return;
			}
			// The three starting objects give a leading non-zero flag something to shift; their
			// content is whatever a new ControlQueue holds.
			ControlQueue[] triangle = new ControlQueue[3]
			{
				new ControlQueue(),
				new ControlQueue(),
				new ControlQueue()
			};
			while (!deviceTable.ReduceWindow)
			{
				ControlQueue vertex = new ControlQueue();
				int flag = deviceTable.EditDomain(vertex, matrix, colorOptions);
				// Flag 0 starts a new triangle: the vertex just read becomes corner 0, and two
				// more vertices are read in place into the objects at slots 1 and 2, whose earlier
				// triangle has already been drawn.
				if (flag == 0)
				{
					triangle[0] = vertex;
					int i = 1;
					while (i < 3)
					{
						deviceTable.EditDomain(triangle[i], matrix, colorOptions);
						i++;
					}
				}
				else
				{
					// Flag 1 keeps the edge between the previous corners 1 and 2 and adds the new
					// vertex; any other non-zero flag keeps corners 0 and 2, fanning around corner
					// 0. Example: after triangle (A, B, C), flag 1 with D gives (B, C, D) and flag
					// 2 gives (A, C, D).
					if (flag == 1)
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
		/// Same vertex-flag walk as the int overload; only the FillTriangle overload differs,
		/// writing bytes R, G, B, A.
		/// </summary>
		internal static void AttachLine(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			DeviceTable deviceTable = new DeviceTable();
			if (!deviceTable.CheckSolution(shading))
			{
				return;
			}
			ControlQueue[] triangle = new ControlQueue[3]
			{
				new ControlQueue(),
				new ControlQueue(),
				new ControlQueue()
			};
			// ReduceWindow is checked before each vertex is read, so a table that reports true
			// right after CheckSolution draws nothing.
			while (!deviceTable.ReduceWindow)
			{
				ControlQueue vertex = new ControlQueue();
				int flag = deviceTable.EditDomain(vertex, matrix, colorOptions);
				if (flag == 0)
				{
					triangle[0] = vertex;
					int i = 1;
					while (i < 3)
					{
						deviceTable.EditDomain(triangle[i], matrix, colorOptions);
						i++;
					}
				}
				else
				{
					if (flag == 1)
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
		/// Draws a lattice mesh whose rows each hold VerticesPerRow vertices. Two rows share one
		/// array of 2 * verticesPerRow vertices and are used alternately: ToggleGroup fills the row
		/// at the given offset, each pair of adjacent columns between the current and next row is
		/// split into two triangles, and the next row then becomes the current one. Drawing stops
		/// when ToggleGroup returns false.
		/// </summary>
		internal static void Join(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			// The count is truncated to an int; fewer than two vertices per row cannot form a
			// cell, so nothing is drawn.
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}
			DeviceTable deviceTable = new DeviceTable();
			if (!deviceTable.CheckSolution(shading))
			{
				return;
			}
			ControlQueue[] vertices = new ControlQueue[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ControlQueue();
			}
			if (!deviceTable.ToggleGroup(vertices, 0, verticesPerRow, matrix, colorOptions))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				// Example with verticesPerRow = 3: on the first pass the current row sits at
				// offsets 0 to 2 and the next is read into 3 to 5; on the second pass the roles
				// swap, so the oldest row at 0 to 2 is overwritten.
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!deviceTable.ToggleGroup(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
				{
					break;
				}
				// One triangle array serves every cell because FillTriangle only reads it.
				ControlQueue[] triangle = new ControlQueue[3];
				// For column j the cell has corners current[j-1], current[j], next[j-1] and
				// next[j]. The first triangle uses current[j], next[j-1], current[j-1], and the
				// second replaces current[j-1] with next[j], so both share the diagonal from
				// current[j] to next[j-1].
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
		/// Lattice walk identical to the int overload, drawing through the byte FillTriangle.
		/// </summary>
		internal static void Join(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}
			DeviceTable deviceTable = new DeviceTable();
			if (!deviceTable.CheckSolution(shading))
			{
				return;
			}
			ControlQueue[] vertices = new ControlQueue[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ControlQueue();
			}
			if (!deviceTable.ToggleGroup(vertices, 0, verticesPerRow, matrix, colorOptions))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!deviceTable.ToggleGroup(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
				{
					break;
				}
				ControlQueue[] triangle = new ControlQueue[3];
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
		/// Scanline-fills one triangle with colors interpolated linearly from its corners.
		/// captionLength and previousUrl serve as a vertex's x and y, and childCancel,
		/// wrapperDisposed and childCategory as its red, green and blue on a 0 to 1 scale. For each
		/// row, the two edge crossings found by GetEdgeIntersection give a span, and each channel
		/// is interpolated along the edges and then across the span.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ControlQueue[] vertices)
		{
			double minY = vertices[0].previousUrl;
			double maxY = vertices[0].previousUrl;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].previousUrl)
				{
					minY = vertices[i].previousUrl;
				}
				if (maxY < vertices[i].previousUrl)
				{
					maxY = vertices[i].previousUrl;
				}
			}
			// Corners that share one y leave no area to fill; returning here also means not every
			// edge can be horizontal below.
			if (minY == maxY)
			{
				return;
			}
			// Rows run from floor(minY) to ceil(maxY), clipped to 0 and height - 1. Example: y
			// values 2.3, 5.8 and 9.1 give rows 2 through 10.
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			// Three slots cover every edge of the triangle, so count cannot overrun these arrays
			// before it is checked.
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
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int j = startRow; j <= endRow; j++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					ControlQueue start = vertices[k];
					ControlQueue end = vertices[(k + 1) % 3];
					if (GetEdgeIntersection(j, start.captionLength, start.previousUrl, end.captionLength, end.previousUrl, ref edgeX[count]))
					{
						// Each channel uses the same fraction along the edge as the crossing x.
						// Example: a row halfway between corners with red 0.2 and 0.6 gets red
						// 0.4.
						edgeRed[count] = start.childCancel + (end.childCancel - start.childCancel) * (double)(j - start.previousUrl) / (end.previousUrl - start.previousUrl);
						edgeGreen[count] = start.wrapperDisposed + (end.wrapperDisposed - start.wrapperDisposed) * (double)(j - start.previousUrl) / (end.previousUrl - start.previousUrl);
						edgeBlue[count] = start.childCategory + (end.childCategory - start.childCategory) * (double)(j - start.previousUrl) / (end.previousUrl - start.previousUrl);
						count++;
					}
				}
				// Rows that meet fewer or more than two edges are skipped.
				if (count != 2)
				{
					continue;
				}
				int left;
				int right;
				int leftEdge;
				int rightEdge;
				// The crossings are ordered so the span runs left to right, and leftEdge and
				// rightEdge remember which crossing's colors belong to which end. The span is
				// widened outward to whole pixels with floor and ceiling.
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
				int startX = left;
				int endX = right;
				// The span is clipped to [0, width) only after left and right are fixed, so the
				// step still uses the full span width and the starting color is advanced past the
				// clipped-off pixels.
				if (startX < 0)
				{
					startX = 0;
				}
				if (endX > width)
				{
					endX = width;
				}
				// Example: red 0 at left = -5 and 1 at right = 5 gives a step of 0.1, and a span
				// clipped to start at 0 begins at red 0 + 5 * 0.1 = 0.5.
				double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(right - left);
				double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(right - left);
				double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(right - left);
				double red = edgeRed[leftEdge] + (double)(startX - left) * redStep;
				double green = edgeGreen[leftEdge] + (double)(startX - left) * greenStep;
				double blue = edgeBlue[leftEdge] + (double)(startX - left) * blueStep;
				for (int l = startX; l < endX; l++)
				{
					// Each channel is stepped before the pixel is written, then scaled from the 0
					// to 1 range to a byte with + 0.5 for rounding; 0.5 becomes 128.
					red += redStep;
					green += greenStep;
					blue += blueStep;
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					// pixel holds B, G, R, A, so on a little-endian machine the four bytes land in
					// int element l as 0xAARRGGBB.
					Buffer.BlockCopy(pixel, 0, bitmap[j], l * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the triangle fill above; pixel bytes are R, G, B, A, and column
		/// l starts at byte l * 4 of row j.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ControlQueue[] vertices)
		{
			double minY = vertices[0].previousUrl;
			double maxY = vertices[0].previousUrl;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].previousUrl)
				{
					minY = vertices[i].previousUrl;
				}
				if (maxY < vertices[i].previousUrl)
				{
					maxY = vertices[i].previousUrl;
				}
			}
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
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			// endRow is clipped after startRow, so a triangle lying wholly above or below the
			// surface leaves the row loop empty.
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int j = startRow; j <= endRow; j++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					ControlQueue start = vertices[k];
					ControlQueue end = vertices[(k + 1) % 3];
					if (GetEdgeIntersection(j, start.captionLength, start.previousUrl, end.captionLength, end.previousUrl, ref edgeX[count]))
					{
						edgeRed[count] = start.childCancel + (end.childCancel - start.childCancel) * (double)(j - start.previousUrl) / (end.previousUrl - start.previousUrl);
						edgeGreen[count] = start.wrapperDisposed + (end.wrapperDisposed - start.wrapperDisposed) * (double)(j - start.previousUrl) / (end.previousUrl - start.previousUrl);
						edgeBlue[count] = start.childCategory + (end.childCategory - start.childCategory) * (double)(j - start.previousUrl) / (end.previousUrl - start.previousUrl);
						count++;
					}
				}
				if (count != 2)
				{
					continue;
				}
				int left;
				int right;
				int leftEdge;
				int rightEdge;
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
				int startX = left;
				int endX = right;
				if (startX < 0)
				{
					startX = 0;
				}
				if (endX > width)
				{
					endX = width;
				}
				double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(right - left);
				double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(right - left);
				double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(right - left);
				double red = edgeRed[leftEdge] + (double)(startX - left) * redStep;
				double green = edgeGreen[leftEdge] + (double)(startX - left) * greenStep;
				double blue = edgeBlue[leftEdge] + (double)(startX - left) * blueStep;
				for (int l = startX; l < endX; l++)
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
		/// Flat-surface form of the Domain-rectangle fill. The surface is tested at run time as
		/// PdfIntRenderingSurface or PdfByteRenderingSurface, and row i, column j lives at element
		/// i * width + j of a single array; a surface of any other type is left untouched.
		/// </summary>
		internal static void ExitDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						double x = j;
						double y = i;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
						{
							point[0] = x;
							point[1] = y;
							double[] color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
							bitmap[i * width + j] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
						}
					}
				}
			}
			else if (surface is PdfByteRenderingSurface byteSurface)
			{
				byte[] bitmap = byteSurface.Bitmap;
				for (int k = 0; k < height; k++)
				{
					for (int l = 0; l < width; l++)
					{
						double x = l;
						double y = k;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (!(x < minX) && !(x > maxX) && !(y < minY) && !(y > maxY))
						{
							point[0] = x;
							point[1] = y;
							double[] color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
							// The byte offset (k * width + l) * 4 treats rows as packed back to
							// back, width pixels of four bytes each.
							Buffer.BlockCopy(rgb, 0, bitmap, (k * width + l) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface axial fill. The concrete surface type chooses the bitmap and the channel
		/// order, B, G, R, A for ints and R, G, B, A for bytes, and drawing stops when the surface
		/// is neither type.
		/// </summary>
		internal static void SortDrive(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			// bitmap is typed as Array so one BlockCopy call serves both int[] and byte[], whose
			// offsets BlockCopy counts in bytes.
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
			if (bitmap == null)
			{
				return;
			}
			double[] input = new double[1];
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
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
					int tableIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					if (tableIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						tableIndex = 0;
					}
					else if (tableIndex >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						tableIndex = 255;
					}
					// (j * width + k) * 4 is a byte offset, which for an int bitmap lands on
					// element j * width + k.
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (j * width + k) * 4, 4);
				}
			}
		}

		/// <summary>
		/// Flat-surface radial fill. Root choice and Extend handling match the jagged overloads,
		/// while the surface type picks the channel order and the whole bitmap is addressed as one
		/// array.
		/// </summary>
		internal static void ListBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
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
			double domainStart = 0.0;
			double domainEnd = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool startContainsEnd = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				startContainsEnd = true;
			}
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
			if (bitmap == null)
			{
				return;
			}
			double[] input = new double[1];
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				input[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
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
					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					int tableIndex;
					// Example of the linear case: centres (0, 0) and (3, 0) with r0 = 0 and r1 = 3
					// make quadraticA zero. Pixel (1, 0) gives B = -6 and C = 1, so t = 1/6, a
					// circle centred at (0.5, 0) with radius 0.5, and entry 42.
					if (quadraticA == 0.0)
					{
						t = 0.0 - quadraticC / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
						if (discriminant < 0.0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double smallRoot;
						double largeRoot;
						if (quadraticA > 0.0)
						{
							smallRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
							largeRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
						}
						else
						{
							largeRoot = (0.0 - quadraticB - root) / (2.0 * quadraticA);
							smallRoot = (0.0 - quadraticB + root) / (2.0 * quadraticA);
						}
						if (startContainsEnd)
						{
							if (smallRoot >= 0.0 || shading.Extend[0])
							{
								t = smallRoot;
							}
							else
							{
								t = largeRoot;
							}
						}
						else if (largeRoot <= 1.0 || shading.Extend[1])
						{
							t = largeRoot;
						}
						else
						{
							t = smallRoot;
						}
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					tableIndex = (int)(t * 255.0);
					if (tableIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						tableIndex = 0;
					}
					if (tableIndex >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						tableIndex = 255;
					}
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, (j * width + k) * 4, 4);
				}
			}
		}

		/// <summary>
		/// Flat-surface mesh walk; it reads vertices exactly as the jagged overloads do and leaves
		/// surface type handling to the flat FillTriangle.
		/// </summary>
		internal static void AttachLine(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			DeviceTable deviceTable = new DeviceTable();
			if (!deviceTable.CheckSolution(shading))
			{
				return;
			}
			ControlQueue[] triangle = new ControlQueue[3]
			{
				new ControlQueue(),
				new ControlQueue(),
				new ControlQueue()
			};
			while (!deviceTable.ReduceWindow)
			{
				ControlQueue vertex = new ControlQueue();
				int flag = deviceTable.EditDomain(vertex, matrix, colorOptions);
				if (flag == 0)
				{
					triangle[0] = vertex;
					int i = 1;
					while (i < 3)
					{
						deviceTable.EditDomain(triangle[i], matrix, colorOptions);
						i++;
					}
				}
				else
				{
					if (flag == 1)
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
		/// Flat-surface lattice walk; the row pairing and the two triangles per cell follow the
		/// jagged overloads.
		/// </summary>
		internal static void Join(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}
			DeviceTable deviceTable = new DeviceTable();
			if (!deviceTable.CheckSolution(shading))
			{
				return;
			}
			ControlQueue[] vertices = new ControlQueue[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new ControlQueue();
			}
			if (!deviceTable.ToggleGroup(vertices, 0, verticesPerRow, matrix, colorOptions))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!deviceTable.ToggleGroup(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
				{
					break;
				}
				ControlQueue[] triangle = new ControlQueue[3];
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
		/// Flat-surface triangle fill. The surface type picks the bitmap and the channel order, and
		/// row j, column l is written at byte offset (j * width + l) * 4.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ControlQueue[] vertices)
		{
			double minY = vertices[0].previousUrl;
			double maxY = vertices[0].previousUrl;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].previousUrl)
				{
					minY = vertices[i].previousUrl;
				}
				if (maxY < vertices[i].previousUrl)
				{
					maxY = vertices[i].previousUrl;
				}
			}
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
			// The alpha slot is set once here, since only the three color bytes change from pixel
			// to pixel.
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int j = startRow; j <= endRow; j++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					ControlQueue start = vertices[k];
					ControlQueue end = vertices[(k + 1) % 3];
					if (GetEdgeIntersection(j, start.captionLength, start.previousUrl, end.captionLength, end.previousUrl, ref edgeX[count]))
					{
						edgeRed[count] = start.childCancel + (end.childCancel - start.childCancel) * (double)(j - start.previousUrl) / (end.previousUrl - start.previousUrl);
						edgeGreen[count] = start.wrapperDisposed + (end.wrapperDisposed - start.wrapperDisposed) * (double)(j - start.previousUrl) / (end.previousUrl - start.previousUrl);
						edgeBlue[count] = start.childCategory + (end.childCategory - start.childCategory) * (double)(j - start.previousUrl) / (end.previousUrl - start.previousUrl);
						count++;
					}
				}
				if (count != 2)
				{
					continue;
				}
				int left;
				int right;
				int leftEdge;
				int rightEdge;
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
				int startX = left;
				int endX = right;
				if (startX < 0)
				{
					startX = 0;
				}
				if (endX > width)
				{
					endX = width;
				}
				double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(right - left);
				double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(right - left);
				double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(right - left);
				double red = edgeRed[leftEdge] + (double)(startX - left) * redStep;
				double green = edgeGreen[leftEdge] + (double)(startX - left) * greenStep;
				double blue = edgeBlue[leftEdge] + (double)(startX - left) * blueStep;
				for (int l = startX; l < endX; l++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					// The same pixel buffer is copied for every column; each BlockCopy takes its
					// bytes at the time of the call, so later changes to pixel do not touch pixels
					// already written.
					Buffer.BlockCopy(pixel, 0, bitmap, (j * width + l) * 4, 4);
				}
			}
		}
	}
}
