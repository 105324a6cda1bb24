/*
 * Rasterizes PDF shading dictionaries into pixel buffers. There is one routine per shading kind,
 * each with three overloads: an int-row strip surface, a byte-row strip surface, and a flat
 * surface backed by either ints or bytes. The gradient routines visit every device pixel, map it
 * back through the inverted matrix into shading space, and evaluate or look up a color; the axial
 * and radial ones first build a 256-entry color table so the shading function runs only 256 times.
 * The mesh routines read vertices through a CommandManager, group them into triangles, and pass
 * each triangle to FillTriangle, which scanline-fills it with linearly interpolated color using
 * IntersectEdge. Int buffers receive bytes in B, G, R, A order, so each pixel reads as an ARGB int
 * on a little-endian machine; byte buffers receive R, G, B, A.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Holds only static members and one constant; every method takes the shading, surface, matrix,
	/// alpha and color options it needs as arguments and keeps no state between calls.
	/// </summary>
	internal class LineSerializer
	{
		/// <summary>
		/// Entry count of every gradient color table; valid indices run 0 to 255, and a computed
		/// index at or above this value counts as past the end of the gradient.
		/// </summary>
		internal const int nodeDisposed = 256;

		#region Helpers

		/// <summary>
		/// Builds the transform that takes a device pixel back into the shading's own space by
		/// inverting both the caller's matrix and the shading's optional Matrix entry, then
		/// multiplying the two inverses. BuildProcess applies the result to every pixel before
		/// testing it against Domain, so both inversions happen once, before any pixel is visited.
		/// </summary>
		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();

			// A Matrix entry that is missing or not an array leaves shadingMatrix at its
			// default-constructed value.
			var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				
				shadingMatrix = new PdfMatrix(

					matrixArray.GetElementAsNumber(0),
					matrixArray.GetElementAsNumber(1),
					matrixArray.GetElementAsNumber(2),
					matrixArray.GetElementAsNumber(3),
					matrixArray.GetElementAsNumber(4),
					matrixArray.GetElementAsNumber(5)
				);
			}

			PdfMatrix inverse = new PdfMatrix(matrix);

			inverse.Invert();

			var shadingInverse = new PdfMatrix(shadingMatrix);
			shadingInverse.Invert();

			// Folds the shading inverse into the device inverse, giving the single transform used
			// for every pixel in BuildProcess.
			inverse.Multiply(shadingInverse, true);

			return inverse;
		}

		/// <summary>
		/// Finds where scanline y crosses the edge from (x0,y0) to (x1,y1), writes that x through
		/// the ref parameter, and returns false when the edge does not span y. The span is
		/// half-open (lower y included, upper y excluded), so a vertex where one edge ends and the
		/// next begins is counted by only one of them. Example: edge (2,1)-(6,5) at y = 3 gives x =
		/// 2 + 4*2/4 = 4, while y = 5 returns false.
		/// </summary>
		private static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			// A horizontal edge never crosses a scanline, and returning here also keeps the
			// division by y1 - y0 below from running.
			if (y0 == y1)
			{
				return false;
			}

			// Orders the endpoints by y so the range test works for edges stored in either
			// direction.
			if (y0 < y1)
			{
				if (y < y0 || y >= y1)
				{
					return false;
				}
			}
			else
			{
				if (y < y1 || y >= y0)
				{
					return false;
				}
			}

			// Linear interpolation of x by the fraction of the edge's height that y has covered.
			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Reads VerticesPerRow and returns 0 for anything unusable: missing (default 0.0), NaN,
		/// below 2, or above int.MaxValue / 2. The upper bound keeps verticesPerRow * 2, the
		/// lattice buffer length in DisconnectSolution, from overflowing. A value such as 4.7 is
		/// truncated to 4 by the cast.
		/// </summary>
		private static int GetVerticesPerRow(GraphicShading shading)
		{
			var value = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (double.IsNaN(value) || value < 2 || value > int.MaxValue / 2)
			{
				return 0;
			}

			return (int)value;
		}

		#endregion Helpers

		/// <summary>
		/// Fills an int-row strip surface from a shading whose color is a function of a 2D point.
		/// Each pixel's integer coordinates are mapped through the combined inverse into shading
		/// space. Points outside the Domain rectangle are left untouched; the rest get the shading
		/// function's color, converted to RGB and stored as one packed int.
		/// </summary>
		internal static void BuildProcess(GraphicShading shading, PdfStripRenderingSurface<System.Int32> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
			{
				return;
			}

			// Without a Domain array the unit square 0..1 by 0..1 is used; an array with fewer
			// than four numbers aborts the whole fill. Elements are read as xmin, xmax, ymin,
			// ymax.
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}

			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);

			var width = surface.Width;
			var height = surface.Height;

			// point and rgba are allocated once and overwritten for every pixel.
			double[] point = new double[2];

			double[] color;

			byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };

			var bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;

					// Maps the device pixel into shading space; the Domain test below works in
					// that space.
					inverse.TransformPoint(ref px, ref py);

					// Pixels that map outside Domain keep whatever the surface already held.
					if (px < xMin || px > xMax || py < yMin || py > yMax)
					{
						continue;
					}

					point[0] = px;
					point[1] = py;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

					// Packs alpha, red, green, blue from the high byte down; for alpha 255 and RGB
					// (10, 20, 30) the int is 0xFF0A141E, which is negative as a signed int.
					bitmap[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
				}
			}
		}

		/// <summary>
		/// Same walk and Domain test as the int-row overload, but each pixel goes into a byte row
		/// as four bytes.
		/// </summary>
		internal static void BuildProcess(GraphicShading shading, PdfStripRenderingSurface<System.Byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}

			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);

			var width = surface.Width;
			var height = surface.Height;

			double[] point = new double[2];

			double[] color;

			byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };

			var bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;

					inverse.TransformPoint(ref px, ref py);

					if (px < xMin || px > xMax || py < yMin || py > yMax)
					{
						continue;
					}

					point[0] = px;
					point[1] = py;
					color = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

					// Copies all four bytes of rgba to byte offset x * 4 of row y, so each pixel
					// occupies four consecutive bytes.
					Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws an axial gradient along the segment from (x0,y0) to (x1,y1) taken from Coords.
		/// Each pixel is projected onto that segment, the projection fraction is scaled to a color
		/// table index, and that table entry is copied in. Extend decides whether pixels before the
		/// start or past the end are painted with the end colors or skipped. Coords with fewer than
		/// four numbers draws nothing.
		/// </summary>
		internal static void ExitGroup(GraphicShading shading, PdfStripRenderingSurface<System.Int32> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);	// x0
			var y0 = coords.GetElementAsNumber(1);    // y0
			var x1 = coords.GetElementAsNumber(2);  // x1
			var y1 = coords.GetElementAsNumber(3);   // y1

			var t0 = 0.0; // t0
			var t1 = 1.0;  // t1

			// When Domain has at least two numbers it gives the parameter range t0..t1 that the
			// table spans; otherwise the range is 0..1.
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			var width = surface.Width;
			var height = surface.Height;

			var dx = x1 - x0;
			var dy = y1 - y0;

			// Squared axis length; the projection below divides by it so the fraction is 0 at the
			// start point and 1 at the end point.
			var lengthSquared = dx * dx + dy * dy;

			var inverse = new PdfMatrix(matrix);
			inverse.Invert();

			var bitmap = surface.Bitmap;

			// B, G, R, A order, so four table bytes copied into an int row read as 0xAARRGGBB on a
			// little-endian machine, matching the packed ints BuildProcess writes.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;

			double[] input = new double[1];

			double[] color;

			// Precomputed colors: entry i holds the color for parameter t0 + (t1 - t0) * i / 256,
			// so the shading function runs 256 times instead of once per pixel.
			byte[] colorTable = new byte[LineSerializer.nodeDisposed * 4];

			byte[] rgb = new byte[3];

			for (int i = 0; i < LineSerializer.nodeDisposed; i++)
			{
				// With Domain 0..1, i = 128 gives 0.5 and i = 255 gives about 0.996.
				input[0] = ((t1 - t0) * i) / 256 + t0;
				color = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;

					inverse.TransformPoint(ref px, ref py);

					// Projection of the pixel onto the axis as a fraction of its length, times 255
					// and truncated. With Coords (0,0)-(100,0), a pixel mapping to px = 50 gives
					// 50*100/10000*255 = 127.5, so index 127.
					int index = (int)((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared * 255);
					// Before the start point: painted with the first table color only when
					// Extend[0] is set.
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					else if (index >= LineSerializer.nodeDisposed)
					{
						// Past the end point: clamped to the last entry only when Extend[1] is
						// set; otherwise the pixel is left as it was.
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					// Buffer.BlockCopy counts in bytes, so the int pixel at x starts at byte x * 4
					// of the row.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial gradient for byte rows; it matches the int-row overload except that table entries
		/// are laid out R, G, B, A to suit the byte surface.
		/// </summary>
		internal static void ExitGroup(GraphicShading shading, PdfStripRenderingSurface<System.Byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);	// x0
			var y0 = coords.GetElementAsNumber(1);    // y0
			var x1 = coords.GetElementAsNumber(2);  // x1
			var y1 = coords.GetElementAsNumber(3);   // y1

			var t0 = 0.0; // t0
			var t1 = 1.0;  // t1

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			var width = surface.Width;
			var height = surface.Height;

			var dx = x1 - x0;
			var dy = y1 - y0;

			var lengthSquared = dx * dx + dy * dy;

			var inverse = new PdfMatrix(matrix);
			inverse.Invert();

			// R, G, B, A order, the same layout BuildProcess copies from rgba into byte rows.
			var redIndex = 0;
			var greenIndex = 1;
			var blueIndex = 2;
			var alphaIndex = 3;

			var bitmap = surface.Bitmap;

			double[] input = new double[1];

			double[] color;

			byte[] colorTable = new byte[LineSerializer.nodeDisposed * 4];

			byte[] rgb = new byte[3];

			for (int i = 0; i < LineSerializer.nodeDisposed; i++)
			{
				input[0] = ((t1 - t0) * i) / 256 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;

					inverse.TransformPoint(ref px, ref py);

					// Same projection as the int-row overload; valid results fall in the 0..255
					// range of the 256-entry table.
					int index = (int)((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					else if (index >= LineSerializer.nodeDisposed)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					// Writes the selected entry's four bytes at offset x * 4 of the byte row for
					// y.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a radial gradient between the circle (x0,y0,r0) and the circle (x1,y1,r1) given by
		/// Coords. For each pixel it solves for the parameter t of the interpolated circle whose
		/// edge passes through the pixel. It prefers the larger t unless Extend or the circle
		/// layout says otherwise, and uses t * 255 as the index into a 256-entry color table.
		/// Coords with fewer than six numbers draws nothing.
		/// </summary>
		internal static void SaveNetwork(GraphicShading shading, PdfStripRenderingSurface<System.Int32> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);	// x0
			var y0 = coords.GetElementAsNumber(1);    // y0
			var r0 = coords.GetElementAsNumber(2); // r0
			var x1 = coords.GetElementAsNumber(3);  // x1
			var y1 = coords.GetElementAsNumber(4);   // y1
			var r1 = coords.GetElementAsNumber(5);  // r1

			var t0 = 0.0; // t0
			var t1 = 1.0;  // t1

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			// Quadratic coefficient of a*t^2 + b*t + c = 0. It comes from requiring the pixel to
			// lie on the circle with centre (x0,y0) + t*(x1-x0, y1-y0) and radius r0 + t*(r1-r0),
			// and it does not depend on the pixel, so it is computed once.
			var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			var width = surface.Width;
			var height = surface.Height;

			var inverse = new PdfMatrix(matrix);
			inverse.Invert();

			// True when r0 > r1 and the centre distance, truncated to an int, is less than r0 -
			// r1, meaning the end circle sits inside the start circle; the root choice below then
			// favours the smaller root.
			var endInsideStart = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endInsideStart = true;
				}
			}

			// B, G, R, A so that a table entry copied into an int row reads as an ARGB int on a
			// little-endian machine.
			var redIndex = 2;
			var greenIndex = 1;
			var blueIndex = 0;
			var alphaIndex = 3;


			var bitmap = surface.Bitmap;

			double[] input = new double[1];

			double[] color;

			byte[] colorTable = new byte[LineSerializer.nodeDisposed * 4];

			byte[] rgb = new byte[3];

			// Built the same way as the axial table: entry i is the color at t0 + (t1 - t0) * i /
			// 256.
			for (int i = 0; i < LineSerializer.nodeDisposed; i++)
			{
				input[0] = ((t1 - t0) * i) / 256 + t0;
				color = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;

					inverse.TransformPoint(ref px, ref py);

					// b and c depend on where the pixel lies relative to the start circle; c is
					// negative when the pixel is inside it.
					double b = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

					double t;
					// When a is 0 the equation is linear and its single root is -c / b.
					if (a == 0)
					{
						t = -c / b;
					}
					else
					{
						double discriminant = b * b - 4.0 * a * c;
						// No real root means no circle of the family passes through this pixel, so
						// it is left untouched.
						if (discriminant < 0)
						{
							continue;
						}

						// Example with both centres at the origin, r0 = 0, r1 = 100 and a pixel at
						// (50, 0): a = -10000, b = 0, c = 2500, the discriminant is 1e8, the roots
						// are -0.5 and 0.5, and t = 0.5 gives index 127.
						double root = Math.Sqrt(discriminant);

						double second;
						double first;
						// first always ends up the smaller root and second the larger, whatever
						// the sign of a, because dividing by a negative 2a swaps their order.
						if (a > 0.0)
						{
							first = (-b - root) / (2.0 * a);
							second = (-b + root) / (2.0 * a);
						}
						else
						{
							second = (-b - root) / (2.0 * a);
							first = (-b + root) / (2.0 * a);
						}

						// With the end circle inside the start circle, the smaller root is taken
						// when it is not negative or Extend[0] is on. Otherwise the larger root is
						// taken unless it lies beyond 1 with Extend[1] off, in which case the
						// smaller one is used.
						if (endInsideStart)
						{
							if (first >= 0 || shading.Extend[0])
							{
								t = first;
							}
							else
							{
								t = second;
							}
						}
						else
						{
							if (second <= 1 || shading.Extend[1])
							{
								t = second;
							}
							else
							{
								t = first;
							}
						}

						// A root whose interpolated radius r0 + t*(r1 - r0) is negative matches no
						// real circle, so the pixel is skipped.
						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}

					// t outside 0..1 yields an index outside the table, which the Extend checks
					// below handle.
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}

					// An index of 256 or more, that is t of about 1.004 or more, maps to the last
					// entry only when Extend[1] is set.
					if (index >= LineSerializer.nodeDisposed)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					// Copies the selected four table bytes to byte offset x * 4 within the int row
					// for y.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial gradient for byte rows; the root solving and Extend handling match the int-row
		/// overload, and only the table layout changes to R, G, B, A.
		/// </summary>
		internal static void SaveNetwork(GraphicShading shading, PdfStripRenderingSurface<System.Byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);	// x0
			var y0 = coords.GetElementAsNumber(1);    // y0
			var r0 = coords.GetElementAsNumber(2); // r0
			var x1 = coords.GetElementAsNumber(3);  // x1
			var y1 = coords.GetElementAsNumber(4);   // y1
			var r1 = coords.GetElementAsNumber(5);  // r1

			var t0 = 0.0; // t0
			var t1 = 1.0;  // t1

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			// The same pixel-independent quadratic coefficient as in the int-row overload.
			var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			var width = surface.Width;
			var height = surface.Height;

			var inverse = new PdfMatrix(matrix);
			inverse.Invert();

			// Decides once, before the pixel loop, which root the selection below prefers.
			var endInsideStart = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endInsideStart = true;
				}
			}

			var redIndex = 0;
			var greenIndex = 1;
			var blueIndex = 2;
			var alphaIndex = 3;


			var bitmap = surface.Bitmap;

			double[] input = new double[1];

			double[] color;

			byte[] colorTable = new byte[LineSerializer.nodeDisposed * 4];

			byte[] rgb = new byte[3];

			for (int i = 0; i < LineSerializer.nodeDisposed; i++)
			{
				input[0] = ((t1 - t0) * i) / 256 + t0;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;

					inverse.TransformPoint(ref px, ref py);

					double b = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

					double t;
					if (a == 0)
					{
						t = -c / b;
					}
					else
					{
						double discriminant = b * b - 4.0 * a * c;
						if (discriminant < 0)
						{
							continue;
						}

						double root = Math.Sqrt(discriminant);

						double second;
						double first;
						if (a > 0.0)
						{
							first = (-b - root) / (2.0 * a);
							second = (-b + root) / (2.0 * a);
						}
						else
						{
							second = (-b - root) / (2.0 * a);
							first = (-b + root) / (2.0 * a);
						}

						// Same root preference as the int-row overload.
						if (endInsideStart)
						{
							if (first >= 0 || shading.Extend[0])
							{
								t = first;
							}
							else
							{
								t = second;
							}
						}
						else
						{
							if (second <= 1 || shading.Extend[1])
							{
								t = second;
							}
							else
							{
								t = first;
							}
						}

						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}

					// Index from t; negative or oversized indices go through the Extend checks
					// below.
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}

					if (index >= LineSerializer.nodeDisposed)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					// Four bytes per pixel, R, G, B, A, at offset x * 4 of row y.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a triangle mesh whose vertices come from a CommandManager attached to the shading,
		/// filling one triangle per pass. A flag of 0 starts a fresh triangle and reads its other
		/// two vertices at once; other flags form the new triangle from the new vertex and two
		/// vertices of the previous one. It returns without drawing when ConnectActivator fails,
		/// and otherwise keeps reading until FindDirectory becomes true.
		/// </summary>
		internal static void HideTreeNode(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			CommandManager reader = new CommandManager();
			if (!reader.ConnectActivator(shading))
			{
				return;
			}

			// Starts with three default vertices; the slots are replaced or refilled as flags are
			// read.
			var triangle = new DialogSerializer[]
			{
				new DialogSerializer(),
				new DialogSerializer(),
				new DialogSerializer()
			};

			while (!reader.FindDirectory)
			{
				// Each read gets a new object, so the three slots always hold distinct objects.
				var vertex = new DialogSerializer();
				var flag = reader.DetachCondition(vertex, matrix, colorOptions);

				// Flag 0: the new vertex starts a triangle, and the next two vertices are read
				// straight into slots 1 and 2, overwriting the objects of the triangle already
				// drawn.
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						var vertexFlag = reader.DetachCondition(triangle[i], matrix, colorOptions);
					}
				}
				else
				{
					// Flag 1 keeps the last two vertices, giving (previous 1, previous 2, new);
					// any other flag keeps vertices 0 and 2, giving (previous 0, previous 2, new).
					if (flag == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				// Every pass through the loop draws exactly one triangle.
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Triangle mesh for byte rows; vertex reading and the flag rules match the int-row
		/// overload, and only the FillTriangle overload differs.
		/// </summary>
		internal static void HideTreeNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			CommandManager reader = new CommandManager();
			if (!reader.ConnectActivator(shading))
			{
				return;
			}

			var triangle = new DialogSerializer[]
			{
				new DialogSerializer(),
				new DialogSerializer(),
				new DialogSerializer()
			};

			while (!reader.FindDirectory)
			{
				var vertex = new DialogSerializer();
				var flag = reader.DetachCondition(vertex, matrix, colorOptions);

				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						var vertexFlag = reader.DetachCondition(triangle[i], matrix, colorOptions);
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

				// Resolves to the byte-row FillTriangle.
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Draws a lattice mesh: rows of verticesPerRow vertices are read with UnregisterEditor,
		/// and each pair of consecutive rows is split into two triangles per cell. Only two rows
		/// are kept, in one buffer of 2 * verticesPerRow vertices whose halves swap roles after
		/// each row. Drawing stops as soon as a row can no longer be read, which is also the only
		/// way out of the loop.
		/// </summary>
		internal static void DisconnectSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var verticesPerRow = GetVerticesPerRow(shading);
			if (verticesPerRow < 2)
			{
				return;
			}

			CommandManager reader = new CommandManager();
			if (!reader.ConnectActivator(shading))
			{
				return;
			}

			// Example with verticesPerRow = 3: slots 0..2 hold one row and slots 3..5 the other.
			var vertices = new DialogSerializer[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DialogSerializer();
			}

			// Reads the first row into the first half; without it no cell can be formed.
			if (!reader.UnregisterEditor(vertices, 0, verticesPerRow, matrix, colorOptions))
			{
				return;
			}

			var currentRow = 0;
			while (true)
			{
				// previousOffset is the half holding the row already read, and nextOffset is the
				// half the new row is read into; with currentRow 1 and three vertices per row
				// these are 3 and 0.
				var previousOffset = currentRow * verticesPerRow;
				var nextOffset = (1 - currentRow) * verticesPerRow;

				if (!reader.UnregisterEditor(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
				{
					return;
				}

				var triangle = new DialogSerializer[3];
				// Cell between columns i-1 and i: the first triangle uses previous[i], next[i-1]
				// and previous[i-1], and the second replaces the last corner with next[i], so the
				// two share the diagonal previous[i]-next[i-1].
				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = vertices[previousOffset + i];
					triangle[1] = vertices[nextOffset + i - 1];
					triangle[2] = vertices[previousOffset + i - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextOffset + i];

					FillTriangle(surface, alpha, triangle);
				}

				// Swaps halves so the row just read becomes the previous row and the older one is
				// overwritten by the next read.
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Lattice mesh for byte rows, using the same two-row buffer and cell split as the int-row
		/// overload.
		/// </summary>
		internal static void DisconnectSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var verticesPerRow = GetVerticesPerRow(shading);
			if (verticesPerRow < 2)
			{
				return;
			}

			CommandManager reader = new CommandManager();
			if (!reader.ConnectActivator(shading))
			{
				return;
			}

			var vertices = new DialogSerializer[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DialogSerializer();
			}

			if (!reader.UnregisterEditor(vertices, 0, verticesPerRow, matrix, colorOptions))
			{
				return;
			}

			var currentRow = 0;
			while (true)
			{
				var previousOffset = currentRow * verticesPerRow;
				var nextOffset = (1 - currentRow) * verticesPerRow;

				// A failed row read ends the fill; cells completed so far stay drawn.
				if (!reader.UnregisterEditor(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
				{
					return;
				}

				var triangle = new DialogSerializer[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = vertices[previousOffset + i];
					triangle[1] = vertices[nextOffset + i - 1];
					triangle[2] = vertices[previousOffset + i - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextOffset + i];

					FillTriangle(surface, alpha, triangle);
				}

				// Alternates between 0 and 1.
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scanline-fills one triangle into an int-row strip surface, with colors linearly
		/// interpolated between the three vertices. The code uses nodeDisposed as a vertex's x,
		/// rootVariable as its y, and lockEnabled, nextLog and childGenerator as red, green and
		/// blue in the 0..1 range. For each row it collects the edge crossings from IntersectEdge,
		/// with the color interpolated along each edge, then walks the span between the two
		/// crossings while stepping the color.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DialogSerializer[] triangle)
		{
			var minY = triangle[0].rootVariable;
			var maxY = triangle[0].rootVariable;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].rootVariable)
				{
					minY = triangle[i].rootVariable;
				}

				if (maxY < triangle[i].rootVariable)
				{
					maxY = triangle[i].rootVariable;
				}
			}

			// A triangle with no height covers no scanline.
			if (minY == maxY)
			{
				return;
			}

			// Rows run from floor(minY) to ceil(maxY), clamped to 0 and height - 1 below, so
			// partly visible triangles are cut to the surface.
			var firstRow = (int)Math.Floor(minY);
			var lastRow = (int)Math.Ceiling(maxY);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			var width = surface.Width;
			var height = surface.Height;

			var pixel = new byte[4];

			var xs = new double[3];
			var reds = new double[3];
			var greens = new double[3];
			var blues = new double[3];

			// B, G, R, A as in the gradient tables, so the int rows read as ARGB on a
			// little-endian machine.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;

			var bitmap = surface.Bitmap;

			// Alpha is constant for the whole triangle and set once; only the color bytes change
			// per pixel.
			pixel[alphaIndex] = (byte)alpha;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int y = firstRow; y <= lastRow; y++)
			{

				var count = 0;

				// Each edge that spans this row contributes one crossing; with the half-open test
				// in IntersectEdge, a row inside the triangle gets two.
				for (int i = 0; i < 3; i++)
				{
					var start = triangle[i];
					var end = triangle[(i + 1) % 3];

					if (IntersectEdge(y, start.nodeDisposed, start.rootVariable, end.nodeDisposed, end.rootVariable, ref xs[count]))
					{
						// Color at the crossing, interpolated along the edge by the same fraction
						// of its height as x.
						reds[count] = start.lockEnabled + (end.lockEnabled - start.lockEnabled) * (y - start.rootVariable) / (end.rootVariable - start.rootVariable);
						greens[count] = start.nextLog + (end.nextLog - start.nextLog) * (y - start.rootVariable) / (end.rootVariable - start.rootVariable);
						blues[count] = start.childGenerator + (end.childGenerator - start.childGenerator) * (y - start.rootVariable) / (end.rootVariable - start.rootVariable);
						count++;
					}
				}

				// Rows with other than two crossings, such as the row at the very top vertex, are
				// skipped.
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;

					// Orders the two crossings so the span runs left to right with each color kept
					// beside its own crossing; left is floored and right is ceiled.
					if (xs[0] < xs[1])
					{
						left = (int)Math.Floor(xs[0]);
						right = (int)Math.Ceiling(xs[1]);

						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(xs[1]);
						right = (int)Math.Ceiling(xs[0]);

						leftIndex = 1;
						rightIndex = 0;
					}

					var from = left;
					var to = right;

					// The span is clipped to 0..width, but the steps below still use the unclipped
					// left and right, so colors stay correct in the visible part.
					if (from < 0)
					{
						from = 0;
					}

					if (to > width)
					{
						to = width;
					}

					// Per-pixel color change across the span; with red 0 at left = 10 and 1 at
					// right = 20, redStep is 0.1.
					var redStep = (reds[rightIndex] - reds[leftIndex]) / (right - left);
					var greenStep = (greens[rightIndex] - greens[leftIndex]) / (right - left);
					var blueStep = (blues[rightIndex] - blues[leftIndex]) / (right - left);

					// Starts the color at the clipped start; if left is -5 and from was clipped to
					// 0, red begins 5 steps in.
					var red = reds[leftIndex] + (from - left) * redStep;
					var green = greens[leftIndex] + (from - left) * greenStep;
					var blue = blues[leftIndex] + (from - left) * blueStep;

					for (int x = from; x < to; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						// Components are scaled from 0..1 to 0..255 and rounded by adding 0.5
						// before the cast.
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						// Four bytes at byte offset x * 4 of row y form one int pixel.
						Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same scanline fill as the int-row overload, writing R, G, B, A bytes into byte rows.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DialogSerializer[] triangle)
		{
			var minY = triangle[0].rootVariable;
			var maxY = triangle[0].rootVariable;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].rootVariable)
				{
					minY = triangle[i].rootVariable;
				}

				if (maxY < triangle[i].rootVariable)
				{
					maxY = triangle[i].rootVariable;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			var firstRow = (int)Math.Floor(minY);
			var lastRow = (int)Math.Ceiling(maxY);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			var width = surface.Width;
			var height = surface.Height;

			var pixel = new byte[4];

			var xs = new double[3];
			var reds = new double[3];
			var greens = new double[3];
			var blues = new double[3];

			// R, G, B, A order for byte rows.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			var bitmap = surface.Bitmap;

			pixel[alphaIndex] = (byte)alpha;

			// Rows past the bottom of the surface are dropped.
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int y = firstRow; y <= lastRow; y++)
			{

				var count = 0;

				for (int i = 0; i < 3; i++)
				{
					var start = triangle[i];
					var end = triangle[(i + 1) % 3];

					if (IntersectEdge(y, start.nodeDisposed, start.rootVariable, end.nodeDisposed, end.rootVariable, ref xs[count]))
					{
						reds[count] = start.lockEnabled + (end.lockEnabled - start.lockEnabled) * (y - start.rootVariable) / (end.rootVariable - start.rootVariable);
						greens[count] = start.nextLog + (end.nextLog - start.nextLog) * (y - start.rootVariable) / (end.rootVariable - start.rootVariable);
						blues[count] = start.childGenerator + (end.childGenerator - start.childGenerator) * (y - start.rootVariable) / (end.rootVariable - start.rootVariable);
						count++;
					}
				}

				// Both crossings are needed to form a span.
				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;

					if (xs[0] < xs[1])
					{
						left = (int)Math.Floor(xs[0]);
						right = (int)Math.Ceiling(xs[1]);

						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(xs[1]);
						right = (int)Math.Ceiling(xs[0]);

						leftIndex = 1;
						rightIndex = 0;
					}

					var from = left;
					var to = right;

					if (from < 0)
					{
						from = 0;
					}

					if (to > width)
					{
						to = width;
					}

					var redStep = (reds[rightIndex] - reds[leftIndex]) / (right - left);
					var greenStep = (greens[rightIndex] - greens[leftIndex]) / (right - left);
					var blueStep = (blues[rightIndex] - blues[leftIndex]) / (right - left);

					var red = reds[leftIndex] + (from - left) * redStep;
					var green = greens[leftIndex] + (from - left) * greenStep;
					var blue = blues[leftIndex] + (from - left) * blueStep;

					for (int x = from; x < to; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						// Writes the pixel's four bytes at offset x * 4 in row y.
						Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based fill for a flat surface, whose Bitmap is a single row-major array instead
		/// of per-row arrays. The pixel mapping and Domain test match the strip overloads, and the
		/// surface's runtime type decides between writing packed ints and writing four bytes. A
		/// surface that is neither PdfIntRenderingSurface nor PdfByteRenderingSurface is left
		/// unchanged.
		/// </summary>
		internal static void BuildProcess(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var inverse = GetInverseShadingMatrix(shading, matrix);
			if (inverse == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}

			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);

			var width = surface.Width;
			var height = surface.Height;

			double[] point = new double[2];

			double[] color;

			byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };

			// Int-backed surfaces take one packed ARGB int per pixel.
			if (surface is PdfIntRenderingSurface)
			{
				var rows = (surface as PdfIntRenderingSurface).Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double px = x;
						double py = y;

						inverse.TransformPoint(ref px, ref py);

						if (px < xMin || px > xMax || py < yMin || py > yMax)
						{
							continue;
						}

						point[0] = px;
						point[1] = py;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

						// Row-major index: pixel (x, y) is element y * width + x, so with width
						// 100, pixel (3, 2) is element 203.
						rows[y * width + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
			else if (surface is PdfByteRenderingSurface)
			{
				var rows = (surface as PdfByteRenderingSurface).Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double px = x;
						double py = y;

						inverse.TransformPoint(ref px, ref py);

						if (px < xMin || px > xMax || py < yMin || py > yMax)
						{
							continue;
						}

						point[0] = px;
						point[1] = py;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

						// Byte-backed surfaces take four bytes per pixel, so the same pixel (3, 2)
						// with width 100 starts at byte 812.
						Buffer.BlockCopy(rgba, 0, rows, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial gradient for a flat surface. The surface type selects the color table byte order,
		/// B, G, R, A for int-backed and R, G, B, A for byte-backed, and both kinds are written
		/// through Buffer.BlockCopy using byte offsets. For an unrecognised surface type, bitmap
		/// stays null and nothing is drawn.
		/// </summary>
		internal static void ExitGroup(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);	// x0
			var y0 = coords.GetElementAsNumber(1);    // y0
			var x1 = coords.GetElementAsNumber(2);  // x1
			var y1 = coords.GetElementAsNumber(3);   // y1

			var t0 = 0.0; // t0
			var t1 = 1.0;  // t1

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			var width = surface.Width;
			var height = surface.Height;

			var dx = x1 - x0;
			var dy = y1 - y0;

			var lengthSquared = dx * dx + dy * dy;

			var inverse = new PdfMatrix(matrix);
			inverse.Invert();

			// Held as Array so one BlockCopy call serves both int and byte buffers.
			Array bitmap = null;

			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			if (surface is PdfIntRenderingSurface)
			{
				bitmap = (surface as PdfIntRenderingSurface).Bitmap;

				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;

				bitmap = (surface as PdfByteRenderingSurface).Bitmap;
			}

			// Skips all work, including building the table, when the surface type was not
			// recognised.
			if (bitmap != null)
			{
				double[] input = new double[1];

				double[] color;

				byte[] colorTable = new byte[LineSerializer.nodeDisposed * 4];

				byte[] rgb = new byte[3];

				for (int i = 0; i < LineSerializer.nodeDisposed; i++)
				{
					input[0] = ((t1 - t0) * i) / 256 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double px = x;
						double py = y;

						inverse.TransformPoint(ref px, ref py);

						int index = (int)((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							index = 0;
						}
						else if (index >= LineSerializer.nodeDisposed)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

						// The byte offset of pixel (x, y) is (y * width + x) * 4 for both element
						// types, since an int is four bytes.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial gradient for a flat surface, with the same root solving and Extend handling as
		/// the strip overloads and the same surface-type dispatch as the flat ExitGroup.
		/// </summary>
		internal static void SaveNetwork(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			var x0 = coords.GetElementAsNumber(0);	// x0
			var y0 = coords.GetElementAsNumber(1);    // y0
			var r0 = coords.GetElementAsNumber(2); // r0
			var x1 = coords.GetElementAsNumber(3);  // x1
			var y1 = coords.GetElementAsNumber(4);   // y1
			var r1 = coords.GetElementAsNumber(5);  // r1

			var t0 = 0.0; // t0
			var t1 = 1.0;  // t1

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			var width = surface.Width;
			var height = surface.Height;

			var inverse = new PdfMatrix(matrix);
			inverse.Invert();

			var endInsideStart = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endInsideStart = true;
				}
			}

			Array bitmap = null;

			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			// Int-backed surfaces get B, G, R, A so pixels read as ARGB ints on a little-endian
			// machine; byte-backed surfaces get R, G, B, A.
			if (surface is PdfIntRenderingSurface)
			{
				bitmap = (surface as PdfIntRenderingSurface).Bitmap;

				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;

				bitmap = (surface as PdfByteRenderingSurface).Bitmap;
			}

			if (bitmap != null)
			{
				double[] input = new double[1];

				double[] color;

				byte[] colorTable = new byte[LineSerializer.nodeDisposed * 4];

				byte[] rgb = new byte[3];

				for (int i = 0; i < LineSerializer.nodeDisposed; i++)
				{
					input[0] = ((t1 - t0) * i) / 256 + t0;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double px = x;
						double py = y;

						inverse.TransformPoint(ref px, ref py);

						double b = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
						double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

						double t;
						// The linear case arises when the distance between the centres equals the
						// difference of the radii.
						if (a == 0)
						{
							t = -c / b;
						}
						else
						{
							double discriminant = b * b - 4.0 * a * c;
							if (discriminant < 0)
							{
								continue;
							}

							double root = Math.Sqrt(discriminant);

							double second;
							double first;
							if (a > 0.0)
							{
								first = (-b - root) / (2.0 * a);
								second = (-b + root) / (2.0 * a);
							}
							else
							{
								second = (-b - root) / (2.0 * a);
								first = (-b + root) / (2.0 * a);
							}

							if (endInsideStart)
							{
								if (first >= 0 || shading.Extend[0])
								{
									t = first;
								}
								else
								{
									t = second;
								}
							}
							else
							{
								// The larger root is used unless it passes 1 with Extend[1] off.
								if (second <= 1 || shading.Extend[1])
								{
									t = second;
								}
								else
								{
									t = first;
								}
							}

							if (r0 + t * (r1 - r0) < 0)
							{
								continue;
							}
						}

						int index = (int)(t * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							index = 0;
						}

						if (index >= LineSerializer.nodeDisposed)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

						// Same byte-offset formula as the flat axial fill.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Triangle mesh for a flat surface; reading and flag handling match the strip overloads,
		/// and each triangle goes to the flat FillTriangle.
		/// </summary>
		internal static void HideTreeNode(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			CommandManager reader = new CommandManager();
			if (!reader.ConnectActivator(shading))
			{
				return;
			}

			var triangle = new DialogSerializer[]
			{
				new DialogSerializer(),
				new DialogSerializer(),
				new DialogSerializer()
			};

			while (!reader.FindDirectory)
			{
				var vertex = new DialogSerializer();
				var flag = reader.DetachCondition(vertex, matrix, colorOptions);

				// Flag 0 begins a new triangle from three fresh reads.
				if (flag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						var vertexFlag = reader.DetachCondition(triangle[i], matrix, colorOptions);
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
		/// Lattice mesh for a flat surface, using the same two-row buffer and cell split as the
		/// strip overloads.
		/// </summary>
		internal static void DisconnectSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			var verticesPerRow = GetVerticesPerRow(shading);
			if (verticesPerRow < 2)
			{
				return;
			}

			CommandManager reader = new CommandManager();
			if (!reader.ConnectActivator(shading))
			{
				return;
			}

			var vertices = new DialogSerializer[verticesPerRow * 2];

			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new DialogSerializer();
			}

			if (!reader.UnregisterEditor(vertices, 0, verticesPerRow, matrix, colorOptions))
			{
				return;
			}

			var currentRow = 0;
			while (true)
			{
				var previousOffset = currentRow * verticesPerRow;
				var nextOffset = (1 - currentRow) * verticesPerRow;

				// Each pass reads one more row, and a failed read here is the only way the loop
				// ends.
				if (!reader.UnregisterEditor(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
				{
					return;
				}

				var triangle = new DialogSerializer[3];
				for (int i = 1; i < verticesPerRow; i++)
				{
					triangle[0] = vertices[previousOffset + i];
					triangle[1] = vertices[nextOffset + i - 1];
					triangle[2] = vertices[previousOffset + i - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextOffset + i];

					FillTriangle(surface, alpha, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scanline fill for a flat surface; interpolation and clipping match the strip overloads,
		/// and the surface type picks the byte order and the array written to.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, DialogSerializer[] triangle)
		{
			var minY = triangle[0].rootVariable;
			var maxY = triangle[0].rootVariable;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].rootVariable)
				{
					minY = triangle[i].rootVariable;
				}

				if (maxY < triangle[i].rootVariable)
				{
					maxY = triangle[i].rootVariable;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			var firstRow = (int)Math.Floor(minY);
			var lastRow = (int)Math.Ceiling(maxY);

			if (firstRow < 0)
			{
				firstRow = 0;
			}

			var width = surface.Width;
			var height = surface.Height;

			var pixel = new byte[4];

			var xs = new double[3];
			var reds = new double[3];
			var greens = new double[3];
			var blues = new double[3];

			Array bitmap = null;

			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			// Int-backed surfaces get B, G, R, A; byte-backed ones get R, G, B, A.
			if (surface is PdfIntRenderingSurface)
			{
				bitmap = (surface as PdfIntRenderingSurface).Bitmap;

				alphaIndex = 3;

				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;

				bitmap = (surface as PdfByteRenderingSurface).Bitmap;
			}

			// Alpha is written once; the color bytes are rewritten for each pixel.
			pixel[alphaIndex] = (byte)alpha;

			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			for (int y = firstRow; y <= lastRow; y++)
			{

				var count = 0;

				for (int i = 0; i < 3; i++)
				{
					var start = triangle[i];
					var end = triangle[(i + 1) % 3];

					if (IntersectEdge(y, start.nodeDisposed, start.rootVariable, end.nodeDisposed, end.rootVariable, ref xs[count]))
					{
						// Per-edge color at the crossing, taken at the same fraction of the edge
						// height as the x crossing.
						reds[count] = start.lockEnabled + (end.lockEnabled - start.lockEnabled) * (y - start.rootVariable) / (end.rootVariable - start.rootVariable);
						greens[count] = start.nextLog + (end.nextLog - start.nextLog) * (y - start.rootVariable) / (end.rootVariable - start.rootVariable);
						blues[count] = start.childGenerator + (end.childGenerator - start.childGenerator) * (y - start.rootVariable) / (end.rootVariable - start.rootVariable);
						count++;
					}
				}

				if (count == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;

					if (xs[0] < xs[1])
					{
						left = (int)Math.Floor(xs[0]);
						right = (int)Math.Ceiling(xs[1]);

						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(xs[1]);
						right = (int)Math.Ceiling(xs[0]);

						leftIndex = 1;
						rightIndex = 0;
					}

					var from = left;
					var to = right;

					if (from < 0)
					{
						from = 0;
					}

					if (to > width)
					{
						to = width;
					}

					// Steps use the unclipped span width, so clipping the start does not stretch
					// the gradient.
					var redStep = (reds[rightIndex] - reds[leftIndex]) / (right - left);
					var greenStep = (greens[rightIndex] - greens[leftIndex]) / (right - left);
					var blueStep = (blues[rightIndex] - blues[leftIndex]) / (right - left);

					var red = reds[leftIndex] + (from - left) * redStep;
					var green = greens[leftIndex] + (from - left) * greenStep;
					var blue = blues[leftIndex] + (from - left) * blueStep;

					for (int x = from; x < to; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);

						// Flat byte offset of pixel (x, y), which holds for both int and byte
						// buffers.
						Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}
	}
}
