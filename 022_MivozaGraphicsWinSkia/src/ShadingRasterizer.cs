/*
 * Rasterizes PDF shadings (function-based, axial, radial, free-form triangle mesh and lattice
 * mesh) straight into pixel buffers, in three overload families: strip surfaces with one int or
 * byte array per row, and flat surfaces whose single array is either int or byte. The function,
 * axial and radial renderers visit every device pixel, map it back through an inverted transform
 * into shading space, and choose a colour there. Axial and radial first fill a 256-entry table by
 * sampling the shading over its domain, so each pixel costs a lookup and a four-byte copy. The
 * mesh renderers pull vertices through MeshShadingReader, assemble triangles and pass each to
 * FillTriangle, which scans rows with IntersectScanline and interpolates vertex colours across
 * each span. Int targets get blue, green, red, alpha bytes per pixel and byte targets red, green,
 * blue, alpha; pixels a shading does not cover keep whatever the buffer already held.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Skia
{
	/// <summary>
	/// Holds no state: each Render method receives the shading, the target surface, the
	/// shading-to-device transform, a constant alpha written into every pixel it paints, and a
	/// thread id that is only forwarded to colour conversion and the mesh reader.
	/// </summary>
	internal class ShadingRasterizer
	{
		#region Fields

		/// <summary>
		/// Number of entries in the colour lookup tables built by the axial and radial renderers;
		/// each entry is four bytes, hence the 1024-byte tables, and clamped lookups use 255, the
		/// last index.
		/// </summary>
		internal const int ColorTableSize = 256;

		#endregion

		#region Private functions

		/// <summary>
		/// Builds the map from device pixels back to the coordinates a function shading is defined
		/// in: the inverse of the device transform combined with the inverse of the shading's own
		/// Matrix entry. When the shading has no Matrix array, the default-constructed PdfMatrix is
		/// inverted in its place.
		/// </summary>
		private static PdfMatrix GetPatternInverseMatrix(GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				// Only the first six elements are read, in order, as the six matrix entries; the
				// array is expected to hold at least that many.
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();
			PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
			inverseShading.Invert();
			// Combining both inverses into one matrix lets each pixel be mapped with a single
			// TransformPoint call.
			inverseTransform.Multiply(inverseShading, true);
			return inverseTransform;
		}

		/// <summary>
		/// Finds where the horizontal line y = scanline crosses the edge from (startX,startY) to
		/// (endX,endY), writing x into intersectionX and returning true only on a hit. The edge's y
		/// range is half-open, lower end included and upper end excluded, so a vertex shared by two
		/// edges is counted once. Example: edge (0,0)-(10,20) with scanline 5 gives x = 0 + 10*5/20
		/// = 2.5; scanline 20 misses.
		/// </summary>
		private static bool IntersectScanline(int scanline, double startX, double startY, double endX, double endY, ref double intersectionX)
		{
			// A horizontal edge has no single crossing point and would divide by zero below, so it
			// reports no hit.
			if (startY == endY)
			{
				return false;
			}
			// Testing the range by direction lets edges running up or down share the same
			// half-open rule.
			if (startY < endY)
			{
				if (scanline < startY || scanline >= endY)
				{
					return false;
				}
			}
			else if (scanline < endY || scanline >= startY)
			{
				return false;
			}
			// Linear interpolation along the edge; on a miss intersectionX is left as it was.
			intersectionX = startX + (endX - startX) * (scanline - startY) / (endY - startY);
			return true;
		}

		#endregion

		#region Internal functions

		/// <summary>
		/// Function-based shading onto a strip surface of int rows: each device pixel is mapped
		/// back into shading space and, when it falls inside the Domain rectangle, the shading
		/// function is evaluated there and converted to RGB. There is no lookup table here because
		/// the colour depends on two coordinates, so each covered pixel costs one function call and
		/// one conversion.
		/// </summary>
		internal static void RenderFunctionShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int threadId)
		{
			PdfMatrix inverseMatrix = GetPatternInverseMatrix(shading, transform);
			if (inverseMatrix == null)
			{
				return;
			}
			// Domain is [xmin xmax ymin ymax]; without one the unit square is used, and a Domain
			// with fewer than four numbers ends the render with nothing drawn.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double minX = domain.GetElementAsNumber(0);
			double maxX = domain.GetElementAsNumber(1);
			double minY = domain.GetElementAsNumber(2);
			double maxY = domain.GetElementAsNumber(3);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double[] point = new double[2];
			byte[] rgba = new byte[4];
			// Alpha is placed in slot 3 once, before the loop, so each copied pixel carries it as
			// long as the RGB conversion fills only the first three bytes.
			rgba[3] = (byte)alpha;
			// Strip bitmap is indexed bitmap[row][column], one int per pixel.
			int[][] bitmap = surface.Bitmap;
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					double tx = j;
					double ty = i;
					// The integer column and row are mapped as they stand, with no half-pixel
					// offset.
					inverseMatrix.TransformPoint(ref tx, ref ty);
					// Inclusive bounds on both axes; pixels outside the Domain are skipped and
					// keep their previous value.
					if (!(tx < minX) && !(tx > maxX) && !(ty < minY) && !(ty > maxY))
					{
						point[0] = tx;
						point[1] = ty;
						double[] components = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, threadId);
						// Packs as 0xAARRGGBB: alpha 255, red 10, green 20, blue 30 give
						// 0xFF0A141E; alpha is shifted as given, so it is expected in 0..255.
						bitmap[i][j] = (alpha << 24) + ((int)rgba[0] << 16) + ((int)rgba[1] << 8) + (int)rgba[2];
					}
				}
			}
		}

		/// <summary>
		/// Same mapping and Domain test as the int strip overload, but each row is a byte array
		/// with four bytes per pixel in red, green, blue, alpha order.
		/// </summary>
		internal static void RenderFunctionShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int threadId)
		{
			PdfMatrix inverseMatrix = GetPatternInverseMatrix(shading, transform);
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
					double tx = j;
					double ty = i;
					inverseMatrix.TransformPoint(ref tx, ref ty);
					if (!(tx < minX) && !(tx > maxX) && !(ty < minY) && !(ty > maxY))
					{
						point[0] = tx;
						point[1] = ty;
						double[] components = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, threadId);
						// Copies the converted RGB bytes plus the preset alpha to byte offset j*4
						// of row i; column 3 lands at offset 12.
						Buffer.BlockCopy(rgba, 0, bitmap[i], j * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial shading: colour varies along the segment from (x0,y0) to (x1,y1) in Coords. A
		/// 256-entry table is sampled from the shading function across the Domain, then each device
		/// pixel is mapped back through the inverted transform, projected onto the segment, and the
		/// projection scaled to a table index. Pixels before the start or past the end get the end
		/// colour only when the matching Extend flag is set, otherwise they are skipped.
		/// </summary>
		internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int threadId)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Fewer than four coordinates gives no axis, so nothing is drawn.
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double t0 = 0.0;
			double t1 = 1.0;
			// Domain gives the parameter values at the two ends of the axis, 0 and 1 by default;
			// only its first two numbers are read.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// Dividing the dot product by this squared length yields the fraction of the way along
			// the axis without needing a square root.
			double lengthSquared = dx * dx + dy * dy;
			// Pixel positions are mapped into the space of Coords by the inverse of the transform.
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			int[][] bitmap = surface.Bitmap;
			// Int pixels are laid out blue, green, red, alpha in memory, which on a little-endian
			// machine reads as the same 0xAARRGGBB value the function shading packs.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				// Entry i samples the domain at t0 + (t1 - t0) * i / 256, so entry 0 is t0 and
				// entry 255 falls just short of t1; with the default domain entry 128 is t = 0.5.
				input[0] = (t1 - t0) * (double)i / ColorTableSize + t0;
				double[] components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, threadId);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double tx = k;
					double ty = j;
					inverseMatrix.TransformPoint(ref tx, ref ty);
					// Projection onto the axis as a fraction of its length, scaled by 255 and
					// truncated. Example: axis (0,0)-(100,0), pixel mapped to (50,7): (50*100 +
					// 7*0) / 10000 = 0.5, times 255 is 127.5, index 127. Truncation toward zero
					// turns fractions above -1/255 into index 0, drawn even without Extend.
					int index = (int)(((tx - x0) * dx + (ty - y0) * dy) / lengthSquared * 255.0);
					// Index below zero lies before the start point and 256 or more past the end;
					// with the matching Extend flag the nearest end colour is used, otherwise the
					// pixel is left as it was.
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// Buffer.BlockCopy counts in bytes, so byte offset k*4 in the int row
					// addresses int element k.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same algorithm as the int strip axial renderer; only the table byte order changes to
		/// red, green, blue, alpha to match the byte rows.
		/// </summary>
		internal static void RenderAxialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int threadId)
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
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				input[0] = (t1 - t0) * (double)i / ColorTableSize + t0;
				double[] components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, threadId);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double tx = k;
					double ty = j;
					inverseMatrix.TransformPoint(ref tx, ref ty);
					int index = (int)(((tx - x0) * dx + (ty - y0) * dy) / lengthSquared * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// Byte offset k*4 is pixel k in a row of four-byte pixels.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading between the start circle (x0,y0,r0) and end circle (x1,y1,r1) in Coords.
		/// For each device pixel it solves for the parameter t of the interpolated circle passing
		/// through that pixel, picks one root, and maps t into a 256-entry table built as in the
		/// axial renderer. Pixels with no real solution, a negative interpolated radius, or t
		/// outside 0..1 without the matching Extend flag are skipped.
		/// </summary>
		internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int threadId)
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
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			// Leading coefficient of the quadratic in t, |c1 - c0|² - (r1 - r0)²; it depends only
			// on the circles, so it is computed once, and zero makes the equation linear.
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			bool endInsideStart = false;
			// True when the end circle lies strictly inside the start circle, i.e. the centre
			// distance is less than r0 - r1; the root choice below differs in that case.
			if (r0 > r1 && Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				endInsideStart = true;
			}
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				input[0] = (t1 - t0) * (double)i / ColorTableSize + t0;
				double[] components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, threadId);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double tx = k;
					double ty = j;
					inverseMatrix.TransformPoint(ref tx, ref ty);
					// From |p - c(t)|² = r(t)² with c(t) = c0 + t(c1 - c0) and r(t) = r0 + t(r1 -
					// r0), expanding gives A t² + B t + C = 0; this is B for the mapped pixel p.
					double quadB = -2.0 * ((tx - x0) * (x1 - x0) + (ty - y0) * (y1 - y0) + r0 * (r1 - r0));
					// C is zero when the pixel lies on the start circle and negative inside it.
					double quadC = (tx - x0) * (tx - x0) + (ty - y0) * (ty - y0) - r0 * r0;
					double t;
					// With A zero the quadratic reduces to B t + C = 0.
					if (quadA == 0.0)
					{
						t = 0.0 - quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4.0 * quadA * quadC;
						// A negative discriminant means no interpolated circle passes through this
						// pixel, so it stays unpainted.
						if (discriminant < 0.0)
						{
							continue;
						}
						double sqrtDiscriminant = Math.Sqrt(discriminant);
						double tLow;
						double tHigh;
						// Dividing by a negative 2A swaps which formula yields the larger root, so
						// the two branches keep tLow no greater than tHigh.
						if (quadA > 0.0)
						{
							tLow = (0.0 - quadB - sqrtDiscriminant) / (2.0 * quadA);
							tHigh = (0.0 - quadB + sqrtDiscriminant) / (2.0 * quadA);
						}
						else
						{
							tHigh = (0.0 - quadB - sqrtDiscriminant) / (2.0 * quadA);
							tLow = (0.0 - quadB + sqrtDiscriminant) / (2.0 * quadA);
						}
						// With the end circle inside the start, the smaller root is taken when it
						// is non-negative or the start is extended, else the larger; otherwise the
						// larger root wins when it is at most 1 or the end is extended. Example:
						// r0 = 0, r1 = 10, shared centre, pixel (5,0): A = -100, B = 0, C = 25,
						// discriminant 10000, tHigh = 0.5, tLow = -0.5, so t = 0.5.
						if (endInsideStart)
						{
							if (tLow >= 0.0 || shading.Extend[0])
							{
								t = tLow;
							}
							else
							{
								t = tHigh;
							}
						}
						else if (tHigh <= 1.0 || shading.Extend[1])
						{
							t = tHigh;
						}
						else
						{
							t = tLow;
						}
						// Roots whose circle would have a negative radius are not part of the
						// shading and are skipped.
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					// t = 0.5 gives index 127; t outside 0..1 lands outside 0..255 and goes to the
					// Extend checks, while values in (-1/255, 0) truncate to 0.
					int index = (int)(t * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// Four table bytes for the index go to int element k of row j.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same solver and root choice as the int strip radial renderer, writing red, green, blue,
		/// alpha byte pixels.
		/// </summary>
		internal static void RenderRadialShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int threadId)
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
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			bool endInsideStart = false;
			if (r0 > r1 && Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				endInsideStart = true;
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < ColorTableSize; i++)
			{
				input[0] = (t1 - t0) * (double)i / ColorTableSize + t0;
				double[] components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, threadId);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < width; k++)
				{
					double tx = k;
					double ty = j;
					inverseMatrix.TransformPoint(ref tx, ref ty);
					double quadB = -2.0 * ((tx - x0) * (x1 - x0) + (ty - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadC = (tx - x0) * (tx - x0) + (ty - y0) * (ty - y0) - r0 * r0;
					double t;
					if (quadA == 0.0)
					{
						t = 0.0 - quadC / quadB;
					}
					else
					{
						double discriminant = quadB * quadB - 4.0 * quadA * quadC;
						if (discriminant < 0.0)
						{
							continue;
						}
						double sqrtDiscriminant = Math.Sqrt(discriminant);
						double tLow;
						double tHigh;
						if (quadA > 0.0)
						{
							tLow = (0.0 - quadB - sqrtDiscriminant) / (2.0 * quadA);
							tHigh = (0.0 - quadB + sqrtDiscriminant) / (2.0 * quadA);
						}
						else
						{
							tHigh = (0.0 - quadB - sqrtDiscriminant) / (2.0 * quadA);
							tLow = (0.0 - quadB + sqrtDiscriminant) / (2.0 * quadA);
						}
						if (endInsideStart)
						{
							if (tLow >= 0.0 || shading.Extend[0])
							{
								t = tLow;
							}
							else
							{
								t = tHigh;
							}
						}
						else if (tHigh <= 1.0 || shading.Extend[1])
						{
							t = tHigh;
						}
						else
						{
							t = tLow;
						}
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					int index = (int)(t * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= ColorTableSize)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh: vertices are read one at a time, each with an edge flag. Flag 0
		/// starts a new triangle and reads two more vertices; flag 1 joins the previous triangle's
		/// last two vertices with the new one; any other flag keeps the previous first and last
		/// vertices. Each pass of the loop fills one triangle.
		/// </summary>
		internal static void RenderFreeFormMeshShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int threadId)
		{
			MeshShadingReader meshReader = new MeshShadingReader();
			// If Init returns false nothing is drawn.
			if (!meshReader.Init(shading))
			{
				return;
			}
			// Three distinct starting vertices give the reads for a flag-0 triangle objects to
			// fill.
			MeshVertex[] triangle = new MeshVertex[] { new MeshVertex(), new MeshVertex(), new MeshVertex() };
			while (!meshReader.EndOfData)
			{
				MeshVertex vertex = new MeshVertex();
				// transform is handed to the reader, and FillTriangle treats the returned X and Y
				// as device pixel coordinates.
				int edgeFlag = meshReader.ReadVertex(vertex, transform, threadId);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						// The next two vertices are filled in place into the existing slots; their
						// edge flags are not used.
						meshReader.ReadVertex(triangle[i], transform, threadId);
					}
				}
				else
				{
					if (edgeFlag == 1)
					{
						// Slots are shifted by reference, so one vertex object can appear in
						// successive triangles; each triangle is fully drawn before the next read.
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Identical triangle assembly to the int strip version; only FillTriangle's pixel format
		/// differs.
		/// </summary>
		internal static void RenderFreeFormMeshShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int threadId)
		{
			MeshShadingReader meshReader = new MeshShadingReader();
			if (!meshReader.Init(shading))
			{
				return;
			}
			MeshVertex[] triangle = new MeshVertex[] { new MeshVertex(), new MeshVertex(), new MeshVertex() };
			while (!meshReader.EndOfData)
			{
				MeshVertex vertex = new MeshVertex();
				int edgeFlag = meshReader.ReadVertex(vertex, transform, threadId);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.ReadVertex(triangle[i], transform, threadId);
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
		/// Lattice mesh: vertices arrive in rows of VerticesPerRow, and each pair of consecutive
		/// rows is split into two triangles per cell. The rows array holds two rows back to back
		/// and the halves swap roles after each pass, so only two rows are kept. Reading stops at
		/// the first row ReadVertices cannot fill, so a lattice with a single row draws nothing.
		/// </summary>
		internal static void RenderLatticeMeshShading(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int threadId)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			// A missing VerticesPerRow, or one below 2, leaves no cells to draw.
			if (verticesPerRow < 2)
			{
				return;
			}
			MeshShadingReader meshReader = new MeshShadingReader();
			if (!meshReader.Init(shading))
			{
				return;
			}
			MeshVertex[] rows = new MeshVertex[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new MeshVertex();
			}
			// The first row goes into the first half; if it cannot be read there is nothing to
			// draw.
			if (!meshReader.ReadVertices(rows, 0, verticesPerRow, transform, threadId))
			{
				return;
			}
			int current = 0;
			while (true)
			{
				// current selects the half holding the older row; the new row overwrites the other
				// half, whose row was finished a pass earlier.
				int currentRowStart = current * verticesPerRow;
				int nextRowStart = (1 - current) * verticesPerRow;
				if (!meshReader.ReadVertices(rows, nextRowStart, verticesPerRow, transform, threadId))
				{
					break;
				}
				MeshVertex[] triangle = new MeshVertex[3];
				// Cell between columns j-1 and j is split along the diagonal from (current row, j)
				// to (next row, j-1), first with (current, j-1), then with (next, j). Example with
				// 3 per row and current = 0: j = 1 uses rows[1], rows[3], rows[0], then rows[1],
				// rows[3], rows[4].
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentRowStart + j];
					triangle[1] = rows[nextRowStart + j - 1];
					triangle[2] = rows[currentRowStart + j - 1];
					FillTriangle(surface, alpha, triangle);
					// Reusing the array is fine because FillTriangle reads the vertices only
					// during the call.
					triangle[2] = rows[nextRowStart + j];
					FillTriangle(surface, alpha, triangle);
				}
				// The row just read becomes the current row for the next pass.
				current = 1 - current;
			}
		}

		/// <summary>
		/// Same two-row alternation and cell splitting as the int strip lattice renderer.
		/// </summary>
		internal static void RenderLatticeMeshShading(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int threadId)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}
			MeshShadingReader meshReader = new MeshShadingReader();
			if (!meshReader.Init(shading))
			{
				return;
			}
			MeshVertex[] rows = new MeshVertex[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new MeshVertex();
			}
			if (!meshReader.ReadVertices(rows, 0, verticesPerRow, transform, threadId))
			{
				return;
			}
			int current = 0;
			while (true)
			{
				int currentRowStart = current * verticesPerRow;
				int nextRowStart = (1 - current) * verticesPerRow;
				if (!meshReader.ReadVertices(rows, nextRowStart, verticesPerRow, transform, threadId))
				{
					break;
				}
				MeshVertex[] triangle = new MeshVertex[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentRowStart + j];
					triangle[1] = rows[nextRowStart + j - 1];
					triangle[2] = rows[currentRowStart + j - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextRowStart + j];
					FillTriangle(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		/// <summary>
		/// Fills one colour-interpolated triangle on a strip surface of int rows. For each row
		/// between the lowest and highest vertex y, clipped to the surface, it finds where the row
		/// crosses two edges, interpolates vertex colours along those edges, then steps the colour
		/// linearly across the span, writing one pixel per column. Vertex colours are treated as
		/// fractions and scaled by 255 when written.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, MeshVertex[] vertices)
		{
			double minY = vertices[0].Y;
			double maxY = vertices[0].Y;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].Y)
				{
					minY = vertices[i].Y;
				}
				if (maxY < vertices[i].Y)
				{
					maxY = vertices[i].Y;
				}
			}
			// A triangle whose vertices all share one y has no area to scan.
			if (minY == maxY)
			{
				return;
			}
			// Floor and ceiling widen the range to whole rows; the last row usually gets no hits
			// because IntersectScanline excludes each edge's upper end.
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
			// Int layout blue, green, red, alpha, as in the axial and radial tables.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			var bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			// Rows past the bottom are dropped; rows above the top were already clamped to 0.
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int j = startRow; j <= endRow; j++)
			{
				int hits = 0;
				// Each edge is tested in turn; hits counts crossings so far and is also the slot
				// for the next one.
				for (int k = 0; k < 3; k++)
				{
					MeshVertex from = vertices[k];
					MeshVertex to = vertices[(k + 1) % 3];
					if (IntersectScanline(j, from.X, from.Y, to.X, to.Y, ref edgeX[hits]))
					{
						// Colour at the crossing uses the same fraction (j - from.Y)/(to.Y -
						// from.Y) as x; IntersectScanline already rejected horizontal edges, so
						// the divisor is not zero.
						edgeRed[hits] = from.Red + (to.Red - from.Red) * (double)(j - from.Y) / (double)(to.Y - from.Y);
						edgeGreen[hits] = from.Green + (to.Green - from.Green) * (double)(j - from.Y) / (double)(to.Y - from.Y);
						edgeBlue[hits] = from.Blue + (to.Blue - from.Blue) * (double)(j - from.Y) / (double)(to.Y - from.Y);
						hits++;
					}
				}
				// Only an entry and exit pair is drawn; rows giving any other count are skipped.
				if (hits != 2)
				{
					continue;
				}
				int left;
				int right;
				int leftEdge;
				int rightEdge;
				// Crossings are ordered left to right, with floor and ceiling widening the span
				// over both partial pixels. Example: crossings 2.3 and 7.6 give left 2, right 8,
				// six pixels.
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
				// Clipping moves only the loop bounds; left and right stay as computed so the
				// colour step and start colour still match the full span when it is cut at the
				// surface edge.
				if (startX < 0)
				{
					startX = 0;
				}
				if (endX > width)
				{
					endX = width;
				}
				// Per-pixel colour change across the whole span from left to right.
				double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(right - left);
				double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(right - left);
				double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(right - left);
				// Colour at startX, advanced startX - left steps from the left edge.
				double red = edgeRed[leftEdge] + (double)(startX - left) * redStep;
				double green = edgeGreen[leftEdge] + (double)(startX - left) * greenStep;
				double blue = edgeBlue[leftEdge] + (double)(startX - left) * blueStep;
				for (int l = startX; l < endX; l++)
				{
					// The step is added before writing, so pixel l receives the colour for l -
					// left + 1 steps; with red 0 to 0.6 over left 2, right 8, pixel 2 gets 0.1.
					red += redStep;
					green += greenStep;
					blue += blueStep;
					// Scale to 0..255 and round to nearest: 0.5 becomes 128.
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					// Pixel l of row j starts at byte l*4.
					Buffer.BlockCopy(pixel, 0, bitmap[j], l * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same scan as the int strip FillTriangle, writing red, green, blue, alpha bytes.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, MeshVertex[] vertices)
		{
			double minY = vertices[0].Y;
			double maxY = vertices[0].Y;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].Y)
				{
					minY = vertices[i].Y;
				}
				if (maxY < vertices[i].Y)
				{
					maxY = vertices[i].Y;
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
			var bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int j = startRow; j <= endRow; j++)
			{
				int hits = 0;
				for (int k = 0; k < 3; k++)
				{
					MeshVertex from = vertices[k];
					MeshVertex to = vertices[(k + 1) % 3];
					if (IntersectScanline(j, from.X, from.Y, to.X, to.Y, ref edgeX[hits]))
					{
						edgeRed[hits] = from.Red + (to.Red - from.Red) * (double)(j - from.Y) / (double)(to.Y - from.Y);
						edgeGreen[hits] = from.Green + (to.Green - from.Green) * (double)(j - from.Y) / (double)(to.Y - from.Y);
						edgeBlue[hits] = from.Blue + (to.Blue - from.Blue) * (double)(j - from.Y) / (double)(to.Y - from.Y);
						hits++;
					}
				}
				if (hits != 2)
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

		#endregion

		#region Overloaded internal functions

		/// <summary>
		/// Function shading onto a flat surface, where one array holds all rows and pixel (column,
		/// row) is element row*width + column. The concrete surface type selects int packing or
		/// four-byte RGBA copies; any other surface type is left untouched.
		/// </summary>
		internal static void RenderFunctionShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int threadId)
		{
			PdfMatrix inverseMatrix = GetPatternInverseMatrix(shading, transform);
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
			int width = (int)surface.Width;
			int height = (int)surface.Height;
			double[] point = new double[2];
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			if (surface is PdfIntRenderingSurface pdfIntRenderingSurface)
			{
				int[] intBitmap = pdfIntRenderingSurface.Bitmap;
				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						double tx = j;
						double ty = i;
						inverseMatrix.TransformPoint(ref tx, ref ty);
						if (!(tx < minX) && !(tx > maxX) && !(ty < minY) && !(ty > maxY))
						{
							point[0] = tx;
							point[1] = ty;
							double[] components = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, threadId);
							// Same 0xAARRGGBB packing as the strip version, at flat index i*width
							// + j.
							intBitmap[i * width + j] = (alpha << 24) + ((int)rgba[0] << 16) + ((int)rgba[1] << 8) + (int)rgba[2];
						}
					}
				}
				return;
			}
			if (surface is PdfByteRenderingSurface pdfByteRenderingSurface)
			{
				byte[] byteBitmap = pdfByteRenderingSurface.Bitmap;
				for (int k = 0; k < height; k++)
				{
					for (int l = 0; l < width; l++)
					{
						double tx = l;
						double ty = k;
						inverseMatrix.TransformPoint(ref tx, ref ty);
						if (!(tx < minX) && !(tx > maxX) && !(ty < minY) && !(ty > maxY))
						{
							point[0] = tx;
							point[1] = ty;
							double[] components = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, threadId);
							// (k*width + l)*4 is the byte offset of the pixel in the single
							// buffer; row 2, column 3 of a 10-wide image starts at 92.
							Buffer.BlockCopy(rgba, 0, byteBitmap, (k * width + l) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading onto a flat surface, with the same table sampling, projection and Extend
		/// handling as the strip overloads. The surface type decides both the bitmap and the table
		/// byte order; an unrecognised surface leaves bitmap null and nothing is drawn.
		/// </summary>
		internal static void RenderAxialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int threadId)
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
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			int width = (int)surface.Width;
			int height = (int)surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			// Held as Array so a single Buffer.BlockCopy call serves both int[] and byte[], since
			// BlockCopy works on primitive arrays in bytes.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			if (surface is PdfIntRenderingSurface pdfIntRenderingSurface)
			{
				bitmap = pdfIntRenderingSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface pdfByteRenderingSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				bitmap = pdfByteRenderingSurface.Bitmap;
			}
			if (bitmap != null)
			{
				double[] input = new double[1];
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < ColorTableSize; i++)
				{
					input[0] = (t1 - t0) * (double)i / ColorTableSize + t0;
					double[] components = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, threadId);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int j = 0; j < height; j++)
				{
					for (int k = 0; k < width; k++)
					{
						double tx = k;
						double ty = j;
						inverseMatrix.TransformPoint(ref tx, ref ty);
						int index = (int)(((tx - x0) * dx + (ty - y0) * dy) / lengthSquared * 255.0);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						else if (index >= ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						// Byte offset (j*width + k)*4 addresses pixel k of row j for both array
						// types, since an int is four bytes.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (j * width + k) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading onto a flat surface: same quadratic solve and root choice as the strip
		/// overloads, with the surface type selecting array and byte order and unrecognised surface
		/// types drawing nothing.
		/// </summary>
		internal static void RenderRadialShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int threadId)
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
			double t0 = 0.0;
			double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}
			double quadA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = (int)surface.Width;
			int height = (int)surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(transform);
			inverseMatrix.Invert();
			bool endInsideStart = false;
			if (r0 > r1 && Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				endInsideStart = true;
			}
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			if (surface is PdfIntRenderingSurface pdfIntRenderingSurface)
			{
				bitmap = pdfIntRenderingSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface pdfByteRenderingSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				bitmap = pdfByteRenderingSurface.Bitmap;
			}
			if (bitmap != null)
			{
				double[] input = new double[1];
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < ColorTableSize; i++)
				{
					input[0] = (t1 - t0) * (double)i / ColorTableSize + t0;
					double[] components = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, threadId);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}
				for (int j = 0; j < height; j++)
				{
					for (int k = 0; k < width; k++)
					{
						double tx = k;
						double ty = j;
						inverseMatrix.TransformPoint(ref tx, ref ty);
						double quadB = -2.0 * ((tx - x0) * (x1 - x0) + (ty - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadC = (tx - x0) * (tx - x0) + (ty - y0) * (ty - y0) - r0 * r0;
						double t;
						if (quadA == 0.0)
						{
							t = 0.0 - quadC / quadB;
						}
						else
						{
							double discriminant = quadB * quadB - 4.0 * quadA * quadC;
							if (discriminant < 0.0)
							{
								continue;
							}
							double sqrtDiscriminant = Math.Sqrt(discriminant);
							double tLow;
							double tHigh;
							if (quadA > 0.0)
							{
								tLow = (0.0 - quadB - sqrtDiscriminant) / (2.0 * quadA);
								tHigh = (0.0 - quadB + sqrtDiscriminant) / (2.0 * quadA);
							}
							else
							{
								tHigh = (0.0 - quadB - sqrtDiscriminant) / (2.0 * quadA);
								tLow = (0.0 - quadB + sqrtDiscriminant) / (2.0 * quadA);
							}
							if (endInsideStart)
							{
								if (tLow >= 0.0 || shading.Extend[0])
								{
									t = tLow;
								}
								else
								{
									t = tHigh;
								}
							}
							else if (tHigh <= 1.0 || shading.Extend[1])
							{
								t = tHigh;
							}
							else
							{
								t = tLow;
							}
							if (r0 + t * (r1 - r0) < 0.0)
							{
								continue;
							}
						}
						int index = (int)(t * 255.0);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							index = 0;
						}
						if (index >= ColorTableSize)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							index = 255;
						}
						// Same flat byte offset as in the axial renderer.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (j * width + k) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form mesh onto a flat surface; triangle assembly matches the strip overloads and
		/// FillTriangle below handles the int or byte layout.
		/// </summary>
		internal static void RenderFreeFormMeshShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int threadId)
		{
			MeshShadingReader meshReader = new MeshShadingReader();
			if (!meshReader.Init(shading))
			{
				return;
			}
			MeshVertex[] triangle = new MeshVertex[] { new MeshVertex(), new MeshVertex(), new MeshVertex() };
			while (!meshReader.EndOfData)
			{
				MeshVertex vertex = new MeshVertex();
				int edgeFlag = meshReader.ReadVertex(vertex, transform, threadId);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.ReadVertex(triangle[i], transform, threadId);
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
		/// Lattice mesh onto a flat surface, with the same two-row alternation and cell splitting
		/// as the strip overloads.
		/// </summary>
		internal static void RenderLatticeMeshShading(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int threadId)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}
			MeshShadingReader meshReader = new MeshShadingReader();
			if (!meshReader.Init(shading))
			{
				return;
			}
			MeshVertex[] rows = new MeshVertex[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new MeshVertex();
			}
			if (!meshReader.ReadVertices(rows, 0, verticesPerRow, transform, threadId))
			{
				return;
			}
			int current = 0;
			while (true)
			{
				int currentRowStart = current * verticesPerRow;
				int nextRowStart = (1 - current) * verticesPerRow;
				if (!meshReader.ReadVertices(rows, nextRowStart, verticesPerRow, transform, threadId))
				{
					break;
				}
				MeshVertex[] triangle = new MeshVertex[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentRowStart + j];
					triangle[1] = rows[nextRowStart + j - 1];
					triangle[2] = rows[currentRowStart + j - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextRowStart + j];
					FillTriangle(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		/// <summary>
		/// Scan-fills a triangle into a flat surface, choosing the array and byte order from the
		/// surface type as the flat render methods do, with the same row, edge and span logic as
		/// the strip versions.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, MeshVertex[] vertices)
		{
			double minY = vertices[0].Y;
			double maxY = vertices[0].Y;
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].Y)
				{
					minY = vertices[i].Y;
				}
				if (maxY < vertices[i].Y)
				{
					maxY = vertices[i].Y;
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
			int width = (int)surface.Width;
			int height = (int)surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			// Held as Array so one BlockCopy call serves both int[] and byte[] buffers.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			if (surface is PdfIntRenderingSurface pdfIntRenderingSurface)
			{
				bitmap = pdfIntRenderingSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface pdfByteRenderingSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				bitmap = pdfByteRenderingSurface.Bitmap;
			}
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int j = startRow; j <= endRow; j++)
			{
				int hits = 0;
				for (int k = 0; k < 3; k++)
				{
					MeshVertex from = vertices[k];
					MeshVertex to = vertices[(k + 1) % 3];
					if (IntersectScanline(j, from.X, from.Y, to.X, to.Y, ref edgeX[hits]))
					{
						edgeRed[hits] = from.Red + (to.Red - from.Red) * (double)(j - from.Y) / (double)(to.Y - from.Y);
						edgeGreen[hits] = from.Green + (to.Green - from.Green) * (double)(j - from.Y) / (double)(to.Y - from.Y);
						edgeBlue[hits] = from.Blue + (to.Blue - from.Blue) * (double)(j - from.Y) / (double)(to.Y - from.Y);
						hits++;
					}
				}
				if (hits != 2)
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
					// Flat byte offset of pixel l in row j; an int pixel occupies four bytes, just
					// like a byte pixel.
					Buffer.BlockCopy(pixel, 0, bitmap, (j * width + l) * 4, 4);
				}
			}
		}

		#endregion
	}
}
