/*
 * Paints PDF shadings into device bitmaps, with one family of methods per shading form.
 * RegisterAspect samples a function-based shading per pixel; CheckToolbox and UncheckAssistant
 * build a 256-entry colour table and map each pixel to an axial or a radial gradient position;
 * ViewImage and CloneDirectory read mesh vertices through PathStream and pass each triangle to
 * FillTriangle, which scan-converts it with Gouraud interpolation. Each family has three
 * overloads: int and byte strip surfaces with jagged row arrays, and a general PdfRenderingSurface
 * that picks a flat int or byte bitmap at run time. Every pass inverts the page transform and
 * walks device pixels, leaving pixels outside the shading untouched.
 */
using System;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// All members are static and share no state; each call allocates its own colour tables and
	/// scratch buffers, so separate calls do not interfere through this class.
	/// </summary>
	internal class TextFile
	{
		/// <summary>
		/// References to parentUserData inside FillTriangle are to fields of ComponentProvider
		/// instances, not to this constant.
		/// </summary>
		internal const int parentUserData = 256;

		public TextFile() { }

		/// <summary>
		/// Builds the matrix that maps a device pixel back into the shading's own coordinate space
		/// by combining the inverse of the page transform with the inverse of the shading's Matrix
		/// entry. The result is used to test a pixel against the Domain rectangle and to sample the
		/// shading function there.
		/// </summary>
		private static MivaFen.Graphics.PdfMatrix GetPixelToShadingMatrix(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix transform)
		{
			MivaFen.Graphics.PdfMatrix shadingMatrix = new MivaFen.Graphics.PdfMatrix();
			// When the shading dictionary has no Matrix array, the default-constructed matrix
			// above is used in its place.
			MivaFen.Core.Cos.PdfCosArray matrixArray = shading.CosShading[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
			if (matrixArray != null)
			{
				// The six array elements are passed in order as the matrix coefficients.
				shadingMatrix = new MivaFen.Graphics.PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			// The inversion is done on a new matrix built from transform rather than on the
			// transform argument itself.
			MivaFen.Graphics.PdfMatrix result = new MivaFen.Graphics.PdfMatrix(transform);
			result.Invert();
			MivaFen.Graphics.PdfMatrix inverseShadingMatrix = new MivaFen.Graphics.PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			// Both inverses are needed because the shading matrix takes shading space to user
			// space and the transform takes user space to device space; undoing both walks a pixel
			// back to shading space.
			result.Multiply(inverseShadingMatrix, true);
			return result;
		}

		/// <summary>
		/// Finds where the horizontal line y = scanLine crosses the segment from (startX, startY)
		/// to (endX, endY), writing the crossing into x and returning true, or returning false with
		/// x unchanged when the line misses. Example: segment (0,0) to (10,20) and scanLine 5 give
		/// x = 0 + 10 * 5 / 20 = 2.5.
		/// </summary>
		private static bool IntersectEdge(int scanLine, double startX, double startY, double endX, double endY, ref double x)
		{
			// A horizontal edge never yields a single crossing point, and skipping it also keeps
			// the division below from dividing by zero.
			if (startY == endY)
				return false;
			if (startY < endY)
			{
				// Both ends are inclusive, so a scan line through a vertex counts as crossing
				// every non-horizontal edge that meets there.
				if (scanLine < startY || scanLine > endY)
					return false;
			}
			else
			{
				if (scanLine < endY || scanLine > startY)
					return false;
			}
			// Linear interpolation along the edge by the fraction of the vertical distance
			// covered.
			x = startX + ((endX - startX) * (scanLine - startY) / (endY - startY));
			return true;
		}

		/// <summary>
		/// Function-based shading onto an int strip surface: every pixel is mapped into shading
		/// space, and if it falls inside the Domain rectangle the shading function is evaluated
		/// there and the converted colour is written as a packed ARGB int.
		/// </summary>
		internal static void RegisterAspect(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			MivaFen.Graphics.PdfMatrix pixelToShading = GetPixelToShadingMatrix(shading, transform);
			// GetPixelToShadingMatrix always returns a matrix, so in practice this return is not
			// taken.
			if (pixelToShading == null)
				return;
			// Domain is read as [xMin xMax yMin yMax]; a shading without one uses the unit square.
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			// A Domain with fewer than four numbers draws nothing.
			if (domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgb = new byte[4];
			// The alpha byte is set once; only the byte path copies it into the bitmap.
			rgb[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					// TransformPoint replaces x and y with the pixel's position in shading space.
					pixelToShading.TransformPoint(ref x, ref y);
					// Pixels outside the Domain keep whatever the surface already held.
					if (x < xMin || x > xMax || y < yMin || y > yMax)
						continue;
					point[0] = x;
					point[1] = y;
					// The shading function receives the two-element point and its output is
					// converted to RGB bytes under conversionOption.
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);
					// Packs the pixel as 0xAARRGGBB. Example: alpha 255 and RGB (16, 32, 48) give
					// 0xFF102030.
					bitmap[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}

		/// <summary>
		/// Same sampling as the int strip overload, but each pixel is written as four bytes in R,
		/// G, B, alpha order into a jagged byte array.
		/// </summary>
		internal static void RegisterAspect(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			MivaFen.Graphics.PdfMatrix pixelToShading = GetPixelToShadingMatrix(shading, transform);
			if (pixelToShading == null)
				return;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgb = new byte[4];
			// rgb[3] holds alpha so that the four-byte copy below carries it with the colour.
			rgb[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					pixelToShading.TransformPoint(ref x, ref y);
					if (x < xMin || x > xMax || y < yMin || y > yMax)
						continue;
					point[0] = x;
					point[1] = y;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);
					// Each pixel takes four bytes, so column c starts at byte c * 4 of its row.
					Buffer.BlockCopy(rgb, 0, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading onto an int strip surface. A 256-entry colour table is sampled once over
		/// the Domain; each pixel is then projected onto the line from (x0,y0) to (x1,y1), and that
		/// projection picks a table entry. Pixels before the start or past the end are painted only
		/// when the matching Extend flag is set.
		/// </summary>
		internal static void CheckToolbox(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			// Coords must hold at least the two end points; otherwise nothing is drawn.
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0;
			double t1 = 1;
			// The parameter range defaults to 0..1 and is taken from the first two Domain numbers
			// when at least two are present.
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// Squared length of the axis, used to normalise the projection so that the start point
			// gives 0 and the end point gives 1.
			double lengthSquared = dx * dx + dy * dy;
			MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
			inverse.Invert();
			int[][] bitmap = surface.Bitmap;
			// Byte order B, G, R, A within each table entry; on a little-endian machine these four
			// bytes copied into an int form the same 0xAARRGGBB value that RegisterAspect packs.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] parameter = new double[1];
			double[] components;
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			// The table holds 256 colours so the per-pixel loop needs only an index and a block
			// copy instead of a function call and colour conversion for every pixel.
			for (int index = 0; index < 256; index++)
			{
				// Samples t0 + (t1 - t0) * index / 256. Example: t0 = 0, t1 = 2 and index 64 give
				// parameter 0.5.
				parameter[0] = ((t1 - t0) * index / 256) + t0;
				components = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOption);
				colorTable[(4 * index) + alphaIndex] = (byte)alpha;
				colorTable[(4 * index) + redIndex] = rgb[0];
				colorTable[(4 * index) + greenIndex] = rgb[1];
				colorTable[(4 * index) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double px = column;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					// Projects the device pixel, mapped back to user space, onto the axis and
					// scales to a table index. Example: axis (0,0) to (100,0) and a point at (50,
					// 30) give (50 * 100) / 10000 * 255 = 127.5, truncated to entry 127.
					int entry = (int)((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared * 255);
					// Points before the start get entry 0 only if Extend[0] is set, and points
					// past the end get entry 255 only if Extend[1] is set; otherwise the pixel is
					// left as it was.
					if (entry < 0)
					{
						if (!shading.Extend[0])
							continue;
						entry = 0;
					}
					else if (entry >= 256)
					{
						if (!shading.Extend[1])
							continue;
						entry = 255;
					}
					// Copies the four bytes of the chosen table entry into the pixel's four bytes
					// in the row.
					Buffer.BlockCopy(colorTable, entry * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same axial algorithm as the int strip overload, with the table stored in R, G, B, A byte
		/// order for a byte strip surface.
		/// </summary>
		internal static void CheckToolbox(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0;
			double t1 = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
			inverse.Invert();
			// R, G, B, A order matches the byte layout that RegisterAspect writes for byte
			// surfaces.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			double[] components;
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			for (int index = 0; index < 256; index++)
			{
				parameter[0] = ((t1 - t0) * index / 256) + t0;
				components = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOption);
				colorTable[(4 * index) + alphaIndex] = (byte)alpha;
				colorTable[(4 * index) + redIndex] = rgb[0];
				colorTable[(4 * index) + greenIndex] = rgb[1];
				colorTable[(4 * index) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double px = column;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					int entry = (int)((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared * 255);
					if (entry < 0)
					{
						if (!shading.Extend[0])
							continue;
						entry = 0;
					}
					else if (entry >= 256)
					{
						if (!shading.Extend[1])
							continue;
						entry = 255;
					}
					Buffer.BlockCopy(colorTable, entry * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading onto an int strip surface. For each pixel the code solves for the
		/// parameter s at which the interpolated circle, centre (x0,y0) + s * (x1-x0, y1-y0) and
		/// radius r0 + s * (r1-r0), passes through the pixel, picks one root according to the
		/// Extend flags, and uses it as an index into a 256-entry colour table.
		/// </summary>
		internal static void UncheckAssistant(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			// Coords must hold both centres and both radii, six numbers in all.
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0;
			double t1 = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			// Expanding |p - c(s)|^2 = r(s)^2 gives quadA * s^2 + quadB * s + quadC = 0; quadA
			// depends only on the circles, so it is computed once outside the pixel loop.
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
			inverse.Invert();
			// Marks the case where the end circle lies wholly inside the start circle. Example: r0
			// = 100, r1 = 10 and centres 20 apart give 20 < 90, so the smaller root is preferred
			// below.
			bool secondInsideFirst = false;
			if (r0 > r1)
			{
				// The centre distance is truncated to an integer before the comparison, so a
				// distance of 89.9 counts as 89.
				if ((int)(System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1))) < (r0 - r1))
				{
					secondInsideFirst = true;
				}
			}
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			double[] components;
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			// Same table construction as the axial overloads, in B, G, R, A order.
			for (int index = 0; index < 256; index++)
			{
				parameter[0] = (((t1 - t0) * index / 256) + t0);
				components = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOption);
				colorTable[(4 * index) + alphaIndex] = (byte)alpha;
				colorTable[(4 * index) + redIndex] = rgb[0];
				colorTable[(4 * index) + greenIndex] = rgb[1];
				colorTable[(4 * index) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double px = column;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					// quadB and quadC depend on the pixel position. Example with both centres at
					// (0,0), r0 = 0, r1 = 100: quadA = -10000, and a pixel at distance 50 gives
					// quadB = 0 and quadC = 2500.
					double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
					double position;
					// When quadA is zero the equation is linear and has the single solution -quadC
					// / quadB. This happens when the centre distance equals the radius difference,
					// e.g. centres (0,0) and (10,0) with r0 = 0, r1 = 10.
					if (quadA == 0)
					{
						position = -quadC / quadB;
					}
					else
					{
						// A negative discriminant means no circle of the family passes through
						// this pixel, so it is left untouched.
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0)
							continue;
						double root = System.Math.Sqrt(discriminant);
						double first;
						double second;
						// The two branches order the roots so that first is always the smaller and
						// second the larger, whatever the sign of quadA. In the worked example the
						// roots are -0.5 and 0.5.
						if (quadA > 0)
						{
							first = (-quadB - root) / (2 * quadA);
							second = (-quadB + root) / (2 * quadA);
						}
						else
						{
							second = (-quadB - root) / (2 * quadA);
							first = (-quadB + root) / (2 * quadA);
						}
						// When the end circle is inside the start circle the smaller root wins if
						// it is in range or the start is extended; otherwise the larger root wins
						// if it is at most 1 or the end is extended. In the example, second = 0.5
						// is at most 1, so position = 0.5.
						if (secondInsideFirst)
						{
							if (first >= 0 || shading.Extend[0])
							{
								position = first;
							}
							else
							{
								position = second;
							}
						}
						else
						{
							if (second <= 1 || shading.Extend[1])
							{
								position = second;
							}
							else
							{
								position = first;
							}
						}
						// A root that gives a negative radius does not lie on a real circle, so
						// the pixel is skipped. In the example the radius is 0 + 0.5 * 100 = 50.
						if ((r0 + position * (r1 - r0)) < 0)
							continue;
					}
					// Scales position to a table index: 0.5 gives 127, 1.0 gives 255 and 1.004
					// gives 256, which the Extend[1] check below either clamps to 255 or skips.
					int entry = (int)(position * 255);
					if (entry < 0)
					{
						if (!shading.Extend[0])
							continue;
						entry = 0;
					}
					if (entry >= 256)
					{
						if (!shading.Extend[1])
							continue;
						entry = 255;
					}
					Buffer.BlockCopy(colorTable, entry * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same radial algorithm as the int strip overload, writing R, G, B, A bytes into a byte
		/// strip surface.
		/// </summary>
		internal static void UncheckAssistant(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0;
			double t1 = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
			inverse.Invert();
			bool secondInsideFirst = false;
			if (r0 > r1)
			{
				if ((int)(System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1))) < (r0 - r1))
				{
					secondInsideFirst = true;
				}
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			double[] components;
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			for (int index = 0; index < 256; index++)
			{
				parameter[0] = (((t1 - t0) * index / 256) + t0);
				components = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOption);
				colorTable[(4 * index) + alphaIndex] = (byte)alpha;
				colorTable[(4 * index) + redIndex] = rgb[0];
				colorTable[(4 * index) + greenIndex] = rgb[1];
				colorTable[(4 * index) + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double px = column;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
					double position;
					if (quadA == 0)
					{
						position = -quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4 * quadA * quadC;
						if (discriminant < 0)
							continue;
						double root = System.Math.Sqrt(discriminant);
						double first;
						double second;
						if (quadA > 0)
						{
							first = (-quadB - root) / (2 * quadA);
							second = (-quadB + root) / (2 * quadA);
						}
						else
						{
							second = (-quadB - root) / (2 * quadA);
							first = (-quadB + root) / (2 * quadA);
						}
						if (secondInsideFirst)
						{
							if (first >= 0 || shading.Extend[0])
							{
								position = first;
							}
							else
							{
								position = second;
							}
						}
						else
						{
							if (second <= 1 || shading.Extend[1])
							{
								position = second;
							}
							else
							{
								position = first;
							}
						}
						if ((r0 + position * (r1 - r0)) < 0)
							continue;
					}
					int entry = (int)(position * 255);
					if (entry < 0)
					{
						if (!shading.Extend[0])
							continue;
						entry = 0;
					}
					if (entry >= 256)
					{
						if (!shading.Extend[1])
							continue;
						entry = 255;
					}
					Buffer.BlockCopy(colorTable, entry * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh onto an int strip surface. PathStream supplies vertices one at a
		/// time together with a flag, and the flag decides whether the vertex starts a new triangle
		/// or joins the previous one on a shared edge; each resulting triangle is filled at once.
		/// </summary>
		internal static void ViewImage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			PathStream reader = new PathStream();
			// If the reader cannot be prepared from the shading, nothing is drawn.
			if (!reader.ExtractPackage(shading))
				return;
			// Starts with three distinct vertex objects so that the shifting below always has
			// valid entries, even when the first flag is not 0.
			ComponentProvider[] triangle = new ComponentProvider[] { new ComponentProvider(), new ComponentProvider(), new ComponentProvider() };
			while (!reader.RebuildDeployment)
			{
				// A new vertex object is needed each pass because the triangle slots keep
				// references to earlier vertices; reading into a shared object would also change
				// the vertices that are kept.
				ComponentProvider vertex = new ComponentProvider();
				int flag = reader.ConnectImage(vertex, transform, conversionOption);
				// Flag 0 starts a new triangle: this vertex becomes the first corner and two more
				// vertices are read into the other slots.
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ConnectImage(triangle[index], transform, conversionOption);
					}
				}
				else
				{
					// Flag 1 keeps the last two corners and appends the new vertex; any other flag
					// keeps the first and third corners and appends the new vertex.
					if (flag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				// FillTriangle takes vertex coordinates as device pixels, so transform is applied
				// by the reader and not here.
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Same mesh walk as the int strip overload, filling into a byte strip surface.
		/// </summary>
		internal static void ViewImage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			PathStream reader = new PathStream();
			if (!reader.ExtractPackage(shading))
				return;
			ComponentProvider[] triangle = new ComponentProvider[] { new ComponentProvider(), new ComponentProvider(), new ComponentProvider() };
			while (!reader.RebuildDeployment)
			{
				ComponentProvider vertex = new ComponentProvider();
				int flag = reader.ConnectImage(vertex, transform, conversionOption);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ConnectImage(triangle[index], transform, conversionOption);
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
		/// Lattice-form mesh onto an int strip surface. Vertices arrive in rows of VerticesPerRow;
		/// two rows are kept in one buffer, and each quad between them is split into two triangles
		/// for FillTriangle. The loop ends only when the reader cannot supply another row.
		/// </summary>
		internal static void CloneDirectory(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			// Fewer than two vertices per row forms no cell, and the upper bound keeps
			// verticesPerRow * 2 from overflowing int. A missing entry reads as 0 and returns
			// here.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			PathStream reader = new PathStream();
			if (!reader.ExtractPackage(shading))
				return;
			// The buffer holds exactly two rows: one half for the current row and the other half
			// for the next.
			ComponentProvider[] vertices = new ComponentProvider[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ComponentProvider();
			}
			// The first row must be read before any cell can be formed.
			if (!reader.ReduceMethod(vertices, 0, verticesPerRow, transform, conversionOption))
				return;
			int currentRow = 0;
			while (true)
			{
				// Example with verticesPerRow 3: the first pass uses current 0..2 and reads the
				// next row into 3..5; after the swap, current is 3..5 and the new row overwrites
				// 0..2.
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.ReduceMethod(vertices, nextOffset, verticesPerRow, transform, conversionOption))
					return;
				ComponentProvider[] triangle = new ComponentProvider[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					// The cell between columns column-1 and column is split into triangles
					// (current c, next c-1, current c-1) and (current c, next c-1, next c), which
					// cover the quad along its diagonal.
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				// Swaps the halves so the row just read becomes the current row without copying
				// vertices.
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Same lattice walk as the int strip overload, filling into a byte strip surface.
		/// </summary>
		internal static void CloneDirectory(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			PathStream reader = new PathStream();
			if (!reader.ExtractPackage(shading))
				return;
			ComponentProvider[] vertices = new ComponentProvider[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ComponentProvider();
			}
			if (!reader.ReduceMethod(vertices, 0, verticesPerRow, transform, conversionOption))
				return;
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.ReduceMethod(vertices, nextOffset, verticesPerRow, transform, conversionOption))
					return;
				ComponentProvider[] triangle = new ComponentProvider[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scan-converts one triangle onto an int strip surface with Gouraud shading. For each
		/// device row it finds where the row crosses two edges, interpolates the three colour
		/// channels along those edges, and then steps linearly between them across the span.
		/// </summary>
		private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha, ComponentProvider[] vertices)
		{
			// Each vertex's urlEnabled value serves as its y coordinate; min and max over the
			// three vertices bound the rows to scan.
			double minY = vertices[0].urlEnabled;
			double maxY = vertices[0].urlEnabled;
			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].urlEnabled)
				{
					minY = vertices[index].urlEnabled;
				}
				if (maxY < vertices[index].urlEnabled)
				{
					maxY = vertices[index].urlEnabled;
				}
			}
			// A triangle with all three vertices at one height has no interior rows.
			if (minY == maxY)
				return;
			// Rows are taken from the floor of the top to the ceiling of the bottom and clipped to
			// the surface; rows outside it are never visited.
			int startRow = (int)System.Math.Floor(minY);
			int endRow = (int)System.Math.Ceiling(maxY);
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
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				// Edges are 0-1, 1-2 and 2-0; edgeX has room for three hits because a row through
				// a vertex can cross all three.
				for (int edge = 0; edge < 3; edge++)
				{
					ComponentProvider start = vertices[edge];
					ComponentProvider end = vertices[(edge + 1) % 3];
					// A vertex's parentUserData value serves as its x coordinate in the crossing
					// test.
					if (IntersectEdge(row, start.parentUserData, start.urlEnabled, end.parentUserData, end.urlEnabled, ref edgeX[count]))
					{
						// categoryHeader, propStoreHeader and childSyncObject are interpolated as
						// red, green and blue by the same fraction along the edge as x.
						edgeRed[count] = start.categoryHeader + ((end.categoryHeader - start.categoryHeader) * (row - start.urlEnabled) / (end.urlEnabled - start.urlEnabled));
						edgeGreen[count] = start.propStoreHeader + ((end.propStoreHeader - start.propStoreHeader) * (row - start.urlEnabled) / (end.urlEnabled - start.urlEnabled));
						edgeBlue[count] = start.childSyncObject + ((end.childSyncObject - start.childSyncObject) * (row - start.urlEnabled) / (end.urlEnabled - start.urlEnabled));
						count++;
					}
				}
				// Only rows with exactly two crossings are filled.
				if (count == 2)
				{
					int left;
					int right;
					int leftEdge;
					int rightEdge;
					// Orders the two crossings so the span runs left to right and records which
					// edge owns each end, so the colours stay paired with their end.
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					// The span is clipped to 0..width while left and right keep their unclipped
					// values for the colour steps.
					int fromX = left;
					int toX = right;
					if (fromX < 0)
					{
						fromX = 0;
					}
					if (toX > width)
					{
						toX = width;
					}
					// Steps are computed over the unclipped span so that clipping does not stretch
					// the gradient. When left equals right the span is empty, so these values are
					// never used.
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					// Starts the colour at the clipped edge. Example: left -10, right 10, red 0 to
					// 1 gives step 0.05 and red 0.5 at column 0.
					double red = edgeRed[leftEdge] + ((fromX - left) * redStep);
					double green = edgeGreen[leftEdge] + ((fromX - left) * greenStep);
					double blue = edgeBlue[leftEdge] + ((fromX - left) * blueStep);
					for (int column = fromX; column < toX; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						// Channels are treated as fractions of 1 and rounded to bytes: 0.5 * 255 +
						// 0.5 = 128.
						pixel[redIndex] = (byte)((red * 255) + .5);
						pixel[greenIndex] = (byte)((green * 255) + .5);
						pixel[blueIndex] = (byte)((blue * 255) + .5);
						// Writes the B, G, R, A bytes of the pixel into the row at byte offset
						// column * 4.
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same scan conversion as the int strip overload, with R, G, B, A byte order for a byte
		/// strip surface.
		/// </summary>
		private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha, ComponentProvider[] vertices)
		{
			double minY = vertices[0].urlEnabled;
			double maxY = vertices[0].urlEnabled;
			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].urlEnabled)
				{
					minY = vertices[index].urlEnabled;
				}
				if (maxY < vertices[index].urlEnabled)
				{
					maxY = vertices[index].urlEnabled;
				}
			}
			if (minY == maxY)
				return;
			int startRow = (int)System.Math.Floor(minY);
			int endRow = (int)System.Math.Ceiling(maxY);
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
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ComponentProvider start = vertices[edge];
					ComponentProvider end = vertices[(edge + 1) % 3];
					if (IntersectEdge(row, start.parentUserData, start.urlEnabled, end.parentUserData, end.urlEnabled, ref edgeX[count]))
					{
						edgeRed[count] = start.categoryHeader + ((end.categoryHeader - start.categoryHeader) * (row - start.urlEnabled) / (end.urlEnabled - start.urlEnabled));
						edgeGreen[count] = start.propStoreHeader + ((end.propStoreHeader - start.propStoreHeader) * (row - start.urlEnabled) / (end.urlEnabled - start.urlEnabled));
						edgeBlue[count] = start.childSyncObject + ((end.childSyncObject - start.childSyncObject) * (row - start.urlEnabled) / (end.urlEnabled - start.urlEnabled));
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int leftEdge;
					int rightEdge;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					int fromX = left;
					int toX = right;
					if (fromX < 0)
					{
						fromX = 0;
					}
					if (toX > width)
					{
						toX = width;
					}
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					double red = edgeRed[leftEdge] + ((fromX - left) * redStep);
					double green = edgeGreen[leftEdge] + ((fromX - left) * greenStep);
					double blue = edgeBlue[leftEdge] + ((fromX - left) * blueStep);
					for (int column = fromX; column < toX; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)((red * 255) + .5);
						pixel[greenIndex] = (byte)((green * 255) + .5);
						pixel[blueIndex] = (byte)((blue * 255) + .5);
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading onto a general surface: the sampling matches the strip overloads,
		/// but the bitmap is a single flat array chosen by the concrete surface type, and pixel
		/// (row, column) lives at index row * width + column.
		/// </summary>
		internal static void RegisterAspect(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			MivaFen.Graphics.PdfMatrix pixelToShading = GetPixelToShadingMatrix(shading, transform);
			if (pixelToShading == null)
				return;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;
			// Int surfaces take packed ARGB values; a surface that is neither int nor byte is left
			// unchanged.
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] intBitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						pixelToShading.TransformPoint(ref x, ref y);
						if (x < xMin || x > xMax || y < yMin || y > yMax)
							continue;
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);
						// Example: width 100, row 2, column 5 gives index 205.
						intBitmap[(row * width) + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
			}
			else
			{
				// Byte surfaces take four bytes per pixel in R, G, B, A order.
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					byte[] byteBitmap = byteSurface.Bitmap;
					for (int row = 0; row < height; row++)
					{
						for (int column = 0; column < width; column++)
						{
							double x = column;
							double y = row;
							pixelToShading.TransformPoint(ref x, ref y);
							if (x < xMin || x > xMax || y < yMin || y > yMax)
								continue;
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionOption);
							// Byte offset is four times the pixel index; in the example above, 205
							// * 4 = 820.
							Buffer.BlockCopy(rgb, 0, byteBitmap, ((row * width) + column) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading onto a general surface, with the same table lookup as the strip overloads
		/// but writing into a flat bitmap whose channel order depends on the surface type.
		/// </summary>
		internal static void CheckToolbox(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0;
			double t1 = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
			inverse.Invert();
			// Holds either the int or the byte bitmap, so one Buffer.BlockCopy call serves both;
			// the indices pick B, G, R, A for int surfaces and R, G, B, A for byte surfaces.
			System.Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			// Nothing is drawn unless the surface is one of the two known kinds.
			if (bitmap != null)
			{
				double[] parameter = new double[1];
				double[] components;
				byte[] colorTable = new byte[256 * 4];
				byte[] rgb = new byte[3];
				for (int index = 0; index < 256; index++)
				{
					parameter[0] = ((t1 - t0) * index / 256) + t0;
					components = shading.CalculateColor(parameter);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOption);
					colorTable[(4 * index) + alphaIndex] = (byte)alpha;
					colorTable[(4 * index) + redIndex] = rgb[0];
					colorTable[(4 * index) + greenIndex] = rgb[1];
					colorTable[(4 * index) + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double px = column;
						double py = row;
						inverse.TransformPoint(ref px, ref py);
						int entry = (int)((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared * 255);
						if (entry < 0)
						{
							if (!shading.Extend[0])
								continue;
							entry = 0;
						}
						else if (entry >= 256)
						{
							if (!shading.Extend[1])
								continue;
							entry = 255;
						}
						// The destination byte offset is four times the flat pixel index, for int
						// and byte bitmaps alike.
						Buffer.BlockCopy(colorTable, entry * 4, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading onto a general surface, solving the same per-pixel quadratic and choosing
		/// roots as the strip overloads, with the channel order and flat bitmap chosen from the
		/// surface type.
		/// </summary>
		internal static void UncheckAssistant(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			MivaFen.Core.Cos.PdfCosArray coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0;
			double t1 = 1;
			MivaFen.Core.Cos.PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			MivaFen.Graphics.PdfMatrix inverse = new MivaFen.Graphics.PdfMatrix(transform);
			inverse.Invert();
			bool secondInsideFirst = false;
			if (r0 > r1)
			{
				if ((int)(System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1))) < (r0 - r1))
				{
					secondInsideFirst = true;
				}
			}
			// As in the axial overload, one System.Array reference and one set of channel indices
			// let a single copy serve int and byte surfaces.
			System.Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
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
				double[] parameter = new double[1];
				double[] components;
				byte[] colorTable = new byte[256 * 4];
				byte[] rgb = new byte[3];
				for (int index = 0; index < 256; index++)
				{
					parameter[0] = (((t1 - t0) * index / 256) + t0);
					components = shading.CalculateColor(parameter);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOption);
					colorTable[(4 * index) + alphaIndex] = (byte)alpha;
					colorTable[(4 * index) + redIndex] = rgb[0];
					colorTable[(4 * index) + greenIndex] = rgb[1];
					colorTable[(4 * index) + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double px = column;
						double py = row;
						inverse.TransformPoint(ref px, ref py);
						double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
						double position;
						if (quadA == 0)
						{
							position = -quadC / quadB;
						}
						else
						{
							double discriminant = quadB * quadB - 4 * quadA * quadC;
							if (discriminant < 0)
								continue;
							double root = System.Math.Sqrt(discriminant);
							double first;
							double second;
							if (quadA > 0)
							{
								first = (-quadB - root) / (2 * quadA);
								second = (-quadB + root) / (2 * quadA);
							}
							else
							{
								second = (-quadB - root) / (2 * quadA);
								first = (-quadB + root) / (2 * quadA);
							}
							if (secondInsideFirst)
							{
								if (first >= 0 || shading.Extend[0])
								{
									position = first;
								}
								else
								{
									position = second;
								}
							}
							else
							{
								if (second <= 1 || shading.Extend[1])
								{
									position = second;
								}
								else
								{
									position = first;
								}
							}
							if ((r0 + position * (r1 - r0)) < 0)
								continue;
						}
						int entry = (int)(position * 255);
						if (entry < 0)
						{
							if (!shading.Extend[0])
								continue;
							entry = 0;
						}
						if (entry >= 256)
						{
							if (!shading.Extend[1])
								continue;
							entry = 255;
						}
						// The flat bitmap is addressed by byte offset (row * width + column) * 4.
						Buffer.BlockCopy(colorTable, entry * 4, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh onto a general surface, with the same vertex flag handling as
		/// the strip overloads; the surface type is resolved inside FillTriangle.
		/// </summary>
		internal static void ViewImage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			PathStream reader = new PathStream();
			if (!reader.ExtractPackage(shading))
				return;
			ComponentProvider[] triangle = new ComponentProvider[] { new ComponentProvider(), new ComponentProvider(), new ComponentProvider() };
			while (!reader.RebuildDeployment)
			{
				ComponentProvider vertex = new ComponentProvider();
				int flag = reader.ConnectImage(vertex, transform, conversionOption);
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.ConnectImage(triangle[index], transform, conversionOption);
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
		/// Lattice-form mesh onto a general surface, using the same two-row buffer and two
		/// triangles per cell as the strip overloads.
		/// </summary>
		internal static void CloneDirectory(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix transform, int alpha, int conversionOption)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			PathStream reader = new PathStream();
			if (!reader.ExtractPackage(shading))
				return;
			ComponentProvider[] vertices = new ComponentProvider[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new ComponentProvider();
			}
			if (!reader.ReduceMethod(vertices, 0, verticesPerRow, transform, conversionOption))
				return;
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.ReduceMethod(vertices, nextOffset, verticesPerRow, transform, conversionOption))
					return;
				ComponentProvider[] triangle = new ComponentProvider[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Gouraud scan conversion onto a general surface, with the same row, edge and span
		/// arithmetic as the strip overloads but writing into a flat int or byte bitmap picked from
		/// the surface type.
		/// </summary>
		private static void FillTriangle(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha, ComponentProvider[] vertices)
		{
			double minY = vertices[0].urlEnabled;
			double maxY = vertices[0].urlEnabled;
			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].urlEnabled)
				{
					minY = vertices[index].urlEnabled;
				}
				if (maxY < vertices[index].urlEnabled)
				{
					maxY = vertices[index].urlEnabled;
				}
			}
			if (minY == maxY)
				return;
			int startRow = (int)System.Math.Floor(minY);
			int endRow = (int)System.Math.Ceiling(maxY);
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
			// Channel positions follow the surface kind: B, G, R, A for int surfaces and R, G, B,
			// A for byte surfaces.
			System.Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;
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
				MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = surface as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			// Alpha is fixed for the whole triangle, so it is stored once outside the row loop.
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ComponentProvider start = vertices[edge];
					ComponentProvider end = vertices[(edge + 1) % 3];
					if (IntersectEdge(row, start.parentUserData, start.urlEnabled, end.parentUserData, end.urlEnabled, ref edgeX[count]))
					{
						edgeRed[count] = start.categoryHeader + ((end.categoryHeader - start.categoryHeader) * (row - start.urlEnabled) / (end.urlEnabled - start.urlEnabled));
						edgeGreen[count] = start.propStoreHeader + ((end.propStoreHeader - start.propStoreHeader) * (row - start.urlEnabled) / (end.urlEnabled - start.urlEnabled));
						edgeBlue[count] = start.childSyncObject + ((end.childSyncObject - start.childSyncObject) * (row - start.urlEnabled) / (end.urlEnabled - start.urlEnabled));
						count++;
					}
				}
				if (count == 2)
				{
					int left;
					int right;
					int leftEdge;
					int rightEdge;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					int fromX = left;
					int toX = right;
					if (fromX < 0)
					{
						fromX = 0;
					}
					if (toX > width)
					{
						toX = width;
					}
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					double red = edgeRed[leftEdge] + ((fromX - left) * redStep);
					double green = edgeGreen[leftEdge] + ((fromX - left) * greenStep);
					double blue = edgeBlue[leftEdge] + ((fromX - left) * blueStep);
					for (int column = fromX; column < toX; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)((red * 255) + .5);
						pixel[greenIndex] = (byte)((green * 255) + .5);
						pixel[blueIndex] = (byte)((blue * 255) + .5);
						// The flat pixel index row * width + column is scaled by four bytes per
						// pixel.
						Buffer.BlockCopy(pixel, 0, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}
	}
}
