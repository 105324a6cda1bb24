/*
 * Rasterizes PDF shading dictionaries into pixel bitmaps. Function-based, axial and radial
 * shadings are evaluated per pixel, and two kinds of triangle-mesh shading are read vertex by
 * vertex and scan-filled. Each kind has three overloads that differ only in the target: surfaces
 * whose Bitmap is an array of int rows, an array of byte rows, or a single flat array chosen by
 * the surface's runtime type. Axial and radial first fill a 256-entry color table across Domain
 * and then index it by the parameter t. Mesh kinds take vertices from DiskInfo and pass each
 * triangle to FillTriangle, which finds row crossings with IntersectEdge and interpolates three
 * color channels.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	/// <summary>
	/// Holds no state besides the constant below. Every rasterizer is static and takes the shading,
	/// the target surface, the device transform, an alpha byte and a conversion mode that is passed
	/// on to ConvertToRgb or to DiskInfo.
	/// </summary>
	internal class XmlFileManager
	{
		/// <summary>
		/// Entry count of the axial and radial color tables. Each entry is four bytes, so the
		/// 1024-byte block arrays hold exactly this many, and it is the exclusive bound against
		/// which a looked-up index is clamped.
		/// </summary>
		internal const int addressInstance = 256;

		public XmlFileManager ()
		{
		}

		/// <summary>
		/// Builds the device-to-shading mapping for the function-based kind by combining, through
		/// Multiply, the inverse of transform with the inverse of the shading's own Matrix. A
		/// default PdfMatrix stands in when the key is missing or is not an array.
		/// </summary>
		static private PdfMatrix GetInverseShadingMatrix (GraphicShading shading, PdfMatrix transform)
		{
			PdfMatrix matrix = new PdfMatrix ();
			PdfCosArray shadingMatrix = shading.CosShading [PdfNames.Matrix] as PdfCosArray;
			if (shadingMatrix != null) {
				// Matrix elements 0 to 5 are passed in order to the six-number PdfMatrix
				// constructor.
				matrix = new PdfMatrix (shadingMatrix.GetElementAsNumber (0),
										shadingMatrix.GetElementAsNumber (1),
										shadingMatrix.GetElementAsNumber (2),
										shadingMatrix.GetElementAsNumber (3),
										shadingMatrix.GetElementAsNumber (4),
										shadingMatrix.GetElementAsNumber (5));
			}

			// Invert is called on new matrices built from transform and matrix, not on transform
			// itself.
			PdfMatrix result = new PdfMatrix (transform);
			result.Invert ();

			PdfMatrix temp = new PdfMatrix (matrix);
			temp.Invert ();
			result.Multiply (temp, true);

			return result;
		}

		/// <summary>
		/// Finds where the horizontal scanline y crosses the edge from (x0,y0) to (x1,y1).
		/// Horizontal edges never count. The lower end row is inclusive and the upper one is not, so
		/// a scanline through a shared vertex matches one edge. For example, the edge from (0,0) to
		/// (10,10) at y = 4 gives x = 4.
		/// </summary>
		static private bool IntersectEdge (int y, double x0, double y0, double x1, double y1, ref double x)
		{
			// Rejecting horizontal edges also keeps the division at the end from dividing by zero.
			// FillTriangle relies on this when it divides by the same y difference.
			if (y0 == y1)
				return false;

			// Both directions use the same half-open row range from the lower end to the upper
			// end, so the test does not depend on which way the edge runs.
			if (y0 < y1) {
				if (y < y0 || y >= y1)
					return false;
			} else {
				if (y < y1 || y >= y0)
					return false;
			}

			// The formula holds for downward edges too: for the edge from (10,10) to (0,0) at y =
			// 4, x = 10 + (-10) * (-6) / (-10) = 4.
			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Function based type shading 1.
		/// </summary>
		static internal void JoinPlugin (GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			// mat takes an integer pixel position to the point in shading space where the shading
			// function is evaluated.
			PdfMatrix mat = GetInverseShadingMatrix (shading, transform);
			if (mat == null)
				return;

			// The function-based shading needs all four Domain bounds, [0 1 0 1] when Domain is
			// missing; with fewer than four, nothing is drawn.
			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray ?? new PdfCosArray (0, 1, 0, 1);
			if (domain.Length < 4)
				return;
			// Domain is read as [xMin xMax yMin yMax]. Points mapped outside this rectangle are
			// skipped, leaving whatever the surface already held.
			double xMin = domain.GetElementAsNumber (0);
			double xMax = domain.GetElementAsNumber (1);
			double yMin = domain.GetElementAsNumber (2);
			double yMax = domain.GetElementAsNumber (3);

			int width = surface.Width;
			int height = surface.Height;
			var p = new double[2];
			double[] color;
			byte[] pixel = new byte[4];
			// Only the alpha byte is preset. For every covered pixel, ConvertToRgb supplies bytes
			// 0 to 2, which are read below as red, green and blue.
			pixel [3] = (byte)alpha;

			int[][] pixels = surface.Bitmap;
			// Every row and column of the surface is visited, and the transformed point is the
			// pixel's integer corner, not its center.
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					double xx = x;
					double yy = y;
					mat.TransformPoint (ref xx, ref yy);
					if (xx < xMin || xx > xMax || yy < yMin || yy > yMax)
						continue;

					p [0] = xx;
					p [1] = yy;
					// p is reused across pixels. CalculateColor receives the two shading-space
					// coordinates and returns the component values that ConvertToRgb turns into
					// bytes.
					color = shading.CalculateColor (p);
					shading.ColorSpace.ConvertToRgb (color, 0, pixel, 0, conversionMode);
					// Packs alpha into the top byte, followed by red, green and blue: alpha 0x40
					// with red 0x10, green 0x20 and blue 0x30 gives 0x40102030.
					pixels [y] [x] = (int)((alpha << 24) + (pixel [0] << 16) + (pixel [1] << 8) + pixel [2]);
				}
			}
		}

		/// <summary>
		/// Function based type shading 1.
		/// </summary>
		static internal void JoinPlugin (GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfMatrix mat = GetInverseShadingMatrix (shading, transform);
			if (mat == null)
				return;

			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray ?? new PdfCosArray (0, 1, 0, 1);
			if (domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber (0);
			double xMax = domain.GetElementAsNumber (1);
			double yMin = domain.GetElementAsNumber (2);
			double yMax = domain.GetElementAsNumber (3);

			int width = surface.Width;
			int height = surface.Height;
			var p = new double[2];
			double[] color;
			byte[] pixel = new byte[4];
			pixel [3] = (byte)alpha;

			byte[][] pixels = surface.Bitmap;
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					double xx = x;
					double yy = y;
					mat.TransformPoint (ref xx, ref yy);
					if (xx < xMin || xx > xMax || yy < yMin || yy > yMax)
						continue;

					p [0] = xx;
					p [1] = yy;
					color = shading.CalculateColor (p);
					shading.ColorSpace.ConvertToRgb (color, 0, pixel, 0, conversionMode);
					// Copies the four bytes red, green, blue, alpha, as they sit in pixel, into
					// columns x*4 to x*4+3 of row y.
					Buffer.BlockCopy (pixel, 0, pixels [y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading.
		/// </summary>
		static internal void PrintDockingPane (GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			// Coords is read as [x0 y0 x1 y1], the start and end points of the axis. With the key
			// missing or under four elements, nothing is drawn.
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber (0);
			double y0 = coords.GetElementAsNumber (1);
			double x1 = coords.GetElementAsNumber (2);
			double y1 = coords.GetElementAsNumber (3);

			// The shading parameter runs over [0 1] unless Domain has at least two elements, in
			// which case its first two give tMin and tMax.
			double tMin = 0;
			double tMax = 1;
			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;
			if (domain != null) {
				if (domain.Length > 1) {
					tMin = domain.GetElementAsNumber (0);
					tMax = domain.GetElementAsNumber (1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			// a and b are the axis vector and u its squared length. Projecting a point onto the
			// axis and dividing by u gives its fraction s along the axis, 0 at the start point and
			// 1 at the end. For Coords [0 0 100 0], u is 10000 and the point (50, 7) gives s =
			// 5000 / 10000 = 0.5.
			double a = x1 - x0;
			double b = y1 - y0;
			double u = a * a + b * b;

			// Device pixels are mapped into shading space through the inverse of transform alone.
			PdfMatrix mat = new PdfMatrix (transform);
			mat.Invert ();

			int[][] pixels = surface.Bitmap;

			// These offsets put blue at byte 0, green at 1, red at 2 and alpha at 3 of each table
			// entry, the byte order in which the int rows are written.
			int opacityOffset = 3;
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;

			var p = new double[1];
			double[] color;

			// The table is built once per call, so CalculateColor and ConvertToRgb run 256 times
			// rather than once per pixel.
			byte[] block = new byte[1024];
			byte[] pixel = new byte[3];
			for (int ti = 0; ti < addressInstance; ti++) {
				// Entry ti samples t = tMin + (tMax - tMin) * ti / 256. With Domain [0 1], entry
				// 128 samples 0.5 and the last entry, 255, samples 0.99609375.
				p [0] = ((tMax - tMin) * ti / 256.0 + tMin);
				color = shading.CalculateColor (p);
				shading.ColorSpace.ConvertToRgb (color, 0, pixel, 0, conversionMode);
				block [4 * ti + opacityOffset] = (byte)alpha;
				block [4 * ti + redOffset] = pixel [0];
				block [4 * ti + greenOffset] = pixel [1];
				block [4 * ti + blueOffset] = pixel [2];
			}

			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					double xx = x;
					double yy = y;
					mat.TransformPoint (ref xx, ref yy);

					// The fraction s is scaled by 255 and truncated toward zero to pick an entry.
					// In the example above, s = 0.5 gives (int)127.5 = 127.
					int ti = (int)((((xx - x0) * a + (yy - y0) * b) / u) * 255);
					// A negative index lies before the start point. It is skipped unless Extend[0]
					// is set, in which case it takes the first entry.
					if (ti < 0) {
						if (!shading.Extend [0])
							continue;

						ti = 0;
					} else if (ti >= addressInstance) {
						if (!shading.Extend [1])
							continue;

						ti = 255;
					}

					// Buffer.BlockCopy counts offsets in bytes for any primitive array, so x * 4
					// also reaches pixel x of an int row.
					Buffer.BlockCopy (block, ti * 4, pixels [y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading.
		/// </summary>
		static internal void PrintDockingPane (GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber (0);
			double y0 = coords.GetElementAsNumber (1);
			double x1 = coords.GetElementAsNumber (2);
			double y1 = coords.GetElementAsNumber (3);

			double tMin = 0;
			double tMax = 1;
			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;
			if (domain != null) {
				if (domain.Length > 1) {
					tMin = domain.GetElementAsNumber (0);
					tMax = domain.GetElementAsNumber (1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double a = x1 - x0;
			double b = y1 - y0;
			double u = a * a + b * b;

			PdfMatrix mat = new PdfMatrix (transform);
			mat.Invert ();

			// Byte rows store each pixel as red, green, blue, alpha, so the table entries use that
			// order here.
			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int opacityOffset = 3;
			byte[][] pixels = surface.Bitmap;

			var p = new double[1];
			double[] color;

			byte[] block = new byte[1024];
			byte[] pixel = new byte[3];
			for (int ti = 0; ti < addressInstance; ti++) {
				p [0] = ((tMax - tMin) * ti / 256.0 + tMin);
				color = shading.CalculateColor (p);
				shading.ColorSpace.ConvertToRgb (color, 0, pixel, 0, conversionMode);
				block [4 * ti + opacityOffset] = (byte)alpha;
				block [4 * ti + redOffset] = pixel [0];
				block [4 * ti + greenOffset] = pixel [1];
				block [4 * ti + blueOffset] = pixel [2];
			}

			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					double xx = x;
					double yy = y;
					mat.TransformPoint (ref xx, ref yy);

					int ti = (int)((((xx - x0) * a + (yy - y0) * b) / u) * 255);
					if (ti < 0) {
						if (!shading.Extend [0])
							continue;

						ti = 0;
					} else if (ti >= addressInstance) {
						if (!shading.Extend [1])
							continue;

						ti = 255;
					}

					Buffer.BlockCopy (block, ti * 4, pixels [y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading.
		/// </summary>
		static internal void ChangeNode (GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			// Coords is read as [x0 y0 r0 x1 y1 r1], the start and end circles. Without all six
			// elements, nothing is drawn.
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber (0);
			double y0 = coords.GetElementAsNumber (1);
			double r0 = coords.GetElementAsNumber (2);
			double x1 = coords.GetElementAsNumber (3);
			double y1 = coords.GetElementAsNumber (4);
			double r1 = coords.GetElementAsNumber (5);

			double tMin = 0;
			double tMax = 1;
			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;
			if (domain != null) {
				if (domain.Length > 1) {
					tMin = domain.GetElementAsNumber (0);
					tMax = domain.GetElementAsNumber (1);
				}
			}

			// Circle t has center (x0,y0) + t*((x1,y1) - (x0,y0)) and radius r0 + t*(r1 - r0). A
			// point lies on it when a*t^2 + k*t + c = 0. a, the squared center distance minus the
			// squared radius difference, is the same for every pixel.
			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix mat = new PdfMatrix (transform);
			mat.Invert ();

			bool invert = false;
			// invert is set only when the start circle is larger and the whole-number part of the
			// center distance is below r0 - r1, that is, when the end circle sits inside the start
			// circle. In that case the smaller root is preferred below.
			if (r0 > r1) {
				if ((int)Math.Sqrt ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
					invert = true;
			}

			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			int opacityOffset = 3;
			int[][] pixels = surface.Bitmap;

			var p = new double[1];
			double[] color;

			byte[] block = new byte[1024];
			byte[] pixel = new byte[3];
			for (int ti = 0; ti < addressInstance; ti++) {
				p [0] = ((tMax - tMin) * ti / 256.0 + tMin);
				color = shading.CalculateColor (p);
				shading.ColorSpace.ConvertToRgb (color, 0, pixel, 0, conversionMode);
				block [4 * ti + opacityOffset] = (byte)alpha;
				block [4 * ti + redOffset] = pixel [0];
				block [4 * ti + greenOffset] = pixel [1];
				block [4 * ti + blueOffset] = pixel [2];
			}

			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					double xx = x;
					double yy = y;
					mat.TransformPoint (ref xx, ref yy);

					// k and c are the linear and constant coefficients of the quadratic for this
					// pixel's point.
					double k = -2 * ((xx - x0) * (x1 - x0) + (yy - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (xx - x0) * (xx - x0) + (yy - y0) * (yy - y0) - r0 * r0;
					double t;
					int ti;

					// When a is zero the equation is linear and has a single root.
					if (a == 0) {
						t = -c / k;
					} else {
						double delta = k * k - 4 * a * c;
						// A negative discriminant means no circle of the family passes through the
						// point, so the pixel is left as it was.
						if (delta < 0)
							continue;

						double temp = Math.Sqrt (delta);
						double tMax1, tMax2;
						// Dividing by 2a reverses the order when a is negative, so the roots are
						// swapped there to keep tMax1 <= tMax2. Example: centers both at (0,0), r0
						// = 0 and r1 = 100 give a = -10000. The point (50,0) then gives k = 0, c =
						// 2500 and delta = 1e8, so tMax1 = -0.5 and tMax2 = 0.5.
						if (a > 0) {
							tMax1 = (-k - temp) / (2 * a);
							tMax2 = (-k + temp) / (2 * a);
						} else {
							tMax2 = (-k - temp) / (2 * a);
							tMax1 = (-k + temp) / (2 * a);
						}

						// Normally the larger root wins, unless it lies past 1 while Extend[1] is
						// off, in which case the smaller root is taken. In the invert case the
						// smaller root wins, unless it is below 0 while Extend[0] is off. In the
						// example, invert is false and tMax2 = 0.5 is kept.
						if (invert) {
							if (tMax1 < 0 && !shading.Extend [0]) {
								t = tMax2;
							} else {
								t = tMax1;
							}
						} else {
							if (tMax2 > 1 && !shading.Extend [1]) {
								t = tMax1;
							} else {
								t = tMax2;
							}
						}

						// A root that gives a negative radius is no real circle, so the pixel is
						// skipped.
						if (r0 + t * (r1 - r0) < 0)
							continue;
					}

					// This is the same table lookup and Extend clamping as the axial kind, with
					// the two bounds tested separately. In the example, t = 0.5 gives entry 127.
					ti = (int)(t * 255);
					if (ti < 0) {
						if (!shading.Extend [0])
							continue;

						ti = 0;
					}

					if (ti >= addressInstance) {
						if (!shading.Extend [1])
							continue;

						ti = 255;
					}

					Buffer.BlockCopy (block, ti * 4, pixels [y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading.
		/// </summary>
		static internal void ChangeNode (GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber (0);
			double y0 = coords.GetElementAsNumber (1);
			double r0 = coords.GetElementAsNumber (2);
			double x1 = coords.GetElementAsNumber (3);
			double y1 = coords.GetElementAsNumber (4);
			double r1 = coords.GetElementAsNumber (5);

			double tMin = 0;
			double tMax = 1;
			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;
			if (domain != null) {
				if (domain.Length > 1) {
					tMin = domain.GetElementAsNumber (0);
					tMax = domain.GetElementAsNumber (1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix mat = new PdfMatrix (transform);
			mat.Invert ();

			bool invert = false;
			if (r0 > r1) {
				if ((int)Math.Sqrt ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
					invert = true;
			}

			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int opacityOffset = 3;
			byte[][] pixels = surface.Bitmap;

			var p = new double[1];
			double[] color;

			byte[] block = new byte[1024];
			byte[] pixel = new byte[3];
			for (int ti = 0; ti < addressInstance; ti++) {
				p [0] = ((tMax - tMin) * ti / 256.0 + tMin);
				color = shading.CalculateColor (p);
				shading.ColorSpace.ConvertToRgb (color, 0, pixel, 0, conversionMode);
				block [4 * ti + opacityOffset] = (byte)alpha;
				block [4 * ti + redOffset] = pixel [0];
				block [4 * ti + greenOffset] = pixel [1];
				block [4 * ti + blueOffset] = pixel [2];
			}

			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					double xx = x;
					double yy = y;
					mat.TransformPoint (ref xx, ref yy);

					double k = -2 * ((xx - x0) * (x1 - x0) + (yy - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (xx - x0) * (xx - x0) + (yy - y0) * (yy - y0) - r0 * r0;
					double t;
					int ti;

					if (a == 0) {
						t = -c / k;
					} else {
						double delta = k * k - 4 * a * c;
						if (delta < 0)
							continue;

						double temp = Math.Sqrt (delta);
						double tMax1, tMax2;
						if (a > 0) {
							tMax1 = (-k - temp) / (2 * a);
							tMax2 = (-k + temp) / (2 * a);
						} else {
							tMax2 = (-k - temp) / (2 * a);
							tMax1 = (-k + temp) / (2 * a);
						}

						if (invert) {
							if (tMax1 < 0 && !shading.Extend [0]) {
								t = tMax2;
							} else {
								t = tMax1;
							}
						} else {
							if (tMax2 > 1 && !shading.Extend [1]) {
								t = tMax1;
							} else {
								t = tMax2;
							}
						}

						if (r0 + t * (r1 - r0) < 0)
							continue;
					}

					ti = (int)(t * 255);
					if (ti < 0) {
						if (!shading.Extend [0])
							continue;

						ti = 0;
					}

					if (ti >= addressInstance) {
						if (!shading.Extend [1])
							continue;

						ti = 255;
					}

					Buffer.BlockCopy (block, ti * 4, pixels [y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh. Nothing is drawn when AllocateResource rejects the shading;
		/// otherwise vertices are read until ToggleForm becomes true. NavigateConnection is given
		/// transform, and its result is treated as the vertex flag. FillTriangle then uses the
		/// vertex coordinates directly as pixel columns and rows.
		/// </summary>
		static internal void PrintServer (GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			var strips = new DiskInfo ();
			if (!strips.AllocateResource (shading))
				return;

			var vertex = new BookmarkSite[]{ new BookmarkSite (), new BookmarkSite (), new BookmarkSite () };
			// Each vertex carries a flag. Flag 0 starts a new triangle from three fresh vertices.
			// Flag 1 keeps vertices 1 and 2, and flag 2 keeps vertices 0 and 2; in both cases the
			// new vertex then follows them. Each triangle is filled as soon as it is complete.
			while (!strips.ToggleForm) {
				// A new BookmarkSite is made for every read, so the vertices kept from the
				// previous triangle, which are shifted by reference, are not overwritten.
				var y = new BookmarkSite ();
				int type = strips.NavigateConnection (y, transform, conversionMode);
				if (type == 0) {
					vertex [0] = y;
					// For flag 0, two more vertices are read straight into the objects at slots 1
					// and 2.
					for (int i = 1; i < 3; i++)
						strips.NavigateConnection (vertex [i], transform, conversionMode);
				} else {
					if (type == 1)
						vertex [0] = vertex [1];

					vertex [1] = vertex [2];
					vertex [2] = y;
				}
				// A triangle is filled after every pass of the loop, whichever flag was read.
				FillTriangle (surface, alpha, vertex);
			}
		}

		/// <summary>
		/// Reads the mesh the same way as the int-row overload; only the FillTriangle overload
		/// differs.
		/// </summary>
		static internal void PrintServer (GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			var strips = new DiskInfo ();
			if (!strips.AllocateResource (shading))
				return;

			var vertex = new BookmarkSite[]{ new BookmarkSite (), new BookmarkSite (), new BookmarkSite () };
			while (!strips.ToggleForm) {
				var y = new BookmarkSite ();
				int type = strips.NavigateConnection (y, transform, conversionMode);
				if (type == 0) {
					vertex [0] = y;
					for (int i = 1; i < 3; i++)
						strips.NavigateConnection (vertex [i], transform, conversionMode);
				} else {
					if (type == 1)
						vertex [0] = vertex [1];

					vertex [1] = vertex [2];
					vertex [2] = y;
				}
				FillTriangle (surface, alpha, vertex);
			}
		}

		/// <summary>
		/// Lattice mesh. VerticesPerRow must be a number from 2 to int.MaxValue / 2, so that
		/// doubling it for the two-row buffer below cannot overflow. If it is not, or if
		/// AllocateResource rejects the shading, nothing is drawn.
		/// </summary>
		static internal void ConnectActivity (GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber (PdfNames.VerticesPerRow, 0);
			if (double.IsNaN (verticesPerRowValue) || verticesPerRowValue < 2 || verticesPerRowValue > int.MaxValue / 2)
				return;
			// The cast drops any fraction, so 3.7 becomes 3, and the check repeats the lower bound
			// on the result.
			int verticesPerRow = (int)verticesPerRowValue;
			if (verticesPerRow < 2)
				return;

			var strips = new DiskInfo ();
			if (!strips.AllocateResource (shading))
				return;

			// Holds two rows side by side, at indices 0 to verticesPerRow-1 and verticesPerRow to
			// 2*verticesPerRow-1.
			var vertex = new BookmarkSite[verticesPerRow * 2];
			for (int i = 0; i < vertex.Length; i++)
				vertex [i] = new BookmarkSite ();

			// The first call reads the first row. Each pass of the loop then reads the next row into
			// the other half, so a strip of triangles is drawn between each pair of adjacent rows.
			// The loop ends only when a read fails.
			if (!strips.CloseResource (vertex, 0, verticesPerRow, transform, conversionMode))
				return;

			int row = 0;
			while (true) {
				// m is the start of the row already read and n the start of the half that receives
				// the next row. With 3 vertices per row, the first pass has m = 0 and n = 3, and
				// the next has m = 3 and n = 0.
				int m = row * verticesPerRow;
				int n = (1 - row) * verticesPerRow;
				if (!strips.CloseResource (vertex, n, verticesPerRow, transform, conversionMode))
					return;

				var triVertex = new BookmarkSite[3];
				// Cell i spans columns i-1 and i of both rows. It is split along the diagonal from
				// the old row's column i to the new row's column i-1 into two triangles. triVertex
				// is reused because FillTriangle only reads it.
				for (int i = 1; i < verticesPerRow; i++) {
					triVertex [0] = vertex [m + i];
					triVertex [1] = vertex [n + i - 1];
					triVertex [2] = vertex [m + i - 1];
					FillTriangle (surface, alpha, triVertex);

					triVertex [2] = vertex [n + i];
					FillTriangle (surface, alpha, triVertex);
				}
				// The new row becomes the old one, and its former half is overwritten on the next
				// pass.
				row = 1 - row;
			}
		}

		/// <summary>
		/// Walks the lattice the same way as the int-row overload; only the FillTriangle overload
		/// differs.
		/// </summary>
		static internal void ConnectActivity (GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber (PdfNames.VerticesPerRow, 0);
			if (double.IsNaN (verticesPerRowValue) || verticesPerRowValue < 2 || verticesPerRowValue > int.MaxValue / 2)
				return;
			int verticesPerRow = (int)verticesPerRowValue;
			if (verticesPerRow < 2)
				return;

			var strips = new DiskInfo ();
			if (!strips.AllocateResource (shading))
				return;

			var vertex = new BookmarkSite[verticesPerRow * 2];
			for (int i = 0; i < vertex.Length; i++)
				vertex [i] = new BookmarkSite ();

			if (!strips.CloseResource (vertex, 0, verticesPerRow, transform, conversionMode))
				return;

			int row = 0;
			while (true) {
				int m = row * verticesPerRow;
				int n = (1 - row) * verticesPerRow;
				if (!strips.CloseResource (vertex, n, verticesPerRow, transform, conversionMode))
					return;

				var triVertex = new BookmarkSite[3];
				for (int i = 1; i < verticesPerRow; i++) {
					triVertex [0] = vertex [m + i];
					triVertex [1] = vertex [n + i - 1];
					triVertex [2] = vertex [m + i - 1];
					FillTriangle (surface, alpha, triVertex);

					triVertex [2] = vertex [n + i];
					FillTriangle (surface, alpha, triVertex);
				}
				row = 1 - row;
			}
		}

		/// <summary>
		/// Scan-fills one triangle whose vertices are in device space. queryHeader serves as the y
		/// coordinate, addressInstance as x, and currentCategory, urlHandle and lockHeader as the
		/// red, green and blue values. For each covered row, the two edge crossings give a span,
		/// and the channel values are interpolated along the edges and then across the span.
		/// </summary>
		static private void FillTriangle (PdfStripRenderingSurface<int> surface, int alpha, BookmarkSite[] vertices)
		{
			double yMin = vertices [0].queryHeader, yMax = vertices [0].queryHeader;
			for (int i = 1; i < 3; i++) {
				if (yMin > vertices [i].queryHeader)
					yMin = vertices [i].queryHeader;
				if (yMax < vertices [i].queryHeader)
					yMax = vertices [i].queryHeader;
			}

			// A triangle with all three vertices on one row covers no area and is skipped.
			if (yMin == yMax)
				return;

			int iyMin, iyMax;
			// The row range is widened to whole rows and clipped to 0 through height - 1, so rows
			// outside the surface are never indexed.
			iyMin = (int)Math.Floor (yMin);
			iyMax = (int)Math.Ceiling (yMax);
			if (iyMin < 0)
				iyMin = 0;
			int width = surface.Width;
			int height = surface.Height;

			var pixel = new byte[4];
			var x = new double[3];
			var cr = new double[3];
			var t1 = new double[3];
			var opacity = new double[3];

			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			int opacityOffset = 3;
			var pixels = surface.Bitmap;
			pixel [opacityOffset] = (byte)alpha;

			if (iyMax >= height)
				iyMax = height - 1;

			for (int iy = iyMin; iy <= iyMax; ++iy) {
				int vertexCount = 0;
				// Edges are taken as vertex 0 to 1, 1 to 2 and 2 to 0, and crossings are stored in
				// the order they are found.
				for (int i = 0; i < 3; ++i) {
					BookmarkSite vertex0 = vertices [i];
					BookmarkSite vertex1 = vertices [(i + 1) % 3];
					if (IntersectEdge (iy, vertex0.addressInstance, vertex0.queryHeader, vertex1.addressInstance, vertex1.queryHeader, ref x [vertexCount])) {
						// Each channel uses the same fraction of the edge as x. The y difference
						// is nonzero because IntersectEdge has already rejected horizontal edges.
						cr [vertexCount] = vertex0.currentCategory + (vertex1.currentCategory - vertex0.currentCategory) * (iy - vertex0.queryHeader) / (vertex1.queryHeader - vertex0.queryHeader);
						t1 [vertexCount] = vertex0.urlHandle + (vertex1.urlHandle - vertex0.urlHandle) * (iy - vertex0.queryHeader) / (vertex1.queryHeader - vertex0.queryHeader);
						opacity [vertexCount] = vertex0.lockHeader + (vertex1.lockHeader - vertex0.lockHeader) * (iy - vertex0.queryHeader) / (vertex1.queryHeader - vertex0.queryHeader);
						++vertexCount;
					}
				}

				// Nothing is written on a row whose crossing count is anything other than two.
				if (vertexCount == 2) {
					int xmin, xmax, lo, hi;
					// The crossings are sorted by x, and lo and hi keep each one paired with its
					// channel values.
					if (x [0] < x [1]) {
						xmin = (int)Math.Floor (x [0]);
						xmax = (int)Math.Ceiling (x [1]);
						lo = 0;
						hi = 1;
					} else {
						xmin = (int)Math.Floor (x [1]);
						xmax = (int)Math.Ceiling (x [0]);
						lo = 1;
						hi = 0;
					}

					// The span is clipped to columns 0 up to width, exclusive.
					int ix0 = xmin, ix1 = xmax;
					if (ix0 < 0)
						ix0 = 0;
					if (ix1 > width)
						ix1 = width;

					// Each channel steps by its change over the unclipped span width, so going
					// from 0 to 1 over xmin 10 to xmax 20 gives a step of 0.1. When xmin equals
					// xmax the loop below runs no times, so the result of the division is never
					// written.
					double diff = (cr [hi] - cr [lo]) / (xmax - xmin), 
						diff1 = (t1 [hi] - t1 [lo]) / (xmax - xmin), 
						diff2 = (opacity [hi] - opacity [lo]) / (xmax - xmin);
					// Starting values are advanced by the columns cut off on the left, so clipping
					// does not shift the gradient.
					double color1 = cr [lo] + (ix0 - xmin) * diff, color2 = t1 [lo] + (ix0 - xmin) * diff1, color3 = opacity [lo] + (ix0 - xmin) * diff2;

					// The step is added before each write. With xmin 10, no clipping and a step of
					// 0.1, column 10 gets the left value plus 0.1.
					for (int ix = ix0; ix < ix1; ++ix) {
						color1 += diff;
						color2 += diff1;
						color3 += diff2;

						// Channel values on the 0 to 1 scale become bytes with rounding: 0.5 gives
						// (byte)128.0 = 128.
						pixel [redOffset] = (byte)(color1 * 255 + 0.5);
						pixel [greenOffset] = (byte)(color2 * 255 + 0.5);
						pixel [blueOffset] = (byte)(color3 * 255 + 0.5);
						Buffer.BlockCopy (pixel, 0, pixels [iy], ix * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same scan fill as the int-row overload, with bytes stored as red, green, blue, alpha.
		/// </summary>
		static private void FillTriangle (PdfStripRenderingSurface<byte> surface, int alpha, BookmarkSite[] vertices)
		{
			double yMin = vertices [0].queryHeader, yMax = vertices [0].queryHeader;
			for (int i = 1; i < 3; i++) {
				if (yMin > vertices [i].queryHeader)
					yMin = vertices [i].queryHeader;
				if (yMax < vertices [i].queryHeader)
					yMax = vertices [i].queryHeader;
			}

			if (yMin == yMax)
				return;

			int iyMin, iyMax;
			iyMin = (int)Math.Floor (yMin);
			iyMax = (int)Math.Ceiling (yMax);
			if (iyMin < 0)
				iyMin = 0;
			int width = surface.Width;
			int height = surface.Height;

			var pixel = new byte[4];
			var x = new double[3];
			var cr = new double[3];
			var t1 = new double[3];
			var opacity = new double[3];

			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int opacityOffset = 3;
			var pixels = surface.Bitmap;
			pixel [opacityOffset] = (byte)alpha;

			if (iyMax >= height)
				iyMax = height - 1;

			for (int iy = iyMin; iy <= iyMax; ++iy) {
				int vertexCount = 0;
				for (int i = 0; i < 3; ++i) {
					BookmarkSite vertex0 = vertices [i];
					BookmarkSite vertex1 = vertices [(i + 1) % 3];
					if (IntersectEdge (iy, vertex0.addressInstance, vertex0.queryHeader, vertex1.addressInstance, vertex1.queryHeader, ref x [vertexCount])) {
						cr [vertexCount] = vertex0.currentCategory + (vertex1.currentCategory - vertex0.currentCategory) * (iy - vertex0.queryHeader) / (vertex1.queryHeader - vertex0.queryHeader);
						t1 [vertexCount] = vertex0.urlHandle + (vertex1.urlHandle - vertex0.urlHandle) * (iy - vertex0.queryHeader) / (vertex1.queryHeader - vertex0.queryHeader);
						opacity [vertexCount] = vertex0.lockHeader + (vertex1.lockHeader - vertex0.lockHeader) * (iy - vertex0.queryHeader) / (vertex1.queryHeader - vertex0.queryHeader);
						++vertexCount;
					}
				}

				if (vertexCount == 2) {
					int xmin, xmax, lo, hi;
					if (x [0] < x [1]) {
						xmin = (int)Math.Floor (x [0]);
						xmax = (int)Math.Ceiling (x [1]);
						lo = 0;
						hi = 1;
					} else {
						xmin = (int)Math.Floor (x [1]);
						xmax = (int)Math.Ceiling (x [0]);
						lo = 1;
						hi = 0;
					}

					int ix0 = xmin, ix1 = xmax;
					if (ix0 < 0)
						ix0 = 0;
					if (ix1 > width)
						ix1 = width;

					double diff = (cr [hi] - cr [lo]) / (xmax - xmin), 
						diff1 = (t1 [hi] - t1 [lo]) / (xmax - xmin), 
						diff2 = (opacity [hi] - opacity [lo]) / (xmax - xmin);
					double color1 = cr [lo] + (ix0 - xmin) * diff, color2 = t1 [lo] + (ix0 - xmin) * diff1, color3 = opacity [lo] + (ix0 - xmin) * diff2;

					for (int ix = ix0; ix < ix1; ++ix) {
						color1 += diff;
						color2 += diff1;
						color3 += diff2;

						pixel [redOffset] = (byte)(color1 * 255 + 0.5);
						pixel [greenOffset] = (byte)(color2 * 255 + 0.5);
						pixel [blueOffset] = (byte)(color3 * 255 + 0.5);
						Buffer.BlockCopy (pixel, 0, pixels [iy], ix * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function based type shading 1.
		/// </summary>
		static internal void JoinPlugin (GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			// Whole-surface form. The bitmap is a single array whose rows are width pixels long,
			// so pixel (x, y) sits at index y * width + x. An int surface is tried first, then a
			// byte surface; any other surface gets nothing.
			PdfMatrix mat = GetInverseShadingMatrix (shading, transform);
			if (mat == null)
				return;

			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray ?? new PdfCosArray (0, 1, 0, 1);
			if (domain.Length < 4)
				return;
			double xMin = domain.GetElementAsNumber (0);
			double xMax = domain.GetElementAsNumber (1);
			double yMin = domain.GetElementAsNumber (2);
			double yMax = domain.GetElementAsNumber (3);

			int width = surface.Width;
			int height = surface.Height;
			var p = new double[2];
			double[] color;
			byte[] pixel = new byte[4];
			pixel [3] = (byte)alpha;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null) {
				int[] pixels = intSurface.Bitmap;
				for (int y = 0; y < height; y++) {
					for (int x = 0; x < width; x++) {
						double xx = x;
						double yy = y;
						mat.TransformPoint (ref xx, ref yy);
						if (xx < xMin || xx > xMax || yy < yMin || yy > yMax)
							continue;

						p [0] = xx;
						p [1] = yy;
						color = shading.CalculateColor (p);
						shading.ColorSpace.ConvertToRgb (color, 0, pixel, 0, conversionMode);
						pixels [y * width + x] = (int)((alpha << 24) + (pixel [0] << 16) + (pixel [1] << 8) + pixel [2]);
					}
				}
				return;
			}

			// In the byte array each pixel takes four bytes, so its offset is (y * width + x) * 4.
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null) {
				byte[] pixels = byteSurface.Bitmap;
				for (int y = 0; y < height; y++) {
					for (int x = 0; x < width; x++) {
						double xx = x;
						double yy = y;
						mat.TransformPoint (ref xx, ref yy);
						if (xx < xMin || xx > xMax || yy < yMin || yy > yMax)
							continue;

						p [0] = xx;
						p [1] = yy;
						color = shading.CalculateColor (p);
						shading.ColorSpace.ConvertToRgb (color, 0, pixel, 0, conversionMode);
						Buffer.BlockCopy (pixel, 0, pixels, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial shading.
		/// </summary>
		static internal void PrintDockingPane (GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			// Whole-surface axial shading. It uses the same table and projection as the row
			// overloads, with the target array and byte order chosen from the surface's runtime
			// type.
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;
			double x0 = coords.GetElementAsNumber (0);
			double y0 = coords.GetElementAsNumber (1);
			double x1 = coords.GetElementAsNumber (2);
			double y1 = coords.GetElementAsNumber (3);

			double tMin = 0;
			double tMax = 1;
			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;
			if (domain != null) {
				if (domain.Length > 1) {
					tMin = domain.GetElementAsNumber (0);
					tMax = domain.GetElementAsNumber (1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;

			double a = x1 - x0;
			double b = y1 - y0;
			double u = a * a + b * b;

			PdfMatrix mat = new PdfMatrix (transform);
			mat.Invert ();

			// pixels is typed as Array so that one Buffer.BlockCopy call can write into either
			// int[] or byte[].
			Array pixels = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int opacityOffset = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null) {
				pixels = intSurface.Bitmap;
				opacityOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			} else {
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null) {
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					opacityOffset = 3;
					pixels = byteSurface.Bitmap;
				}
			}

			// Any other surface type returns here, before the table is built.
			if (pixels == null)
				return;

			var p = new double[1];
			double[] color;

			byte[] block = new byte[1024];
			byte[] pixel = new byte[3];
			for (int ti = 0; ti < addressInstance; ti++) {
				p [0] = ((tMax - tMin) * ti / 256.0 + tMin);
				color = shading.CalculateColor (p);
				shading.ColorSpace.ConvertToRgb (color, 0, pixel, 0, conversionMode);
				block [4 * ti + opacityOffset] = (byte)alpha;
				block [4 * ti + redOffset] = pixel [0];
				block [4 * ti + greenOffset] = pixel [1];
				block [4 * ti + blueOffset] = pixel [2];
			}

			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					double xx = x;
					double yy = y;
					mat.TransformPoint (ref xx, ref yy);

					int ti = (int)((((xx - x0) * a + (yy - y0) * b) / u) * 255);
					if (ti < 0) {
						if (!shading.Extend [0])
							continue;

						ti = 0;
					} else if (ti >= addressInstance) {
						if (!shading.Extend [1])
							continue;

						ti = 255;
					}

					// The byte offset (y * width + x) * 4 addresses pixel (x, y) in both int and
					// byte arrays.
					Buffer.BlockCopy (block, ti * 4, pixels, (y * width + x) * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading.
		/// </summary>
		static internal void ChangeNode (GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			// Whole-surface radial shading. It uses the same quadratic and root choice as the row
			// overloads, with the target array and byte order chosen from the surface's runtime
			// type.
			PdfCosArray coords = shading.CosShading [PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;
			double x0 = coords.GetElementAsNumber (0);
			double y0 = coords.GetElementAsNumber (1);
			double r0 = coords.GetElementAsNumber (2);
			double x1 = coords.GetElementAsNumber (3);
			double y1 = coords.GetElementAsNumber (4);
			double r1 = coords.GetElementAsNumber (5);

			double tMin = 0;
			double tMax = 1;
			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray;
			if (domain != null) {
				if (domain.Length > 1) {
					tMin = domain.GetElementAsNumber (0);
					tMax = domain.GetElementAsNumber (1);
				}
			}

			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix mat = new PdfMatrix (transform);
			mat.Invert ();

			bool invert = false;
			if (r0 > r1) {
				if ((int)Math.Sqrt ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
					invert = true;
			}

			Array pixels = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int opacityOffset = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null) {
				pixels = intSurface.Bitmap;
				opacityOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			} else {
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null) {
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					opacityOffset = 3;
					pixels = byteSurface.Bitmap;
				}
			}

			// As in the axial form, other surface types return before any color is computed.
			if (pixels == null)
				return;

			var p = new double[1];
			double[] color;

			byte[] block = new byte[1024];
			byte[] pixel = new byte[3];
			for (int ti = 0; ti < addressInstance; ti++) {
				p [0] = ((tMax - tMin) * ti / 256.0 + tMin);
				color = shading.CalculateColor (p);
				shading.ColorSpace.ConvertToRgb (color, 0, pixel, 0, conversionMode);
				block [4 * ti + opacityOffset] = (byte)alpha;
				block [4 * ti + redOffset] = pixel [0];
				block [4 * ti + greenOffset] = pixel [1];
				block [4 * ti + blueOffset] = pixel [2];
			}

			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					double xx = x;
					double yy = y;
					mat.TransformPoint (ref xx, ref yy);

					double k = -2 * ((xx - x0) * (x1 - x0) + (yy - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (xx - x0) * (xx - x0) + (yy - y0) * (yy - y0) - r0 * r0;
					double t;
					int ti;

					if (a == 0) {
						t = -c / k;
					} else {
						double delta = k * k - 4 * a * c;
						if (delta < 0)
							continue;

						double temp = Math.Sqrt (delta);
						double tMax1, tMax2;
						if (a > 0) {
							tMax1 = (-k - temp) / (2 * a);
							tMax2 = (-k + temp) / (2 * a);
						} else {
							tMax2 = (-k - temp) / (2 * a);
							tMax1 = (-k + temp) / (2 * a);
						}

						if (invert) {
							if (tMax1 < 0 && !shading.Extend [0]) {
								t = tMax2;
							} else {
								t = tMax1;
							}
						} else {
							if (tMax2 > 1 && !shading.Extend [1]) {
								t = tMax1;
							} else {
								t = tMax2;
							}
						}

						if (r0 + t * (r1 - r0) < 0)
							continue;
					}

					ti = (int)(t * 255);
					if (ti < 0) {
						if (!shading.Extend [0])
							continue;

						ti = 0;
					}

					if (ti >= addressInstance) {
						if (!shading.Extend [1])
							continue;

						ti = 255;
					}

					Buffer.BlockCopy (block, ti * 4, pixels, (y * width + x) * 4, 4);
				}
			}
		}

		/// <summary>
		/// Whole-surface free-form mesh. It reads vertices exactly as the row overloads do and
		/// fills into the flat array.
		/// </summary>
		static internal void PrintServer (GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			var strips = new DiskInfo ();
			if (!strips.AllocateResource (shading))
				return;

			var vertex = new BookmarkSite[]{ new BookmarkSite (), new BookmarkSite (), new BookmarkSite () };
			while (!strips.ToggleForm) {
				var y = new BookmarkSite ();
				int type = strips.NavigateConnection (y, transform, conversionMode);
				if (type == 0) {
					vertex [0] = y;
					for (int i = 1; i < 3; i++)
						strips.NavigateConnection (vertex [i], transform, conversionMode);
				} else {
					if (type == 1)
						vertex [0] = vertex [1];

					vertex [1] = vertex [2];
					vertex [2] = y;
				}
				FillTriangle (surface, alpha, vertex);
			}
		}

		/// <summary>
		/// Whole-surface lattice mesh, with the same row pairing and cell split as the row
		/// overloads.
		/// </summary>
		static internal void ConnectActivity (GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
		{
			double verticesPerRowValue = shading.CosShading.GetKeyValueAsNumber (PdfNames.VerticesPerRow, 0);
			if (double.IsNaN (verticesPerRowValue) || verticesPerRowValue < 2 || verticesPerRowValue > int.MaxValue / 2)
				return;
			int verticesPerRow = (int)verticesPerRowValue;
			if (verticesPerRow < 2)
				return;

			var strips = new DiskInfo ();
			if (!strips.AllocateResource (shading))
				return;

			var vertex = new BookmarkSite[verticesPerRow * 2];
			for (int i = 0; i < vertex.Length; i++)
				vertex [i] = new BookmarkSite ();

			if (!strips.CloseResource (vertex, 0, verticesPerRow, transform, conversionMode))
				return;

			int row = 0;
			while (true) {
				int m = row * verticesPerRow;
				int n = (1 - row) * verticesPerRow;
				if (!strips.CloseResource (vertex, n, verticesPerRow, transform, conversionMode))
					return;

				var triVertex = new BookmarkSite[3];
				for (int i = 1; i < verticesPerRow; i++) {
					triVertex [0] = vertex [m + i];
					triVertex [1] = vertex [n + i - 1];
					triVertex [2] = vertex [m + i - 1];
					FillTriangle (surface, alpha, triVertex);

					triVertex [2] = vertex [n + i];
					FillTriangle (surface, alpha, triVertex);
				}
				row = 1 - row;
			}
		}

		/// <summary>
		/// Whole-surface scan fill. It follows the same row and span rules as the row overloads,
		/// writing into one flat array with the byte order chosen from the surface type.
		/// </summary>
		static private void FillTriangle (PdfRenderingSurface surface, int alpha, BookmarkSite[] vertices)
		{
			double yMin = vertices [0].queryHeader, yMax = vertices [0].queryHeader;
			for (int i = 1; i < 3; i++) {
				if (yMin > vertices [i].queryHeader)
					yMin = vertices [i].queryHeader;
				if (yMax < vertices [i].queryHeader)
					yMax = vertices [i].queryHeader;
			}

			if (yMin == yMax)
				return;

			int iyMin, iyMax;
			iyMin = (int)Math.Floor (yMin);
			iyMax = (int)Math.Ceiling (yMax);
			if (iyMin < 0)
				iyMin = 0;
			// Clamping the top row as well means a triangle lying wholly above row 0 scans only
			// row 0. IntersectEdge finds no crossing there, so nothing is drawn.
			if (iyMax < 0)
				iyMax = 0;
			int width = surface.Width;
			int height = surface.Height;

			var pixel = new byte[4];
			var x = new double[3];
			var cr = new double[3];
			var t1 = new double[3];
			var opacity = new double[3];

			Array pixels = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int opacityOffset = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null) {
				pixels = intSurface.Bitmap;
				opacityOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			} else {
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null) {
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					opacityOffset = 3;
					pixels = byteSurface.Bitmap;
				}
			}
			// The alpha byte is preset once; spans overwrite only the three color bytes.
			pixel [opacityOffset] = (byte)alpha;

			if (iyMax >= height)
				iyMax = height - 1;

			for (int iy = iyMin; iy <= iyMax; ++iy) {
				int vertexCount = 0;
				for (int i = 0; i < 3; ++i) {
					BookmarkSite vertex0 = vertices [i];
					BookmarkSite vertex1 = vertices [(i + 1) % 3];
					if (IntersectEdge (iy, vertex0.addressInstance, vertex0.queryHeader, vertex1.addressInstance, vertex1.queryHeader, ref x [vertexCount])) {
						cr [vertexCount] = vertex0.currentCategory + (vertex1.currentCategory - vertex0.currentCategory) * (iy - vertex0.queryHeader) / (vertex1.queryHeader - vertex0.queryHeader);
						t1 [vertexCount] = vertex0.urlHandle + (vertex1.urlHandle - vertex0.urlHandle) * (iy - vertex0.queryHeader) / (vertex1.queryHeader - vertex0.queryHeader);
						opacity [vertexCount] = vertex0.lockHeader + (vertex1.lockHeader - vertex0.lockHeader) * (iy - vertex0.queryHeader) / (vertex1.queryHeader - vertex0.queryHeader);
						++vertexCount;
					}
				}

				if (vertexCount == 2) {
					int xmin, xmax, lo, hi;
					if (x [0] < x [1]) {
						xmin = (int)Math.Floor (x [0]);
						xmax = (int)Math.Ceiling (x [1]);
						lo = 0;
						hi = 1;
					} else {
						xmin = (int)Math.Floor (x [1]);
						xmax = (int)Math.Ceiling (x [0]);
						lo = 1;
						hi = 0;
					}

					int ix0 = xmin, ix1 = xmax;
					if (ix0 < 0)
						ix0 = 0;
					if (ix1 > width)
						ix1 = width;

					double diff = (cr [hi] - cr [lo]) / (xmax - xmin), 
						diff1 = (t1 [hi] - t1 [lo]) / (xmax - xmin), 
						diff2 = (opacity [hi] - opacity [lo]) / (xmax - xmin);
					double color1 = cr [lo] + (ix0 - xmin) * diff, color2 = t1 [lo] + (ix0 - xmin) * diff1, color3 = opacity [lo] + (ix0 - xmin) * diff2;

					for (int ix = ix0; ix < ix1; ++ix) {
						color1 += diff;
						color2 += diff1;
						color3 += diff2;

						pixel [redOffset] = (byte)(color1 * 255 + 0.5);
						pixel [greenOffset] = (byte)(color2 * 255 + 0.5);
						pixel [blueOffset] = (byte)(color3 * 255 + 0.5);
						// Pixel (ix, iy) of the flat array sits at byte offset (iy * width + ix) *
						// 4.
						Buffer.BlockCopy (pixel, 0, pixels, (iy * width + ix) * 4, 4);
					}
				}
			}
		}
	}
}
