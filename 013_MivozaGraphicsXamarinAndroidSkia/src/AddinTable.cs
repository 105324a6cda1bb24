/*
 * Rasterizes PDF shadings straight into a surface's pixel array, in five kinds: function-based
 * (OrderMenuItem), axial (QuoteSolution), radial (ExtractDisk), free-form triangle mesh
 * (EnableMenu) and lattice mesh (RebuildToolbar). Each kind has three overloads: strip surfaces
 * with int rows, strip surfaces with byte rows, and a plain PdfRenderingSurface that is downcast
 * to a flat int or byte buffer. The function, axial and radial routines map every device pixel
 * back through an inverted matrix into shading space. The mesh routines read vertices through a
 * StreamInvoker, passing it the matrix, and hand each triangle to FillTriangle. Axial and radial
 * routines first sample the shading function into a 256-entry color table, then copy table entries
 * by index; int targets hold bytes as B, G, R, A and byte targets as R, G, B, A. Covered pixels
 * are overwritten with the given alpha, pixels outside the shading are left untouched, and the
 * class keeps no state between calls.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

using PdfNames = MivaFen.Core.PdfNames;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Represents internal class required for the shadings rendering on the Android platform.
	/// </summary>
	internal class AddinTable
	{
		#region AddinTable

		/// <summary>
		/// Internal. Do not use.
		/// </summary>
		public AddinTable()
		{
		}

		/// <summary>
		/// Number of entries in the gradient tables built by the axial and radial routines. An
		/// index at or above it means the point lies past the end of the gradient; such a pixel is
		/// drawn only when Extend[1] is set, and is then clamped to entry 255.
		/// </summary>
		internal const int ColorTableSize = 256;

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the coordinate space of a
		/// function-based shading. It inverts the given page matrix and combines that, through
		/// Multiply, with the inverse of the shading's own Matrix entry. The callers test each
		/// mapped point against Domain.
		/// </summary>
		private static MivaFen.Graphics.PdfMatrix GetFunctionMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			// The default-constructed matrix is used unchanged when Matrix is absent or is not an
			// array.
			PdfMatrix shadingMatrix = new PdfMatrix();

			PdfCosArray matrixArray;
			// Matrix is read as six numbers in array order and passed to the PdfMatrix constructor
			// in that order.
			if ((matrixArray = shading.CosShading[MivaFen.Core.PdfNames.Matrix] as PdfCosArray) != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			PdfMatrix inverse = new PdfMatrix(matrix);

			inverse.Invert();

			PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);

			shadingInverse.Invert();

			inverse.Multiply(shadingInverse, true);

			return inverse;
		}

		/// <summary>
		/// Reads the first row of lattice vertices, one at a time, and allocates fresh vertices for
		/// the second row buffer, which the caller fills. It returns null if any single vertex
		/// cannot be read, and then no partial row is ever rasterized.
		/// </summary>
		private static TextFileEventArgs[] ReadFirstRows(StreamInvoker reader, int verticesPerRow, PdfMatrix matrix, int options)
		{
			// Guards the doubling below. For a count above int.MaxValue / 2, such as
			// 1,500,000,000, the product verticesPerRow*2 would overflow int, so null is returned
			// and the caller draws nothing.
			if (verticesPerRow > int.MaxValue / 2)
			{
				return null;
			}

			int total = verticesPerRow*2;
			// Holds both row buffers back to back. Indices 0 to verticesPerRow-1 hold the first
			// row, and the rest make up the second row buffer.
			List<TextFileEventArgs> read = new List<TextFileEventArgs>();
			// A one-slot array, because EditFunction takes an array with an offset and a count;
			// each call fills just this one vertex.
			TextFileEventArgs[] single = new TextFileEventArgs[1];

			for (int i = 0; i < total; i++)
			{
				single[0] = new TextFileEventArgs();

				// The short-circuit skips reading for the back half, so those slots are added as
				// blank vertices. For example, with verticesPerRow 3 the loop makes six iterations
				// but only three reads.
				if (i < verticesPerRow && reader.EditFunction(single, 0, 1, matrix, options) == false)
				{
					return null;
				}

				read.Add(single[0]);
			}

			return read.ToArray();
		}

		/// <summary>
		/// Finds where the horizontal line y = scanLine crosses the edge from start to end. The
		/// test includes the lower-y end and excludes the higher-y end, so a scan line through a
		/// vertex passed by two edges counts on only one of them.
		/// </summary>
		private static bool IntersectEdge(int scanLine, double startX, double startY, double endX, double endY, ref double intersectionX)
		{
			// A horizontal edge never meets a scan line at a single point. Returning false here
			// also keeps the callers' edge interpolation from dividing by a zero height, and it
			// leaves intersectionX as it was.
			if (startY == endY)
			{
				return false;
			}

			// Tests the half-open range from lower y to higher y, whichever direction the edge
			// runs.
			if (startY < endY)
			{
				if (scanLine < startY || scanLine >= endY)
				{
					return false;
				}
			}
			else if (scanLine < endY || scanLine >= startY)
			{
				return false;
			}

			// Interpolates linearly along the edge. For example, for the edge (0,0)-(10,20) and
			// scanLine 5, x = 0 + 10*5/20 = 2.5.
			intersectionX = startX + (endX - startX) * (scanLine - startY) / (endY - startY);

			return true;
		}

		/// <summary>
		/// Draws a function-based shading on a strip surface with int rows. Each pixel is mapped
		/// through GetFunctionMatrix's result and tested against Domain. A pixel that falls inside
		/// is colored by evaluating the shading at the two mapped coordinates and converting the
		/// result to RGB with options.
		/// </summary>
		internal static void OrderMenuItem(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfMatrix transform = GetFunctionMatrix(shading, matrix);

			if (transform == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			// A function-based shading reads the four-number Domain [xmin xmax ymin ymax]; a
			// missing one defaults to [0 1 0 1], and a shorter one draws nothing.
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
			// These buffers are allocated once and reused for every pixel.
			double[] point = new double[2];
			byte[] rgba = new byte[4];
			// Alpha is written once, before the loop; the per-pixel conversion writes its color
			// bytes starting at offset 0.
			rgba[3] = (byte)alpha;

			int[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Each pixel is mapped from its integer corner, not its center.
					double px = x;
					double py = y;

					transform.TransformPoint(ref px, ref py);

					// The Domain bounds are inclusive, so a point lying exactly on xmin, xmax,
					// ymin or ymax is still drawn.
					if (px < minX)
					{
						continue;
					}

					if (px > maxX)
					{
						continue;
					}

					if (py < minY)
					{
						continue;
					}

					if (py > maxY)
					{
						continue;
					}

					point[0] = px;
					point[1] = py;

					// The shading function takes the two-element input (x, y) in domain space.
					double[] components = shading.CalculateColor(point);

					shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, options);

					// Packs alpha, red, green and blue from the high byte down. For example, alpha
					// 255 with RGB 255,128,0 gives the bits 0xFFFF8000, which is a negative int.
					bitmap[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
				}
			}
		}

		/// <summary>
		/// Same as the int-row overload, except that the four bytes R, G, B, A are written straight
		/// into a byte row at offset x*4.
		/// </summary>
		internal static void OrderMenuItem(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfMatrix transform = GetFunctionMatrix(shading, matrix);

			if (transform == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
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
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;

			byte[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double px = x;
					double py = y;

					transform.TransformPoint(ref px, ref py);

					if (px < minX)
					{
						continue;
					}

					if (px > maxX)
					{
						continue;
					}

					if (py < minY)
					{
						continue;
					}

					if (py > maxY)
					{
						continue;
					}

					point[0] = px;
					point[1] = py;

					double[] components = shading.CalculateColor(point);

					shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, options);

					// rgba already holds R, G, B from the conversion and alpha in slot 3, so the
					// whole pixel is copied in one call.
					Buffer.BlockCopy(rgba, 0, bitmap[y], x*4, 4);
				}
			}
		}

		/// <summary>
		/// Draws an axial shading on an int-row strip surface. Each pixel is mapped back through
		/// the inverted page matrix and projected onto the axis from (x0,y0) to (x1,y1) to get t.
		/// The pixel then takes the matching entry of a 256-color table that is sampled once,
		/// before the pixel loop.
		/// </summary>
		internal static void QuoteSolution(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfCosArray coords;
			// Coords must hold four numbers, x0 y0 x1 y1; otherwise nothing is drawn.
			if ((coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray) == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0.0;
			double t1 = 1.0;

			PdfCosArray domain;
			// Domain [t0 t1] defaults to [0 1]. A non-array Domain, or one with fewer than two
			// elements, keeps that default.
			if ((domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray) != null)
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
			// Dividing by the squared axis length normalizes the projection, so t is 0 at the
			// start point and 1 at the end point.
			double lengthSquared = dx*dx + dy*dy;
			PdfMatrix inverse = new PdfMatrix(matrix);

			// The page matrix maps shading space to device space; its inverse takes each device
			// pixel back into shading space.
			inverse.Invert();

			int[][] bitmap = surface.Bitmap;

			// Byte slots are ordered B, G, R, A so that, on a little-endian runtime, a table entry
			// read as an int matches the alpha-red-green-blue packing of the function-based path.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;

			double[] input = new double[1];
			byte[] colorTable = new byte[256*4];
			byte[] rgb = new byte[3];

			// Samples the function at 256 evenly spaced t values. Entry i uses t0 + (t1 -
			// t0)*i/256, so with Domain [0 1] entry 128 samples 0.5 and entry 255 samples 255/256.
			for (int i = 0; i < 256; i++)
			{
				input[0] = (t1 - t0)*i/256.0 + t0;
				double[] components = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, options);

				colorTable[4*i + alphaIndex] = (byte)alpha;
				colorTable[4*i + redIndex] = rgb[0];
				colorTable[4*i + greenIndex] = rgb[1];
				colorTable[4*i + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;

					inverse.TransformPoint(ref px, ref py);

					// Projects the pixel onto the axis. For example, with Coords [0 0 100 0] and a
					// pixel that maps to (50, 20), t = 50*100/10000 = 0.5, which gives index 127.
					double t = ((px - x0)*dx + (py - y0)*dy)/lengthSquared;
					// The cast truncates toward zero. A t just below 0, above -1/255, still gives
					// index 0, and the index reaches 256 only once t is at least 256/255.
					int index = (int)(t*255.0);

					// Before the start point, the pixel takes the first color only if Extend[0] is
					// set; otherwise it keeps its current value.
					if (index < 0)
					{
						if (shading.Extend[0] == false) continue;

						index = 0;
					}
					else
					{
						// Past the end of the table, the pixel takes the last color only if
						// Extend[1] is set.
						if (index >= AddinTable.ColorTableSize)
						{
							if (shading.Extend[1] == false) continue;

							index = 255;
						}
					}

					// Buffer.BlockCopy counts bytes, so col*4 is the byte offset of pixel col in
					// an int row, and each copy fills exactly one int.
					Buffer.BlockCopy(colorTable, index*4, bitmap[row], col*4, 4);
				}
			}
		}

		/// <summary>
		/// Draws an axial shading on a byte-row strip surface. It is identical to the int-row
		/// overload except that the table and the rows hold R, G, B, A bytes.
		/// </summary>
		internal static void QuoteSolution(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfCosArray coords;
			if ((coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray) == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0.0;
			double t1 = 1.0;

			PdfCosArray domain;
			if ((domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray) != null)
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
			double lengthSquared = dx*dx + dy*dy;
			PdfMatrix inverse = new PdfMatrix(matrix);

			inverse.Invert();

			// Byte surfaces use R, G, B, A order, unlike the B, G, R, A order of int surfaces.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] input = new double[1];
			byte[] colorTable = new byte[256*4];
			byte[] rgb = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				input[0] = (t1 - t0)*i/256.0 + t0;
				double[] components = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, options);

				colorTable[4*i + alphaIndex] = (byte)alpha;
				colorTable[4*i + redIndex] = rgb[0];
				colorTable[4*i + greenIndex] = rgb[1];
				colorTable[4*i + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;

					inverse.TransformPoint(ref px, ref py);

					// The same projection as the int-row overload: t is 0 at (x0,y0) and 1 at
					// (x1,y1).
					double t = ((px - x0)*dx + (py - y0)*dy)/lengthSquared;
					int index = (int)(t*255.0);

					if (index < 0)
					{
						if (shading.Extend[0] == false) continue;

						index = 0;
					}
					else
					{
						if (index >= AddinTable.ColorTableSize)
						{
							if (shading.Extend[1] == false) continue;

							index = 255;
						}
					}

					// Each pixel takes four bytes of the row, so col*4 is its offset.
					Buffer.BlockCopy(colorTable, index*4, bitmap[row], col*4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a radial shading between the circles (x0,y0,r0) and (x1,y1,r1) on an int-row strip
		/// surface. For each pixel it solves for s such that the pixel lies on the circle centered
		/// at c0 + s(c1 - c0) with radius r0 + s(r1 - r0). It then picks one root and uses s*255 as
		/// the color table index.
		/// </summary>
		internal static void ExtractDisk(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfCosArray coords;
			// Coords must hold six numbers, x0 y0 r0 x1 y1 r1; otherwise nothing is drawn.
			if ((coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray) == null || coords.Length < 6)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain;

			if ((domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray) != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			// This is the quadratic coefficient of |p - c(s)|² = r(s)², which expands to quadA s²
			// + quadB s + quadC = 0. quadA is zero when the center distance equals the difference
			// of the radii, and the equation then becomes linear.
			double quadA = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);
			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverse = new PdfMatrix(matrix);

			inverse.Invert();

			// Set when the end circle lies wholly inside the start circle; the root choice below
			// then favors the smaller s instead of the larger.
			bool containsEndCircle = false;

			if (r0 > r1)
			{
				// The center distance is truncated to whole units before the comparison. For
				// example, centers 3.9 apart with r0 10 and r1 5 give distance 3, which is below
				// 5, so containsEndCircle becomes true.
				int distance = (int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1));

				if (distance < r0 - r1) containsEndCircle = true;
			}

			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;

			int[][] bitmap = surface.Bitmap;

			double[] input = new double[1];
			byte[] colorTable = new byte[256*4];
			byte[] rgb = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				input[0] = (t1 - t0)*i/256.0 + t0;
				double[] components = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, options);

				colorTable[4*i + alphaIndex] = (byte)alpha;
				colorTable[4*i + redIndex] = rgb[0];
				colorTable[4*i + greenIndex] = rgb[1];
				colorTable[4*i + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;

					inverse.TransformPoint(ref px, ref py);

					// These are the per-pixel linear and constant terms of the quadratic; quadA
					// does not depend on the pixel and is computed once, above the loops.
					double quadB = -2.0*((px - x0)*(x1 - x0) + (py - y0)*(y1 - y0) + r0*(r1 - r0));
					double quadC = (px - x0)*(px - x0) + (py - y0)*(py - y0) - r0*r0;
					double s;

					// In the linear case, quadB*s + quadC = 0 is solved directly.
					if (quadA == 0.0)
					{
						s = -quadC/quadB;
					}
					else
					{
						double discriminant = quadB*quadB - 4*quadA*quadC;

						// A negative discriminant means no circle of the family passes through the
						// pixel, so the pixel is left untouched.
						if (discriminant < 0) continue;

						double root = Math.Sqrt(discriminant);
						double sLow;
						double sHigh;

						// When quadA is negative the two formulas yield their roots in reverse
						// order, so the branches swap them to keep sLow at or below sHigh.
						if (quadA > 0)
						{
							sLow = (-quadB - root)/(2*quadA);
							sHigh = (-quadB + root)/(2*quadA);
						}
						else
						{
							sHigh = (-quadB - root)/(2*quadA);
							sLow = (-quadB + root)/(2*quadA);
						}

						// Normally the larger root wins, unless it lies beyond 1 with Extend[1]
						// off, in which case the smaller root is used. When the end circle sits
						// inside the start circle, the smaller root wins instead, unless it is
						// negative with Extend[0] off.
						if (containsEndCircle)
						{
							if (sLow >= 0 || shading.Extend[0]) s = sLow;
							else s = sHigh;
						}
						else
						{
							if (sHigh <= 1.0 || shading.Extend[1]) s = sHigh;
							else s = sLow;
						}

						// A root that gives a negative radius does not describe a real circle, so
						// the pixel is skipped.
						if (r0 + s*(r1 - r0) < 0.0) continue;
					}

					// For example, take concentric circles at the origin with r0 0 and r1 100, and
					// the pixel (50,0). Then quadA is -10000, quadB is 0, quadC is 2500 and the
					// root is 10000, giving sHigh 0.5 and sLow -0.5. The result is s = 0.5, which
					// gives index 127.
					int index = (int)(s*255.0);

					// Domain is not applied to s here, because the table already maps its indices
					// onto [t0, t1].
					if (index < 0)
					{
						if (shading.Extend[0] == false) continue;

						index = 0;
					}
					if (index >= AddinTable.ColorTableSize)
					{
						if (shading.Extend[1] == false) continue;

						index = 255;
					}

					Buffer.BlockCopy(colorTable, index*4, bitmap[row], col*4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a radial shading on a byte-row strip surface. The math matches the int-row
		/// overload; only the row type and the R, G, B, A byte order differ.
		/// </summary>
		internal static void ExtractDisk(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfCosArray coords;
			if ((coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray) == null || coords.Length < 6)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain;

			if ((domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray) != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			double quadA = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);
			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverse = new PdfMatrix(matrix);

			inverse.Invert();

			bool containsEndCircle = false;

			if (r0 > r1)
			{
				int distance = (int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1));

				// The same inside-the-start-circle test as the int-row overload, using the
				// truncated center distance.
				if (distance < r0 - r1) containsEndCircle = true;
			}

			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;

			byte[][] bitmap = surface.Bitmap;

			double[] input = new double[1];
			byte[] colorTable = new byte[256*4];
			byte[] rgb = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				input[0] = (t1 - t0)*i/256.0 + t0;
				double[] components = shading.CalculateColor(input);

				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, options);

				colorTable[4*i + alphaIndex] = (byte)alpha;
				colorTable[4*i + redIndex] = rgb[0];
				colorTable[4*i + greenIndex] = rgb[1];
				colorTable[4*i + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;

					inverse.TransformPoint(ref px, ref py);

					double quadB = -2.0*((px - x0)*(x1 - x0) + (py - y0)*(y1 - y0) + r0*(r1 - r0));
					double quadC = (px - x0)*(px - x0) + (py - y0)*(py - y0) - r0*r0;
					double s;

					if (quadA == 0.0)
					{
						s = -quadC/quadB;
					}
					else
					{
						double discriminant = quadB*quadB - 4*quadA*quadC;

						if (discriminant < 0) continue;

						double root = Math.Sqrt(discriminant);
						double sLow;
						double sHigh;

						if (quadA > 0)
						{
							sLow = (-quadB - root)/(2*quadA);
							sHigh = (-quadB + root)/(2*quadA);
						}
						else
						{
							sHigh = (-quadB - root)/(2*quadA);
							sLow = (-quadB + root)/(2*quadA);
						}

						if (containsEndCircle)
						{
							// The same root preference as the int-row overload: the smaller root
							// when the end circle is inside, otherwise the larger.
							if (sLow >= 0 || shading.Extend[0]) s = sLow;
							else s = sHigh;
						}
						else
						{
							if (sHigh <= 1.0 || shading.Extend[1]) s = sHigh;
							else s = sLow;
						}

						if (r0 + s*(r1 - r0) < 0.0) continue;
					}

					int index = (int)(s*255.0);

					if (index < 0)
					{
						if (shading.Extend[0] == false) continue;

						index = 0;
					}
					if (index >= AddinTable.ColorTableSize)
					{
						if (shading.Extend[1] == false) continue;

						index = 255;
					}

					// Each pixel takes four bytes of the byte row.
					Buffer.BlockCopy(colorTable, index*4, bitmap[row], col*4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a free-form triangle mesh. Vertices are read one at a time through a StreamInvoker
		/// until SortContext becomes true. Each vertex and its flag form a triangle together with
		/// earlier vertices, and the triangle is filled with FillTriangle straight away.
		/// </summary>
		internal static void EnableMenu(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
		{
			StreamInvoker reader = new StreamInvoker();

			// When SearchView returns false for this shading, nothing is drawn.
			if (reader.SearchView(shading) == false)
			{
				return;
			}

			// Starts with three blank vertices, so every slot holds an object before the first
			// shift.
			TextFileEventArgs[] triangle = new TextFileEventArgs[3];

			triangle[0] = new TextFileEventArgs();
			triangle[1] = new TextFileEventArgs();
			triangle[2] = new TextFileEventArgs();

			while (reader.SortContext == false)
			{
				TextFileEventArgs vertex = new TextFileEventArgs();
				// The returned flag decides how the new vertex joins the previous triangle.
				int flag = reader.SortCommand(vertex, matrix, options);

				// Flag 0 starts a fresh triangle: this vertex plus the next two, which are read
				// into slots 1 and 2 without their flags being examined.
				if (flag == 0)
				{
					triangle[0] = vertex;

					for (int i = 1; i < 3; i++)
					{
						reader.SortCommand(triangle[i], matrix, options);
					}
				}
				else
				{
					// Flag 1 keeps the previous second and third vertices, and any other nonzero
					// flag keeps the first and third. For example, after (A,B,C), flag 1 with D
					// gives (B,C,D), and flag 2 gives (A,C,D).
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
		/// Walks the mesh exactly as the int-row overload does, drawing onto a byte-row strip
		/// surface.
		/// </summary>
		internal static void EnableMenu(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
		{
			StreamInvoker reader = new StreamInvoker();

			if (reader.SearchView(shading) == false)
			{
				return;
			}

			TextFileEventArgs[] triangle = new TextFileEventArgs[3];

			triangle[0] = new TextFileEventArgs();
			triangle[1] = new TextFileEventArgs();
			triangle[2] = new TextFileEventArgs();

			while (reader.SortContext == false)
			{
				TextFileEventArgs vertex = new TextFileEventArgs();
				int flag = reader.SortCommand(vertex, matrix, options);

				if (flag == 0)
				{
					triangle[0] = vertex;

					for (int i = 1; i < 3; i++)
					{
						reader.SortCommand(triangle[i], matrix, options);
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
		/// Draws a lattice mesh. Vertices arrive row by row, VerticesPerRow to a row, and each cell
		/// between two neighboring rows becomes two triangles. Only two rows are held at a time, in
		/// one array used as a double buffer.
		/// </summary>
		internal static void RebuildToolbar(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int options)
		{
			// VerticesPerRow is truncated to int, and a missing key reads as 0. Fewer than two
			// vertices per row cannot form a cell.
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

			if (verticesPerRow < 2)
			{
				return;
			}

			StreamInvoker reader = new StreamInvoker();

			if (reader.SearchView(shading) == false)
			{
				return;
			}

			// The array holds the first row in its front half; the loop fills the back half.
			TextFileEventArgs[] vertices = ReadFirstRows(reader, verticesPerRow, matrix, options);

			if (vertices == null)
			{
				return;
			}

			// Either 0 or 1, selecting which half of vertices holds the row already read.
			int currentRow = 0;

			while (true)
			{
				// For example, with verticesPerRow 3, the first pass uses current offset 0 and
				// next offset 3. The second pass uses current 3 and next 0, so the new row
				// overwrites the older row, which has already been drawn.
				int currentOffset = currentRow*verticesPerRow;
				int nextOffset = (1 - currentRow)*verticesPerRow;

				// Drawing stops at the first row that cannot be read; this is the only way out of
				// the loop.
				if (reader.EditFunction(vertices, nextOffset, verticesPerRow, matrix, options) == false)
				{
					return;
				}

				TextFileEventArgs[] triangle = new TextFileEventArgs[3];

				// The cell between columns column-1 and column becomes two triangles that share
				// the diagonal from current[column] to next[column-1].
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextOffset + column];

					FillTriangle(surface, alpha, triangle);
				}

				// Swaps halves, so the row just read becomes the current row.
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Draws a lattice mesh on a byte-row strip surface, walking the rows exactly as the
		/// int-row overload does.
		/// </summary>
		internal static void RebuildToolbar(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int options)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

			if (verticesPerRow < 2)
			{
				return;
			}

			StreamInvoker reader = new StreamInvoker();

			if (reader.SearchView(shading) == false)
			{
				return;
			}

			TextFileEventArgs[] vertices = ReadFirstRows(reader, verticesPerRow, matrix, options);

			if (vertices == null)
			{
				return;
			}

			int currentRow = 0;

			while (true)
			{
				int currentOffset = currentRow*verticesPerRow;
				int nextOffset = (1 - currentRow)*verticesPerRow;

				if (reader.EditFunction(vertices, nextOffset, verticesPerRow, matrix, options) == false)
				{
					return;
				}

				TextFileEventArgs[] triangle = new TextFileEventArgs[3];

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
		/// Scan-converts one smoothly shaded triangle into an int-row strip. rootContainer is used
		/// as y and versionCache as x, both in pixels. For each pixel row it finds where the row
		/// crosses the edges and interpolates x and the three color values containerCache,
		/// cancelEnabled and outputList along those edges. It then steps the colors linearly across
		/// the span between the two crossings.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, TextFileEventArgs[] triangle)
		{
			double minY = triangle[0].rootContainer;
			double maxY = triangle[0].rootContainer;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].rootContainer)
				{
					minY = triangle[i].rootContainer;
				}

				if (maxY < triangle[i].rootContainer)
				{
					maxY = triangle[i].rootContainer;
				}
			}

			// A triangle of zero height covers no row.
			if (minY == maxY)
			{
				return;
			}

			// The row range is widened to whole pixels and then clipped to the surface. For
			// example, y from 2.3 to 7.6 gives rows 2 to 8 before clipping.
			int firstRow = (int)Math.Floor(minY);
			int lastRow = (int)Math.Ceiling(maxY);

			if (firstRow < 0) firstRow = 0;

			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			// B, G, R, A slots, matching the int packing used elsewhere in this class.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;

			pixel[alphaIndex] = (byte)alpha;

			if (lastRow >= height) lastRow = height - 1;

			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					TextFileEventArgs start = triangle[edge];
					TextFileEventArgs end = triangle[(edge + 1)%3];

					// Crossings are stored in order of discovery, so count is at most 3. Only rows
					// with exactly two crossings are filled. Each edge excludes its higher-y end,
					// so a row through a vertex still produces two crossings.
					bool intersects = IntersectEdge(row, start.versionCache, start.rootContainer, end.versionCache, end.rootContainer, ref edgeX[count]);

					if (intersects)
					{
						// The color values are interpolated by the same fraction as x.
						// IntersectEdge returns true only for edges that are not horizontal, so
						// the divisor is never zero.
						edgeRed[count] = start.containerCache + (end.containerCache - start.containerCache)*(row - start.rootContainer)/(end.rootContainer - start.rootContainer);
						edgeGreen[count] = start.cancelEnabled + (end.cancelEnabled - start.cancelEnabled)*(row - start.rootContainer)/(end.rootContainer - start.rootContainer);
						edgeBlue[count] = start.outputList + (end.outputList - start.outputList)*(row - start.rootContainer)/(end.rootContainer - start.rootContainer);
						count++;
					}
				}

				int left;
				int right;
				int leftEdge;
				int rightEdge;

				if (count == 2)
				{
					// The two crossings are ordered so that interpolation runs from left to right.
					if (edgeX[0] < edgeX[1])
					{
						// The span is widened to whole pixels, from the floor of the left x to the
						// ceiling of the right x. For example, crossings at 3.2 and 7.5 give left
						// 3 and right 8.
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

					int spanStart = left;
					int spanEnd = right;

					// Clipping comes after left and right are fixed, so the steps keep the
					// unclipped span width. The starting color is advanced past any pixels clipped
					// off on the left.
					if (spanStart < 0) spanStart = 0;
					if (spanEnd > width) spanEnd = width;

					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge])/(right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge])/(right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge])/(right - left);
					double red = edgeRed[leftEdge] + (spanStart - left)*redStep;
					double green = edgeGreen[leftEdge] + (spanStart - left)*greenStep;
					double blue = edgeBlue[leftEdge] + (spanStart - left)*blueStep;

					for (int x = spanStart; x < spanEnd; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						// Color values are scaled by 255 and rounded by adding 0.5 before the
						// cast; for example, 0.5 becomes 128.
						pixel[redIndex] = (byte)(red*255.0 + 0.5);
						pixel[greenIndex] = (byte)(green*255.0 + 0.5);
						pixel[blueIndex] = (byte)(blue*255.0 + 0.5);

						// The byte offset x*4 addresses pixel x in the int row.
						Buffer.BlockCopy(pixel, 0, bitmap[row], x*4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Scan-converts a triangle exactly as the int-row overload does, writing R, G, B, A bytes
		/// into a byte-row strip surface.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, TextFileEventArgs[] triangle)
		{
			double minY = triangle[0].rootContainer;
			double maxY = triangle[0].rootContainer;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].rootContainer)
				{
					minY = triangle[i].rootContainer;
				}

				if (maxY < triangle[i].rootContainer)
				{
					maxY = triangle[i].rootContainer;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int firstRow = (int)Math.Floor(minY);
			int lastRow = (int)Math.Ceiling(maxY);

			if (firstRow < 0) firstRow = 0;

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

			// The last row is clipped to the surface height; the first row was already clipped to
			// 0.
			if (lastRow >= height) lastRow = height - 1;

			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					TextFileEventArgs start = triangle[edge];
					TextFileEventArgs end = triangle[(edge + 1)%3];

					bool intersects = IntersectEdge(row, start.versionCache, start.rootContainer, end.versionCache, end.rootContainer, ref edgeX[count]);

					if (intersects)
					{
						edgeRed[count] = start.containerCache + (end.containerCache - start.containerCache)*(row - start.rootContainer)/(end.rootContainer - start.rootContainer);
						edgeGreen[count] = start.cancelEnabled + (end.cancelEnabled - start.cancelEnabled)*(row - start.rootContainer)/(end.rootContainer - start.rootContainer);
						edgeBlue[count] = start.outputList + (end.outputList - start.outputList)*(row - start.rootContainer)/(end.rootContainer - start.rootContainer);
						count++;
					}
				}

				int left;
				int right;
				int leftEdge;
				int rightEdge;

				if (count == 2)
				{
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

					int spanStart = left;
					int spanEnd = right;

					if (spanStart < 0) spanStart = 0;
					if (spanEnd > width) spanEnd = width;

					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge])/(right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge])/(right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge])/(right - left);
					double red = edgeRed[leftEdge] + (spanStart - left)*redStep;
					double green = edgeGreen[leftEdge] + (spanStart - left)*greenStep;
					double blue = edgeBlue[leftEdge] + (spanStart - left)*blueStep;

					for (int x = spanStart; x < spanEnd; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (byte)(red*255.0 + 0.5);
						pixel[greenIndex] = (byte)(green*255.0 + 0.5);
						pixel[blueIndex] = (byte)(blue*255.0 + 0.5);

						// Each pixel takes four bytes of the byte row.
						Buffer.BlockCopy(pixel, 0, bitmap[row], x*4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Draws a function-based shading on a flat surface. The surface is downcast to an int or a
		/// byte buffer, and any other surface type draws nothing. Pixels are addressed as y*width +
		/// x in the single array.
		/// </summary>
		internal static void OrderMenuItem(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfMatrix transform = GetFunctionMatrix(shading, matrix);

			if (transform == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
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
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				int[] intBitmap = intSurface.Bitmap;

				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						double px = x;
						double py = y;

						transform.TransformPoint(ref px, ref py);

						if (px < minX)
						{
							continue;
						}

						if (px > maxX)
						{
							continue;
						}

						if (py < minY)
						{
							continue;
						}

						if (py > maxY)
						{
							continue;
						}

						point[0] = px;
						point[1] = py;

						double[] components = shading.CalculateColor(point);

						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, options);

						// The same alpha-red-green-blue packing as the strip overload, stored at
						// the flat index y*width + x.
						intBitmap[y*width + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					byte[] byteBitmap = byteSurface.Bitmap;

					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x++)
						{
							double px = x;
							double py = y;

							transform.TransformPoint(ref px, ref py);

							if (px < minX)
							{
								continue;
							}

							if (px > maxX)
							{
								continue;
							}

							if (py < minY)
							{
								continue;
							}

							if (py > maxY)
							{
								continue;
							}

							point[0] = px;
							point[1] = py;

							double[] components = shading.CalculateColor(point);

							shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, options);

							// The byte offset is four times the flat pixel index.
							Buffer.BlockCopy(rgba, 0, byteBitmap, (y*width + x)*4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws an axial shading on a flat surface. The downcast picks both the target array and
		/// the byte order of the color table; the t math matches the strip overloads.
		/// </summary>
		internal static void QuoteSolution(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfCosArray coords;
			if ((coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray) == null || coords.Length < 4)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain;

			if ((domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray) != null)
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
			double lengthSquared = dx*dx + dy*dy;
			PdfMatrix inverse = new PdfMatrix(matrix);

			inverse.Invert();

			// Stays null for surfaces that are neither int nor byte buffers, and the drawing block
			// is then skipped.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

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
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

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
				byte[] colorTable = new byte[256*4];
				byte[] rgb = new byte[3];

				for (int i = 0; i < 256; i++)
				{
					input[0] = (t1 - t0)*i/256.0 + t0;
					double[] components = shading.CalculateColor(input);

					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, options);

					colorTable[4*i + alphaIndex] = (byte)alpha;
					colorTable[4*i + redIndex] = rgb[0];
					colorTable[4*i + greenIndex] = rgb[1];
					colorTable[4*i + blueIndex] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double px = col;
						double py = row;

						inverse.TransformPoint(ref px, ref py);

						double t = ((px - x0)*dx + (py - y0)*dy)/lengthSquared;
						int index = (int)(t*255.0);

						if (index < 0)
						{
							if (shading.Extend[0] == false) continue;

							index = 0;
						}
						else
						{
							if (index >= AddinTable.ColorTableSize)
							{
								if (shading.Extend[1] == false) continue;

								index = 255;
							}
						}

						// BlockCopy takes the target as a plain Array and counts bytes, so one
						// call serves both buffer types. (row*width + col)*4 is the pixel's byte
						// offset in either.
						Buffer.BlockCopy(colorTable, index*4, bitmap, (row*width + col) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Draws a radial shading on a flat surface. It uses the same root selection as the strip
		/// overloads and the same downcast as the flat axial overload.
		/// </summary>
		internal static void ExtractDisk(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
		{
			PdfCosArray coords;
			if ((coords = shading.CosShading[MivaFen.Core.PdfNames.Coords] as PdfCosArray) == null || coords.Length < 6)
			{
				return;
			}

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain;

			if ((domain = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray) != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			double quadA = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);
			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverse = new PdfMatrix(matrix);

			inverse.Invert();

			bool containsEndCircle = false;

			if (r0 > r1)
			{
				int distance = (int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1));

				if (distance < r0 - r1) containsEndCircle = true;
			}

			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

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
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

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
				byte[] colorTable = new byte[256*4];
				byte[] rgb = new byte[3];

				for (int i = 0; i < 256; i++)
				{
					input[0] = (t1 - t0)*i/256.0 + t0;
					double[] components = shading.CalculateColor(input);

					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, options);

					colorTable[4*i + alphaIndex] = (byte)alpha;
					colorTable[4*i + redIndex] = rgb[0];
					colorTable[4*i + greenIndex] = rgb[1];
					colorTable[4*i + blueIndex] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double px = col;
						double py = row;

						inverse.TransformPoint(ref px, ref py);

						double quadB = -2.0*((px - x0)*(x1 - x0) + (py - y0)*(y1 - y0) + r0*(r1 - r0));
						double quadC = (px - x0)*(px - x0) + (py - y0)*(py - y0) - r0*r0;
						double s;

						// The same linear case as the strip overloads, used when the quadratic
						// term vanishes.
						if (quadA == 0.0)
						{
							s = -quadC/quadB;
						}
						else
						{
							double discriminant = quadB*quadB - 4*quadA*quadC;

							if (discriminant < 0) continue;

							double root = Math.Sqrt(discriminant);
							double sLow;
							double sHigh;

							if (quadA > 0)
							{
								sLow = (-quadB - root)/(2*quadA);
								sHigh = (-quadB + root)/(2*quadA);
							}
							else
							{
								sHigh = (-quadB - root)/(2*quadA);
								sLow = (-quadB + root)/(2*quadA);
							}

							if (containsEndCircle)
							{
								if (sLow >= 0 || shading.Extend[0]) s = sLow;
								else s = sHigh;
							}
							else
							{
								if (sHigh <= 1.0 || shading.Extend[1]) s = sHigh;
								else s = sLow;
							}

							if (r0 + s*(r1 - r0) < 0.0) continue;
						}

						int index = (int)(s*255.0);

						if (index < 0)
						{
							if (shading.Extend[0] == false) continue;

							index = 0;
						}
						if (index >= AddinTable.ColorTableSize)
						{
							if (shading.Extend[1] == false) continue;

							index = 255;
						}

						// (col + row*width)*4 is the same byte offset as in the flat axial code,
						// with the terms written in the other order.
						Buffer.BlockCopy(colorTable, index*4, bitmap, (col + row*width)*4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Draws a free-form mesh on a flat surface. Vertex handling matches the strip overloads,
		/// and all pixel writing is left to the flat FillTriangle.
		/// </summary>
		internal static void EnableMenu(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
		{
			StreamInvoker reader = new StreamInvoker();

			if (reader.SearchView(shading) == false)
			{
				return;
			}

			TextFileEventArgs[] triangle = new TextFileEventArgs[3];

			triangle[0] = new TextFileEventArgs();
			triangle[1] = new TextFileEventArgs();
			triangle[2] = new TextFileEventArgs();

			while (reader.SortContext == false)
			{
				TextFileEventArgs vertex = new TextFileEventArgs();
				int flag = reader.SortCommand(vertex, matrix, options);

				if (flag == 0)
				{
					triangle[0] = vertex;

					for (int i = 1; i < 3; i++)
					{
						reader.SortCommand(triangle[i], matrix, options);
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
		/// Draws a lattice mesh on a flat surface, double-buffering two rows exactly as the strip
		/// overloads do.
		/// </summary>
		internal static void RebuildToolbar(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int options)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

			if (verticesPerRow < 2)
			{
				return;
			}

			StreamInvoker reader = new StreamInvoker();

			if (reader.SearchView(shading) == false)
			{
				return;
			}

			TextFileEventArgs[] vertices = ReadFirstRows(reader, verticesPerRow, matrix, options);

			if (vertices == null)
			{
				return;
			}

			int currentRow = 0;

			while (true)
			{
				int currentOffset = currentRow*verticesPerRow;
				int nextOffset = (1 - currentRow)*verticesPerRow;

				if (reader.EditFunction(vertices, nextOffset, verticesPerRow, matrix, options) == false)
				{
					return;
				}

				TextFileEventArgs[] triangle = new TextFileEventArgs[3];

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
		/// Scan-converts a triangle as the strip overloads do, but the target array and byte order
		/// come from downcasting the surface. Pixels are found at (row*width + x)*4 in one flat
		/// array.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, TextFileEventArgs[] triangle)
		{
			double minY = triangle[0].rootContainer;
			double maxY = triangle[0].rootContainer;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].rootContainer)
				{
					minY = triangle[i].rootContainer;
				}

				if (maxY < triangle[i].rootContainer)
				{
					maxY = triangle[i].rootContainer;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			int firstRow = (int)Math.Floor(minY);
			int lastRow = (int)Math.Ceiling(maxY);

			if (firstRow < 0) firstRow = 0;

			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			Array bitmap;
			int redIndex;
			int greenIndex;
			int blueIndex;
			int alphaIndex;

			bitmap = null;
			redIndex = 0;
			greenIndex = 0;
			blueIndex = 0;
			alphaIndex = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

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
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			// Alpha goes into slot 3 for both the int and the byte surface types.
			pixel[alphaIndex] = (byte)alpha;

			if (lastRow >= height) lastRow = height - 1;

			for (int row = firstRow; row <= lastRow; row++)
			{
				int count = 0;

				for (int edge = 0; edge < 3; edge++)
				{
					TextFileEventArgs start = triangle[edge];
					TextFileEventArgs end = triangle[(edge + 1)%3];

					bool intersects = IntersectEdge(row, start.versionCache, start.rootContainer, end.versionCache, end.rootContainer, ref edgeX[count]);

					if (intersects)
					{
						edgeRed[count] = start.containerCache + (end.containerCache - start.containerCache)*(row - start.rootContainer)/(end.rootContainer - start.rootContainer);
						edgeGreen[count] = start.cancelEnabled + (end.cancelEnabled - start.cancelEnabled)*(row - start.rootContainer)/(end.rootContainer - start.rootContainer);
						edgeBlue[count] = start.outputList + (end.outputList - start.outputList)*(row - start.rootContainer)/(end.rootContainer - start.rootContainer);
						count++;
					}
				}

				int left;
				int right;
				int leftEdge;
				int rightEdge;

				if (count == 2)
				{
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

					int spanStart = left;
					int spanEnd = right;

					if (spanStart < 0) spanStart = 0;
					if (spanEnd > width) spanEnd = width;

					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge])/(right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge])/(right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge])/(right - left);
					double red = edgeRed[leftEdge] + (spanStart - left)*redStep;
					double green = edgeGreen[leftEdge] + (spanStart - left)*greenStep;
					double blue = edgeBlue[leftEdge] + (spanStart - left)*blueStep;

					for (int x = spanStart; x < spanEnd; x++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (byte)(red*255.0 + 0.5);
						pixel[greenIndex] = (byte)(green*255.0 + 0.5);
						pixel[blueIndex] = (byte)(blue*255.0 + 0.5);

						// One BlockCopy serves both buffer types, because the offset is counted in
						// bytes.
						Buffer.BlockCopy(pixel, 0, bitmap, (row*width + x) * 4, 4);
					}
				}
			}
		}
		#endregion
	}
}
