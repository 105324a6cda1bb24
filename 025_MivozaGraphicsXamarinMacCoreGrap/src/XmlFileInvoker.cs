/*
 * Paints PDF-style shadings into raster surfaces pixel by pixel. Each drawing method comes in
 * three overloads: strip surfaces of int rows, strip surfaces of byte rows, and whole surfaces
 * that hold one flat array. The function-based, segment and two-circle fills map every device
 * pixel back into shading space through an inverted matrix and pick a color there. The segment and
 * two-circle fills first build a 256-entry color table and then index it per pixel. The mesh fills
 * read vertices through a ConnectionTree and hand each triangle to InsertActivator, which
 * scan-converts it with linearly interpolated colors.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	/// <summary>
	/// Holds only static helpers and keeps no state between calls, so the same method can be called
	/// for any number of shadings and surfaces in turn.
	/// </summary>
	internal class XmlFileInvoker
	{
		/// <summary>
		/// The number of entries in the precomputed color tables; each entry takes 4 bytes, so a
		/// table is 1024 bytes long. Per-pixel indices are clamped to 0 and 255 to stay inside it.
		/// </summary>
		internal const int firstTimer = 256;

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's own coordinate
		/// space. It inverts the device matrix, inverts the shading's Matrix entry, and combines
		/// the two through Multiply. The default-constructed matrix stands in when that entry is
		/// missing or is not an array.
		/// </summary>
		private static MivaFen.Graphics.PdfMatrix GetShadingSpaceMatrix(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix matrix)
		{
			var shadingMatrix = new MivaFen.Graphics.PdfMatrix();
			// A Matrix entry of another type, or no entry at all, makes the `as` cast yield null,
			// and the default-constructed matrix is kept.
			var matrixArray = shading.CosShading[PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
			if (matrixArray != null)
			{
				// Six numbers in the usual a, b, c, d, e, f order of a PDF matrix. An array with
				// fewer than six elements depends on how GetElementAsNumber treats a missing
				// index.
				shadingMatrix = new MivaFen.Graphics.PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2),
					matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			// The copy keeps the caller's matrix unchanged, because Invert works in place.
			var result = new MivaFen.Graphics.PdfMatrix(matrix);
			result.Invert();
			var inverseShadingMatrix = new MivaFen.Graphics.PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			result.Multiply(inverseShadingMatrix, true);
			return result;
		}

		/// <summary>
		/// Finds where one triangle edge crosses a scan row and writes the crossing x through the
		/// ref parameter. The edge covers rows from its lower y up to, but not including, its upper
		/// y. A vertex shared by two edges is therefore counted once, and a row through the
		/// triangle gets exactly two crossings. Example: for the edge (0,0) to (10,10), row 5 gives
		/// x = 5, and row 10 gives no crossing.
		/// </summary>
		private static bool IntersectRow(int row, double x1, double y1, double x2, double y2, ref double x)
		{
			// A horizontal edge never crosses a row and would divide by zero below, so it is
			// skipped.
			if (y1 == y2)
				return false;
			// The edge may run up or down; both branches test the same half-open range with the
			// ends swapped.
			if (y1 < y2)
			{
				if (row < y1 || row >= y2)
					return false;
			}
			else if (row < y2 || row >= y1)
				return false;
			// Linear interpolation along the edge. For the edge (2,0) to (6,8), row 4 gives 2 + 4
			// * 4 / 8 = 4.
			x = x1 + (x2 - x1) * (row - y1) / (y2 - y1);
			return true;
		}

		/// <summary>
		/// Fills a function-based shading into a strip surface of int rows. Every pixel is mapped
		/// back into shading space; if it lands inside the Domain rectangle, the shading function
		/// and color space give its color. Pixels outside the rectangle keep whatever the surface
		/// already held.
		/// </summary>
		internal static void OpenDomain(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var inverseMatrix = GetShadingSpaceMatrix(shading, matrix);
			if (inverseMatrix == null)
				return;
			// A missing Domain falls back to the unit square, 0 to 1 on both axes.
			var domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			// The rectangle needs four numbers, xmin, xmax, ymin and ymax, so a shorter array
			// leaves the surface untouched.
			if (domain.Length < 4)
				return;
			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			var point = new double[2];
			var rgb = new byte[4];
			// The alpha slot is set once, outside the loops, because every pixel shares it.
			rgb[3] = (byte)alpha;
			var rows = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					var x = (double)column;
					var y = (double)row;
					// The pixel's integer corner, not its center, is what gets mapped into shading
					// space.
					inverseMatrix.TransformPoint(ref x, ref y);
					// The bounds are inclusive, so a point exactly on the Domain border is still
					// painted.
					if (x < xMin || x > xMax || y < yMin || y > yMax)
						continue;
					point[0] = x;
					point[1] = y;
					var color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
					// Packs alpha, red, green and blue into one int, with alpha in the top byte
					// and blue in the lowest. For example, alpha 255 with RGB (16, 32, 48) gives
					// 0xFF102030.
					rows[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
				}
			}
		}

		/// <summary>
		/// The same fill as the int-row overload, but each pixel takes 4 bytes in its row.
		/// </summary>
		internal static void OpenDomain(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var inverseMatrix = GetShadingSpaceMatrix(shading, matrix);
			if (inverseMatrix == null)
				return;
			var domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;
			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			var point = new double[2];
			var rgb = new byte[4];
			// Slot 3 holds alpha, and the color conversion is given the array from offset 0.
			rgb[3] = (byte)alpha;
			var rows = surface.Bitmap;

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					var x = (double)column;
					var y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					if (x < xMin || x > xMax || y < yMin || y > yMax)
						continue;
					point[0] = x;
					point[1] = y;
					var color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
					// Copies the 4-byte group, R, G, B, A, straight into the row at byte offset
					// column * 4.
					Buffer.BlockCopy(rgb, 0, rows[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Fills a shading whose color varies along the segment from (x0,y0) to (x1,y1). Each pixel
		/// is projected onto that segment to get a parameter from 0 to 1, which is scaled into the
		/// color table. Extend decides whether pixels before the start or past the end are painted
		/// with the first or last entry, or left alone.
		/// </summary>
		internal static void ReduceIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			// Fewer than four coordinates cannot describe the segment, so nothing is drawn.
			var coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var x1 = coords.GetElementAsNumber(2);
			var y1 = coords.GetElementAsNumber(3);
			// The table's parameter range defaults to 0 to 1 and is replaced only when Domain has
			// at least two numbers.
			var t0 = 0.0;
			var t1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			var dx = x1 - x0;
			var dy = y1 - y0;
			// The projection below divides by the squared length of the segment.
			var lengthSquared = dx * dx + dy * dy;
			// This fill uses only the inverted device matrix; the shading's Matrix entry is not
			// applied here.
			var inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			var rows = surface.Bitmap;
			// The table holds bytes in B, G, R, A order. Copied into an int row on a little-endian
			// machine, they read as the same alpha-high packing that OpenDomain writes.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			
			var parameter = new double[1];
			// The table is filled once per call, so the shading function runs 256 times rather
			// than once per pixel.
			var colorTable = new byte[4 * firstTimer];
			var rgb = new byte[3];
			for (int index = 0; index < firstTimer; index++)
			{
				// Entry index maps to t0 + (t1 - t0) * index / 256. With the default 0 to 1, entry
				// 128 gets 0.5 and entry 255 gets about 0.996.
				parameter[0] = (t1 - t0) * index / firstTimer + t0;
				var color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
				
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					var x = (double)column;
					var y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					// The dot product of the pixel offset with the segment, divided by the squared
					// length, gives the projection parameter, which is scaled by 255. Example: a
					// segment from (0,0) to (100,0) and a pixel at (50,0) give 5000 / 10000 * 255
					// = 127.5, truncated to 127.
					int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
					if (colorIndex < 0)
					{
						// Before the start of the segment, the pixel is skipped unless Extend[0]
						// is set, in which case it takes the first table entry.
						if (!shading.Extend[0])
							continue;
						colorIndex = 0;
					}
					else if (colorIndex >= firstTimer)
					{
						// Past the end, Extend[1] decides between skipping the pixel and clamping
						// it to the last entry, 255.
						if (!shading.Extend[1])
							continue;
						colorIndex = 255;
					}
					// Buffer.BlockCopy counts offsets in bytes, so column * 4 lands exactly on the
					// int for this column.
					Buffer.BlockCopy(colorTable, colorIndex * 4, rows[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// The same segment fill for strip surfaces of byte rows. Only the table's byte order
		/// differs.
		/// </summary>
		internal static void ReduceIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var x1 = coords.GetElementAsNumber(2);
			var y1 = coords.GetElementAsNumber(3);
			var t0 = 0.0;
			var t1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			var dx = x1 - x0;
			var dy = y1 - y0;
			var lengthSquared = dx * dx + dy * dy;
			var inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			// Byte rows keep R, G, B, A order, so the table is laid out the same way.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			var rows = surface.Bitmap;
			
			var parameter = new double[1];
			var colorTable = new byte[4 * firstTimer];
			var rgb = new byte[3];
			for (int index = 0; index < firstTimer; index++)
			{
				parameter[0] = (t1 - t0) * index / firstTimer + t0;
				var color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
				
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					var x = (double)column;
					var y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;
						colorIndex = 0;
					}
					else if (colorIndex >= firstTimer)
					{
						if (!shading.Extend[1])
							continue;
						colorIndex = 255;
					}
					
					// Four table bytes go to the pixel's byte offset in its row.
					Buffer.BlockCopy(colorTable, colorIndex * 4, rows[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Fills a shading whose color varies between two circles, the start circle (x0,y0,r0) and
		/// the end circle (x1,y1,r1). For each pixel it solves a quadratic for the parameter t at
		/// which the interpolated circle passes through the pixel. It then picks a root according
		/// to Extend and containment, and looks the color up in the table.
		/// </summary>
		internal static void DisableMemory(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			// Six numbers are needed: the center and radius of each circle.
			if (coords == null || coords.Length < 6)
				return;
			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var r0 = coords.GetElementAsNumber(2);
			var x1 = coords.GetElementAsNumber(3);
			var y1 = coords.GetElementAsNumber(4);
			var r1 = coords.GetElementAsNumber(5);
			var t0 = 0.0;
			var t1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			// The leading coefficient of the quadratic: the squared distance between centers minus
			// the squared difference of radii. It does not depend on the pixel, so it is computed
			// once.
			var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			var inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool innerCircle = false;
			// Marks the case where the end circle lies wholly inside the start circle, that is,
			// the distance between centers is less than r0 - r1. In that case the smaller root is
			// preferred below.
			if (r0 > r1)
			{
				// The distance is truncated to an int before the comparison. For example, 2.9
				// counts as 2.
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
					innerCircle = true;
			}

			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			var rows = surface.Bitmap;
			
			var parameter = new double[1];
			var colorTable = new byte[4 * firstTimer];
			var rgb = new byte[3];
			for (int index = 0; index < firstTimer; index++)
			{
				parameter[0] = (t1 - t0) * index / firstTimer + t0;
				var color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
				
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					var x = (double)column;
					var y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					// The linear coefficient, built from the pixel's offset from the start center
					// and from how the center and radius change with t.
					var quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					// The constant term: the pixel's squared distance from the start center minus
					// r0 squared.
					var quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					// With a zero leading coefficient, the equation is linear and has the single
					// root -C/B.
					if (quadA == 0.0)
					{
						t = -quadC / quadB;
					}
					else
					{
						// A negative discriminant means no circle of the family passes through the
						// pixel, so the pixel is left unpainted.
						var discriminant = quadB * quadB - 4.0 * quadA * quadC;
						if (discriminant < 0.0)
							continue;
						double root = Math.Sqrt(discriminant);
						double smaller;
						double larger;
						// Dividing by 2A flips the order of the roots when A is negative. The two
						// branches keep `smaller` and `larger` named correctly. Example:
						// concentric circles at the origin with r0 = 0 and r1 = 10 give A = -100.
						// At pixel (5,0), B = 0 and C = 25, the root is 100, larger = 0.5 and
						// smaller = -0.5.
						if (quadA > 0.0)
						{
							smaller = (-quadB - root) / (2.0 * quadA);
							larger = (-quadB + root) / (2.0 * quadA);
						}
						else
						{
							larger = (-quadB - root) / (2.0 * quadA);
							smaller = (-quadB + root) / (2.0 * quadA);
						}
						if (innerCircle)
						{
							// When the end circle lies inside the start circle, the smaller root
							// wins. The larger root is used only when the smaller one falls before
							// 0 and Extend[0] is not set.
							t = ((smaller < 0.0 && !shading.Extend[0]) ? larger : smaller);
						}
						else
						{
							// Otherwise the larger root wins, since a later circle covers an
							// earlier one. The code falls back to the smaller root only when the
							// larger one lies past 1 and Extend[1] is not set.
							t = ((larger > 1.0 && !shading.Extend[1]) ? smaller : larger);
						} 
						// A root whose interpolated radius would be negative does not describe a
						// real circle, so the pixel is skipped. In the concentric example, t = 0.5
						// gives radius 5 and is kept.
						if (r0 + t * (r1 - r0) < 0.0)
							continue;
					}
					// t is scaled straight to a table index, so t = 0.5 picks entry 127.
					int colorIndex = (int)(t * 255.0);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;
						colorIndex = 0;
					}
					if (colorIndex >= firstTimer)
					{
						if (!shading.Extend[1])
							continue;
						colorIndex = 255;
					}
					
					// Copies the chosen entry into the int row. The byte offset column * 4
					// addresses int element `column`.
					Buffer.BlockCopy(colorTable, colorIndex * 4, rows[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// The same two-circle fill for strip surfaces of byte rows, with the table in R, G, B, A
		/// order.
		/// </summary>
		internal static void DisableMemory(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var r0 = coords.GetElementAsNumber(2);
			var x1 = coords.GetElementAsNumber(3);
			var y1 = coords.GetElementAsNumber(4);
			var r1 = coords.GetElementAsNumber(5);
			var t0 = 0.0;
			var t1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			var inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool innerCircle = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
					innerCircle = true;
			}

			// R, G, B, A order matches the byte layout of these rows.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			var rows = surface.Bitmap;
			
			var parameter = new double[1];
			var colorTable = new byte[4 * firstTimer];
			var rgb = new byte[3];
			for (int index = 0; index < firstTimer; index++)
			{
				parameter[0] = (t1 - t0) * index / firstTimer + t0;
				var color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
				
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					var x = (double)column;
					var y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					var quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					var quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					if (quadA == 0.0)
					{
						t = -quadC / quadB;
					}
					else
					{
						var discriminant = quadB * quadB - 4.0 * quadA * quadC;
						if (discriminant < 0.0)
							continue;
						double root = Math.Sqrt(discriminant);
						double smaller;
						double larger;
						if (quadA > 0.0)
						{
							smaller = (-quadB - root) / (2.0 * quadA);
							larger = (-quadB + root) / (2.0 * quadA);
						}
						else
						{
							larger = (-quadB - root) / (2.0 * quadA);
							smaller = (-quadB + root) / (2.0 * quadA);
						}
						if (innerCircle)
						{
							t = ((smaller < 0.0 && !shading.Extend[0]) ? larger : smaller);
						}
						else
						{
							t = ((larger > 1.0 && !shading.Extend[1]) ? smaller : larger);
						} 
						if (r0 + t * (r1 - r0) < 0.0)
							continue;
					}
					int colorIndex = (int)(t * 255.0);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;
						colorIndex = 0;
					}
					if (colorIndex >= firstTimer)
					{
						if (!shading.Extend[1])
							continue;
						colorIndex = 255;
					}
					
					// Writes the 4 table bytes at the pixel's byte offset in its row.
					Buffer.BlockCopy(colorTable, colorIndex * 4, rows[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a mesh made of separate triangles. Vertices are read one at a time through a
		/// ConnectionTree, and the flag returned with each vertex decides how the next triangle is
		/// formed. Each finished triangle goes to InsertActivator.
		/// </summary>
		internal static void DisconnectPage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var reader = new ConnectionTree();
			// If Delete returns false for this shading, nothing is read or drawn.
			if (!reader.Delete(shading))
				return;
			// Three placeholder vertices exist from the start, so that a leading flag of 1 or 2
			// still finds objects to shift.
			var triangle = new BookmarkSerializer[3]
			{
				new BookmarkSerializer(),
				new BookmarkSerializer(),
				new BookmarkSerializer()
			};
			// Reading continues until ResolveVector becomes true.
			while (!reader.ResolveVector)
			{
				var vertex = new BookmarkSerializer();
				// FormatActivity fills the new vertex through its matrix and colorMode arguments
				// and returns its flag.
				int edgeFlag = reader.FormatActivity(vertex, matrix, colorMode);
				// Flag 0 starts a fresh triangle: this vertex plus two more read straight after
				// it.
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (var index = 1; index < 3; index++)
					{
						// The next two vertices are read into the objects already in slots 1 and
						// 2; the flags they return are not used.
						reader.FormatActivity(triangle[index], matrix, colorMode);
					}
				}
				else
				{
					// Flag 1 keeps the previous triangle's last two vertices and adds the new one.
					// Flag 2 keeps the first and last vertices instead. Either way the new vertex
					// ends up in slot 2.
					if (edgeFlag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				// Each vertex read yields one triangle, so a strip of n vertices after the first
				// three draws n more triangles.
				InsertActivator(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// The same triangle-mesh reader, drawing into strip surfaces of byte rows.
		/// </summary>
		internal static void DisconnectPage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var reader = new ConnectionTree();
			if (!reader.Delete(shading))
				return;
			var triangle = new BookmarkSerializer[3]
			{
				new BookmarkSerializer(),
				new BookmarkSerializer(),
				new BookmarkSerializer()
			};
			while (!reader.ResolveVector)
			{
				var vertex = new BookmarkSerializer();
				int edgeFlag = reader.FormatActivity(vertex, matrix, colorMode);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (var index = 1; index < 3; index++)
					{
						reader.FormatActivity(triangle[index], matrix, colorMode);
					}
				}
				else
				{
					if (edgeFlag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				InsertActivator(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Draws a mesh laid out as a lattice of rows, each VerticesPerRow vertices long. Two row
		/// buffers alternate: one holds the previous row and the other receives the next. Each cell
		/// between the two rows is split into two triangles.
		/// </summary>
		internal static void DisconnectView(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			// A missing VerticesPerRow reads as 0 and stops the method here. The upper bound keeps
			// verticesPerRow * 2 from overflowing int.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			var reader = new ConnectionTree();
			if (!reader.Delete(shading))
				return;
			// Room for exactly two rows. The halves at offset 0 and at offset verticesPerRow swap
			// roles after every row.
			var vertices = new BookmarkSerializer[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
                vertices[index] = new BookmarkSerializer();

			// The first row is read into the lower half; if SplitDialog returns false, nothing is
			// drawn.
			if (!reader.SplitDialog(vertices, 0, verticesPerRow, matrix, colorMode))
				return;
			int currentRow = 0;
			while (true)
			{
				// currentRow alternates between 0 and 1, so previousStart and nextStart take the
				// values 0 and verticesPerRow in turn.
				int previousStart = currentRow * verticesPerRow;
				int nextStart = (1 - currentRow) * verticesPerRow;
				// The loop ends when SplitDialog cannot supply another full row.
				if (!reader.SplitDialog(vertices, nextStart, verticesPerRow, matrix, colorMode))
					break;
				var triangle = new BookmarkSerializer[3];
				for (int index = 1; index < verticesPerRow; index++)
				{
					// Cell index covers columns index - 1 and index of both rows. Example: with 3
					// vertices per row and the halves at 0 and 3, the first cell draws (v1, v3,
					// v0) and then (v1, v3, v4).
					triangle[0] = vertices[previousStart + index];
					triangle[1] = vertices[nextStart + index - 1];
					triangle[2] = vertices[previousStart + index - 1];
					InsertActivator(surface, alpha, triangle);
					// Only slot 2 changes for the second triangle; the shared diagonal from slot 0
					// to slot 1 stays. InsertActivator reads the array and does not keep it, so
					// reusing it is fine.
					triangle[2] = vertices[nextStart + index];
					InsertActivator(surface, alpha, triangle);
				}
				// The row just read becomes the previous row, and its buffer is left intact for
				// the next pair.
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// The same lattice reader, drawing into strip surfaces of byte rows.
		/// </summary>
		internal static void DisconnectView(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			var reader = new ConnectionTree();
			if (!reader.Delete(shading))
				return;
			var vertices = new BookmarkSerializer[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
                vertices[index] = new BookmarkSerializer();

			if (!reader.SplitDialog(vertices, 0, verticesPerRow, matrix, colorMode))
				return;
			int currentRow = 0;
			while (true)
			{
				int previousStart = currentRow * verticesPerRow;
				int nextStart = (1 - currentRow) * verticesPerRow;
				if (!reader.SplitDialog(vertices, nextStart, verticesPerRow, matrix, colorMode))
					break;
				var triangle = new BookmarkSerializer[3];
				for (int index = 1; index < verticesPerRow; index++)
				{
					triangle[0] = vertices[previousStart + index];
					triangle[1] = vertices[nextStart + index - 1];
					triangle[2] = vertices[previousStart + index - 1];
					InsertActivator(surface, alpha, triangle);
					triangle[2] = vertices[nextStart + index];
					InsertActivator(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scan-converts one triangle into a strip surface of int rows. Here versionMap is the
		/// vertex's y and firstTimer its x. outputToken, windowHeader and colorEnabled are color
		/// components expected in the range 0 to 1, which are interpolated first along the edges
		/// and then across each span.
		/// </summary>
		private static void InsertActivator(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha, BookmarkSerializer[] triangle)
		{
			var minY = triangle[0].versionMap;
			var maxY = triangle[0].versionMap;
			for (var index = 1; index < 3; index++)
			{
				if (minY > triangle[index].versionMap)
					minY = triangle[index].versionMap;
				if (maxY < triangle[index].versionMap)
					maxY = triangle[index].versionMap;
			}
			// A triangle with all three vertices on one row covers no rows and is skipped.
			if (minY == maxY)
				return;
			// The row range is widened outward to whole rows and clipped to the surface on both
			// ends.
			int firstRow = (int)Math.Floor(minY);
			int lastRow = (int)Math.Ceiling(maxY);
			if (firstRow < 0)
				firstRow = 0;
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			var pixel = new byte[4];
			var edgeRed = new double[3];
			var edgeGreen = new double[3];
			var edgeBlue = new double[3];
			var edgeX = new double[3];
			
			var alphaIndex = 3;
			var redIndex = 2;
			var greenIndex = 1;
			var blueIndex = 0;
			var rows = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			// Clamps to the last row so rows[row] stays in bounds.
			if (lastRow >= height)
				lastRow = height - 1;
			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossings = 0;
				// Each of the three edges, with vertex order wrapping from 2 back to 0, is tested
				// against the row. IntersectRow fills edgeX for the crossings it finds.
				for (int edge = 0; edge < 3; edge++)
				{
					var start = triangle[edge];
					var end = triangle[(edge + 1) % 3];
					if (IntersectRow(row, start.firstTimer, start.versionMap, end.firstTimer, end.versionMap, ref edgeX[crossings]))
					{
						// Color at the crossing, interpolated by the row's position along the
						// edge. Example: an edge from y = 0 with red 0 to y = 10 with red 1 gives
						// red 0.4 at row 4.
						edgeRed[crossings] = start.outputToken + (end.outputToken - start.outputToken) * (row - start.versionMap) / (end.versionMap - start.versionMap);
						edgeGreen[crossings] = start.windowHeader + (end.windowHeader - start.windowHeader) * (row - start.versionMap) / (end.versionMap - start.versionMap);
						edgeBlue[crossings] = start.colorEnabled + (end.colorEnabled - start.colorEnabled) * (row - start.versionMap) / (end.versionMap - start.versionMap);
						crossings++;
					}
				}
				// Only rows crossed by exactly two edges have a span to fill.
				if (crossings != 2)
					continue;
				int leftIndex;
				int rightIndex;
				int left;
				int right;
				// The crossings can come from the edges in either order, so the leftmost is found
				// and its color is kept with it.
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
				// The span is clipped to the surface width, and the starting color is advanced by
				// the number of columns cut off on the left.
				if (startColumn < 0)
					startColumn = 0;
				if (endColumn > width)
					endColumn = width;
				// Per-column color step across the unclipped span. Example: red 0 at left = 0 and
				// red 1 at right = 4 give a step of 0.25.
				double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
				double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
				double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
				double red = edgeRed[leftIndex] + (startColumn - left) * redStep;
				double green = edgeGreen[leftIndex] + (startColumn - left) * greenStep;
				double blue = edgeBlue[leftIndex] + (startColumn - left) * blueStep;
				for (int column = startColumn; column < endColumn; column++)
				{
					// The color is advanced before it is written, so the first column takes the
					// value one step in from the left edge.
					red += redStep;
					green += greenStep;
					blue += blueStep;
					// Components in 0 to 1 are scaled to bytes, with 0.5 added so the truncation
					// rounds. For example, 0.5 gives 128.
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					// Four bytes in B, G, R, A order are written at byte offset column * 4, which
					// is int element `column` of the row.
					Buffer.BlockCopy(pixel, 0, rows[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// The same triangle scan conversion for strip surfaces of byte rows, writing each pixel in
		/// R, G, B, A order.
		/// </summary>
		private static void InsertActivator(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha, BookmarkSerializer[] triangle)
		{
			var minY = triangle[0].versionMap;
			var maxY = triangle[0].versionMap;
			for (var index = 1; index < 3; index++)
			{
				if (minY > triangle[index].versionMap)
					minY = triangle[index].versionMap;
				if (maxY < triangle[index].versionMap)
					maxY = triangle[index].versionMap;
			}
			if (minY == maxY)
				return;
			int firstRow = (int)Math.Floor(minY);
			int lastRow = (int)Math.Ceiling(maxY);
			if (firstRow < 0)
				firstRow = 0;
			int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Width;
			int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)surface).Height;
			var pixel = new byte[4];
			var edgeRed = new double[3];
			var edgeGreen = new double[3];
			var edgeBlue = new double[3];
			var edgeX = new double[3];
			
			var alphaIndex = 3;
			// Byte rows keep red first, unlike the B, G, R, A order used for int rows.
			var redIndex = 0;
			var greenIndex = 1;
			var blueIndex = 2;
			var rows = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
				lastRow = height - 1;
			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossings = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					var start = triangle[edge];
					var end = triangle[(edge + 1) % 3];
					if (IntersectRow(row, start.firstTimer, start.versionMap, end.firstTimer, end.versionMap, ref edgeX[crossings]))
					{
						edgeRed[crossings] = start.outputToken + (end.outputToken - start.outputToken) * (row - start.versionMap) / (end.versionMap - start.versionMap);
						edgeGreen[crossings] = start.windowHeader + (end.windowHeader - start.windowHeader) * (row - start.versionMap) / (end.versionMap - start.versionMap);
						edgeBlue[crossings] = start.colorEnabled + (end.colorEnabled - start.colorEnabled) * (row - start.versionMap) / (end.versionMap - start.versionMap);
						crossings++;
					}
				}
				if (crossings != 2)
					continue;
				int leftIndex;
				int rightIndex;
				int left;
				int right;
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
					startColumn = 0;
				if (endColumn > width)
					endColumn = width;
				double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
				double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
				double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
				double red = edgeRed[leftIndex] + (startColumn - left) * redStep;
				double green = edgeGreen[leftIndex] + (startColumn - left) * greenStep;
				double blue = edgeBlue[leftIndex] + (startColumn - left) * blueStep;
				for (int column = startColumn; column < endColumn; column++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					
					// Writes the pixel's 4 bytes at its byte offset within the row.
					Buffer.BlockCopy(pixel, 0, rows[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// The function-based fill for a surface stored as one flat array, indexed by row * width +
		/// column. Only int-backed and byte-backed surfaces are painted; any other surface type is
		/// left untouched.
		/// </summary>
		internal static void OpenDomain(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var inverseMatrix = GetShadingSpaceMatrix(shading, matrix);
			if (inverseMatrix == null)
				return;
			var domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;
			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			var point = new double[2];
			var rgb = new byte[4];
			rgb[3] = (byte)alpha;
			// The pattern match picks the pixel layout from the surface's concrete type.
			if (surface is MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface pdfIntRenderingSurface)
			{
				var pixels = pdfIntRenderingSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						var x = (double)column;
						var y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (x < xMin || x > xMax || y < yMin || y > yMax)
							continue;
						point[0] = x;
						point[1] = y;
						var color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
						// Same alpha-high packing as the strip overload, with the row flattened
						// into a single index.
						pixels[row * width + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
			}
			else if (surface is MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface pdfByteRenderingSurface)
			{
				var pixels = pdfByteRenderingSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						var x = (double)column;
						var y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (x < xMin || x > xMax || y < yMin || y > yMax)
							continue;
						point[0] = x;
						point[1] = y;
						var color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
						// In the byte array, a pixel's 4 bytes start at (row * width + column) *
						// 4. For width 100, pixel (2,3) starts at byte 1208.
						Buffer.BlockCopy(rgb, 0, pixels, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// The segment fill for flat-array surfaces. The byte order of the color table is chosen
		/// from the surface type before the table is built, so a single copy loop serves both
		/// layouts.
		/// </summary>
		internal static void ReduceIcon(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var x1 = coords.GetElementAsNumber(2);
			var y1 = coords.GetElementAsNumber(3);
			var t0 = 0.0;
			var t1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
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
			var dx = x1 - x0;
			var dy = y1 - y0;
			var lengthSquared = dx * dx + dy * dy;
			var inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			// System.Array lets the same Buffer.BlockCopy call target either an int[] or a byte[]
			// bitmap.
			System.Array array = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			// Int-backed bitmaps get B, G, R, A, and byte-backed ones get R, G, B, A.
			if (surface is MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface pdfIntRenderingSurface)
			{
				array = pdfIntRenderingSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface pdfByteRenderingSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				array = pdfByteRenderingSurface.Bitmap;
			}
			// Any other surface type has no bitmap to fill, so nothing is drawn.
			if (array == null)
				return;
			var parameter = new double[1];
			var colorTable = new byte[4 * firstTimer];
			var rgb = new byte[3];
			for (int index = 0; index < firstTimer; index++)
			{
				parameter[0] = (t1 - t0) * index / firstTimer + t0;
				var color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					var x = (double)column;
					var y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;
						colorIndex = 0;
					}
					else if (colorIndex >= firstTimer)
					{
						if (!shading.Extend[1])
							continue;
						colorIndex = 255;
					}
					// The byte offset (row * width + column) * 4 is the same for both array types,
					// because an int pixel is also 4 bytes.
					Buffer.BlockCopy(colorTable, colorIndex * 4, array, (row * width + column) * 4, 4);
				}
			}
		}

		/// <summary>
		/// The two-circle fill for flat-array surfaces. The root selection matches the strip
		/// overloads, and the table layout follows the surface type.
		/// </summary>
		internal static void DisableMemory(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var coords = shading.CosShading[PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			var x0 = coords.GetElementAsNumber(0);
			var y0 = coords.GetElementAsNumber(1);
			var r0 = coords.GetElementAsNumber(2);
			var x1 = coords.GetElementAsNumber(3);
			var y1 = coords.GetElementAsNumber(4);
			var r1 = coords.GetElementAsNumber(5);
			var t0 = 0.0;
			var t1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			var quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			var inverseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool innerCircle = false;
			// Same containment test as the strip overloads, written as a single condition.
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
					innerCircle = true;

			// The bitmap and channel order are resolved here. An unsupported surface type leaves
			// array null and returns before the table is built.
			System.Array array = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			if (surface is MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface pdfIntRenderingSurface)
			{
				array = pdfIntRenderingSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface pdfByteRenderingSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				array = pdfByteRenderingSurface.Bitmap;
			}
			if (array == null)
				return;
			var parameter = new double[1];
			var colorTable = new byte[4 * firstTimer];
			var rgb = new byte[3];
			for (int index = 0; index < firstTimer; index++)
			{
				parameter[0] = (t1 - t0) * index / firstTimer + t0;
				var color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorMode);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					var x = (double)column;
					var y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					var quadB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					var quadC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					if (quadA == 0.0)
					{
						t = -quadC / quadB;
					}
					else
					{
						var discriminant = quadB * quadB - 4.0 * quadA * quadC;
						if (discriminant < 0.0)
							continue;
						double root = Math.Sqrt(discriminant);
						double smaller;
						double larger;
						if (quadA > 0.0)
						{
							smaller = (-quadB - root) / (2.0 * quadA);
							larger = (-quadB + root) / (2.0 * quadA);
						}
						else
						{
							larger = (-quadB - root) / (2.0 * quadA);
							smaller = (-quadB + root) / (2.0 * quadA);
						}
						if (innerCircle)
						{
							t = ((smaller < 0.0 && !shading.Extend[0]) ? larger : smaller);
						}
						else
						{
							t = ((larger > 1.0 && !shading.Extend[1]) ? smaller : larger);
						} 
						if (r0 + t * (r1 - r0) < 0.0)
							continue;
					}
					int colorIndex = (int)(t * 255.0);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;
						colorIndex = 0;
					}
					if (colorIndex >= firstTimer)
					{
						if (!shading.Extend[1])
							continue;
						colorIndex = 255;
					}
					// Copies the chosen entry to the pixel's byte offset in the flat bitmap.
					Buffer.BlockCopy(colorTable, colorIndex * 4, array, (row * width + column) * 4, 4);
				}
			}
		}

		/// <summary>
		/// The triangle-mesh reader for flat-array surfaces. It reads and forms triangles exactly
		/// as the strip overloads do.
		/// </summary>
		internal static void DisconnectPage(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var reader = new ConnectionTree();
			if (!reader.Delete(shading))
				return;
			var triangle = new BookmarkSerializer[3]
			{
				new BookmarkSerializer(),
				new BookmarkSerializer(),
				new BookmarkSerializer()
			};
			while (!reader.ResolveVector)
			{
				var vertex = new BookmarkSerializer();
				int edgeFlag = reader.FormatActivity(vertex, matrix, colorMode);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (var index = 1; index < 3; index++)
					{
						reader.FormatActivity(triangle[index], matrix, colorMode);
					}
				}
				else
				{
					if (edgeFlag == 1)
						triangle[0] = triangle[1];
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				InsertActivator(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// The lattice-mesh reader for flat-array surfaces, with the same two alternating row
		/// buffers.
		/// </summary>
		internal static void DisconnectView(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;
			var reader = new ConnectionTree();
			if (!reader.Delete(shading))
				return;
			// Two rows of vertices; the bound check above keeps this size from overflowing.
			var vertices = new BookmarkSerializer[verticesPerRow * 2];
            for (int index = 0; index < vertices.Length; index++)
                vertices[index] = new BookmarkSerializer();

			if (!reader.SplitDialog(vertices, 0, verticesPerRow, matrix, colorMode))
				return;
			int currentRow = 0;
			while (true)
			{
				int previousStart = currentRow * verticesPerRow;
				int nextStart = (1 - currentRow) * verticesPerRow;
				if (!reader.SplitDialog(vertices, nextStart, verticesPerRow, matrix, colorMode))
					break;
				var triangle = new BookmarkSerializer[3];
				for (int index = 1; index < verticesPerRow; index++)
				{
					triangle[0] = vertices[previousStart + index];
					triangle[1] = vertices[nextStart + index - 1];
					triangle[2] = vertices[previousStart + index - 1];
					InsertActivator(surface, alpha, triangle);
					triangle[2] = vertices[nextStart + index];
					InsertActivator(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scan-converts one triangle into a flat-array surface. The pixel layout is chosen from
		/// the surface type, and each pixel goes to index row * width + column.
		/// </summary>
		private static void InsertActivator(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha, BookmarkSerializer[] triangle)
		{
			var minY = triangle[0].versionMap;
			var maxY = triangle[0].versionMap;
			for (var index = 1; index < 3; index++)
			{
				if (minY > triangle[index].versionMap)
					minY = triangle[index].versionMap;
				if (maxY < triangle[index].versionMap)
					maxY = triangle[index].versionMap;
			}
			if (minY == maxY)
				return;
			int firstRow = (int)Math.Floor(minY);
			int lastRow = (int)Math.Ceiling(maxY);
			if (firstRow < 0)
				firstRow = 0;
			int width = surface.Width;
			int height = surface.Height;
			var pixel = new byte[4];
			var edgeRed = new double[3];
			var edgeGreen = new double[3];
			var edgeBlue = new double[3];
			var edgeX = new double[3];
			
			// The channel order depends on whether the bitmap is an int[] or a byte[].
			System.Array array = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			if (surface is MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface pdfIntRenderingSurface)
			{
				array = pdfIntRenderingSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface pdfByteRenderingSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				array = pdfByteRenderingSurface.Bitmap;
			}
			// Alpha goes into the slot the surface type selected and stays the same for every
			// pixel of the triangle.
			pixel[alphaIndex] = (byte)alpha;
			if (lastRow >= height)
				lastRow = height - 1;
			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossings = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					var start = triangle[edge];
					var end = triangle[(edge + 1) % 3];
					if (IntersectRow(row, start.firstTimer, start.versionMap, end.firstTimer, end.versionMap, ref edgeX[crossings]))
					{
						edgeRed[crossings] = start.outputToken + (end.outputToken - start.outputToken) * (row - start.versionMap) / (end.versionMap - start.versionMap);
						edgeGreen[crossings] = start.windowHeader + (end.windowHeader - start.windowHeader) * (row - start.versionMap) / (end.versionMap - start.versionMap);
						edgeBlue[crossings] = start.colorEnabled + (end.colorEnabled - start.colorEnabled) * (row - start.versionMap) / (end.versionMap - start.versionMap);
						crossings++;
					}
				}
				if (crossings != 2)
					continue;
				int leftIndex;
				int rightIndex;
				int left;
				int right;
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
					startColumn = 0;
				if (endColumn > width)
					endColumn = width;
				double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
				double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
				double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);
				double red = edgeRed[leftIndex] + (startColumn - left) * redStep;
				double green = edgeGreen[leftIndex] + (startColumn - left) * greenStep;
				double blue = edgeBlue[leftIndex] + (startColumn - left) * blueStep;
				for (int column = startColumn; column < endColumn; column++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					// The flat offset (row * width + column) * 4 addresses the same pixel whether
					// the bitmap is int[] or byte[].
					Buffer.BlockCopy(pixel, 0, array, (row * width + column) * 4, 4);
				}
			}
		}
	}
}
