/*
 * Renders PDF shadings into pixel buffers. Function-based, axial and radial shadings are evaluated
 * per device pixel, while triangle-mesh and lattice-mesh shadings are split into triangles and
 * filled with interpolated color. Each shading kind has three overloads: strip surfaces with int
 * rows, strip surfaces with byte rows, and a flat surface whose int or byte buffer is chosen by a
 * type test. The per-pixel methods map each pixel back through an inverted matrix and either call
 * the shading function directly or look up a 256-entry color table built from it. The mesh methods
 * pull vertices from an OutlineSerializer and pass each triangle to CloneLine, which uses
 * ResolvePage to find where the triangle's edges cross each row.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Functions;
using MivaFen.Graphics;
using MivaFen.Graphics.ColorSpaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds only static rasterizers and one constant; the methods share no fields, so calls can
	/// come in any order.
	/// </summary>
	class GroupSite
	{
        /// <summary>
        /// Constant 256, the same number as the local colorCacheSize used by the gradient methods.
        /// </summary>
        internal const int currentWindow = 256;
		public GroupSite ()
		{
		}
        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own space. It
        /// combines the inverse of the given device matrix with the inverse of the dictionary's
        /// Matrix entry, or of a default-constructed PdfMatrix when that entry is not an array. The
        /// caller's matrix is copied before inverting, so it comes back unchanged.
        /// </summary>
        static PdfMatrix SelectSymbol(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfMatrix matrix)
        {
            MivaFen.Graphics.PdfMatrix shadingMatrix = new MivaFen.Graphics.PdfMatrix();

            // Any Matrix value that is not a PdfCosArray leaves shadingMatrix at its default.
            PdfCosArray cosArray = shading.CosShading[MivaFen.Core.PdfNames.Matrix] as PdfCosArray;
            if (cosArray != null)
            {
                // Elements 0 to 5 are read in order as the six matrix entries a, b, c, d, e and f.
                shadingMatrix = new MivaFen.Graphics.PdfMatrix(cosArray.GetElementAsNumber(0),
                    cosArray.GetElementAsNumber(1), cosArray.GetElementAsNumber(2), cosArray.GetElementAsNumber(3),
                    cosArray.GetElementAsNumber(4), cosArray.GetElementAsNumber(5));
            }

            // Invert works in place on its object, which is why a copy is inverted rather than
            // matrix itself.
            MivaFen.Graphics.PdfMatrix result = new MivaFen.Graphics.PdfMatrix(matrix);
            result.Invert();

            MivaFen.Graphics.PdfMatrix inverseShadingMatrix = new MivaFen.Graphics.PdfMatrix(shadingMatrix);
            inverseShadingMatrix.Invert();

            // Folding both inverses into one matrix lets the pixel loop call TransformPoint once
            // per pixel.
            result.Multiply(inverseShadingMatrix, true);

            return result;
        }

        /// <summary>
        /// Finds where the row at y = scanLine crosses the segment from (startX, startY) to (endX,
        /// endY), stores that x in intersectX and returns true. Example: the segment (10,0)-(20,10)
        /// with scanLine 5 gives 10 + 10 * 5 / 10 = 15. When it returns false, intersectX is left
        /// as it was.
        /// </summary>
        static bool ResolvePage(int scanLine, double startX, double startY, double endX, double endY, ref double intersectX)
        {
            // A horizontal segment has no single crossing, and rejecting it also keeps the
            // division below from having a zero denominator.
            if (startY == endY)
                return false;

            // The range test is inclusive at both ends and works whichever end is higher, so edge
            // direction does not matter; a row exactly at a vertex's y counts as crossing.
            if (startY < endY)
            {
                if (scanLine < startY || scanLine > endY)
                    return false;
            }
            else
            {
                if (scanLine < endY || scanLine > startY)
                    return false;
            }

            intersectX = startX + (endX - startX) * (scanLine - startY) / (endY - startY);

            return true;
        }

        /// <summary>
        /// Paints a function-based shading onto a surface whose rows are separate int arrays. Each
        /// pixel is mapped into shading space; if it falls inside Domain, the shading function
        /// gives components that the color space turns into RGB. Pixels outside Domain keep
        /// whatever the surface already held.
        /// </summary>
        internal static void ViewConnection(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
        {
            MivaFen.Graphics.PdfMatrix inverseMatrix = SelectSymbol(shading, matrix);
            if (inverseMatrix == null)
                return;

            PdfCosArray domainArray = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // Domain must give xMin, xMax, yMin, yMax; without one, 0..1 is used on both axes.
            // Fewer than four numbers leaves the surface unchanged.
            if (domainArray.Length < 4)
                return;

            double xMin = domainArray.GetElementAsNumber(0);
            double xMax = domainArray.GetElementAsNumber(1);
            double yMin = domainArray.GetElementAsNumber(2);
            double yMax = domainArray.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            // point and color are allocated once and reused for every pixel, so CalculateColor
            // gets the same array each time with new contents.
            double[] point = new double[2];

            double[] values;
            byte[] color = new byte[4];
            color[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double px = x;
                    double py = y;
                    // TransformPoint overwrites px and py in place with shading-space coordinates.
                    inverseMatrix.TransformPoint(ref px, ref py);
                    // Bounds are inclusive: a point exactly on xMax or yMax is still shaded.
                    if (px < xMin || px > xMax || py < yMin || py > yMax)
                        continue;

                    point[0] = px;
                    point[1] = py;
                    values = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(values, 0, color, 0, colorMode);

                    // Packs the pixel as 0xAARRGGBB with color[0] as red. Example: alpha 255 and
                    // RGB 10, 20, 30 give 0xFF0A141E. With alpha 128 or more the int is negative,
                    // but its bit pattern is the same.
                    bitmap[y][x] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                }
            }
        }

        /// <summary>
        /// Same mapping and Domain test as the int-row overload, but each row is a byte array. Each
        /// pixel is the four bytes of color: the three converted bytes followed by the alpha set in
        /// color[3] before the loop.
        /// </summary>
        internal static void ViewConnection(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
        {
            MivaFen.Graphics.PdfMatrix inverseMatrix = SelectSymbol(shading, matrix);
            if (inverseMatrix == null)
                return;

            PdfCosArray domainArray = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domainArray.Length < 4)
                return;

            double xMin = domainArray.GetElementAsNumber(0);
            double xMax = domainArray.GetElementAsNumber(1);
            double yMin = domainArray.GetElementAsNumber(2);
            double yMax = domainArray.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];

            double[] values;
            byte[] color = new byte[4];
            color[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double px = x;
                    double py = y;
                    inverseMatrix.TransformPoint(ref px, ref py);
                    if (px < xMin || px > xMax || py < yMin || py > yMax)
                        continue;

                    point[0] = px;
                    point[1] = py;
                    values = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(values, 0, color, 0, colorMode);

                    // A pixel takes four bytes of the row, so pixel x starts at byte x * 4.
                    System.Buffer.BlockCopy(color, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial gradient along the axis from (x0,y0) to (x1,y1) given by Coords. Each
        /// pixel is projected onto that axis to get r, where 0 is the start point and 1 the end
        /// point, and r picks one of 256 precomputed colors. Beyond either end, Extend decides
        /// whether the end color spreads or the pixel is left alone. A Coords entry that is missing
        /// or has fewer than four numbers draws nothing.
        /// </summary>
        internal static void IncreaseControl(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null || coordsArray.Length < 4)
				return;
			
			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double x1 = coordsArray.GetElementAsNumber(2);
			double y1 = coordsArray.GetElementAsNumber(3);
			
			double t0 = 0d;
			double t1 = 1d;
			
			// Domain gives the function's input range t0..t1, which defaults to 0..1; only the
			// first two numbers are read.
			var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null && domainArray.Length > 1)
			{
				t0 = domainArray.GetElementAsNumber(0);
				t1 = domainArray.GetElementAsNumber(1);
			}
			
			int bitmapWidth = surface.Width;			
			int bitmapHeight = surface.Height;
			
			double dx = x1 - x0;
			double dy = y1 - y0;
			// Squared axis length; dividing the dot product by it turns the projection into a
			// fraction of the axis.
			double lenSquare = dx * dx + dy * dy;
			
			// Only the device matrix is inverted here; unlike ViewConnection, no shading Matrix
			// entry is folded in.
			MivaFen.Graphics.PdfMatrix invertedMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			invertedMatrix.Invert();
			
            int[][] bitmap = surface.Bitmap;
			
			const int colorCacheSize = 256;
            // These offsets order the bytes so that, once copied into an int on a little-endian
            // device, the value reads 0xAARRGGBB, the same as the packing in ViewConnection.
            int alphaOffset = 3;
            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;
			double[] srcValues = new double[1];
			
			double[] values;
			byte[] colorCache = new byte[colorCacheSize * 4];
			byte[] rgb = new byte[3];
			// Samples the function at 256 evenly spaced inputs, with entry ii using t = t0 + (t1 -
			// t0) * ii / 256. With the default 0..1, entry 0 uses 0 and entry 255 uses 255/256,
			// about 0.996.
			for (int ii = 0; ii < colorCacheSize; ++ii)
			{
				srcValues[0] = (t1 - t0) * ii / colorCacheSize + t0;
				values = shading.CalculateColor(srcValues);
				shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorMode);
				colorCache[4 * ii + alphaOffset] = (byte)alpha;
				colorCache[4 * ii + redOffset] = rgb[0];
				colorCache[4 * ii + greenOffset] = rgb[1];
				colorCache[4 * ii + blueOffset] = rgb[2];
			}
			
			for (int y = 0; y < bitmapHeight; ++y)
			{
				for (int x = 0; x < bitmapWidth; ++x)
				{
					double px = x;
					double py = y;
					invertedMatrix.TransformPoint(ref px, ref py);
					// Projects the pixel onto the axis. Example: the axis (0,0)-(100,0) and a
					// pixel mapping to (25,40) give r = 2500 / 10000 = 0.25, so the index below is
					// (int)63.75 = 63.
					double r = ((px - x0) * dx + (py - y0) * dy) / lenSquare;
					
					// The cast truncates toward zero, so r just below 0 still maps to entry 0.
					// Only r at or below -1/255 counts as before the start, and only r at or above
					// 256/255 counts as past the end; r = 1 gives entry 255.
					int ii = (int)(r * 255);
					// Before the start, Extend[0] chooses between the first color and skipping the
					// pixel; past the end, Extend[1] does the same with the last color.
					if (ii < 0)
					{
						if (!shading.Extend[0])
							continue;
						
						ii = 0;
					}
					else if (ii >= colorCacheSize)
					{
						if (!shading.Extend[1])
							continue;
						
						ii = 255;
					}
					
                    // BlockCopy counts bytes even for an int row, so byte offset x * 4 is the
                    // start of element x.
                    System.Buffer.BlockCopy(colorCache, ii * 4, bitmap[y], x * 4, 4);
				}
			}
		}

        /// <summary>
        /// Same axial gradient as the int-row overload; only the cache layout differs, here R, G,
        /// B, A to match byte rows.
        /// </summary>
        internal static void IncreaseControl(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
        {
            var coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 4)
                return;

            double x0 = coordsArray.GetElementAsNumber(0);
            double y0 = coordsArray.GetElementAsNumber(1);
            double x1 = coordsArray.GetElementAsNumber(2);
            double y1 = coordsArray.GetElementAsNumber(3);

            double t0 = 0d;
            double t1 = 1d;

            var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null && domainArray.Length > 1)
            {
                t0 = domainArray.GetElementAsNumber(0);
                t1 = domainArray.GetElementAsNumber(1);
            }

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lenSquare = dx * dx + dy * dy;

            MivaFen.Graphics.PdfMatrix invertedMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            invertedMatrix.Invert();

            int redOffset = 0;
            int greenOffset = 1;
            int blueOffset = 2;
            int alphaOffset = 3;

            byte[][] bitmap = surface.Bitmap;

            const int colorCacheSize = 256;
            double[] srcValues = new double[1];

            double[] values;
            byte[] colorCache = new byte[colorCacheSize * 4];
            byte[] rgb = new byte[3];
            for (int ii = 0; ii < colorCacheSize; ++ii)
            {
                // Same 256-step sampling of t0..t1 as the int-row overload.
                srcValues[0] = (t1 - t0) * ii / colorCacheSize + t0;
                values = shading.CalculateColor(srcValues);
                shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorMode);
                colorCache[4 * ii + alphaOffset] = (byte)alpha;
                colorCache[4 * ii + redOffset] = rgb[0];
                colorCache[4 * ii + greenOffset] = rgb[1];
                colorCache[4 * ii + blueOffset] = rgb[2];
            }

            for (int y = 0; y < bitmapHeight; ++y)
            {
                for (int x = 0; x < bitmapWidth; ++x)
                {
                    double px = x;
                    double py = y;
                    invertedMatrix.TransformPoint(ref px, ref py);
                    double r = ((px - x0) * dx + (py - y0) * dy) / lenSquare;

                    int ii = (int)(r * 255);
                    if (ii < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        ii = 0;
                    }
                    else if (ii >= colorCacheSize)
                    {
                        if (!shading.Extend[1])
                            continue;

                        ii = 255;
                    }

                    System.Buffer.BlockCopy(colorCache, ii * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial gradient between the circle (x0,y0,r0) and the circle (x1,y1,r1) from
        /// Coords. For each pixel it solves for s such that the circle with center c0 + s(c1 - c0)
        /// and radius r0 + s(r1 - r0) passes through the pixel. It then looks s up in the same kind
        /// of 256-entry color table as the axial case. Fewer than six Coords numbers draws nothing.
        /// </summary>
        internal static void ViewQueue(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null || coordsArray.Length < 6)
				return;
			
			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double x1 = coordsArray.GetElementAsNumber(3);
			double y1 = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);
			
			double t0 = 0d;
			double t1 = 1d;
			
			var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)                         
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}
			
			int bitmapWidth = surface.Width;			
			int bitmapHeight = surface.Height;

            // Coefficient of s squared in the circle equation: squared center distance minus
            // squared radius difference. When it is zero the equation becomes linear.
            double dr = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			
			MivaFen.Graphics.PdfMatrix invertedMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			invertedMatrix.Invert();
			
			// cc1in0 marks an end circle lying wholly inside the start circle, and it decides
			// which root is preferred below.
			bool cc1in0 = false;
			if (r0 > r1)
			{
				// The center distance is truncated to an int before the test. Example: centers 2.9
				// apart with r0 = 5 and r1 = 2 give 2 < 3, so cc1in0 is true.
				int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (centerDistance < r0 - r1)
					cc1in0 = true;
			}

            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;
            int alphaOffset = 3;
            int[][] bitmap = surface.Bitmap;

			const int colorCacheSize = 256;
			double[] srcValues = new double[1];
			
			double[] values;
			byte[] colorCache = new byte[colorCacheSize * 4];
			byte[] rgb = new byte[3];
			for (int ii = 0; ii < colorCacheSize; ++ii)
			{
				srcValues[0] = (t1 - t0) * ii / colorCacheSize + t0;
				values = shading.CalculateColor(srcValues);
				shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorMode);
				colorCache[4 * ii + alphaOffset] = (byte)alpha;
				colorCache[4 * ii + redOffset] = rgb[0];
				colorCache[4 * ii + greenOffset] = rgb[1];
				colorCache[4 * ii + blueOffset] = rgb[2];
			}
			
			for (int y = 0; y < bitmapHeight; ++y)
			{
				for (int x = 0; x < bitmapWidth; ++x)
				{
					double px = x;
					double py = y;
					invertedMatrix.TransformPoint(ref px, ref py);
					// a and c are the linear and constant coefficients of dr * s * s + a * s + c =
					// 0, which comes from expanding |p - c(s)|^2 = (r0 + s(r1 - r0))^2.
					double a = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
					
					double r;
					// With dr zero the equation is a * s + c = 0, so s = -c / a, and this path
					// skips the radius check below.
					if (dr == 0)
					{
						r = -c / a;
					}
					else
					{
						// A negative discriminant means no circle in the family passes through
						// this pixel, so the pixel is left untouched.
						double de = a * a - 4 * dr * c;
						if (de < 0)
							continue;
					
						// Example: both centers at the origin, r0 = 0, r1 = 10, pixel at (5,0).
						// Then dr = -100, a = 0, c = 25, de = 10000 and root = 100, giving u0 =
						// -0.5 and u1 = 0.5. cc1in0 is false and u1 <= 1, so s = 0.5 with radius
						// 5, which maps to index 127.
						double root = Math.Sqrt(de);

                        double u0;
                        double u1;
                        // The branches swap so that u0 is always the smaller root, whatever the
                        // sign of dr.
                        if (dr > 0)
                        {
                            u0 = (-a - root) / (2 * dr);
                            u1 = (-a + root) / (2 * dr);
                        }
                        else
                        {
                            u1 = (-a - root) / (2 * dr);
                            u0 = (-a + root) / (2 * dr);
                        }

                        // With the end circle inside the start circle, the smaller root is used
                        // unless it is negative and the start is not extended. Otherwise the
                        // larger root is used unless it exceeds 1 and the end is not extended.
                        if (cc1in0)
                        {
                            if (u0 >= 0 || shading.Extend[0])
                            {
                                r = u0;
                            }
                            else
                            {
                                r = u1;
                            }
                        }
                        else
                        {
                            if (u1 <= 1 || shading.Extend[1])
                            {
                                r = u1;
                            }
                            else
                            {
                                r = u0;
                            }
                        }
					
						// A root whose interpolated radius is negative describes no real circle,
						// so the pixel is skipped.
						if (r0 + r * (r1 - r0) < 0)
							continue;
					}

                    // Same index rule as the axial gradient. A value below zero that Extend[0]
                    // resets to 0 cannot then trip the second test.
                    int ii = (int)(r * 255);
                    if (ii < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        ii = 0;
                    }
                    if (ii >= colorCacheSize)
                    {
                        if (!shading.Extend[1])
                            continue;

                        ii = 255;
                    }

                    System.Buffer.BlockCopy(colorCache, ii * 4, bitmap[y], x * 4, 4);
				}
			}
		}

        /// <summary>
        /// Same radial solve and root choice as the int-row overload, with the cache laid out R, G,
        /// B, A for byte rows.
        /// </summary>
        internal static void ViewQueue(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
        {
            var coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coordsArray == null || coordsArray.Length < 6)
                return;

            double x0 = coordsArray.GetElementAsNumber(0);
            double y0 = coordsArray.GetElementAsNumber(1);
            double r0 = coordsArray.GetElementAsNumber(2);
            double x1 = coordsArray.GetElementAsNumber(3);
            double y1 = coordsArray.GetElementAsNumber(4);
            double r1 = coordsArray.GetElementAsNumber(5);

            double t0 = 0d;
            double t1 = 1d;

            var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domainArray != null && domainArray.Length > 1)
            {
				t0 = domainArray.GetElementAsNumber(0);
				t1 = domainArray.GetElementAsNumber(1);
			}                        

            int bitmapWidth = surface.Width;
            int bitmapHeight = surface.Height;

            // Same quadratic coefficient as the int-row overload.
            double dr = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            MivaFen.Graphics.PdfMatrix invertedMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
            invertedMatrix.Invert();

            bool cc1in0 = false;
            if (r0 > r1)
            {
                int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
                if (centerDistance < r0 - r1)
                    cc1in0 = true;
            }

			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;
            int redOffset = 0;
            byte[][] bitmap = surface.Bitmap;

            const int colorCacheSize = 256;
            double[] srcValues = new double[1];

            double[] values;
            byte[] colorCache = new byte[colorCacheSize * 4];
            byte[] rgb = new byte[3];
            for (int ii = 0; ii < colorCacheSize; ++ii)
            {
                srcValues[0] = (t1 - t0) * ii / colorCacheSize + t0;
                values = shading.CalculateColor(srcValues);
                shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorMode);
                colorCache[4 * ii + alphaOffset] = (byte)alpha;
                colorCache[4 * ii + redOffset] = rgb[0];
                colorCache[4 * ii + greenOffset] = rgb[1];
                colorCache[4 * ii + blueOffset] = rgb[2];
            }

            for (int y = 0; y < bitmapHeight; ++y)
            {
                for (int x = 0; x < bitmapWidth; ++x)
                {
                    double px = x;
                    double py = y;
                    // From here on, each pixel follows the same solve as the int-row overload;
                    // only the final copy targets a byte row.
                    invertedMatrix.TransformPoint(ref px, ref py);
                    double a = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double r;
                    if (dr == 0)
                    {
                        r = -c / a;
                    }
                    else
                    {
                        double de = a * a - 4 * dr * c;
                        if (de < 0)
                            continue;

                        double root = Math.Sqrt(de);

                        double u0;
                        double u1;
                        if (dr > 0)
                        {
                            u0 = (-a - root) / (2 * dr);
                            u1 = (-a + root) / (2 * dr);
                        }
                        else
                        {
                            u1 = (-a - root) / (2 * dr);
                            u0 = (-a + root) / (2 * dr);
                        }

                        if (cc1in0)
                        {
                            if (u0 >= 0 || shading.Extend[0])
                            {
                                r = u0;
                            }
                            else
                            {
                                r = u1;
                            }
                        }
                        else
                        {
                            if (u1 <= 1 || shading.Extend[1])
                            {
                                r = u1;
                            }
                            else
                            {
                                r = u0;
                            }
                        }

                        if (r0 + r * (r1 - r0) < 0)
                            continue;
                    }

                    int ii = (int)(r * 255);
                    if (ii < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        ii = 0;
                    }
                    if (ii >= colorCacheSize)
                    {
                        if (!shading.Extend[1])
                            continue;

                        ii = 255;
                    }

                    System.Buffer.BlockCopy(colorCache, ii * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh read vertex by vertex from an OutlineSerializer bound
        /// to the shading. Each read returns an edge flag. Flag 0 starts a fresh triangle from this
        /// vertex and the next two reads. Flag 1 joins the previous triangle's last two vertices,
        /// and any other value keeps its first and last vertex. Every pass hands the three current
        /// vertices to CloneLine, and the loop runs until NavigateTextFile is true.
        /// </summary>
        internal static void ConnectStub(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
        {
            OutlineSerializer reader = new OutlineSerializer();
            // When JoinFile returns false, nothing is read or drawn.
            if (!reader.JoinFile(shading))
                return;

            // The three slots start as separate objects and each branch below keeps them separate.
            // This matters because the flag-0 branch fills triangle[1] and triangle[2] in place,
            // and a shared object would be overwritten by the second read.
            AssistantManager[] triangle = new AssistantManager[] {
                new AssistantManager(),  new AssistantManager(),  new AssistantManager()
            };

            while (!reader.NavigateTextFile)
            {
                // Each read gets a new object, so a vertex already moved into a slot is not
                // overwritten.
                AssistantManager vertex = new AssistantManager();
                int edgeFlag = reader.SelectForm(vertex, matrix, colorMode);

                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    // The flags returned by these two reads are not used.
                    for (int ii = 1; ii < 3; ++ii)
                    {
                        int flag = reader.SelectForm(triangle[ii], matrix, colorMode);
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

                CloneLine(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Same mesh walk as the int-row overload, drawing through the byte-row CloneLine.
        /// </summary>
        internal static void ConnectStub(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
        {
            OutlineSerializer reader = new OutlineSerializer();
            if (!reader.JoinFile(shading))
                return;

            AssistantManager[] triangle = new AssistantManager[] {
                new AssistantManager(),  new AssistantManager(),  new AssistantManager()
            };

            while (!reader.NavigateTextFile)
            {
                AssistantManager vertex = new AssistantManager();
                int edgeFlag = reader.SelectForm(vertex, matrix, colorMode);

                if (edgeFlag == 0)
                {
                    triangle[0] = vertex;
                    for (int ii = 1; ii < 3; ++ii)
                    {
                        int flag = reader.SelectForm(triangle[ii], matrix, colorMode);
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

                CloneLine(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Paints a lattice mesh whose vertices arrive in rows of VerticesPerRow. Two rows share
        /// one array, one per half. Each pass reads the next row into the half not holding the
        /// current row, fills each cell between the rows as two triangles, then swaps the halves'
        /// roles. Drawing stops when a row cannot be read.
        /// </summary>
        internal static void ToggleView(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
        {
            // The cast truncates, so 2.7 counts as 2, and a value below 2 draws nothing.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            OutlineSerializer reader = new OutlineSerializer();
            if (!reader.JoinFile(shading))
                return;

            AssistantManager[] vertices = new AssistantManager[2 * verticesPerRow];
            for (int ii = 0; ii < vertices.Length; ++ii)
                vertices[ii] = new AssistantManager();

            // The first row is read before the loop so every pass starts with a current row;
            // NavigateClient is asked to fill verticesPerRow slots from the given offset.
            if (!reader.NavigateClient(vertices, 0, verticesPerRow, matrix, colorMode))
                return;

            int currentRow = 0;
            while (true)
            {
                int currentRowOffset = currentRow * verticesPerRow;
                // Example with 3 vertices per row: the first pass uses offsets 0 and 3, the next
                // uses 3 and 0, so each new row overwrites the row read two passes earlier.
                int nextRowOffset = (1 - currentRow) * verticesPerRow;

                if (!reader.NavigateClient(vertices, nextRowOffset, verticesPerRow, matrix, colorMode))
                    return;

                AssistantManager[] triangle = new AssistantManager[3];

                // For the cell between columns column - 1 and column, the first triangle uses
                // current[c], next[c-1] and current[c-1]. The second swaps in next[c] for
                // current[c-1], so both triangles share the diagonal from current[c] to next[c-1].
                for (int column = 1; column < verticesPerRow; ++column)
                {
                    triangle[0] = vertices[currentRowOffset + column];
                    triangle[1] = vertices[nextRowOffset + column - 1];
                    triangle[2] = vertices[currentRowOffset + column - 1];

                    CloneLine(surface, alpha, triangle);

                    triangle[2] = vertices[nextRowOffset + column];

                    CloneLine(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Same lattice walk as the int-row overload, drawing through the byte-row CloneLine.
        /// </summary>
        internal static void ToggleView(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

            OutlineSerializer reader = new OutlineSerializer();
            if (!reader.JoinFile(shading))
                return;

            AssistantManager[] vertices = new AssistantManager[2 * verticesPerRow];
            for (int ii = 0; ii < vertices.Length; ++ii)
                vertices[ii] = new AssistantManager();

            if (!reader.NavigateClient(vertices, 0, verticesPerRow, matrix, colorMode))
                return;

            int currentRow = 0;
            while (true)
            {
                int currentRowOffset = currentRow * verticesPerRow;
                int nextRowOffset = (1 - currentRow) * verticesPerRow;

                if (!reader.NavigateClient(vertices, nextRowOffset, verticesPerRow, matrix, colorMode))
                    return;

                AssistantManager[] triangle = new AssistantManager[3];

                for (int column = 1; column < verticesPerRow; ++column)
                {
                    triangle[0] = vertices[currentRowOffset + column];
                    triangle[1] = vertices[nextRowOffset + column - 1];
                    triangle[2] = vertices[currentRowOffset + column - 1];

                    CloneLine(surface, alpha, triangle);

                    triangle[2] = vertices[nextRowOffset + column];

                    CloneLine(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Fills one triangle row by row with colors interpolated between its vertices. As the
        /// ResolvePage call shows, managerLength serves as a vertex's y and currentWindow as its x.
        /// currentMessage, caption and colorSet are interpolated as red, green and blue in the 0..1
        /// range and scaled to bytes on write. Each row's two edge crossings are found first, then
        /// color is stepped across the span between them.
        /// </summary>
        static void CloneLine(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface, int alpha, AssistantManager[] triangle)
        {
            double minY = triangle[0].managerLength;
            double maxY = triangle[0].managerLength;
            for (int ii = 1; ii < 3; ++ii)
            {
                if (minY > triangle[ii].managerLength)
                    minY = triangle[ii].managerLength;

                if (maxY < triangle[ii].managerLength)
                    maxY = triangle[ii].managerLength;
            }

            // A triangle with all three vertices at one y has no height and draws nothing.
            if (minY == maxY)
                return;

            // The rows are widened to whole pixels, so y from 2.4 to 7.6 visits rows 2 to 8 before
            // clamping to the surface.
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
                startRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            int redOffset = 2;
            int greenOffset = 1;
            int blueOffset = 0;
            int alphaOffset = 3;

            int[][] bitmap = surface.Bitmap;

            pixel[alphaOffset] = (byte)alpha;

            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int y = startRow; y <= endRow; ++y)
            {
                // The crossing and color arrays are filled in crossing order, so each new crossing
                // goes into slot edgeCount.
                int edgeCount = 0;

                for (int edge = 0; edge < 3; ++edge)
                {
                    AssistantManager start = triangle[edge];
                    AssistantManager end = triangle[(edge + 1) % 3];

                    bool intersects = ResolvePage(y, start.currentWindow, start.managerLength, end.currentWindow, end.managerLength, ref edgeX[edgeCount]);
                    if (!intersects)
                        continue;

                    // Each color channel uses the same fraction of the edge's y span that
                    // ResolvePage used for x. The denominator cannot be zero here, because
                    // ResolvePage rejects horizontal edges.
                    edgeRed[edgeCount] = start.currentMessage + (end.currentMessage - start.currentMessage) * (y - start.managerLength) / (end.managerLength - start.managerLength);
                    edgeGreen[edgeCount] = start.caption + (end.caption - start.caption) * (y - start.managerLength) / (end.managerLength - start.managerLength);
                    edgeBlue[edgeCount] = start.colorSet + (end.colorSet - start.colorSet) * (y - start.managerLength) / (end.managerLength - start.managerLength);

                    ++edgeCount;
                }

                // Rows that do not yield exactly two crossings are skipped.
                if (edgeCount != 2)
                    continue;

                double left;
                double right;
                int leftIndex;
                int rightIndex;
                // Orders the crossings left to right and rounds outward, so crossings at 10.3 and
                // 14.7 give left 10 and right 15.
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

                int startX = (int)left;
                int endX = (int)right;

                // Clamps the span to the surface; endX is exclusive, so width is the largest value
                // it may take.
                if (startX < 0)
                    startX = 0;

                if (endX > width)
                    endX = width;

                // Steps are per pixel across the unclamped span, so clamping does not change the
                // gradient. Example: red 0 at left 10 and 1 at right 15 give a step of 0.2.
                double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);

                // The starting color moves forward by however many pixels the left clamp cut off.
                double red = edgeRed[leftIndex] + (startX - left) * redStep;
                double green = edgeGreen[leftIndex] + (startX - left) * greenStep;
                double blue = edgeBlue[leftIndex] + (startX - left) * blueStep;

                // Each pixel adds a step before it is written. In the example, pixel 10 gets red
                // 0.2 and pixel 14 gets 1.0, stored as (byte)(1.0 * 255 + 0.5) = 255.
                for (int x = startX; x < endX; ++x)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    pixel[redOffset] = (byte)(red * 255.0 + 0.5);
                    pixel[greenOffset] = (byte)(green * 255.0 + 0.5);
                    pixel[blueOffset] = (byte)(blue * 255.0 + 0.5);

                    // In memory the int row receives B, G, R, A at byte offset x * 4.
                    System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Same triangle fill as the int-row overload, writing pixels as R, G, B, A into byte rows.
        /// </summary>
        static void CloneLine(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface, int alpha, AssistantManager[] triangle)
        {
            double minY = triangle[0].managerLength;
            double maxY = triangle[0].managerLength;
            for (int ii = 1; ii < 3; ++ii)
            {
                if (minY > triangle[ii].managerLength)
                    minY = triangle[ii].managerLength;

                if (maxY < triangle[ii].managerLength)
                    maxY = triangle[ii].managerLength;
            }

            if (minY == maxY)
                return;

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
                startRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            int greenOffset = 1;
			int redOffset = 0;
			int blueOffset = 2;
            int alphaOffset = 3;
			
			byte[][] bitmap = surface.Bitmap;
			
			pixel[alphaOffset] = (byte)alpha;
			
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			
            for (int y = startRow; y <= endRow; ++y)
            {
                int edgeCount = 0;

                for (int edge = 0; edge < 3; ++edge)
                {
                    AssistantManager start = triangle[edge];
                    AssistantManager end = triangle[(edge + 1) % 3];

                    bool intersects = ResolvePage(y, start.currentWindow, start.managerLength, end.currentWindow, end.managerLength, ref edgeX[edgeCount]);
                    if (!intersects)
                        continue;

                    edgeRed[edgeCount] = start.currentMessage + (end.currentMessage - start.currentMessage) * (y - start.managerLength) / (end.managerLength - start.managerLength);
                    edgeGreen[edgeCount] = start.caption + (end.caption - start.caption) * (y - start.managerLength) / (end.managerLength - start.managerLength);
                    edgeBlue[edgeCount] = start.colorSet + (end.colorSet - start.colorSet) * (y - start.managerLength) / (end.managerLength - start.managerLength);

                    ++edgeCount;
                }

                if (edgeCount != 2)
                    continue;

				double left;
				double right;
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
				
				int startX = (int)left;
				int endX = (int)right;

				if (startX < 0)
					startX = 0;

				if (endX > width)
					endX = width;

                double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);

                double red = edgeRed[leftIndex] + (startX - left) * redStep;
                double green = edgeGreen[leftIndex] + (startX - left) * greenStep;
                double blue = edgeBlue[leftIndex] + (startX - left) * blueStep;
				
				for (int x = startX; x < endX; ++x)
				{
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
					
					pixel[redOffset] = (byte)(red * 255.0 + 0.5);
					pixel[greenOffset] = (byte)(green * 255.0 + 0.5);
					pixel[blueOffset] = (byte)(blue * 255.0 + 0.5);
					
					System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
				}
			}
		}

        /// <summary>
        /// Function-based shading for a surface with one flat buffer, indexed y * width + x. The
        /// surface is tested as PdfIntRenderingSurface and then as PdfByteRenderingSurface; any
        /// other surface type gets no pixels written.
        /// </summary>
        internal static void ViewConnection(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			MivaFen.Graphics.PdfMatrix inverseMatrix = SelectSymbol(shading, matrix);
			if (inverseMatrix == null)
				return;

            PdfCosArray domainArray = shading.CosShading[MivaFen.Core.PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domainArray.Length < 4)
				return;

			double xMin = domainArray.GetElementAsNumber(0);
			double xMax = domainArray.GetElementAsNumber(1);
			double yMin = domainArray.GetElementAsNumber(2);
			double yMax = domainArray.GetElementAsNumber(3);
			
			int width = surface.Width;
			int height = surface.Height;

			double[] point = new double[2];

			double[] values;
			byte[] color = new byte[4];
			color[3] = (byte)alpha;
			
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int y = 0; y < height; ++y)
				{
					for (int x = 0; x < width; ++x)
					{
						double px = x;
						double py = y;
						inverseMatrix.TransformPoint(ref px, ref py);
						if (px < xMin || px > xMax || py < yMin || py > yMax)
							continue;

						point[0] = px;
						point[1] = py;
						values = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(values, 0, color, 0, colorMode);

						// Same 0xAARRGGBB packing as the int-row overload, stored at the flat
						// index.
						bitmap[y * width + x] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}

				// Returning here keeps the byte-surface branch from running after an int surface
				// is painted.
				return;
			}
			
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if (byteSurface != null)
			{
				byte[] bitmap = byteSurface.Bitmap;
				for (int y = 0; y < height; ++y)
				{
					for (int x = 0; x < width; ++x)
					{
						double px = x;
						double py = y;
						inverseMatrix.TransformPoint(ref px, ref py);
						if (px < xMin || px > xMax || py < yMin || py > yMax)
							continue;

						point[0] = px;
						point[1] = py;
						values = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(values, 0, color, 0, colorMode);

                        // The byte offset is the flat pixel index times four.
                        System.Buffer.BlockCopy(color, 0, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial gradient for a flat-buffer surface. The type test only picks the buffer and the
		/// byte order of the color cache; one drawing loop then serves both types through
		/// System.Array.
		/// </summary>
		internal static void IncreaseControl(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null || coordsArray.Length < 4)
				return;
			
			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double x1 = coordsArray.GetElementAsNumber(2);
			double y1 = coordsArray.GetElementAsNumber(3);
			
			double t0 = 0d;
			double t1 = 1d;
			
			var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null && domainArray.Length > 1)
			{
				t0 = domainArray.GetElementAsNumber(0);
				t1 = domainArray.GetElementAsNumber(1);
			}
			
			int bitmapWidth = surface.Width;			
			int bitmapHeight = surface.Height;
			
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lenSquare = dx * dx + dy * dy;
			
			MivaFen.Graphics.PdfMatrix invertedMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			invertedMatrix.Invert();
			
			// bitmapBuffer stays null for a surface that is neither int nor byte, which skips all
			// drawing below.
			System.Array bitmapBuffer = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;
			
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmapBuffer = intSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;									
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;									
					bitmapBuffer = byteSurface.Bitmap;
				}
			}
			
			if (bitmapBuffer != null)
			{
				const int colorCacheSize = 256;
				double[] srcValues = new double[1];
				
				double[] values;
				byte[] colorCache = new byte[colorCacheSize * 4];
				byte[] rgb = new byte[3];
				for (int ii = 0; ii < colorCacheSize; ++ii)
				{
					// Same 256-step table as the strip overloads, laid out for whichever buffer
					// type was found.
					srcValues[0] = (t1 - t0) * ii / colorCacheSize + t0;
					values = shading.CalculateColor(srcValues);
					shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorMode);
					colorCache[4 * ii + alphaOffset] = (byte)alpha;
					colorCache[4 * ii + redOffset] = rgb[0];
					colorCache[4 * ii + greenOffset] = rgb[1];
					colorCache[4 * ii + blueOffset] = rgb[2];
				}
				
				for (int y = 0; y < bitmapHeight; ++y)
				{
					for (int x = 0; x < bitmapWidth; ++x)
					{
						double px = x;
						double py = y;
						invertedMatrix.TransformPoint(ref px, ref py);
						double r = ((px - x0) * dx + (py - y0) * dy) / lenSquare;
						int ii = (int)(r * 255);
						if (ii < 0)
						{
							if (!shading.Extend[0])
								continue;
							
							ii = 0;
						}
						else if (ii >= colorCacheSize)
						{
							if (!shading.Extend[1])
								continue;
							
							ii = 255;
						}
						
                        // BlockCopy takes any primitive array as System.Array, so one call serves
                        // int and byte buffers with byte offset (y * width + x) * 4.
                        System.Buffer.BlockCopy(colorCache, ii * 4, bitmapBuffer, (y * bitmapWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial gradient for a flat-buffer surface, with the same root choice as the strip
		/// overloads and the same buffer choice as the flat axial method.
		/// </summary>
		internal static void ViewQueue(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			var coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null || coordsArray.Length < 6)
				return;
			
			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double x1 = coordsArray.GetElementAsNumber(3);
			double y1 = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);
			
			double t0 = 0d;
			double t1 = 1d;
			
			var domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domainArray != null)                         
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}
			
			int bitmapWidth = surface.Width;			
			int bitmapHeight = surface.Height;
			
			double dr = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			
			MivaFen.Graphics.PdfMatrix invertedMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
			invertedMatrix.Invert();
			
			bool cc1in0 = false;
			if (r0 > r1)
			{
				int centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (centerDistance < r0 - r1)
					cc1in0 = true;
			}
			
			System.Array bitmapBuffer = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;
			
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmapBuffer = intSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;									
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;									
					bitmapBuffer = byteSurface.Bitmap;
				}
			}
			
			if (bitmapBuffer != null)
			{
				const int colorCacheSize = 256;
				double[] srcValues = new double[1];
				
				double[] values;
				byte[] colorCache = new byte[colorCacheSize * 4];
				byte[] rgb = new byte[3];
				for (int ii = 0; ii < colorCacheSize; ++ii)
				{
					srcValues[0] = (t1 - t0) * ii / colorCacheSize + t0;
					values = shading.CalculateColor(srcValues);
					shading.ColorSpace.ConvertToRgb(values, 0, rgb, 0, colorMode);
					colorCache[4 * ii + alphaOffset] = (byte)alpha;
					colorCache[4 * ii + redOffset] = rgb[0];
					colorCache[4 * ii + greenOffset] = rgb[1];
					colorCache[4 * ii + blueOffset] = rgb[2];
				}
				
				for (int y = 0; y < bitmapHeight; ++y)
				{
					for (int x = 0; x < bitmapWidth; ++x)
					{
						double px = x;
						double py = y;
						invertedMatrix.TransformPoint(ref px, ref py);
						// Same quadratic coefficients as the strip overloads, computed per pixel
						// from the shading-space point.
						double a = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
						double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
						
						double r;
						if (dr == 0)
						{
							r = -c / a;
						}
						else
						{
							double de = a * a - 4 * dr * c;
							if (de < 0)
								continue;
						
							double root = Math.Sqrt(de);

                            double u0;
                            double u1;
                            if (dr > 0)
                            {
                                u0 = (-a - root) / (2 * dr);
                                u1 = (-a + root) / (2 * dr);
                            }
                            else
                            {
                                u1 = (-a - root) / (2 * dr);
                                u0 = (-a + root) / (2 * dr);
                            }

                            if (cc1in0)
                            {
                                if (u0 >= 0 || shading.Extend[0])
                                {
                                    r = u0;
                                }
                                else
                                {
                                    r = u1;
                                }
                            }
                            else
                            {
                                if (u1 <= 1 || shading.Extend[1])
                                {
                                    r = u1;
                                }
                                else
                                {
                                    r = u0;
                                }
                            }
						
							if (r0 + r * (r1 - r0) < 0)
								continue;
						}

                        int ii = (int)(r * 255);
                        if (ii < 0)
                        {
                            if (!shading.Extend[0])
                                continue;

                            ii = 0;
                        }
                        if (ii >= colorCacheSize)
                        {
                            if (!shading.Extend[1])
                                continue;

                            ii = 255;
                        }

                        // Flat index times four, as in the flat axial method.
                        System.Buffer.BlockCopy(colorCache, ii * 4, bitmapBuffer, (y * bitmapWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Triangle-mesh walk for a flat-buffer surface; only the CloneLine overload differs from
		/// the strip versions.
		/// </summary>
		internal static void ConnectStub(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
			OutlineSerializer reader = new OutlineSerializer();
			if (!reader.JoinFile(shading))
				return;
				
			AssistantManager[] triangle = new AssistantManager[] {
				new AssistantManager(), new AssistantManager(), new AssistantManager()
			};
			while (!reader.NavigateTextFile)
			{
				AssistantManager vertex = new AssistantManager();
				int edgeFlag = reader.SelectForm(vertex, matrix, colorMode);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int ii = 1; ii < 3; ++ii)
					{
						int flag = reader.SelectForm(triangle[ii], matrix, colorMode);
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

				CloneLine(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice-mesh walk for a flat-buffer surface, drawing through the flat CloneLine.
		/// </summary>
		internal static void ToggleView(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, MivaFen.Graphics.PdfMatrix matrix, int alpha, int colorMode)
		{
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (verticesPerRow < 2)
                return;

			OutlineSerializer reader = new OutlineSerializer();
			if (!reader.JoinFile(shading))
				return;
			
            AssistantManager[] vertices = new AssistantManager[2 * verticesPerRow];
            for (int ii = 0; ii < vertices.Length; ++ii)
                vertices[ii] = new AssistantManager();

			if (!reader.NavigateClient(vertices, 0, verticesPerRow, matrix, colorMode))
				return;

			int currentRow = 0;
			while (true)
			{
                int currentRowOffset = currentRow * verticesPerRow;
                // The two row halves swap roles each pass, exactly as in the strip overloads.
                int nextRowOffset = (1 - currentRow) * verticesPerRow;

				if (!reader.NavigateClient(vertices, nextRowOffset, verticesPerRow, matrix, colorMode))
					return;

                AssistantManager[] triangle = new AssistantManager[3];

                for (int column = 1; column < verticesPerRow; ++column)
				{
                    triangle[0] = vertices[currentRowOffset + column];
                    triangle[1] = vertices[nextRowOffset + column - 1];
                    triangle[2] = vertices[currentRowOffset + column - 1];

                    CloneLine(surface, alpha, triangle);

                    triangle[2] = vertices[nextRowOffset + column];

                    CloneLine(surface, alpha, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Triangle fill for a flat-buffer surface: the same row and span walk as the strip
		/// overloads, with the buffer and byte order chosen by surface type.
		/// </summary>
		static void CloneLine(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int alpha, AssistantManager[] triangle)
		{
            double minY = triangle[0].managerLength;
            double maxY = triangle[0].managerLength;
            for (int ii = 1; ii < 3; ++ii)
            {
                if (minY > triangle[ii].managerLength)
                    minY = triangle[ii].managerLength;

                if (maxY < triangle[ii].managerLength)
                    maxY = triangle[ii].managerLength;
            }

            if (minY == maxY)
                return;

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);
            if (startRow < 0)
                startRow = 0;

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];

            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];

            System.Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;

                    bitmap = byteSurface.Bitmap;
                }
            }

            // Alpha lands at byte 3 for either surface type, since both branches set alphaOffset
            // to 3.
            pixel[alphaOffset] = (byte)alpha;

            if (endRow >= height)
            {
                endRow = height - 1;
            }

            for (int y = startRow; y <= endRow; ++y)
            {
                int edgeCount = 0;

                for (int edge = 0; edge < 3; ++edge)
                {
                    AssistantManager start = triangle[edge];
                    AssistantManager end = triangle[(edge + 1) % 3];

                    // Edge crossings and color interpolation work exactly as in the strip
                    // overloads.
                    bool intersects = ResolvePage(y, start.currentWindow, start.managerLength, end.currentWindow, end.managerLength, ref edgeX[edgeCount]);
                    if (!intersects)
                        continue;

                    edgeRed[edgeCount] = start.currentMessage + (end.currentMessage - start.currentMessage) * (y - start.managerLength) / (end.managerLength - start.managerLength);
                    edgeGreen[edgeCount] = start.caption + (end.caption - start.caption) * (y - start.managerLength) / (end.managerLength - start.managerLength);
                    edgeBlue[edgeCount] = start.colorSet + (end.colorSet - start.colorSet) * (y - start.managerLength) / (end.managerLength - start.managerLength);

                    ++edgeCount;
                }

                if (edgeCount != 2)
                    continue;

                double left;
                double right;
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

                int startX = (int)left;
                int endX = (int)right;

                if (startX < 0)
                    startX = 0;

                if (endX > width)
                    endX = width;

                double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
                double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
                double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);

                double red = edgeRed[leftIndex] + (startX - left) * redStep;
                double green = edgeGreen[leftIndex] + (startX - left) * greenStep;
                double blue = edgeBlue[leftIndex] + (startX - left) * blueStep;

                for (int x = startX; x < endX; ++x)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;

                    pixel[redOffset] = (byte)(red * 255.0 + 0.5);
                    pixel[greenOffset] = (byte)(green * 255.0 + 0.5);
                    pixel[blueOffset] = (byte)(blue * 255.0 + 0.5);

                    // Writes at flat index y * width + x, times four bytes per pixel.
                    System.Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
                }
            }
		}
	}
}
