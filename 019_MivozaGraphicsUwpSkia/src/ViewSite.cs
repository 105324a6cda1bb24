using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// Holds only static members and no fields, so every call works entirely on its own locals. The
    /// overloads of each method differ only in how pixels are addressed and in the order of the
    /// color bytes.
    /// </summary>
    internal class ViewSite
    {
        /// <summary>
        /// Number of color-table entries the axial and radial paths sample, and the bound their
        /// per-pixel index is checked against. The tables are allocated as 256 * 4 bytes, so this
        /// value must not exceed 256.
        /// </summary>
        internal const int uriEnabled = 256;

        /// <summary>
        /// Nothing to set up, since every member is static.
        /// </summary>
        public ViewSite() { }
        /// <summary>
        /// Builds the mapping from device pixels to the shading's own coordinate space. It inverts
        /// the drawing matrix, inverts the shading dictionary's Matrix, and combines the two with
        /// Multiply. When Matrix is absent or is not an array, a default-constructed PdfMatrix is
        /// used in its place. ClosePane applies the result to each pixel before testing it against
        /// Domain.
        /// </summary>
        private static PdfMatrix GetShadingTransform(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix functionMatrix = new PdfMatrix();

            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            // Elements 0 through 5 are passed in order as the six constructor arguments.
            if (matrixArray != null) { functionMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5)); }

            // Inverted so that device positions can be carried back toward the space the shading
            // was defined in.
            PdfMatrix transform = new PdfMatrix(matrix);
            transform.Invert();

            PdfMatrix inverseFunctionMatrix = new PdfMatrix(functionMatrix);
            inverseFunctionMatrix.Invert();

            // The true argument selects the Multiply variant used here. The combined matrix is the
            // only thing ClosePane needs from this method.
            transform.Multiply(inverseFunctionMatrix, true);

            return transform;
        }

        /// <summary>
        /// Finds where the scanline at integer y crosses the edge from (x1, y1) to (x2, y2), writes
        /// the crossing into x, and returns true only on a hit. The y range is half-open: it
        /// includes the lower end and excludes the upper one, so a vertex shared by two edges is
        /// counted once. Example: edge (0, 0) to (10, 10) at y = 5 gives x = 0 + 10 * 5 / 10 = 5;
        /// at y = 10 it returns false.
        /// </summary>
        private static bool IntersectScanline(int y, double x1, double y1, double x2, double y2, ref double x)
        {
            // A horizontal edge has no single crossing point with a scanline. Rejecting it also
            // guarantees a nonzero divisor below.
            if (y1 == y2) { return false; }

            // The endpoints may come in either order. Both branches test the same half-open range
            // from the lower y up to, but not including, the higher y.
            if (y1 < y2) { if (y < y1 || y >= y2) { return false; } }
            else { if (y < y2 || y >= y1) { return false; } }

            // Linear interpolation along the edge. When the method returns false, x is left
            // unchanged.
            x = x1 + ((x2 - x1) * (y - y1) / (y2 - y1));

            return true;
        }

        /// <summary>
        /// Paints a function-based shading into a strip surface with int rows. For each pixel it
        /// maps (column, row) through GetShadingTransform and skips points outside the Domain
        /// rectangle. It then asks the shading for a color at that point, converts it to RGB and
        /// stores it packed into one int. Unlike the axial and radial paths, every pixel costs a
        /// CalculateColor call.
        /// </summary>
        internal static void ClosePane(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix transform = GetShadingTransform(shading, matrix);

            if (transform == null) { return; }

            // Domain gives the rectangle [xMin xMax yMin yMax] in shading space. When it is absent
            // or not an array, the unit square 0..1 by 0..1 is used.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            // A Domain with fewer than four numbers cannot describe the rectangle, so nothing is
            // drawn.
            if (domain.Length < 4) { return; }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            // These buffers are allocated once and reused for every pixel. point carries the two
            // shading-space coordinates to CalculateColor.
            double[] point = new double[2];
            double[] color;
            // rgba receives the converted color. The int pixel below takes alpha from the
            // parameter and only bytes 0 to 2 from this buffer.
            byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };
            int[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    // The integer column and row are used as the sample position, with no
                    // half-pixel offset.
                    transform.TransformPoint(ref x, ref y);

                    // Outside Domain the pixel is left as it was, so the shading paints only its
                    // own rectangle. The bounds are inclusive on both sides.
                    if (x < xMin) { continue; }
                    if (x > xMax) { continue; }
                    if (y < yMin) { continue; }
                    if (y > yMax) { continue; }

                    point[0] = x;
                    point[1] = y;
                    // CalculateColor returns components in the shading's color space. ConvertToRgb
                    // then writes the RGB bytes into rgba starting at offset 0, using
                    // colorOptions.
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                    // Packs alpha into bits 24 to 31, red into 16 to 23, green into 8 to 15 and
                    // blue into 0 to 7. Example: alpha 255 with rgb (10, 20, 30) gives 0xFF0A141E.
                    // An alpha above 127 makes the int negative, but the bits are the same.
                    bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                }
            }

        } // ClosePane

        /// <summary>
        /// Same per-pixel walk as the int-row overload, but each row is a byte array with four
        /// bytes per pixel in red, green, blue, alpha order.
        /// </summary>
        internal static void ClosePane(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix transform = GetShadingTransform(shading, matrix);

            if (transform == null) { return; }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4) { return; }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;
            // Byte 3 starts as alpha and is copied along with the converted color bytes as one
            // four-byte pixel.
            byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };
            byte[][] bitmap = surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = column;
                    double y = row;

                    transform.TransformPoint(ref x, ref y);

                    if (x < xMin) { continue; }
                    if (x > xMax) { continue; }
                    if (y < yMin) { continue; }
                    if (y > yMax) { continue; }

                    point[0] = x;
                    point[1] = y;
                    color = shading.CalculateColor(point);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                    // The destination offset is in bytes, so column 5 starts at byte 20 of its
                    // row.
                    Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
                }
            }

        } // ClosePane

        /// <summary>
        /// Paints an axial shading. Coords gives the axis from (x0, y0) to (x1, y1), Domain gives
        /// the parameter range t0..t1 (default 0..1), and Extend decides whether the end colors
        /// continue beyond the axis ends. The shading function is sampled once into a 256-entry
        /// table. Each pixel is then mapped back with the inverted matrix, projected onto the axis,
        /// and the matching table entry is copied into its row. With fewer than four coordinates
        /// nothing is drawn.
        /// </summary>
        internal static void SaveFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4) { return; }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            // Domain needs at least two numbers to be used; otherwise the 0..1 default stays.
            if (domain != null && domain.Length > 1) { t0 = domain.GetElementAsNumber(0); t1 = domain.GetElementAsNumber(1); }

            int width = surface.Width;
            int height = surface.Height;

            // dx, dy and lengthSquared are the same for every pixel, so they are computed once
            // outside the loops.
            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = (dx * dx) + (dy * dy);

            // The inverse takes device pixels back into the space the Coords are given in.
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            int[][] bitmap = surface.Bitmap;

            // Byte positions within one table entry. They are chosen so that, once copied into an
            // int on a little-endian platform, the entry reads as alpha << 24 | red << 16 | green
            // << 8 | blue. That is the same packing ClosePane writes directly.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] input = new double[1];
            double[] color;
            // Four bytes per entry, laid out exactly like one destination pixel, so a single
            // BlockCopy writes a whole pixel.
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];

            for (int index = 0; index < uriEnabled; index++)
            {
                // Entry i samples t = t0 + (t1 - t0) * i / 256. With Domain 0..1, entry 0 samples
                // 0, entry 128 samples 0.5, and entry 255 samples 0.99609375.
                input[0] = (t1 - t0) * index / uriEnabled + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;

                    inverse.TransformPoint(ref px, ref py);

                    // Projects the pixel onto the axis: (p - p0) · d / |d|² is 0 at (x0, y0) and 1
                    // at (x1, y1), and is then scaled by 255 and truncated. Example: with axis (0,
                    // 0) to (100, 0) and the pixel mapped to (50, 30), 50 * 100 / 10000 = 0.5,
                    // times 255 = 127.5, giving entry 127. Moving across the axis does not change
                    // the index.
                    int colorIndex = (int)(((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared) * (uriEnabled - 1));

                    // Before the start of the axis, the pixel gets the first entry only when
                    // Extend[0] is set; otherwise it is left untouched.
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0]) { continue; }
                        colorIndex = 0;
                    }
                    else if (colorIndex >= uriEnabled)
                    {
                        // Past the end of the axis, Extend[1] decides between using the last entry
                        // and skipping the pixel.
                        if (!shading.Extend[1]) { continue; }
                        colorIndex = uriEnabled - 1;
                    }

                    // Copies the whole four-byte entry. The offset column * 4 is in bytes, which
                    // is exactly one int per column in this row.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        } // SaveFile

        /// <summary>
        /// Axial shading into byte rows. It matches the int-row overload except that table entries
        /// are laid out red, green, blue, alpha to match the byte pixel order.
        /// </summary>
        internal static void SaveFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4) { return; }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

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
            double lengthSquared = (dx * dx) + (dy * dy);

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Red, green, blue, alpha order for byte bitmaps; the int overloads reverse the first
            // three.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;


            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];

            for (int index = 0; index < uriEnabled; index++)
            {
                input[0] = (t1 - t0) * index / uriEnabled + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;

                    inverse.TransformPoint(ref px, ref py);

                    int colorIndex = (int)(((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared) * (uriEnabled - 1));

                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0]) { continue; }
                        colorIndex = 0;
                    }
                    else if (colorIndex >= uriEnabled)
                    {
                        if (!shading.Extend[1]) { continue; }
                        colorIndex = uriEnabled - 1;
                    }

                    // column * 4 is the byte offset of the pixel inside this row's array.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        } // SaveFile

        /// <summary>
        /// Paints a radial shading between a start circle (x0, y0, r0) and an end circle (x1, y1,
        /// r1), taken from six Coords. For each pixel it solves for the parameter s at which a
        /// circle passes through the pixel. That circle has center (x0, y0) + s * ((x1, y1) - (x0,
        /// y0)) and radius r0 + s * (r1 - r0). One root is picked according to the Extend flags,
        /// and s * 255 indexes a 256-entry table sampled over Domain. Pixels that lie on no such
        /// circle, or only on one with a negative radius, are left untouched.
        /// </summary>
        internal static void NavigateEmulator(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 6) { return; }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1) { t0 = domain.GetElementAsNumber(0); t1 = domain.GetElementAsNumber(1); }

            // quadA is the s² coefficient of |p - c(s)|² - r(s)², namely |c1 - c0|² - (r1 - r0)².
            // It depends only on the circles, so it is computed once. It is zero when the circles
            // touch internally and negative when one lies strictly inside the other.
            double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // True when the start circle is the larger one and fully contains the end circle,
            // meaning the center distance is less than r0 - r1. Root selection below then prefers
            // the smaller parameter. Example: both centers at (0, 0) with r0 = 100 and r1 = 10
            // gives 0 < 90, so the flag is true.
            bool endCircleInside = false;
            if (r0 > r1) { if (Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1)) { endCircleInside = true; } }

            // Same int-pixel byte layout as the axial overload, so a table entry copies straight
            // over one int.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];

            for (int index = 0; index < uriEnabled; index++)
            {
                input[0] = (t1 - t0) * index / uriEnabled + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;

                    inverse.TransformPoint(ref px, ref py);

                    // quadB and quadC complete the quadratic quadA * s² + quadB * s + quadC = 0
                    // for this pixel. quadC is negative when the pixel lies inside the start
                    // circle.
                    double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadC = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);
                    double parameter;
                    int colorIndex;

                    // When quadA is zero the equation is linear, and its single root is used
                    // directly. That root skips both the Extend-based root choice and the
                    // negative-radius test.
                    if (quadA == 0) { parameter = -quadC / quadB; }
                    else
                    {
                        double discriminant = (quadB * quadB) - (4 * quadA * quadC);

                        // No real root means no circle of the family passes through the pixel, so
                        // it is left untouched.
                        if (discriminant < 0) { continue; }

                        double root = Math.Sqrt(discriminant);
                        double lowParameter;
                        double highParameter;

                        // Dividing by a negative quadA reverses the order of the two roots. The
                        // else branch therefore swaps the formulas so that lowParameter never
                        // exceeds highParameter.
                        if (quadA > 0) { lowParameter = ((-quadB) - root) / (2 * quadA); highParameter = ((-quadB) + root) / (2 * quadA); }
                        else { highParameter = ((-quadB) - root) / (2 * quadA); lowParameter = ((-quadB) + root) / (2 * quadA); }

                        if (endCircleInside)
                        {
                            // When the start circle contains the end circle, the lower root is
                            // kept if it does not lie before the start or if the start is
                            // extended. Otherwise the higher root is used.
                            if (lowParameter >= 0 || shading.Extend[0]) { parameter = lowParameter; } else { parameter = highParameter; }
                        }
                        else
                        {
                            // Otherwise the higher root wins, because later circles paint over
                            // earlier ones. The exception is when it lies past the end and
                            // Extend[1] is not set; then the lower root is used.
                            if (highParameter <= 1 || shading.Extend[1]) { parameter = highParameter; } else { parameter = lowParameter; }
                        }

                        // A negative radius at the chosen parameter is not a real circle, so the
                        // pixel is skipped.
                        if ((r0 + (parameter * (r1 - r0))) < 0) { continue; }
                    }

                    // Worked example: centers at (0, 0), r0 = 0, r1 = 100, pixel mapped to (50,
                    // 0). quadA = -10000, quadB = 0, quadC = 2500, the discriminant is 100000000
                    // and root = 10000. Because quadA is negative, highParameter = 0.5 and
                    // lowParameter = -0.5. highParameter is at most 1, so parameter = 0.5, the
                    // radius there is 50, and the index is (int)(0.5 * 255) = 127.
                    colorIndex = (int)(parameter * (uriEnabled - 1));

                    // Clamping to 0 here means the next test cannot also fire for the same pixel.
                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0]) { continue; }
                        colorIndex = 0;
                    }

                    if (colorIndex >= uriEnabled)
                    {
                        if (!shading.Extend[1]) { continue; }
                        colorIndex = uriEnabled - 1;
                    }

                    // Same byte-offset copy as the axial path, one four-byte entry per pixel.
                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        } // NavigateEmulator

        /// <summary>
        /// Radial shading into byte rows. The equation, root choice and Extend handling match the
        /// int-row overload; only the table byte order differs.
        /// </summary>
        internal static void NavigateEmulator(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 6) { return; }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            bool endCircleInside = false;
            if (r0 > r1)
            {
                if (Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1)) { endCircleInside = true; }
            }

            // Byte order for byte bitmaps: red, green, blue, alpha.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] colorTable = new byte[256 * 4];
            byte[] rgb = new byte[3];

            for (int index = 0; index < uriEnabled; index++)
            {
                input[0] = (t1 - t0) * index / uriEnabled + t0;
                color = shading.CalculateColor(input);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                colorTable[4 * index + alphaIndex] = (byte)alpha;
                colorTable[4 * index + redIndex] = rgb[0];
                colorTable[4 * index + greenIndex] = rgb[1];
                colorTable[4 * index + blueIndex] = rgb[2];
            }

            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double px = column;
                    double py = row;

                    inverse.TransformPoint(ref px, ref py);

                    double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + (r0 * (r1 - r0)));
                    double quadC = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);
                    double parameter;
                    int colorIndex;

                    if (quadA == 0) { parameter = -quadC / quadB; }
                    else
                    {
                        double discriminant = (quadB * quadB) - (4 * quadA * quadC);

                        if (discriminant < 0) { continue; }

                        double root = Math.Sqrt(discriminant);
                        double lowParameter;
                        double highParameter;

                        if (quadA > 0) { lowParameter = ((-quadB) - root) / (2 * quadA); highParameter = ((-quadB) + root) / (2 * quadA); }
                        else { highParameter = ((-quadB) - root) / (2 * quadA); lowParameter = ((-quadB) + root) / (2 * quadA); }

                        if (endCircleInside)
                        {
                            if (lowParameter >= 0 || shading.Extend[0]) { parameter = lowParameter; } else { parameter = highParameter; }
                        }
                        else
                        {
                            if (highParameter <= 1 || shading.Extend[1]) { parameter = highParameter; } else { parameter = lowParameter; }
                        }

                        if ((r0 + (parameter * (r1 - r0))) < 0) { continue; }
                    }

                    colorIndex = (int)(parameter * (uriEnabled - 1));

                    if (colorIndex < 0)
                    {
                        if (!shading.Extend[0]) { continue; }
                        colorIndex = 0;
                    }

                    if (colorIndex >= uriEnabled)
                    {
                        if (!shading.Extend[1]) { continue; }
                        colorIndex = uriEnabled - 1;
                    }

                    Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
                }
            }
        } // NavigateEmulator

        /// <summary>
        /// Paints a free-form triangle mesh using vertices from a ClientEventArgs reader.
        /// DeleteIcon must succeed before any reading, and FindVector ends the loop. ClearPage
        /// fills one Client from the shading, using matrix and colorOptions, and returns that
        /// vertex's edge flag. Every vertex read completes one triangle, which FillTriangle paints
        /// at once.
        /// </summary>
        internal static void TestConnection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            ClientEventArgs reader = new ClientEventArgs();

            // When DeleteIcon returns false, nothing is drawn.
            if (!reader.DeleteIcon(shading)) { return; }

            // Starts with three default Clients so the array holds no nulls before the first
            // flag-0 vertex arrives.
            Client[] triangle = new Client[3] { new Client(), new Client(), new Client() };

            while (!reader.FindVector)
            {
                Client vertex = new Client();

                int flag = reader.ClearPage(vertex, matrix, colorOptions);

                // Flag 0 starts a new triangle: this vertex becomes the first corner, and the next
                // two vertices are read straight into the existing slots with their own flags
                // ignored. Any other flag reuses an edge of the previous triangle (a, b, c). Flag
                // 1 keeps (b, c, new), and any other nonzero flag keeps (a, c, new).
                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++) { reader.ClearPage(triangle[index], matrix, colorOptions); }

                }
                else { if (flag == 1) { triangle[0] = triangle[1]; } triangle[1] = triangle[2]; triangle[2] = vertex; }

                // Each pass draws exactly one triangle, including the first triangle of each new
                // strip.
                FillTriangle(surface, alpha, triangle);
            }
        } // TestConnection

        /// <summary>
        /// Free-form mesh into byte rows. Vertex reading and edge-flag handling match the int-row
        /// overload; only FillTriangle's pixel format differs.
        /// </summary>
        internal static void TestConnection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            ClientEventArgs reader = new ClientEventArgs();

            if (!reader.DeleteIcon(shading)) { return; }

            Client[] triangle = new Client[3] { new Client(), new Client(), new Client() };

            while (!reader.FindVector)
            {
                Client vertex = new Client();

                int flag = reader.ClearPage(vertex, matrix, colorOptions);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++) { reader.ClearPage(triangle[index], matrix, colorOptions); }
                }
                else { if (flag == 1) { triangle[0] = triangle[1]; } triangle[1] = triangle[2]; triangle[2] = vertex; }

                FillTriangle(surface, alpha, triangle);
            }
        } // TestConnection

        /// <summary>
        /// Paints a lattice-form mesh. Vertices arrive row by row, VerticesPerRow at a time, and
        /// each pair of neighboring rows is split into quads of two triangles. Only two rows are
        /// held at once, in one array of 2 * VerticesPerRow Clients used as a ring. The two halves
        /// swap roles after each strip, so the newest row always overwrites the one no longer
        /// needed.
        /// </summary>
        internal static void ViewPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            // When VerticesPerRow is absent, the default 0 is read and rejected by the check
            // below.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // At least two vertices per row are needed to form a quad. The upper bound keeps
            // verticesPerRow * 2 from overflowing int: int.MaxValue / 2 is 1073741823, and twice
            // that is 2147483646.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) { return; }

            ClientEventArgs reader = new ClientEventArgs();

            if (!reader.DeleteIcon(shading)) { return; }

            Client[] vertices = new Client[verticesPerRow * 2];

            // Every slot gets its own Client up front so ChangeStub can fill the slots in place.
            for (int index = 0; index < vertices.Length; index++) { vertices[index] = new Client(); }

            // The first row goes into the lower half. If it cannot be read, there is nothing to
            // draw.
            if (!reader.ChangeStub(vertices, 0, verticesPerRow, matrix, colorOptions)) { return; }

            int currentRow = 0;
            int currentOffset;
            int nextOffset;

            while (true)
            {
                // currentRow flips between 0 and 1. With VerticesPerRow 3, the first strip pairs
                // offset 0 with offset 3, and the next pairs 3 with 0, overwriting the first row.
                currentOffset = currentRow * verticesPerRow;
                nextOffset = (1 - currentRow) * verticesPerRow;

                // ChangeStub returning false ends the mesh. By then the last row read has already
                // been paired with its predecessor.
                if (!reader.ChangeStub(vertices, nextOffset, verticesPerRow, matrix, colorOptions)) { break; }

                Client[] triangle = new Client[3];

                // For the quad between columns c - 1 and c, the first triangle is (current c, next
                // c - 1, current c - 1). The second replaces the third corner with next c, so the
                // two triangles share the diagonal from current c to next c - 1.
                for (int column = 1; column < verticesPerRow; column++)
                {
                    triangle[0] = vertices[currentOffset + column];
                    triangle[1] = vertices[nextOffset + column - 1];
                    triangle[2] = vertices[currentOffset + column - 1];

                    FillTriangle(surface, alpha, triangle);

                    // Reusing the array is possible because FillTriangle has finished with it
                    // before the corner is replaced.
                    triangle[2] = vertices[nextOffset + column];

                    FillTriangle(surface, alpha, triangle);
                }

                currentRow = 1 - currentRow;
            }
        } // ViewPage

        /// <summary>
        /// Lattice mesh into byte rows. Row handling and the triangle split are identical to the
        /// int-row overload.
        /// </summary>
        internal static void ViewPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) { return; }

            ClientEventArgs reader = new ClientEventArgs();

            if (!reader.DeleteIcon(shading)) { return; }

            Client[] vertices = new Client[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++) { vertices[index] = new Client(); }

            if (!reader.ChangeStub(vertices, 0, verticesPerRow, matrix, colorOptions)) { return; }

            int currentRow = 0;
            int currentOffset;
            int nextOffset;

            while (true)
            {
                currentOffset = currentRow * verticesPerRow;
                nextOffset = (1 - currentRow) * verticesPerRow;

                if (!reader.ChangeStub(vertices, nextOffset, verticesPerRow, matrix, colorOptions)) { break; }

                Client[] triangle = new Client[3];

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
        } // ViewPage


        /// <summary>
        /// Scan-converts one triangle into int rows with Gouraud shading. For each covered row it
        /// finds where two edges cross, interpolates color along those edges, and then interpolates
        /// across the span between them. Client fields are used as follows: keywordsSet is y,
        /// uriEnabled is x, and messageSet, nameInitialized and nameEnabled are red, green and
        /// blue, each scaled by 255 when written. The triangle array is only read.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, Client[] triangle)
        {
            double minY = triangle[0].keywordsSet;
            double maxY = triangle[0].keywordsSet;

            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].keywordsSet) { minY = triangle[index].keywordsSet; }
                if (maxY < triangle[index].keywordsSet) { maxY = triangle[index].keywordsSet; }
            }

            // A triangle with all three corners at one y has no area on any scanline and is
            // skipped. This also covers three identical corners.
            if (minY == maxY) { return; }

            // Rows run from floor(min y) to ceil(max y) and are then clamped to the surface. For
            // example, corners at y 2.3 and 7.6 give rows 2 through 8.
            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0) { startRow = 0; }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];

            // Pixel byte order for int rows: blue, green and red in bytes 0 to 2, and alpha in
            // byte 3.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            // Alpha is the same for every pixel of the triangle, so it is set once; only the color
            // bytes change per column.
            pixel[alphaIndex] = (byte)alpha;

            if (endRow >= height) { endRow = height - 1; }

            for (int row = startRow; row <= endRow; row++)
            {
                // count is the number of edges this row crosses. It indexes edgeX and the color
                // arrays, which have one slot per edge.
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    Client start = triangle[edge];
                    // The edges are (0, 1), (1, 2) and (2, 0), which closes the triangle.
                    Client end = triangle[(edge + 1) % 3];

                    if (IntersectScanline(row, start.uriEnabled, start.keywordsSet, end.uriEnabled, end.keywordsSet, ref edgeX[count]))
                    {
                        // Colors are interpolated along the edge by the same row fraction as x.
                        // The divisor cannot be zero because IntersectScanline has already
                        // rejected horizontal edges.
                        reds[count] = start.messageSet + ((end.messageSet - start.messageSet) * (row - start.keywordsSet) / (end.keywordsSet - start.keywordsSet));
                        greens[count] = start.nameInitialized + ((end.nameInitialized - start.nameInitialized) * (row - start.keywordsSet) / (end.keywordsSet - start.keywordsSet));
                        blues[count] = start.nameEnabled + ((end.nameEnabled - start.nameEnabled) * (row - start.keywordsSet) / (end.keywordsSet - start.keywordsSet));

                        count++;
                    }
                }

                // Only a row crossing exactly two edges is drawn. A row that touches only a
                // vertex, or misses the triangle, is skipped.
                if (count == 2)
                {

                    int xStart;
                    int xEnd;
                    int left;
                    int right;

                    // The crossing with the smaller x becomes the left end. Floor and ceiling
                    // widen the span to whole pixels, and left and right record which color slot
                    // belongs to each end.
                    if (edgeX[0] < edgeX[1]) { xStart = (int)Math.Floor(edgeX[0]); xEnd = (int)Math.Ceiling(edgeX[1]); left = 0; right = 1; }
                    else { xStart = (int)Math.Floor(edgeX[1]); xEnd = (int)Math.Ceiling(edgeX[0]); left = 1; right = 0; }

                    int firstColumn = xStart;
                    int lastColumn = xEnd;

                    // Columns are clipped to 0..width - 1, with lastColumn exclusive. The color
                    // steps below still use the unclipped xStart and xEnd, so clipping does not
                    // change the gradient.
                    if (firstColumn < 0) { firstColumn = 0; }
                    if (lastColumn > width) { lastColumn = width; }

                    // Per-column color change across the span. Example: red going from 0 to 1
                    // between xStart 10 and xEnd 20 gives redStep 0.1.
                    double redStep = (reds[right] - reds[left]) / (xEnd - xStart);
                    double greenStep = (greens[right] - greens[left]) / (xEnd - xStart);
                    double blueStep = (blues[right] - blues[left]) / (xEnd - xStart);

                    // Starts the color at the first visible column, so a span clipped from -5 to 0
                    // begins five steps in.
                    double red = reds[left] + ((firstColumn - xStart) * redStep);
                    double green = greens[left] + ((firstColumn - xStart) * greenStep);
                    double blue = blues[left] + ((firstColumn - xStart) * blueStep);

                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        // The step is added before each write. With the example above, column 10
                        // gets red 0.1 and column 19 gets 1.0.
                        red += redStep; green += greenStep; blue += blueStep;

                        // Scaled and rounded to a byte: 0.5 gives 128, and 1.0 gives 255.
                        pixel[redIndex] = (byte)((red * 255) + 0.5);
                        pixel[greenIndex] = (byte)((green * 255) + 0.5);
                        pixel[blueIndex] = (byte)((blue * 255) + 0.5);

                        // Byte offset column * 4 places the four bytes over one int of the row.
                        Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        } // FillTriangle

        /// <summary>
        /// Same scan conversion as the int-row overload, writing red, green, blue, alpha bytes into
        /// byte rows.
        /// </summary>
        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, Client[] triangle)
        {
            double minY = triangle[0].keywordsSet;
            double maxY = triangle[0].keywordsSet;

            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].keywordsSet) { minY = triangle[index].keywordsSet; }
                if (maxY < triangle[index].keywordsSet) { maxY = triangle[index].keywordsSet; }
            }

            if (minY == maxY) { return; }

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0) { startRow = 0; }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;
            if (endRow >= height) { endRow = height - 1; }

            for (int row = startRow; row <= endRow; row++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    Client start = triangle[edge];
                    Client end = triangle[(edge + 1) % 3];

                    if (IntersectScanline(row, start.uriEnabled, start.keywordsSet, end.uriEnabled, end.keywordsSet, ref edgeX[count]))
                    {
                        reds[count] = start.messageSet + ((end.messageSet - start.messageSet) * (row - start.keywordsSet) / (end.keywordsSet - start.keywordsSet));
                        greens[count] = start.nameInitialized + ((end.nameInitialized - start.nameInitialized) * (row - start.keywordsSet) / (end.keywordsSet - start.keywordsSet));
                        blues[count] = start.nameEnabled + ((end.nameEnabled - start.nameEnabled) * (row - start.keywordsSet) / (end.keywordsSet - start.keywordsSet));

                        count++;
                    }
                }

                if (count == 2)
                {

                    int xStart;
                    int xEnd;
                    int left;
                    int right;

                    if (edgeX[0] < edgeX[1]) { xStart = (int)Math.Floor(edgeX[0]); xEnd = (int)Math.Ceiling(edgeX[1]); left = 0; right = 1; }
                    else { xStart = (int)Math.Floor(edgeX[1]); xEnd = (int)Math.Ceiling(edgeX[0]); left = 1; right = 0; }

                    int firstColumn = xStart;
                    int lastColumn = xEnd;

                    if (firstColumn < 0) { firstColumn = 0; }
                    if (lastColumn > width) { lastColumn = width; }

                    double redStep = (reds[right] - reds[left]) / (xEnd - xStart);
                    double greenStep = (greens[right] - greens[left]) / (xEnd - xStart);
                    double blueStep = (blues[right] - blues[left]) / (xEnd - xStart);

                    double red = reds[left] + ((firstColumn - xStart) * redStep);
                    double green = greens[left] + ((firstColumn - xStart) * greenStep);
                    double blue = blues[left] + ((firstColumn - xStart) * blueStep);

                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        red += redStep; green += greenStep; blue += blueStep;

                        pixel[redIndex] = (byte)((red * 255) + 0.5);
                        pixel[greenIndex] = (byte)((green * 255) + 0.5);
                        pixel[blueIndex] = (byte)((blue * 255) + 0.5);

                        Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
                    }
                }
            }
        } // FillTriangle

        /// <summary>
        /// Function-based shading into a surface with one flat bitmap. The surface is checked for
        /// PdfIntRenderingSurface first, then for PdfByteRenderingSurface; any other type is left
        /// unchanged. Pixels are addressed as row * width + column, with one int or four bytes per
        /// pixel.
        /// </summary>
        internal static void ClosePane(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix transform = GetShadingTransform(shading, matrix);

            if (transform == null) { return; }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4) { return; }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] point = new double[2];
            double[] color;
            byte[] rgba = new byte[4] { 0, 0, 0, (byte)alpha };

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = column;
                        double y = row;

                        transform.TransformPoint(ref x, ref y);

                        if (x < xMin) { continue; }
                        if (x > xMax) { continue; }
                        if (y < yMin) { continue; }
                        if (y > yMax) { continue; }

                        point[0] = x;
                        point[1] = y;

                        color = shading.CalculateColor(point);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                        // Flat index example: with width 100, row 2, column 3 is element 203.
                        bitmap[(row * width) + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                    }
                }

            } // PdfIntRenderingSurface
            else
            {

                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    byte[] bitmap = byteSurface.Bitmap;

                    for (int row = 0; row < height; row++)
                    {
                        for (int column = 0; column < width; column++)
                        {
                            double x = column;
                            double y = row;

                            transform.TransformPoint(ref x, ref y);

                            if (x < xMin) { continue; }
                            if (x > xMax) { continue; }
                            if (y < yMin) { continue; }
                            if (y > yMax) { continue; }

                            point[0] = x;
                            point[1] = y;

                            color = shading.CalculateColor(point);

                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);

                            // The byte offset is the flat pixel index times four, so row 2, column
                            // 3 at width 100 starts at byte 812.
                            Buffer.BlockCopy(rgba, 0, bitmap, ((row * width) + column) * 4, 4);
                        }
                    }
                }
            }
        } // ClosePane

        /// <summary>
        /// Axial shading into a flat bitmap. The concrete surface type picks both the array and the
        /// byte order of the color table. If the surface is neither the int nor the byte type,
        /// bitmap stays null and nothing is drawn.
        /// </summary>
        internal static void SaveFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4) { return; }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1) { t0 = domain.GetElementAsNumber(0); t1 = domain.GetElementAsNumber(1); }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double lengthSquared = (dx * dx) + (dy * dy);

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Typed as Array so that one Buffer.BlockCopy call serves both an int[] and a byte[].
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

            // Without a recognized bitmap, the color table is not even built.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[256 * 4];
                byte[] rgb = new byte[3];

                for (int index = 0; index < uriEnabled; index++)
                {
                    input[0] = (t1 - t0) * index / uriEnabled + t0;
                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                    colorTable[4 * index + alphaIndex] = (byte)alpha;
                    colorTable[4 * index + redIndex] = rgb[0];
                    colorTable[4 * index + greenIndex] = rgb[1];
                    colorTable[4 * index + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double px = column;
                        double py = row;

                        inverse.TransformPoint(ref px, ref py);

                        int colorIndex = (int)(((((px - x0) * dx) + ((py - y0) * dy)) / lengthSquared) * (uriEnabled - 1));

                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0]) { continue; }
                            colorIndex = 0;
                        }
                        else if (colorIndex >= uriEnabled)
                        {
                            if (!shading.Extend[1]) { continue; }
                            colorIndex = uriEnabled - 1;
                        }

                        // The same byte offset works for both arrays because a pixel spans four
                        // bytes in either: one int, or four bytes.
                        Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, ((row * width) + column) * 4, 4);
                    }
                }
            }
        } // SaveFile

        /// <summary>
        /// Radial shading into a flat bitmap. Circle solving and root choice match the strip
        /// overloads, while the bitmap and the table byte order come from the concrete surface
        /// type.
        /// </summary>
        internal static void NavigateEmulator(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 6) { return; }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double t0 = 0;
            double t1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1) { t0 = domain.GetElementAsNumber(0); t1 = domain.GetElementAsNumber(1); }

            double quadA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            bool endCircleInside = false;
            if (r0 > r1) { if (Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1))) < (r0 - r1)) { endCircleInside = true; } }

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



            // Nothing is drawn when the surface is neither an int nor a byte surface.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] colorTable = new byte[256 * 4];
                byte[] rgb = new byte[3];

                for (int index = 0; index < uriEnabled; index++)
                {
                    input[0] = (t1 - t0) * index / uriEnabled + t0;
                    color = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);

                    colorTable[4 * index + alphaIndex] = (byte)alpha;
                    colorTable[4 * index + redIndex] = rgb[0];
                    colorTable[4 * index + greenIndex] = rgb[1];
                    colorTable[4 * index + blueIndex] = rgb[2];
                }

                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double px = column;
                        double py = row;

                        inverse.TransformPoint(ref px, ref py);

                        double quadB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + (r0 * (r1 - r0)));
                        double quadC = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);
                        double parameter;
                        int colorIndex;

                        if (quadA == 0) { parameter = -quadC / quadB; }
                        else
                        {
                            double discriminant = (quadB * quadB) - (4 * quadA * quadC);

                            if (discriminant < 0) { continue; }

                            double root = Math.Sqrt(discriminant);
                            double lowParameter;
                            double highParameter;

                            if (quadA > 0) { lowParameter = ((-quadB) - root) / (2 * quadA); highParameter = ((-quadB) + root) / (2 * quadA); }
                            else { highParameter = ((-quadB) - root) / (2 * quadA); lowParameter = ((-quadB) + root) / (2 * quadA); }

                            if (endCircleInside)
                            {
                                if (lowParameter >= 0 || shading.Extend[0]) { parameter = lowParameter; } else { parameter = highParameter; }
                            }
                            else
                            {
                                if (highParameter <= 1 || shading.Extend[1]) { parameter = highParameter; } else { parameter = lowParameter; }
                            }

                            if ((r0 + (parameter * (r1 - r0))) < 0) { continue; }
                        }

                        colorIndex = (int)(parameter * (uriEnabled - 1));

                        if (colorIndex < 0)
                        {
                            if (!shading.Extend[0]) { continue; }
                            colorIndex = 0;
                        }

                        if (colorIndex >= uriEnabled)
                        {
                            if (!shading.Extend[1]) { continue; }
                            colorIndex = uriEnabled - 1;
                        }

                        // Byte offset of the flat pixel. It is valid for int[] and byte[] alike,
                        // since a pixel is four bytes in both.
                        Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, ((row * width) + column) * 4, 4);
                    }
                }
            }
        } // NavigateEmulator

        /// <summary>
        /// Free-form mesh into a flat-bitmap surface. Vertex reading and edge flags match the strip
        /// overloads.
        /// </summary>
        internal static void TestConnection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            ClientEventArgs reader = new ClientEventArgs();

            if (!reader.DeleteIcon(shading)) { return; }

            Client[] triangle = new Client[3] { new Client(), new Client(), new Client() };

            while (!reader.FindVector)
            {
                Client vertex = new Client();

                int flag = reader.ClearPage(vertex, matrix, colorOptions);

                if (flag == 0)
                {
                    triangle[0] = vertex;

                    for (int index = 1; index < 3; index++) { reader.ClearPage(triangle[index], matrix, colorOptions); }
                }
                else
                {
                    // Edge reuse: flag 1 keeps corners b and c of the previous triangle, any other
                    // nonzero flag keeps a and c, and the new vertex becomes the third corner.
                    if (flag == 1) { triangle[0] = triangle[1]; }
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }

                FillTriangle(surface, alpha, triangle);
            }
        } // TestConnection

        /// <summary>
        /// Lattice mesh into a flat-bitmap surface. The two-row buffer and the quad split match the
        /// strip overloads.
        /// </summary>
        internal static void ViewPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2) { return; }

            ClientEventArgs reader = new ClientEventArgs();

            if (!reader.DeleteIcon(shading)) { return; }

            Client[] vertices = new Client[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++) { vertices[index] = new Client(); }

            if (!reader.ChangeStub(vertices, 0, verticesPerRow, matrix, colorOptions)) { return; }

            int currentRow = 0;
            int currentOffset;
            int nextOffset;

            while (true)
            {
                currentOffset = currentRow * verticesPerRow;
                nextOffset = (1 - currentRow) * verticesPerRow;

                if (!reader.ChangeStub(vertices, nextOffset, verticesPerRow, matrix, colorOptions)) { break; }

                Client[] triangle = new Client[3];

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
        } // ViewPage

        /// <summary>
        /// Scan conversion for a flat-bitmap surface. The byte order and the array come from the
        /// concrete surface type, and each pixel is written at byte offset (row * width + column) *
        /// 4.
        /// </summary>
        private static void FillTriangle(PdfRenderingSurface surface, int alpha, Client[] triangle)
        {
            double minY = triangle[0].keywordsSet;
            double maxY = triangle[0].keywordsSet;

            for (int index = 1; index < 3; index++)
            {
                if (minY > triangle[index].keywordsSet) { minY = triangle[index].keywordsSet; }
                if (maxY < triangle[index].keywordsSet) { maxY = triangle[index].keywordsSet; }
            }

            if (minY == maxY) { return; }

            int startRow = (int)Math.Floor(minY);
            int endRow = (int)Math.Ceiling(maxY);

            if (startRow < 0) { startRow = 0; }

            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] reds = new double[3];
            double[] greens = new double[3];
            double[] blues = new double[3];

            // Typed as Array so the BlockCopy at the end accepts either the int[] or the byte[]
            // bitmap.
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

            // For both recognized surface types alphaIndex is 3, so alpha lands in the last byte
            // of each pixel.
            pixel[alphaIndex] = (byte)alpha;

            if (endRow >= height) { endRow = height - 1; }

            for (int row = startRow; row <= endRow; row++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    Client start = triangle[edge];
                    Client end = triangle[(edge + 1) % 3];

                    if (IntersectScanline(row, start.uriEnabled, start.keywordsSet, end.uriEnabled, end.keywordsSet, ref edgeX[count]))
                    {
                        reds[count] = start.messageSet + ((end.messageSet - start.messageSet) * (row - start.keywordsSet) / (end.keywordsSet - start.keywordsSet));
                        greens[count] = start.nameInitialized + ((end.nameInitialized - start.nameInitialized) * (row - start.keywordsSet) / (end.keywordsSet - start.keywordsSet));
                        blues[count] = start.nameEnabled + ((end.nameEnabled - start.nameEnabled) * (row - start.keywordsSet) / (end.keywordsSet - start.keywordsSet));

                        count++;
                    }
                }

                if (count == 2)
                {

                    int xStart;
                    int xEnd;
                    int left;
                    int right;

                    if (edgeX[0] < edgeX[1]) { xStart = (int)Math.Floor(edgeX[0]); xEnd = (int)Math.Ceiling(edgeX[1]); left = 0; right = 1; }
                    else { xStart = (int)Math.Floor(edgeX[1]); xEnd = (int)Math.Ceiling(edgeX[0]); left = 1; right = 0; }

                    int firstColumn = xStart;
                    int lastColumn = xEnd;

                    if (firstColumn < 0) { firstColumn = 0; }
                    if (lastColumn > width) { lastColumn = width; }

                    double redStep = (reds[right] - reds[left]) / (xEnd - xStart);
                    double greenStep = (greens[right] - greens[left]) / (xEnd - xStart);
                    double blueStep = (blues[right] - blues[left]) / (xEnd - xStart);

                    double red = reds[left] + ((firstColumn - xStart) * redStep);
                    double green = greens[left] + ((firstColumn - xStart) * greenStep);
                    double blue = blues[left] + ((firstColumn - xStart) * blueStep);

                    for (int column = firstColumn; column < lastColumn; column++)
                    {
                        red += redStep; green += greenStep; blue += blueStep;

                        pixel[redIndex] = (byte)((red * 255) + 0.5);
                        pixel[greenIndex] = (byte)((green * 255) + 0.5);
                        pixel[blueIndex] = (byte)((blue * 255) + 0.5);

                        // Writes the four pixel bytes at the flat pixel's byte offset.
                        Buffer.BlockCopy(pixel, 0, bitmap, ((row * width) + column) * 4, 4);
                    }
                }
            }
        } // FillTriangle
    } // ViewSite
} // Mivoza.Graphics.Uwp.Skia
