/*
 * Rasterizes PDF shading dictionaries into the pixel buffers of rendering surfaces. One set of
 * overloads serves strip surfaces whose Bitmap is an array of rows (int or byte), and another
 * serves whole surfaces with a flat Bitmap. PrintTeltanex handles function-based shadings through
 * a Domain and Matrix, ToggleReference axial shadings and TogglePath radial shadings;
 * SaveReference and DisableQueue read mesh vertices and pass triples to FillTriangle, which calls
 * IntersectScanline for each edge. Every method walks device pixels and maps each one back into
 * shading space by inverting the given transform, and the axial and radial fills first sample the
 * shading into a 256-entry colour table. Int bitmaps get 0xAARRGGBB pixels and byte bitmaps get
 * R,G,B,A bytes.
 */
using System;
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Holds only static rasterizers and one constant, so the public constructor creates no state
	/// that the methods use.
	/// </summary>
	internal class DriveResolver
	{
		/// <summary>
		/// Number of entries in the colour lookup tables built by the axial and radial fills; each
		/// entry takes 4 bytes, so a table is 1024 bytes and its indexes run from 0 to 255.
		/// </summary>
		internal const int logCount = 256;

		public DriveResolver () { }

		/// <summary>
		/// Builds the matrix that maps a device pixel back into the shading's Domain space: the
		/// inverse of the device transform combined with the inverse of the shading's own Matrix
		/// entry.
		/// </summary>
		private static PdfMatrix CreateInverseMatrix (GraphicShading shading, PdfMatrix transform)
		{
			// Stays at the default-constructed value when the shading dictionary has no Matrix
			// array.
			PdfMatrix shadingMatrix = new PdfMatrix ();

			PdfCosArray matrixArray = shading.CosShading [PdfNames.Matrix] as PdfCosArray;

			if (matrixArray != null) {
				// Takes the six matrix entries in the array's order.
				shadingMatrix = new PdfMatrix (matrixArray.GetElementAsNumber (0), matrixArray.GetElementAsNumber (1), matrixArray.GetElementAsNumber (2), matrixArray.GetElementAsNumber (3), matrixArray.GetElementAsNumber (4), matrixArray.GetElementAsNumber (5));
			}

			// Inverts a new matrix built from transform, so the caller's transform object is not
			// the one Invert is called on.
			PdfMatrix inverse = new PdfMatrix (transform);

			inverse.Invert ();

			PdfMatrix shadingInverse = new PdfMatrix (shadingMatrix);

			shadingInverse.Invert ();

			// Folds the shading inverse into the device inverse, so that one TransformPoint per
			// pixel goes straight from device space to Domain space.
			inverse.Multiply (shadingInverse, true);

			return inverse;
		}

		/// <summary>
		/// Finds where the edge (x1,y1)-(x2,y2) crosses the horizontal line at y and writes that x;
		/// returns false for horizontal edges and for y outside the edge's span. The span is
		/// half-open, lower end inclusive and upper end exclusive, so a scanline through a vertex
		/// shared by two edges is counted on one edge only.
		/// </summary>
		private static bool IntersectScanline (int y, double x1, double y1, double x2, double y2, ref double x)
		{
			if (y1 == y2) {
				return false;
			}

			if (y1 < y2) {
				if (y < y1 || y >= y2) {
					return false;
				}
			} else {
				if (y < y2 || y >= y1) {
					return false;
				}
			}

			// Linear interpolation along the edge; for edge (0,0)-(10,10) and y = 5 this gives x =
			// 0 + 10 * 5 / 10 = 5.
			x = x1 + ((x2 - x1) * (y - y1) / (y2 - y1));

			return true;
		}

		/// <summary>
		/// Paints a function-based shading onto a strip of int pixels: each pixel is mapped into
		/// Domain space, pixels outside the Domain rectangle are left untouched, and the rest take
		/// the colour the shading function returns for (x, y).
		/// </summary>
		internal static void PrintTeltanex (GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			PdfMatrix matrix = CreateInverseMatrix (shading, transform);

			if (matrix == null) {
				return;
			}

			// Domain is read as [xmin xmax ymin ymax]; without one the unit square is used, and a
			// shorter array aborts the whole fill.
			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray ?? new PdfCosArray (0, 1, 0, 1);

			if (domain.Length < 4) {
				return;
			}

			double d0 = domain.GetElementAsNumber (0);
			double d1 = domain.GetElementAsNumber (1);
			double d2 = domain.GetElementAsNumber (2);
			double d3 = domain.GetElementAsNumber (3);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double [] args = new double [2];
			double [] cs;
			// Slot 3 is filled with alpha once, before the loop; this int path builds each pixel
			// from slots 0 to 2 and the alpha argument instead.
			byte [] tmp = new byte [4];

			tmp [3] = (byte) alpha;

			int [][] bitmap = renderingSurface.Bitmap;

			for (int i=0; i<height; i++) {
				for (int j=0; j<width; j++) {

					// The pixel's integer corner (column j, row i of the strip) is what gets
					// transformed, not its centre.
					double x = j;
					double y = i;

					matrix.TransformPoint (ref x, ref y);

					// Bounds are inclusive: a point exactly on the Domain edge is still painted.
					if (x < d0 || x > d1 || y < d2 || y > d3) {
						continue;
					}

					args [0] = x;
					args [1] = y;

					cs = shading.CalculateColor (args);

					shading.ColorSpace.ConvertToRgb (cs, 0, tmp, 0, renderingIntent);

					// Packs alpha, red, green and blue into one int as 0xAARRGGBB; alpha 255 with
					// RGB (10, 20, 30) gives 0xFF0A141E.
					bitmap [i] [j] = (alpha << 24) + (tmp [0] << 16) + (tmp [1] << 8) + tmp [2];
				}
			}
		}

		/// <summary>
		/// Byte-strip counterpart of the overload above; each pixel takes the four bytes R, G, B
		/// and alpha straight from the conversion buffer.
		/// </summary>
		internal static void PrintTeltanex (GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			PdfMatrix matrix = CreateInverseMatrix (shading, transform);

			if (matrix == null) {
				return;
			}

			PdfCosArray domain = shading.CosShading [ PdfNames.Domain] as PdfCosArray ?? new PdfCosArray (0, 1, 0, 1);

			if (domain.Length < 4) {
				return;
			}

			double d0 = domain.GetElementAsNumber (0);
			double d1 = domain.GetElementAsNumber (1);
			double d2 = domain.GetElementAsNumber (2);
			double d3 = domain.GetElementAsNumber (3);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double [] args = new double [2];
			double [] cs;
			byte [] tmp = new byte [4];

			tmp [3] = (byte) alpha;

			byte [][] bitmap = renderingSurface.Bitmap;

			for (int i = 0; i < height; i++) {
				for (int j = 0; j < width; j++) {

					double x = j;
					double y = i;

					matrix.TransformPoint (ref x, ref y);

					if (x < d0 || x > d1 || y < d2 || y > d3) {
						continue;
					}

					args [0] = x;
					args [1] = y;

					cs = shading.CalculateColor (args);

					shading.ColorSpace.ConvertToRgb (cs, 0, tmp, 0, renderingIntent);

					// BlockCopy offsets are byte counts, so column j starts at byte j * 4 of the
					// row.
					Buffer.BlockCopy (tmp, 0, bitmap [i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a PDF axial shading onto an int strip: Coords gives the axis from (X0,Y0) to
		/// (X1,Y1). Each pixel is projected onto that axis to get a parameter that is 0 at the
		/// start and 1 at the end, and that parameter picks a colour from a precomputed table.
		/// </summary>
		internal static void ToggleReference (GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4) {
				return;
			}

			double X0 = coords.GetElementAsNumber (0);
			double Y0 = coords.GetElementAsNumber (1);
			double X1 = coords.GetElementAsNumber (2);
			double Y1 = coords.GetElementAsNumber (3);

			// Default parameter range, used when Domain is absent or has fewer than two numbers.
			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;

			if (domain != null) {
				if (domain.Length > 1) {
					t0 = domain.GetElementAsNumber (0);
					t1 = domain.GetElementAsNumber (1);
				}
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double ux = X1 - X0;
			double uy = Y1 - Y0;

			// Squared axis length; dividing the dot product by it turns the projection into a
			// fraction of the axis.
			double den = (ux * ux + uy * uy);

			// Device-to-shading mapping; unlike the function-based fill, no shading Matrix is
			// applied here.
			PdfMatrix tmpMatrix = new PdfMatrix (transform);
			tmpMatrix.Invert ();

			int[][] bitmap = renderingSurface.Bitmap;

			// Byte positions within one table entry, in B,G,R,A order, so that copying an entry
			// into an int row gives 0xAARRGGBB on a little-endian platform.
			const int alphaIndex = 3;
			const int redIndex = 2;
			const int greenIndex = 1;
			const int blueIndex = 0;

			byte [] table = new byte [DriveResolver.logCount*4];

			double [] args = new double [1];

			byte [] temp = new byte [3];

			// Samples the shading function at 256 evenly spaced points. Entry k holds the colour
			// at t0 + (t1 - t0) * k / 256, so with Domain [0 1] entry 128 is the colour at 0.5 and
			// the last entry is at 255/256, not at t1.
			for (int k = 0; k < DriveResolver.logCount; k++) {
				args [0] = ((t1 - t0) * k / DriveResolver.logCount + t0);

				var color = shading.CalculateColor (args);

				shading.ColorSpace.ConvertToRgb (color, 0, temp, 0, renderingIntent);

				table [k * 4 + alphaIndex] = (byte)alpha;
				table [k * 4 + redIndex] = temp [0];
				table [k * 4 + greenIndex] = temp [1];
				table [k * 4 + blueIndex] = temp [2];
				}

			for (int i = 0; i < height; i++) {

				for (int j = 0; j < width; j++) {

					double x = j;
					double y = i;
					tmpMatrix.TransformPoint (ref x, ref y);

					// Scalar projection onto the axis: with the axis running from (0,0) to
					// (100,0), a point at x = 50 gives 0.5.
					double dis = ((x - X0) * ux + (y - Y0) * uy) / den;

					// Maps the fraction to a table index by truncating dis * 255; 0.5 gives 127
					// and 1.0 gives 255.
					int seq = (int)(dis * (255));

					// Points before the start are clamped to the first entry only when Extend[0]
					// is set, and points past the end to the last entry only when Extend[1] is
					// set; otherwise the pixel is left as it was.
					if (seq < 0) {
						if (shading.Extend [0] == false) continue;
						seq = 0;
					} else if (seq >= DriveResolver.logCount) {
						if (shading.Extend [1] == false) continue;
						seq = 255;
					}

					// Copies the whole 4-byte table entry as one int pixel.
					Buffer.BlockCopy (table, seq * 4, bitmap [i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same axial fill for a byte strip; only the byte order of the table entries differs.
		/// </summary>
		internal static void ToggleReference (GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4) {
				return;
			}

			double X0 = coords.GetElementAsNumber (0);
			double Y0 = coords.GetElementAsNumber (1);
			double X1 = coords.GetElementAsNumber (2);
			double Y1 = coords.GetElementAsNumber (3);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;

			if (domain != null) {
				if (domain.Length > 1) {
					t0 = domain.GetElementAsNumber (0);
					t1 = domain.GetElementAsNumber (1);
				}
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double ux = X1 - X0;
			double uy = Y1 - Y0;

			double den = (ux * ux + uy * uy);

			PdfMatrix tmpMatrix = new PdfMatrix (transform);
			tmpMatrix.Invert ();

			// R,G,B,A order, matching the byte layout of byte surfaces.
			const int alphaIndex = 3;
			const int redIndex = 0;
			const int greenIndex = 1;
			const int blueIndex = 2;

			byte [][] bitmap = renderingSurface.Bitmap;

			byte [] table = new byte [DriveResolver.logCount*4];

			double [] args = new double [1];

			byte [] temp = new byte [3];

			for (int k = 0; k < DriveResolver.logCount; k++) {
				args [0] = ((t1 - t0) * k / DriveResolver.logCount + t0);

				var color = shading.CalculateColor (args);

				shading.ColorSpace.ConvertToRgb (color, 0, temp, 0, renderingIntent);

				table [k * 4 + alphaIndex] = (byte)alpha;
				table [k * 4 + redIndex] = temp [0];
				table [k * 4 + greenIndex] = temp [1];
				table [k * 4 + blueIndex] = temp [2];
			}

			for (int i = 0; i < height; i++) {

				for (int j = 0; j < width; j++) {

					double x = j;
					double y = i;
					tmpMatrix.TransformPoint (ref x, ref y);

					double dis = ((x - X0) * ux + (y - Y0) * uy) / den;

					int seq = (int)(dis * (255));

					if (seq < 0) {
						if (shading.Extend [0] == false) continue;
						seq = 0;
					} else if (seq >= DriveResolver.logCount) {
						if (shading.Extend [1] == false) continue;
						seq = 255;
					}

					// Writes the entry's four bytes at byte offset j * 4 of row i.
					Buffer.BlockCopy (table, seq * 4, bitmap [i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a PDF radial shading onto an int strip. Coords gives a start circle (X0,Y0,R0)
		/// and an end circle (X1,Y1,R1). Each pixel gets the parameter t of the interpolated circle
		/// that passes through it, and t then indexes a 256-entry colour table.
		/// </summary>
		internal static void TogglePath (GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6) {
				return;
			}

			double X0 = coords.GetElementAsNumber (0);
			double Y0 = coords.GetElementAsNumber (1);
			double R0 = coords.GetElementAsNumber (2);

			double X1 = coords.GetElementAsNumber (3);
			double Y1 = coords.GetElementAsNumber (4);
			double R1 = coords.GetElementAsNumber (5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;

			if (domain != null) {
				if (domain.Length > 1) {
					t0 = domain.GetElementAsNumber (0);
					t1 = domain.GetElementAsNumber (1);
				}
			}

			// Quadratic coefficient a of the equation for t. A point p lies on circle t when |p -
			// c(t)| = r(t), with c(t) = c0 + t(c1 - c0) and r(t) = R0 + t(R1 - R0); expanding
			// gives a t^2 + b t + c = 0 with a = dx^2 + dy^2 - dr^2. It is zero when the centre
			// distance equals |R0 - R1|, and the equation then becomes linear.
			double k = ((X0 - X1) * (X0 - X1) + (Y0 - Y1) * (Y0 - Y1) - (R0 - R1) * (R0 - R1));

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			PdfMatrix tmpMatrix = new PdfMatrix (transform);
			tmpMatrix.Invert ();

			// Set when the start circle strictly contains the end circle: R0 > R1 and the centre
			// distance, truncated to an integer, is below R0 - R1. Root choice then favours the
			// smaller t.
			bool innerCircle = false;

			if (R0 > R1) {
				int dis = (int)Math.Sqrt ((X0 - X1) * (X0 - X1) + (Y0 - Y1) * (Y0 - Y1));

				if (dis < (R0 - R1)) {
					innerCircle = true;
				}
			}

			const int alphaIndex = 3;
			const int redIndex = 2;
			const int greenIndex = 1;
			const int blueIndex = 0;

			byte [] pixelArray = new byte [DriveResolver.logCount*4];

			double [] args = new double [1];

			byte [] temp = new byte [3];

			// Same 256-sample table as the axial fill, in B,G,R,A order per entry.
			for (int n = 0; n < DriveResolver.logCount; n++) {
				args [0] = ((t1 - t0) * n / DriveResolver.logCount + t0);

				var color = shading.CalculateColor (args);

				shading.ColorSpace.ConvertToRgb (color, 0, temp, 0, renderingIntent);

				pixelArray [n * 4 + alphaIndex] = (byte)alpha;
				pixelArray [n * 4 + redIndex] = temp [0];
				pixelArray [n * 4 + greenIndex] = temp [1];
				pixelArray [n * 4 + blueIndex] = temp [2];
			}

			int [][] pixel = renderingSurface.Bitmap;

			for (int i = 0; i < height; i++) {
				for (int j = 0; j < width; j++) {

					double x = j;
					double y = i;

					tmpMatrix.TransformPoint (ref x, ref y);

					// Per-pixel b and c of the quadratic, with (x, y) already mapped back into
					// shading space.
					double b = -2 * ((x - X0) * (X1 - X0) + (y - Y0) * (Y1 - Y0) + R0 * (R1 - R0));
					double c = (x - X0) * (x - X0) + (y - Y0) * (y - Y0) - R0 * R0;

					double dis;

					// Linear case a = 0: b t + c = 0 gives t = -c / b.
					if (k == 0) {
						dis = -c / (b);
					} else {
						double d = b * b - 4 * k * c;

						// A negative discriminant means no circle of the family passes through
						// this point, so the pixel is left untouched.
						if (d < 0) {
							continue;
						}

						double sqrt_d = Math.Sqrt (d);

						double t_0;
						double t_1;

						// Orders the roots so that t_1 is always the larger one, whichever sign a
						// has.
						if (k > 0) {
							t_0 = ((-b - sqrt_d) / (2.0 * k));
							t_1 = ((-b + sqrt_d) / (2.0 * k));
						} else {
							t_1 = ((-b - sqrt_d) / (2.0 * k));
							t_0 = ((-b + sqrt_d) / (2.0 * k));
						}

						// With the start circle containing the end circle, the smaller root is
						// used if it is not below 0 or if Extend[0] is set, and otherwise the
						// larger. In the other case, the larger root is used if it is at most 1 or
						// if Extend[1] is set, and otherwise the smaller.
						if (innerCircle) {
							if (t_0 >= 0d || shading.Extend [0]) {
								dis = t_0;
							} else {
								dis = t_1;
							}
						} else {
							if (t_1 <= 1.0f || shading.Extend [1]) {
								dis = t_1;
							} else {
								dis = t_0;
							}
						}

						// Rejects the chosen t if its circle would have a negative radius.
						if (R0 + dis * (R1 - R0) < 0) {
							continue;
						}
					}

					// Worked case: both centres at (0,0) with R0 = 0 and R1 = 100 give a = -10000.
					// For the point (50,0), b = 0 and c = 2500, so the roots are -0.5 and 0.5. The
					// larger is kept, its radius is 50, and the index is (int)(0.5 * 255) = 127.
					int seq = (int)(dis * (255));

					// Out-of-range indexes follow the Extend flags as in the axial fill.
					if (seq < 0) {
						if (shading.Extend [0] == false) continue;
						seq = 0;
					}
					if (seq >= DriveResolver.logCount) {
						if (shading.Extend [1] == false) continue;
						seq = 255;
					}

					// Copies the table entry as one int pixel.
					Buffer.BlockCopy (pixelArray, seq * 4, pixel [i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial fill for a byte strip; the root solving is identical, and the table is in R,G,B,A
		/// order.
		/// </summary>
		internal static void TogglePath (GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6) {
				return;
			}

			double X0 = coords.GetElementAsNumber (0);
			double Y0 = coords.GetElementAsNumber (1);
			double R0 = coords.GetElementAsNumber (2);

			double X1 = coords.GetElementAsNumber (3);
			double Y1 = coords.GetElementAsNumber (4);
			double R1 = coords.GetElementAsNumber (5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;

			if (domain != null && domain.Length > 1) {
				t0 = domain.GetElementAsNumber (0);
				t1 = domain.GetElementAsNumber (1);
			}

			double k = ((X0 - X1) * (X0 - X1) + (Y0 - Y1) * (Y0 - Y1) - (R0 - R1) * (R0 - R1));

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			PdfMatrix tmpMatrix = new PdfMatrix (transform);
			tmpMatrix.Invert ();

			bool innerCircle = false;

			if (R0 > R1) {
				int dis = (int)Math.Sqrt ((X0 - X1) * (X0 - X1) + (Y0 - Y1) * (Y0 - Y1));

				if (dis < (R0 - R1)) {
					innerCircle = true;
				}
			}

			const int alphaIndex = 3;
			const int redIndex = 0;
			const int greenIndex = 1;
			const int blueIndex = 2;

			byte [][] bitmap = renderingSurface.Bitmap;

			byte [] table = new byte [DriveResolver.logCount*4];

			double [] args = new double [1];

			byte [] temp = new byte [3];

			for (int n = 0; n < DriveResolver.logCount; n++) {
				args [0] = ((t1 - t0) * n / DriveResolver.logCount + t0);

				var color = shading.CalculateColor (args);

				shading.ColorSpace.ConvertToRgb(color, 0, temp, 0, renderingIntent);

				table [n * 4 + alphaIndex] = (byte)alpha;
				table [n * 4 + redIndex] = temp [0];
				table [n * 4 + greenIndex] = temp [1];
				table [n * 4 + blueIndex] = temp [2];
			}

			for (int i = 0; i < height; i++) {
				for (int j = 0; j < width; j++) {

					double x = j;
					double y = i;

					tmpMatrix.TransformPoint (ref x, ref y);

					double b = -2 * ((x - X0) * (X1 - X0) + (y - Y0) * (Y1 - Y0) + R0 * (R1 - R0));
					double c = (x - X0) * (x - X0) + (y - Y0) * (y - Y0) - R0 * R0;

					double dis;

					if (k == 0) {
						dis = -c / b;
					} else {
						double d = b * b - 4 * k * c;

						if (d < 0) {
							continue;
						}

						double sqrt_d = Math.Sqrt (d);

						double t_0;
						double t_1;

						if (k > 0) {
							t_0 = ((-b - sqrt_d) / (2.0 * k));
							t_1 = ((-b + sqrt_d) / (2.0 * k));
						} else {
							t_1 = ((-b - sqrt_d) / (2.0 * k));
							t_0 = ((-b + sqrt_d) / (2.0 * k));
						}

						if (innerCircle) {
							if (t_0 >= 0d || shading.Extend [0]) {
								dis = t_0;
							} else {
								dis = t_1;
							}
						} else {
							if (t_1 <= 1.0f || shading.Extend [1]) {
								dis = t_1;
							} else {
								dis = t_0;
							}
						}

						if (R0 + dis * (R1 - R0) < 0) {
							continue;
						}
					}

					int seq = (int)(dis * (255));

					if (seq < 0) {
						if (shading.Extend [0] == false) continue;

						seq = 0;
					}

					if (seq >= DriveResolver.logCount) {
						if (shading.Extend [1] == false) continue;

						seq = 255;
					}

					// Four bytes at byte offset j * 4 of row i.
					Buffer.BlockCopy (table, seq * 4, bitmap [i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a free-form triangle mesh onto an int strip. RegistryService is prepared from the
		/// shading by CloseQueue, and each ClearDevice call fills one NodeAttribute and returns a
		/// flag. The loop runs until CopyImage reports true.
		/// </summary>
		internal static void SaveReference (GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			RegistryService stream = new RegistryService ();

			if (stream.CloseQueue (shading) == false) {
				return;
			}

			// Rolling window holding the current triangle's three vertices; it starts with three
			// blank entries.
			NodeAttribute [] value = new NodeAttribute [3] { new NodeAttribute (), new NodeAttribute (), new NodeAttribute () };

			while (stream.CopyImage == false) {

				NodeAttribute bitAttr = new NodeAttribute ();

				int flag = stream.ClearDevice (bitAttr, transform, renderingIntent);

				// Flag 0 starts a fresh triangle: the vertex just read becomes the first, and two
				// more are read in place into the objects in slots 1 and 2, with their flags
				// ignored.
				if (flag == 0) {
					value [0] = bitAttr;

					for (int i = 1; i < 3; i++) {

						int skip = stream.ClearDevice (value [i], transform, renderingIntent);
					}

				} else {
					// Any other flag reuses an edge of the previous triangle, and the new vertex
					// becomes the third. With previous vertices A, B, C and new vertex D, flag 1
					// gives B, C, D and any other nonzero flag gives A, C, D.
					if (flag == 1) {
						value [0] = value [1];
					}

					value [1] = value [2];
					value [2] = bitAttr;
				}

				// One triangle is filled per loop pass, whichever flag was read.
				FillTriangle (renderingSurface, alpha, value);
			}
		}

		/// <summary>
		/// Byte-strip version of the free-form mesh fill.
		/// </summary>
		internal static void SaveReference (GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			RegistryService stream = new RegistryService ();

			if (stream.CloseQueue (shading) == false) {
				return;
			}

			NodeAttribute [] value = new NodeAttribute [3] { new NodeAttribute (), new NodeAttribute (), new NodeAttribute () };

			while (stream.CopyImage == false) {
				NodeAttribute bitAttr = new NodeAttribute ();

				int flag = stream.ClearDevice (bitAttr, transform, renderingIntent);

				if (flag == 0) {
					value [0] = bitAttr;

					for (int i = 1; i < 3; i++) {
						stream.ClearDevice (value [i], transform, renderingIntent);
					}

				} else {

					if (flag == 1) {
						value [0] = value [1];
					}

					value [1] = value [2];
					value [2] = bitAttr;
				}

				FillTriangle (renderingSurface, alpha, value);
			}
		}

		/// <summary>
		/// Paints a lattice-form mesh onto an int strip: rows of VerticesPerRow vertices are read
		/// one after another, and each pair of neighbouring rows is split into two triangles per
		/// cell.
		/// </summary>
		internal static void DisableQueue (GraphicShading shading, PdfStripRenderingSurface<int> renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			// Rows need at least two vertices to form a cell; a missing VerticesPerRow reads as 0
			// and aborts the fill.
			int vertexCount = (int)shading.CosShading.GetKeyValueAsNumber (PdfNames.VerticesPerRow, 0);

			if (vertexCount < 2) {
				return;
			}

			RegistryService bitStream = new RegistryService ();

			if (bitStream.CloseQueue (shading) == false) {
				return;
			}

			// Two row buffers in one array, slots 0 to n-1 and n to 2n-1, used in turn as the
			// previous row and the new row.
			NodeAttribute [] data = new NodeAttribute [vertexCount * 2];

			for (int i = 0; i < data.Length; i++) {
				data [i] = new NodeAttribute ();
			}

			// The first row is read into the lower half before any drawing.
			if (bitStream.AttachMethod (data, 0, vertexCount, transform, renderingIntent) == false) {
				return;
			}

			int index = 0;

			// Runs until AttachMethod fails to deliver a row, which is the only way out of the
			// loop.
			while (true) {

				// index1 points at the row already read and index2 at the half that receives the
				// next row. With 3 vertices per row, the first pass reads into slots 3 to 5 and
				// pairs them with slots 0 to 2.
				int index1 = index * vertexCount;
				int index2 = (1 - index) * vertexCount;

				if (bitStream.AttachMethod (data, index2, vertexCount, transform, renderingIntent) == false) {
					return;
				}

				NodeAttribute [] temp = new NodeAttribute [3];

				for (int i = 1; i < vertexCount; i++) {

					// The cell between columns i-1 and i of the two rows gives the triangles (prev
					// i, new i-1, prev i-1) and (prev i, new i-1, new i).
					temp [0] = data [index1 + i];
					temp [1] = data [index2 + i - 1];
					temp [2] = data [index1 + i - 1];

					// FillTriangle only reads the array, so temp can be reused for the second
					// triangle of the cell.
					FillTriangle (renderingSurface, alpha, temp);

					temp [2] = data [index2 + i];

					FillTriangle (renderingSurface, alpha, temp);
				}

				// Swaps halves, so the row just read becomes the previous row and the older one is
				// overwritten next.
				index = 1 - index;
			}
		}

		/// <summary>
		/// Byte-strip version of the lattice mesh fill.
		/// </summary>
		internal static void DisableQueue (GraphicShading shading, PdfStripRenderingSurface<byte> renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			int vertexCount = (int)shading.CosShading.GetKeyValueAsNumber (PdfNames.VerticesPerRow, 0);

			if (vertexCount < 2) {
				return;
			}

			RegistryService bitStream = new RegistryService ();

			if (bitStream.CloseQueue (shading)==false) {
				return;
			}

			NodeAttribute [] data = new NodeAttribute [vertexCount * 2];

			for (int i = 0; i < data.Length; i++) {
				data [i] = new NodeAttribute ();
			}

			if (bitStream.AttachMethod (data, 0, vertexCount, transform, renderingIntent) == false) {
				return;
			}

			int index = 0;

			while (true) {

				int index1 = index * vertexCount;
				int index2 = (1 - index) * vertexCount;

				if (bitStream.AttachMethod (data, index2, vertexCount, transform, renderingIntent) == false) {
					return;
				}

				NodeAttribute [] temp = new NodeAttribute [3];

				for (int i = 1; i < vertexCount; i++) {

					temp [0] = data [index1 + i];
					temp [1] = data [index2 + i - 1];
					temp [2] = data [index1 + i - 1];

					FillTriangle (renderingSurface, alpha, temp);

					temp [2] = data [index2 + i];

					FillTriangle (renderingSurface, alpha, temp);
				}

				index = 1 - index;
			}
		}

		/// <summary>
		/// Fills one triangle with Gouraud shading on an int strip. For each scanline it finds
		/// where two of the three edges cross, interpolates the colour components along those
		/// edges, then steps them linearly across the span. It uses logCount as a vertex's x,
		/// activeCaption as its y, and keywordsInitialized, nameHandle and lineID as red, green and
		/// blue in the range 0 to 1.
		/// </summary>
		private static void FillTriangle (PdfStripRenderingSurface<int> renderingSurface, int alpha, NodeAttribute [] vertices)
		{
			double mintop = vertices [0].activeCaption;
			double maxtop = vertices [0].activeCaption;

			for (int i = 1; i < 3; i++) {

				if (mintop > vertices [i].activeCaption) {
					mintop = vertices [i].activeCaption;

				}

				if (maxtop < vertices [i].activeCaption) {
					maxtop = vertices [i].activeCaption;

				}
			}

			// A triangle with no height covers no scanline and is skipped.
			if (mintop == maxtop) {
				return;
			}

			// Scanline range runs from the floor of the lowest y to the ceiling of the highest,
			// then is clipped to the strip's rows.
			int first = (int)Math.Floor (mintop);
			int top = (int)Math.Ceiling (maxtop);

			if (first < 0) {
				first = 0;
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			// Pixel bytes in B,G,R,A order; alpha is set once, and the colour bytes are rewritten
			// for each pixel.
			byte [] flag = new byte [4];

			// Per-scanline crossing x and the red, green and blue values at each crossing.
			double [] xs = new double [3];
			double [] ys = new double [3];
			double [] ua = new double [3];
			double [] wa = new double [3];

			const int alphaIndex = 3;
			const int redIndex = 2;
			const int greenIndex = 1;
			const int blueIndex = 0;
			
			int[][] pixel = renderingSurface.Bitmap;

			flag [alphaIndex] = (byte)alpha;

			if (top >= height) {
				top = height - 1;
			}

			// Because IntersectScanline uses half-open spans, a scanline through a vertex or at
			// the top y meets the edges a consistent number of times; only scanlines with exactly
			// two crossings are drawn.
			for (int k = first; k <= top; k++) {

				int convexFlag = 0;

				for (int i = 0; i < 3; i++) {

					NodeAttribute end1 = vertices [i];
					NodeAttribute end2 = vertices [(i + 1) % 3];

					bool flag2 = IntersectScanline (k, end1.logCount, end1.activeCaption, end2.logCount, end2.activeCaption, ref xs [convexFlag]);

					if (flag2) {
						// Colours are interpolated by the same fraction (k - y1) / (y2 - y1) used
						// for x; the edge is not horizontal here, because IntersectScanline
						// returned true.
						ys [convexFlag] = end1.keywordsInitialized + ((end2.keywordsInitialized - end1.keywordsInitialized) * (k - end1.activeCaption) / (end2.activeCaption - end1.activeCaption));
						ua [convexFlag] = end1.nameHandle + ((end2.nameHandle - end1.nameHandle) * (k - end1.activeCaption) / (end2.activeCaption - end1.activeCaption));
						wa [convexFlag] = end1.lineID + ((end2.lineID - end1.lineID) * (k - end1.activeCaption) / (end2.activeCaption - end1.activeCaption));

						convexFlag++;
					}
				}

				if (convexFlag == 2) {

					int floor;
					int ceil;
					int index;
					int position;

					// Orders the two crossings left to right; index names the left crossing's slot
					// and position the right one's.
					if (xs [0] < xs [1]) {
						floor = (int)Math.Floor (xs [0]);
						ceil = (int)Math.Ceiling (xs [1]);
						index = 0;
						position = 1;
					} else {
						floor = (int)Math.Floor (xs [1]);
						ceil = (int)Math.Ceiling (xs [0]);
						index = 1;
						position = 0;
					}

					// The span runs from floor(left x) up to, but not including, ceil(right x),
					// clipped to 0 and the surface width; crossings at 2.3 and 7.6 give columns 2
					// to 7.
					int begin = floor;
					int end = ceil;

					if (begin < 0) {
						begin = 0;
					}

					if (end > width) {
						end = width;
					}

					// Per-column colour step, using the unclipped span width so that clipping does
					// not stretch the gradient. When both crossings share one whole-number x the
					// width is 0, and the column loop below does not run.
					double lpha_delta = (ys [position] - ys [index]) / (ceil - floor);
					double rpha_delta = (ua [position] - ua [index]) / (ceil - floor);
					double bpha_delta = (wa [position] - wa [index]) / (ceil - floor);

					// Starts the interpolation at the clipped left edge by advancing begin - floor
					// steps from the left crossing.
					double lt = ys [index] + (begin - floor) * lpha_delta;
					double rt = ua [index] + (begin - floor) * rpha_delta;
					double bt = wa [index] + (begin - floor) * bpha_delta;

					for (int i = begin; i < end; i++) {

						lt += lpha_delta;
						rt += rpha_delta;
						bt += bpha_delta;

						// Scales each component from 0..1 to a byte with rounding; 0.5 becomes 0.5
						// * 255 + 0.5 = 128.
						flag [redIndex] = (byte)(lt * 255 + 0.5);
						flag [greenIndex] = (byte)(rt * 255 + 0.5);
						flag [blueIndex] = (byte)(bt * 255 + 0.5);

						// Writes one int pixel at byte offset i * 4 in row k.
						Buffer.BlockCopy (flag, 0, pixel [k], i * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte-strip counterpart of the triangle fill, writing R,G,B,A bytes.
		/// </summary>
		private static void FillTriangle (PdfStripRenderingSurface<byte> renderingSurface, int alpha, NodeAttribute [] vertices)
		{
			double mintop = vertices [0].activeCaption;
			double maxtop = vertices [0].activeCaption;

			for (int i = 1; i < 3; i++) {
				if (mintop > vertices [i].activeCaption) {
					mintop = vertices [i].activeCaption;

				}

				if (maxtop < vertices [i].activeCaption) {
					maxtop = vertices [i].activeCaption;

				}
			}

			if (mintop == maxtop) {
				return;
			}

			int first = (int)Math.Floor (mintop);
			int top = (int)Math.Ceiling (maxtop);

			if (first < 0) {
				first = 0;
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			byte [] flag = new byte [4];

			double [] xs = new double [3];
			double [] ys = new double [3];
			double [] ua = new double [3];
			double [] wa = new double [3];

			const int redIndex = 0;
			const int greenIndex = 1;
			const int blueIndex = 2;
			const int alphaIndex = 3;

			byte [][] bitmap = renderingSurface.Bitmap;

			flag [alphaIndex] = (byte)alpha;

			if (top >= height) {
				top = height - 1;
			}

			for (int k = first; k <= top; k++) {

				int convexFlag = 0;

				for (int i = 0; i < 3; i++) {

					NodeAttribute end1 = vertices [i];
					NodeAttribute end2 = vertices [(i + 1) % 3];

					bool flag2 = IntersectScanline (k, end1.logCount, end1.activeCaption, end2.logCount, end2.activeCaption, ref xs [convexFlag]);

					if (flag2) {
						ys [convexFlag] = end1.keywordsInitialized + ((end2.keywordsInitialized - end1.keywordsInitialized) * (k - end1.activeCaption) / (end2.activeCaption - end1.activeCaption));
						ua [convexFlag] = end1.nameHandle + ((end2.nameHandle - end1.nameHandle) * (k - end1.activeCaption) / (end2.activeCaption - end1.activeCaption));
						wa [convexFlag] = end1.lineID + ((end2.lineID - end1.lineID) * (k - end1.activeCaption) / (end2.activeCaption - end1.activeCaption));

						convexFlag++;
					}
				}

				if (convexFlag == 2) {

					int floor;
					int ceil;
					int index;
					int position;

					if (xs [0] < xs [1]) {
						floor = (int)Math.Floor (xs [0]);
						ceil = (int)Math.Ceiling (xs [1]);
						index = 0;
						position = 1;
					} else {
						floor = (int)Math.Floor (xs [1]);
						ceil = (int)Math.Ceiling (xs [0]);
						index = 1;
						position = 0;
					}

					int begin = floor;
					int end = ceil;

					if (begin < 0) {
						begin = 0;
					}

					if (end > width) {
						end = width;
					}

					double lpha_delta = (ys [position] - ys [index]) / (ceil - floor);
					double rpha_delta = (ua [position] - ua [index]) / (ceil - floor);
					double bpha_delta = (wa [position] - wa [index]) / (ceil - floor);

					double lt = ys [index] + (begin - floor) * lpha_delta;
					double rt = ua [index] + (begin - floor) * rpha_delta;
					double bt = wa [index] + (begin - floor) * bpha_delta;

					for (int i = begin; i < end; i++) {

						lt += lpha_delta;
						rt += rpha_delta;
						bt += bpha_delta;

						flag [redIndex] = (byte)(lt * 255 + 0.5);
						flag [greenIndex] = (byte)(rt * 255 + 0.5);
						flag [blueIndex] = (byte)(bt * 255 + 0.5);

						// Byte offset i * 4 addresses column i of row k.
						Buffer.BlockCopy (flag, 0, bitmap [k], i * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based fill for a whole surface with a flat Bitmap; it dispatches on whether the
		/// surface is an int or a byte surface and does nothing for any other type.
		/// </summary>
		internal static void PrintTeltanex (GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			PdfMatrix matrix = CreateInverseMatrix (shading, transform);

			if (matrix == null) {
				return;
			}

			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray ?? new PdfCosArray (0, 1, 0, 1);

			if (domain.Length < 4) {
				return;
			}

			double d0 = domain.GetElementAsNumber (0);
			double d1 = domain.GetElementAsNumber (1);
			double d2 = domain.GetElementAsNumber (2);
			double d3 = domain.GetElementAsNumber (3);

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double [] args = new double [2];
			double [] components;
			byte[] tmp = new byte [4];

			tmp [3] = (byte)alpha;

			PdfIntRenderingSurface surface = renderingSurface as PdfIntRenderingSurface;

			if (surface != null) {

				int [] data = surface.Bitmap;

				for (int i = 0; i < height;i++) {
					for (int j = 0; j < width; j++) {

						double x = j;
						double y = i;

						matrix.TransformPoint (ref x, ref y);

						if (x < d0 || x > d1 || y < d2 || y > d3) {
							continue;
						}

						args [0] = x;
						args [1] = y;

						components = shading.CalculateColor (args);

						//colorSpace converts color to RGB
						shading.ColorSpace.ConvertToRgb (components, 0, tmp, 0, renderingIntent);

						// Flat layout: row i starts at element i * width.
						data [i * width + j] = (alpha << 24) + (tmp [0] << 16) + (tmp [1] << 8) + tmp [2];
					}
				}

				// Returns here, so an int surface is never also treated as a byte surface.
				return;
			}

			PdfByteRenderingSurface byteSurface = renderingSurface as PdfByteRenderingSurface;

			if (byteSurface != null) {

				byte [] data8 = byteSurface.Bitmap;

				for (int i = 0; i < height; i++) {
					for (int j = 0; j < width; j++) {

						double x = j;
						double y = i;

						matrix.TransformPoint (ref x, ref y);

						if (x < d0 || x > d1 || y < d2 || y > d3) {
							continue;
						}

						args [0] = x;
						args [1] = y;

						components = shading.CalculateColor (args);

						//colorSpace converts color to RGB
						shading.ColorSpace.ConvertToRgb (components, 0, tmp, 0, renderingIntent);

						// Byte offset (i * width + j) * 4 addresses pixel j of row i in the flat
						// byte buffer.
						Buffer.BlockCopy (tmp, 0, data8, (i * width + j) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial fill for a whole surface; the int or byte bitmap is held as Array, so one
		/// BlockCopy call serves both element types.
		/// </summary>
		internal static void ToggleReference (GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4) {
				return;
			}

			double X0 = coords.GetElementAsNumber (0);
			double Y0 = coords.GetElementAsNumber (1);
			double X1 = coords.GetElementAsNumber (2);
			double Y1 = coords.GetElementAsNumber (3);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;

			if (domain != null) {
				if (domain.Length > 1) {
					t0 = domain.GetElementAsNumber (0);
					t1 = domain.GetElementAsNumber (1);
				}
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			double ux = X1 - X0;
			double uy = Y1 - Y0;

			double den = (ux * ux + uy * uy);

			PdfMatrix tmpMatrix = new PdfMatrix (transform);
			tmpMatrix.Invert ();

			// Stays null for surfaces of neither known type, in which case nothing is painted.
			Array bitmap = null;

			int alphaIndex = 0, redIndex = 0, greenIndex = 0, blueIndex = 0;

			PdfIntRenderingSurface surface = renderingSurface as PdfIntRenderingSurface;

			if (surface != null) {

				bitmap = surface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				blueIndex = 0;
				greenIndex = 1;

			} else {
				PdfByteRenderingSurface surface2 = renderingSurface as PdfByteRenderingSurface;

				if (surface2 != null) {

					blueIndex = 2;
					alphaIndex = 3;
					greenIndex = 1;
					redIndex = 0;

					bitmap = surface2.Bitmap;
				}
			}

			if (bitmap != null) {
				byte [] table = new byte [DriveResolver.logCount*4];

				double [] args = new double [1];

				double [] color;

				byte [] temp = new byte [3];

				for (int k = 0; k < DriveResolver.logCount; k++) {
					args [0] = ((t1 - t0) * k / DriveResolver.logCount + t0);

					color = shading.CalculateColor (args);

					shading.ColorSpace.ConvertToRgb (color, 0, temp, 0, renderingIntent);

					table [k * 4 + alphaIndex] = (byte)alpha;
					table [k * 4 + redIndex] = temp [0];
					table [k * 4 + greenIndex] = temp [1];
					table [k * 4 + blueIndex] = temp [2];
				}

				for (int i = 0; i < height; i++) {

					for (int j = 0; j < width; j++) {

						double x = j;
						double y = i;
						tmpMatrix.TransformPoint (ref x, ref y);

						double dis = ((x - X0) * ux + (y - Y0) * uy) / den;

						int seq = (int)(dis * (255));

						if (seq < 0) {
							if (shading.Extend [0] == false) continue;
							seq = 0;
						} else if (seq >= DriveResolver.logCount) {
							if (shading.Extend [1] == false) continue;
							seq = 255;
						}

						// BlockCopy takes byte offsets for either array type, so (i * width + j) *
						// 4 is the pixel's first byte in both.
						Buffer.BlockCopy (table, seq * 4, bitmap, (i * width + j) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial fill for a whole surface, with the same root solving as the strip versions.
		/// </summary>
		internal static void TogglePath (GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6) {
				return;
			}

			double X0 = coords.GetElementAsNumber (0);
			double Y0 = coords.GetElementAsNumber (1);
			double R0 = coords.GetElementAsNumber (2);

			double X1 = coords.GetElementAsNumber (3);
			double Y1 = coords.GetElementAsNumber (4);
			double R1 = coords.GetElementAsNumber (5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;

			if (domain != null) {
				if (domain.Length > 1) {
					t0 = domain.GetElementAsNumber (0);
					t1 = domain.GetElementAsNumber (1);
				}
			}

			double k = ((X0 - X1) * (X0 - X1) + (Y0 - Y1) * (Y0 - Y1) - (R0 - R1) * (R0 - R1));

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			PdfMatrix tmpMatrix = new PdfMatrix (transform);
			tmpMatrix.Invert ();

			bool innerCircle = false;

			if (R0 > R1) {
				int dis = (int)Math.Sqrt ((X0 - X1) * (X0 - X1) + (Y0 - Y1) * (Y0 - Y1));

				if (dis < (R0 - R1)) {
					innerCircle = true;
				}
			}

			Array pixel = null;

			// Byte positions in a table entry: greRed receives red, alRed green, blRed blue and
			// alRodger alpha.
			int alRed = 0, greRed = 0, blRed = 0, alRodger = 0;

			PdfIntRenderingSurface surface = renderingSurface as PdfIntRenderingSurface;

			if (surface != null) {
				pixel = surface.Bitmap;

				alRodger = 3;

				greRed = 2;
				blRed = 0;
				alRed = 1;

			} else {

				PdfByteRenderingSurface surface2 = renderingSurface as PdfByteRenderingSurface;

				if (surface2 != null) {

					greRed = 0;
					blRed = 2;
					alRed = 1;

					alRodger = 3;

					pixel = surface2.Bitmap;
				}
			}

			if (pixel != null) {
				byte [] pixelArray = new byte [DriveResolver.logCount * 4];

				double [] args = new double [1];

				double [] color;

				for (int n = 0; n < DriveResolver.logCount; n++) {
					args [0] = ((t1 - t0) * n / DriveResolver.logCount + t0);

					color = shading.CalculateColor (args);

					// Created fresh for each sample; the converted bytes are copied into the table
					// straight away.
					byte [] comp = new byte [3];

					shading.ColorSpace.ConvertToRgb (color, 0, comp, 0, renderingIntent);

					pixelArray [n * 4 + alRodger] = (byte)alpha;
					pixelArray [n * 4 + greRed] = comp [0];
					pixelArray [n * 4 + alRed] = comp [1];
					pixelArray [n * 4 + blRed] = comp [2];
				}

				for (int i = 0; i < height; i++) {

					for (int j = 0; j < width; j++) {

						double x = j;
						double y = i;

						tmpMatrix.TransformPoint (ref x, ref y);

						double b = -2 * ((x - X0) * (X1 - X0) + (y - Y0) * (Y1 - Y0) + R0 * (R1 - R0));
						double c = (x - X0) * (x - X0) + (y - Y0) * (y - Y0) - R0 * R0;

						double dis;

						if (k == 0) {
							dis = -c / (b);
						} else {
							double d = b * b - 4 * k * c;

							if (d < 0) {
								continue;
							}

							double sqrt_d = Math.Sqrt (d);

							double t_0;
							double t_1;

							if (k > 0) {
								t_0 = ((-b - sqrt_d) / (2.0 * k));
								t_1 = ((-b + sqrt_d) / (2.0 * k));
							} else {
								t_1 = ((-b - sqrt_d) / (2.0 * k));
								t_0 = ((-b + sqrt_d) / (2.0 * k));
							}

							if (innerCircle) {
								if (t_0 >= 0d || shading.Extend [0]) {
									dis = t_0;
								} else {
									dis = t_1;
								}
							} else {
								if (t_1 <= 1.0f || shading.Extend [1]) {
									dis = t_1;
								} else {
									dis = t_0;
								}
							}

							if (R0 + dis * (R1 - R0) < 0) {
								continue;
							}
						}

						int seq = (int)(dis * (255));

						if (seq < 0) {
							if (shading.Extend [0] == false) continue;
							seq = 0;
						}
						if (seq >= DriveResolver.logCount) {
							if (shading.Extend [1] == false) continue;
							seq = 255;
						}

						// Flat byte offset, valid for both int and byte bitmaps.
						Buffer.BlockCopy (pixelArray, seq * 4, pixel, (i * width + j) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form mesh fill for a whole surface; vertex handling matches the strip versions.
		/// </summary>
		internal static void SaveReference (GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			RegistryService stream = new RegistryService ();

			if (stream.CloseQueue (shading)==false) {
				return;
			}

			NodeAttribute [] value = new NodeAttribute [3] { new NodeAttribute (), new NodeAttribute (), new NodeAttribute () };

			while (stream.CopyImage == false) {

				NodeAttribute bitAttr = new NodeAttribute ();

				int flag = stream.ClearDevice (bitAttr, transform, renderingIntent);

				if (flag == 0) {
					value [0] = bitAttr;

					for (int i = 1; i < 3; i++) {

						int skip = stream.ClearDevice (value [i], transform, renderingIntent);
					}

				} else {

					if (flag == 1) {
						value [0] = value [1];
					}

					value [1] = value [2];
					value [2] = bitAttr;
				}

				FillTriangle (renderingSurface, alpha, value);
			}
		}

		/// <summary>
		/// Lattice mesh fill for a whole surface; row buffering matches the strip versions.
		/// </summary>
		internal static void DisableQueue (GraphicShading shading, PdfRenderingSurface renderingSurface, PdfMatrix transform, int alpha, int renderingIntent)
		{
			int vertexCount = (int)shading.CosShading.GetKeyValueAsNumber (PdfNames.VerticesPerRow, 0);

			if (vertexCount < 2) {
				return;
			}

			RegistryService bitStream = new RegistryService ();

			if (bitStream.CloseQueue (shading)==false) {
				return;
			}

			NodeAttribute [] data = new NodeAttribute [vertexCount * 2];

			for (int i = 0; i < data.Length; i++) {
				data [i] = new NodeAttribute ();
			}

			if (bitStream.AttachMethod (data, 0, vertexCount, transform, renderingIntent) == false) {
				return;
			}

			int index = 0;

			while (true) {

				int index1 = index * vertexCount;
				int index2 = (1 - index) * vertexCount;

				if (bitStream.AttachMethod (data, index2, vertexCount, transform, renderingIntent) == false) {
					return;
				}

				NodeAttribute [] temp = new NodeAttribute [3];

				for (int i = 1; i < vertexCount; i++) {

					temp [0] = data [index1 + i];
					temp [1] = data [index2 + i - 1];
					temp [2] = data [index1 + i - 1];

					FillTriangle (renderingSurface, alpha, temp);

					temp [2] = data [index2 + i];

					FillTriangle (renderingSurface, alpha, temp);
				}

				index = 1 - index;
			}
		}

		/// <summary>
		/// Triangle fill for a whole surface. It picks B,G,R,A order for int bitmaps and R,G,B,A
		/// order for byte bitmaps, then runs the same scanline interpolation as the strip versions.
		/// </summary>
		private static void FillTriangle (PdfRenderingSurface renderingSurface, int alpha, NodeAttribute [] vertices)
		{
			double mintop = vertices [0].activeCaption;
			double maxtop = vertices [0].activeCaption;

			for (int i = 1; i < 3; i++) {

				if (mintop > vertices [i].activeCaption) {
					mintop = vertices [i].activeCaption;

				}

				if (maxtop < vertices [i].activeCaption) {
					maxtop = vertices [i].activeCaption;

				}
			}

			if (mintop == maxtop) {
				return;
			}

			int first = (int)Math.Floor (mintop);
			int top = (int)Math.Ceiling (maxtop);

			if (first < 0) {
				first = 0;
			}

			int width = renderingSurface.Width;
			int height = renderingSurface.Height;

			byte [] flag = new byte [4];

			double [] xs = new double [3];
			double [] ys = new double [3];
			double [] ua = new double [3];
			double [] wa = new double [3];


			Array pixel = null;

			int redIndex = 0, greenIndex = 0, blueIndex = 0, alphaIndex = 0;

			PdfIntRenderingSurface surface = renderingSurface as PdfIntRenderingSurface;

			if (surface != null) {
				pixel = surface.Bitmap;

				alphaIndex = 3;
				blueIndex = 0;
				greenIndex = 1;
				redIndex = 2;

			} else {
				PdfByteRenderingSurface surface2 = renderingSurface as PdfByteRenderingSurface;

				if (surface2 != null) {
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;

					pixel = surface2.Bitmap;
				}
			}

			flag [alphaIndex] = (byte)alpha;

			if (top >= height) {
				top = height - 1;
			}

			for (int k = first; k <= top; k++) {

				int convexFlag = 0;

				for (int i = 0; i < 3; i++) {

					NodeAttribute end1 = vertices [i];
					NodeAttribute end2 = vertices [(i + 1) % 3];

					bool flag2 = IntersectScanline (k, end1.logCount, end1.activeCaption, end2.logCount, end2.activeCaption, ref xs [convexFlag]);

					if (flag2) {
						ys [convexFlag] = end1.keywordsInitialized + ((end2.keywordsInitialized - end1.keywordsInitialized) * (k - end1.activeCaption) / (end2.activeCaption - end1.activeCaption));
						ua [convexFlag] = end1.nameHandle + ((end2.nameHandle - end1.nameHandle) * (k - end1.activeCaption) / (end2.activeCaption - end1.activeCaption));
						wa [convexFlag] = end1.lineID + ((end2.lineID - end1.lineID) * (k - end1.activeCaption) / (end2.activeCaption - end1.activeCaption));

						convexFlag++;
					}
				}

				if (convexFlag == 2) {

					int floor;
					int ceil;
					int index;
					int position;

					if (xs [0] < xs [1]) {
						floor = (int)Math.Floor (xs [0]);
						ceil = (int)Math.Ceiling (xs [1]);
						index = 0;
						position = 1;
					} else {
						floor = (int)Math.Floor (xs [1]);
						ceil = (int)Math.Ceiling (xs [0]);
						index = 1;
						position = 0;
					}

					int begin = floor;
					int end = ceil;

					if (begin < 0) {
						begin = 0;
					}

					if (end > width) {
						end = width;
					}

					double lpha_delta = (ys [position] - ys [index]) / (ceil - floor);
					double rpha_delta = (ua [position] - ua [index]) / (ceil - floor);
					double bpha_delta = (wa [position] - wa [index]) / (ceil - floor);

					double lt = ys [index] + (begin - floor) * lpha_delta;
					double rt = ua [index] + (begin - floor) * rpha_delta;
					double bt = wa [index] + (begin - floor) * bpha_delta;

					for (int i = begin; i < end; i++) {

						lt += lpha_delta;
						rt += rpha_delta;
						bt += bpha_delta;

						flag [redIndex] = (byte)(lt * 255 + 0.5);
						flag [greenIndex] = (byte)(rt * 255 + 0.5);
						flag [blueIndex] = (byte)(bt * 255 + 0.5);


						// Byte offset of column i in row k of the flat bitmap.
						Buffer.BlockCopy (flag, 0, pixel, (k * width + i) * 4, 4);
					}
				}
			}
		}
	}
}
