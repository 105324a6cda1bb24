/*
 * Rasterizes PDF shadings into RGBA pixel buffers, with one family of static methods per shading
 * kind: a two-input function evaluated per pixel over its Domain, an axial gradient, a radial
 * gradient, a free-form triangle mesh and a lattice mesh. Each kind has three overloads: strip
 * surfaces whose rows are int arrays, strip surfaces whose rows are byte arrays, and whole
 * surfaces holding one flat int or byte array. The pixel-based methods map each device pixel back
 * into shading space through an inverted transform. The axial and radial methods first sample the
 * shading into a color table of firstFont entries and then copy four-byte entries into the bitmap.
 * The mesh methods read vertices through ConfigToken and pass each triangle to TestGroup, which
 * uses HideAddin to find each row's span and interpolates vertex colors across it; pixels a
 * shading does not cover keep their previous contents.
 */
using System;

using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Holds only static members and keeps no state between calls. Every entry point takes the
    /// shading, the target surface, the device transform, an alpha value and a conversion mode that
    /// is passed on to ConvertToRgb, and writes directly into the surface's bitmap.
    /// </summary>
    internal class SelectionScope
    {
        /// <summary>
        /// Number of entries in the axial and radial color tables. Each entry is four bytes, so a
        /// table is firstFont * 4 = 1024 bytes, and any computed table index of firstFont or more
        /// counts as past the end of the gradient.
        /// </summary>
        internal const int firstFont = 256;

        /// <summary>
        /// Builds the matrix that takes a device pixel back into the shading's own coordinate space
        /// by combining the inverse of the device transform with the inverse of the shading's
        /// Matrix entry. The function-based overloads apply this one matrix to every pixel, so a
        /// single TransformPoint call per pixel reaches the space the shading function expects.
        /// </summary>
        private static PdfMatrix DisconnectOutline(GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();

            // The as cast yields null both when the Matrix key is absent and when it holds
            // something other than an array, and either case keeps the default-constructed matrix
            // above.
            PdfCosArray matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (matrix != null)
            {
                // Array elements 0 through 5 become the six matrix components in the order they
                // appear in the shading dictionary.
                shadingMatrix = new PdfMatrix(matrix.GetElementAsNumber(0), matrix.GetElementAsNumber(1), matrix.GetElementAsNumber(2), matrix.GetElementAsNumber(3), matrix.GetElementAsNumber(4), matrix.GetElementAsNumber(5));
            }

            // Invert is called on new PdfMatrix objects built from transform and from the shading
            // matrix, never on the transform argument itself.
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
            shadingInverse.Invert();

            // Folds the inverted shading matrix into the inverted device transform so that the
            // caller needs only one matrix per pixel.
            inverse.Multiply(shadingInverse, true);

            return inverse;
        }

        /// <summary>
        /// Finds where the horizontal line y = scanline crosses the segment from (startX, startY)
        /// to (endX, endY). It writes that x into intersectionX and returns true only when the
        /// scanline lies within the segment's y range, with both ends included. Horizontal segments
        /// return false, which also keeps the division below from having a zero denominator.
        /// Example: the segment (0,0)-(10,20) at scanline 5 gives x = 0 + 10 * 5 / 20 = 2.5.
        /// </summary>
        private static bool HideAddin(int scanline, double startX, double startY, double endX, double endY, ref double intersectionX)
        {
            if (startY == endY)
            {
                return false;
            }
            else if (startY < endY)
            {
                // Downward-running edge: the scanline must lie between startY and endY inclusive
                // to count.
                if (scanline < startY || scanline > endY)
                {
                    return false;
                }
            }
            else
            {
                // Edge running the other way, so the two bounds swap. The direction in which an
                // edge was given therefore never changes which crossings are found.
                if (scanline < endY || scanline > startY)
                {
                    return false;
                }
            }

            // Linear interpolation along the edge. The ratio (scanline - startY) / (endY - startY)
            // is 0 at the start point and 1 at the end point whatever the edge's direction.
            intersectionX = startX + (endX - startX) * (scanline - startY) / (endY - startY);

            return true;
        }

        /// <summary>
        /// Paints a shading whose color depends on both coordinates. Each device pixel is mapped by
        /// the inverse matrix into shading space and checked against the four-number Domain box.
        /// When the point is inside, it is passed to CalculateColor and ConvertToRgb. No color
        /// table can be used here because there is no single parameter to sample.
        /// </summary>
        internal static void PublishStub(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = SelectionScope.DisconnectOutline(shading, transform);
            if (inverse == null)
            {
                return;
            }

            // Domain must hold at least four numbers, read as xMin, xMax, yMin and yMax. A missing
            // or shorter array returns before any pixel is written.
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain == null || domain.Length < 4)
            {
                return;
            }

            // Example: Domain [0 1 0 1] accepts only pixels whose mapped point falls inside the
            // unit square, its edges included.
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            // input and rgb are allocated once and reused for every pixel. ConvertToRgb fills the
            // first three bytes of rgb, and the fourth slot carries the alpha byte.
            double[] input = new double[2];
            double[] color;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // The pixel's integer corner (x, y) is what gets mapped, not the pixel centre.
                    double px = x;
                    double py = y;

                    inverse.TransformPoint(ref px, ref py);

                    // point isn't in the area of the shading calculation

                    if (px < xMin || px > xMax || py < yMin || py > yMax)
                    {
                        continue;
                    }

                    input[0] = px;
                    input[1] = py;

                    // CalculateColor receives the point in shading space. Its output components
                    // follow the shading's color space, and ConvertToRgb turns them into three
                    // bytes.
                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    // Packs alpha, red, green and blue from the high byte to the low byte into one
                    // int. With alpha 255 the shift sets the sign bit, so the stored int is
                    // negative while its bit pattern is still 0xFFRRGGBB.
                    bitmap[y][x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                }
            }
        }

        /// <summary>
        /// Same per-pixel mapping as the int-strip overload. The difference is that each row is a
        /// byte array holding four bytes per pixel.
        /// </summary>
        internal static void PublishStub(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = SelectionScope.DisconnectOutline(shading, transform);
            if (inverse == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain == null || domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] input = new double[2];
            double[] color;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            // bitmap[y] is row y, and pixel x starts at byte offset x * 4 within it.
            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;

                    inverse.TransformPoint(ref px, ref py);

                    // point isn't in the area of the shading calculation

                    if (px < xMin || px > xMax || py < yMin || py > yMax)
                    {
                        continue;
                    }

                    input[0] = px;
                    input[1] = py;

                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    // Copies red, green, blue and the alpha byte set before the loop into the row,
                    // which gives the byte rows their RGBA order.
                    Buffer.BlockCopy(rgb, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints an axial gradient between the points (x0, y0) and (x1, y1) taken from Coords. The
        /// shading is sampled once into a table of firstFont entries. Each pixel is then projected
        /// onto the axis, scaled to a table index and filled with the matching entry. Extend
        /// decides whether pixels before the start or past the end get the first or last entry or
        /// are skipped.
        /// </summary>
        internal static void NavigateServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords needs four numbers; a missing or shorter array leaves the surface untouched.
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            // Without a Domain array of at least two numbers, the sampled parameter range defaults
            // to 0 to 1.
            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            // The squared axis length divides the dot product below, which puts the start point at
            // 0 and the end point at 1.
            double lengthSquared = dx * dx + dy * dy;

            // Only the device transform is inverted here; unlike DisconnectOutline, this path
            // applies no shading Matrix.
            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            int[][] bitmap = surface.Bitmap;

            // Byte positions within a four-byte table entry are blue, green, red and alpha from
            // low to high. A BlockCopy of one entry into an int row therefore gives 0xAARRGGBB on
            // a little-endian machine, the same value PublishStub packs by shifting.
            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] input = new double[1];
            double[] color;

            byte[] colorTable = new byte[SelectionScope.firstFont * 4];
            byte[] rgb = new byte[3];

            // create entries

            for (int entry = 0; entry < SelectionScope.firstFont; entry++)
            {
                // Entry e samples the shading at domainStart + (domainEnd - domainStart) * e /
                // firstFont, so the last entry falls one step short of domainEnd. Example: with
                // Domain [0 1], entry 128 is sampled at 0.5 and entry 255 at about 0.996.
                input[0] = ((domainEnd - domainStart) * entry / SelectionScope.firstFont) + domainStart;

                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;

                    inverse.TransformPoint(ref px, ref py);

                    // Projects the mapped point onto the axis, scales by 255 and truncates toward
                    // zero. Example: with axis (0,0)-(100,0) and mapped point (50, 20), 50 * 100 /
                    // 10000 = 0.5, times 255 is 127.5, so the index is 127. Because of truncation,
                    // small negative projections such as -0.5 / 255 still land on index 0.
                    int tableIndex = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);

                    // Before the start of the axis, the pixel is filled with entry 0 only when
                    // Extend[0] is set; otherwise it is left unpainted.
                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        tableIndex = 0;
                    }
                    else if (tableIndex >= SelectionScope.firstFont)
                    {
                        // An index at or beyond firstFont lies past the end of the axis, and
                        // Extend[1] decides between clamping it to the last entry and skipping the
                        // pixel.
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        tableIndex = 0xFF;
                    }

                    // BlockCopy counts offsets in bytes for both arrays, so x * 4 addresses pixel
                    // x even though the row is an int array.
                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Axial gradient for strips with byte rows. It is the same as the int-strip overload
        /// except that table entries are laid out red, green, blue, alpha, the order the byte rows
        /// store.
        /// </summary>
        internal static void NavigateServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Byte rows store red first and alpha last, so this table layout differs from the int
            // overloads, which put blue first.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;

            byte[] colorTable = new byte[SelectionScope.firstFont * 4];
            byte[] rgb = new byte[3];

            // create entries

            for (int entry = 0; entry < SelectionScope.firstFont; entry++)
            {
                // The whole table is filled before any pixel is touched. After that, each pixel
                // costs a projection and a four-byte copy rather than a function evaluation.
                input[0] = ((domainEnd - domainStart) * entry / SelectionScope.firstFont) + domainStart;

                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;

                    inverse.TransformPoint(ref px, ref py);

                    // The scale is 255 while the table has firstFont entries. A projection of
                    // exactly 1 therefore gives 255, the last entry, and only projections of about
                    // 1.004 or more reach the Extend[1] branch.
                    int tableIndex = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        tableIndex = 0;
                    }
                    else if (tableIndex >= SelectionScope.firstFont)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        // 0xFF is the last table index, firstFont - 1.
                        tableIndex = 0xFF;
                    }

                    // Copies one four-byte RGBA entry into row y at byte offset x * 4.
                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial gradient between the start circle (x0, y0, r0) and the end circle (x1,
        /// y1, r1). For each pixel it solves for the parameter t of the circle with centre c0 +
        /// t(c1 - c0) and radius r0 + t(r1 - r0) that passes through the mapped point. It then
        /// picks one root and looks the color up in a table built the same way as the axial one.
        /// </summary>
        internal static void CheckProcess(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            // Coords must hold six numbers in the order x0, y0, r0, x1, y1, r1; otherwise nothing
            // is drawn.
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            // Coefficient of t squared, |c1 - c0|^2 - (r1 - r0)^2. It does not depend on the
            // pixel, so it is computed once. Example: concentric circles with r0 = 0 and r1 = 100
            // give 0 + 0 - 10000 = -10000.
            double quadraticA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            // endInsideStart becomes true when the end circle lies wholly inside a larger start
            // circle, and the root choice below then prefers the smaller t.
            bool endInsideStart = false;

            if (r0 > r1)
            {
                // The centre distance is truncated to an int before the comparison, so a distance
                // of 2.9 is compared as 2.
                int distance = (int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)));

                if (distance < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;

            byte[] colorTable = new byte[SelectionScope.firstFont * 4];
            byte[] rgb = new byte[3];

            // create entries

            for (int entry = 0; entry < SelectionScope.firstFont; entry++)
            {
                input[0] = ((domainEnd - domainStart) * entry / SelectionScope.firstFont) + domainStart;

                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;

                    inverse.TransformPoint(ref px, ref py);

                    // With p the mapped point, expanding |p - c(t)|^2 = r(t)^2 gives A t^2 + B t +
                    // C = 0. Here B = -2((p - c0)·(c1 - c0) + r0 (r1 - r0)) and C = |p - c0|^2 -
                    // r0^2, and only B and C change from pixel to pixel.
                    double quadraticB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);

                    double t;

                    // A is zero when the centre distance equals the radius difference. The single
                    // root is then taken directly, and the negative-radius check in the other
                    // branch does not run.
                    if (quadraticA == 0)
                    {
                        // does not contain a quadratic

                        t = -quadraticC / (quadraticB);
                    }
                    else
                    {
                        // Discriminant of the quadratic; a negative value means no circle of the
                        // family passes through the point, so the pixel is skipped.
                        double ts_sqr = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        if (ts_sqr < 0)
                        {
                            continue;
                        }

                        double sqrt = Math.Sqrt(ts_sqr);

                        double t1, t2;

                        // The roots are ordered so that t1 is always the smaller one. When A is
                        // negative, dividing by 2A reverses the order of -B - sqrt and -B + sqrt,
                        // so the two assignments swap.
                        if (quadraticA > 0)
                        {
                            t1 = (-quadraticB - sqrt) / (2 * quadraticA);
                            t2 = (-quadraticB + sqrt) / (2 * quadraticA);
                        }
                        else
                        {
                            // Example with the concentric circles above and the point (50, 0): B =
                            // 0, C = 2500, the discriminant is 0 - 4 * -10000 * 2500 = 100000000
                            // and its root is 10000. That gives t2 = -10000 / -20000 = 0.5 and t1
                            // = 10000 / -20000 = -0.5.
                            t2 = (-quadraticB - sqrt) / (2 * quadraticA);
                            t1 = (-quadraticB + sqrt) / (2 * quadraticA);
                        }

                        // When the end circle sits inside the start circle, t1 is used if it is
                        // not before the start or the start is extended; otherwise t2 is used.
                        if (endInsideStart)
                        {
                            if (t1 >= 0 || shading.Extend[0])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t2;
                            }
                        }
                        else
                        {
                            // In all other cases the larger root t2 wins, unless it lies past the
                            // end without Extend[1], and then t1 is used. In the concentric
                            // example t2 = 0.5 is kept.
                            if (t2 <= 1 || shading.Extend[1])
                            {
                                t = t2;
                            }
                            else
                            {
                                t = t1;
                            }
                        }

                        // A root that gives a negative radius describes no real circle, so the
                        // pixel is skipped. Example: r0 = 0, r1 = 100 and t = 0.5 give radius 50,
                        // which passes.
                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Maps t onto a table slot, so t = 0.5 gives 127. These two range checks are
                    // separate ifs, but an index clamped to 0 can never satisfy the second one.
                    int tableIndex = (int)(t * 255);

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        tableIndex = 0;
                    }

                    if (tableIndex >= SelectionScope.firstFont)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        tableIndex = 0xFF;
                    }

                    // Copies one four-byte entry; in the int row it forms the same ARGB value as
                    // the axial overload does.
                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Radial gradient for byte-row strips. The root solving and root choice match the
        /// int-strip overload, and only the table byte order (red, green, blue, alpha) and the row
        /// type differ.
        /// </summary>
        internal static void CheckProcess(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            // The same t-squared coefficient as the int-strip overload, computed once outside the
            // pixel loop.
            double quadraticA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            bool endInsideStart = false;

            // The containment test runs only for a shrinking radius; when r0 <= r1, endInsideStart
            // stays false.
            if (r0 > r1)
            {
                int distance = (int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)));

                if (distance < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            // Byte order within an entry matches the byte row layout: red, green, blue, alpha.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] input = new double[1];
            double[] color;

            byte[] colorTable = new byte[SelectionScope.firstFont * 4];
            byte[] rgb = new byte[3];

            // create entries

            for (int entry = 0; entry < SelectionScope.firstFont; entry++)
            {
                // The Domain only decides which function inputs fill the table. The pixel loop
                // maps t from 0 to 1 onto the entries by t * 255, whatever the Domain values are.
                input[0] = ((domainEnd - domainStart) * entry / SelectionScope.firstFont) + domainStart;

                color = shading.CalculateColor(input);

                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                colorTable[4 * entry + alphaIndex] = (byte)alpha;
                colorTable[4 * entry + redIndex] = rgb[0];
                colorTable[4 * entry + greenIndex] = rgb[1];
                colorTable[4 * entry + blueIndex] = rgb[2];
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x;
                    double py = y;

                    inverse.TransformPoint(ref px, ref py);

                    // B and C are the only coefficients that depend on the mapped point, so they
                    // are recomputed for every pixel.
                    double quadraticB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);

                    double t;

                    // In this branch t can take any value, and the Extend checks on the table
                    // index decide whether the pixel is drawn.
                    if (quadraticA == 0)
                    {
                        // does not contain a quadratic

                        t = -quadraticC / (quadraticB);
                    }
                    else
                    {
                        // A negative discriminant means the point is not covered by any circle of
                        // the family.
                        double ts_sqr = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                        if (ts_sqr < 0)
                        {
                            continue;
                        }

                        double sqrt = Math.Sqrt(ts_sqr);

                        double t1, t2;

                        if (quadraticA > 0)
                        {
                            t1 = (-quadraticB - sqrt) / (2 * quadraticA);
                            t2 = (-quadraticB + sqrt) / (2 * quadraticA);
                        }
                        else
                        {
                            t2 = (-quadraticB - sqrt) / (2 * quadraticA);
                            t1 = (-quadraticB + sqrt) / (2 * quadraticA);
                        }

                        if (endInsideStart)
                        {
                            if (t1 >= 0 || shading.Extend[0])
                            {
                                t = t1;
                            }
                            else
                            {
                                t = t2;
                            }
                        }
                        else
                        {
                            if (t2 <= 1 || shading.Extend[1])
                            {
                                t = t2;
                            }
                            else
                            {
                                t = t1;
                            }
                        }

                        if (r0 + t * (r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    // Example: t = 1.2 gives index 306, which is past firstFont and is drawn with
                    // entry 0xFF only when Extend[1] is set.
                    int tableIndex = (int)(t * 255);

                    if (tableIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        tableIndex = 0;
                    }

                    if (tableIndex >= SelectionScope.firstFont)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        tableIndex = 0xFF;
                    }

                    Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh. RemoveTemplate prepares the ConfigToken from the
        /// shading. Each pass then reads one vertex with RebuildCondition and moves a three-slot
        /// window of vertices, drawing the window with TestGroup after every step until
        /// FormatBuilder becomes true. The value RebuildCondition returns controls how the window
        /// moves, which lets consecutive triangles share vertices.
        /// </summary>
        internal static void NavigateDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            ConfigToken coordinates = new ConfigToken();

            // When RemoveTemplate reports false, the method returns without drawing.
            if (!coordinates.RemoveTemplate(shading))
            {
                return;
            }

            // Three-vertex window that TestGroup treats as one triangle. It starts out holding
            // empty nodes.
            NodeCollection[] stack = new NodeCollection[3] { new NodeCollection(), new NodeCollection(), new NodeCollection() };

            while (!coordinates.FormatBuilder)
            {
                NodeCollection nextNode = new NodeCollection();

                // TestGroup reads the resulting nodes as device-space positions and colors, so
                // transform and conversionMode are handed to RebuildCondition here rather than
                // applied later.
                int result = coordinates.RebuildCondition(nextNode, transform, conversionMode);

                // A result of 0 starts an unrelated triangle. The new vertex fills slot 0, and two
                // more vertices are read straight into the existing nodes in slots 1 and 2.
                if (result == 0)
                {
                    stack[0] = nextNode;
                    for (int index = 1; index < 3; index++)
                    {
                        int stackResult = coordinates.RebuildCondition(stack[index], transform, conversionMode);
                    }
                }
                else
                {
                    // A result of 1 keeps the last two vertices and adds the new one, giving (old
                    // 1, old 2, new). Any other nonzero result keeps slot 0 instead, giving (old
                    // 0, old 2, new).
                    if (result == 1)
                    {
                        stack[0] = stack[1];
                    }

                    stack[1] = stack[2];
                    stack[2] = nextNode;
                }

                // The window is drawn after every step, including a fresh three-vertex start.
                SelectionScope.TestGroup(surface, alpha, stack);
            }
        }

        /// <summary>
        /// Same vertex-window handling as the int-strip overload, drawing through the byte-row
        /// TestGroup.
        /// </summary>
        internal static void NavigateDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            ConfigToken coordinates = new ConfigToken();

            if (!coordinates.RemoveTemplate(shading))
            {
                return;
            }

            NodeCollection[] stack = new NodeCollection[3] { new NodeCollection(), new NodeCollection(), new NodeCollection() };

            while (!coordinates.FormatBuilder)
            {
                NodeCollection nextNode = new NodeCollection();

                int result = coordinates.RebuildCondition(nextNode, transform, conversionMode);

                // Example: vertices read with results 0, 1 and 2 give the triangles (A, B, C),
                // then (B, C, D), then (B, D, E).
                if (result == 0)
                {
                    stack[0] = nextNode;
                    for (int index = 1; index < 3; index++)
                    {
                        int stackResult = coordinates.RebuildCondition(stack[index], transform, conversionMode);
                    }
                }
                else
                {
                    if (result == 1)
                    {
                        stack[0] = stack[1];
                    }

                    stack[1] = stack[2];
                    stack[2] = nextNode;
                }

                SelectionScope.TestGroup(surface, alpha, stack);
            }
        }

        /// <summary>
        /// Paints a lattice mesh made of rows of VerticesPerRow vertices. Each pair of neighbouring
        /// rows is split into two triangles per cell. Two row buffers in one array swap roles after
        /// each row, so only two rows are ever held, and the loop ends when CopyReference can no
        /// longer supply a full next row.
        /// </summary>
        internal static void ChangeDialog(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            // A missing VerticesPerRow defaults to 0 and is rejected below; a fractional value is
            // truncated by the cast.
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // Nothing to do

            if (verticesPerRow < 2)
            {
                return;
            }

            // Keeps verticesPerRow * 2 within the int range, since that product sizes the vertex
            // array.
            if (verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            ConfigToken coordinates = new ConfigToken();

            if (!coordinates.RemoveTemplate(shading))
            {
                return;
            }

            // Slots 0 to n-1 and n to 2n-1 are the two row buffers. All of them receive fresh
            // nodes before the first read.
            NodeCollection[] vertices = new NodeCollection[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new NodeCollection();
            }

            // Reads the first row into the first buffer; a shading that cannot supply one full row
            // draws nothing.
            if (!coordinates.CopyReference(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int rowIndex = 0;

            while (true)
            {
                // rowStack is the start of the current row and nextRowStack the start of the other
                // buffer, which the next read overwrites. Example with 3 vertices per row: the
                // first pass uses offsets 0 and 3, the second pass 3 and 0.
                int rowStack = rowIndex * verticesPerRow;
                int nextRowStack = (1 - rowIndex) * verticesPerRow;

                // This is the only exit from the loop. Rows already drawn stay on the surface.
                if (!coordinates.CopyReference(vertices, nextRowStack, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                NodeCollection[] triangle = new NodeCollection[3];

                // Each cell between columns c-1 and c is split along the diagonal from current-row
                // vertex c to next-row vertex c-1. Example with 3 per row and rowStack 0: column 1
                // draws (v1, v3, v0) and then (v1, v3, v4).
                for (int columnIndex = 1; columnIndex < verticesPerRow; columnIndex++)
                {
                    triangle[0] = vertices[rowStack + columnIndex];
                    triangle[1] = vertices[nextRowStack + columnIndex - 1];
                    triangle[2] = vertices[rowStack + columnIndex - 1];

                    SelectionScope.TestGroup(surface, alpha, triangle);

                    // The same array is reused for the second triangle; TestGroup only reads the
                    // triangle it is given.
                    triangle[2] = vertices[nextRowStack + columnIndex];

                    SelectionScope.TestGroup(surface, alpha, triangle);
                }

                // Swaps the buffers so that the row just read becomes the current row for the next
                // pass.
                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// Lattice mesh for byte-row strips, with the same two-buffer row handling as the int-strip
        /// overload.
        /// </summary>
        internal static void ChangeDialog(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // Nothing to do

            if (verticesPerRow < 2)
            {
                return;
            }

            if (verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            ConfigToken coordinates = new ConfigToken();

            if (!coordinates.RemoveTemplate(shading))
            {
                return;
            }

            NodeCollection[] vertices = new NodeCollection[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new NodeCollection();
            }

            if (!coordinates.CopyReference(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int rowIndex = 0;

            while (true)
            {
                int rowStack = rowIndex * verticesPerRow;
                int nextRowStack = (1 - rowIndex) * verticesPerRow;

                if (!coordinates.CopyReference(vertices, nextRowStack, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                NodeCollection[] triangle = new NodeCollection[3];

                for (int columnIndex = 1; columnIndex < verticesPerRow; columnIndex++)
                {
                    triangle[0] = vertices[rowStack + columnIndex];
                    triangle[1] = vertices[nextRowStack + columnIndex - 1];
                    triangle[2] = vertices[rowStack + columnIndex - 1];

                    SelectionScope.TestGroup(surface, alpha, triangle);

                    triangle[2] = vertices[nextRowStack + columnIndex];

                    SelectionScope.TestGroup(surface, alpha, triangle);
                }

                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// Fills one triangle with smoothly interpolated color. For each device row between the
        /// lowest and highest vertex y, it finds the two edge crossings with HideAddin and
        /// interpolates each channel along those edges. It then steps the channels linearly across
        /// the span between the crossings. Vertex y comes from categoryMap and x from firstFont;
        /// red, green and blue come from fontInstance, childNode and rootFilter.
        /// </summary>
        private static void TestGroup(PdfStripRenderingSurface<int> surface, int alpha, NodeCollection[] triangle)
        {
            // The lowest and highest rows come from the three categoryMap values.
            double minY = triangle[0].categoryMap;
            double maxY = triangle[0].categoryMap;
            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > triangle[vertex].categoryMap)
                {
                    minY = triangle[vertex].categoryMap;
                }
                if (maxY < triangle[vertex].categoryMap)
                {
                    maxY = triangle[vertex].categoryMap;
                }
            }
            // Degenerate triangle, nothing to draw
            if (minY == maxY)
            {
                return;
            }
            // Floor and ceiling widen the row range to include partly covered rows. Rows above 0
            // and rows at or past the surface height are clipped.
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
            {
                startY = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // The same blue, green, red, alpha byte order as the int-strip gradient tables.
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;
            int[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (endY >= height)
            {
                endY = height - 1;
            }
            for (int y = startY; y <= endY; y++)
            {
                // Counts the crossings found on this row, at most one per edge, so the arrays of
                // three never overflow.
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    NodeCollection start = triangle[edge];
                    NodeCollection end = triangle[(edge + 1) % 3];
                    // Edge k runs from vertex k to vertex (k + 1) % 3, which closes the triangle.
                    if (SelectionScope.HideAddin(y, start.firstFont, start.categoryMap, end.firstFont, end.categoryMap, ref edgeX[count]))
                    {
                        // Channel values are interpolated at the same ratio HideAddin used for x.
                        // The division is defined because HideAddin has already rejected
                        // horizontal edges. Example: values 0 and 1 on an edge from y 0 to y 20
                        // give 0.25 at row 5.
                        edgeRed[count] = start.fontInstance + (end.fontInstance - start.fontInstance) * (y - start.categoryMap) / (end.categoryMap - start.categoryMap);
                        edgeGreen[count] = start.childNode + (end.childNode - start.childNode) * (y - start.categoryMap) / (end.categoryMap - start.categoryMap);
                        edgeBlue[count] = start.rootFilter + (end.rootFilter - start.rootFilter) * (y - start.categoryMap) / (end.categoryMap - start.categoryMap);
                        count++;
                    }
                }

                // Only rows with exactly two crossings are filled.
                if (count == 2)
                {
                    int left, right;
                    int first, second;
                    // Orders the crossings left to right and records which edge's channel values
                    // belong to each side. Floor and ceiling widen the span to whole pixels.
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        first = 1;
                        second = 0;
                    }
                    int startX, endX;
                    startX = left;
                    endX = right;

                    // Clips the span to the surface; endX is exclusive.
                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    // Per-pixel change of each channel over the unclipped span. When both
                    // crossings round to the same column the span is empty, so these steps are
                    // never used.
                    double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
                    double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
                    double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
                    // Starting values skip the columns cut off at the left edge. Example: left =
                    // -3 clipped to startX = 0 starts red at edgeRed[first] + 3 * redStep.
                    double red = edgeRed[first] + (startX - left) * redStep;
                    double green = edgeGreen[first] + (startX - left) * greenStep;
                    double blue = edgeBlue[first] + (startX - left) * blueStep;
                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        // Scaling by 255 treats channel values as running from 0 to 1, and adding
                        // 0.5 before the byte cast rounds. Example: 0.5 gives 127.5 + 0.5 = 128.
                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                        // Copies four bytes into row y at byte offset x * 4.
                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Triangle fill for byte-row strips. The scan and interpolation match the int-strip
        /// overload, and pixels are written red, green, blue, alpha.
        /// </summary>
        private static void TestGroup(PdfStripRenderingSurface<byte> surface, int alpha, NodeCollection[] triangle)
        {
            double minY = triangle[0].categoryMap;
            double maxY = triangle[0].categoryMap;
            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > triangle[vertex].categoryMap)
                {
                    minY = triangle[vertex].categoryMap;
                }
                if (maxY < triangle[vertex].categoryMap)
                {
                    maxY = triangle[vertex].categoryMap;
                }
            }
            // Degenerate triangle, nothing to draw
            if (minY == maxY)
            {
                return;
            }
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
            {
                startY = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // Byte rows take red first, the reverse of the int overload's order.
            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;
            byte[][] bitmap = surface.Bitmap;
            pixel[alphaIndex] = (byte)alpha;
            if (endY >= height)
            {
                endY = height - 1;
            }
            for (int y = startY; y <= endY; y++)
            {
                int count = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    NodeCollection start = triangle[edge];
                    NodeCollection end = triangle[(edge + 1) % 3];
                    if (SelectionScope.HideAddin(y, start.firstFont, start.categoryMap, end.firstFont, end.categoryMap, ref edgeX[count]))
                    {
                        edgeRed[count] = start.fontInstance + (end.fontInstance - start.fontInstance) * (y - start.categoryMap) / (end.categoryMap - start.categoryMap);
                        edgeGreen[count] = start.childNode + (end.childNode - start.childNode) * (y - start.categoryMap) / (end.categoryMap - start.categoryMap);
                        edgeBlue[count] = start.rootFilter + (end.rootFilter - start.rootFilter) * (y - start.categoryMap) / (end.categoryMap - start.categoryMap);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int left, right;
                    int first, second;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        first = 1;
                        second = 0;
                    }
                    int startX, endX;
                    startX = left;
                    endX = right;

                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
                    double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
                    double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
                    double red = edgeRed[first] + (startX - left) * redStep;
                    double green = edgeGreen[first] + (startX - left) * greenStep;
                    double blue = edgeBlue[first] + (startX - left) * blueStep;
                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                        Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Function-based shading for a surface whose bitmap is one flat array of width * height
        /// pixels. The surface is tried as PdfIntRenderingSurface first and then as
        /// PdfByteRenderingSurface. A surface of neither type is left untouched.
        /// </summary>
        internal static void PublishStub(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix inverse = DisconnectOutline(shading, transform);
            if (inverse == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain == null || domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int width = surface.Width;
            int height = surface.Height;

            double[] input = new double[2];
            double[] color;

            byte[] rgb = new byte[4];
            rgb[3] = (byte)alpha;

            // The as cast gives null for any surface that is not int-backed, and control then
            // falls through to the byte branch.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            int[] intBitmap;

            if (intSurface != null)
            {
                intBitmap = intSurface.Bitmap;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;

                        inverse.TransformPoint(ref px, ref py);

                        // point isn't in the area of the shading calculation

                        if (px < xMin || px > xMax || py < yMin || py > yMax)
                        {
                            continue;
                        }

                        input[0] = px;
                        input[1] = py;

                        color = shading.CalculateColor(input);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                        // The flat index is y * width + x, and the int is packed as ARGB, as in
                        // the strip overload.
                        intBitmap[(y * width) + x] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }

                // Returning here keeps the byte branch below from being tried after an int surface
                // has been painted.
                return;
            }

            // Reached only when the surface is not int-backed.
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

                        inverse.TransformPoint(ref px, ref py);

                        // point isn't in the area of the shading calculation

                        if (px < xMin || px > xMax || py < yMin || py > yMax)
                        {
                            continue;
                        }

                        input[0] = px;
                        input[1] = py;

                        color = shading.CalculateColor(input);

                        shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                        // The byte offset of pixel (x, y) in the flat array is (y * width + x) *
                        // 4.
                        Buffer.BlockCopy(rgb, 0, byteBitmap, ((y * width) + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Axial gradient for flat-array surfaces. The surface type selects both the bitmap and the
        /// byte order of the table. The same BlockCopy then works for int[] and byte[] because it
        /// counts offsets in bytes.
        /// </summary>
        internal static void NavigateServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double lengthSquared = dx * dx + dy * dy;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            // Typing the bitmap as Array lets one copy loop serve both int[] and byte[].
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

            // Everything below runs only when one of the two surface types was recognised,
            // including building the table.
            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;

                byte[] colorTable = new byte[SelectionScope.firstFont * 4];
                byte[] rgb = new byte[3];

                // create entries
                for (int entry = 0; entry < SelectionScope.firstFont; entry++)
                {
                    input[0] = ((domainEnd - domainStart) * entry / SelectionScope.firstFont) + domainStart;

                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    colorTable[4 * entry + alphaIndex] = (byte)alpha;
                    colorTable[4 * entry + redIndex] = rgb[0];
                    colorTable[4 * entry + greenIndex] = rgb[1];
                    colorTable[4 * entry + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;

                        inverse.TransformPoint(ref px, ref py);

                        // The same axis projection as the strip overloads, from 0 at the start
                        // point to 255 at the end point.
                        int tableIndex = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);

                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            tableIndex = 0;
                        }
                        else if (tableIndex >= SelectionScope.firstFont)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            tableIndex = 0xFF;
                        }

                        // ((y * width) + x) * 4 is the byte offset of pixel (x, y) in either array
                        // type.
                        Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, ((y * width) + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Radial gradient for flat-array surfaces. It combines the root solving of the strip
        /// overloads with the surface-type selection of the flat axial method.
        /// </summary>
        internal static void CheckProcess(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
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

            double domainStart = 0;
            double domainEnd = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            // Coefficient of t squared, fixed for the whole surface. When it is 0, the per-pixel
            // equation becomes linear.
            double quadraticA = ((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)) - ((r0 - r1) * (r0 - r1));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix inverse = new PdfMatrix(transform);
            inverse.Invert();

            bool endInsideStart = false;

            if (r0 > r1)
            {
                int distance = (int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)));

                if (distance < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            // Set below from the surface type. While it is null, the table is not built and no
            // pixel is visited.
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
                double[] color;

                byte[] colorTable = new byte[SelectionScope.firstFont * 4];
                byte[] rgb = new byte[3];

                // create entries
                for (int entry = 0; entry < SelectionScope.firstFont; entry++)
                {
                    input[0] = ((domainEnd - domainStart) * entry / SelectionScope.firstFont) + domainStart;

                    color = shading.CalculateColor(input);

                    shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

                    colorTable[4 * entry + alphaIndex] = (byte)alpha;
                    colorTable[4 * entry + redIndex] = rgb[0];
                    colorTable[4 * entry + greenIndex] = rgb[1];
                    colorTable[4 * entry + blueIndex] = rgb[2];
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double px = x;
                        double py = y;

                        inverse.TransformPoint(ref px, ref py);

                        // Per-pixel B and C of A t^2 + B t + C = 0, from expanding the condition
                        // that the mapped point lies on the circle at parameter t.
                        double quadraticB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double quadraticC = ((px - x0) * (px - x0)) + ((py - y0) * (py - y0)) - (r0 * r0);

                        double t;

                        if (quadraticA == 0)
                        {
                            // does not contain a quadratic

                            t = -quadraticC / (quadraticB);
                        }
                        else
                        {
                            double ts_sqr = quadraticB * quadraticB - 4 * quadraticA * quadraticC;

                            if (ts_sqr < 0)
                            {
                                continue;
                            }

                            double sqrt = Math.Sqrt(ts_sqr);

                            double t1, t2;

                            // Ordering the roots so that t1 <= t2 for either sign of A.
                            if (quadraticA > 0)
                            {
                                t1 = (-quadraticB - sqrt) / (2 * quadraticA);
                                t2 = (-quadraticB + sqrt) / (2 * quadraticA);
                            }
                            else
                            {
                                t2 = (-quadraticB - sqrt) / (2 * quadraticA);
                                t1 = (-quadraticB + sqrt) / (2 * quadraticA);
                            }

                            // The smaller root is preferred when the end circle is nested inside
                            // the start circle; otherwise the larger root is preferred unless it
                            // runs past an unextended end.
                            if (endInsideStart)
                            {
                                if (t1 >= 0 || shading.Extend[0])
                                {
                                    t = t1;
                                }
                                else
                                {
                                    t = t2;
                                }
                            }
                            else
                            {
                                if (t2 <= 1 || shading.Extend[1])
                                {
                                    t = t2;
                                }
                                else
                                {
                                    t = t1;
                                }
                            }

                            // Skips points whose chosen circle would have a negative radius.
                            if (r0 + t * (r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        int tableIndex = (int)(t * 255);

                        if (tableIndex < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            }
                            tableIndex = 0;
                        }

                        if (tableIndex >= SelectionScope.firstFont)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }
                            tableIndex = 0xFF;
                        }

                        // Writes one four-byte table entry at pixel (x, y) of the flat array.
                        Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, ((y * width) + x) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Free-form mesh for flat-array surfaces. The vertex window is handled as in the strip
        /// overloads, and each triangle goes to the flat-array TestGroup.
        /// </summary>
        internal static void NavigateDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            ConfigToken coordinates = new ConfigToken();

            if (!coordinates.RemoveTemplate(shading))
            {
                return;
            }

            NodeCollection[] stack = new NodeCollection[3] { new NodeCollection(), new NodeCollection(), new NodeCollection() };

            while (!coordinates.FormatBuilder)
            {
                NodeCollection nextNode = new NodeCollection();

                int result = coordinates.RebuildCondition(nextNode, transform, conversionMode);

                if (result == 0)
                {
                    stack[0] = nextNode;
                    for (int index = 1; index < 3; index++)
                    {
                        int stackResult = coordinates.RebuildCondition(stack[index], transform, conversionMode);
                    }
                }
                else
                {
                    if (result == 1)
                    {
                        stack[0] = stack[1];
                    }

                    stack[1] = stack[2];
                    stack[2] = nextNode;
                }

                SelectionScope.TestGroup(surface, alpha, stack);
            }
        }

        /// <summary>
        /// Lattice mesh for flat-array surfaces, with the same two-buffer row scheme and two
        /// triangles per cell as the strip overloads.
        /// </summary>
        internal static void ChangeDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            // Nothing to do

            if (verticesPerRow < 2)
            {
                return;
            }

            if (verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            ConfigToken coordinates = new ConfigToken();

            if (!coordinates.RemoveTemplate(shading))
            {
                return;
            }

            // Two rows of vertices: the current row and the row being read next.
            NodeCollection[] vertices = new NodeCollection[verticesPerRow * 2];

            for (int index = 0; index < vertices.Length; index++)
            {
                vertices[index] = new NodeCollection();
            }

            if (!coordinates.CopyReference(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int rowIndex = 0;

            while (true)
            {
                int rowStack = rowIndex * verticesPerRow;
                int nextRowStack = (1 - rowIndex) * verticesPerRow;

                if (!coordinates.CopyReference(vertices, nextRowStack, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                NodeCollection[] triangle = new NodeCollection[3];

                for (int columnIndex = 1; columnIndex < verticesPerRow; columnIndex++)
                {
                    triangle[0] = vertices[rowStack + columnIndex];
                    triangle[1] = vertices[nextRowStack + columnIndex - 1];
                    triangle[2] = vertices[rowStack + columnIndex - 1];

                    SelectionScope.TestGroup(surface, alpha, triangle);

                    triangle[2] = vertices[nextRowStack + columnIndex];

                    SelectionScope.TestGroup(surface, alpha, triangle);
                }

                rowIndex = 1 - rowIndex;
            }
        }

        /// <summary>
        /// Triangle fill for flat-array surfaces. It picks the bitmap and byte order from the
        /// surface type, as the flat gradient methods do, then scans the triangle as the strip
        /// overloads do.
        /// </summary>
        private static void TestGroup(PdfRenderingSurface surface, int alpha, NodeCollection[] triangle)
        {
            double minY = triangle[0].categoryMap;
            double maxY = triangle[0].categoryMap;
            for (int vertex = 1; vertex < 3; vertex++)
            {
                if (minY > triangle[vertex].categoryMap)
                {
                    minY = triangle[vertex].categoryMap;
                }
                if (maxY < triangle[vertex].categoryMap)
                {
                    maxY = triangle[vertex].categoryMap;
                }
            }
            // Degenerate triangle, nothing to draw
            if (minY == maxY)
            {
                return;
            }
            int startY = (int)Math.Floor(minY);
            int endY = (int)Math.Ceiling(maxY);
            if (startY < 0)
            {
                startY = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            // A single Array reference covers both the int and byte backing arrays for the
            // BlockCopy below.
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

            // Alpha is written once; the span loop changes only the three color bytes.
            pixel[alphaIndex] = (byte)alpha;

            if (endY >= height)
            {
                endY = height - 1;
            }

            // Row clipping has already been applied, so y stays within 0 to height - 1.
            for (int y = startY; y <= endY; y++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; edge++)
                {
                    NodeCollection start = triangle[edge];
                    NodeCollection end = triangle[(edge + 1) % 3];
                    if (SelectionScope.HideAddin(y, start.firstFont, start.categoryMap, end.firstFont, end.categoryMap, ref edgeX[count]))
                    {
                        edgeRed[count] = start.fontInstance + (end.fontInstance - start.fontInstance) * (y - start.categoryMap) / (end.categoryMap - start.categoryMap);
                        edgeGreen[count] = start.childNode + (end.childNode - start.childNode) * (y - start.categoryMap) / (end.categoryMap - start.categoryMap);
                        edgeBlue[count] = start.rootFilter + (end.rootFilter - start.rootFilter) * (y - start.categoryMap) / (end.categoryMap - start.categoryMap);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int left, right;
                    int first, second;
                    if (edgeX[0] < edgeX[1])
                    {
                        left = (int)Math.Floor(edgeX[0]);
                        right = (int)Math.Ceiling(edgeX[1]);
                        first = 0;
                        second = 1;
                    }
                    else
                    {
                        left = (int)Math.Floor(edgeX[1]);
                        right = (int)Math.Ceiling(edgeX[0]);
                        first = 1;
                        second = 0;
                    }
                    int startX, endX;
                    startX = left;
                    endX = right;

                    if (startX < 0)
                    {
                        startX = 0;
                    }

                    if (endX > width)
                    {
                        endX = width;
                    }

                    double redStep = (edgeRed[second] - edgeRed[first]) / (right - left);
                    double greenStep = (edgeGreen[second] - edgeGreen[first]) / (right - left);
                    double blueStep = (edgeBlue[second] - edgeBlue[first]) / (right - left);
                    double red = edgeRed[first] + (startX - left) * redStep;
                    double green = edgeGreen[first] + (startX - left) * greenStep;
                    double blue = edgeBlue[first] + (startX - left) * blueStep;

                    for (int x = startX; x < endX; x++)
                    {
                        red += redStep;
                        green += greenStep;
                        blue += blueStep;

                        pixel[redIndex] = (byte)(red * 255 + 0.5);
                        pixel[greenIndex] = (byte)(green * 255 + 0.5);
                        pixel[blueIndex] = (byte)(blue * 255 + 0.5);

                        // The byte offset of pixel (x, y) in the flat array is (y * width + x) *
                        // 4, for int and byte arrays alike.
                        Buffer.BlockCopy(pixel, 0, bitmap, ((y * width) + x) * 4, 4);
                    }
                }
            }
        }
    }
}
