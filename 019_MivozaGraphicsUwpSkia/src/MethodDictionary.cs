/*
 * Rasterizes PDF shadings (function-based, axial, radial, free-form and lattice triangle meshes)
 * into pixel buffers. Each kind has three overloads: strip surfaces whose rows are jagged int
 * arrays holding packed ARGB, strip surfaces whose rows are byte arrays in R, G, B, A order, and a
 * general surface whose flat int or byte array is picked by its runtime type. The function-based
 * renderer maps every device pixel back through BuildMemory and evaluates the shading there. Axial
 * and radial renderers first fill a 256-entry colour table across the Domain and then index it per
 * pixel. Mesh renderers read vertices through PageAttribute, assemble triangles and pass them to
 * ConnectIcon, which scan-converts each triangle with HideToolbox and interpolates colour
 * linearly.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
	// Renders shadings into rendering surfaces.
	internal class MethodDictionary
	{
		/// <summary>
		/// Number of entries in the axial and radial colour tables, four bytes each, which is why
		/// those tables are 1024 bytes long; it bounds the table-building loop and is the threshold
		/// above which an index counts as past the end of the shading.
		/// </summary>
		internal const int dataDisposed = 256;

		/// <summary>
		/// Every member is static, so an instance carries no state.
		/// </summary>
		public MethodDictionary()
		{
		}

		// Builds the matrix that maps device pixels into the shading space.
		//
		// shading    - The shading.
		// pageMatrix - The current transformation matrix.
		//
		// Return Value:
		//     The PDF matrix.
		private static PdfMatrix BuildMemory(GraphicShading shading, PdfMatrix pageMatrix)
		{
			// A default-constructed matrix is used when the shading dictionary has no Matrix
			// array; otherwise its first six elements are passed to the constructor in order.
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			// The page matrix is inverted to take a device pixel back to user space, and the
			// shading matrix is inverted to take user space into shading space.
			PdfMatrix result = new PdfMatrix(pageMatrix);
			result.Invert();
			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			// The two inverses are combined into one matrix, so each pixel needs only one
			// TransformPoint call in the function-based renderers.
			result.Multiply(inverseShadingMatrix, true);
			return result;
		}

		// Computes where the edge (x1, y1)-(x2, y2) crosses the scan line y.
		private static bool HideToolbox(int y, double x1, double y1, double x2, double y2, ref double x)
		{
			// A horizontal edge has no single crossing with a row, and keeping it would divide by
			// zero below; the two edges meeting it cover that row instead.
			if (y1 == y2)
			{
				return false;
			}

			// Each edge covers the half-open range from its lower y up to, but not including, its
			// upper y, whichever way it runs. A row through a vertex that two edges share is
			// therefore counted once, which keeps the crossing count at two. Example: the edge
			// (0,0)-(10,10) reports y = 0 but not y = 10.
			if (y1 < y2)
			{
				if ((double)y < y1 || (double)y >= y2)
				{
					return false;
				}
			}
			else if ((double)y < y2 || (double)y >= y1)
			{
				return false;
			}

			// Linear interpolation along the edge, valid for either direction. Example: edge
			// (0,0)-(10,20) at y = 5 gives x = 0 + 10 * 5 / 20 = 2.5.
			x = x1 + (x2 - x1) * (double)(y - y1) / (y2 - y1);
			return true;
		}

		// Renders a function based shading.
		//
		// shading      - The shading.
		// surface      - The rendering surface.
		// matrix       - The current transformation matrix.
		// alpha        - The alpha value.
		// colorOptions - The color conversion options.
		internal static void DisconnectCommand(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			// Matrix taking device pixel coordinates straight into shading space, built once for
			// the whole surface.
			PdfMatrix pixelToShading = BuildMemory(shading, matrix);
			if (pixelToShading == null)
			{
				return;
			}

			// A missing Domain becomes [0 1 0 1]. Four numbers are needed for xmin, xmax, ymin and
			// ymax, so a shorter array draws nothing.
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
			double[] color;
			byte[] rgba = new byte[4];
			// The last slot of rgba holds the alpha; the packing below takes alpha straight from
			// the argument and reads only the first three bytes.
			rgba[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					// Each pixel is sampled at its integer coordinate, the pixel's corner rather
					// than its centre.
					pixelToShading.TransformPoint(ref x, ref y);
					// Pixels that map outside the Domain rectangle are skipped, so whatever the
					// surface already holds there stays visible.
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						// The same two-element point array is refilled for every pixel before the
						// shading function is evaluated at the shading-space coordinates.
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
						// Packs 0xAARRGGBB. Example: alpha 255 with red 255, green 128 and blue 0
						// gives 0xFFFF8000; when alpha is 128 or more the int is negative, but the
						// bit pattern is the same.
						bitmap[row][col] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}

		/// <summary>
		/// Same as the int overload, except each row is a byte array with four bytes per pixel,
		/// copied in the order the rgba buffer holds them.
		/// </summary>
		internal static void DisconnectCommand(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix pixelToShading = BuildMemory(shading, matrix);
			if (pixelToShading == null)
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
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					pixelToShading.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
						// The four bytes of rgba, with the alpha preset in the last slot, go to
						// byte offset col * 4 of the row.
						Buffer.BlockCopy(rgba, 0, bitmap[row], col * 4, 4);
					}
				}
			}
		}

		// Renders an axial shading.
		//
		// shading      - The shading.
		// surface      - The rendering surface.
		// matrix       - The current transformation matrix.
		// alpha        - The alpha value.
		// colorOptions - The color conversion options.
		internal static void OrderView(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			// Coords must supply the start point (x0, y0) and end point (x1, y1) of the axis;
			// otherwise nothing is drawn.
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
			// Only the first two Domain numbers are used; without at least two, t runs from 0 to
			// 1.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t0 = domain.GetElementAsNumber(0);
				t1 = domain.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// Squared axis length, the divisor that turns the dot product into a fraction of the
			// axis.
			double lengthSquared = dx * dx + dy * dy;
			// Pixels are mapped back into shading coordinates with the inverted matrix; the Matrix
			// entry of the shading dictionary is not read here.
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			int[][] bitmap = surface.Bitmap;
			// For int rows the bytes are laid out B, G, R, A so that a block copy into an int on a
			// little-endian machine reads as 0xAARRGGBB, the same packing the function-based
			// renderer uses.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] parameter = new double[1];
			double[] color;
			// Colour table holding dataDisposed entries of four bytes; the shading function is
			// evaluated 256 times here rather than once per pixel.
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < dataDisposed; i++)
			{
				// Entry i stands for parameter t0 + (t1 - t0) * i / 256. Example: with Domain [0
				// 1], entry 128 stands for 0.5 and entry 255 for about 0.996.
				parameter[0] = (t1 - t0) * (double)i / 256.0 + t0;
				color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					// Projects the pixel onto the axis: the dot product of (p - p0) with the axis
					// divided by its squared length gives 0 at the start point and 1 at the end
					// point, scaled by 255 and truncated. Example: axis (0,0)-(100,0) and a pixel
					// mapping to (50,7) give 0.5, index 127 (127.5 truncated).
					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					// The int cast truncates toward zero, so a fraction between -1/255 and 0 still
					// lands on index 0 and is drawn. Before the start, Extend[0] decides between
					// clamping to the first entry and leaving the pixel untouched.
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					else if (index >= dataDisposed)
					{
						// Past the end, Extend[1] decides between clamping to the last entry and
						// leaving the pixel untouched.
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					// Buffer.BlockCopy counts in bytes, so byte offset col * 4 in an int row is
					// element col.
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same as the int overload, except each row is a byte array and the table stores bytes in
		/// R, G, B, A order.
		/// </summary>
		internal static void OrderView(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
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
			double[] parameter = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < dataDisposed; i++)
			{
				parameter[0] = (t1 - t0) * (double)i / 256.0 + t0;
				color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					// Same projection as the int overload: a fraction of the axis scaled by 255
					// and truncated.
					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}
					else if (index >= dataDisposed)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		// Renders a radial shading.
		//
		// shading      - The shading.
		// surface      - The rendering surface.
		// matrix       - The current transformation matrix.
		// alpha        - The alpha value.
		// colorOptions - The color conversion options.
		internal static void ClosePartition(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords must supply both circles as x0 y0 r0 x1 y1 r1; otherwise nothing is drawn.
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

			// Leading coefficient of the quadratic in t. A point p lies on the circle with centre
			// c0 + t(c1 - c0) and radius r0 + t(r1 - r0) when |p - c(t)|^2 = r(t)^2, which expands
			// to quadratic t^2 + linear t + constant = 0. It depends only on the two circles, so
			// it is computed once.
			double quadratic = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool innerCircle = false;
			// Set when the second circle lies wholly inside the first: the centres are closer than
			// r0 - r1. Example: centres 3 apart with r0 = 10 and r1 = 4 gives 3 < 6.
			if (r0 > r1 && Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				innerCircle = true;
			}

			// Byte layout B, G, R, A for int rows, as in the axial renderer.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < dataDisposed; i++)
			{
				parameter[0] = (t1 - t0) * (double)i / 256.0 + t0;
				color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					// The per-pixel coefficients of the quadratic, from expanding |p - c0 - t(c1 -
					// c0)|^2 - (r0 + t(r1 - r0))^2 and collecting the t and constant terms.
					double linear = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double constant = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					// When the leading coefficient is zero the equation is linear and has the
					// single root -constant / linear.
					if (quadratic == 0.0)
					{
						t = -constant / linear;
					}
					else
					{
						// A negative discriminant means no circle of the family passes through the
						// pixel, so it is left untouched.
						double discriminant = linear * linear - 4.0 * quadratic * constant;
						if (discriminant < 0.0)
						{
							continue;
						}

						discriminant = Math.Sqrt(discriminant);
						double lowerRoot;
						double upperRoot;
						// Dividing by a negative leading coefficient swaps the two roots, so they
						// are reassigned so that lowerRoot never exceeds upperRoot.
						if (quadratic > 0.0)
						{
							lowerRoot = (0.0 - linear - discriminant) / (2.0 * quadratic);
							upperRoot = (0.0 - linear + discriminant) / (2.0 * quadratic);
						}
						else
						{
							upperRoot = (0.0 - linear - discriminant) / (2.0 * quadratic);
							lowerRoot = (0.0 - linear + discriminant) / (2.0 * quadratic);
						}

						// With the second circle inside the first, the smaller root is kept when
						// it is not negative or when Extend[0] allows it; otherwise the larger one
						// is used.
						if (innerCircle)
						{
							if (lowerRoot >= 0.0 || shading.Extend[0])
							{
								t = lowerRoot;
							}
							else
							{
								t = upperRoot;
							}
						}
						else if (upperRoot <= 1.0 || shading.Extend[1])
						{
							// Otherwise the larger root wins, since a later circle is painted over
							// earlier ones, unless it lies past 1 with Extend[1] off; then the
							// smaller root is tried. Worked case: centres both at (0,0), r0 = 0,
							// r1 = 100 and a pixel at (50,0) give quadratic -10000, linear 0 and
							// constant 2500, with roots 0.5 and -0.5, so t = 0.5 and index 127.
							t = upperRoot;
						}
						else
						{
							t = lowerRoot;
						}

						// A root that gives a negative radius names no real circle, so the pixel
						// is skipped.
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}

					// t is scaled by 255 and truncated; the colour table already maps each index
					// onto the Domain, so Domain never enters this step. Clamping and Extend then
					// work as in the axial renderer.
					int index = (int)(t * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}

						index = 0;
					}

					if (index >= dataDisposed)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same as the int overload, except each row is a byte array and the table stores bytes in
		/// R, G, B, A order.
		/// </summary>
		internal static void ClosePartition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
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

			double quadratic = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool innerCircle = false;
			if (r0 > r1 && Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				innerCircle = true;
			}

			// R, G, B, A byte order for byte rows.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			double[] color;
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < dataDisposed; i++)
			{
				parameter[0] = (t1 - t0) * (double)i / 256.0 + t0;
				color = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double x = (double)col;
					double y = (double)row;
					inverseMatrix.TransformPoint(ref x, ref y);
					double linear = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double constant = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					if (quadratic == 0.0)
					{
						t = -constant / linear;
					}
					else
					{
						double discriminant = linear * linear - 4.0 * quadratic * constant;
						if (discriminant < 0.0)
						{
							continue;
						}

						discriminant = Math.Sqrt(discriminant);
						double lowerRoot;
						double upperRoot;
						if (quadratic > 0.0)
						{
							lowerRoot = (0.0 - linear - discriminant) / (2.0 * quadratic);
							upperRoot = (0.0 - linear + discriminant) / (2.0 * quadratic);
						}
						else
						{
							upperRoot = (0.0 - linear - discriminant) / (2.0 * quadratic);
							lowerRoot = (0.0 - linear + discriminant) / (2.0 * quadratic);
						}

						if (innerCircle)
						{
							if (lowerRoot >= 0.0 || shading.Extend[0])
							{
								t = lowerRoot;
							}
							else
							{
								t = upperRoot;
							}
						}
						else if (upperRoot <= 1.0 || shading.Extend[1])
						{
							t = upperRoot;
						}
						else
						{
							t = lowerRoot;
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

					if (index >= dataDisposed)
					{
						if (!shading.Extend[1])
						{
							continue;
						}

						index = 255;
					}

					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		// Renders a free-form triangle mesh shading.
		//
		// shading      - The shading.
		// surface      - The rendering surface.
		// matrix       - The current transformation matrix.
		// alpha        - The alpha value.
		// colorOptions - The color conversion options.
		internal static void DisableAction(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PageAttribute meshReader = new PageAttribute();
			// If the reader cannot be prepared from the shading, nothing is drawn.
			if (!meshReader.ExtractContext(shading))
			{
				return;
			}

			// Three fresh vertices give the shift branches objects to move around even when the
			// first flag read is not zero.
			IconResolver[] triangle = new IconResolver[3]
			{
				new IconResolver(),
				new IconResolver(),
				new IconResolver()
			};
			// One vertex and its flag are read per pass, so each pass fills exactly one triangle.
			while (!meshReader.IncreaseDatabase)
			{
				IconResolver vertex = new IconResolver();
				// JoinPackage fills the vertex, and its return value is used as the vertex's edge
				// flag.
				int edgeFlag = meshReader.JoinPackage(vertex, matrix, colorOptions);
				// Flag 0 starts a new triangle from this vertex and the next two read; their own
				// return values are discarded. The two reads write into the objects already held
				// in slots 1 and 2, which no other slot references at that point.
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.JoinPackage(triangle[i], matrix, colorOptions);
					}
				}
				else
				{
					// Flag 1 keeps the edge between the previous second and third vertices: (a, b,
					// c) becomes (b, c, new). Any other nonzero flag keeps the first and third:
					// (a, b, c) becomes (a, c, new).
					if (edgeFlag == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				// The current triangle is filled at once, before the next read can change its
				// vertices.
				ConnectIcon(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Same as the int overload, but the triangles are filled through the byte-row ConnectIcon.
		/// </summary>
		internal static void DisableAction(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PageAttribute meshReader = new PageAttribute();
			if (!meshReader.ExtractContext(shading))
			{
				return;
			}

			IconResolver[] triangle = new IconResolver[3]
			{
				new IconResolver(),
				new IconResolver(),
				new IconResolver()
			};
			while (!meshReader.IncreaseDatabase)
			{
				IconResolver vertex = new IconResolver();
				int edgeFlag = meshReader.JoinPackage(vertex, matrix, colorOptions);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.JoinPackage(triangle[i], matrix, colorOptions);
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

				ConnectIcon(surface, alpha, triangle);
			}
		}

		// Renders a lattice-form triangle mesh shading.
		//
		// shading      - The shading.
		// surface      - The rendering surface.
		// matrix       - The current transformation matrix.
		// alpha        - The alpha value.
		// colorOptions - The color conversion options.
		internal static void DisableServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			// VerticesPerRow defaults to 0 when absent; at least two vertices per row are needed
			// to form a triangle, so fewer draws nothing.
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}

			PageAttribute meshReader = new PageAttribute();
			if (!meshReader.ExtractContext(shading))
			{
				return;
			}

			// Two rows of vertices are kept: one half of the array holds the current row and the
			// other half the next one.
			IconResolver[] vertices = new IconResolver[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new IconResolver();
			}

			// The first row is read into the lower half; if that read fails nothing is drawn.
			if (!meshReader.DeployTemplate(vertices, 0, verticesPerRow, matrix, colorOptions))
			{
				return;
			}

			int rowIndex = 0;
			while (true)
			{
				// rowIndex switches between 0 and 1, so the two halves take turns as current and
				// next row. Example: with 3 vertices per row the halves are 0..2 and 3..5.
				int currentOffset = rowIndex * verticesPerRow;
				int nextOffset = (1 - rowIndex) * verticesPerRow;
				// The next row overwrites the half whose triangles are already filled; the loop
				// ends when no further row can be read.
				if (!meshReader.DeployTemplate(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
				{
					break;
				}

				IconResolver[] triangle = new IconResolver[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					// Each cell between columns j - 1 and j is split into two triangles that share
					// the edge from current j to next j - 1. With 3 vertices per row, the first
					// pass fills (v1, v3, v0), (v1, v3, v4), (v2, v4, v1) and (v2, v4, v5).
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					ConnectIcon(surface, alpha, triangle);
					// Only the third slot changes, so the second triangle reuses the shared edge
					// held in slots 0 and 1.
					triangle[2] = vertices[nextOffset + j];
					ConnectIcon(surface, alpha, triangle);
				}

				// The row just read becomes the current row, and its old partner's storage is
				// reused for the following row.
				rowIndex = 1 - rowIndex;
			}
		}

		/// <summary>
		/// Same as the int overload, but the triangles are filled through the byte-row ConnectIcon.
		/// </summary>
		internal static void DisableServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}

			PageAttribute meshReader = new PageAttribute();
			if (!meshReader.ExtractContext(shading))
			{
				return;
			}

			IconResolver[] vertices = new IconResolver[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new IconResolver();
			}

			if (!meshReader.DeployTemplate(vertices, 0, verticesPerRow, matrix, colorOptions))
			{
				return;
			}

			int rowIndex = 0;
			while (true)
			{
				int currentOffset = rowIndex * verticesPerRow;
				int nextOffset = (1 - rowIndex) * verticesPerRow;
				if (!meshReader.DeployTemplate(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
				{
					break;
				}

				IconResolver[] triangle = new IconResolver[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					ConnectIcon(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + j];
					ConnectIcon(surface, alpha, triangle);
				}

				rowIndex = 1 - rowIndex;
			}
		}

		// Fills a Gouraud shaded triangle.
		//
		// surface  - The rendering surface.
		// alpha    - The alpha value.
		// vertices - The triangle vertices.
		private static void ConnectIcon(PdfStripRenderingSurface<int> surface, int alpha, IconResolver[] vertices)
		{
			// generatorToken is the vertex y coordinate here, since it is passed to HideToolbox as
			// y; the triangle's vertical extent comes from its smallest and largest value.
			double minY = vertices[0].generatorToken;
			double maxY = vertices[0].generatorToken;
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].generatorToken)
				{
					minY = vertices[i].generatorToken;
				}

				if (maxY < vertices[i].generatorToken)
				{
					maxY = vertices[i].generatorToken;
				}
			}

			// A triangle with no height covers no rows and would divide by zero in the edge
			// interpolation.
			if (minY == maxY)
			{
				return;
			}

			// Rows run from floor(minY) to ceil(maxY), clipped to the surface; rows outside the
			// triangle simply find no crossings.
			int startRow = (int)Math.Floor(minY);
			int endRow = (int)Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}

			int width = ((PdfRenderingSurface)surface).Width;
			int height = ((PdfRenderingSurface)surface).Height;
			byte[] pixel = new byte[4];
			// B, G, R, A byte order so the block copy into an int row reads as 0xAARRGGBB on a
			// little-endian machine.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			// endRow is inclusive, hence height - 1.
			if (endRow >= height)
			{
				endRow = height - 1;
			}

			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					IconResolver first = vertices[k];
					IconResolver second = vertices[(k + 1) % 3];
					// Each edge is tested against the row; dataDisposed of a vertex serves as its
					// x coordinate. Crossings are stored in order of discovery, so slot count is
					// the next free one.
					if (HideToolbox(row, first.dataDisposed, first.generatorToken, second.dataDisposed, second.generatorToken, ref edgeX[count]))
					{
						// The red, green and blue values (messageEnabled, lockList,
						// generatorPosition) are interpolated along the edge with the same
						// fraction of its height that gave the crossing x.
						edgeRed[count] = first.messageEnabled + (second.messageEnabled - first.messageEnabled) * (double)(row - first.generatorToken) / (second.generatorToken - first.generatorToken);
						edgeGreen[count] = first.lockList + (second.lockList - first.lockList) * (double)(row - first.generatorToken) / (second.generatorToken - first.generatorToken);
						edgeBlue[count] = first.generatorPosition + (second.generatorPosition - first.generatorPosition) * (double)(row - first.generatorToken) / (second.generatorToken - first.generatorToken);
						count++;
					}
				}

				// A row that only touches the triangle, such as the row at its top vertex where
				// every edge's range is exclusive, yields fewer than two crossings and is skipped.
				if (count != 2)
				{
					continue;
				}

				int left;
				int right;
				int leftIndex;
				int rightIndex;
				// Orders the two crossings left to right and remembers which slot holds each, so
				// the colours follow their crossings.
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

				// The span runs from floor(left) up to, but not including, ceil(right), clipped to
				// the surface width.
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

				// Per-pixel colour step across the unclipped span width. Example: left 0, right 4
				// and red running from 0 to 1 give a step of 0.25.
				double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (double)(right - left);
				double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (double)(right - left);
				double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (double)(right - left);
				// When the span was clipped on the left, the starting colour is advanced by the
				// skipped columns so colours stay aligned with the unclipped span.
				double red = edgeRed[leftIndex] + (double)(startX - left) * redStep;
				double green = edgeGreen[leftIndex] + (double)(startX - left) * greenStep;
				double blue = edgeBlue[leftIndex] + (double)(startX - left) * blueStep;
				for (int col = startX; col < endX; col++)
				{
					// The step is added before the write, so column startX already gets one step.
					// In the example above, column 0 gets red 0.25, written as (byte)(0.25 * 255 +
					// 0.5) = 64.
					red += redStep;
					green += greenStep;
					blue += blueStep;
					// Channels are scaled by 255 and rounded by adding 0.5 before the byte cast.
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same as the int overload, except each row is a byte array written in R, G, B, A order.
		/// </summary>
		private static void ConnectIcon(PdfStripRenderingSurface<byte> surface, int alpha, IconResolver[] vertices)
		{
			double minY = vertices[0].generatorToken;
			double maxY = vertices[0].generatorToken;
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].generatorToken)
				{
					minY = vertices[i].generatorToken;
				}

				if (maxY < vertices[i].generatorToken)
				{
					maxY = vertices[i].generatorToken;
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
			// R, G, B, A byte order for byte rows.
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
				for (int k = 0; k < 3; k++)
				{
					IconResolver first = vertices[k];
					IconResolver second = vertices[(k + 1) % 3];
					if (HideToolbox(row, first.dataDisposed, first.generatorToken, second.dataDisposed, second.generatorToken, ref edgeX[count]))
					{
						edgeRed[count] = first.messageEnabled + (second.messageEnabled - first.messageEnabled) * (double)(row - first.generatorToken) / (second.generatorToken - first.generatorToken);
						edgeGreen[count] = first.lockList + (second.lockList - first.lockList) * (double)(row - first.generatorToken) / (second.generatorToken - first.generatorToken);
						edgeBlue[count] = first.generatorPosition + (second.generatorPosition - first.generatorPosition) * (double)(row - first.generatorToken) / (second.generatorToken - first.generatorToken);
						count++;
					}
				}

				if (count != 2)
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

				double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (double)(right - left);
				double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (double)(right - left);
				double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (double)(right - left);
				double red = edgeRed[leftIndex] + (double)(startX - left) * redStep;
				double green = edgeGreen[leftIndex] + (double)(startX - left) * greenStep;
				double blue = edgeBlue[leftIndex] + (double)(startX - left) * blueStep;
				for (int col = startX; col < endX; col++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					Buffer.BlockCopy(pixel, 0, bitmap[row], col * 4, 4);
				}
			}
		}

		/// <summary>
		/// Function-based shading for a general surface: the pixel array is flat, pixel (col, row)
		/// sits at row * width + col, and the array type decides between packed ints and four bytes
		/// per pixel.
		/// </summary>
		internal static void DisconnectCommand(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix pixelToShading = BuildMemory(shading, matrix);
			if (pixelToShading == null)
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
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			// An int surface gets the same 0xAARRGGBB packing as the int strip overload.
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						pixelToShading.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
							// Flat index: row * width + col. Example: width 100, pixel (5, 2) goes
							// to element 205.
							bitmap[row * width + col] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}

				return;
			}

			// A byte surface holds four bytes per pixel; a surface of neither type receives
			// nothing.
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] bitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						pixelToShading.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
							// Byte offset (row * width + col) * 4. Example: width 100, pixel (5,
							// 2) starts at byte 820.
							Buffer.BlockCopy(rgba, 0, bitmap, (row * width + col) * 4, 4);
						}
					}
				}
			}
		}

		// Renders an axial shading.
		//
		// shading      - The shading.
		// surface      - The rendering surface.
		// matrix       - The current transformation matrix.
		// alpha        - The alpha value.
		// colorOptions - The color conversion options.
		internal static void OrderView(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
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

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			// Held as System.Array so one copy call serves both int and byte pixel arrays; it
			// stays null for any other surface type.
			System.Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			// The byte layout follows the surface type: B, G, R, A for int pixels and R, G, B, A
			// for byte pixels, matching the strip overloads.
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

			// Nothing is drawn when the surface is neither an int nor a byte surface.
			if (bitmap != null)
			{
				double[] parameter = new double[1];
				double[] color;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < dataDisposed; i++)
				{
					parameter[0] = (t1 - t0) * (double)i / 256.0 + t0;
					color = shading.CalculateColor(parameter);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
						if (index < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}

							index = 0;
						}
						else if (index >= dataDisposed)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

						// BlockCopy takes byte offsets for both array types, so (row * width +
						// col) * 4 addresses the same pixel in an int array and in a byte array.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}

		// Renders a radial shading.
		//
		// shading      - The shading.
		// surface      - The rendering surface.
		// matrix       - The current transformation matrix.
		// alpha        - The alpha value.
		// colorOptions - The color conversion options.
		internal static void ClosePartition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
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

			double quadratic = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool innerCircle = false;
			if (r0 > r1 && Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				innerCircle = true;
			}

			// Picks the pixel array and byte layout from the surface type as in the general axial
			// renderer; it stays null for any other surface.
			System.Array bitmap = null;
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

			// The root selection below is the same as in the strip overloads; only the destination
			// addressing differs.
			if (bitmap != null)
			{
				double[] parameter = new double[1];
				double[] color;
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];
				for (int i = 0; i < dataDisposed; i++)
				{
					parameter[0] = (t1 - t0) * (double)i / 256.0 + t0;
					color = shading.CalculateColor(parameter);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
					colorTable[4 * i + alphaIndex] = (byte)alpha;
					colorTable[4 * i + redIndex] = rgb[0];
					colorTable[4 * i + greenIndex] = rgb[1];
					colorTable[4 * i + blueIndex] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double x = (double)col;
						double y = (double)row;
						inverseMatrix.TransformPoint(ref x, ref y);
						double linear = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double constant = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double t;
						if (quadratic == 0.0)
						{
							t = -constant / linear;
						}
						else
						{
							double discriminant = linear * linear - 4.0 * quadratic * constant;
							if (discriminant < 0.0)
							{
								continue;
							}

							discriminant = Math.Sqrt(discriminant);
							double lowerRoot;
							double upperRoot;
							if (quadratic > 0.0)
							{
								lowerRoot = (0.0 - linear - discriminant) / (2.0 * quadratic);
								upperRoot = (0.0 - linear + discriminant) / (2.0 * quadratic);
							}
							else
							{
								upperRoot = (0.0 - linear - discriminant) / (2.0 * quadratic);
								lowerRoot = (0.0 - linear + discriminant) / (2.0 * quadratic);
							}

							if (innerCircle)
							{
								if (lowerRoot >= 0.0 || shading.Extend[0])
								{
									t = lowerRoot;
								}
								else
								{
									t = upperRoot;
								}
							}
							else if (upperRoot <= 1.0 || shading.Extend[1])
							{
								t = upperRoot;
							}
							else
							{
								t = lowerRoot;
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

						if (index >= dataDisposed)
						{
							if (!shading.Extend[1])
							{
								continue;
							}

							index = 255;
						}

						// Flat byte offset (row * width + col) * 4, valid for both array types.
						Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}

		// Renders a free-form triangle mesh shading.
		//
		// shading      - The shading.
		// surface      - The rendering surface.
		// matrix       - The current transformation matrix.
		// alpha        - The alpha value.
		// colorOptions - The color conversion options.
		internal static void DisableAction(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PageAttribute meshReader = new PageAttribute();
			if (!meshReader.ExtractContext(shading))
			{
				return;
			}

			IconResolver[] triangle = new IconResolver[3]
			{
				new IconResolver(),
				new IconResolver(),
				new IconResolver()
			};
			while (!meshReader.IncreaseDatabase)
			{
				IconResolver vertex = new IconResolver();
				int edgeFlag = meshReader.JoinPackage(vertex, matrix, colorOptions);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int i = 1; i < 3; i++)
					{
						meshReader.JoinPackage(triangle[i], matrix, colorOptions);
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

				// Resolves to the general ConnectIcon, which chooses the pixel layout from the
				// surface type for every triangle.
				ConnectIcon(surface, alpha, triangle);
			}
		}

		// Renders a lattice-form triangle mesh shading.
		//
		// shading      - The shading.
		// surface      - The rendering surface.
		// matrix       - The current transformation matrix.
		// alpha        - The alpha value.
		// colorOptions - The color conversion options.
		internal static void DisableServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			if (verticesPerRow < 2)
			{
				return;
			}

			PageAttribute meshReader = new PageAttribute();
			if (!meshReader.ExtractContext(shading))
			{
				return;
			}

			IconResolver[] vertices = new IconResolver[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new IconResolver();
			}

			if (!meshReader.DeployTemplate(vertices, 0, verticesPerRow, matrix, colorOptions))
			{
				return;
			}

			int rowIndex = 0;
			while (true)
			{
				int currentOffset = rowIndex * verticesPerRow;
				int nextOffset = (1 - rowIndex) * verticesPerRow;
				if (!meshReader.DeployTemplate(vertices, nextOffset, verticesPerRow, matrix, colorOptions))
				{
					break;
				}

				IconResolver[] triangle = new IconResolver[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = vertices[currentOffset + j];
					triangle[1] = vertices[nextOffset + j - 1];
					triangle[2] = vertices[currentOffset + j - 1];
					// Same two-triangles-per-cell split as the strip overloads, filled through the
					// general ConnectIcon.
					ConnectIcon(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + j];
					ConnectIcon(surface, alpha, triangle);
				}

				rowIndex = 1 - rowIndex;
			}
		}

		// Fills a Gouraud shaded triangle.
		//
		// surface  - The rendering surface.
		// alpha    - The alpha value.
		// vertices - The triangle vertices.
		private static void ConnectIcon(PdfRenderingSurface surface, int alpha, IconResolver[] vertices)
		{
			double minY = vertices[0].generatorToken;
			double maxY = vertices[0].generatorToken;
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			for (int i = 1; i < 3; i++)
			{
				if (minY > vertices[i].generatorToken)
				{
					minY = vertices[i].generatorToken;
				}

				if (maxY < vertices[i].generatorToken)
				{
					maxY = vertices[i].generatorToken;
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
			// The pixel array and byte layout are chosen again for every triangle, from the
			// surface type.
			System.Array bitmap = null;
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

			// The alpha slot depends on the layout chosen above, so it can be set only after that
			// choice.
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}

			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int k = 0; k < 3; k++)
				{
					IconResolver first = vertices[k];
					IconResolver second = vertices[(k + 1) % 3];
					if (HideToolbox(row, first.dataDisposed, first.generatorToken, second.dataDisposed, second.generatorToken, ref edgeX[count]))
					{
						edgeRed[count] = first.messageEnabled + (second.messageEnabled - first.messageEnabled) * (double)(row - first.generatorToken) / (second.generatorToken - first.generatorToken);
						edgeGreen[count] = first.lockList + (second.lockList - first.lockList) * (double)(row - first.generatorToken) / (second.generatorToken - first.generatorToken);
						edgeBlue[count] = first.generatorPosition + (second.generatorPosition - first.generatorPosition) * (double)(row - first.generatorToken) / (second.generatorToken - first.generatorToken);
						count++;
					}
				}

				if (count != 2)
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

				double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (double)(right - left);
				double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (double)(right - left);
				double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (double)(right - left);
				double red = edgeRed[leftIndex] + (double)(startX - left) * redStep;
				double green = edgeGreen[leftIndex] + (double)(startX - left) * greenStep;
				double blue = edgeBlue[leftIndex] + (double)(startX - left) * blueStep;
				for (int col = startX; col < endX; col++)
				{
					red += redStep;
					green += greenStep;
					blue += blueStep;
					pixel[redIndex] = (byte)(red * 255.0 + 0.5);
					pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
					pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
					// Flat byte offset (row * width + col) * 4 into whichever array the surface
					// holds.
					Buffer.BlockCopy(pixel, 0, bitmap, (row * width + col) * 4, 4);
				}
			}
		}
	}
}
